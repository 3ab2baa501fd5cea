/*
 * Drives the end-of-game result display, which has four screens at index 0 to 3: single game,
 * brain workout, daily test and new rank. Each screen owns a root transform, a background and
 * foreground quad and two texture names. Showing a screen loads both textures, uses the background
 * as the game window mask, shifts the root by -100 on x and activates it; HideScreen undoes this
 * for the active index. A single game goes through ShowScreen, which reads the score from the game
 * manager and picks highscore, trophy and character reactions. A daily test can flag a rank
 * increase, which the Continue button turns into the new-rank screen that Update animates rank by
 * rank; Replay and Continue both end in Exit, which tears down and releases the game manager.
 */
using UnityEngine;

// ---------------------------------------------------------
// ResultScreenScript
//
// This script controls the dispay of the result screen.
// implements LANBEVIAInterface
// ---------------------------------------------------------

public class ResultScreenScript : LANBEVIAInterface {

	/// <summary>
	/// Button idents matched against strIdent in ButtonDown.
	/// </summary>
	private const 	string	CONTINUE_BUTTON			= "ContinueButton";
	private const 	string	REPLAY_BUTTON			= "ReplayButton";
	/// <summary>
	/// These strings serve both as GameObject names for GameObject.Find and as component type names
	/// for GetComponent.
	/// </summary>
	private const 	string	WS_CONTROL_CENTER		= "WS_ControlCenter";
    private const 	string	WS_PROFILE_HANDLER		= "WS_ProfileHandler";
    private const 	string	WS_GAMEWINDOW			= "WS_GameWindow";
    /// <summary>
    /// Texture property on the game window material that SetNewAlphaTex writes.
    /// </summary>
    private const 	string	MASK					= "_Mask";

	/// <summary>
	/// Screen indices into m_Root, m_ResultWindowsBG/FG and m_ResultTextureNamesBG/FG, so each of
	/// those arrays needs four entries in this order.
	/// </summary>
	private const 	int		SCREEN_BRAINGAME		= 0;
	private const 	int		SCREEN_BRAINWORKOUT		= 1;
	private const 	int		SCREEN_DAILYTEST		= 2;
	private const 	int		SCREEN_NEWRANK			= 3;

	private const 	int		MAX_SCORE				= 2500;

	/// <summary>
	/// Compared with &gt;= in CheckNewTrophy; e.g. 1600 reaches silver but not gold.
	/// </summary>
	private const 	int		TROPHY_GAMESCORE_BRONZE	= 1000;
	private const 	int		TROPHY_GAMESCORE_SILVER	= 1500;
	private const 	int		TROPHY_GAMESCORE_GOLD	= 2000;

	/// <summary>
	/// Showing a screen shifts its root by -100 on x and hiding shifts it by +100, so shows and
	/// hides must pair up to keep the root at its resting spot.
	/// </summary>
	private const   float	TRANSLATION_DISTANCE	= 100f;


	public 			Camera			m_RenderCam;

	// Trophies
	public			Texture			[]m_TrophyTextures;
	/// <summary>
	/// Trophy textures are indexed by level minus one: bronze 1 uses entry 0, silver 2 entry 1,
	/// gold 3 entry 2.
	/// </summary>
	public			Texture			m_HighscoreTexture;

	// The root(s)
	public			Transform		[]m_Root;

	// the screen
	public			Transform		[]m_ResultWindowsBG;
	/// <summary>
	/// One quad pair per screen index; the background texture is also handed to the game window as
	/// its mask.
	/// </summary>
	public			Transform		[]m_ResultWindowsFG;

	// Name of the images
	public			string			[]m_ResultTextureNamesBG;
	/// <summary>
	/// Resource names passed to HelperFunctions.LoadTextureFromResource each time the matching
	/// screen is shown.
	/// </summary>
	public			string			[]m_ResultTextureNamesFG;

	// Rank
	public			Texture			[]m_PlayerRankIcons128;

	// Active screen
	private			int				m_iActiveScreen;

	// Script objects
	WS_ControlCenter			m_ControlCenterScript;
	/// <summary>
	/// Set from outside through SetGameMgr and reset to null by Exit; CalculateScoreScreen does
	/// nothing without it.
	/// </summary>
	GameMgr						m_GameMgr;
    WS_ProfileHandler			m_ProfileHandler;
	
	// UI-Objects
	public 			Transform	m_EventIconTransform;
	public 			TextMesh	m_EventText;
	public 			Transform	m_GameIconTransform;
	public	 		Transform	m_SpecialEvent;
	public 			Transform	m_CategoryIconTransform;
	public 			TextMesh	m_CategoryText;
	public 			TextMesh	m_GameText;
	public 			TextMesh	m_RightAnswersText;
	public 			TextMesh	m_WrongAnswersText;
	public 			TextMesh	m_TimeText;
	
	public 			TextMesh	m_RightScoreText;
	public 			TextMesh	m_WrongScoreText;
	public 			TextMesh	m_TimeScoreText;
	public 			TextMesh	m_TotalScoreText;
	public 			TextMesh	m_TitleText;
	
	public 			TextMesh	m_BrainFitnessText;
	
	/// <summary>
	/// Event box animations for the highscore or trophy badge on the single game screen; Exit stops
	/// the rotation and resets its orientation.
	/// </summary>
	public			AnimRotation	m_InputBoxRotationScript;
	public			AnimScaling		m_InputBoxEventScaleIn;
	public			AnimScaling		m_InputBoxEventScaleOut;
	
	private			bool			m_EventAnimationHasBeenPlayed;
	
