/*
 * Runs a find-the-pair round. A grid of picture buttons holds some pictures twice, plus partner
 * pictures and fillers, and the player must tap both copies of each doubled picture. NextChallenge
 * reads the difficulty parameters, sizes the pair array and calls MakeGameGrid, which builds the
 * shuffled picture array handed to the renderer. Presses arrive through ButtonDown as
 * "index#picture" strings, and OnButtonPressed tracks whether a pair is half found in
 * m_iCurPairIndex. A wrong tap or the last match ends the round through ChallengeCompleted, and
 * CleanupChallenge then fades the buttons out.
 */
using UnityEngine;
using System;

public class MultiplesLogic : GameLogicBase
{
	/// <summary>
	/// Button index and picture value of a highlighted button; OnButtonPressed adds and removes
	/// these entries as buttons are toggled.
	/// </summary>
	class SelectedIcon
	{
		public int m_iIdx;
		public int m_iPic;
	};

	//1.Spielegrid-Parameter
	private int m_iGridRows 	= 1;
	private int m_iGridCols 	= 1;

	//2.Logikvariablen
	private int m_iPairCount = 1;
	/// <summary>
	/// Row in m_iarPairs whose first copy has been tapped, or -1 while no pair is open.
	/// </summary>
	private int m_iCurPairIndex = -1;
	/// <summary>
	/// Button index of the open pair's first tap, so tapping that same button again is not counted
	/// as the second copy.
	/// </summary>
	private int m_iLastIconIdx = -1; //Wird für die bildrichtige Abgabe gebraucht
    /// <summary>
    /// Number of partner pictures placed in the grid; MakeGameGrid clamps it to m_iPairCount.
    /// </summary>
    private int m_iSimilarity;

	/// <summary>
	/// Counts down from m_iPairCount; the match made while it is 1 ends the round as a success.
	/// </summary>
	private int m_iRemainingPairs;
	private int m_iRepeatingPictureCount;
	private int m_iRepeatingPicture;
    /// <summary>
    /// Picture value of the most recent press; CleanupChallenge treats the pair with this picture
    /// differently from the others.
    /// </summary>
    private int m_iLastTextureNum;

	//3.Game-Grid deklarieren
	private int[] m_iPictures;
    private int[] m_iarCorrectBtnPos;
	
	//4.selektierte Ergebnisse
	private System.Collections.Generic.List<SelectedIcon> m_SelectedIcons	= new System.Collections.Generic.List<SelectedIcon>();
	
	//5.Array für paare
	private int[,] m_iarPairs;

    /// <summary>
    /// Cleared as soon as the round is decided, so later presses are ignored until NextChallenge
    /// sets it again.
    /// </summary>
    private bool bInputAllowed = true;

	//7. Und noch was zu zeichnen
	private MultiplesDisplayRenderer	m_DispRenderScript;
    public AnimFading m_FadeOutScript;
    public AnimFading m_FadeInScript;
    public AnimScaling m_ScaleOutScript;
    public AnimScaling m_ScaleInScript;
	
	void Update()
	{
		
	}
	
	public override void PrepareGame()
	{
		// Must run before NextChallenge, which calls the renderer without a null check.
		m_DispRenderScript		= (MultiplesDisplayRenderer)GetComponent( "MultiplesDisplayRenderer" );
	}
	
	public override void StartGame()
	{
		NextChallenge();
	}
	
