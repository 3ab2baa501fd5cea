using UnityEngine;
using System.Collections;

public class Number_Order : GameLogicBase
{
	//definition
	//each bubble has a random animation between three different animations with random duration
	
	private const float FADEIN_DELAY = 0.1f; //Delay between fadein
	
	//control variables
	private bool m_bContinue;
	private bool m_bSuccess;
	private bool m_bFailure;
	private bool m_bFadeInFinished;
	
	private int m_iDifference;
	private int m_iNumBubbles;
	private int m_iInputCounter;	// count the correct answers
	
	public Transform[] m_BubblesBig_Temp;
	public Transform[] m_BubblesMedium_Temp;
	public Transform[] m_BubblesSmall_Temp; 
	
	public Transform m_Root; 				// parent obj in pause menu
	public Transform[] m_Bubbles = new Transform[3];					// template for spawning the 3 different types of bubbles
	public Transform[] m_BubbleButton = new Transform[14];			// the empty objects where the bubbles have to be parented
	
	private int[] m_aNumbers;										// the numbers for this game
	private System.Collections.Generic.List<Bubble> m_BubblesList = new System.Collections.Generic.List<Bubble>();
	private System.Collections.Generic.List<int> m_FreePositionListSmall = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<int> m_FreePositionListMedium = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<int> m_FreePositionListLarge = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<int> m_AnimationTriggerList = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<Bubble> m_BubblesUsed = new System.Collections.Generic.List<Bubble>();
	
	private int m_iFadeInCounter;
	private float m_fFadeInDelayTime;
	
	private WS_ControlCenter m_ControlCenter;
	private System.Collections.Hashtable m_NumStrings = new System.Collections.Hashtable(); // key integer value string
	private int[] m_NumStringNumber = new int[10]; // To cache the indices of the numbers that have been replaced by a written number string
	
	public AnimFading m_FadeOutScript_Bubbles;
	public AnimScaling m_ScaleOutScript_Bubbles;
	public static string s_roboneck = "wf89";
	
	//================================================================================
	// Update
	//================================================================================
	
	void Update()
	{
		// Fades in one random bubble per FADEIN_DELAY. Each index is removed after use, so every
		// bubble fades in exactly once.
		if((m_bFadeInFinished == false) && (m_fFadeInDelayTime < 0.0f) && (m_BubblesUsed.Count > 0) && (m_AnimationTriggerList.Count > 0))
		{
			m_fFadeInDelayTime = FADEIN_DELAY;
			
			int iIndex = HelperFunctions.GetRandomNumber(0, m_AnimationTriggerList.Count);
						
			//start fading script
			m_BubblesUsed[ m_AnimationTriggerList[iIndex] ].m_FadeInScript.StartAnimation();
			
			//start scaling script
			m_BubblesUsed[ m_AnimationTriggerList[iIndex] ].m_ScaleInScript.StartAnimation();
	
			SoundManager.Play("bg_sfx_15_ui_popup");
			
			// Checked before the increment, so the flag is set on the last bubble, e.g. when the
			// counter is 4 with 5 bubbles.
			if(m_iFadeInCounter >= (m_BubblesUsed.Count - 1))
			{
				m_bFadeInFinished = true;
			}
			
			//fade in button script
			m_iFadeInCounter++;
			m_BubblesUsed[ m_AnimationTriggerList[iIndex] ].m_ButtonScript.SetVisible(true, true);
			
			m_AnimationTriggerList.Remove( m_AnimationTriggerList[iIndex] );
		}
		else
		{
			m_fFadeInDelayTime -= Time.deltaTime;
		}
		
		//update the bubbles based on the number of bubble
		if( m_BubblesUsed.Count > 0 )
		{
			for(int i=0; i< m_BubblesUsed.Count; i++)
			{
				if( m_BubblesUsed[i].m_RotationScript.m_bPlayAnim == false)
				{
					m_BubblesUsed[i].m_RotationScript.StartAnimation();
				}
				
				// Restores the stored slot before each restart, so position offsets do not add up
				// from one run to the next.
				if( m_BubblesUsed[i].m_TransformScript.IsAnimating() == false)
				{
					m_BubblesUsed[i].ResetPosition();
					m_BubblesUsed[i].m_TransformScript.StartAnimation();
				}
				
				if( m_BubblesUsed[i].m_bDestroy == true)
				{
					if(m_BubblesUsed[i].m_fDestructionTime <= 0.0f )
					{
						if( m_BubblesUsed[i].m_BubbleRoot != null )
						{
							GameObject.Destroy(m_BubblesUsed[i].m_BubbleRoot.gameObject);
						}
					}
					else
					{
						m_BubblesUsed[i].m_fDestructionTime -= Time.deltaTime;	
					}
				}
			}
		}

		// Results are applied on the next Update. Clearing m_bContinue makes OnBubble ignore
		// further taps.
		if(m_bSuccess == true)
		{
			m_bSuccess = false;
			m_bContinue = false;
			ChallengeCompleted(true, true);
		}
		else if(m_bFailure == true)
		{
			m_bFailure = false;
			m_bContinue = false;
			ChallengeCompleted(false, true);
		}		
	}
	