	// UI-animations
	public			AnimFading		m_ResultBoxRightFading;
	public			AnimFading		m_ResultBoxWrongFading;
	public			AnimFading		m_ResultBoxTimeFading;
	public			AnimFading		m_ResultBoxTotalFading;
	public			AnimScaling		m_ResultBoxRightScaleIn;
	public			AnimScaling		m_ResultBoxWrongScaleIn;
	public			AnimScaling		m_ResultBoxTimeScaleIn;
	public			AnimScaling		m_ResultBoxTotalScaleIn;
	public			AnimPosition	m_ResultBoxRightTranslation;
	public			AnimPosition	m_ResultBoxWrongTranslation;
	public			AnimPosition	m_ResultBoxTimeTranslation;
	public			AnimPosition	m_ResultBoxTotalTranslation;
	
	// ------------------------------------
	
	public			TextMesh		m_BwTitle;
	public 			TextMesh[]		m_BwGameName;
	public 			TextMesh[]		m_BwScore;
	public			GameObject[]	m_BwGameIcons;
	public			GameObject[]	m_BwHighscoreStars;
	public 			AnimScaling[]	m_BwScaleOutHighscore;
	public 			AnimScaling[]	m_BwScaleInHighscore;
	public			AnimRotation[]	m_BwHighscoreIdleRotation;
	public 			AnimFading[]	m_BwFadeOutScore;
	public 			AnimScaling[]	m_BwScaleInScore;
	public 			AnimPosition[]	m_BwTransformInGames;
	
	// ------------------------------------
	
	public			TextMesh		m_DtTitle;
	public			TextMesh		m_DtScoreTotal;
	public 			TextMesh[]		m_DtGameName;
	public 			TextMesh[]		m_DtScore;
	public			GameObject[]	m_DtGameIcons;
	public			GameObject[]	m_DtHighscoreStars;
	public 			AnimScaling		m_DtScaleInScoreTotal;
	public 			AnimPosition	m_DtTransformInGameTotal;
	public 			AnimFading		m_DtFadeInLineTotal;
	public 			AnimScaling[]	m_DtScaleOutHighscore;
	public 			AnimScaling[]	m_DtScaleInHighscore;
	public			AnimRotation[]	m_DtHighscoreIdleRotation;
	public 			AnimFading[]	m_DtFadeOutScore;
	public 			AnimScaling[]	m_DtScaleInScore;
	public 			AnimPosition[]	m_DtTransformInGames;

	// ----------------------------------------

	private			bool			m_IsNewRankAchieved;
	private			int				m_iOldRank;
	/// <summary>
	/// New-rank animation phase: 0 waits for the text fade and timer, 1 waits for the icon rotation
	/// to end, 2 means the final rank is shown.
	/// </summary>
	private			int				m_RankIconSwitchAnimationState;  //0 == idle

	public			TextMesh		m_NrTitle;
	public			TextMesh		m_NrMessage;
	public			TextMesh		m_NrRankName;
	public			TextMesh		m_NrRankNumber;
	public			GameObject		m_NrRankIcon;

	// Animations
	public 			AnimFading		m_NrFadeInIcon;
	public 			AnimFading		m_NrFadeInText;
	public 			AnimFading		m_NrFadeOutText;

	public 			AnimRotation	m_NrRotateChangeIconStart;
	public 			AnimRotation	m_NrRotateChangeIconEnd;

	public			AnimScaling		m_NrPulsateMessage;
	public 			AnimScaling		m_NrScaleInIcon;
	public 			AnimScaling		m_NrScaleInText;

	/// <summary>
	/// Seconds left before the next rank step starts; reset to 0.5 after each step.
	/// </summary>
	private			float			m_fNewRankTimer;
	/// <summary>
	/// Rank index shown right now; starts at the old rank and grows by one per step until it equals
	/// the profile rank.
	/// </summary>
	private			int				m_iCurrentDisplayedRank;

	// Button to confirm new rank
	public			ButtonScript	m_NewRankButtonOK;
	public			ButtonScript	m_RepeatButton;
	/// <summary>
	/// Set by Replay after Exit so the restart runs on the next Update, once teardown has finished.
	/// </summary>
	private			bool			m_MarkForReplay;

	/// <summary>
	/// Data record pairing a category key and game ident with a minimum count of games played.
	/// </summary>
	public class Unlock
	{
		public string m_strCat;
		public string m_strGameIdent;
		public int m_MinGamesPlayed;

		public Unlock(string cat, string ident, int minGames)
		{
			m_strCat = cat;
			m_strGameIdent = ident;
			m_MinGamesPlayed = minGames;
		}
	}

	/// <summary>
	/// Filled with twelve entries in Start.
	/// </summary>
	private Unlock[] m_UnlockArray;

	/// <summary>
	/// Starts true so the HideScreen call in Start runs its hiding path; HideScreen returns at once
	/// while this is false.
	/// </summary>
	bool m_bScreenVisible = true;
	

	/// <summary>
	/// Set true only by DisplayBrainWorkoutResults; cleared in Start, HideScreen and Exit.
	/// </summary>
	public bool m_ResultsVisible = false;

	/// <summary>
	/// Holds "SingleExercise", "Workout", "DailyTest" or empty; ButtonDown uses it to decide on an
	/// interstitial and to build its location name.
	/// </summary>
	string m_ResultTypeString = string.Empty;
	
