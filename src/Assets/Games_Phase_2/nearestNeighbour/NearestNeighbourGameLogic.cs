/*
 * Runs a nearest-neighbour arithmetic round: a random game number is shown with up to four
 * operator buttons (plus, minus, times or divide by a modifier) and a target number, and the
 * player must press the button whose result lies closest to the target. PrepareGame must run
 * first, since it fetches the ButtonScript components and allocates the four-slot arrays that
 * NextChallenge and its helpers fill. NextChallenge reads the difficulty parameters, then
 * regenerates game number, direction, modifiers, target and layout until no two results tie for
 * the smallest distance. ButtonDown compares the pressed index with GetNearestNeighbour, marks
 * buttons right or wrong and reports the outcome, and m_bIsActive lets only the first press of a
 * challenge count.
 */
using UnityEngine;

public class NearestNeighbourGameLogic : GameLogicBase
{
	/// <summary>
	/// Delay in seconds after IntroAnimation before Update plays the pop sound once.
	/// </summary>
	private const float SECOND_POP = 0.35f;
	
	public Font m_DefaultFont = null;
	public TextMesh m_txtTargetNumber = null;
	public TextMesh m_txtGameNumber = null;
	public Transform m_AnchorEven1;
	public Transform m_AnchorEven4;
	/// <summary>
	/// Parallel to m_ButtonArray: entry i is the ButtonScript of button i, filled in PrepareGame.
	/// </summary>
	private ButtonScript[] m_ButtonScript;
	
	private int m_MinGameNumber = 0;
	private int m_MaxGameNumber = 0;
	private int m_MinModNumber = 0;
	private int m_MaxModNumber = 0;
	private int m_NumButtons = 0;
	
	private int m_iGameNumber = 0;
	private int m_iTargetNumber = 0;
	/// <summary>
	/// Per-button slots sized 4 in PrepareGame, so NumButtons from the gameplay parameters must not
	/// exceed 4. Operator codes are 1 plus, 2 minus, 3 times, 4 divide, and m_iResult holds the
	/// number each button yields.
	/// </summary>
	private int[] m_iModNumberArray = null;
	private int[] m_iModNumberOperatorArray = null;
	private int[] m_iResult = null;
	
	public Transform[] m_EvenAnchor = null;
	public Transform[] m_OddAnchor = null;
	public Transform[] m_ButtonArray = null;
	
	public AnimFading m_FadeInButtons = null;
	public AnimScaling m_ScaleInButtons = null;
	public AnimFading m_FadeOutButtons = null;
	public AnimScaling m_ScaleOutButtons = null;
	
	public AnimFading m_FadeInBoxes = null;
	public AnimScaling m_ScaleInBoxes = null;
	public AnimFading m_FadeOutBoxes = null;
	public AnimScaling m_ScaleOutBoxes = null;
	
	private bool m_bIsActive = false;
	/// <summary>
	/// True means the buttons move the game number upward (plus or times) and target clashes are
	/// resolved upward; false means minus or divide and a downward search.
	/// </summary>
	private bool m_bUpDown = false;
	
	private bool m_bSecondSound = false;
	/// <summary>
	/// Counts down in Update and is reset together with m_bSecondSound in IntroAnimation.
	/// </summary>
	private float m_fSecondPopTimer = SECOND_POP;
	
	public override void Resume()
	{

	}
	
	public override void Pause()
	{

	}
	
	public override void StartGame()
	{
	}
	
	void Update()
	{
		//count down second pop
		if(m_fSecondPopTimer <= 0.0f && !m_bSecondSound)
		{
			SoundManager.Play("bg_sfx_15_ui_popup");
			m_bSecondSound = true;
		}
		else
		{
			m_fSecondPopTimer -= Time.deltaTime;
		}
	}
	
