using UnityEngine;

// Used in "TrophyRoom".
/// <summary>
/// Implements TrophyRoom. Handles the game content itself.
/// </summary>
public class TrophyRoomScript : LANBEVIAInterface {
	
	private const string WS_CONTROL_CENTER = "WS_ControlCenter";
	private const string STR_WHITESPACE_GAMEWINDOW = "a_whitespace_gamewindow";
	private const string WS_PROFILE_HANDLER = "WS_ProfileHandler";
	private const string STR_MASK = "_Mask";
	// Defines the modes there are in the trophy room.
	private const int MODE_LOGIC = 0;
	private const int MODE_MEMORY = 1;
	private const int MODE_CALCULATION = 2;
	private const int MODE_VISION = 3;
	private const int MODE_DAILYTEST = 4;
	private const int MODE_SOCIAL = 5;
	private const int MODE_CASUAL = 6;
	private const int MODE_ACHIEVEMENTS = 7;
	
	public const string SOCIAL_BUDDY_CNT = "socialBuddyCnt";
	public const string SOCIAL_PARTICIPATED_ONLINE_CHALLENGES = "socialParticipatedOnlineChallenges";
	public const string SOCIAL_WON_ONLINE_SESSIONS = "socialWonOnlineSessions";
	public const string SOCIAL_WON_HOTSEAT_GAMES = "socialWonHotseatGames";
	public const string SOCIAL_RECEIVED_PIC_MSG = "socialReceivedPicMsg";
	public const string SOCIAL_WON_DUELS = "socialWonDuels";
	public const string ACHIEVEMENT_AWARENESS_QUESTIONS = "achievementAwarenessQuestions";
	public const string ACHIEVEMENT_FITNESS_RANK = "achievementFitnessRank";
	public const string ACHIEVEMENT_EXERCISES = "achievementExercises";
	public const string ACHIEVEMENT_DAILY_TESTS = "achievementDailyTests";
	public const string ACHIEVEMENT_DAILY_TESTS_STEADILY = "achievementDailyTestsSteadily";
	public const string ACHIEVEMENT_TROPHIES_UNLOCKED = "achievementTrophiesUnlocked";
	public const string STR_IDENT_SUDOKU = "01_casual_sudoku";
	public const string STR_IDENT_BRAINSTORM = "02_casual_brainstorm";

	private const string STR_TROPHY_ROOM_HEADER = "trophy_room_header";
	private const string STR_TROPHY_ROOM_TROPHIES_WON = "trophy_room_trophies_won";
	private const string STR_TROPHY_ROOM_TROPHIES = "trophy_room_trophies";
	private const string STR_TROPHY_ROOM_SOCIAL = "trophy_room_social_header";
	private const string STR_TROPHY_ROOM_ACHIEVEMENTS = "trophy_room_achievements_header";
	private const string STR_CAT_CASUAL = "cat_casual";
	
	private const float TRANSLATE_SECTION = 100.0f;
	
	private int m_iCurrentCategory;
	private GameSetupDisplay m_GameSetupDisplay;

	public Transform[] m_States;	// Both game states are in an array.
	private int m_iActiveState;	// Stores the active state.
	public Camera m_RenderCam;	// Reference to the SessionRenderCam.
	public Transform m_Root;	// Reference to the trophy Root.

	private bool m_SceneIsVisible;	//when this trophy room is in view
	// alpha masks for the corner pieces
	public Texture m_AlphaMask;
	// Textmesh references for the header and the main button texts.
	public TextMesh m_HeaderTitle;
	public TextMesh m_HeaderTrophyCount;
	public TextMesh[] m_OverviewCategoryText;
	public TextMesh[] m_OverviewTrophyCategoryCount;
	// Main screen animations for the buttons, edges, main button anim, trophy text and count.
	public AnimFading m_OverviewFadeIn_Buttons;
	public AnimFading m_OverviewFadeIn_Edges;
	public AnimFading m_OverviewFadeIn_Text;
	public AnimFading m_OverviewFadeIn_TrophyCount;
	public AnimScaling m_OverviewScale_Popup_110;
	public AnimScaling m_OverviewScaleIn_Buttons;
	
	public Texture m_TrophyCategorySlotTexture;
	public Texture[] m_TrophyCategoryIconTextures;
	public Texture m_TrophyCategoryGoldTexture;
	public Texture m_TrophyCategorySilverTexture;
	public Texture m_TrophyCategoryBronzeTexture;
	public Texture m_TrophyCategoryOpenTexture;