	void Start ()
	{
		// Runs with screen index 0 before the control center is looked up, so the alpha mask reset
		// inside HideScreen is skipped here.
		HideScreen();
		
		GameObject ccSetupScript = GameObject.Find(WS_CONTROL_CENTER); 
		if (ccSetupScript!=null) {
			m_ControlCenterScript = ((WS_ControlCenter)(ccSetupScript.GetComponent(WS_CONTROL_CENTER)));
		}
		
		// get profile handler
		GameObject pFHObject = GameObject.Find(WS_PROFILE_HANDLER);
		m_ProfileHandler = null;
		if (pFHObject!=null) {
	        m_ProfileHandler = ((WS_ProfileHandler)(pFHObject.GetComponent(WS_PROFILE_HANDLER)));
	    } else {
			Debug.Log("ResultScreen found no Profile Handler");
		}


		// deactivate root so all our screens do not appear
		for (int i = 0; i < m_Root.Length; ++i)
		{
			// Every non-null root is deactivated, including screens that HideScreen did not touch.
			if (m_Root[i] != null)
			{
				HelperFunctions.ActivateRecursively(m_Root[i], false);
			}
		}

		m_TitleText.text = HelperFunctions.GetLocalization().GetLocalized("hs_game_results", string.Empty);


		// Twelve game unlocks with rising game-count thresholds from 1 to 33, cycling through
		// logic, memory, calculations and vision.
		m_UnlockArray = new Unlock[12];
		Unlock unlock = new Unlock("cat_logic" , "05_logic_rune_riddle", 1);
		m_UnlockArray[0] = unlock;
		unlock = new Unlock("cat_memory", "06_mem_smallest_tallest", 3);
		m_UnlockArray[1] = unlock;
		unlock = new Unlock("cat_calculations", "05_calc_empty_equations", 5);
		m_UnlockArray[2] = unlock;
		unlock = new Unlock("cat_vision", "01_vis_car_race", 7);
		m_UnlockArray[3] = unlock;
		unlock = new Unlock("cat_logic", "06_logic_magic_dice", 10);
		m_UnlockArray[4] = unlock;
		unlock = new Unlock("cat_memory", "04_mem_catch_me_if_you_can", 13);
		m_UnlockArray[5] = unlock;
		unlock = new Unlock("cat_calculations", "02_calc_nearest_neighbour", 16);
		m_UnlockArray[6] = unlock;
		unlock = new Unlock("cat_vision", "03_vis_gents_club", 19);
		m_UnlockArray[7] = unlock;
		unlock = new Unlock("cat_logic", "02_logic_form_counting", 21);
		m_UnlockArray[8] = unlock;
		unlock = new Unlock("cat_memory", "01_mem_unit_tracker", 25);
		m_UnlockArray[9] = unlock;
		unlock = new Unlock("cat_calculations", "04_calc_sc_progression", 29);
		m_UnlockArray[10] = unlock;
		unlock = new Unlock("cat_vision", "06_vis_gordian_knot", 33);
		m_UnlockArray[11] = unlock;

		m_ResultsVisible = false;

	}
	
	void Update ()
	{
		// Replay restart is deferred to here so it runs one frame after Exit.
		if (m_MarkForReplay)
		{
			GameSetupDisplay.Instance().RestartGame();
			m_MarkForReplay = false;
		}


		// Looks the control center up again each frame until found, in case it did not exist when
		// Start ran.
		if (m_ControlCenterScript==null)
		{
			GameObject ccSetupScript = GameObject.Find(WS_CONTROL_CENTER); 
			if (ccSetupScript != null)
			{
				m_ControlCenterScript = ((WS_ControlCenter)(ccSetupScript.GetComponent(WS_CONTROL_CENTER)));
			}
		}

		// New-rank loop, e.g. old rank 2 and profile rank 4: after the 0.5 s delay the icon
		// rotates out, rank 3 is shown, phase returns to 0; after another delay rank 4 is shown
		// and phase 2 ends the loop.
		if (m_iActiveScreen == SCREEN_NEWRANK)
		{
			// Phase 0 counts down only once the text fade-in is over.
			if(!m_NrFadeInText.IsAnimating() && m_RankIconSwitchAnimationState == 0)
			{
				// small delay between screen appearance and new rank animation. looks a little better with it.
				m_fNewRankTimer -= Time.deltaTime;
				if(m_fNewRankTimer<=0f)
				{
					// start animation
					m_NrRotateChangeIconStart.StartAnimation();
			
					// play start sound
					SoundManager.Play("bg_sfx_17_ui_newhighscore");
			
					// prepare animation
					m_NrFadeOutText.StartAnimation();
			
					// change state
					m_RankIconSwitchAnimationState = 1;
					// Phase 1 begins; the timer is reset for the next pass through phase 0.
					m_fNewRankTimer = 0.5f;
				}
			}
			
			
			// Runs once the outgoing rotation is done: swap to the next rank, then fade and rotate
			// back in.
			if(!m_NrRotateChangeIconStart.IsAnimating() && m_RankIconSwitchAnimationState == 1)
			{ 
				// now change icon and rank name
				m_iCurrentDisplayedRank = m_iCurrentDisplayedRank+1;
				
				SwitchRankIconAndText();
				
				// ok go our final animation: Fade in & rotate to resting position
				m_NrFadeInText.StartAnimation();
				m_NrRotateChangeIconEnd.StartAnimation();
				
				// let the button decide what to do
				if(m_iCurrentDisplayedRank == m_ProfileHandler.GetRank())
				{
					// Phase 2 matches neither branch, so the loop stops and the OK button becomes
					// usable.
					m_RankIconSwitchAnimationState = 2;
					m_NewRankButtonOK.SetBlockTex(false);
				}
				else
				{
					m_RankIconSwitchAnimationState = 0;
				}
				
				m_fNewRankTimer = 0.5f;
			}
		}


	
	}
	
