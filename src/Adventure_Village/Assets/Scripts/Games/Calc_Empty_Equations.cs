/*
 * Runs a number puzzle in which the player fills the blank slots of an equation such as _ + _ + _
 * = 12 by pressing numbered buttons, each usable once. NextChallenge clears the previous round,
 * reads per-difficulty limits through HelperFunctions.GetGameplayParam, picks a target that
 * differs from the last one, and builds the field row and the button grid from prefab copies.
 * ButtonDown then drives play: a number press writes into the slot at the shared cursor
 * m_iCntClickBtn and is pushed onto m_ButtonQueue, an ident of zero undoes the newest press, and
 * once every field counts as filled the slots are summed and compared with the target.
 * CleanupChallenge scales and fades everything out.
 */
using UnityEngine;
using System.Collections.Generic;

public class Calc_Empty_Equations : GameLogicBase
{	
	public Transform m_Button;
	public Transform m_DeleteButton;
	public Transform m_NumberBox;
	
	/// <summary>
	/// Sized from Max_Buttons each round; index i holds the button labelled i+1, so a pressed ident
	/// n maps to index n-1.
	/// </summary>
	private EquationButton[] m_ButtonList;
	/// <summary>
	/// Even indices are input slots, odd ones hold "+", the second-last holds "=" and the last
	/// holds the target; with 7 fields the row is slot, +, slot, +, slot, =, target.
	/// </summary>
	private EquationField[] m_EquationBoxes;
	/// <summary>
	/// Button numbers in press order; the last entry is what the back action undoes, and the count
	/// is capped by m_iMaxClicks.
	/// </summary>
	private List<int> m_ButtonQueue;
	
	public Texture m_EquationNormal;
	public Texture m_EquationHighlight;
	public Texture m_EquationQuestionmark;

	public static string s_obj2 = "52fh";
	/// <summary>
	/// Counts fields that hold text, starting with the operators and target written by
	/// BuildEquation; the equation is checked when this reaches m_iEquationFields.
	/// </summary>
	private int m_iFilledFields;
	private int m_iEquationFields;
	private int m_iCorrectAnswer;
	/// <summary>
	/// Previous round's target, starting at -1, so two consecutive rounds never share a target.
	/// </summary>
	private int m_iOldAnswer;
	private int m_iMaxClicks;
	
	public Transform[] m_AnchorButtonsEven;
	public Transform[] m_AnchorButtonsOdd;
	
	private ButtonScript m_ButtonScript;
	private ButtonScript m_ButtonScriptDel;
	
	/// <summary>
	/// Index of the equation field the next press writes to; it steps by two to skip operators.
	/// Being static, it is shared by all instances and is reset in NextChallenge.
	/// </summary>
	private static int m_iCntClickBtn;

	public Transform[] m_AnchorBoxes;
	
	public Texture2D m_TextureDone;
	
	public AnimFading m_AnimFadeInBox;
	public AnimFading m_AnimFadeInButton;
	public AnimFading m_AnimFadeOutBox;
	public AnimFading m_AnimFadeOutButton;
	
	public AnimScaling m_AnimScaleInBox;
	public AnimScaling m_AnimScaleInButton;
	public AnimScaling m_AnimScaleOutBox;
	public AnimScaling m_AnimScaleOutButton;
	
	public static string s_bird10 = "lOD8z";
	
	
	/// <summary>
	/// Set by the first ButtonDown; CleanupChallenge does nothing before then.
	/// </summary>
	private bool m_bFirstChallengeStarted;
	private int m_iButtons;

	public override void Pause()
	{
		
	}
	
	public override void Resume()
	{
		
	}
	
	public override void PrepareGame()
	{
		// Provisional sizes; CalculateEquation reallocates both arrays from the gameplay
		// parameters.
		m_ButtonList = new EquationButton[25];
		m_EquationBoxes = new EquationField[11];
		m_ButtonQueue = new List<int>();
		
		m_bFirstChallengeStarted = false;
	
		// The delete button reports to this component, so its presses also arrive in ButtonDown.
		m_ButtonScriptDel = (ButtonScript)m_DeleteButton.GetComponent("ButtonScript");
		m_ButtonScriptDel.m_CallbackComponent = this;
		
		m_iOldAnswer = -1;
	}
	