	public override void PrepareGame()
	{
		//init script array for button
		m_ButtonScript = new ButtonScript[m_ButtonArray.Length];
		
		for(int i = 0; i < m_ButtonArray.Length; i++)
		{
			m_ButtonScript[i] = (ButtonScript)m_ButtonArray[i].gameObject.GetComponent(typeof(ButtonScript));
		}
		
		m_iModNumberArray = new int[4];
		m_iModNumberOperatorArray = new int[4];
		m_iResult = new int[4];
		
		NextChallenge();
	}
	
	public override void NextChallenge()
	{
		// Re-enables input that ButtonDown switched off after the previous answer.
		m_bIsActive = true;
		// CleanUp writes into the arrays allocated in PrepareGame, so NextChallenge must not run
		// before it.
		CleanUp();
		
		HideButtons();
		
		// Uses the previous challenge's m_NumButtons, since the new count is read only below; on
		// the first call it is 0 and nothing is reset.
		for(int i = 0; i < m_NumButtons; i++)
		{
			m_ButtonScript[i].SetNormalTex();
		}
		
		m_MinGameNumber   = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameNumber"));
		m_MaxGameNumber   = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameNumber"));
		m_MinModNumber    = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinModNumber"));
		m_MaxModNumber    = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxModNumber"));
		m_NumButtons      = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "NumButtons"));
		
		// Each pass rebuilds everything and repositions the buttons; the loop repeats while
		// IsNearestDistanceUnique reports a tie for the smallest distance, so the round ends with
		// exactly one nearest button.
		do
		{
			//create random game number
			GenerateGameNumber();
			UpOrDown();
			//create random modifier numbers
			GenerateModificationNumbers();
			//create random target number
			GenerateTargetNumber();
			//show and postion buttons in respect to button number
			ShowAndPositionButtons();
		}
		while (IsNearestDistanceUnique());
		
		IntroAnimation();
	}
	
	private void IntroAnimation()
	{
		//fade in the buttons
		m_FadeInButtons.StartAnimation();
		m_ScaleInButtons.StartAnimation();
		//fade in the fading number frames on intro
		m_FadeInBoxes.StartAnimation();
		m_ScaleInBoxes.StartAnimation();
		
		//init second sound data
		m_bSecondSound = false;
		m_fSecondPopTimer = SECOND_POP;
	}
	
	private void GenerateGameNumber()
	{
		//max on hundret is 100, max of container are moves on 99	
		int iMaxVal = m_MaxGameNumber + 1;
		int iMinVal = m_MinGameNumber;		
		
		m_iGameNumber = HelperFunctions.GetRandomNumber(iMinVal, iMaxVal);
		
		//set game number text
		m_txtGameNumber.text = m_iGameNumber.ToString();
	}
	
	private void UpOrDown()
	{
		m_bUpDown = false;
		
		// With min 10 and max 90 the threshold is (90 - 10) / 2 = 40: a game number of 35 goes up,
		// 60 goes down.
		if(m_iGameNumber < (m_MaxGameNumber - m_MinGameNumber)/2)
		{
			m_bUpDown = true;
		}
		
		// Difficulty 1 always goes up, whatever the game number.
		if(m_iDifficulty == 1)
		{
			m_bUpDown = true;
		}
	}
	
	private void GenerateTargetNumber()
	{
		int iBuffer = 0;
		bool bIsTaken = false;
		
		//calcualte average value
		for(int i = 0; i < m_NumButtons; i++)
		{
			iBuffer += m_iResult[i];
		}
		
		// Float division keeps the fraction; adding 0.5 and truncating rounds half up for positive
		// averages, e.g. results 12, 15 and 19 average 15.33 and give 15.
		float fBuffer = (float)iBuffer/(float)m_NumButtons;
		
		//do rounding with casting of the rounded float value
		m_iTargetNumber = (int) (fBuffer + 0.5);
		
		//prevent clashing numbers
		do
		{
			bIsTaken = false;
			
			// Steps the target in the search direction until it is not within 1 of any result and
			// not equal to the game number. Continuing upward from 15: 15 is a result, 16 is next
			// to 15, 17 is accepted unless it is the game number.
			for(int i = 0; i < m_NumButtons; i++)
			{
				if(m_iTargetNumber == m_iResult[i] || m_iTargetNumber-1 == m_iResult[i] || m_iTargetNumber+1 == m_iResult[i] || m_iTargetNumber == m_iGameNumber)
				{
					bIsTaken = true;
					
					if(m_bUpDown)
					{
						m_iTargetNumber++;
					}
					else
					{
						m_iTargetNumber--;
					}
					// Restart the scan over all buttons after each step, since the moved target
					// may clash with an earlier one.
					break;
				}
			}
		}
		while(bIsTaken);
		
		m_txtTargetNumber.text = m_iTargetNumber.ToString();
	}
	
	private void GenerateModificationNumbers()
	{
		string strOp = string.Empty;
		
		for(int i = 0; i < m_NumButtons; i++)
		{
			// A value of 0 selects plus or minus, anything else times or divide; going up below
			// difficulty 3, or down below difficulty 4, it is forced to 0.
			int iRand = HelperFunctions.GetRandomNumber(0,2);
			
			if(m_bUpDown)
			{
				//up trump has plus in diff 1
				
				//force plus
				if(m_iDifficulty < 3)
				{
					iRand = 0;
				}
			}
			else
			{
				//down trump has minus in diff 1
				
				//force minus
				if(m_iDifficulty < 4)
				{
					iRand = 0;
				}
			}
			
			//plus or minus trump
			if(iRand == 0)
			{
				//+
				if(m_bUpDown)
				{
					GeneratePlusButton(i);
					strOp = "+";
				}
				else//-
				{
					GenerateMinusButton(i);
					strOp = "-";
				}
			}
			else
			{
				//multi
				if(m_bUpDown)
				{
					//to avoid endless hang
					//generate upper number only, that its result is not exceeds max game number
					int iRand2 = 0;
					int iSecCount1 = 0;
					
					// Redraws the factor while the product is 100 or more; once the counter
					// reaches 200 the check below switches to a plus button.
					do
					{
						iRand2 = HelperFunctions.GetRandomNumber(2,10);
						iSecCount1++;
					}while (iSecCount1 <= 200 && (iRand2 * m_iGameNumber) >= 100);
					
					if(iSecCount1 >= 200)
					{
						GeneratePlusButton(i);
						strOp = "+";
					}
					else
					{
						m_iModNumberArray[i] = iRand2;
						// Example: game 12 with factor 8 gives 96 and is kept; factor 9 would give
						// 108 and be redrawn.
						m_iResult[i] = m_iGameNumber * m_iModNumberArray[i];
						m_iModNumberOperatorArray[i] = 3;
						
						strOp = HelperFunctions.GetLocalization().GetLocalized("gs_op_multi");
					}
				}
				else//divide
				{
					//to avoid endless hang
					//generates a divider that can devide the gamenumber to prevent rest division
					int iRand3 = 0;
					int iSecCount2 = 0;
					
					// Needs a divisor other than the game number itself that divides it exactly,
					// so the result is whole: for game 24 a draw of 3 gives 8, while 5 is redrawn.
					// A prime game such as 13 has no such divisor, so after 200 draws a minus
					// button is used.
					do
					{
						iRand3 = HelperFunctions.GetRandomNumber(2,10);
						iSecCount2++;
					}while (iSecCount2 <= 200 && (m_iGameNumber % iRand3 != 0 || iRand3 == m_iGameNumber));
					
					if(iSecCount2 >= 200)
					{
						GenerateMinusButton(i);
						strOp = "-";
					}
					else
					{
						m_iModNumberArray[i] = iRand3;
						//division!
						m_iResult[i] = m_iGameNumber / m_iModNumberArray[i];
						m_iModNumberOperatorArray[i] = 4;
												
						strOp = HelperFunctions.GetLocalization().GetLocalized("gs_op_div");
					}
				}
			}
			
			// Label is the operator text followed by the modifier, e.g. "+7"; a duplicated pair is
			// overwritten when the same index is rebuilt.
			m_ButtonScript[i].SetButtonText(strOp + m_iModNumberArray[i].ToString());
			
			//prevent double clashing buttons
			if(IsAlreadyInList(i))
			{
				// Repeat this index so every button gets a distinct operator/modifier pair.
				i--;
			}
		}
	}
	
	/// <summary>
	/// Tracks the smallest distance so far; an equal distance sets the flag and a strictly smaller
	/// one clears it, so true means the final minimum is reached by two or more buttons. Example
	/// with target 20: results 17, 23, 25 give distances 3, 3, 5 and return true.
	/// </summary>
	private bool IsNearestDistanceUnique()
	{
		int iBuffer = 99999999;
		bool bIsUnique = false;
		
		for(int i = 0; i < m_NumButtons; i++)
		{
			int iBufferCalc = m_iResult[i] - m_iTargetNumber;
			
			if(iBufferCalc < 0)
			{
				iBufferCalc = -iBufferCalc;
			}

			if(iBufferCalc < iBuffer)
			{
				iBuffer = iBufferCalc;
				bIsUnique = false;
			}
			else if(iBufferCalc == iBuffer)
			{
				bIsUnique = true;
			}
			
		}
		
		return bIsUnique;
	}
	
	private void HideButtons()
	{
		for(int i = 0; i < m_ButtonArray.Length; i++)
		{
			m_ButtonArray[i].renderer.enabled = false;
			
			// Every button is hidden, moved 10 units down and cleared; ShowAndPositionButtons sets
			// absolute positions for those used this round.
			m_ButtonArray[i].Translate(0.0f, -10.0f, 0.0f);
			
			m_ButtonScript[i].SetButtonText(string.Empty);
		}
	}
	
	private void CleanUp()
	{
		// Clears all four slots; m_iResult is left as is and overwritten by the generators.
		for(int i = 0; i < 4; i++)
		{
			m_iModNumberArray[i] = -1;
			m_iModNumberOperatorArray[i] = -1;
		}
		
		m_iGameNumber = -1;
		m_iTargetNumber = -1;
	}
	
	private void ShowAndPositionButtons()
	{
		for(int i = 0; i < m_NumButtons; i++)
		{
			m_ButtonArray[i].renderer.enabled = true;
			
			switch(m_NumButtons)
			{
				// Two buttons take the middle slots 1 and 2 of the even anchors, three use odd
				// anchors 0-2, four use even anchors 0-3; any other count leaves positions
				// unchanged.
				case 2:
					//touples has 4 anchores
					m_ButtonArray[i].position = m_EvenAnchor[i+1].position;
					break;
					
				case 3:
					m_ButtonArray[i].position = m_OddAnchor[i].position;
					break;
					
				case 4:
					m_ButtonArray[i].position = m_EvenAnchor[i].position;
					break;
				default:
					break;
			}
			
			// ButtonDown receives m_strIdent, the button index as text, and compares it with
			// GetNearestNeighbour.
			m_ButtonScript[i].m_CallbackComponent = this;
			m_ButtonScript[i].m_strCallbackParam = m_iModNumberArray[i].ToString();
			m_ButtonScript[i].m_strIdent = System.Convert.ToString(i);
		}
	}
	
	/// <summary>
	/// Only earlier indexes are checked, matching the in-order fill of GenerateModificationNumbers.
	/// </summary>
	private bool IsAlreadyInList(int index)
	{
		for(int i = 0; i < index; i++)
		{
			if(m_iModNumberArray[i] == m_iModNumberArray[index] && m_iModNumberOperatorArray[i] == m_iModNumberOperatorArray[index])
			{
				return true;
			}
		}
		
		return false;
	}
	
	private void GeneratePlusButton(int i)
	{
		m_iModNumberArray[i] = HelperFunctions.GetRandomNumber(m_MinModNumber, m_MaxModNumber+1);
		m_iModNumberOperatorArray[i] = 1;
		m_iResult[i] = m_iGameNumber + m_iModNumberArray[i];
	}
	
	private void GenerateMinusButton(int i)
	{
		//iModNumber has to be less game number to prevent negative numbers ;)
		do
		{
			// Redraws until the modifier is below the game number, which requires MinModNumber to
			// be smaller than the game number for the loop to end.
			m_iModNumberArray[i] = HelperFunctions.GetRandomNumber(m_MinModNumber, m_MaxModNumber+1);
		}while (m_iModNumberArray[i] >= m_iGameNumber);
		
		m_iModNumberOperatorArray[i] = 2;
		m_iResult[i] = m_iGameNumber - m_iModNumberArray[i];
	}
	
	/// <summary>
	/// Returns the first index with the strictly smallest distance, so a tie would keep the lower
	/// index; NextChallenge has already regenerated any tie.
	/// </summary>
	private int GetNearestNeighbour()
	{
		int  FinalCalc = 9999999;
		int  TempFinalCalc = 0;
		int  NearestNeighbourIndex = 0;
		
		//calculate closest neighbour
		for (int i=0; i<m_NumButtons; ++i)
		{
			TempFinalCalc = m_iResult[i] - m_iTargetNumber;
			
			if (TempFinalCalc < 0)
			{
				TempFinalCalc = -TempFinalCalc;
			}
			
			if (TempFinalCalc < FinalCalc)
			{
				FinalCalc = TempFinalCalc;
				NearestNeighbourIndex = i;
			}
		}
		
		//return closest neighbour
		return NearestNeighbourIndex;
	}
	
	/// <summary>
	/// fTime is not used; the four outro animations start together.
	/// </summary>
	public override void CleanupChallenge(float fTime)
	{
		//fade out the buttons
		m_FadeOutButtons.StartAnimation();
		
		//fade out the number frames
		m_FadeOutBoxes.StartAnimation();
		
		m_ScaleOutButtons.StartAnimation();
		m_ScaleOutBoxes.StartAnimation();
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		// Ignores presses after the first answer until NextChallenge re-enables input.
		if (!m_bIsActive)
			return;
		
		int pressedButton = System.Convert.ToInt32(strIdent);
		int nearestNeighbour = GetNearestNeighbour();
		
		m_bIsActive = false;
		
		if (pressedButton == nearestNeighbour)
		{
			//set text to true
			ButtonScript bs = (ButtonScript)m_ButtonScript[System.Convert.ToInt32(strIdent)].GetComponent("ButtonScript");
			bs.SetTrueFalseTex(true);
			
			ChallengeCompleted(true, true);
		}
		else
		{	
			//set text to false
			ButtonScript bs = (ButtonScript)m_ButtonScript[System.Convert.ToInt32(strIdent)].GetComponent("ButtonScript");
			bs.SetTrueFalseTex(false);
			
			//set text to true of nearest neighbour
			ButtonScript bsNeighbour = (ButtonScript)m_ButtonScript[System.Convert.ToInt32(nearestNeighbour)].GetComponent("ButtonScript");
			bsNeighbour.SetTrueFalseTex(true);
			
			ChallengeCompleted(false, true);
		}
	}

	public override void ButtonRelease(string strIdent, string strParam)
	{
	}
	
	public override void ShowAnswers()
	{
		//show closest neighbour
		ButtonScript buttonScript = (ButtonScript)m_ButtonScript[GetNearestNeighbour()].GetComponent("ButtonScript");
		buttonScript.SetTrueFalseTex(true);
	}
}
