/*
 * Starts and ends tutorial, science-info, whitespace-tutorial and challenge-intro sequences
 * through WS_EventMgr and the SequenceScript on the SequenceRoot object, which Update looks up by
 * name until it appears. The string-based StartTutorial overloads and StartScienceInfo record a
 * start type (0 tutorial event, 1 game tutorial, 2 science info) and a sequence name, then trigger
 * Tutorial_Start. StartTutorial(int) later starts the sequence stored for that type. When a
 * tutorial interrupts a hot-seat game, the hotSeatTutorial flag lets the leave method resume the
 * hot-seat session.
 */
using UnityEngine;

public class WS_TutorialScript : MonoBehaviour 
{
	public WS_EventMgr m_EventMgr;
	private SequenceScript m_SequenceScript;
	public WSTutorialScript m_WSTutorialScript;
	public WS_ControlCenter m_ControlCenter;
	
	public EventWinChange m_TutorialStartEvent;

	public Texture[] m_LoadingTextures;

	int m_iStartType;
	string m_strTutorialEvent;
	string m_strGameIdent;
	string m_strInfo;
	
	/// <summary>
	/// Set when a tutorial or science info starts from a hot-seat game; the leave methods resume
	/// the hot-seat session once and then clear it.
	/// </summary>
	bool hotSeatTutorial = false;

	// Use this for initialization
	void Start() 
	{
		ChangeLoadingTextureToLoca();
	}
	
	void ChangeLoadingTextureToLoca()
	{
	}
	
	public SequenceScript GetSequenceScript()
	{
		return m_SequenceScript;
	}
	
	// Update is called once per frame
	void Update() 
	{
		if( !m_SequenceScript )
		{
			GameObject SequenceRoot = GameObject.Find( "SequenceRoot" );
			if( SequenceRoot )
			{
				m_SequenceScript = (SequenceScript)SequenceRoot.GetComponent( "SequenceScript" );
			}
		}
	}
	
	
	public void StartWSTutorial()
	{
		m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
		m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");
		
		m_EventMgr.StartSequence("Tutorial_WhiteSpace");
		// ResetSequence gets true here, while the typed tutorial starts pass false.
		m_SequenceScript.ResetSequence(true);
		
		m_ControlCenter.m_CharacterManager.SetCharactersOccupied();
		
		m_ControlCenter.CameraZoom(false);
	}
	
	public void StartOnlineChallengeIntro()
	{
		Debug.Log("BlockQuitMenu");
		m_ControlCenter.BlockQuitMenu(true);
		
		
		m_ControlCenter.m_CharacterManager.SetCharactersOccupied();
		m_EventMgr.StartSequence("Chars_ChallengeIntro", string.Empty, true);
		m_SequenceScript.StartChallengeIntro();
		
	}
	
	public void WSTutorialStep(bool bForward)
	{
		m_WSTutorialScript.TutorialStep(bForward);
	}
	
	
	public void StartTutorial( string strTutorialEvent )
	{
		Debug.Log("BlockQuitMenu");
		m_ControlCenter.BlockQuitMenu(true);
		m_iStartType = 0;
		m_EventMgr.TriggerEvent("Tutorial_Start", (LANBEVIAInterface)m_SequenceScript);
		// The name is stored after Tutorial_Start is triggered; StartTutorial(int) reads it back
		// through type 0.
		m_strTutorialEvent = strTutorialEvent;
	}
	
	/// <summary>
	/// Maps the recorded type to the name saved with it, so 2 starts m_strInfo, for example
	/// Science_ followed by the game's scientific background; any other value logs an error and
	/// starts nothing.
	/// </summary>
	public void StartTutorial(int iType)
	{
		switch (iType)
		{
			case 0:
				m_EventMgr.StartSequence(m_strTutorialEvent);
				m_SequenceScript.ResetSequence( false );
				break;
			case 1:
				m_EventMgr.StartSequence(m_strGameIdent);
				m_SequenceScript.ResetSequence( false );
				break;
			case 2:
				m_EventMgr.StartSequence(m_strInfo);
				m_SequenceScript.ResetSequence( false );
				break;
			default:
				Debug.LogError("starttutorial error: itype :"+iType);
				return;
		}
	}
	
	public int GetTutorialType()
	{
		return m_iStartType;
	}
	