	public override void StartGame()
	{
		NextChallenge();
	}

	void Update()
	{
		
	}
	
	public override void NextChallenge()
	{
		// CleanUp must run before the counts below are zeroed, because it uses them to know how
		// many old buttons and fields to destroy; on the first round both are zero and nothing is
		// destroyed.
		CleanUp();
		
		m_iFilledFields = 0;
		m_iCorrectAnswer = 0;
		m_iEquationFields = 0;
		m_iMaxClicks = 0;
		m_iCntClickBtn = 0;

		CalculateEquation();
	}
	
	private void CalculateEquation()
	{
		int iRndResult;
		m_iButtons = 0;
		
		int iMinVal = 0;
		int iMaxVal = 0;
		
		// All five values come from the gameplay table for this game and difficulty and are parsed
		// with Convert.ToInt32.
		m_iButtons = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Buttons"));
		m_iEquationFields = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Equation_Fields"));
		m_iMaxClicks = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Clicks"));
		
		iMinVal = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Min_Random_Value"));
		iMaxVal = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Random_Value"));
		
		m_ButtonList = new EquationButton[m_iButtons];
		m_EquationBoxes = new EquationField[m_iEquationFields];
		
		 // Re-rolls until the target differs from the previous round's.
		 do
		{
			iRndResult = HelperFunctions.GetRandomNumber(iMinVal, iMaxVal);	
		}
		while(iRndResult == m_iOldAnswer);
		
		
		m_iOldAnswer = m_iCorrectAnswer = iRndResult;	

		BuildEquation(m_iEquationFields, iRndResult);
		BuildButtons(m_iButtons);
		
		// The builders registered every new button and field with these animations, so starting
		// them brings the round in.
		m_AnimFadeInButton.StartAnimation();
		m_AnimScaleInButton.StartAnimation();
		m_AnimFadeInBox.StartAnimation();
		m_AnimScaleInBox.StartAnimation();
		
	}
	
	private void ButtonBack()
	{
		if(m_ButtonQueue.Count > 0)
		{
			TextMesh myText;
			// Button numbers are 1-based, hence the -1 for the list index.
			int iDownBtn = m_ButtonQueue[m_ButtonQueue.Count - 1];

			// Clearing the used flag and the block texture makes the button pressable again.
			m_ButtonList[iDownBtn - 1].m_bFadeOut = false;
			m_ButtonList[iDownBtn - 1].m_BtnScript.SetBlockTex(false);

			// The nth queued press sits in slot (n-1)*2; with three presses, the newest is in
			// field 4.
			myText = (TextMesh)m_EquationBoxes[(m_ButtonQueue.Count -1) * 2].m_Field.Find("Number").GetComponent("TextMesh");
			myText.text = string.Empty;
			m_iFilledFields--;
				
				// Only the first five fields are checked; each empty one shows the question mark,
				// and the last field is reset to the normal texture.
				for(int i = 0; i < 5; i++)
				{
					myText = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
					
					if(myText.text == string.Empty)
					{
						m_EquationBoxes[i].m_Field.renderer.material.SetTexture("_MainTex", m_EquationQuestionmark);	
					}
						
					m_EquationBoxes[m_EquationBoxes.Length - 1].m_Field.renderer.material.SetTexture("_MainTex", m_EquationNormal);	 
				}
			
			m_ButtonQueue.RemoveAt(m_ButtonQueue.Count - 1);
		}
	}
	
	private void CleanUp()
	{
		// Uses the previous round's counts; the null checks skip entries that were never built.
		for(int i = 0; i < m_iButtons; i++)
		{
			if(m_ButtonList != null && m_ButtonList[i].m_Button != null)
			{
				Destroy(m_ButtonList[i].m_Button.gameObject);	
			}
		}
		
		for(int i = 0; i < m_iEquationFields; i++)
		{
			if(m_EquationBoxes != null && m_EquationBoxes[i].m_Field != null)
			{
				Destroy(m_EquationBoxes[i].m_Field.gameObject);	
			}
		}
		
		if(m_ButtonQueue != null)
		{
			m_ButtonQueue.Clear();
			m_ButtonQueue = new List<int>();
		}
	}
	
