/*
 * Collects a number digit by digit from on-screen buttons and keyboard keys, shows it on a text
 * mesh and reports each new value to m_CallbackTarget by SendMessage under NumpadInputHandling.
 * Each entered digit is checked against the digit at the same position of the expected result set
 * by SetCorrectResult. Any mismatch starts a 1.5 second countdown in Update, and when it runs out
 * NumpadTimeOutHandling is sent. Start must run before SetCorrectResult, since it creates the
 * digit list that call clears and it resets the digit limit to 8. SetBlock freezes input and the
 * cursor and picks the text colour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NumpadScript : LANBEVIAInterface 
{
	/// <summary>
	/// Seconds a mismatching entry may stand before the timeout message is sent; each key press or
	/// clear restarts it.
	/// </summary>
	private const float INPUT_TIME = 1.5f;
	private const float BLINK_TIME = 0.5f;
	private const float CURSOR_SHIFTING = 1.7f;
	private const string BUTTONNAME = "NumberButton";
	private const string CLEARBUTTONNAME = "ClearButton";
	private const string INPUT_HANDLING_FUNCTION = "NumpadInputHandling";
	private const string TIMEOUT_HANDLING_FUNCTION = "NumpadTimeOutHandling";

	private 	float 	m_fInputTime;
	private 	float 	m_fBlinkTime;
	private 	bool 	m_bTimerStarted;
	private 	bool 	m_bBlocked;
	private 	bool 	m_bBlink;
	private		string	m_strInput;		
	/// <summary>
	/// Entered value as an integer, built by shifting it one decimal place left per digit; with 8
	/// digits it stays below 100,000,000.
	/// </summary>
	private 	int		m_iFinalInput;
	/// <summary>
	/// Number of digits entered so far, kept in step with m_LastInputs.Count and compared with
	/// m_iMaxnumbers to stop input and to shift the display.
	/// </summary>
	private		int 	m_iNumberCounter;	
	private 	int		m_iInput;
	
	private		List<int>	m_LastInputs;
	private		Vector3		m_CursorVector;

	public 		Component	m_CallbackTarget;
	private		string		m_CallbackTimeOut = TIMEOUT_HANDLING_FUNCTION;
	private		string		m_CallbackFinalResult = INPUT_HANDLING_FUNCTION;

	private 	int 		m_iCorrectResult;
	private		string		m_strCorrectResult;
	private		int			m_iCorrectResultNumberCnt;
	private		int			m_iMaxnumbers;
	private		List<int> 	m_CorrectNumberList;

	public 	TextMesh 	m_NumpadDisplay;
	public	TextMesh	m_BlinkingCursor;
	public	ButtonScript[]	m_Buttons;

	public	Font	m_FontBlack;
	public	Font	m_FontRed;
	public	Font	m_FontGreen;

	private		float		m_fCursorTranslationDistance;
	private		Vector3		m_vOrigDisplayPos;

	// Use this for initialization
	private void Start () 
	{
		m_fInputTime = INPUT_TIME;
		m_fBlinkTime = BLINK_TIME;
		m_bBlink = true;
		m_iFinalInput = 0;
		m_iNumberCounter = 0;
		m_bBlocked = false;
		m_LastInputs = new List<int>();
		m_CorrectNumberList = new List<int>();

		m_CursorVector = m_BlinkingCursor.transform.position;

		ChangeTextColor(0);
		m_NumpadDisplay.text = String.Empty;	
		m_iMaxnumbers = 8;

		// Horizontal gap between display and cursor; the display moves left by this much once the
		// input is full and moves back when a digit is cleared from a full input.
		m_fCursorTranslationDistance = m_NumpadDisplay.transform.position.x - m_BlinkingCursor.transform.position.x;
		m_vOrigDisplayPos = m_NumpadDisplay.transform.position;
	}
	
	/// <summary>
	/// Splits the expected result into its decimal digits, e.g. 305 becomes [3,0,5], for the
	/// per-digit check in ButtonDown. A negative value would put '-' into the string, and
	/// Convert.ToInt32 throws on it.
	/// </summary>
	public void SetCorrectResult(int iCorrectResult, int iMaxDigits)
	{
		m_CorrectNumberList.Clear();		
	
		m_iCorrectResult = iCorrectResult;
		m_strCorrectResult = Convert.ToString(m_iCorrectResult);
		
		m_iCorrectResultNumberCnt = m_strCorrectResult.Length;
		m_iMaxnumbers = iMaxDigits;

		for(int i=0;i<m_iCorrectResultNumberCnt; i++)
		{
			m_CorrectNumberList.Add(Convert.ToInt32(m_strCorrectResult.Substring(i,1)));	
		}
	}
	
	// Update is called once per frame
	private void Update () 
	{
		if(m_bTimerStarted == true)
		{
			// The countdown runs only after a mismatch, and TimeOut clears the flag so the message
			// goes out once. While blocked, TimeOut returns early and the flag stays set, so the
			// message is sent on the first frame after unblocking.
			m_fInputTime -= Time.deltaTime;
			if(m_fInputTime < 0.0f)
			{
				TimeOut();
			}
		}
		
		//Blinker:
		if(m_fBlinkTime < 0.0f && m_bBlocked == false)
		{
			m_bBlink = !m_bBlink;
			m_BlinkingCursor.renderer.enabled = m_bBlink;
			m_fBlinkTime = BLINK_TIME;
		}
		else
		{
			m_fBlinkTime -= Time.deltaTime;
		}
		
		// These run after the blink toggle and hide the cursor every frame while blocked or while
		// the input is full, overriding the blink.
		if(m_bBlocked == true)
		{
			m_BlinkingCursor.renderer.enabled = false;
		}

		if(m_LastInputs.Count >= m_iMaxnumbers)
		{
			m_BlinkingCursor.renderer.enabled = false;
		}
	}
	
	public void SetBlock(bool b, int iColor)
	{
		m_bBlocked = b;
		
		if(b == true)
		{
			for(int i=0; i<m_Buttons.Length; i++)
			{
				m_Buttons[i].SetBlockTex(true);	
			}	
		}
		else
		{
			for(int i=0; i<m_Buttons.Length; i++)
			{
				m_Buttons[i].SetBlockTex(false);	
			}	
		}
		
		ChangeTextColor(iColor);
	}
	
	private void OnGUI()
	{
		bool	bFinalKey;		
		Event e = Event.current;
		
		bFinalKey = false;
		// Number-row and keypad digits feed ButtonDown like the on-screen buttons, and Backspace
		// and Delete act as the clear button. Keyboard digits stop at 8 here, while ButtonDown
		// also enforces m_iMaxnumbers.
		if(e.type == EventType.KeyDown)
		{
			char c = e.character;
			switch(e.keyCode)
			{
				case KeyCode.Keypad0: c='0'; bFinalKey = true; break;
				case KeyCode.Alpha0: c='0'; bFinalKey = true; break;
				case KeyCode.Keypad1: c='1'; bFinalKey = true; break;
				case KeyCode.Alpha1: c='1'; bFinalKey = true; break;
				case KeyCode.Keypad2: c='2'; bFinalKey = true; break;
				case KeyCode.Alpha2: c='2'; bFinalKey = true; break;
				case KeyCode.Keypad3: c='3'; bFinalKey = true; break;
				case KeyCode.Alpha3: c='3'; bFinalKey = true; break;
				case KeyCode.Keypad4: c='4'; bFinalKey = true; break;
				case KeyCode.Alpha4: c='4'; bFinalKey = true; break;
				case KeyCode.Keypad5: c='5'; bFinalKey = true; break;
				case KeyCode.Alpha5: c='5'; bFinalKey = true; break;
				case KeyCode.Keypad6: c='6'; bFinalKey = true; break;
				case KeyCode.Alpha6: c='6'; bFinalKey = true; break;
				case KeyCode.Keypad7: c='7'; bFinalKey = true; break;
				case KeyCode.Alpha7: c='7'; bFinalKey = true; break;
				case KeyCode.Keypad8: c='8'; bFinalKey = true; break;
				case KeyCode.Alpha8: c='8'; bFinalKey = true; break;
				case KeyCode.Keypad9: c='9'; bFinalKey = true; break;
				case KeyCode.Alpha9: c='9'; bFinalKey = true; break;
				case KeyCode.Backspace: ButtonDown(CLEARBUTTONNAME, ""); break;
				case KeyCode.Delete: ButtonDown(CLEARBUTTONNAME, ""); break;
					
				default:
					break;
			}	
			
			if(bFinalKey == true && m_iNumberCounter < 8)
			{
				ButtonDown(BUTTONNAME, Convert.ToString(c));
			}
		}
	}
		
	/// <summary>
	/// Also called by the clear branch when the value falls to 0, which puts the display back in
	/// place even if it had been shifted.
	/// </summary>
	public void ResetInput()
	{
		m_iFinalInput = 0;
		m_iNumberCounter = 0;
		m_BlinkingCursor.transform.position = m_CursorVector;
		m_NumpadDisplay.transform.position = m_vOrigDisplayPos;	
		m_NumpadDisplay.text = String.Empty;
		m_fInputTime = INPUT_TIME;
		m_bTimerStarted = false;
		m_LastInputs.Clear();
	}
	
	private void TimeOut()
	{
		if(m_bBlocked == true) return;
		
		m_bTimerStarted = false;
		m_CallbackTarget.SendMessage(m_CallbackTimeOut);
	}

	/// <summary>
	/// Codes other than 0, 1 and 2 leave font and colour unchanged.
	/// </summary>
	private void ChangeTextColor(int iColor)
	{
		if(iColor == 0)		//schwarz
		{
			m_NumpadDisplay.font = m_FontBlack;
			m_NumpadDisplay.renderer.material = m_FontBlack.material;
			m_NumpadDisplay.renderer.material.color = new Color(45.0F/255.0F, 57.0F/255.0F, 83.0F/255.0F);
		}
		else if(iColor == 1)	//gruen
		{
			m_NumpadDisplay.font = m_FontGreen;
			m_NumpadDisplay.renderer.material = m_FontGreen.material;
			m_NumpadDisplay.renderer.material.color = new Color(0.0F, 0.75F, 0.0F);
		}
		else if(iColor == 2)	//rot
		{
			m_NumpadDisplay.font = m_FontRed;
			m_NumpadDisplay.renderer.material = m_FontRed.material;
			m_NumpadDisplay.renderer.material.color = Color.red;
		}
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{	
		if(m_bBlocked == true) return;
		
		int		iTemp;

		if(strIdent == BUTTONNAME)
		{
			if(m_iNumberCounter < m_iMaxnumbers)
			{
				SoundManager.Play("bg_sfx_02_ui_click");

				m_bTimerStarted = false;
				iTemp = Convert.ToInt32(strCallbackParam);
				
				m_LastInputs.Add(iTemp);
				
				m_iFinalInput *= 10;
				m_iFinalInput += iTemp;
				m_NumpadDisplay.text = Convert.ToString(m_iFinalInput);
				
				m_CallbackTarget.SendMessage(m_CallbackFinalResult, m_iFinalInput);
				
				m_fInputTime = INPUT_TIME;
				
				// Compares every entered digit with the expected one at the same position, and
				// digits beyond the expected length are not checked. For expected 42, input 4 then
				// 3 starts the timer, while 4, 2, 5 does not.
				for(int i=0; i<m_LastInputs.Count; i++)
				{
					if(i < m_CorrectNumberList.Count)
					{
						if(m_LastInputs[i] != m_CorrectNumberList[i])
						{
							m_bTimerStarted = true;
						}
					}
				}

				m_iNumberCounter++;
				
				if(m_iNumberCounter >= m_iMaxnumbers)
				{
					m_NumpadDisplay.transform.Translate(-m_fCursorTranslationDistance, 0.0f, 0.0f);
				}
			}
		}
		else if(strIdent == CLEARBUTTONNAME)
		{
			if(m_iNumberCounter > 0 && m_LastInputs.Count > 0)
			{
				SoundManager.Play("bg_sfx_02_ui_click");

				m_bTimerStarted = false;
				
				// Removes the last digit by subtracting it and dividing by ten, e.g. 427 - 7 =
				// 420, and 420 / 10 = 42.
				m_iFinalInput -= m_LastInputs[m_LastInputs.Count-1];
				
				m_LastInputs.RemoveAt(m_LastInputs.Count-1);
				m_iFinalInput /= 10;
				
				// A value of 0 resets the whole input, which also drops any leading zero digits
				// still left in m_LastInputs.
				if(m_iFinalInput > 0)
				{
					m_NumpadDisplay.text = Convert.ToString(m_iFinalInput);
				}
				else
				{
					ResetInput();
				}
				
				
				
				// Checked before m_iNumberCounter is decremented, so the display moves back only
				// when clearing from a full input.
				if(m_iNumberCounter == m_iMaxnumbers)
				{
					m_NumpadDisplay.transform.Translate(m_fCursorTranslationDistance, 0.0f, 0.0f);			
				}
				
				if(m_iNumberCounter > 0)
				{
					m_iNumberCounter--;
				}	
			
				m_fInputTime = INPUT_TIME;
				
				m_CallbackTarget.SendMessage(m_CallbackFinalResult, m_iFinalInput);
				
				if(m_iNumberCounter <= 0)
				{
					m_bTimerStarted = false;
				}
				
				for(int i=0; i<m_LastInputs.Count; i++)
				{
					if(i < m_CorrectNumberList.Count)
					{
						if(m_LastInputs[i] != m_CorrectNumberList[i])
						{
							m_bTimerStarted = true;
						}
					}
				}
			}
		}
	}
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
		if(strIdent == BUTTONNAME)
		{
			
		}
		else if(strIdent == CLEARBUTTONNAME)
		{
				
		}

	}
	public override void Exit(bool bRegular)
	{
	
	}
}