	/// <summary>
	/// Returns 0 whatever the profile holds.
	/// </summary>
	public int NeededGamesToUnlockNext()
	{

		return 0;
	}
	
	/// <summary>
	/// Fills the single game screen from the game manager's score and picks the badge and character
	/// reaction. It requires the control center and profile handler found in Start or Update.
	/// </summary>
	void CalculateScoreScreen ()
	{
		if(m_GameMgr==null)
		{
			Debug.Log("CalculateScoreScreen error: GameMgr!");
			return;
		}

		// reset message
		m_ControlCenterScript.m_CharacterManager.CleanUpBubbles("Prof");

		bg_ScoreData	sScore;

		sScore = new bg_ScoreData();
		// RetrieveScore fills the fresh score struct by reference.
		m_GameMgr.RetrieveScore(ref sScore);
				
		// get profile handler
		GameObject pFHObject = GameObject.Find(WS_PROFILE_HANDLER);
		WS_ProfileHandler pFHScript = null;
		if (pFHObject!=null) {
	        	pFHScript = ((WS_ProfileHandler)(pFHObject.GetComponent(WS_PROFILE_HANDLER)));
	    }
			    
	    // Unity's bool conversion of a component checks that the object exists.
	    if (pFHScript)
	    {
	    	// Highscore?
			ScoreData[] topScores = pFHScript.GetTopScores(m_GameMgr.m_strGameIdent);
			// New highscore means the total equals the best stored score, is positive and differs
			// from the second score, so tying a prior best does not count; e.g. top scores 1800
			// and 1800 with a total of 1800 show no badge. The first two entries of the list are
			// read.
			if((sScore.iTotalScore == topScores[0].score) && (sScore.iTotalScore > 0) && (sScore.iTotalScore != topScores[1].score))
			{
				// highscore tooltip
				ToolTipScript tooltipScript = (ToolTipScript) m_SpecialEvent.GetComponent("ToolTipScript");
				m_EventIconTransform.renderer.enabled = true;
				m_EventIconTransform.renderer.material.mainTexture = m_HighscoreTexture;
				m_EventText.renderer.enabled = true;
				m_EventText.text = HelperFunctions.GetLocalization().GetLocalized("result_new_highscore",string.Empty);
				tooltipScript.m_strIdent = "result_screen_new_highscore_icon_tooltip";
				
				// just in case we hitted a new score treshhold
				int newLevel = CheckNewTrophy(sScore.iTotalScore, m_GameMgr.m_strGameIdent);
				if(newLevel>0)
				{
					m_EventIconTransform.renderer.material.mainTexture = m_TrophyTextures[newLevel-1];
					m_EventText.text = HelperFunctions.GetLocalization().GetLocalized("result_new_trophy", string.Empty);
					m_ProfileHandler.setAchievedGameTrophy(m_GameMgr.m_strGameIdent, newLevel);
					tooltipScript.m_strIdent = "result_screen_new_trophy_icon_tooltip";
				}
				
				// star it!
				m_InputBoxRotationScript.StartAnimation();
				m_InputBoxEventScaleIn.StartAnimation();
				
				// -----------
			}
			else
			{
				m_EventIconTransform.renderer.enabled = false;
				m_EventText.renderer.enabled = false;
				
				ToolTipScript tooltipScript = (ToolTipScript) m_SpecialEvent.GetComponent("ToolTipScript");
				tooltipScript.m_strIdent = string.Empty;
			}
			
			// special event: first time play gamemode!
			ScoreData[] dataSet = pFHScript.GetScores(m_GameMgr.m_strGameIdent);
			if((dataSet.Length == 1) && (sScore.iTotalScore > 0))
			{
				// first time
				m_ControlCenterScript.TriggerEvent("Chars_ResultFirst");
			}
			else if(sScore.iTotalScore > 0)
			{
				// triggering happy replies for brain trainer if user scored highest score
				int iStep = 0;

				// Outside hotseat the step compares the run with the best stored score; hotseat
				// maps raw points instead.
				if(m_ControlCenterScript.GetState() != WS_STATE.WS_HOTSEAT)
				{
					// highscore check
					iStep = CalculateResultEventStep(topScores[0].score, sScore.iTotalScore);
				}
				else
				{
					// hotseat has no highscore, so depending on score
					iStep = sScore.iTotalScore/500;
					if(iStep>3)
						iStep=3;
				}

				// Only CalculateResultEventStep returns -1, when the best stored score is 0.
				if(iStep<0)
				{
					m_ControlCenterScript.TriggerEvent("Chars_ResultFirst");
				}
				else
				{
					// Picks one reply of the Chars_Result sequence by jumping to step iStep
					// between start and stop.
					m_ControlCenterScript.m_EventMgr.StartSequence("Chars_Result");
					m_ControlCenterScript.m_EventMgr.JumpToStep(iStep);
					m_ControlCenterScript.m_EventMgr.StopSequence();
				}
			}
	    }
		
		// Maingame info
		m_GameText.text = HelperFunctions.GetLocalization().GetLocalized("title", m_GameMgr.m_strGameIdent);
		m_CategoryText.text = HelperFunctions.GetLocalization().GetLocalized(m_GameMgr.m_strGameCategory, string.Empty);
		m_GameIconTransform.renderer.material.mainTexture = m_GameMgr.m_GameIcon;
		m_CategoryIconTransform.renderer.material.mainTexture = m_GameMgr.m_CategoryIconDisplay.renderer.material.mainTexture;
		m_CategoryIconTransform.renderer.material.mainTexture = m_GameMgr.m_CatIconColor;
				
		// Scores
		int	minutes = (int) (sScore.fTimeUsed/60);
		int	seconds = (int) (sScore.fTimeUsed) % 60;
				
		string timeUsed = minutes.ToString("00:");
		timeUsed +=(seconds.ToString("00"));
		
		m_TimeText.text =  timeUsed;
		m_TimeScoreText.text = System.Convert.ToString(sScore.iTimeBonus);
		
		m_RightAnswersText.text = System.Convert.ToString(sScore.iCorrectTasks);
		m_RightScoreText.text = System.Convert.ToString(sScore.iCorrectTaskPoints);
		
		m_WrongAnswersText.text = System.Convert.ToString(sScore.iFailedTasks);
		m_WrongScoreText.text = System.Convert.ToString(sScore.iFailedTaskPenalty);
		
		m_TotalScoreText.text = System.Convert.ToString(sScore.iTotalScore);
		
		// increase exercises played count, for goal tracking
		if(m_ControlCenterScript.GetState() == WS_STATE.WS_SINGLE_GAME || m_ControlCenterScript.GetState() == WS_STATE.WS_BRAIN_WORKOUT)
		{
			m_ProfileHandler.IncExercisesPlayed();
		}
		Debug.Log("ResScreen: " + m_ControlCenterScript.GetState());
		// Replay is enabled only for single games and blocked in other states.
		if(m_ControlCenterScript.GetState() == WS_STATE.WS_SINGLE_GAME)
		{
			m_RepeatButton.SetBlockTex(false);
		}
		else
		{
			m_RepeatButton.SetBlockTex(true);
		}

		// Lets ButtonDown build the interstitial location "AfterResultSingleExercise".
		m_ResultTypeString = "SingleExercise";
	}
	
