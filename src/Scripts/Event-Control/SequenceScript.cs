/*
 * Runs a paged overlay with back, forward and close buttons for three modes: an event-manager
 * sequence or tutorial, an online challenge intro, and a profile intro tied to the
 * "Prof_FirstDaily" event. One of the three start methods sets the mode flags and button block
 * states. ButtonDown then steps the event manager backwards or forwards and swaps the forward
 * button between its continue and return textures. Update finds the control center by name, polls
 * the profile-intro step, and shifts m_Root by -20000 on x once no camera animation is running;
 * Exit shifts it back.
 */
using UnityEngine;

public class SequenceScript : LANBEVIAInterface
{
	private const string BACKBUTTON = "BackButton";
	private const string FORWARDBUTTON = "ForwardButton";
	private const string CLOSEBUTTON = "CloseButton";
	/// <summary>
	/// Update moves m_Root by the negative of this value and Exit by the positive, so the two moves
	/// must stay paired to return the root to its place.
	/// </summary>
	private const float TRANSLATION_DISTANCE = 20000.0f;
	
	private bool m_bWSTutorial = false;
	private bool m_bOnlineChallengeIntro = false;
	private bool m_bProfileIntro = false;
	
	private WS_ControlCenter m_ControlCenter;
	private WS_EventMgr m_EventMgr;
	private int m_iCurrentStep = -1;
	
	public ButtonScript m_BackButton;
	public ButtonScript m_ForwardButton;
	public ButtonScript m_CloseButton;
	public Transform m_Root;
	
	public Texture[] m_TexContinue;
	public Texture[] m_TexReturn;
	
	public AnimScaling	m_BarPopupScript;
	public AnimScaling	m_BarPopoutScript;
	
	private bool m_bActive = false;
	private bool m_bSequenceEnd = false;
	private bool m_bEndSoundPlayed = false;
	private bool m_bTranslated = false;
	/// <summary>
	/// True while the forward button shows the return textures in profile-intro mode, so Update
	/// swaps textures only when the final-step state changes rather than every frame.
	/// </summary>
	private bool m_bForewardLast = false;