	public GameObject[] m_TrophyCategorySlots;
	public GameObject[] m_TrophyCategoryIcons;
	public GameObject[] m_TrophyCategoryGoldTrophies;
	public GameObject[] m_TrophyCategorySilverTrophies;
	public GameObject[] m_TrophyCategoryBronzeTrophies;

	public AnimPosition[] m_TransformIn_Slots;	// 2nd row buttons array.

	public ButtonScript m_BackButton;	// Back Button in the center. Needed for blocking (on mouse over state change).
	private bool m_bTestBackButton;	// Tests the blocking of the back button.

	private WS_ControlCenter m_ControlCenter;
	private WS_ProfileHandler m_ProfileHandler;

	void Start(){
		if(m_GameSetupDisplay == null) {
			m_GameSetupDisplay = (GameSetupDisplay)GameObject.Find("GamesListLogic").GetComponent("GameSetupDisplay");
		}
		if(m_ControlCenter == null) {
			m_ControlCenter = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent(WS_CONTROL_CENTER);
		}
		m_SceneIsVisible = false;
		m_Root.Translate(TRANSLATE_SECTION, 0.0f, 0.0f);
		GameObject profMngr = GameObject.Find(WS_PROFILE_HANDLER);
		if (null != profMngr){
			m_ProfileHandler = (WS_ProfileHandler)profMngr.GetComponent(WS_PROFILE_HANDLER);
		}
	}

	void Update() {
		// if we are coming back after a state change, poll whether the animations have finished, and if so release the back button blocking.
		if(m_bTestBackButton) {
			if(m_iActiveState == MODE_LOGIC) {
				m_BackButton.SetBlockTex(false);
				m_bTestBackButton = false;
			}
			else {
				if(!m_TransformIn_Slots[0].IsAnimating()) {
					m_BackButton.SetBlockTex(false);
					m_bTestBackButton = false;
				}
			}
		}
	}

	// Interface to the OnClickHandler
	public override void ButtonRelease(string strIdent, string strCallbackParam) {
		// Not needed at the moment.
	}
	
	// Interface to the OnClickHandler
	public override void ButtonDown(string strIdent, string strCallbackParam) {
		if(strIdent == "CategoryButton") {
			m_ControlCenter.GameWindowRotate(this,"SwitchStates", "1");
			m_BackButton.SetBlockTex(true);
			DisplayCategory(System.Convert.ToInt32(strCallbackParam));
		}
		else if (strIdent == "BackButton") {
			if(m_iActiveState == MODE_LOGIC) {
				// Exit the game and leave to the category list.
				m_ControlCenter.EnterCategorylist();
			}
			else {
				m_ControlCenter.GameWindowRotateBack(this,"SwitchStates", "0");
				DisplayOverview();
			}
		}
	}
	
	/// <summary>
	/// ButtonDown() interface from the StartUpScene/GameMenu/OnClickHandler.
	/// bRegular determins whether the leave was performed by clicking the red back button in the top left (bRegular == true)
	/// or the back button in the center of the screen (bRegular == false).
	/// </summary>
	public override void Exit(bool bRegular) {
		if(m_iActiveState == MODE_MEMORY) {
			SwitchStates("0", false);
		}
		m_ControlCenter.LeaveGame(bRegular);
	}

	/// <summary>
	/// Sets the info text for the ToolTip.
	/// </summary>
	/// <param name="tooltipObject">Tooltip object.</param>
	/// <param name="tooltipIdent">Tooltip identifier.</param>
	private void SetTooltip(GameObject tooltipObject, string tooltipIdent) {
		ToolTipScript tp = (ToolTipScript)tooltipObject.GetComponent("ToolTipScript");
		if(tp != null) {
			tp.m_strIdent = tooltipIdent;
		}
	}
	
	/*
	 * Can be called when state switching is not wanted (see ControlCenter). Will return the current state and set the
	 * new state to the active one (as there will be no state switch, so the same state required).
	 * returns: current active state / state which is currently shown
	 */
	public void GetSecondState(ref int iState, ref int iOldCat) {
		iState = m_iActiveState;
		iOldCat = m_iActiveState;
	}

	/// <summary>
	/// Initializes the display of the trophy room, plays animations and shows things.
	/// </summary>
	public void InitTrophyRoomDisplay() {
		m_ControlCenter.GameWindowPopIn();
		m_ControlCenter.SetAlphaMask (m_AlphaMask);
		m_Root.Translate(-TRANSLATE_SECTION, 0.0f, 0.0f);//show scene really at beginning
		m_SceneIsVisible = true;
		
		DisplayOverview();
		m_BackButton.SetBlockTex(false);
		m_bTestBackButton = false;
	}
	
