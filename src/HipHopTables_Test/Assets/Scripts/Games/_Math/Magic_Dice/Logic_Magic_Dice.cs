/*
 * Runs a matching round: a large dice shows six symbols drawn at random from m_DiceSideTex, and
 * several button dice start as copies of it. The player must press the one button whose symbols
 * all still come from the big dice. NextChallenge clears the previous round through CleanUp, reads
 * the button count and per-level change limits from the gameplay parameters, and calls
 * InstNewDices. InstNewDices builds the dice, lays out the buttons, picks the correct index and
 * lets ChangeSymbolsByLevel alter the faces. StartGame must run first, because it saves the left
 * anchor position that CleanUp restores. ButtonDown reports the result by comparing the pressed
 * button's callback index with the correct one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Logic_Magic_Dice :GameLogicBase 
{
	/// <summary>
	/// Number of textures taken for the big dice; CalcSixOfAllGivenTextures treats the rest of
	/// m_DiceSideTex as false symbols.
	/// </summary>
	private const int MAX_DICE_SIDE = 6;
	private const int MAX_DICE_BUTTON = 6;
	/// <summary>
	/// Only faces Symbol_1 to Symbol_3 are altered by the change methods, so m_iSideToChange holds
	/// a shuffle of 0 to 2.
	/// </summary>
	private const int MAX_DICE_SIDE_VISIBLE = 3;
   
	/// <summary>
	/// Symbol pool that needs at least six entries, because the false-symbol array is sized as
	/// Length minus six; for example, 9 textures give 6 dice symbols and 3 false ones.
	/// </summary>
	public Texture2D[] m_DiceSideTex;
	    
    private List<Texture2D> m_lAllSymbolTexture;
    private Texture2D[] m_SetDiceTex;
    /// <summary>
    /// Textures absent from the big dice; easy and hard changes put one of them on a wrong button
    /// so it can no longer match.
    /// </summary>
    private Texture2D[] m_FalseDiceSideTex;
    
    /// <summary>
    /// Shuffled indices into m_DiceSideTex: the first six pick the dice symbols and the rest pick
    /// the false ones.
    /// </summary>
    private int[] iSequenceTakeSymbols;
    
    
    public Transform m_PrefabDice;
    public Transform m_InstPos;
    private Transform m_BigDice;

    private Dice m_dBigDice;

	public Transform m_PrefabButtonDice;
	public GameObject m_ParentButtonDice;
    private Transform m_ButtonDice;
    private Transform[] m_AllButtonDices;
    /// <summary>
    /// Stays -1 from CleanUp until InstNewDices draws it, which is what NextChallenge checks before
    /// starting the intro.
    /// </summary>
    private int m_idxCorrectButton;

    public Transform m_AnchorButtonLeft;
    public Transform m_AnchorButtonRight;

    public Transform[] m_AnchorBottom;
    public Transform[] m_AnchorMiddle;
    public Transform[] m_AnchorTop;
	
	/// <summary>
	/// World position saved in StartGame; InstNewDices moves the anchor each round and CleanUp puts
	/// it back from here.
	/// </summary>
	private Vector3 m_AnchorButtonLeftStartPos;
	
	public int m_iNumberOfBtns;
    private Vector3[] m_PositionsOfBtns;

    private int[] m_iAlreadyChanged;
    /// <summary>
    /// Order in which the three visible faces get altered, with m_iNextSideToChange as the cursor
    /// shared by easy, medium and hard changes; the cursor is reset to 0 in CleanUp, so successive
    /// wrong buttons alter different faces.
    /// </summary>
    private int[] m_iSideToChange;
    private int m_iNextSideToChange;
  
    /// <summary>
    /// Per-round limits on how many wrong buttons get each kind of change; they are read in
    /// NextChallenge and stay -1 until then.
    /// </summary>
    private int iEasyDice = -1;
    private int iMediumDice = -1;
    private int iHardDice = -1;

    private ButtonScript m_ButtonScript;

    /// <summary>
    /// How many wrong buttons have received each kind of change this round; ChangeSymbolsByLevel
    /// compares these with the limits to choose the next kind.
    /// </summary>
    private int m_iCounterEasy;
    private int m_iCounterMedium;
    private int m_iCounterHard;

	public AnimPosition m_TransformInDice;
	public AnimScaling m_ScaleInDice;
	public AnimFading m_FadeInButtons;
	public AnimScaling m_ScaleInButtons;
	
	public AnimPosition m_TransformOutDice;
	public AnimFading m_FadeOutButtons;
	public AnimScaling m_ScaleOutButtons;
	
	private bool m_bIsFirstChallengeStarted;

	public static string s_bird5 = "tfZQ4";
	
	#region DICE
	/// <summary>
	/// Holds a spawned dice transform together with the texture put on each of its six faces.
	/// </summary>
	private class Dice
	{
		public Transform	m_NewDiceTransform;
		public List<Texture2D> m_lTakenSymbols;
		public int m_idxTakeSymbols;

		public Texture2D[] m_iDiceSide;

		public Dice(Transform newDice, Texture2D[] diceSideTextures)
		{
			m_NewDiceTransform	= newDice;
			m_lTakenSymbols = new List<Texture2D>();
			
			m_iDiceSide = new Texture2D[MAX_DICE_BUTTON];
			// Copies the textures into a working list so drawn ones can be removed without
			// touching the caller's array.
			for(int i = 0; i < diceSideTextures.Length; i++)
			{
				m_lTakenSymbols.Add(diceSideTextures[i]);
			}
			for(int i = 0; i < MAX_DICE_BUTTON; i++)
			{	
				// Draws a random remaining texture and then removes it, so no face repeats a
				// symbol; given exactly six textures, all six appear in random order. Fewer than
				// six would index an empty list.
				m_idxTakeSymbols = HelperFunctions.GetRandomNumber(0, m_lTakenSymbols.Count);
				m_NewDiceTransform.Find("Dice/Symbol_"+(i+1).ToString()).GetComponent<MeshRenderer>().material.mainTexture = m_lTakenSymbols[m_idxTakeSymbols];
				
				m_iDiceSide[i] = m_lTakenSymbols[m_idxTakeSymbols];
				m_lTakenSymbols.RemoveAt(m_idxTakeSymbols);
				
			}
		}
	}
	#endregion
	void Update()
	{
		   
    }

    #region ABSTRACT_FUNCTIONS
    public override void Pause()
	{
		
	}
	
	public override void Resume()
	{
		
	}
	
	public override void PrepareGame()
	{
	}
	
	public override void StartGame ()
	{
		m_AnchorButtonLeftStartPos = m_AnchorButtonLeft.position;
	    NextChallenge();
	}

    public override void NextChallenge()
    {
        int iNumberOfDices = -1;
        CleanUp();

        // The values are looked up by game ident and current difficulty and converted with
        // Convert.ToInt32, so a non-numeric value throws here.
        iNumberOfDices = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Buttons_Dice"));
        iEasyDice = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Easy_Dice"));
        iMediumDice = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Medium_Dice"));
        iHardDice = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Hard_Dice"));

        InstNewDices(iNumberOfDices);
		// Skips the intro when no correct button was drawn and the index is still CleanUp's -1.
		if(m_idxCorrectButton < 0)
		{
			return;
		}
		IntroAnimation();
	}
	
	#endregion
	private void IntroAnimation()
	{
		// Only the position animation needs its target set here, because the big dice is new each
		// round; InstNewDices already registered the buttons and the dice with the fade and scale
		// animations.
		m_TransformInDice.m_AnimationObject = m_dBigDice.m_NewDiceTransform;

		
		m_FadeInButtons.StartAnimation();
		m_ScaleInButtons.StartAnimation();
		
		m_ScaleInDice.StartAnimation();
		m_TransformInDice.StartAnimation();
	}
	
	
	/// <summary>
	/// Destroys the previous round's buttons and big dice, then resets the per-round state; on the
	/// first call both are null and only the reset runs.
	/// </summary>
	private void CleanUp()
	{
		if(m_AllButtonDices != null)
		{
			for (int i = 0; i < m_AllButtonDices.Length; i++)
			{
				Destroy(m_AllButtonDices[i].gameObject);
			}
		}
		
		if(m_dBigDice != null)
		{
			if(m_dBigDice.m_NewDiceTransform != null)
			{
				Destroy(m_dBigDice.m_NewDiceTransform.gameObject);
			}
			if(m_dBigDice.m_lTakenSymbols != null)
			{
				m_dBigDice.m_lTakenSymbols.Clear();
			}
		}
		
		
		m_iNextSideToChange = 0;

        // Without this restore, the offsets that InstNewDices adds to the anchor would pile up
        // across rounds.
        m_AnchorButtonLeft.position = m_AnchorButtonLeftStartPos;

	    m_iCounterEasy = 0;
	    m_iCounterMedium = 0;
	    m_iCounterHard = 0;
	    m_idxCorrectButton = -1;

	    // Rebuilt each round to the pool size, because CalcSixOfAllGivenTextures shuffles exactly
	    // this many indices.
	    iSequenceTakeSymbols = new int[m_DiceSideTex.Length];
        m_lAllSymbolTexture = new List<Texture2D>();
        for (int i = 0; i < m_DiceSideTex.Length; i++)
        {
            m_lAllSymbolTexture.Add(m_DiceSideTex[i]);
        }
	}
    
    private void CalcSixOfAllGivenTextures()
    {
        // With 9 textures this is 3, so a permutation of 0 to 8 sends its first six entries to the
        // dice and the last three to m_FalseDiceSideTex.
        int iFalseTexs = m_DiceSideTex.Length - MAX_DICE_SIDE;
        m_SetDiceTex = new Texture2D[MAX_DICE_SIDE];
        m_FalseDiceSideTex = new Texture2D[iFalseTexs];

        for (int i = 0; i < iSequenceTakeSymbols.Length; i++)
        {
            iSequenceTakeSymbols[i] = -1;
        }

        iSequenceTakeSymbols = RandomSequence(iSequenceTakeSymbols.Length);

        for (int i = 0; i < MAX_DICE_SIDE; i++)
        {
            m_SetDiceTex[i] = m_DiceSideTex[iSequenceTakeSymbols[i]];
        }
        for (int i = 0; i < iFalseTexs; i++)
        {
            m_FalseDiceSideTex[i] = m_DiceSideTex[iSequenceTakeSymbols[i + MAX_DICE_SIDE]];
        }
    }
	
	/// <summary>
	/// Spawns the big dice and iNumberOfDices button copies, then chooses the correct button,
	/// alters the others and places all buttons at the anchor transforms.
	/// </summary>
	private void InstNewDices(int iNumberOfDices)
	{		
		m_iNumberOfBtns = iNumberOfDices;
        CalcSixOfAllGivenTextures();
		
		m_BigDice = Instantiate(m_PrefabDice, m_InstPos.position, m_InstPos.rotation) as Transform;
		m_BigDice.parent = m_RootObj.transform;
		// Each button below copies m_dBigDice.m_iDiceSide face by face, so every button starts
		// identical to the big dice.
		m_dBigDice = new Dice(m_BigDice, m_SetDiceTex);
		m_ScaleInDice.AddAnimObj(m_dBigDice.m_NewDiceTransform, true);

        // The gap is a fifth of the anchor span and fHalfDist is its midpoint; for example, a span
        // of 10 gives a gap of 2 and a midpoint of 5.
        float fBtnGapX = CalcGapBtn();
        float fHalfDist = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position) / 2;

        Vector3 vNewPos = Vector3.zero;
        Vector3 vPos = Vector3.zero;
        int[] iRandomSequencePos = new int[m_iNumberOfBtns];
        iRandomSequencePos = RandomSequence(iRandomSequencePos.Length);
        m_PositionsOfBtns = new Vector3[m_iNumberOfBtns];

        // Centres the row on the midpoint; with 3 buttons the anchor moves 5 − 2·1 = 3, and since
        // each button advances one gap, the middle button sits at 5.
        if ((m_iNumberOfBtns % 2) != 0)
        {	
            vNewPos = m_AnchorButtonLeft.localPosition + Vector3.right * (fHalfDist - (fBtnGapX * ((m_iNumberOfBtns - 1) / 2)));
        }
        else
        {
            // For an even count the offset is half a gap times (n − 1); with 4 buttons, 5 − 1·3 =
            // 2 gives buttons at 2, 4, 6 and 8, centred on 5.
            float fMiddleWayGap = (fBtnGapX * 0.5f);
            fMiddleWayGap *= (m_iNumberOfBtns - 1);
            vNewPos = m_AnchorButtonLeft.localPosition + Vector3.right * (fHalfDist - fMiddleWayGap);
        }

        m_AnchorButtonLeft.localPosition = vNewPos;
        m_AllButtonDices = new Transform[m_iNumberOfBtns];

        for (int i = 0; i < m_iNumberOfBtns; i++)
        {
            // Each button spawns at the anchor's current position before the anchor steps right by
            // one gap.
            m_ButtonDice = Instantiate(m_PrefabButtonDice, m_AnchorButtonLeft.position, m_AnchorButtonLeft.rotation) as Transform;
            m_ButtonDice.parent = m_RootObj.transform.Find("ParentButtonDice/AllButtonDices").transform;
            m_ButtonScript = (ButtonScript)m_ButtonDice.GetComponent("ButtonScript");
            m_ButtonScript.m_CallbackComponent = this;
            // The loop index is stored as the callback parameter, and ButtonDown parses it back to
            // compare with m_idxCorrectButton.
            m_ButtonScript.m_strCallbackParam = Convert.ToString(i);
            m_ButtonScript.m_strIdent = Convert.ToString(i);

            for (int k = 0; k < MAX_DICE_BUTTON; k++)
            {
                m_ButtonDice.Find("Dice/Symbol_" + (k + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture
                = m_dBigDice.m_iDiceSide[k];
            }

            m_AnchorButtonLeft.localPosition += Vector3.right * fBtnGapX;
            vPos = m_AnchorButtonLeft.localPosition;
            m_PositionsOfBtns[i] = vPos;
            m_AllButtonDices[i] = m_ButtonDice;
			
			m_FadeInButtons.AddAnimObj(m_AllButtonDices[i], true);
			m_ScaleInButtons.AddAnimObj(m_AllButtonDices[i], true);
        }//for(all Btns)

        // The correct index is drawn only after every button is a plain copy, so
        // ChangeSymbolsByLevel can treat that index differently.
        m_idxCorrectButton = HelperFunctions.GetRandomNumber(0, m_iNumberOfBtns);

        CalcSequenceOfChangeSide();

        ChangeSymbolsByLevel(iEasyDice, iMediumDice, iHardDice);

        // Overrides the row layout with world positions from the anchor arrays. Counts 2 to 5 each
        // have their own pattern, and any other count falls to the last branch. The arrays must be
        // long enough; for example, 4 buttons use m_AnchorTop[3], m_AnchorTop[4],
        // m_AnchorBottom[3] and m_AnchorBottom[4].
        for (int i = 0; i < m_AllButtonDices.Length; i++)
        {
            if (m_iNumberOfBtns == 2)
            {
                Vector3 newPos = m_AnchorBottom[i + 3].position;
                newPos.y = m_AnchorMiddle[0].position.y;
                m_AllButtonDices[i].position = newPos;
            }
            else if (m_iNumberOfBtns == 3)
            {
                m_AllButtonDices[i].position = m_AnchorMiddle[i].position;
            }
            else if (m_iNumberOfBtns == 4)
            {
                if (i < 2)
                {
                    m_AllButtonDices[i].position = m_AnchorTop[i + 3].position;
                }
                else
                {
                    m_AllButtonDices[i].position = m_AnchorBottom[i + 1].position;
                }
            }
            else if (m_iNumberOfBtns == 5)
            {
                if (i < 3)
                {
                    m_AllButtonDices[i].position = m_AnchorBottom[i].position;
                }
                else
                {
                    m_AllButtonDices[i].position = m_AnchorTop[i].position;
                }
            }
            else
            {
                if (i < 3)
                {
                    m_AllButtonDices[i].position = m_AnchorTop[i].position;
                }
                else
                {
                    m_AllButtonDices[i].position = m_AnchorBottom[i - 3].position;
                }
            }

        }//for


	}//InstNewDices
	
	/// <summary>
	/// Walks the buttons in index order. The correct one is rearranged with RotateTheDice, and each
	/// other one gets a change chosen by difficulty and by the counters so far. Difficulty values
	/// other than 1 to 5 leave every button, including the correct one, as an unaltered copy.
	/// </summary>
	private void ChangeSymbolsByLevel(int iEasy, int iMedium, int iHard)
    {

        for (int i = 0; i < m_AllButtonDices.Length; i++)
        {
            if (m_iDifficulty == 1)//Easy
            {
                if (i == m_idxCorrectButton)
                {
                    RotateTheDice(m_AllButtonDices[i]);
                }
                else
                {
                    ChangeSymbolsEasy(m_AllButtonDices[i]);
                }
            }
            else if (m_iDifficulty == 2)//Medium 
            {
                if (i == m_idxCorrectButton)
                {
                    RotateTheDice(m_AllButtonDices[i]);
                }
                else if ((m_iCounterEasy < iEasy) && (m_iCounterMedium < iMedium))
                {
                    ChangeSymbolsEasy(m_AllButtonDices[i]);
                }
                else if ((m_iCounterEasy >= iEasy) && (m_iCounterMedium < iMedium))
                {
                    ChangeSymbolsMedium(m_AllButtonDices[i]);
                }
            }
            else if (m_iDifficulty == 3)//Medium 2
            {
                if (i == m_idxCorrectButton)
                {
                    RotateTheDice(m_AllButtonDices[i]);
                }
                else if ((m_iCounterEasy < iEasy) && (m_iCounterMedium < iMedium))
                {
                    ChangeSymbolsEasy(m_AllButtonDices[i]);
                }
                else if ((m_iCounterEasy >= iEasy) && (m_iCounterMedium < iMedium))
                {
                    ChangeSymbolsMedium(m_AllButtonDices[i]);
                }
            }
            else if (m_iDifficulty == 4)//Hard
            {
                if (i == m_idxCorrectButton)
                {
                    RotateTheDice(m_AllButtonDices[i]);
                }
                else if (((m_iCounterMedium >= 0) && (m_iCounterMedium < iMedium)) && (m_iCounterHard == 0))
                {
                    ChangeSymbolsMedium(m_AllButtonDices[i]);
                }
                else if ((m_iCounterMedium == iMedium) && (m_iCounterHard < iHard))
                {
                    ChangeSymbolsHard(m_AllButtonDices[i], false);
                }
            }
            else if (m_iDifficulty == 5)//Hard 2
            {
                if (i == m_idxCorrectButton)
                {
                    RotateTheDice(m_AllButtonDices[i]);
                }
                else if (((m_iCounterMedium >= 0) && (m_iCounterMedium < iMedium)) && (m_iCounterHard == 0))
                {
                    ChangeSymbolsMedium(m_AllButtonDices[i]);
                }
                else if ((m_iCounterMedium == iMedium) && (m_iCounterHard < iHard))
                {
                    ChangeSymbolsHard(m_AllButtonDices[i], false);
                }
            }
        }
	} //ChangeSymbolsByLevel
	
	/// <summary>
	/// The gap is a fixed fifth of the span whatever the button count; a span of 10 gives 2.
	/// </summary>
	private float CalcGapBtn()
    {
        float fDist = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position);
        float fGap = fDist / 5f;

        return fGap;
    }//CalcGapBtn

    /// <summary>
    /// Builds a permutation of 0 to iLength − 1 by rejection. The -1 fill never equals a drawn
    /// number, and on a collision it redraws and sets j to -1 so the scan restarts from slot 0. For
    /// iLength 3, a draw of 1, then 1 redrawn as 0, then 2 gives {1, 0, 2}.
    /// </summary>
    private int[] RandomSequence(int iLength)
    {
        int[] iRandomSequence = new int[iLength];
        int iRandomNumber = -1;

        for (int i = 0; i < iRandomSequence.Length; i++)
        {
            iRandomSequence[i] = -1;
        }

        for (int i = 0; i < iLength; i++)
        {
            iRandomNumber = HelperFunctions.GetRandomNumber(0, iLength);

            for (int j = 0; j < iRandomSequence.Length; j++)
            {
                if (iRandomNumber == iRandomSequence[j])
                {
                    iRandomNumber = HelperFunctions.GetRandomNumber(0, iLength);
                    j = -1;
                }
            }
            iRandomSequence[i] = iRandomNumber;
        }

        return iRandomSequence;
    }

    /// <summary>
    /// Uses the same rejection shuffle as RandomSequence, restricted to the three visible faces.
    /// </summary>
    private void CalcSequenceOfChangeSide()
    {
        int iRandomNumber = -1;
        m_iSideToChange = new int[MAX_DICE_SIDE_VISIBLE];

        for (int i = 0; i < m_iSideToChange.Length; i++)
        {
            m_iSideToChange[i] = -1;
        }

        for (int i = 0; i < MAX_DICE_SIDE_VISIBLE; i++)
        {
            iRandomNumber = HelperFunctions.GetRandomNumber(0, MAX_DICE_SIDE_VISIBLE);

            for (int j = 0; j < m_iSideToChange.Length; j++)
            {
                if (iRandomNumber == m_iSideToChange[j])
                {
                    iRandomNumber = HelperFunctions.GetRandomNumber(0, MAX_DICE_SIDE_VISIBLE);
                    j = -1;
                }
            }
            m_iSideToChange[i] = iRandomNumber;
        }
    }

    /// <summary>
    /// The face comes from m_iSideToChange at the cursor, and so does the false texture index. With
    /// the cursor at 0 and m_iSideToChange[0] = 2, Symbol_3 gets m_FalseDiceSideTex[0]. This needs
    /// more false textures than the cursor value.
    /// </summary>
    private void ChangeSymbolsEasy(Transform tButton)
    {
        tButton.Find("Dice/Symbol_" + (m_iSideToChange[m_iNextSideToChange] + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture
            = m_FalseDiceSideTex[m_iNextSideToChange];
        m_iNextSideToChange++;
        m_iCounterEasy++;
    }
    /// <summary>
    /// A medium change keeps every symbol from the big dice and only swaps two faces, so the
    /// difference is in arrangement alone.
    /// </summary>
    private void ChangeSymbolsMedium(Transform tButton)
    {
        ChangeSides(tButton, m_iSideToChange[m_iNextSideToChange]);
        m_iNextSideToChange++;
        m_iCounterMedium++;
    }
    /// <summary>
    /// Swaps face iSide + 1 with its neighbour. iSide 0 swaps Symbol_1 and Symbol_2, iSide 1 swaps
    /// Symbol_2 and Symbol_3, and iSide 2 takes the else branch and swaps Symbol_3 with Symbol_1.
    /// </summary>
    private void ChangeSides(Transform tButton, int iSide)
    {
        Texture texTemp;

        if (iSide < (MAX_DICE_SIDE_VISIBLE - 1))
        {
            texTemp = tButton.Find("Dice/Symbol_" + (iSide + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
            tButton.Find("Dice/Symbol_" + (iSide + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture
                = tButton.Find("Dice/Symbol_" + (iSide + 2)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
            tButton.Find("Dice/Symbol_" + (iSide + 2)).GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp;
            
        }
        else
        {
            texTemp = tButton.Find("Dice/Symbol_" + (iSide + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
            tButton.Find("Dice/Symbol_" + (iSide + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture
                = tButton.Find("Dice/Symbol_" + (iSide - 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
            tButton.Find("Dice/Symbol_" + (iSide - 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp;
        }

        
    }

    private void ChangeSymbolsHard(Transform tButton, bool isCorrectBtn)
    {
        // The three visible faces are rotated first; the false symbol is then written over one of
        // them.
        ChangeSymbolSideHard(tButton);

        // Wraps the cursor to 0 when it reaches the number of false textures.
        if (m_iNextSideToChange == m_FalseDiceSideTex.Length)
        {
            m_iNextSideToChange = 0;
        }

        if (isCorrectBtn == false)
        {
            // The callers here pass false, so a false symbol is always placed. ReplaceFalseSymbol
            // indexes false textures by face number, not by the cursor as ChangeSymbolsEasy does.
            ReplaceFalseSymbol(tButton, m_iSideToChange[m_iNextSideToChange]); 
        }
        m_iNextSideToChange++;
        m_iCounterHard++;
    }

    /// <summary>
    /// Cyclically shifts the three visible faces. Case 1 gives Symbol_1 the old Symbol_2, Symbol_2
    /// the old Symbol_3 and Symbol_3 the old Symbol_1; case 2 shifts the other way. All three are
    /// read before any write, so nothing is overwritten early, and the default case logs and leaves
    /// the faces unchanged.
    /// </summary>
    private void ChangeSymbolSideHard(Transform tButton)
    {
        int iRndSide = HelperFunctions.GetRandomNumber(1, MAX_DICE_SIDE_VISIBLE);
        Texture texTemp0 = null;
        Texture texTemp1 = null;
        Texture texTemp2 = null;

        Texture[] texSide = new Texture[3];
        for (int i = 0; i < texSide.Length; i++)
        {
            texSide[i] = tButton.Find("Dice/Symbol_" + (i + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
        }

        switch (iRndSide)
        {
            case 0: texTemp0 = texSide[0];
                texTemp1 = texSide[1];
                texTemp2 = texSide[2];
                break;
            case 1: texTemp0 = texSide[1];
                texTemp1 = texSide[2];
                texTemp2 = texSide[0];
                break;
            case 2: texTemp0 = texSide[2];
                texTemp1 = texSide[0];
                texTemp2 = texSide[1];
                break;
            default: Debug.Log("ChangeSymbolSideHard error: iRndSide");
                return;

        }

        tButton.Find("Dice/Symbol_1").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp0;
        tButton.Find("Dice/Symbol_2").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp1;
        tButton.Find("Dice/Symbol_3").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp2;
    }//ChangeSymbolSideHard

    /// <summary>
    /// Reads all six faces, then writes one listed triple of them onto faces 1 to 3 while faces 4
    /// to 6 stay as they were. Case 4, for example, writes the old faces 2, 6 and 3. Every visible
    /// symbol still comes from the big dice, which keeps this button the matching one.
    /// </summary>
    private void RotateTheDice(Transform tButton)
    {
        int iRndSide = HelperFunctions.GetRandomNumber(1, 9);
        Texture texTemp0 = null;
        Texture texTemp1 = null;
        Texture texTemp2 = null;

        Texture[] texSide = new Texture[6];
        for (int i = 0; i < texSide.Length; i++)
        {
            texSide[i] = tButton.Find("Dice/Symbol_" + (i + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture;
        }

        switch (iRndSide)
        {
            case 0: texTemp0 = texSide[0];
                texTemp1 = texSide[1];
                texTemp2 = texSide[2];
                break;
            case 1: texTemp0 = texSide[0];
                texTemp1 = texSide[2];
                texTemp2 = texSide[4];
                break;
            case 2: texTemp0 = texSide[0];
                texTemp1 = texSide[3];
                texTemp2 = texSide[1];
                break;
            case 3: texTemp0 = texSide[1];
                texTemp1 = texSide[2];
                texTemp2 = texSide[0];
                break;
            case 4: texTemp0 = texSide[1];
                texTemp1 = texSide[5];
                texTemp2 = texSide[2];
                break;
            case 5: texTemp0 = texSide[1];
                texTemp1 = texSide[0];
                texTemp2 = texSide[3];
                break;
            case 6: texTemp0 = texSide[2];
                texTemp1 = texSide[0];
                texTemp2 = texSide[1];
                break;
            case 7: texTemp0 = texSide[2];
                texTemp1 = texSide[1];
                texTemp2 = texSide[5];
                break;
            case 8: texTemp0 = texSide[2];
                texTemp1 = texSide[4];
                texTemp2 = texSide[0];
                break;

            default: Debug.Log("RotateTheDice error: iRndSide");
                return;

        }

        tButton.Find("Dice/Symbol_1").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp0;
        tButton.Find("Dice/Symbol_2").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp1;
        tButton.Find("Dice/Symbol_3").GetComponent<MeshRenderer>().renderer.material.mainTexture = texTemp2;
    }

    /// <summary>
    /// Puts the false texture whose index equals iSide onto face iSide + 1; for example, iSide 1
    /// writes m_FalseDiceSideTex[1] to Symbol_2. This needs at least iSide + 1 false textures.
    /// </summary>
    private void ReplaceFalseSymbol(Transform tButton, int iSide)
    {
        tButton.Find("Dice/Symbol_" + (iSide + 1)).GetComponent<MeshRenderer>().renderer.material.mainTexture
            = m_FalseDiceSideTex[iSide];
    }

	
	#region BUTTON
	public override void ButtonRelease( string strIdent, string strCallback )
	{
		
	}
	
	public override void ButtonDown( string strIdent, string strCallback )
	{	
		m_bIsFirstChallengeStarted = true;
		
		
        ButtonScript iBtnTrFl = (ButtonScript)m_AllButtonDices[0].GetComponent("ButtonScript");
        // strCallback is the button index set in InstNewDices, so this comparison decides the
        // answer.
        if (Convert.ToInt32(strCallback) == m_idxCorrectButton)
        {
            ChallengeCompleted(true, true);

            iBtnTrFl = (ButtonScript)m_AllButtonDices[m_idxCorrectButton].GetComponent("ButtonScript");
            iBtnTrFl.SetTrueFalseTex(true);
        }
        else
        {
            // On a wrong press, marks the pressed button false and the correct one true, then
            // reports the failure.
            iBtnTrFl = (ButtonScript)m_AllButtonDices[Convert.ToInt32(strCallback)].GetComponent("ButtonScript");
            iBtnTrFl.SetTrueFalseTex(false);

            iBtnTrFl = (ButtonScript)m_AllButtonDices[m_idxCorrectButton].GetComponent("ButtonScript");
            iBtnTrFl.SetTrueFalseTex(true);

            ChallengeCompleted(false, true);
        }

	}
	#endregion

	
	#region OUTRO
	public override void CleanupChallenge( float fFadeoutTime )
	{
		m_bIsFirstChallengeStarted = true;
		
		// Registers the remaining buttons with the fade-out and scale-out animations, skipping
		// destroyed ones, and gives both the outro length passed in.
		for (int i = 0; i < m_AllButtonDices.Length; i++)
		{
			if(m_AllButtonDices[i] != null)
			{
				m_FadeOutButtons.AddAnimObj(m_AllButtonDices[i], true);
				m_ScaleOutButtons.AddAnimObj(m_AllButtonDices[i], true);
			}
		}
			
		m_FadeOutButtons.m_fDuration = fFadeoutTime;
		m_ScaleOutButtons.m_fDuration = fFadeoutTime;
		
		// The big dice is a new object each round, so the movement-out target is set again here
		// before the animations start.
		m_TransformOutDice.m_AnimationObject = m_dBigDice.m_NewDiceTransform;
			
		if(m_bIsFirstChallengeStarted)
		{
			m_FadeOutButtons.StartAnimation();
			m_ScaleOutButtons.StartAnimation();
			
			m_TransformOutDice.StartAnimation();
			
		}	
	}
	#endregion

	#region HINT
	public override void ShowAnswers()
	{
		// The hint marks only the correct button and leaves the other buttons unchanged.
		ButtonScript iBtnCorrectTruFls = (ButtonScript)m_AllButtonDices[m_idxCorrectButton].GetComponent("ButtonScript");
        iBtnCorrectTruFls.SetTrueFalseTex(true);
	}
	#endregion
}