	/// <summary>
	/// Maps the score against the best stored score to a reaction step: -1 if the best is 0, 0
	/// under 250, 3 above the best, 2 from 71 % up, 1 from 41 % to 70 %, 0 at 40 % or less. E.g.
	/// best 2000: 1500 is at least 1420, so 2; 1000 lies between 820 and 1400, so 1.
	/// </summary>
	private int CalculateResultEventStep(float fHighestScore, float fCurrentScore)
	{
		// calculate % for event

		// we never played this game, so result should be played simply as "you are ok, not the best"
		if(fHighestScore == 0f) // dont trigger if first time game
			return -1;

		// under 10%
		if(fCurrentScore < 250f)
			return 0;
		
		// above 100% (highscore)
		if(fCurrentScore > fHighestScore)
			return 3;
		
		// ok .. not even in highscore, but also not too bad
		if(fCurrentScore <= fHighestScore && fCurrentScore >= (float)fHighestScore/100f*71f)
			return 2;
		
		// mediocre -> perhaps we can do better^^
		if(fCurrentScore <= (float)fHighestScore/100f*70f && fCurrentScore >= (float)fHighestScore/100f*41f)
			return 1;
		
		// low -> best to encourage player
		if(fCurrentScore <= (float)fHighestScore/100f*40f)
			return 0;
	
		

		return 0;
	}
	
	/// <summary>
	/// Same highscore rule as in CalculateScoreScreen, using the profile handler found in Start.
	/// </summary>
	private bool IsNewHighscore(int scoreToCheck, string gameIdent)
	{
		ScoreData[] topScores = m_ProfileHandler.GetTopScores(gameIdent);

		if((scoreToCheck == topScores[0].score) && (scoreToCheck > 0) && (scoreToCheck != topScores[1].score))
		{
			return true;
		}
		return false;
	}

	private const int TROPHY_GOLD = 3;
	private const int TROPHY_SILVER = 2;
	private const int TROPHY_BRONZE = 1;

	/// <summary>
	/// Checks from gold down and returns a level only if it beats the stored trophy. E.g. 1700 with
	/// nothing stored gives 2, 2100 with bronze stored gives 3, 2100 with gold stored gives 0.
	/// </summary>
	private int CheckNewTrophy(int scoreToCheck, string gameIdent)
	{
		if(scoreToCheck >= TROPHY_GAMESCORE_GOLD && m_ProfileHandler.getAchievedGameTrophy(gameIdent) < (TROPHY_GOLD))
		{
			return (TROPHY_GOLD);
		}
		if(scoreToCheck >= TROPHY_GAMESCORE_SILVER && m_ProfileHandler.getAchievedGameTrophy(gameIdent) < (TROPHY_SILVER))
		{
			return (TROPHY_SILVER);
		}
		if(scoreToCheck >= TROPHY_GAMESCORE_BRONZE && m_ProfileHandler.getAchievedGameTrophy(gameIdent) < (TROPHY_BRONZE))
		{
			return (TROPHY_BRONZE);
		}

		return 0;
	}
	