	/// <summary>
	/// Hides the game window (when trophyroom is closed).
	/// </summary>
	public void HideTrophyRoom() {
		if (m_SceneIsVisible) {
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.locationFromName("AfterTrophyRoom"));
			m_Root.Translate(TRANSLATE_SECTION, 0.0f, 0.0f);
			m_SceneIsVisible = false;
		}
	}
	
	/// <summary>
	/// Sets the trophy state.
	/// </summary>
	/// <param name="iState">I state.</param>
	/// <param name="iOldCat">I old cat.</param>
	public void SetTrophyState(int iState, int iOldCat) {
		SwitchStates(iState.ToString(), true);
	}
	
	/// <summary>
	/// Calls SwitchStates(strNewState, True)
	/// Used for "low-level" requests to switch states (i.e. not "animation calls").
	/// </summary>
	/// <param name="strNewState">New state.</param>
	private void SwitchStates(string strNewState) {
		SwitchStates (strNewState, true);
	}
	
	/// <summary>
	/// Switches the active state. Can be used to "restore" saved states.
	/// </summary>
	/// <param name="strNewState">the new state formatted as string.</param>
	private void SwitchStates(string strNewState, bool bRotate) {
		int iNewState = System.Convert.ToInt32(strNewState);	// convert to int
		if(iNewState == m_iActiveState) {	// if it's already active, return.
			return;
		}
		Vector3 v3Tmp = m_States[iNewState].position;
		m_States[iNewState].position = m_States[m_iActiveState].position;
		m_States[m_iActiveState].position = v3Tmp;
		m_iActiveState = iNewState;
		m_ControlCenter.m_CharacterManager.CleanUpBubbles ("Prof");
		if(m_iActiveState == MODE_LOGIC){
			m_ControlCenter.TriggerEvent("Chars_TrophyRoom");
		}
		else if (m_iActiveState == MODE_MEMORY) {
			m_ControlCenter.TriggerEvent("Chars_TrophyRoom_Sub");
			
			for(int i = 0; i < 6; i++) {
				m_TransformIn_Slots[i].StartAnimation();
			}
		}
		// if required wait until pos animation is finished.
		if(bRotate) {
			if(m_iActiveState == MODE_LOGIC) {
				m_ControlCenter.GameWindowRotateBackFinalize();
			}
			else {
				m_ControlCenter.GameWindowRotateFinalize();
			}
		}
		m_bTestBackButton = true;	//check for all trophy buttons, when they are "free" again
	}
	
	/// <summary>
	/// Restore default trophy slot and trophy state.
	/// </summary>
	private void SetDefaultCategoryScreen(){
		for(int i = 0; i < 6; i++) {
			m_TrophyCategorySlots [i].renderer.enabled = true;
			m_TrophyCategoryIcons [i].renderer.enabled = true;
			m_TrophyCategoryGoldTrophies[i].renderer.enabled = true;
			m_TrophyCategorySilverTrophies[i].renderer.enabled = true;
			m_TrophyCategoryBronzeTrophies[i].renderer.enabled = true;
			
			m_TrophyCategoryGoldTrophies[i].renderer.material.mainTexture = m_TrophyCategoryGoldTexture;
			m_TrophyCategorySilverTrophies[i].renderer.material.mainTexture = m_TrophyCategorySilverTexture;
			m_TrophyCategoryBronzeTrophies[i].renderer.material.mainTexture = m_TrophyCategoryBronzeTexture;
		}
	}

	/// <summary>
	/// Initialize trophy room overview contents.
	/// </summary>
	private void DisplayOverview() {
		m_ProfileHandler.SectionEntered ("TROPHYROOM");
		m_HeaderTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_HEADER, string.Empty);
		m_HeaderTrophyCount.text = m_ProfileHandler.GetTrophyCount().ToString() + " " + HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_TROPHIES_WON, string.Empty);

		for (int i = MODE_LOGIC; i <= MODE_DAILYTEST; i++){
			m_OverviewCategoryText[i].text = HelperFunctions.GetLocalization().GetLocalized(m_GameSetupDisplay.m_Categories[i].m_strCategoryName, string.Empty);
		}
		m_OverviewCategoryText[MODE_ACHIEVEMENTS].text = HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_ACHIEVEMENTS, string.Empty);
		
		for (int i = MODE_LOGIC; i <= MODE_DAILYTEST; ++i) {
			m_OverviewTrophyCategoryCount[i].text = GetCategoryTrophyCount(i).ToString ();
		}
		m_OverviewTrophyCategoryCount[MODE_ACHIEVEMENTS].text = GetCategoryTrophyCount(MODE_ACHIEVEMENTS).ToString ();
	
		m_OverviewFadeIn_Buttons.StartAnimation();
		m_OverviewFadeIn_Edges.StartAnimation();
		m_OverviewFadeIn_Text.StartAnimation();
		m_OverviewFadeIn_TrophyCount.StartAnimation();
		m_OverviewScale_Popup_110.StartAnimation();
		m_OverviewScaleIn_Buttons.StartAnimation();
	}
	
	/// <summary>
	/// Initializes the trophy screen corresponding to the trophy category.
	/// </summary>
	private void DisplayCategory(int categoryNumber) {
		SetDefaultCategoryScreen(); 
		string strTitle = string.Empty;
		
		switch (categoryNumber) {
		case MODE_LOGIC:
		case MODE_MEMORY:
		case MODE_CALCULATION:
		case MODE_VISION:
			for(int i = 0; i < 6; i++) {
				m_TrophyCategorySlots[i].renderer.material.mainTexture = m_TrophyCategorySlotTexture;
				for(int j = 0; j < 6; j++) {
					if(i+1 == m_GameSetupDisplay.m_Categories[categoryNumber].m_iGameOrderList[j]) {
						if(GameIsLocked(m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(j))) {
							SetIconLocked(i);
							SetTooltip(m_TrophyCategoryIcons[i], "locked_gamesandtrophies");
						}
						else {
							m_TrophyCategoryIcons[i].renderer.material.mainTexture = m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIcon(j);
							SetTooltip(m_TrophyCategoryIcons[i], "trophy_room_exercise_icons_" + m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(j));
						}
					}
				}
			}
			strTitle = HelperFunctions.GetLocalization().GetLocalized(m_GameSetupDisplay.m_Categories[categoryNumber].m_strCategoryName, string.Empty);
			break;
		case MODE_DAILYTEST:
			for(int i = 0; i < 6; i++) {
				m_TrophyCategorySlots[i].renderer.material.mainTexture = m_TrophyCategorySlotTexture;
				m_TrophyCategoryIcons[i].renderer.material.mainTexture = m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIcon(i);
				SetTooltip(m_TrophyCategoryIcons[i], "trophy_room_daily_test_games_icons_" + m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(i));
			}
			strTitle = HelperFunctions.GetLocalization().GetLocalized(m_GameSetupDisplay.m_Categories[categoryNumber].m_strCategoryName, string.Empty);
			break;
		case MODE_SOCIAL:
			for(int i = 0; i < 6; i++) {
				m_TrophyCategorySlots[i].renderer.material.mainTexture = m_TrophyCategorySlotTexture;
				m_TrophyCategoryIcons[i].renderer.material.mainTexture = m_TrophyCategoryIconTextures[0+i];
			}
			strTitle = HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_SOCIAL, string.Empty);
			break;
		case MODE_CASUAL:
			for(int i = 0; i < 2; i++) {
				m_TrophyCategorySlots[i].renderer.material.mainTexture = m_TrophyCategorySlotTexture;
				m_TrophyCategoryIcons[i].renderer.material.mainTexture = m_TrophyCategoryIconTextures[12+i];
			}
			for (int i = 2; i < 6; ++i) {
				m_TrophyCategorySlots[i].renderer.enabled = false;
				m_TrophyCategoryIcons[i].renderer.enabled = false;
				m_TrophyCategoryGoldTrophies[i].renderer.enabled = false;
				m_TrophyCategorySilverTrophies[i].renderer.enabled = false;
				m_TrophyCategoryBronzeTrophies[i].renderer.enabled = false;
				SetTooltip(m_TrophyCategorySlots[i], string.Empty);
				SetTooltip(m_TrophyCategoryIcons[i], string.Empty);
				SetTooltip(m_TrophyCategoryGoldTrophies[i], string.Empty);
				SetTooltip(m_TrophyCategorySilverTrophies[i], string.Empty);
				SetTooltip(m_TrophyCategoryBronzeTrophies[i], string.Empty);
			}
			strTitle = HelperFunctions.GetLocalization().GetLocalized(STR_CAT_CASUAL, string.Empty);
			break;
		case MODE_ACHIEVEMENTS:
			for(int i = 0; i < 6; i++) {
				m_TrophyCategorySlots[i].renderer.material.mainTexture = m_TrophyCategorySlotTexture;
				m_TrophyCategoryIcons[i].renderer.material.mainTexture = m_TrophyCategoryIconTextures[6+i];
			}
			strTitle = HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_ACHIEVEMENTS, string.Empty);
			break;
		default:
			break;
		}
		// textmeshes
		m_HeaderTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_TROPHIES, string.Empty) + " - " + strTitle;
		m_HeaderTrophyCount.text = GetCategoryTrophyCount(categoryNumber).ToString() + " " + HelperFunctions.GetLocalization().GetLocalized(STR_TROPHY_ROOM_TROPHIES, string.Empty);
		
		switch (categoryNumber) {
		case MODE_LOGIC:
		case MODE_MEMORY:
		case MODE_CALCULATION:
		case MODE_VISION:
			int iOpen;	

			for(int i = 0; i < 6; i++) {
				for(int j = 0; j < 6; j++) {
					if(i+1 == m_GameSetupDisplay.m_Categories[categoryNumber].m_iGameOrderList[j]) {
						iOpen = m_ProfileHandler.getAchievedGameTrophy(m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(j));
						if(GameIsLocked(m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(j))) {
							SetTrophyLocked(i, "locked_gamesandtrophies");
						}
						else {
							SetTrophyOpen(i, iOpen, "trophy_room_games_locked");
						}
					}
				}
			}
			break;
		case MODE_DAILYTEST:
			for(int i = 0; i < 6; i++) {
				iOpen = m_ProfileHandler.getAchievedGameTrophy(m_GameSetupDisplay.m_Categories[categoryNumber].GetGameIdent(i));
				SetTrophyOpen(i, iOpen, "trophy_room_daily_test_games");
			}
			break;
		case MODE_SOCIAL:
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_BUDDY_CNT);
			SetTrophyOpen(0, iOpen, "trophy_room_buddies_locked");
			SetTooltip(m_TrophyCategoryIcons[0], "trophy_room_buddies");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_PARTICIPATED_ONLINE_CHALLENGES);
			SetTrophyOpen(1, iOpen, "trophy_room_challenges_locked");
			SetTooltip(m_TrophyCategoryIcons[1], "trophy_room_challenges");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_ONLINE_SESSIONS);
			SetTrophyOpen(2, iOpen, "trophy_room_online_locked");
			SetTooltip(m_TrophyCategoryIcons[2], "trophy_room_online");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_HOTSEAT_GAMES);
			SetTrophyOpen(3, iOpen, "trophy_room_hotseat_locked");
			SetTooltip(m_TrophyCategoryIcons[3], "trophy_room_hotseat");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_RECEIVED_PIC_MSG);
			SetTrophyOpen(4, iOpen, "trophy_room_messages_locked");
			SetTooltip(m_TrophyCategoryIcons[4], "trophy_room_messages");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_DUELS);
			SetTrophyOpen(5, iOpen, "trophy_room_duels_locked");
			SetTooltip(m_TrophyCategoryIcons[5], "trophy_room_duels");
			break;
		case MODE_CASUAL:
			iOpen = m_ProfileHandler.getAchievedGameTrophy(STR_IDENT_SUDOKU);
			SetTrophyOpen(0, iOpen, "trophy_room_casual_sudoku_locked");
			SetTooltip(m_TrophyCategoryIcons[0], "trophy_room_casual_sudoku_icon");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(STR_IDENT_BRAINSTORM);
			SetTrophyOpen(1, iOpen, "trophy_room_casual_brainstorm_locked");
			SetTooltip(m_TrophyCategoryIcons[1], "trophy_room_casual_brainstorm_icon");
			break;
		case MODE_ACHIEVEMENTS:
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_AWARENESS_QUESTIONS);
			SetTrophyOpen(0, iOpen, "trophy_room_awareness_locked");
			SetTooltip(m_TrophyCategoryIcons[0], "trophy_room_awareness");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_FITNESS_RANK);
			SetTrophyOpen(1, iOpen, "trophy_room_brain_fitness_locked");
			SetTooltip(m_TrophyCategoryIcons[1], "trophy_room_brain_fitness");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_EXERCISES);
			SetTrophyOpen(2, iOpen, "trophy_room_buddy_exercises_locked");
			SetTooltip(m_TrophyCategoryIcons[2], "trophy_room_buddy_exercises");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_DAILY_TESTS);
			SetTrophyOpen(3, iOpen, "trophy_room_daily_tests_locked");
			SetTooltip(m_TrophyCategoryIcons[3], "trophy_room_daily_tests");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_DAILY_TESTS_STEADILY);
			SetTrophyOpen(4, iOpen, "trophy_room_daily_locked");
			SetTooltip(m_TrophyCategoryIcons[4], "trophy_room_daily");
			
			iOpen = m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_TROPHIES_UNLOCKED);
			SetTrophyOpen(5, iOpen, "trophy_room_trophies_locked");
			SetTooltip(m_TrophyCategoryIcons[5], STR_TROPHY_ROOM_TROPHIES);
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// Initializes the trophies for each category. Only used when the game is open for the player.
	/// </summary>
	private void SetTrophyOpen(int trophyIndex, int trophyStatus, string tooltipIdent) {
		if(trophyStatus < 1) {
			m_TrophyCategoryBronzeTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		}
		if(trophyStatus < 2) {
			m_TrophyCategorySilverTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		}
		if(trophyStatus < 3) {
			m_TrophyCategoryGoldTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		}
		
		SetTooltip(m_TrophyCategoryBronzeTrophies[trophyIndex], tooltipIdent + "_01");
		SetTooltip(m_TrophyCategorySilverTrophies[trophyIndex], tooltipIdent + "_02");
		SetTooltip(m_TrophyCategoryGoldTrophies[trophyIndex], tooltipIdent + "_03");
	}

	/// <summary>
	/// Initializes the trophies for each category. Only used when the game is locked for the player.
	/// </summary>
	private void SetTrophyLocked(int trophyIndex, string tooltipIdent) {
		m_TrophyCategoryBronzeTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		m_TrophyCategorySilverTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		m_TrophyCategoryGoldTrophies[trophyIndex].renderer.material.mainTexture = m_TrophyCategoryOpenTexture;
		
		SetTooltip(m_TrophyCategoryBronzeTrophies[trophyIndex], tooltipIdent);
		SetTooltip(m_TrophyCategorySilverTrophies[trophyIndex], tooltipIdent);
		SetTooltip(m_TrophyCategoryGoldTrophies[trophyIndex], tooltipIdent);
	}
	
	private void SetIconLocked(int iconIndex) {
		m_TrophyCategoryIcons[iconIndex].renderer.material.mainTexture = m_TrophyCategoryIconTextures[14];
	}
	
	/// <summary>
	/// Determines whether the specified game mode is locked.
	/// </summary>
	private bool GameIsLocked(string gameIdent) {
		return m_ProfileHandler.GetGameData(gameIdent, "locked").Equals("0");
	}
	
	/// <summary>
	/// Gets the overview trophy category count.
	/// </summary>
	/// <returns>The overview trophy category count.</returns>
	private int GetCategoryTrophyCount(int categoryIndex) {
		int count = 0;
		switch (categoryIndex) {
		case MODE_LOGIC:
		case MODE_MEMORY:
		case MODE_CALCULATION:
		case MODE_VISION:
			for (int i = 0; i < 6; ++i) {
				count += m_ProfileHandler.getAchievedGameTrophy (m_GameSetupDisplay.m_Categories[categoryIndex].GetGameIdent (i));
			}
			break;
		case MODE_DAILYTEST:
			for (int i = 0; i < 6; ++i) {
				count += m_ProfileHandler.getAchievedGameTrophy(m_GameSetupDisplay.m_Categories[categoryIndex].GetGameIdent(i));
			}
			break;
		case MODE_SOCIAL:
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_BUDDY_CNT);
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_PARTICIPATED_ONLINE_CHALLENGES);
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_ONLINE_SESSIONS);
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_HOTSEAT_GAMES);
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_RECEIVED_PIC_MSG);
			count += m_ProfileHandler.getAchievedGameTrophy(SOCIAL_WON_DUELS);
			break;
		case MODE_CASUAL:
			count += m_ProfileHandler.getAchievedGameTrophy(STR_IDENT_SUDOKU);
			count += m_ProfileHandler.getAchievedGameTrophy(STR_IDENT_BRAINSTORM);
			break;
		case MODE_ACHIEVEMENTS:
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_AWARENESS_QUESTIONS);
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_FITNESS_RANK);
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_EXERCISES);
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_DAILY_TESTS);
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_DAILY_TESTS_STEADILY);
			count += m_ProfileHandler.getAchievedGameTrophy(ACHIEVEMENT_TROPHIES_UNLOCKED);
			break;
		default:
			break;
		}
		return count;
	}
}