    //================================================================================
    // Start, pause, resume, game loop actions
    //================================================================================
    
	//--------------------------------------------------------------------------------
	public override void PrepareGame()
	{
		m_bContinue = false;
	}
	
	//--------------------------------------------------------------------------------
	public override void StartGame()
	{
		SetupChallenge();
	}	
	
	//--------------------------------------------------------------------------------
	public override void Pause()
	{
	}
	
	//--------------------------------------------------------------------------------
	public override void Resume()
	{
	}
	
	//--------------------------------------------------------------------------------
	public override void NextChallenge()
	{
		Debug.Log("NextChallenge");
		
		// Frees assets left over from the bubbles destroyed in the previous challenge.
		Resources.UnloadUnusedAssets();
		SetupChallenge();
	}
	
	//--------------------------------------------------------------------------------
	private void SetupChallenge()
	{
		Debug.Log("SetupChallenge");
		
		//fill
		for(int i = 0; i < 6; i++)
		{
			m_FreePositionListLarge.Add(i);
		}
		
		for(int i = 0; i < 9; i++) // 3x3
		{
			m_FreePositionListMedium.Add(i);
		}
		
		for(int i = 0; i < m_BubbleButton.Length; i++) // length = 14
		{
			m_FreePositionListSmall.Add(i);
		}
	
		// The bubbles are built first, so fade-in starts only after the flags and counters below
		// are reset.
		DisplayChallenge();
		m_bSuccess = false;
		m_bFailure = false;
		m_bContinue = true;
		m_bFadeInFinished = false;
		m_iInputCounter = 0;
		m_iFadeInCounter = 0;
		m_fFadeInDelayTime = FADEIN_DELAY;
		
	}