	// Normal Exit
	public override void Exit(bool bRegular)
	{
		// Clears the result type and any pending rank screen so a later Continue takes the plain
		// exit path.
		m_ResultTypeString = string.Empty;
		
		m_IsNewRankAchieved = false;
		m_ResultsVisible = false;

		HideScreen();

		m_InputBoxRotationScript.StopAnimation();
		// Copies the grandparent's rotation onto the event box, then turns it 180 degrees about Y
		// to its start orientation.
		m_EventText.transform.parent.rotation = m_EventText.transform.parent.transform.parent.transform.rotation;
		m_EventText.transform.parent.transform.Rotate(0.0f, 180.0f, 0.0f);

		// With a game manager its game logic handles the exit; otherwise the control center leaves
		// the game directly.
		if(m_GameMgr!=null)
		{
			Debug.Log("ResultScreen: GameLogic.Exit");
			m_GameMgr.m_GameLogic.Exit(bRegular);
		}
		else
		{
			Debug.Log("ResultScreen: LeaveGame");
			m_ControlCenterScript.LeaveGame(bRegular);
		}

		SetGameMgr(null);
		m_ControlCenterScript.m_GameSetup.SetGameMgr(null);
		// Runs after HideScreen has cleared the active screen's material textures and both game
		// manager references are dropped.
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Continue first shows the new-rank screen when one is pending; DisplayNewRankScreen clears
	/// that flag, so the next Continue exits.
	/// </summary>
	public override void ButtonDown(string strIdent, string strParam)
	{
	if (strIdent == CONTINUE_BUTTON)
		{
			m_ControlCenterScript.m_CharacterManager.CleanUpBubbles("Prof");
			if(m_IsNewRankAchieved)
			{
				// show new rank screen!!!!!
				DisplayNewRankScreen();
			}
			else
			{

				// show chartboost interstitial after results
				if(m_ControlCenterScript.GetState() == WS_STATE.WS_SINGLE_GAME
				   || m_ResultTypeString.Equals("Workout")
				   || m_ResultTypeString.Equals("DailyTest"))
				{
					// Interstitial location is "AfterResult" plus the result type, e.g.
					// "AfterResultWorkout".
					ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName("AfterResult" + m_ResultTypeString));
				}

				// regular exit
				Exit(true);
			}
		}
		else if (strIdent == REPLAY_BUTTON)
		{
			m_ControlCenterScript.m_CharacterManager.CleanUpBubbles("Prof");
			Exit(true);
			// Set after Exit so Update restarts the game on the next frame.
			m_MarkForReplay = true;
		}
	}
	public override void ButtonRelease(string strIdent, string strParam)
	{
	}
	
	// add game logic instance after initialisation
	public void SetGameMgr(GameMgr gameMgrScript){
		// Exit passes null here; CalculateScoreScreen stops early while this is null.
		m_GameMgr = gameMgrScript;
	}
	

	/// <summary>
	/// Ignores a null texture and skips quietly when no game window object exists.
	/// </summary>
	private void SetNewAlphaTex(Texture t)
	{
		if(t==null)
			return;

		// sets new mask only if the game window is found
		GameObject ccSetupScript = GameObject.Find(WS_GAMEWINDOW);
		if(ccSetupScript!=null)
		{
			ccSetupScript.renderer.material.SetTexture(MASK, t);
		}
	}
	
	/// <summary>
	/// Does nothing when already hidden; otherwise hides only the screen at m_iActiveScreen. Also
	/// shortens the four result box translations to 0.001 seconds.
	/// </summary>
	public void HideScreen()
	{
		Debug.Log("hide Screen"+m_iActiveScreen);
		if(!m_bScreenVisible)
			return;

		m_ResultsVisible = false;
		
		m_bScreenVisible = false;
		
		// Animation speeded up!
		m_ResultBoxRightTranslation.m_fDuration = 0.001f;
		m_ResultBoxWrongTranslation.m_fDuration = 0.001f;
		m_ResultBoxTimeTranslation.m_fDuration = 0.001f;
		m_ResultBoxTotalTranslation.m_fDuration = 0.001f;

		// hide it tex
		m_ResultWindowsBG[m_iActiveScreen].renderer.material.mainTexture = null;
		m_ResultWindowsFG[m_iActiveScreen].renderer.material.mainTexture = null;
		m_Root[m_iActiveScreen].Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
		HelperFunctions.ActivateRecursively(m_Root[m_iActiveScreen], false);

		 // tell the MatteMode
		if(m_ControlCenterScript != null)
			m_ControlCenterScript.SetEmptyAlphaMask();
	}
	
	/// <summary>
	/// Always shows the single game screen, fills it through CalculateScoreScreen, then starts the
	/// fade, scale and move animations of the four result boxes.
	/// </summary>
	public void ShowScreen()
	{
		Debug.Log("show screen"+m_iActiveScreen);
		m_bScreenVisible = true;

		m_iActiveScreen = SCREEN_BRAINGAME;
		
		Texture	tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesBG[m_iActiveScreen]);
		m_ResultWindowsBG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		SetNewAlphaTex(tmpTexture);

		tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesFG[m_iActiveScreen]);
		m_ResultWindowsFG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
				
		m_Root[m_iActiveScreen].Translate(-TRANSLATION_DISTANCE, 0.0f, 0.0f);
		HelperFunctions.ActivateRecursively(m_Root[m_iActiveScreen], true);
		CalculateScoreScreen();
		
		// animation
		m_ResultBoxRightFading.StartAnimation();
		m_ResultBoxWrongFading.StartAnimation();
		m_ResultBoxTimeFading.StartAnimation();
		m_ResultBoxTotalFading.StartAnimation();
		
		m_ResultBoxRightScaleIn.StartAnimation();
		m_ResultBoxWrongScaleIn.StartAnimation();
		m_ResultBoxTimeScaleIn.StartAnimation();
		m_ResultBoxTotalScaleIn.StartAnimation();
		
		m_ResultBoxRightTranslation.StartAnimation();
		m_ResultBoxWrongTranslation.StartAnimation();
		m_ResultBoxTimeTranslation.StartAnimation();
		m_ResultBoxTotalTranslation.StartAnimation();
	}

	// ------------------------------------

	public void DisplayBrainWorkoutResults(GamesChainResults results)
	{
		// Shows the workout screen for exactly four games, so the result arrays and the m_Bw
		// arrays need at least four entries each. Each game gets name, score, icon, a description
		// tooltip and, for a new highscore, a star or trophy badge.
		m_ResultTypeString = "Workout";

		m_ResultsVisible = true;
		
		
		m_bScreenVisible = true;
		
		m_iActiveScreen = SCREEN_BRAINWORKOUT;
		
		Texture tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesBG[m_iActiveScreen]);
		m_ResultWindowsBG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		SetNewAlphaTex(tmpTexture);

		tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesFG[m_iActiveScreen]);
		m_ResultWindowsFG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
				
		m_Root[m_iActiveScreen].Translate(-TRANSLATION_DISTANCE, 0.0f, 0.0f);
		HelperFunctions.ActivateRecursively(m_Root[m_iActiveScreen], true);

		m_ControlCenterScript.TriggerEvent("Chars_ResultWorkout");
		
		m_BwTitle.text = HelperFunctions.GetLocalization().GetLocalized("hs_final_results", string.Empty);
		
		for(int i = 0; i < 4; ++i)
		{
			// set information
			m_BwGameName[i].text = HelperFunctions.GetLocalization().GetLocalized("title", results.m_GameIdent[i]);
			m_BwScore[i].text = (results.m_GameScores[i]).ToString();
			m_BwGameIcons[i].renderer.material.mainTexture = results.m_GameIcons[i];

			// show game description via tooltip			
			ToolTipScript tooltipScript = (ToolTipScript) m_BwGameIcons[i].GetComponent("ToolTipScript");
			tooltipScript.m_strIdent = "desc_" + results.m_GameIdent[i];

			
			// highscore
			ToolTipScript tooltipScriptHighscoreStar = (ToolTipScript) m_BwHighscoreStars[i].GetComponent("ToolTipScript");
			// Badge tooltip is turned off first and turned back on only for a new highscore.
			tooltipScriptHighscoreStar.SetActive(false);
			if(IsNewHighscore(results.m_GameScores[i], results.m_GameIdent[i]))
			{
				
				m_BwHighscoreStars[i].renderer.enabled = true;
				m_BwHighscoreStars[i].renderer.material.mainTexture = m_HighscoreTexture;

	
				tooltipScriptHighscoreStar.SetActive(true);
				tooltipScriptHighscoreStar.m_strIdent = "result_screen_new_highscore_icon_tooltip";
				
				// A stored trophy above the level recorded before the chain swaps the star for
				// that trophy; e.g. silver 2 uses texture entry 1.
				int newScoreLevel = m_ProfileHandler.getAchievedGameTrophy(results.m_GameIdent[i]);
				if(newScoreLevel > results.m_oldTrophyStatus[i])
				{
					m_BwHighscoreStars[i].renderer.material.mainTexture = m_TrophyTextures[newScoreLevel-1];
					tooltipScriptHighscoreStar.m_strIdent = "result_screen_new_trophy_icon_tooltip";
				}
			}
			else
			{
				m_BwHighscoreStars[i].renderer.enabled = false;
			}


			// start animation
			SoundManager.Play("bg_sfx_16_ui_popout");
			m_BwTransformInGames[i].StartAnimation();
			m_BwScaleInScore[i].StartAnimation();
		}
	}

	public void DisplayDailyTestResults(GamesChainResults results, int oldPlayerRank)
	{
		// Same per-game layout as the workout screen, plus a total, profile updates and a rank
		// check.
		m_ResultTypeString = "DailyTest";

		m_bScreenVisible = true;
		
		m_iActiveScreen = SCREEN_DAILYTEST;
		
		Texture tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesBG[m_iActiveScreen]);
		m_ResultWindowsBG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		SetNewAlphaTex(tmpTexture);
		
		tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesFG[m_iActiveScreen]);
		m_ResultWindowsFG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		
		m_Root[m_iActiveScreen].Translate(-TRANSLATION_DISTANCE, 0.0f, 0.0f);
		HelperFunctions.ActivateRecursively(m_Root[m_iActiveScreen], true);

		
		m_BrainFitnessText.text = HelperFunctions.GetLocalization().GetLocalized("pss_brain_develop", string.Empty);
		
		m_DtTitle.text = HelperFunctions.GetLocalization().GetLocalized("hs_final_results", string.Empty);
		
		for(int i = 0; i < 4; ++i)
		{
			// set information
			m_DtGameName[i].text = HelperFunctions.GetLocalization().GetLocalized("title", results.m_GameIdent[i]);
			m_DtScore[i].text = results.m_GameScores[i].ToString();
			m_DtGameIcons[i].renderer.material.mainTexture = results.m_GameIcons[i];

			// show game description via tooltip			
			ToolTipScript tooltipScript = (ToolTipScript) m_DtGameIcons[i].GetComponent("ToolTipScript");
			tooltipScript.m_strIdent = "desc_" + results.m_GameIdent[i];
			
			
			// highscore
			ToolTipScript tooltipScriptHighscoreStar = (ToolTipScript) m_DtHighscoreStars[i].GetComponent("ToolTipScript");
			tooltipScriptHighscoreStar.SetActive(false);
			if(IsNewHighscore(results.m_GameScores[i], results.m_GameIdent[i]))
			{
				
				m_DtHighscoreStars[i].renderer.enabled = true;
				m_DtHighscoreStars[i].renderer.material.mainTexture = m_HighscoreTexture;


				tooltipScriptHighscoreStar.SetActive(true);
				tooltipScriptHighscoreStar.m_strIdent = "result_screen_new_highscore_icon_tooltip";
				
				int newScoreLevel = m_ProfileHandler.getAchievedGameTrophy(results.m_GameIdent[i]);
				if(newScoreLevel > results.m_oldTrophyStatus[i])
				{
					m_DtHighscoreStars[i].renderer.material.mainTexture = m_TrophyTextures[newScoreLevel-1];
					tooltipScriptHighscoreStar.m_strIdent = "result_screen_new_trophy_icon_tooltip";
				}
			}
			else
			{
				m_DtHighscoreStars[i].renderer.enabled = false;
			}


			// start animation
			m_DtTransformInGames[i].StartAnimation();
			m_DtScaleInScore[i].StartAnimation();
		}
		
		// calc total
		m_DtScoreTotal.text = ((results.m_GameScores[0] + results.m_GameScores[1] + results.m_GameScores[2] + results.m_GameScores[3]).ToString());
		m_DtScaleInScoreTotal.StartAnimation();
		m_DtTransformInGameTotal.StartAnimation();
		m_DtFadeInLineTotal.StartAnimation();
		// Marks the daily test as played and stores the average score the daily test reports.
		m_ProfileHandler.SetDailyPlayed();
		m_ProfileHandler.SetDaily(m_ControlCenterScript.m_DailyTest.GetAvgScore());


		// check if any new rank has been achieved
		m_iOldRank = oldPlayerRank;
		// Only sets the flag; ButtonDown shows the rank screen on the next Continue.
		if(oldPlayerRank < m_ProfileHandler.GetRank())
		{
			m_IsNewRankAchieved = true;
		}

		m_ControlCenterScript.m_StatisticsManager.GetStatisticsScript().SetStatisticScores("DAILY");
	}
	
	public void DisplayNewRankScreen()
	{
		// Replaces the daily test screen with the new-rank screen: the daily root is shifted back
		// and deactivated, its textures cleared, and the rank display starts at the old rank for
		// Update to advance.
		m_bScreenVisible = true;

		// OK stays blocked until Update reaches the profile rank.
		m_NewRankButtonOK.SetBlockTex(true);
		
		// prepare sound 
		SoundManager.Play("bg_sfx_17_ui_newhighscore");

		m_RankIconSwitchAnimationState = 0;
		
		m_iActiveScreen = SCREEN_NEWRANK;

		m_ResultWindowsBG[SCREEN_DAILYTEST].renderer.material.mainTexture = null;
		m_ResultWindowsFG[SCREEN_DAILYTEST].renderer.material.mainTexture = null;
		
		Texture	tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesBG[m_iActiveScreen]);
		m_ResultWindowsBG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		SetNewAlphaTex(tmpTexture);
		tmpTexture = HelperFunctions.LoadTextureFromResource(m_ResultTextureNamesFG[m_iActiveScreen]);
		m_ResultWindowsFG[m_iActiveScreen].renderer.material.mainTexture = tmpTexture;
		
		m_Root[m_iActiveScreen].Translate(-TRANSLATION_DISTANCE, 0.0f, 0.0f);
		m_Root[SCREEN_DAILYTEST].Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
		HelperFunctions.ActivateRecursively(m_Root[m_iActiveScreen], true);
		// dailytest screen deactivated
		HelperFunctions.ActivateRecursively(m_Root[SCREEN_DAILYTEST], false);
		
		
		m_NrTitle.text = HelperFunctions.GetLocalization().GetLocalized("brain_rank_increased_header_text", string.Empty);
		m_NrMessage.text = HelperFunctions.GetLocalization().GetLocalized("brain_rank_increased_rank_achieved_text", string.Empty);		
		m_NrRankName.text = m_ProfileHandler.m_strPlayerRankNames[m_iOldRank];
		// Shown number is index plus one; e.g. rank index 2 prints 3.
		m_NrRankNumber.text = HelperFunctions.GetLocalization().GetLocalized("brain_rank_increased_rank_text",string.Empty) + " " + (m_iOldRank+1).ToString();
		m_NrRankIcon.renderer.material.mainTexture = m_PlayerRankIcons128[m_iOldRank];

		m_iCurrentDisplayedRank = m_iOldRank;  // this one gets changed in update();



		m_NrFadeInIcon.StartAnimation();
		m_NrFadeInText.StartAnimation();		
		m_NrPulsateMessage.StartAnimation();
		m_NrScaleInIcon.StartAnimation();
		m_NrScaleInText.StartAnimation();
		

		// Cleared so the next Continue press exits instead of reopening this screen.
		m_IsNewRankAchieved = false;
		m_fNewRankTimer = 0.5f;
	}
	
	private void SwitchRankIconAndText()
	{
		// Rank name and icon arrays are indexed by m_iCurrentDisplayedRank, so they need an entry
		// up to the profile rank.
		m_NrRankName.text = m_ProfileHandler.m_strPlayerRankNames[m_iCurrentDisplayedRank];
		m_NrRankNumber.text = HelperFunctions.GetLocalization().GetLocalized("brain_rank_increased_rank_text",string.Empty) + " " + (m_iCurrentDisplayedRank+1).ToString();
		m_NrRankIcon.renderer.material.mainTexture = m_PlayerRankIcons128[m_iCurrentDisplayedRank];
	}
}
