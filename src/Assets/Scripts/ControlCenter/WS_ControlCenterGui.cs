/*
 * Routes GUI button presses to the control center: the callback parameter picks sound, quit or
 * web-view back, and presses from the keyboard identifier become keyboard edits.
 */
using System;
using UnityEngine;

public class WS_ControlCenterGui : LANBEVIAInterface
{
	public WS_ControlCenter m_ControlCenter;
	

	public override void ButtonDown(string strIdent,string strCallbackParam = "")
	{
		Debug.Log(strIdent + " : "  +strCallbackParam); 
		if(strCallbackParam.Equals("SOUND"))
		{
			m_ControlCenter.HandleSoundButton();			
		}
		else if(strCallbackParam.Equals("QUIT"))
		{
			m_ControlCenter.EnterQuitMenu();
		}
		else if(strCallbackParam.Equals("WS_BACK"))
		{	
			m_ControlCenter.CloseWebView();
		}
		
		// This check runs independently of the one above, so a keyboard key whose parameter is
		// SOUND, QUIT or WS_BACK reaches both branches.
		if(strIdent.Equals("WS_KEYBOARD"))
		{
			if(strCallbackParam.Equals("OK"))
			{
				Debug.Log("kbd_hide");
				m_ControlCenter.HideKbd();
			}
			else if(strCallbackParam.Equals("DEL"))
			{
				m_ControlCenter.KbdDel();
			}
			else if(strCallbackParam.Equals("UP"))
			{
				m_ControlCenter.KbdSwitchCase();
			}
			else
			{
				m_ControlCenter.KbdAddString(strCallbackParam);
			}
							
		}
	}
	/// <summary>
	/// Empty override: this GUI reacts only to presses.
	/// </summary>
	public override void ButtonRelease(string strIdent, string strCallbackParam = "")
	{
	}
	
	public override void Exit(bool bRegular = true)
	{
	}
}