	private void BuildButtons(int iButtonCnt)
	{
		// Each copy is labelled and identified with i+1, so ButtonDown can recover its index from
		// the ident.
		for(int i = 0; i < iButtonCnt; i++)
		{
			m_ButtonList[i].m_Button = (Transform)Instantiate(m_Button, m_Button.position, m_Button.rotation);
			HelperFunctions.ActivateRecursively(m_ButtonList[i].m_Button, true);
			m_ButtonList[i].m_Button.parent = m_RootObj.transform;
			
			TextMesh myText = (TextMesh)(m_ButtonList[i].m_Button.Find("TextTransform").GetComponent("TextMesh"));
			myText.text = System.Convert.ToString(i + 1);

	        m_ButtonScript = (ButtonScript)m_ButtonList [i].m_Button.GetComponent ("ButtonScript");
	        m_ButtonScript.m_CallbackComponent = this;
	        m_ButtonScript.m_strCallbackParam = System.Convert.ToString (i + 1);
			m_ButtonScript.m_strIdent = System.Convert.ToString (i + 1);
			
			m_ButtonList[i].m_BtnScript = m_ButtonScript;
		}
		
		int iColumnCnt = 0;
		int iThirdNo = 0;
		float fBtnGap = 0;
		// Difficulty d provides 2*d anchors; only every other one starts a row, so at most d rows
		// of five are placed.
		Transform[] transAnchors = new Transform[m_iDifficulty*2];
		Vector3[] AnchorPos = new Vector3[transAnchors.Length];

		// The gap is a quarter of the distance between the first two odd anchors, so five buttons
		// with four gaps span that distance.
		fBtnGap = CalcGapBtn(m_AnchorButtonsOdd[0], m_AnchorButtonsOdd[1]);
		// Difficulty 1 uses odd anchors 4-5, 2 uses even 2-5, 3 uses odd 2-7, 4 uses even 0-7 and
		// 5 uses odd 0-9.
		switch(m_iDifficulty)
		{
			case 1:
				for(int i = 0; i < transAnchors.Length; i++)
				{
					transAnchors[i] = m_AnchorButtonsOdd[i + 4]; 	
				}
				break;
			case 2:
				for(int i = 0; i < transAnchors.Length; i++)
				{
					transAnchors[i] = m_AnchorButtonsEven[i + 2];
				}
				break;
			case 3:
				for(int i = 0; i < transAnchors.Length; i++)
				{
					transAnchors[i] = m_AnchorButtonsOdd[i + 2];
				}
					break;
			case 4:
				for(int i = 0; i < transAnchors.Length; i++)
				{
					transAnchors[i] = m_AnchorButtonsEven[i];
				}
				break;
			case 5:
				for(int i = 0; i < transAnchors.Length; i++)
				{
					transAnchors[i] = m_AnchorButtonsOdd[i];
				}
				break;
		}

		// The anchor positions are saved here because placement moves the anchors themselves.
		for(int i = 0; i < AnchorPos.Length; i++)
		{
			AnchorPos[i] = transAnchors[i].transform.localPosition; 
		}
		
		// Buttons go at the row anchor, which moves right by the gap after each one; after every
		// fifth button, the next row uses the anchor two further on. For example, 15 buttons at
		// difficulty 3 use anchors 0, 2 and 4.
		for(int i = 0; i < iButtonCnt / 5; i++)
		{
			
			for(int j = 0; j < 5; j++)
			{
				m_ButtonList[iColumnCnt].m_Button.position = transAnchors[iThirdNo].position;
				transAnchors[iThirdNo].transform.localPosition += Vector3.right * fBtnGap;
				
				m_AnimFadeInButton.AddAnimObj(m_ButtonList[iColumnCnt].m_Button, true);
				m_AnimScaleInButton.AddAnimObj(m_ButtonList[iColumnCnt].m_Button, true);

				
				iColumnCnt++;
				
				if(iColumnCnt % 5 == 0)
				{
					iThirdNo += 2;	
				}
			}
		}
		// Restores the shifted anchors so the next round starts from the same positions.
		for(int i = 0; i < AnchorPos.Length; i++)
		{
			transAnchors[i].transform.localPosition = AnchorPos[i];
		}
	}
	