	public void StartTutorial(string strGameIdent, GameMgr gameMgrScript, bool hotSeat)
	{
		hotSeatTutorial = hotSeat;
		Debug.Log("HotSeat: "+ hotSeat);
		
		m_ControlCenter.BlockQuitMenu(true);
		
		// The game manager is optional here and is paused only when one is given.
		if (gameMgrScript != null)
			gameMgrScript.PauseGame();
		
		m_iStartType = 1;
		m_EventMgr.TriggerEvent("Tutorial_Start", (LANBEVIAInterface)m_SequenceScript);
		m_strGameIdent = strGameIdent;
		// The ChartboostSDK interstitial is shown unless the control center is in the daily-test
		// state.
		if(m_ControlCenter.GetState() != WS_STATE.WS_DAILY_TEST) ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName("BeginTutorial"));
		
	}

	
	public void LeaveTutorial()
	{
		m_EventMgr.StopSequence();
		m_EventMgr.TriggerEvent("Tutorial_End");
		
		m_SequenceScript.Exit(true);
		
		m_ControlCenter.BlockQuitMenu(false);
	}
	
	public void LeaveIntro()
	{
		m_EventMgr.StopSequence();
		
		m_SequenceScript.Exit(true);
	}
	
	/// <summary>
	/// The hot-seat session resumes before the game does; then the sequence stops, Tutorial_End
	/// fires and the sequence script exits.
	/// </summary>
	public void LeaveTutorial( GameMgr gameMgrScript )
	{
		Debug.Log("Leave Tutorial");
		
		if ( gameMgrScript != null )
		{
			if(hotSeatTutorial) {
				Debug.Log("Resume HotSeat");
				m_ControlCenter.m_Hotseat.ResumeSession();
				hotSeatTutorial = false;
			}
			gameMgrScript.ResumeGame();
		}
		else
		{
        	Debug.Log("Leave Tutorial without GameMgr");
		}
		
		m_EventMgr.StopSequence();
		m_EventMgr.TriggerEvent("Tutorial_End");
		m_SequenceScript.Exit(true);
		
		m_ControlCenter.BlockQuitMenu(false);
	}
	
	/// <summary>
	/// This leave method neither stops the event sequence nor fires Tutorial_End; it reverses the
	/// camera zoom set in StartWSTutorial.
	/// </summary>
	public void LeaveWSTutorial()
	{
		
		m_WSTutorialScript.Exit(true);
		m_SequenceScript.Exit(true);
		
		
		m_ControlCenter.CameraZoom(true);
		m_ControlCenter.BlockQuitMenu(false);
	}
	
	/// <summary>
	/// Undoes the occupied state set in StartOnlineChallengeIntro and stops its sequence through
	/// the control center's event manager.
	/// </summary>
	public void LeaveOnlineChallengeIntro()
	{
		m_ControlCenter.m_CharacterManager.SetCharactersIdle();
		m_ControlCenter.m_EventMgr.StopSequence();
	}
	
	public void StartScienceInfo(string strGameIdent, GameMgr gameMgrScript, bool hotSeat)
	{
		Debug.Log("hotseat: "+hotSeat);
		hotSeatTutorial = hotSeat;
		Debug.Log("BlockQuitMenu");
		m_ControlCenter.BlockQuitMenu(true);
		
		// Unlike the game-tutorial overload, this dereferences gameMgrScript without a null check,
		// so a game manager must be passed.
		gameMgrScript.PauseGame();
		
		m_iStartType = 2;

		m_EventMgr.TriggerEvent("Tutorial_Start", (LANBEVIAInterface)m_SequenceScript);
		
		// The sequence name is the prefix Science_ joined to HelperFunctions.GetScientificBG for
		// the given game.
		string bgPart  = "Science_";
		bgPart += HelperFunctions.GetScientificBG(strGameIdent);
		m_strInfo = bgPart;
		
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName("BeginScientificInfo"));
	}
	
	public void LeaveScienceInfo( GameMgr gameMgrScript )
	{
		Debug.Log("Tutorial Ended here");
		
		if(hotSeatTutorial) {
			Debug.Log("Resume HotSeat");
			m_ControlCenter.m_Hotseat.ResumeSession();
			hotSeatTutorial = false;
		}
			
		gameMgrScript.ResumeGame();
		
		m_EventMgr.StopSequence();
		m_EventMgr.TriggerEvent("Tutorial_End");
		
		m_SequenceScript.Exit(true);
		
		m_ControlCenter.BlockQuitMenu(false);
	}
}
