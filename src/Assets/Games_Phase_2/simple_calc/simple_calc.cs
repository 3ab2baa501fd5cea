/*
 * Runs a mental-arithmetic game in which equations appear in a scrolling column and the player
 * types each result on a numpad. PrepareGame reads per-level settings for difficulties 1 to 5,
 * builds the first five equations and fades in the first two. Each NextChallenge then colours the
 * answered equation green or red, scrolls the column, builds one new equation through NextEquation
 * and BuildEquation, and fades neighbours in or out. Equation objects live in m_EquationList,
 * capped at ten, with m_iCurrentEquation indexing the one being answered, and the numpad handlers
 * set m_bLastTaskCorrect, which NextChallenge reads to choose the colour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class simple_calc : GameLogicBase
{
	/// <summary>
	/// One difficulty level's bounds: operand range and result cap for add and subtract, and
	/// separate operand range and result cap for multiply and divide.
	/// </summary>
	private class EquationSettings
	{
		public int m_iOperation;
		public int m_iMinValue;
		public int m_iMaxValue;
		public int m_iMaxResult;
		public int m_iMinPointOperator;
		public int m_iMaxPointOperator;
		public int m_iMaxPointResult;
		
		public EquationSettings(int iOperation, int iMinValue, int iMaxValue, int iMaxResult, int iMinPointOperator, int iMaxPointOperator, int iMaxPointResult)
		{
			//for operation equations
			m_iOperation = iOperation;
			m_iMinValue = iMinValue;
			m_iMaxValue = iMaxValue;
			m_iMaxResult = iMaxResult;
			
			//for point operator equations
			m_iMinPointOperator = iMinPointOperator;
			m_iMaxPointOperator = iMaxPointOperator;
			m_iMaxPointResult = iMaxPointResult;
		}
	}
	
	/// <summary>
	/// Wraps one instantiated equation prefab, finding its child objects by name, and moves it one
	/// anchor at a time through the shared anchor array.
	/// </summary>
	private class Equation
	{
		public TextMesh m_EquationText;
		public TextMesh m_EquationResult;
		public Transform m_EquationPlaceHolder;
		public Transform m_EquationRoot;
		
		private AnimPosition m_ScrollScript;
		private int m_iScrollPosition;
		
		public int m_iResult;
		public int m_iFirstOperand;
		public int m_iSecondOperand;
		
		/// <summary>
		/// Replaced in the constructor by the array passed in, so every Equation reads the same
		/// anchor array as m_EquationAncors.
		/// </summary>
		private Transform[] m_ScrollAncors = new Transform[10];
		
		public Equation(Transform EquationTransform, int iFirstOperand, int iSecondOperand, string strOperation, ref Transform[] Ancors, int iResult)
		{
			m_EquationRoot = EquationTransform;
			m_EquationText = (TextMesh) m_EquationRoot.Find("EquationText").GetComponent("TextMesh");
			m_EquationResult = (TextMesh) m_EquationRoot.Find("ResultText").GetComponent("TextMesh");
			m_EquationPlaceHolder = m_EquationRoot.Find("EquationPlaceHolder");
			m_ScrollScript = (AnimPosition)m_EquationRoot.Find("AnimTransform").GetComponent("AnimPosition");
			
			string strEquation = string.Empty;
			strEquation = Convert.ToString(iFirstOperand) + " " + HelperFunctions.GetLocalization().GetLocalized(strOperation) + " " + Convert.ToString(iSecondOperand) + " =";
			
			m_EquationText.text = strEquation;
			Color tmpColor = m_EquationText.renderer.material.color;
			tmpColor.a = 0.0f;
			// New equations start with fully transparent text; Update restores alpha 1 for the
			// current one once its fade-in has finished.
			m_EquationText.renderer.material.color = tmpColor;
			m_EquationResult.renderer.enabled = false;
			m_EquationPlaceHolder.renderer.enabled = true;
			m_iScrollPosition = 0;
			m_ScrollAncors = Ancors;
			
			m_iResult = iResult;
			m_iFirstOperand = iFirstOperand;
			m_iSecondOperand = iSecondOperand;
		}
		
		public void SetEquationResult(int iFontColor, string strResult)
		{
			// Colour 1 ignores strResult and shows the stored correct result; a colour other than
			// 1 or 2 leaves the material colour unchanged.
			if (iFontColor == 1)//green
			{
				strResult = Convert.ToString(m_iResult);
			}
			
			m_EquationResult.text = strResult;
			
			m_EquationResult.renderer.enabled = true;
			
			if (iFontColor == 1)//green
			{
				m_EquationResult.renderer.material.color = new Color(0.0f, 1.0f, 0.0f);
			}
			else if (iFontColor == 2)//red
			{
				m_EquationResult.renderer.material.color = new Color(1.0f, 0.0f, 0.0f);
			}
			
			// The placeholder gives way to the result text.
			m_EquationPlaceHolder.renderer.enabled = false;
		}
		
		public void Scroll(float fDuration)
		{
			//scroll only if less than 10 equations are visible
			if (m_iScrollPosition < 9)
			{
				// Moves from anchor[pos] to anchor[pos + 1]; with ten anchors an equation takes at
				// most nine steps, after which further calls do nothing.
				m_ScrollScript.m_StartPos = m_ScrollAncors[m_iScrollPosition];
				m_iScrollPosition++;
				m_ScrollScript.m_EndPos = m_ScrollAncors[m_iScrollPosition];
				m_ScrollScript.SetNewDuration(fDuration);
				m_ScrollScript.StartAnimation();
			}
		}
	}
	
	/// <summary>
	/// Default scroll and fade duration, and the cap for m_fScrollTimer.
	/// </summary>
	private const float SCROLLTIME_NORMAL = 0.25f;
	
	public NumpadScript m_Numpad;
	public Transform m_LowestAncor;
	public Transform m_Root;
	public Transform m_Equation;
	public Transform[] m_EquationsTemp;
	
	/// <summary>
	/// Next fades in the equation being answered and PreNext the one after it; Current and Previous
	/// fade out the two answered before it, and Others fades each newly built equation.
	/// </summary>
	public AnimFading 	m_AnimFadeIn_Next = null;
	public AnimFading 	m_AnimFadeIn_PreNext = null;
	public AnimFading 	m_AnimFadeOut_Current = null;
	public AnimFading 	m_AnimFadeOut_Previous = null;
	public AnimFading 	m_AnimFadeOut_Others = null;
	
	private List<Equation> m_EquationList = new List<Equation>();
	private int m_iCurrentEquation = 0;
	/// <summary>
	/// Passed by reference to every Equation; new prefabs are spawned at m_LowestAncor instead.
	/// </summary>
	public Transform[] m_EquationAncors = new Transform[10];
	
	private int m_iTaskCounter = 0;
	/// <summary>
	/// While true, BuildEquation scrolls each new equation once; it is false during PrepareGame's
	/// initial build, which scrolls the whole list itself.
	/// </summary>
	private bool m_bStartWithScroll = false;
	
	/// <summary>
	/// Seconds since the last NextChallenge, used as scroll and fade duration after capping at
	/// SCROLLTIME_NORMAL.
	/// </summary>
	private float m_fScrollTimer = 0.0f;
	/// <summary>
	/// Indexed by difficulty minus one.
	/// </summary>
	private EquationSettings[] m_DASetting = new EquationSettings[5];
	
	/// <summary>
	/// Last typed number; NextChallenge sets it to -9999 so an unanswered equation shows X.
	/// </summary>
	private int m_iOldInput = 0;
	/// <summary>
	/// Result of the previous equation; BuildEquation rejects an equal result for the next one.
	/// </summary>
	private int m_iLastResult = 0;
	
	private bool m_bLastTaskCorrect = false;
	
	void Update()
	{
		//increase scroll time to not appear jumping
		m_fScrollTimer += Time.deltaTime;
		
		// Once the Next fade-in has finished, the current equation's text is set to full opacity
		// so the one being answered ends fully visible.
		if (!m_AnimFadeIn_Next.IsAnimating() && m_EquationList.Count > m_iCurrentEquation)
		{
			if (m_EquationList[m_iCurrentEquation] != null)
			{
				if (m_EquationList[m_iCurrentEquation].m_EquationText.renderer.material.color.a < 1.0f)
				{
					Color tmpColor = m_EquationList[m_iCurrentEquation].m_EquationText.renderer.material.color;
					tmpColor.a = 1.0f;
					m_EquationList[m_iCurrentEquation].m_EquationText.renderer.material.color = tmpColor;
				}
			}
		}
		
		// A negative quantity disables this end check, just as it makes NextChallenge,
		// NextEquation and BuildEquation return at once.
		int iMaxQuantity = GetQuantity();
		//if last task is completed
		if((iMaxQuantity >= 0) && (m_iTaskCounter >= iMaxQuantity))
		{
			//hide all not visible text in respect to position transform
			for(int i = m_iCurrentEquation; i < m_EquationList.Count; i++)
			{
				m_EquationList[i].m_EquationText.renderer.enabled = false;
				m_EquationList[i].m_EquationResult.renderer.enabled = false;
				m_EquationList[i].m_EquationPlaceHolder.renderer.enabled = false;
			}
		}
	}
	
	private void NumpadTimeOutHandling()
	{
		m_bLastTaskCorrect = false;
		ChallengeCompleted(false, false);
	}
	
	private void NumpadInputHandling(int iNumberTyped)
	{
		//check if correct
		if(iNumberTyped == m_EquationList[m_iCurrentEquation].m_iResult)
		{
			m_bLastTaskCorrect = true;
			ChallengeCompleted(true, false);
		}
		
		// Stored for right and wrong input alike so NextChallenge can display what was typed; a
		// wrong number does not end the task.
		m_iOldInput = iNumberTyped;
	}
	
	public override void PrepareGame()
	{
		//setting equations
		for(int i = 0; i < 5; i++)
		{
			// Level i+1 of the gameplay parameters goes into slot i.
			m_DASetting[i] = new EquationSettings(Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "Operation")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MinValue")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MaxValue")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MaxResult")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MinPointOperator")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MaxPointOperator")),
												  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i+1, "MaxPointResult")));
		}
		
		m_iOldInput = 0;
		
		m_bStartWithScroll = false;
		m_fRwDisplayTime = SCROLLTIME_NORMAL;
		
		//create first 5 equations
		for(int i = 0; i < 5; i++)
		{
			// Builds five equations and scrolls every existing one after each build, so equation 0
			// ends at anchor 5 and equation 4 at anchor 1. BuildEquation also raises
			// m_iCurrentEquation to 5 along the way, hence the reset below.
			NextEquation();
			for(int j = 0; j < m_EquationList.Count; j++)
			{
				m_EquationList[j].Scroll(SCROLLTIME_NORMAL);
			}
		}
		
		// Equation 1 fades in as the upcoming one and equation 0 as the one to answer.
		m_AnimFadeIn_PreNext.AddAnimObj(m_EquationList[1].m_EquationRoot, true);
		m_AnimFadeIn_Next.AddAnimObj(m_EquationList[0].m_EquationRoot, true);
		
		m_AnimFadeIn_PreNext.StartAnimation();
		m_AnimFadeIn_Next.StartAnimation();
		
		m_iCurrentEquation = 0;
		m_iTaskCounter = 0;
		m_fScrollTimer = 0.0f;
		// From now on BuildEquation scrolls each newly built equation once.
		m_bStartWithScroll = true;
		
		m_Numpad.SetCorrectResult(m_EquationList[m_iCurrentEquation].m_iResult, 2);
	}
	
	public override void StartGame()
	{}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{}
	
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{}
	
	public override void Pause()
	{}
	
	public override void Resume()
	{}
	
	public override void NextChallenge()
	{
		if(GetQuantity() < 0)
		{
			return;
		}
		
		//check if last is true or false and display result in respective font color
		if(m_bLastTaskCorrect)
		{
			m_EquationList[m_iCurrentEquation].SetEquationResult(1, m_iOldInput.ToString());//green
		}
		else
		{
			// m_iOldInput is 0 after PrepareGame and -9999 after each reset, so a task ended
			// without input shows X.
			if(m_iOldInput <= 0)
			{
				m_EquationList[m_iCurrentEquation].SetEquationResult(2, "X");//red
			}
			else
			{
				m_EquationList[m_iCurrentEquation].SetEquationResult(2, m_iOldInput.ToString());//red
			}
		}
		
		//remove first transform if equation counter is bigger then 9 so that only 10 are visible at any time
		if( m_EquationList.Count > 9 )
		{
			// With ten entries the oldest GameObject is destroyed and removed before the new one
			// is added. Because BuildEquation stops raising m_iCurrentEquation at 5, this removal
			// is what moves index 5 on to the next equation from the sixth challenge onward.
			Destroy( m_EquationList[0].m_EquationRoot.gameObject);
			m_EquationList.RemoveAt(0);
		}
		
		//if last task plus 1 is completed skip scrolling
		if(m_iTaskCounter < GetQuantity()-1)
		{
			//cap scroll time so that scroll does not look like jumping
			if(m_fScrollTimer >= SCROLLTIME_NORMAL)
			{
				m_fScrollTimer = SCROLLTIME_NORMAL;
			}
			
			for(int i = 0; i < m_EquationList.Count; i++)
			{
				m_EquationList[i].Scroll(m_fScrollTimer);
			}
			
			m_fRwDisplayTime = m_fScrollTimer;
		}
		
		// m_iTaskCounter is raised only after this build, so BuildEquation's quantity check still
		// sees the old count.
		NextEquation();
		
		m_iTaskCounter++;
		// With quantity 10, after the counter becomes 9 no PreNext fade runs, and at 10 no Next
		// fade either.
		if(m_iTaskCounter < GetQuantity()-1)
		{
			//PreNext is Fade in
			m_AnimFadeIn_PreNext.AddAnimObj(m_EquationList[m_iCurrentEquation+1].m_EquationRoot, true);
			m_AnimFadeIn_PreNext.SetNewDuration(m_fScrollTimer);
			m_AnimFadeIn_PreNext.StartAnimation();
		}
		
		if(m_iTaskCounter < GetQuantity())
		{
			//Next is Fade in
			m_AnimFadeIn_Next.AddAnimObj(m_EquationList[m_iCurrentEquation].m_EquationRoot, true);
			m_AnimFadeIn_Next.SetNewDuration(m_fScrollTimer);
			m_AnimFadeIn_Next.StartAnimation();
			
			// Current fades index - 1 and Previous index - 2, hence the guards on
			// m_iCurrentEquation.
			if(m_iCurrentEquation > 0)
			{
				//Current is fade out
				m_AnimFadeOut_Current.AddAnimObj(m_EquationList[m_iCurrentEquation-1].m_EquationRoot, true);
				m_AnimFadeOut_Current.SetNewDuration(m_fScrollTimer);
				m_AnimFadeOut_Current.StartAnimation();
				
				if(m_iCurrentEquation > 1)
				{
					//Previous is Fade out
					m_AnimFadeOut_Previous.AddAnimObj(m_EquationList[m_iCurrentEquation-2].m_EquationRoot, true);
					m_AnimFadeOut_Previous.SetNewDuration(m_fScrollTimer);
					m_AnimFadeOut_Previous.StartAnimation();
				}
			}
		}
		
		m_fScrollTimer = 0.0f;
		
		SetInput(true);
		m_Numpad.ResetInput();
		m_Numpad.SetCorrectResult(m_EquationList[m_iCurrentEquation].m_iResult, 2);
		m_bLastTaskCorrect = false;
		m_iOldInput = -9999;
	}
	
	private void NextEquation()
	{
		if(GetQuantity() < 0)
		{
			return;
		}
		
		int iOperation = 0;
		int iMin = 0;
		int iMax = 0;
		int iMaxResult = 0;
		
		// Difficulty d uses settings slot d - 1. Levels 2 and 3 split add and subtract about
		// evenly, level 4 adds multiply at about a third each, and level 5 adds divide at about a
		// quarter each; multiply and divide take the point-operator bounds.
		switch(m_iDifficulty)
		{
			case 1:
				iOperation = 1;
				iMin = m_DASetting[0].m_iMinValue;
				iMax = m_DASetting[0].m_iMaxValue;
				iMaxResult = m_DASetting[0].m_iMaxResult;
				break;
				
			case 2:
				int iRand = -1;
				
				int iRandomTemp = HelperFunctions.GetRandomNumber(1, 100);
				if(iRandomTemp > 0 && iRandomTemp <= 50)
					iRand = 1;
				else if(iRandomTemp > 50)
					iRand = 2;
				
				switch (iRand)
				{
					case 1:
						iOperation = 1;
						iMin = m_DASetting[1].m_iMinValue;
						iMax = m_DASetting[1].m_iMaxValue;
						iMaxResult = m_DASetting[1].m_iMaxResult;
						break;
						
					case 2:
						iOperation = 2;
						iMin = m_DASetting[1].m_iMinValue;
						iMax = m_DASetting[1].m_iMaxValue;
						iMaxResult = m_DASetting[1].m_iMaxResult;
						break;
				}
				break;
				
			case 3:
				int iRand1 = -1;
				
				int iRandomTemp1 = HelperFunctions.GetRandomNumber(1, 100);
				if(iRandomTemp1 > 0 && iRandomTemp1 <= 50)
					iRand1 = 1;
				else if(iRandomTemp1 > 50)
					iRand1 = 2;
				
				switch (iRand1)
				{
					case 1:
						iOperation = 1;
						iMin = m_DASetting[2].m_iMinValue;
						iMax = m_DASetting[2].m_iMaxValue;
						iMaxResult = m_DASetting[2].m_iMaxResult;
						break;
						
					case 2:
						iOperation = 2;
						iMin = m_DASetting[2].m_iMinValue;
						iMax = m_DASetting[2].m_iMaxValue;
						iMaxResult = m_DASetting[2].m_iMaxResult;
						break;
				}
				break;
				
			case 4:
				int iRand2 = -1;
				
				int iRandomTemp2 = HelperFunctions.GetRandomNumber(1, 100);
				if(iRandomTemp2 > 0 && iRandomTemp2 <= 33)
					iRand2 = 1;
				else if(iRandomTemp2 > 33 && iRandomTemp2 <= 66)
					iRand2 = 2;
				else if(iRandomTemp2 > 66)
					iRand2 = 3;
				
				switch (iRand2)
				{
					case 1:
						iOperation = 1;
						iMin = m_DASetting[3].m_iMinValue;
						iMax = m_DASetting[3].m_iMaxValue;
						iMaxResult = m_DASetting[3].m_iMaxResult;
						break;
						
					case 2:
						iOperation = 2;
						iMin = m_DASetting[3].m_iMinValue;
						iMax = m_DASetting[3].m_iMaxValue;
						iMaxResult = m_DASetting[3].m_iMaxResult;
						break;
						
					case 3:
						iOperation = 3;
						iMin = m_DASetting[3].m_iMinPointOperator;
						iMax = m_DASetting[3].m_iMaxPointOperator;
						iMaxResult = m_DASetting[3].m_iMaxPointResult;
						break;
				}
				break;
				
			case 5:
				int iRand3 = -1;
				
				int iRandomTemp3 = HelperFunctions.GetRandomNumber(1, 101);
				if(iRandomTemp3 > 0 && iRandomTemp3 <= 25)
					iRand3 = 1;
				else if(iRandomTemp3 > 25 && iRandomTemp3 <= 50)
					iRand3 = 2;
				else if(iRandomTemp3 > 50 && iRandomTemp3 <= 75)
					iRand3 = 3;
				else if(iRandomTemp3 > 75)
					iRand3 = 4;
				
				switch (iRand3)
				{
					case 1:
						iOperation = 1;
						iMin = m_DASetting[4].m_iMinValue;
						iMax = m_DASetting[4].m_iMaxValue;
						iMaxResult = m_DASetting[4].m_iMaxResult;
						break;
						
					case 2:
						iOperation = 2;
						iMin = m_DASetting[4].m_iMinValue;
						iMax = m_DASetting[4].m_iMaxValue;
						iMaxResult = m_DASetting[4].m_iMaxResult;
						break;
						
					case 3:
						iOperation = 3;
						iMin = m_DASetting[4].m_iMinPointOperator;
						iMax = m_DASetting[4].m_iMaxPointOperator;
						iMaxResult = m_DASetting[4].m_iMaxPointResult;
						break;
						
					case 4:
						iOperation = 4;
						iMin = m_DASetting[4].m_iMinPointOperator;
						// Divide passes MaxPointResult as the operand upper bound and
						// MaxPointOperator as the result cap, the reverse of the multiply case.
						iMax = m_DASetting[4].m_iMaxPointResult;
						iMaxResult = m_DASetting[4].m_iMaxPointOperator;
						break;
				}
				break;
		}
		
		//setting operands
		BuildEquation(iOperation, iMin, iMax, iMaxResult);	
	}
	
	private void BuildEquation(int iOperation, int iMinValue, int iMaxValue, int iMaxResult)
	{
		if(GetQuantity() < 0)
		{
			return;
		}
		
		// Each equation is a new prefab instance spawned at the lowest anchor and parented under
		// m_Root.
		Transform DummyTransform = (Transform)Instantiate(m_Equation,m_LowestAncor.position , m_LowestAncor.rotation);
		DummyTransform.parent = m_Root;
		
		int iSecCount = 0;
		int iResult = 0;
		int iFirstOperand = 0;
		int iSecondOperand = 0;
		
		bool bDone = false;
		
		string strOperation = string.Empty;
		
		if(iOperation < 4)
		{
			do
			{
				iResult = -1;
				
				iFirstOperand = HelperFunctions.GetRandomNumber(iMinValue, iMaxValue);
				// The second operand is redrawn until it differs from the first, so the range must
				// offer at least two values.
				do
				{
					iSecondOperand = HelperFunctions.GetRandomNumber(iMinValue, iMaxValue);
				}while (iSecondOperand == iFirstOperand);
				
				//setting default return value just in case
				bDone = true;
				
				//add
				if(iOperation == 1)
				{
					iResult = iFirstOperand + iSecondOperand;
					strOperation = "gs_op_add";
				}
				//subtract
				else if(iOperation == 2)
				{
					iResult = iFirstOperand - iSecondOperand;
					strOperation = "gs_op_sub";
				}
				//multiply
				else if(iOperation == 3)
				{
					iResult = iFirstOperand * iSecondOperand;
					strOperation = "gs_op_multi";
				}
				//divide
				else if(iOperation == 4)
				{
					iResult = iFirstOperand / iSecondOperand;
					
					if(iFirstOperand % iSecondOperand != 0 || iSecondOperand > iFirstOperand)
					{
						bDone = false;
					}
										
					strOperation = "gs_op_div";
				}
				else
				{
					Debug.Log("BuildEquation error: iOperation!");
				}
				
				//check if does not equal last first operand, if ITS not the first equation
				if(m_iCurrentEquation > 0)
				{
					if(iFirstOperand == m_EquationList[m_EquationList.Count-1].m_iFirstOperand)
					{
						bDone = false;
					}
				}
				
				iSecCount++;
				// After 10000 failed attempts it logs the state and returns without adding an
				// equation to the list.
				if(iSecCount > 10000)
				{
					Debug.Log("Sec hang! : done: "+ bDone + " iFirstOperand: "+iFirstOperand + " secodn: "+iSecondOperand + " operation: "+ iOperation + " diff: " + m_iDifficulty + " maxresult: " +  iMaxResult);
					return;
				}
			}
			while(iResult <= 0 || iResult > iMaxResult || !bDone || iResult == m_iLastResult);
		}
		else
		{
			//just switch iResult and iFirstOperand to then calcualte the secondOp with iFirstOperand
			do
			{
				iFirstOperand = HelperFunctions.GetRandomNumber(iMinValue, iMaxValue);
				do
				{
					iSecondOperand = HelperFunctions.GetRandomNumber(iMinValue, iMaxValue);
				}while (iSecondOperand == iFirstOperand);
				
				//nomen est omen
				iResult = iFirstOperand * iSecondOperand;
				strOperation = "gs_op_div";
				
			}while(iFirstOperand == m_iLastResult || iResult > iMaxResult);
			
			// The product becomes the dividend and the first factor the answer, so division is
			// always exact: factors 6 and 4 give 24 : 4 = 6. The retry above compares this future
			// answer with m_iLastResult.
			int iTemp = iFirstOperand;
			iFirstOperand = iResult;
			iResult = iTemp;
		}
		
		// Remembered so the next call can reject an equal result.
		m_iLastResult = iResult;
		
		Equation Equ = new Equation(DummyTransform,
									iFirstOperand,
									iSecondOperand,
									strOperation,
									ref m_EquationAncors,
									iResult);
		
		m_EquationList.Add(Equ);
		
		//start fading out the new last equation
		m_AnimFadeOut_Others.AddAnimObj(m_EquationList[m_EquationList.Count-1].m_EquationRoot, true);
		m_AnimFadeOut_Others.StartAnimation();
		
		//start scrolling only at the end if all equations have been built
		if(m_iTaskCounter == GetQuantity())
		{
			m_bStartWithScroll = false;
		}
		
		if(m_bStartWithScroll)
		{
			m_EquationList[m_EquationList.Count-1].Scroll(SCROLLTIME_NORMAL);
		}
		
		// Capped at 5; beyond that, NextChallenge's removal of the oldest entry keeps index 5 on
		// the equation to answer.
		if(m_iCurrentEquation <= 4)
		{
			m_iCurrentEquation++;
		}
	}
	
	public static string s_robohead = "mk8r";		// robo head
}