	public override void Pause (){}
	public override void Resume() {}

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
        
    }

    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // Only the callback parameter is used and strIdent is ignored; ButtonRelease does nothing,
        // so a press acts on touch-down.
        OnButtonPressed(strCallbackParam);
    }
	
	public void OnButtonPressed(string strParam)
	{
        if (bInputAllowed)
        {
            if (strParam == string.Empty)
            {
                Debug.Log("empty param");
                return;
            }

            //1.Parameter auftrennen
            string[] arParams = strParam.Split('#');

            //2.Iconnummer
            int iButtonIdx      = Convert.ToInt32(arParams[0]);
            // Expects at least two '#'-separated fields, button index then picture value, e.g.
            // "7#20"; Convert.ToInt32 throws on non-numeric text.
            int iPicture        = Convert.ToInt32(arParams[1]);

            m_iLastTextureNum = iPicture;

            //3.Selektiertenliste aktualisieren
            int iSelectedIdx        = -1;
            // Finds whether this button is already selected; if several entries matched, the last
            // one would win.
            for (int i = 0; i < m_SelectedIcons.Count; ++i)
            {
                if (iButtonIdx == m_SelectedIcons[i].m_iIdx)
                {
                    iSelectedIdx    = i;
                }
            }

            //4.Icon selektieren / deselektieren
            if (iSelectedIdx >= 0)
            {
                // A press on an already selected button deselects it and removes its highlight.
                m_DispRenderScript.HighlightButton(iButtonIdx, false);
                m_SelectedIcons.RemoveAt(iSelectedIdx);
            }
            else
            {
                m_DispRenderScript.HighlightButton(iButtonIdx, true);

                SelectedIcon newSelIcon = new SelectedIcon();
                newSelIcon.m_iIdx       = iButtonIdx;
                newSelIcon.m_iPic       = Convert.ToInt32(arParams[1]);
                m_SelectedIcons.Add(newSelIcon);
            }
            // The pair check below runs whether the press selected or deselected the button.
            if (m_iCurPairIndex == -1)
            {
                // 5.current pair still not selected, vergleich mit liste
                for (int i = 0; i < m_iPairCount; ++i)
                {
                    // Only column 0 is compared, since both columns hold the same picture value; a
                    // match opens pair i and waits for its second copy.
                    if (m_iarPairs[i, 0] == iPicture)
                    {
                        m_iLastIconIdx = iButtonIdx;
                        m_iCurPairIndex = i;
                        SoundManager.Play("bg_sfx_01_ui_ok");
                        return;
                    }
                }

                // Tapping a picture that is not doubled fails the round: input is locked and every
                // pair picture is highlighted as the answer.
                m_DispRenderScript.HighlightButton(iButtonIdx, false);
                bInputAllowed = false;
                SetPairButtonHighlight();
                ChallengeCompleted(false, true);
            }
            else
            {
                // 6.current pair already selected, so pic must be second one of ths pair
                if (m_iarPairs[m_iCurPairIndex, 0] == iPicture)
                {
                    // Re-tapping the first copy leaves the pair open; the toggle above has already
                    // deselected that button.
                    if (iButtonIdx == m_iLastIconIdx)
                    {
                        return;
                    }


                    m_DispRenderScript.HighlightButton(iButtonIdx, true);

                    if (m_iRemainingPairs == 1)
                    {
                        SoundManager.Play("bg_sfx_01_ui_ok");
                        // last pair found
                        bInputAllowed = false;

                        // The final match fades the whole grid out through FadeCompleteOut instead
                        // of removing a single pair.
                        m_DispRenderScript.FadeCompleteOut(iPicture);

                        ChallengeCompleted(true, true);
                    }
                    else
                    {
                        SoundManager.Play("bg_sfx_01_ui_ok");
                        // remove this pair
                        m_DispRenderScript.FadeOutPairButton(iPicture);
                    }

                    // Closes the pair so the next tap can open a new one; e.g. with 3 pairs the
                    // counter goes 3, 2, 1, and the third match takes the completion branch.
                    m_iRemainingPairs--;
                    m_iCurPairIndex = -1;
                }
                else
                {
                    // Tapping any other picture while a pair is open fails the round the same way
                    // as an unmatched first tap.
                    bInputAllowed = false;

                    m_DispRenderScript.HighlightButton(iButtonIdx, false);
                    SetPairButtonHighlight();
                    ChallengeCompleted(false, true);
                }
            }
        }
	}

    /// <summary>
    /// Asks the renderer to highlight each doubled picture by its value; used on failure and by
    /// ShowAnswers.
    /// </summary>
    public void SetPairButtonHighlight()
    {
        for (int i = 0; i < m_iPairCount; ++i)
        {
            m_DispRenderScript.HighlightPairButton(m_iarPairs[i, 0]);
        }
    }
	
	public override void CleanupChallenge(float fTime)
	{
		//Zeug entladen
        m_DispRenderScript.AddGameObjectsToScript();

        // The pair whose picture was pressed last goes through RemoveObjectsFromScaleScript, every
        // other pair through RemoveObjectsFromScript, before the fade and scale out animations
        // start.
        for (int i = 0; i < m_iPairCount; ++i)
        {
            if (m_iarPairs[i, 0] != m_iLastTextureNum)
            {
                m_DispRenderScript.RemoveObjectsFromScript(m_iarPairs[i, 0]);
            }
            else
            {
                m_DispRenderScript.RemoveObjectsFromScaleScript(m_iarPairs[i, 0]);
            }
        }
        
        m_FadeOutScript.StartAnimation();
        m_ScaleOutScript.StartAnimation();
        m_DispRenderScript.FadeOutPressedButtons();
	}

    /// <summary>
    /// Fills m_iPictures with iRows*iCols values from a pool of 0 to 59. It places two copies of
    /// each pair picture first, then up to m_iSimilarity partner pictures, then remaining pool
    /// values, and finally shuffles the array. It requires m_iarPairs sized to m_iPairCount and a
    /// grid of at least 2*m_iPairCount cells.
    /// </summary>
    public void MakeGameGrid(int iRows, int iCols)
	{
		//1.Pictures-Array anlegen
		System.Collections.Generic.List<int>	iPictures		= new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> iSimilarPictures = new System.Collections.Generic.List<int>();
		
		m_iPictures = new int[ iRows * iCols ];
        //2.bestimmte Anzahl Bildwerte in Paaren zufällig in den Gridarray schieben
        int iRandomNumber                   = 0;
        int iSimilarRandomNumber            = 0;

        int iMaxImageRange  = 0;
        int iMinImageRange  = 0;

        int[] iarRandCategory = new int[m_iPairCount];

		//2.Zufallsbildwerte holen, die gekoppelten Bilder müssen nochmal zusätzlich rein
        int iRandomCategoryNumber = HelperFunctions.GetRandomNumber(0, 4);

        // Each category spans 15 consecutive pool indices, e.g. category 2 covers indices 30 to 44
        // on the first pick.
        iMaxImageRange      = (iRandomCategoryNumber * 15) + 15;
        iMinImageRange      = (iRandomCategoryNumber * 15);

        for (int i = 0; i < 60; ++i)
        {
            iPictures.Add(i);
        }

        for (int i = 0; i < m_iPairCount; ++i)
        {
            //Nicht gekoppeltes Bild wird zufällig aus dem Pictures-Array rausgesucht und reingesetzt
            
            if (iRandomCategoryNumber == 0)
                iRandomNumber = HelperFunctions.GetRandomNumber(0, iMaxImageRange);
            if (iRandomCategoryNumber == 1)
                iRandomNumber = HelperFunctions.GetRandomNumber(15, iMaxImageRange);
            if (iRandomCategoryNumber == 2)
                iRandomNumber = HelperFunctions.GetRandomNumber(30, iMaxImageRange);
            if (iRandomCategoryNumber == 3)
                iRandomNumber = HelperFunctions.GetRandomNumber(45, iMaxImageRange);
            // The random number is an index into the shrinking pool list, not a picture value; the
            // two coincide only on the first pick.
            iarRandCategory[i] = iPictures[iRandomNumber];

            // Before shuffling, pair i occupies cells 2i and 2i+1.
            m_iPictures[(i * 2)] = iPictures[iRandomNumber];
            m_iPictures[(i * 2) + 1] = iPictures[iRandomNumber];

            //Zugehöriges Paar wird auch herausgesucht und in temporäres Array von ähnlichen Bildern gesetzt
            if (iPictures[iRandomNumber] >= 0 && iPictures[iRandomNumber] < 30)
            {
                // Pictures p and p+30 are partners: 20 pairs with 50, and 50 pairs with 20.
                iSimilarRandomNumber = iPictures[iRandomNumber] + 30;
            }
            else
            {
                iSimilarRandomNumber = iPictures[iRandomNumber] - 30;
            }

            iSimilarPictures.Add(iSimilarRandomNumber);

            //Gekoppeltes Bild wird aus Pictures gelöscht
            iPictures.RemoveAt(iRandomNumber);

            //Jetzt noch das ähnliche Bild aus Grundgesamtheit löschen
            for (int j = 0; j < iPictures.Count; ++j)
            {
                if (iSimilarRandomNumber == iPictures[j])
                {
                    iPictures.RemoveAt(j);
                    break;
                }
            }
            // The pool has lost the picked value and, if it was still there, its partner, so the
            // upper index bound drops by two.
            iMaxImageRange -= 2;
            
        }
		//3.Bildwerte von der Ähnlichkeit des Schwierigkeitsgrades holen und in Grid reinschreiben
        if (m_iSimilarity > m_iPairCount)
        {
            m_iSimilarity = m_iPairCount;
        }

        // Partner pictures go straight after the pairs, e.g. 3 pairs and similarity 2 fill cells 6
        // and 7; any that would fall outside the grid are skipped.
        for (int i = 0; i < m_iSimilarity; ++i)
        {
            if ((m_iPairCount * 2) + i < iRows * iCols)
            {
                m_iPictures[(m_iPairCount * 2) + i] = iSimilarPictures[i];
            }
        }

        int iFillIdx = 0;
        //4.Grid mit Zufallsbildern auffüllen
		for (int i = (m_iPairCount * 2) + m_iSimilarity; i < iRows * iCols; ++i)
		{
			// Fillers are taken in pool order; the pair pictures and their partners are no longer
			// in the pool, so a filler never adds a third copy of a pair picture.
			m_iPictures[i] = iPictures[iFillIdx];
            iFillIdx++;
		}
		
		//5.Resultarray shuffeln
		HelperFunctions.ShuffleArray(ref m_iPictures);
		
		//6.Bildwerte der Grid prüfen und Paare-Array für paarweises Abarbeiten initialisieren
		for (int i = 0; i < iarRandCategory.Length; ++i)
        {
		    // After the shuffle, both columns of row i are set to pair picture i; the search only
		    // confirms that the value is in the grid.
		    for (int j = 0; j < m_iPictures.Length; ++j)
		    {
                if (m_iPictures[j] == iarRandCategory[i])
			    {
                    m_iarPairs[i, 0] = m_iPictures[j];
                    m_iarPairs[i, 1] = m_iPictures[j];
			    }
		    }
        }
	}

    /// <summary>
    /// Returns a random draw of GetRandomNumber(0, 8) times 10, drawing again while the result
    /// equals iCurrentCategory; e.g. with a current value of 30, a draw of 3 is rejected.
    /// </summary>
    private int NextCategory(int iCurrentCategory)
    {
        int iRandomCategory = HelperFunctions.GetRandomNumber(0, 8);
        while (iRandomCategory * 10 == iCurrentCategory)
        {
            iRandomCategory = HelperFunctions.GetRandomNumber(0, 8);
        }

        return (iRandomCategory * 10);
    }
	
	public override void NextChallenge()
	{
        // Clears the open pair and the input lock left over from the previous round.
        m_iCurPairIndex = -1;
        bInputAllowed = true;

        m_SelectedIcons = new System.Collections.Generic.List<SelectedIcon>();

		// Each parameter is looked up by game ident and difficulty and parsed with
		// Convert.ToInt32.
		int iMinPairs           = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "min_pairs") );
		int iMaxPairs           = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "max_pairs") );
		m_iGridRows             = Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "grid_rows") );
		m_iGridCols				= Convert.ToInt32( HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "grid_cols") );
        m_iSimilarity = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "similarity"));

		//1.Paarzahl bestimmen
		if (iMinPairs == iMaxPairs)
		{
			m_iPairCount	= iMinPairs;
		}
		else
		{
			// The upper argument is max_pairs+1, e.g. min 3 and max 5 passes 3 and 6.
			m_iPairCount    = HelperFunctions.GetRandomNumber(iMinPairs, iMaxPairs+1);
		}
        m_iRemainingPairs = m_iPairCount;
        // Allocated before MakeGameGrid, which writes into it and reads m_iPairCount.
        m_iarPairs = new int[m_iPairCount, 2];
		
		MakeGameGrid(m_iGridRows, m_iGridCols);
		
		//3.Buttons in die Anzahl Paare + fülle Grid rendern
		m_DispRenderScript.RenderButtons(m_iGridRows, m_iGridCols, m_iPictures);
		
		//4.Buttons zu Fadescript hinzufügen
		m_DispRenderScript.AddGameObjectsToScript();
		
		//6.Buttons einfaden
		m_FadeInScript.StartAnimation();
        // The buttons are rendered and registered with the animation scripts before the fade and
        // scale in animations start.
        m_ScaleInScript.StartAnimation();

    }
	
	public override void ShowAnswers()
	{
        // Reveals the solution by highlighting all doubled pictures without changing the round
        // state.
        SetPairButtonHighlight();
	}

}