	void Start()
	{
	}
	void Update()
	{
		// The lookup repeats each frame until an object named "WS_ControlCenter" exists.
		if(!m_ControlCenter && !m_EventMgr)
		{
			GameObject goControlCenter = GameObject.Find("WS_ControlCenter");
			if(goControlCenter)
			{
				m_ControlCenter = (WS_ControlCenter)goControlCenter.GetComponent("WS_ControlCenter");
				m_EventMgr = m_ControlCenter.m_EventMgr;
			}
		}
		
		if(m_bProfileIntro)
		{
			// At step 1 the overlay activates and forward and close are unblocked, and step 2
			// unblocks back; other step values leave the buttons as they are.
			m_iCurrentStep = m_ControlCenter.m_EventMgr.CurrentEventStep("Prof_FirstDaily");
			if(m_iCurrentStep == 1)
			{
				m_bActive = true;
				m_ForwardButton.SetBlockTex(false);
				m_CloseButton.SetBlockTex(false);
			}
			else if(m_iCurrentStep == 2)
				m_BackButton.SetBlockTex(false);
			
			
			// This is checked every frame, so stepping back from the final step restores the
			// continue textures and unblocks back.
			if(m_ControlCenter.m_EventMgr.IsFinalEventStep("Prof_FirstDaily"))
			{
				if(!m_bForewardLast)
				{
					m_bForewardLast = true;
					m_ForwardButton.ChangeTextureSet(m_TexReturn[0], m_TexReturn[1], m_TexReturn[2]);
					m_ForwardButton.m_strToolTipIdent = "tutorial_end_button_tooltip";
					m_BackButton.SetBlockTex(true);
					
				}
			}
			else
			{
				if(m_bForewardLast)
				{
					m_bForewardLast = false;
					m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
					m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
					m_BackButton.SetBlockTex(false);
					
				}
			}
		}
		
		// The root slides in once per activation, because m_bTranslated stays true until Exit or a
		// start method clears it.
		if (m_bActive && !m_bTranslated)
		{
			// Check whether camera has finished translations
			bool bCameraMoving =
				m_ControlCenter.m_CameraGameWindow.IsAnimating () ||
				m_ControlCenter.m_CameraZoom.IsAnimating () ||
				m_ControlCenter.m_CameraFromLeft.IsAnimating () ||
				m_ControlCenter.m_CameraFromRight.IsAnimating () ||
				m_ControlCenter.m_CameraToLeft.IsAnimating () ||
				m_ControlCenter.m_CameraToRight.IsAnimating ();
				
			if(!bCameraMoving)
			{
				m_Root.Translate (-TRANSLATION_DISTANCE, 0.0f, 0.0f);
				m_bTranslated = true;
			}
		}
	}
	/// <summary>
	/// Back starts blocked on the first page, and with m_bOnlineChallengeIntro set a close press
	/// calls neither LeaveSequence nor LeaveWSTutorial.
	/// </summary>
	public void StartChallengeIntro()
	{
		m_BackButton.SetBlockTex(true);
		m_CloseButton.SetBlockTex(false);
		m_BackButton.m_strBlockedToolTipIdent = "first_step_back_button_grayed_out_tooltip";
		m_bWSTutorial = false;
		m_bActive = true;
		m_bSequenceEnd = false;
		m_bOnlineChallengeIntro = true;
		m_bTranslated = false;
		m_bProfileIntro = false;
		m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
	}
	/// <summary>
	/// Restarts an event-manager sequence on its first page, and when bWSTutorial is true each page
	/// turn also steps the tutorial script.
	/// </summary>
	public void ResetSequence (bool bWSTutorial)
	{
		m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
		m_BackButton.m_strBlockedToolTipIdent = "first_step_back_button_grayed_out_tooltip";
		m_BackButton.SetBlockTex(true);
		m_CloseButton.SetBlockTex(false);
		m_bWSTutorial = bWSTutorial;
		m_bActive = true;
		m_bSequenceEnd = false;
		m_bOnlineChallengeIntro = false;
		m_bEndSoundPlayed = false;
		m_bTranslated = false;
		m_bProfileIntro = false;
		m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
	}
	/// <summary>
	/// All three buttons start blocked and m_bActive is false, so close presses are ignored until
	/// Update sees "Prof_FirstDaily" reach step 1.
	/// </summary>
	public void StartIntroBlock()
	{
		m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
		m_BackButton.m_strBlockedToolTipIdent = string.Empty;
		m_ForwardButton.SetBlockTex(true);
		m_BackButton.SetBlockTex(true);
		m_CloseButton.SetBlockTex(true);
		m_bWSTutorial = false;
		m_bActive = false;
		m_bSequenceEnd = false;
		m_bOnlineChallengeIntro = true;
		m_bTranslated = false;
		m_bProfileIntro = true;
		m_iCurrentStep = 0;
		m_bForewardLast = false;
		m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
	}