	private float CalcGapBtn(Transform anchor1, Transform anchor2)
	{
		float pos1 = Vector3.Distance(anchor1.position, anchor2.position);
		float gap = pos1/4;
		return gap;
	}
	
	private void BuildEquation(int iFieldCnt, int iResult)
	{	
			
		Transform[] transAnchor = null;
		transAnchor = new Transform[iFieldCnt];
		
		// Difficulties 1 and 2 start at box anchor 3, difficulty 3 at 2, difficulty 4 at 1 and
		// difficulty 5 at 0.
		switch(m_iDifficulty)
		{
			case 1:
				for(int i = 0; i < transAnchor.Length; i++)
				{
					transAnchor[i] = m_AnchorBoxes[i+3];
				}
				break;
			case 2:
				for(int i = 0; i < transAnchor.Length; i++)
				{
					transAnchor[i] = m_AnchorBoxes[i+3];
				}
				break;
			case 3:
				for(int i = 0; i < transAnchor.Length; i++)
				{
					transAnchor[i] = m_AnchorBoxes[i+2];
				}
				break;
			case 4:
				for(int i = 0; i < transAnchor.Length; i++)
				{
					transAnchor[i] = m_AnchorBoxes[i+1];
				}
				break;
			case 5:
				for(int i = 0; i < transAnchor.Length; i++)
				{
					transAnchor[i] = m_AnchorBoxes[i];
				}
				break;
		}

		for(int i = 0; i < iFieldCnt; i++)
		{
			m_EquationBoxes[i].m_Field = (Transform)Instantiate(m_NumberBox, m_NumberBox.position, m_NumberBox.rotation);
			HelperFunctions.ActivateRecursively(m_EquationBoxes[i].m_Field, true);
			m_EquationBoxes[i].m_Field.position = transAnchor[i].position;
			m_EquationBoxes[i].m_Field.parent = m_RootObj.transform;
			
			m_AnimFadeInBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
			m_AnimScaleInBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
		}
		
		// Each operator, the "=" and the target count as filled; only the even slots stay empty
		// for the player.
		for(int i = 0; i < iFieldCnt; i++)
		{
			// Tested before the odd-index case because, with an odd field count, the "=" index is
			// also odd; with 7 fields it is index 5.
			if(i == iFieldCnt -2)
			{
				m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.enabled = false;
				
				TextMesh myText = (TextMesh)(m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh"));
				myText.text = "=";
				
				m_iFilledFields++;
				
			}
			else if(i == iFieldCnt - 1)
			{
				m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.material.mainTexture = m_TextureDone;
				
				TextMesh myText = (TextMesh)(m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh"));
				myText.text = System.Convert.ToString(iResult);		
				
				m_iFilledFields++;
			}
			else if(i%2 != 0)
			{
				m_EquationBoxes[i].m_Field.GetComponent("MeshRenderer").renderer.enabled = false;
					
				TextMesh myText = (TextMesh)(m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh"));
				myText.text = "+";
				
				m_iFilledFields++;
				
			}
			else
			{
				TextMesh myText = (TextMesh)(m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh"));
				myText.text = string.Empty;
			}
		}
		
		// The first slot starts highlighted, matching the cursor at zero.
		m_EquationBoxes[0].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight);	
	}
	
	public override void ButtonRelease (string strIdent, string strParam)
	{
		
	}
	
	public override void ButtonDown (string strIdent, string strParam)
	{
		TextMesh myText;
		int iResult = 0;
		int iBtnPressed = System.Convert.ToInt32(strIdent);
		
		// Number buttons carry idents from 1 upward, so zero takes the back path.
		if(iBtnPressed != 0)
		{
			// A press is ignored if that button is already placed or the queue is full.
			if(m_ButtonList[iBtnPressed - 1].m_bFadeOut || m_ButtonQueue.Count >= m_iMaxClicks)
			{
				return;
			}
			
			m_iFilledFields++;
			m_ButtonQueue.Add(iBtnPressed);
			m_ButtonList[iBtnPressed - 1].m_BtnScript.SetBlockTex(true);
			m_ButtonList[iBtnPressed - 1].m_bFadeOut = true;

			myText = (TextMesh)m_EquationBoxes[m_iCntClickBtn].m_Field.Find("Number").GetComponent("TextMesh");
			myText.text = strIdent;
			
			m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationNormal);
			
			if(myText.text == string.Empty)
			{
				myText.text = strIdent;
				if(m_iFilledFields < m_iEquationFields)
				{
					return;
				}
			}
			
			// Moves the highlight two fields on; after the last slot this lands on the target
			// field (field 6 of 7), which is set back to normal below.
			m_iCntClickBtn += 2;
			m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight);
			
			if(m_iFilledFields == m_iEquationFields)
			{
				m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationNormal);
	
				// Sums the slot texts and skips the operators and the target; with 2, 5 and 4
				// placed and a target of 11, the round succeeds.
				for(int i = 0; i < m_iEquationFields; i++)
				{
					myText = (TextMesh)m_EquationBoxes[i].m_Field.Find("Number").GetComponent("TextMesh");
						
					if(myText.text != "+" && myText.text != "=" && (i != m_iEquationFields - 1))
					{
						iResult += System.Convert.ToInt32(myText.text);	
					}
				}
				if(iResult == m_iCorrectAnswer)
				{
					ChallengeCompleted(true, true);
				}
				else
				{
					ChallengeCompleted(false, true);
				}
			}
		}
		else
		{
			// ButtonBack restores the button and clears its slot. The cursor field then shows the
			// question mark and the cursor steps back two, clamped to zero with the first field
			// highlighted.
			ButtonBack();
			
			if(m_iCntClickBtn >= 0)
			{
				m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationQuestionmark);
	
				m_iCntClickBtn -= 2;
				
				if(m_iCntClickBtn > 0)
				{
					m_EquationBoxes[m_iCntClickBtn].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight);	
				}
				else
				{
					m_EquationBoxes[0].m_Field.renderer.material.SetTexture("_MainTex", m_EquationHighlight);	
					m_iCntClickBtn = 0;
				}
			}
		}
		
		m_bFirstChallengeStarted = true;
	}

	public override void CleanupChallenge (float fFadeoutTime)
	{
		if(!m_bFirstChallengeStarted)
		{
			return;
		}
		
		// Every button and field joins both its scale-out and fade-out animations, all set to the
		// given duration.
		for ( int i = 0; i < m_iButtons; i++ )
		{
			m_AnimScaleOutButton.AddAnimObj(m_ButtonList[i].m_Button, true);
		}
		
		for ( int i = 0; i < m_iButtons; i++ )
		{
         	m_AnimFadeOutButton.AddAnimObj(m_ButtonList[i].m_Button, true);
		}
		
		for(int i = 0; i < m_iEquationFields; i++)
		{
			m_AnimScaleOutBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);			
		}
		
		for(int i= 0; i < m_iEquationFields; i++)
		{
			m_AnimFadeOutBox.AddAnimObj(m_EquationBoxes[i].m_Field, true);
		}
		
		m_AnimScaleOutButton.m_fDuration = fFadeoutTime;
		m_AnimFadeOutButton.m_fDuration = fFadeoutTime;
		m_AnimScaleOutBox.m_fDuration = fFadeoutTime;
		m_AnimFadeOutBox.m_fDuration = fFadeoutTime;
		
		m_AnimFadeOutButton.StartAnimation();
		m_AnimScaleOutButton.StartAnimation();
		
		m_AnimFadeOutBox.StartAnimation();
		m_AnimScaleOutBox.StartAnimation();
	}
	
	private struct EquationButton
	{
		public Transform m_Button;
		/// <summary>
		/// Set when the button's number is placed in the equation; it blocks further presses until
		/// the back action clears it.
		/// </summary>
		public bool m_bFadeOut;
		public ButtonScript m_BtnScript;
	}
	
	private struct EquationField
	{
		public Transform m_Field;
		public bool m_bHighlight;
	}
}
