/*
 * Shows and hides an invite menu by moving its root along x, and forwards category button presses
 * to InvitationSender. Start moves the root 100 units aside. InitInviteMenu moves it back, sets
 * the localized labels and starts the fade and scale animations. HideInviteMenu shows a Chartboost
 * interstitial and moves the root aside again, but only while m_SceneIsVisible is set. Exit puts
 * the state transforms back to state 0 before leaving through the control center.
 */
using UnityEngine;
using System;
using ChartboostSDK;

public class InviteScript : LANBEVIAInterface
{
	// FIXED CONST INIT ///////////////////////////////////
	private const string WS_CONTROL_CENTER = "WS_ControlCenter";
	private const string STR_WHITESPACE_GAMEWINDOW = "a_whitespace_gamewindow";
	private const string WS_PROFILE_HANDLER = "WS_ProfileHandler";
	private const string STR_MASK = "_Mask";
	/// <summary>
	/// Offset along x that hides the menu root; InitInviteMenu undoes it with a literal -100, so
	/// the two values must match.
	/// </summary>
	private const float TRANSLATE_SECTION = 100f;
	//////////////////////////////////////////////////////

	// FLEXIBLE MEMBER INIT //////////////////////////////
	public Transform[] m_States;
	/// <summary>
	/// Index into m_States of the state now in front; starts at 0.
	/// </summary>
	private int m_iActiveState = 0;
	public Camera m_RenderCam;
	public Transform m_Root;
	private bool m_SceneIsVisible;
	public Texture m_AlphaMask;
	// UI ELEMENTS
	public TextMesh m_HeaderTitle;
	public TextMesh m_HeaderSubtitle;
	public TextMesh[] m_OverviewCategoryText;
	public AnimFading m_FadeIn_Buttons;
	public AnimFading m_FadeIn_Edges;
	public AnimFading m_FadeIn_Text;
	public AnimScaling m_ScaleIn_Buttons;
	//////////////////////////////////////////////////////

	// REFERENCES ////////////////////////////////////////
	private WS_ControlCenter m_ControlCenter;
	//////////////////////////////////////////////////////


	// Use this for initialization
	void Start () 
	{
		// Fetched here because Exit, InitInviteMenu and SwitchStates all use it without a null
		// check.
		if(m_ControlCenter == null)
		{
	   		m_ControlCenter = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent(WS_CONTROL_CENTER);
		}

		m_SceneIsVisible = false;

		// The menu starts hidden; InitInviteMenu moves it back into view.
		m_Root.Translate(TRANSLATE_SECTION,0,0);
	}

	
	// FUNCTIONS /////////////////////////////////////////
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{

	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		// handle button click
		if(strIdent == "CategoryButton")
		{
			// Any other callback parameter or button ident does nothing.
			if(strCallbackParam == "invite_email")
			{
				InvitationSender.InviteEmail();
			}
			else if(strCallbackParam == "invite_sms")
			{
				InvitationSender.InviteSMS();
			}
			else if(strCallbackParam == "invite_facebook")
			{
				InvitationSender.InviteFacebook();
			}
			else if(strCallbackParam == "invite_google")
			{
				InvitationSender.InviteGooglePlus();
			}
			else if(strCallbackParam == "invite_twitter")
			{
				InvitationSender.InviteTwitter();
			}
		}
	}

	public override void Exit(bool bRegular)
	{
		// Restores state 0 with bRotate false, so no rotation finalize runs before the game is
		// left.
		if(m_iActiveState == 1)
		{
			SwitchStates("0",false);
		}

		m_ControlCenter.LeaveGame(bRegular);
	}

	private void SetTooltip(GameObject tooltipObject, string tooltipIdent)
	{
		ToolTipScript tts = (ToolTipScript)tooltipObject.GetComponent("ToolTipScript");
		if(tts != null)
			tts.m_strIdent = tooltipIdent;
	}

	// Get current State
	public void GetSecondState(ref int iState, ref int iOldCat)
	{
		// Both outputs receive the same active state index.
		iState = m_iActiveState;
		iOldCat = m_iActiveState;
	}

	// INITIALIZE INVITE MENU /////////////////
	public void InitInviteMenu()
	{
		m_ControlCenter.GameWindowPopIn();
		m_ControlCenter.SetAlphaMask(m_AlphaMask);

		// Reverses the TRANSLATE_SECTION offset applied by Start or HideInviteMenu.
		m_Root.Translate(-100,0,0);
		m_SceneIsVisible = true;

		DisplayOverview();
	}

	// HIDE INVITE MENU //////////////////////////////////////
	public void HideInviteMenu()
	{
		// show gameads
		if(m_SceneIsVisible)
		{
			// Inside the visibility guard, so a second hide shows no ad and moves nothing.
			Chartboost.showInterstitial(CBLocation.locationFromName("AfterInvite"));

			m_Root.Translate(TRANSLATE_SECTION,0,0);
			m_SceneIsVisible = false;
		}		
	}

	// MISC FUNCTIONS ////////////////////////////////////
	private void SwitchStates(string strNewState)
	{
		SwitchStates(strNewState,true);
	}
	
	private void SwitchStates(string strNewState, bool bRotate)
	{
		// A non-numeric string throws FormatException, and an index outside m_States throws on the
		// access below.
		int iNewState = Convert.ToInt32(strNewState);
		if(iNewState == m_iActiveState)
		{
			return;
		}
		
		// Swaps the two transforms' positions. Example: active 1 and new 0 puts state 0 where
		// state 1 was, and state 1 where state 0 was.
		Vector3 oldPos = m_States[iNewState].position;
		m_States[iNewState].position = m_States[m_iActiveState].position;
		m_States[m_iActiveState].position = oldPos;

		m_iActiveState = iNewState;
		
		// Speech bubbles of both characters are cleared on every real state change.
		m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
		m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");	
		
		if(bRotate)
		{
			// Going back to state 0 finalizes the rotate-back; any other state finalizes the
			// forward rotation.
			if(m_iActiveState == 0)
			{
				m_ControlCenter.GameWindowRotateBackFinalize();
			}
			else
			{
				m_ControlCenter.GameWindowRotateFinalize();				
			}
		}
	}
	
	private void DisplayOverview()
	{
		m_HeaderTitle.text = HelperFunctions.GetLocalization().GetLocalized("BD_Invite");
		m_HeaderSubtitle.text = HelperFunctions.GetLocalization().GetLocalized("ShareLine");
		
		// m_OverviewCategoryText must hold at least five entries, or these assignments throw
		// IndexOutOfRangeException.
		m_OverviewCategoryText[0].text = HelperFunctions.GetLocalization().GetLocalized("EBT_ShareEmail");
		m_OverviewCategoryText[1].text = HelperFunctions.GetLocalization().GetLocalized("EBT_ShareSMS");
		m_OverviewCategoryText[2].text = HelperFunctions.GetLocalization().GetLocalized("EBT_ShareFacebook");
		m_OverviewCategoryText[3].text = HelperFunctions.GetLocalization().GetLocalized("EBT_ShareGoogle");
		m_OverviewCategoryText[4].text = HelperFunctions.GetLocalization().GetLocalized("EBT_ShareTwitter");
		
		m_FadeIn_Buttons.StartAnimation();
		m_FadeIn_Edges.StartAnimation();
		m_FadeIn_Text.StartAnimation();
		m_ScaleIn_Buttons.StartAnimation();
	}
}