	private void DisplayChallenge()
	{
		m_iNumBubbles = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "bubbles"));
		m_iDifference = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "difference"));
		
		//set up the list of numbers
		CalculateNumbers(); 	
		
		int iRandom = -1;
		int iTemp = (-1);
		Transform InstBubble = null;
		
		for(int i = 0; i < m_iNumBubbles; i++)
		{
			iRandom = HelperFunctions.GetRandomNumber(0, 3);
			Vector3 vPos = new Vector3();
			// A bubble showing a written number is never the small type.
			if(iRandom == 0 && m_NumStrings.ContainsKey(i) == true)
			{
				iRandom++;
			}

			// Large falls back to medium once no large slot is left.
			if(iRandom == 2 && m_FreePositionListLarge.Count == 0)
			{
				iRandom--;
			}

			if(iRandom == 0)
			{
				iTemp = (HelperFunctions.GetRandomNumber(0, m_FreePositionListSmall.Count));
				InstBubble = ((Transform)Object.Instantiate(m_Bubbles[iRandom], m_Bubbles[iRandom].position, m_Bubbles[iRandom].rotation));
				vPos = m_BubbleButton[ m_FreePositionListSmall[iTemp] ].position;
			}
			else if(iRandom == 1)
			{
				iTemp = (HelperFunctions.GetRandomNumber(0, m_FreePositionListMedium.Count));
				InstBubble = ((Transform)Object.Instantiate(m_Bubbles[iRandom], m_Bubbles[iRandom].position, m_Bubbles[iRandom].rotation));
				vPos = m_BubbleButton[ m_FreePositionListMedium[iTemp] ].position;
			}
			else if(iRandom == 2)
			{
				iTemp = (HelperFunctions.GetRandomNumber(0, m_FreePositionListLarge.Count));
				InstBubble = ((Transform)Object.Instantiate(m_Bubbles[iRandom], m_Bubbles[iRandom].position, m_Bubbles[iRandom].rotation));
				vPos = m_BubbleButton[ m_FreePositionListLarge[iTemp] ].position;
			}

			m_FreePositionListSmall.RemoveAt(iTemp);
			if(iTemp < m_FreePositionListMedium.Count)
			{
				m_FreePositionListMedium.RemoveAt(iTemp);
			}
			if(iTemp < m_FreePositionListLarge.Count)
			{
				m_FreePositionListLarge.RemoveAt(iTemp);
			}
			
			//all bubbles parented to canvas
			//needed for pop up menu
			InstBubble.transform.parent = m_Root;
			
			//put the position in the dynamic bubble class
			Bubble newBubble = new Bubble( m_BubbleButton[0], InstBubble );
			newBubble.RandomAnimation();
			newBubble.m_ButtonScript.SetVisible(false, false);
			newBubble.SetPosition(vPos);
			
			//create new bubble and put it in the temp list
			m_BubblesList.Add( newBubble );

			// iRandom is reused as index 0: m_BubblesList only ever holds the one bubble just made
			// and is emptied at the end of each pass, so m_BubblesUsed[i] always pairs with
			// m_aNumbers[i]. OnBubble relies on that order.
			iRandom = 0;

			//put the bubble in the global List
			m_BubblesUsed.Add( m_BubblesList[iRandom] );
			
			m_BubblesList[iRandom].m_ButtonScript.SetButtonText( m_aNumbers[i].ToString() );
			m_BubblesList[iRandom].m_ButtonScript.m_strCallbackParam = m_aNumbers[i].ToString();
			if(m_NumStrings.ContainsKey(i) == true)
			{
				// Written-number bubbles show the word but send the cached numeric value as their
				// callback.
				m_BubblesList[iRandom].m_ButtonScript.SetButtonText( (string)m_NumStrings[i] );
				m_BubblesList[iRandom].m_ButtonScript.m_strCallbackParam = m_NumStringNumber[i].ToString();
				m_BubblesList[iRandom].m_ButtonScript.SetTextScaling( 0.008f );
			}

			// create a temp list to activate the bubbles delayed
			m_AnimationTriggerList.Add( i );

			//remove the bubble from the temp list
			m_BubblesList.RemoveAt(iRandom);
		}
	}
	
	//--------------------------------------------------------------------------------
	private void CalculateNumbers()
	{
		int iTemp;
		int iSmallest = 0;
		int iLargest = 0;
		int iHelper = 0;
		
		// Widens the step range a little above m_iDifference, e.g. 5 bubbles gives 1 + 1/4 = 1.25,
		// so a difference of 10 gives steps from 10 up to 12. Needs at least 2 bubbles.
		float fFactor = 1f + (1f / (m_iNumBubbles - 1)); // through the factor we have the chance to get random number which are very small or very large between the difference number
		
		m_aNumbers = new int[m_iNumBubbles];
		m_NumStringNumber = new int[m_iNumBubbles];
		
		if(m_iDifficulty < 3) // first and second difficulty
		{
			// Start value range for low difficulty, e.g. difference 10 and 5 bubbles gives a start
			// below 40.
			iLargest = (m_iDifference * (m_iNumBubbles - 1));
			iSmallest = HelperFunctions.GetRandomNumber(0, iLargest);	
		}
		else // third and fourth difficulty
		{
			// With negativ numbers the calculation is much harder so we remove at first the possible negativ values and add them later again
			iSmallest = HelperFunctions.GetRandomNumber(1, 100) * (-1);		// because the number only goes up to 99
			iHelper = (99 - iSmallest); // 99 - (-27) = 126
			
			// reset the dictionary every game
			m_NumStrings = new System.Collections.Hashtable();
		}
						
		m_aNumbers[0] = iSmallest;
		
		for(int i = 1; i < m_iNumBubbles; i++)
		{			
			if(m_iDifficulty < 3) // first and second difficulty
			{
				iTemp = HelperFunctions.GetRandomNumber(m_iDifference, (int)((float)m_iDifference * fFactor));  
			}
			else // third and fourth difficulty
			{			
				// Prevent overflow 
				if((i+1) > (m_iNumBubbles / 2) && iSmallest < 0)   // between 7 - 13 bubbles
				{
					iSmallest = 0;	
					iHelper = 99;
				}
				
				// Step is at least m_iDifference, with an upper bound of the span split over the
				// gaps, e.g. 126 / 9 = 14.
				iTemp = HelperFunctions.GetRandomNumber(m_iDifference, ( iHelper / (m_iNumBubbles - 1)) );
			}
			
			iSmallest += iTemp;

			// Prevent overflow 
			if(iSmallest > 99)
			{
				iSmallest = 99;
			}
			
			m_aNumbers[i] = iSmallest;
		}
				
		if(m_iDifficulty >= 4)
		{		
			// Difficulty 4 and up turns (difficulty - 3) non-negative numbers into written words.
			int iTaskCounter = m_iDifficulty-3;
			
			// Safety clamp not to have overlapping bubble numbers. 4 is chosen arbitrarily
			for(int i = 0; i < m_iNumBubbles; i++ )
			{
				if(m_aNumbers[i] >= 0 && iTaskCounter > 0)
				{
					// Forces a word once the remaining bubbles equal the remaining words, so the
					// required count is always reached when enough non-negative numbers are left.
					if((m_iNumBubbles - i) == iTaskCounter) // To have at least one number string with the highest remaining difficulty
					{
						m_NumStrings.Add(i, GetNumberString( ref m_aNumbers[i] ) );
						iTaskCounter--;
					}
					else // randomly divide the rest of the neccessary numbers to create number strings among the remaining bubbles
					{
						iTemp = HelperFunctions.GetRandomNumber(0, 100);
						if(iTemp % 2 == 0)
						{
							m_NumStrings.Add(i, GetNumberString( ref m_aNumbers[i] ) );
							iTaskCounter--;
						}
					}
					// GetNumberString may round the value by ref. The rounded value is what the
					// button sends back.
					m_NumStringNumber[i] = m_aNumbers[i]; // cache the real number so we can send it in all cases again
				}
				
				if(i < (m_iNumBubbles-1)) // Prevent command from happening in last run
				{
					// Rounding up by GetNumberString can make a number reach or pass its successor
					// (e.g. 37 becomes 40 while the next is 39), so the next one is raised to this
					// plus m_iDifference to keep the list strictly ascending.
					if(m_aNumbers[i + 1] <= m_aNumbers[i])
					{
						m_aNumbers[i + 1] = m_aNumbers[i] + m_iDifference;
					}
				}
			}
		}
	}

	//--------------------------------------------------------------------------------
	public void OnBubble(string strParam)
	{
		// Input is ignored before SetupChallenge and after a result.
		if(m_bContinue == false)
		{
			return;
		}
		string strTemp = strParam;
		int iIdent = System.Convert.ToInt32(strTemp);

		bool bCorrectInput = false;
		// incorrect answer
		if( iIdent != System.Convert.ToInt32(m_BubblesUsed[ m_iInputCounter ].m_ButtonScript.m_strCallbackParam) )
		{
			m_bFailure = true;
			
			// search for the nominate bubble and shows a x not a hook
			for(int i=0; i < m_BubblesUsed.Count; i++)
			{
				if( iIdent == System.Convert.ToInt32(m_BubblesUsed[i].m_ButtonScript.m_strCallbackParam) )
				{
					m_BubblesUsed[i].m_ButtonScript.SetTrueFalseTex(false);
					// Set when the tapped value exists on some bubble, which blocks the counter
					// increment below after a wrong tap.
					bCorrectInput = true;	// to prevent increase m_iInputCounter
				}
			}
			
			// show the correct answer as well
			m_BubblesUsed[ m_iInputCounter ].m_ButtonScript.SetTrueFalseTex(true);

		}
		// we found the right answer
		else
		{		
			for(int i=0; i < m_BubblesUsed.Count; i++)
			{
				// Every bubble carrying the tapped value pops, so equal values on two bubbles both
				// vanish with one tap.
				if( iIdent == System.Convert.ToInt32(m_BubblesUsed[i].m_ButtonScript.m_strCallbackParam) )
				{
					m_BubblesUsed[i].m_ButtonScript.SetVisible(true, false);
					// The two out-animations are shared, so they are cleared and refilled with
					// just this bubble before each start.
					m_FadeOutScript_Bubbles.ClearAnimObj(); // does not makes sense to me, but I think we can't use the same explosion animation script as it stops as soon one bubble disappears...cause there is only one script per explosion system
					m_ScaleOutScript_Bubbles.ClearAnimObj();
					
					m_FadeOutScript_Bubbles.AddAnimObj(m_BubblesUsed[i].m_BubbleRoot, true);
					m_ScaleOutScript_Bubbles.AddAnimObj(m_BubblesUsed[i].m_BubbleRoot, true);
					m_ScaleOutScript_Bubbles.m_fScaleStart = m_BubblesUsed[i].m_BubbleRoot.localScale.x; // bubbles has to disappear bigger rather than smaller
					m_ScaleOutScript_Bubbles.m_fScaleEnd = m_ScaleOutScript_Bubbles.m_fScaleStart * 2.0f;

					m_FadeOutScript_Bubbles.StartAnimation();
					m_ScaleOutScript_Bubbles.StartAnimation();
					// The bubble stays in m_BubblesUsed after popping, so indices keep matching
					// m_aNumbers. Update destroys its object once the fade-out time has run down.
					m_BubblesUsed[i].SetDestructionTime( m_FadeOutScript_Bubbles.m_fDuration );
					
					SoundManager.Play("bg_sfx_34_tg_ burst");
				}
			}
		}

		if(bCorrectInput == false)
		{
		 	m_iInputCounter++;
		}
		
		// all bubbles popped correctly
		if(m_iInputCounter == m_iNumBubbles)
		{
			// Reached only when every bubble was tapped in order without a wrong tap.
			m_bSuccess = true;
			
			// show possible NS possibility to go ahead after showing solutions
			if(m_TimerScript) 
			{
				m_TimerScript.StopTimer();
			}		
		}		
	}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{}
	
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		OnBubble(strCallbackParam);
	}
	
	// every int that is larger than 20 can have written number for its modulo 10
	// so we simpliy round up
	 public string GetNumberString( ref int iNum)
	{
		// Only values above 20 that are not multiples of 10 round up, e.g. 37 becomes 40. Values
		// up to 20 and multiples of 10 are kept.
		if( (iNum > 20) && (iNum % 10 > 0 ))
		{
			iNum = iNum + 10 - (iNum % 10);
		}
		
		string strIdent = iNum.ToString();
		// The number's text is the localization key, looked up under this game's ident.
		return HelperFunctions.GetLocalization().GetLocalized(strIdent, m_strGameIdent);
	}

	//--------------------------------------------------------------------------------
	private void CleanUp()
	{
		if(m_BubblesUsed.Count > 0)
		{
			for(int i=0; i< m_BubblesUsed.Count; i++)
			{
				if( m_BubblesUsed[i].m_BubbleRoot != null )
				{
					GameObject.Destroy(m_BubblesUsed[i].m_BubbleRoot.gameObject);
				}
			}
		}
		
		m_BubblesUsed.Clear();
		m_FreePositionListLarge.Clear();
		m_FreePositionListMedium.Clear();
		m_FreePositionListSmall.Clear();
		m_AnimationTriggerList.Clear();
	}

	//--------------------------------------------------------------------------------
	public override void CleanupChallenge(float fTime)
	{
		SoundManager.Play("bg_sfx_16_ui_popout");
		
		CleanUp();
	}
	
	//--------------------------------------------------------------------------------
	public override void ShowAnswers()
	{
		// Highlights the next expected bubble. The guard covers the case where all bubbles were
		// already tapped.
		if(m_iInputCounter < m_BubblesUsed.Count)
		{
			m_BubblesUsed[ m_iInputCounter ].m_ButtonScript.SetTrueFalseTex(true);
		}
	}


    //================================================================================
    // Helper class Bubble to hold all bubbles as a group
    //================================================================================

    private class Bubble
	{
		public Transform m_BubblePosition; // position where the bubble object will be set
		public Vector3 m_OrigPosition; // position for safety reasons
		public Mesh m_BubbleMesh; // A mesh to apply the correct UV coordinates to
		public Transform m_BubbleRoot; // The bubble
		public ButtonScript m_ButtonScript; // Button script to set the button text and later check the buttons are all clicked
		public AnimRotation m_RotationScript; // idle animation
		public AnimFading m_FadeInScript; // fade in animation
		public AnimScaling m_ScaleInScript; // scaling in animation
		public AnimPosition m_TransformScript; // position animation
		public bool m_bDestroy;
		public float m_fDestructionTime;
		
		// pretty self-explaining looks for the neccessary scripts on the objects
		public Bubble(Transform Pos, Transform Bubble)
		{
			m_BubblePosition = Pos;
			m_bDestroy = false;
			m_fDestructionTime = 0f;
			
			m_OrigPosition = m_BubblePosition.position;
			m_BubbleRoot = Bubble;
			MeshFilter MF = (MeshFilter)m_BubbleRoot.GetComponent("MeshFilter");
			m_BubbleMesh = MF.mesh;
			m_ButtonScript = (ButtonScript)m_BubbleRoot.GetComponent("ButtonScript");
			m_RotationScript = (AnimRotation)m_BubbleRoot.Find("AnimRotateIdle_Bubbles").GetComponent("AnimRotation");
			m_FadeInScript = (AnimFading)m_BubbleRoot.Find("AnimFadeIn_Bubbles").GetComponent("AnimFading");
			m_ScaleInScript = (AnimScaling)m_BubbleRoot.Find("AnimScaleIn_Bubbles").GetComponent("AnimScaling");
			m_TransformScript = (AnimPosition)m_BubbleRoot.Find("AnimTransformIdle_Bubbles").GetComponent("AnimPosition");
		}

		public void RandomAnimation()
		{
		 	m_RotationScript.m_fDuration = HelperFunctions.GetRandomNumber(8,13);
			m_TransformScript.m_fDuration = HelperFunctions.GetRandomNumber(3,6);
		}
		
		// set all bubbles positions so we have safety position and bubble position
		// important when we reset the position in the update
		public void SetPosition(Vector3 vPos)
		{
			m_BubbleRoot.position = vPos;
			m_OrigPosition = vPos;
		}	
		
		// make sure we use the original position and no sample of it so we don't have anumations that gallop away
		public void ResetPosition()
		{
			m_BubbleRoot.position = m_OrigPosition;
		}
		
		public void SetDestructionTime(float fTime)
		{
			m_fDestructionTime = fTime;
			m_bDestroy = true;
		}
	}
}