	public override void ButtonDown(string strIdent, string strParam)
	{
		if(strIdent == BACKBUTTON)
		{
			if(m_bProfileIntro)
			{
				m_iCurrentStep = m_ControlCenter.m_EventMgr.PrevEventStep("Prof_FirstDaily");
				// Back is blocked at step 1 or lower, because step 1 is where Update first
				// activates the overlay.
				if(m_iCurrentStep <= 1)
				{
					m_BackButton.SetBlockTex(true);
				}
				m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
				m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
			}
			else
			{
				if(m_bWSTutorial)
				{
					m_ControlCenter.m_TutorialScript.WSTutorialStep(false);
				}
				// A result of -1 from SequenceStep(false) is taken to mean the first page has been
				// reached.
				if(m_EventMgr.SequenceStep(false) == -1)
				{
					m_BackButton.SetBlockTex(true);
				}
				else
				{
					m_BackButton.SetBlockTex(false);
				}
				m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
				m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
				m_bSequenceEnd = false;
			}
				
		}
		else if(strIdent == FORWARDBUTTON)
		{
			// Past the last page, forward acts as close. Setting m_bEndSoundPlayed after the
			// nested call does not silence the close sound for this press, but it does skip that
			// sound on later closes until ResetSequence clears it.
			if(m_bSequenceEnd)
			{
				ButtonDown(CLOSEBUTTON, null);
				SoundManager.Play ("bg_sfx_10_ui_gamestart");
				m_bEndSoundPlayed = true;
				return;
			}
			
			if(m_bProfileIntro)
			{
				m_iCurrentStep = m_ControlCenter.m_EventMgr.SkipEventStep("Prof_FirstDaily");
				if(m_ControlCenter.m_EventMgr.IsFinalEventStep("Prof_FirstDaily"))
				{
					m_ForwardButton.ChangeTextureSet(m_TexReturn[0], m_TexReturn[1], m_TexReturn[2]);
					m_ForwardButton.m_strToolTipIdent = "tutorial_end_button_tooltip";
					m_ControlCenter.DestroyToolTip();
					m_ControlCenter.ShowToolTip("tutorial_end_button_tooltip", string.Empty);
					m_bForewardLast = true;
					m_BackButton.SetBlockTex(true);
				}
				// A negative step from SkipEventStep deactivates the overlay, and the close branch
				// then returns early.
				m_bActive = m_iCurrentStep >= 0;
			}
			else
			{
				if(m_bWSTutorial)
				{
					m_ControlCenter.m_TutorialScript.WSTutorialStep(true);
				}
				
				
				// A result of 1 marks the last page, and the next forward press closes through
				// m_bSequenceEnd.
				if(m_EventMgr.SequenceStep(true) == 1)
				{
					m_ForwardButton.ChangeTextureSet(m_TexReturn[0], m_TexReturn[1], m_TexReturn[2]);
					m_ForwardButton.m_strToolTipIdent = "tutorial_end_button_tooltip";
					m_ControlCenter.DestroyToolTip();
					m_ControlCenter.ShowToolTip("tutorial_end_button_tooltip", string.Empty);
					m_bSequenceEnd = true;
				}
				else
				{
					m_ForwardButton.ChangeTextureSet(m_TexContinue[0], m_TexContinue[1], m_TexContinue[2]);
					m_ForwardButton.m_strToolTipIdent = "page_counter_tooltip_next";
					m_bSequenceEnd = false;
				}
					
				
				m_BackButton.SetBlockTex(false);
			}
		}
		else if(strIdent == CLOSEBUTTON)
		{
			// This makes close work once per activation, so a second press, such as one forwarded
			// from the end of the sequence, has no effect.
			if(!m_bActive)
				return;
			
			m_bActive = false;
			if(!m_bEndSoundPlayed)
				SoundManager.Play ("bg_sfx_07_ui_closewindow");
			
			if(m_bProfileIntro)
			{
				m_ControlCenter.m_EventMgr.FinalEventStep("Prof_FirstDaily");
				m_bProfileIntro = false;
			}
			else
			{
				if(!m_bWSTutorial && !m_bOnlineChallengeIntro)
				{
					m_ControlCenter.LeaveSequence();
				}
				else if(m_bWSTutorial)
				{
					m_ControlCenter.LeaveWSTutorial();
					m_bWSTutorial = false;
				}
			}	
		}
	}
	public override void ButtonRelease(string strIdent, string strParam)
	{
	}
	public override void Exit (bool bRegular)
	{
		// Undoes the shift Update applied, so the next activation can slide the root in again.
		m_Root.Translate (TRANSLATION_DISTANCE, 0.0f, 0.0f);
		m_bTranslated = false;
		m_bActive = false;
	}
	public override void EventFinished (string strIdent)
	{
		// The quit menu is unblocked only for "Tutorial_Start" when the tutorial is not run before
		// a game, but the tutorial is started for any finished event.
		if(strIdent.Equals("Tutorial_Start") && !m_ControlCenter.m_bTutorialBeforeGame)
		{
			m_ControlCenter.BlockQuitMenu(false);
		}
		m_ControlCenter.m_TutorialScript.StartTutorial(m_ControlCenter.m_TutorialScript.GetTutorialType());
		
	}
}
