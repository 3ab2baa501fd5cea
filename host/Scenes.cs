// The unwritten scenes and prefabs: builds the main scene and each scene Application.LoadLevelAdditive names from
// tables, and gives each inspector field still null a blank placeholder, as the scene files would have set it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BrainHost {
	static partial class Scenes {
		static readonly Assembly s_Game = typeof(WS_ControlCenter).Assembly;
		// scripts the tables place: a field of such a type gets that instance, or stays null for the code's own lookup
		static readonly Dictionary<Type, Component> s_Placed = new Dictionary<Type, Component>();

		// "path: Component ... field=value ... @Type.field" (the object goes into that field of the placed Type).
		// Objects the code finds by name and the managers reached through inspector fields (notes/frame.md 1.1).
		static readonly string[] Main = {
			"WS_ControlCenter: WS_ControlCenter MouseScript WS_ControlCenterGui WS_ControlCenterEvents WS_ControlCenterNavi WS_ControlCenterStates WS_AppStart SoundManager",
			"WS_ControlCenter/WS_GameSetup: WS_GameSetup",	// GameMgr.cs:406 BroadcastMessage("GetGameSettings") reaches it as a child
			"WS_ProfileHandler: WS_ProfileHandler",
			"WS_ProfileManager: WS_ProfileManager",
			"WS_GamesChainScript: WS_GamesChainScript",
			"WS_Managers: WS_StatisticsManager WS_BrainWorkout WS_DailyTest WS_HotSeat WS_CharacterManager m_CharacterList=Einstein,Robo WS_TutorialScript WSTutorialScript WS_TrophyRoom WS_InviteMenu WS_FontMaterialArrayAssigner ProfileQuitMenu",
			"WS_Timer: WS_Timer",
			"CountdownRoot: GameCountdownScript",
			// the result screens (ResultScreenScript.cs:19-22: game, workout, daily test, new rank), each with its texts and buttons
			// (:566-595; pressable after the last answer blocked the answer buttons: GameLogicBase.cs:218, MouseScript.cs:229)
			"ResultScreenRoot: ResultScreenScript m_Root=ResultGame,ResultWorkout,ResultDaily,ResultRank m_BwGameName=BwGame0,BwGame1,BwGame2,BwGame3 m_BwScore=BwScore0,BwScore1,BwScore2,BwScore3 m_DtGameName=DtGame0,DtGame1,DtGame2,DtGame3 m_DtScore=DtScore0,DtScore1,DtScore2,DtScore3",
			// beside the view until shown (:703, :770, :862); the game's is moved away at each game's start (:640) and in at its end (:662)
			"ResultScreenRoot/ResultWorkout: Transform localPosition=100;0;0", "ResultScreenRoot/ResultDaily: Transform localPosition=100;0;0", "ResultScreenRoot/ResultRank: Transform localPosition=100;0;0",
			"ResultScreenRoot/ResultGame/m_TitleText: TextMesh MeshRenderer @ResultScreenScript.m_TitleText",
			"ResultScreenRoot/ResultGame/m_GameText: TextMesh MeshRenderer @ResultScreenScript.m_GameText",
			"ResultScreenRoot/ResultGame/m_CategoryText: TextMesh MeshRenderer @ResultScreenScript.m_CategoryText",
			"ResultScreenRoot/ResultGame/m_RightAnswersText: TextMesh MeshRenderer @ResultScreenScript.m_RightAnswersText",
			"ResultScreenRoot/ResultGame/m_RightScoreText: TextMesh MeshRenderer @ResultScreenScript.m_RightScoreText",
			"ResultScreenRoot/ResultGame/m_WrongAnswersText: TextMesh MeshRenderer @ResultScreenScript.m_WrongAnswersText",
			"ResultScreenRoot/ResultGame/m_WrongScoreText: TextMesh MeshRenderer @ResultScreenScript.m_WrongScoreText",
			"ResultScreenRoot/ResultGame/m_TimeText: TextMesh MeshRenderer @ResultScreenScript.m_TimeText",
			"ResultScreenRoot/ResultGame/m_TimeScoreText: TextMesh MeshRenderer @ResultScreenScript.m_TimeScoreText",
			"ResultScreenRoot/ResultGame/m_TotalScoreText: TextMesh MeshRenderer @ResultScreenScript.m_TotalScoreText",
			"ResultScreenRoot/ResultGame/m_SpecialEvent/m_EventText: TextMesh MeshRenderer @ResultScreenScript.m_EventText",	// :540 turns its parent
			"ResultScreenRoot/ResultGame/m_SpecialEvent: ToolTipScript @ResultScreenScript.m_SpecialEvent",	// :361
			"ResultScreenRoot/ResultGame/ContinueButton: ButtonScript m_strIdent=ContinueButton m_bOverrideBlock=True",
			"ResultScreenRoot/ResultGame/ReplayButton: ButtonScript m_strIdent=ReplayButton m_bOverrideBlock=True @ResultScreenScript.m_RepeatButton",
			"ResultScreenRoot/ResultWorkout/m_BwTitle: TextMesh MeshRenderer @ResultScreenScript.m_BwTitle",
			"ResultScreenRoot/ResultWorkout/BwGame0: TextMesh MeshRenderer", "ResultScreenRoot/ResultWorkout/BwScore0: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultWorkout/BwGame1: TextMesh MeshRenderer", "ResultScreenRoot/ResultWorkout/BwScore1: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultWorkout/BwGame2: TextMesh MeshRenderer", "ResultScreenRoot/ResultWorkout/BwScore2: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultWorkout/BwGame3: TextMesh MeshRenderer", "ResultScreenRoot/ResultWorkout/BwScore3: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultWorkout/ContinueButton: ButtonScript m_strIdent=ContinueButton m_bOverrideBlock=True",
			"ResultScreenRoot/ResultDaily/m_DtTitle: TextMesh MeshRenderer @ResultScreenScript.m_DtTitle",
			"ResultScreenRoot/ResultDaily/m_BrainFitnessText: TextMesh MeshRenderer @ResultScreenScript.m_BrainFitnessText",
			"ResultScreenRoot/ResultDaily/m_DtScoreTotal: TextMesh MeshRenderer @ResultScreenScript.m_DtScoreTotal",
			"ResultScreenRoot/ResultDaily/DtGame0: TextMesh MeshRenderer", "ResultScreenRoot/ResultDaily/DtScore0: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultDaily/DtGame1: TextMesh MeshRenderer", "ResultScreenRoot/ResultDaily/DtScore1: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultDaily/DtGame2: TextMesh MeshRenderer", "ResultScreenRoot/ResultDaily/DtScore2: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultDaily/DtGame3: TextMesh MeshRenderer", "ResultScreenRoot/ResultDaily/DtScore3: TextMesh MeshRenderer",
			"ResultScreenRoot/ResultDaily/ContinueButton: ButtonScript m_strIdent=ContinueButton m_bOverrideBlock=True",
			"ResultScreenRoot/ResultRank/m_NrTitle: TextMesh MeshRenderer @ResultScreenScript.m_NrTitle",
			"ResultScreenRoot/ResultRank/m_NrMessage: TextMesh MeshRenderer @ResultScreenScript.m_NrMessage",
			"ResultScreenRoot/ResultRank/m_NrRankName: TextMesh MeshRenderer @ResultScreenScript.m_NrRankName",
			"ResultScreenRoot/ResultRank/m_NrRankNumber: TextMesh MeshRenderer @ResultScreenScript.m_NrRankNumber",
			"ResultScreenRoot/ResultRank/ContinueButton: ButtonScript m_strIdent=ContinueButton m_bOverrideBlock=True @ResultScreenScript.m_NewRankButtonOK",
			"PlayerAwarenessRoot: PlayerAwarenessScript",
			"SequenceRoot: SequenceScript",
			"TimerBubble",
			"WS_GameWindow: MeshRenderer @WS_ControlCenter.m_GameWindow",
			"WhiteSpaceRoot: @WS_ControlCenter.m_WhiteSpace",	// WS_ControlCenter.cs:346-403 finds these children
			"WhiteSpaceRoot/WhiteSpace: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Armchair: MeshRenderer @WS_ControlCenter.m_Chair",
			"WhiteSpaceRoot/PropsProf/Floorlamp: @WS_ControlCenter.m_Lamp",
			"WhiteSpaceRoot/PropsProf/Floorlamp/pr_floorlamp: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Floorlamp/pr_floorlamp_top: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Floorlamp/Light: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book04: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book05: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book06: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book07: MeshRenderer",
			"WhiteSpaceRoot/PropsProf/Books/Stack01/pr_book08: MeshRenderer",
			"WhiteSpaceRoot/PropsRobo/Ball: MeshRenderer",
			// the characters (WS_CharacterManager.cs:10 m_CharacterList [0] Prof, [1] Robo; :99 looks them up by ident)
			"WhiteSpaceRoot/Einstein: EinsteinControl m_strCharacterIdent=Einstein",
			"WhiteSpaceRoot/Einstein/Object01: SkinnedMeshRenderer",	// WS_CharacterManager.cs:52
			"WhiteSpaceRoot/Einstein/Collider: Collider @EinsteinControl.m_CharacterCollider",	// MouseScript.cs:392 the collider's parent
			"WhiteSpaceRoot/Robo: RoboControl m_strCharacterIdent=Robo",
			"WhiteSpaceRoot/Robo/ch_robo_body01: SkinnedMeshRenderer",	// WS_CharacterManager.cs:61
			"WhiteSpaceRoot/Robo/Collider: Collider @RoboControl.m_CharacterCollider",
			// buttons of the room (WS_ControlCenterGui.cs:12-20 tells them apart by param)
			"WS_ControlCenter/ButtonQuit: ButtonScript m_strCallbackParam=QUIT m_bOverrideBlock=True @WS_ControlCenter.m_QuitMenuButton",	// ends the credits, whose show blocks the buttons (ProfileDisplayScript.cs:3229, :2571-2574)
			"WS_ControlCenter/ButtonSound: ButtonScript m_strCallbackParam=SOUND @WS_ControlCenter.m_SoundButton",
			"WS_ControlCenter/ButtonWSBack: ButtonScript m_strCallbackParam=WS_BACK @WS_ControlCenter.m_WSBackButton",
			// the on-screen keyboard: GenerateKeyboard (WS_ControlCenter.cs:475) clones KeyboardButton; WS_ControlCenterGui.cs:28-44
			"WS_ControlCenter/KeyboardScaler",
			"WS_ControlCenter/KeyboardScaler/KeyboardButton: ButtonScript m_strIdent=WS_KEYBOARD",
			"WS_ControlCenter/KeyboardScaler/KeyboardButton/LetterPlane: TextMesh MeshRenderer",
			"WS_ControlCenter/KeyboardScaler/KeyboardButton_DEL: ButtonScript m_strIdent=WS_KEYBOARD m_strCallbackParam=DEL Transform localPosition=3500;-90;0",
			"WS_ControlCenter/KeyboardScaler/KeyboardButton_OK: ButtonScript m_strIdent=WS_KEYBOARD m_strCallbackParam=OK Transform localPosition=3500;-90;0",
			"WS_ControlCenter/KeyboardScaler/KeyboardButton_UP: ButtonScript m_strIdent=WS_KEYBOARD m_strCallbackParam=UP Transform localPosition=3500;-90;0",
			// the keyboard lies beside the room, its keys at x 3500, y -83 to -109 (:565-597, its own camera's); ShowKbd and HideKbd (:994,
			// :1008) move it into the view and out
			"WS_ControlCenter/KbdAway", "WS_ControlCenter/KbdShown: Transform localPosition=-3500;50;0",
			"WS_ControlCenter/KbdIn: AnimPosition m_fDuration=0.25 m_AnimationObject=KeyboardScaler m_StartPos=KbdAway m_EndPos=KbdShown @WS_ControlCenter.m_KbdIn",
			"WS_ControlCenter/KbdOut: AnimPosition m_fDuration=0.25 m_AnimationObject=KeyboardScaler m_StartPos=KbdShown m_EndPos=KbdAway @WS_ControlCenter.m_KbdOut",
			// the room's events (WS_EventMgr.cs:160 finds them by m_strEventName)
			"WS_EventMgr: WS_EventMgr",
			// (a speech bubble says the text of the loca key of the event's name; EventCharTexChange with no texture does nothing)
			"WS_EventMgr/Chars_EnterZoom: EventCharTexChange m_strEventName=Chars_EnterZoom m_strCallbackFunction=Chars_EnterZoom",	// WS_ControlCenter.cs:3400, receiver :1884
			"WS_EventMgr/Chars_Enter: EventCharTexChange m_strEventName=Chars_Enter m_strCallbackFunction=Chars_Enter",	// :3396, receiver :1880
			"WS_EventMgr/Prof_Introduction: EventSpeechBubble m_strEventName=Prof_Introduction m_strCharIdent=Prof m_strBubbleLocaIdent=Prof_Introduction",	// ProfileDisplayScript.cs:1325, its end opens the name screen (:1222)
			"WS_EventMgr/Prof_ProfileCreation: EventSequenceInput m_strEventName=Prof_ProfileCreation m_Events=Prof_CreateName,Prof_CreateGender,Prof_CreateIcon",	// :1234, a step per creation screen (:1560-1577)
			"WS_EventMgr/Prof_CreateName: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Prof_ProfileCreation",
			"WS_EventMgr/Prof_CreateGender: EventCharTexChange", "WS_EventMgr/Prof_CreateIcon: EventCharTexChange",
			"WS_EventMgr/Chars_Out2: EventCharTexChange m_strEventName=Chars_Out2 m_FollowUpEvent=Chars_Out2_Restart",	// ProfileDisplayScript.cs:2946 profile change
			"WS_EventMgr/Chars_Out2_Restart: EventCharTexChange m_strCallbackFunction=RestartBrainGame",	// WS_ControlCenter.cs:3774, reached by name only
			// (its second page opens the pager's buttons, SequenceScript.cs:52-60; the last page's close or forward ends it)
			"WS_EventMgr/Prof_FirstDaily: EventSequenceAuto m_strEventName=Prof_FirstDaily m_Events=Prof_FirstDaily_Say,Prof_FirstDaily_Go m_Durations=3,60 m_strCallbackFunction=LeaveFirstDailyEvent",	// :2776, SequenceScript.cs:52-247 pages it, receiver :2920
			"WS_EventMgr/Prof_FirstDaily_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Prof_FirstDaily", "WS_EventMgr/Prof_FirstDaily_Go: EventCharTexChange",
			// the idle room: WS_ControlCenter.cs:3690-3733; thought bubbles call the character's ButtonDown with their ident (RoboControl.cs:19, EinsteinControl.cs:19)
			"WS_EventMgr/Chars_WhiteSpace_First: EventParallel m_strEventName=Chars_WhiteSpace_First m_Events=Chars_WhiteSpace_First_Say,TB_GAMESLIST,TB_STATISTICS,TB_TROPHY,TB_INVITE,TB_OTHER_GAMES,TB_HELP_WS",
			"WS_EventMgr/Chars_WhiteSpace_First_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_WhiteSpace_First",
			"WS_EventMgr/Chars_WhiteSpace: EventParallel m_strEventName=Chars_WhiteSpace m_Events=Chars_WhiteSpace_Say,TB_GAMESLIST,TB_STATISTICS,TB_TROPHY,TB_INVITE,TB_OTHER_GAMES,TB_HELP_WS",
			"WS_EventMgr/Chars_WhiteSpace_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_WhiteSpace",
			"WS_EventMgr/Chars_DailyTest_First: EventParallel m_strEventName=Chars_DailyTest_First m_Events=Chars_DailyTest_First_Say,TB_DAILY",
			"WS_EventMgr/Chars_DailyTest_First_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_DailyTest_First",
			"WS_EventMgr/Chars_DailyTest: EventParallel m_strEventName=Chars_DailyTest m_Events=Chars_DailyTest_Say,TB_DAILY",
			"WS_EventMgr/Chars_DailyTest_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_DailyTest",
			"WS_EventMgr/TB_GAMESLIST: EventThoughtBubble m_strCharIdent=Robo m_strBubbleLocaIdent=TBubble_GAMESLIST m_strCallbackIdent=GAMESLIST",
			"WS_EventMgr/TB_STATISTICS: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_Stats m_strCallbackIdent=STATISTICS",
			"WS_EventMgr/TB_DAILY: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_DAILY m_strCallbackIdent=DAILY",
			"WS_EventMgr/RoboKlicked: EventSpeechBubble m_strEventName=RoboKlicked m_strCharIdent=Robo m_strBubbleLocaIdent=RoboKlicked",	// RoboControl.cs:26
			"WS_EventMgr/Chars_IdleGameWindow: EventCharTexChange m_strEventName=Chars_IdleGameWindow",	// WS_ControlCenter.cs:3511
			"WS_EventMgr/Chars_GamesList_Categories: EventParallel m_strEventName=Chars_GamesList_Categories m_Events=Chars_GamesList_Categories_Say,TB_HELP_GL_CAT",	// GameSetupDisplay.cs:568
			"WS_EventMgr/Chars_GamesList_Categories_Say: EventSpeechBubble m_strCharIdent=Robo m_strBubbleLocaIdent=Chars_GamesList_Categories",
			"WS_EventMgr/Chars_GamesList_Games: EventParallel m_strEventName=Chars_GamesList_Games m_Events=Chars_GamesList_Games_Say,TB_HELP_GL_GAM",
			"WS_EventMgr/Chars_GamesList_Games_Say: EventSpeechBubble m_strCharIdent=Robo m_strBubbleLocaIdent=Chars_GamesList_Games",
			"WS_EventMgr/Chars_Game: EventParallel m_strEventName=Chars_Game m_Events=Chars_Game_Say,TB_HELP,TB_SCIENCE,TB_SCIENCE_SITE",	// with a game's help and science bubbles (EinsteinControl.cs:109-136)
			"WS_EventMgr/Chars_Game_Say: EventSpeechBubble m_strCharIdent=Robo m_strBubbleLocaIdent=Chars_Game",
			// the result screen's words (ResultScreenScript.cs:394-420, :706)
			"WS_EventMgr/Chars_ResultFirst: EventSpeechBubble m_strEventName=Chars_ResultFirst m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_ResultFirst",
			"WS_EventMgr/Chars_Result: EventSequenceInput m_strEventName=Chars_Result m_Events=Chars_Result_0,Chars_Result_1,Chars_Result_2,Chars_Result_3",
			"WS_EventMgr/Chars_Result_0: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Result_0",
			"WS_EventMgr/Chars_Result_1: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Result_1",
			"WS_EventMgr/Chars_Result_2: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Result_2",
			"WS_EventMgr/Chars_Result_3: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Result_3",
			"WS_EventMgr/Chars_ResultWorkout: EventSpeechBubble m_strEventName=Chars_ResultWorkout m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_ResultWorkout",
			"WS_EventMgr/Chars_ResultHotseat: EventSpeechBubble m_strEventName=Chars_ResultHotseat m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_ResultHotseat",
			"WS_EventMgr/Chars_ResultHotseat_Final: EventSpeechBubble m_strEventName=Chars_ResultHotseat_Final m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_ResultHotseat_Final",
		};

		// each scene LoadLevelAdditive names: its root object and scripts (notes/frame.md 1.1)
		static readonly Dictionary<string, string[]> Loaded = new Dictionary<string, string[]> {
			["profile_display"] = new[] { "ProfileRoot/ScriptObject: ProfileDisplayScript" },
			["GameSetupDisplay"] = new[] { "GamesListLogic: GameSetupDisplay",
				// the category list's buttons (GameSetupDisplay.cs:677-697: 0 workout, 1 hot seat, 2.. m_Categories[param-2]) with their texts (:304-309)
				"GamesListLogic/m_CategorySelectionPlane: @GameSetupDisplay.m_CategorySelectionPlane",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton0: ButtonScript m_strIdent=ModeButton m_strCallbackParam=0",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton0/m_BrainworkText: TextMesh MeshRenderer @GameSetupDisplay.m_BrainworkText",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton1: ButtonScript m_strIdent=ModeButton m_strCallbackParam=1",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton1/m_OnlinePlayText: TextMesh MeshRenderer @GameSetupDisplay.m_OnlinePlayText",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton2: ButtonScript m_strIdent=ModeButton m_strCallbackParam=2",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton2/m_LogicText: TextMesh MeshRenderer @GameSetupDisplay.m_LogicText",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton3: ButtonScript m_strIdent=ModeButton m_strCallbackParam=3",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton3/m_MemoryText: TextMesh MeshRenderer @GameSetupDisplay.m_MemoryText",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton4: ButtonScript m_strIdent=ModeButton m_strCallbackParam=4",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton4/m_CalcText: TextMesh MeshRenderer @GameSetupDisplay.m_CalcText",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton5: ButtonScript m_strIdent=ModeButton m_strCallbackParam=5",
				"GamesListLogic/m_CategorySelectionPlane/ModeButton5/m_VisionText: TextMesh MeshRenderer @GameSetupDisplay.m_VisionText" },
			["PlayerStatistics"] = new[] { "PlayerStatisticsLogic: PlayerStatistics" },
			["TrophyRoom"] = new[] { "TrophyRoomRoot: TrophyRoomScript" },
			["InviteMenu"] = new[] { "InviteMenuRoot: InviteScript" },
			["hotseat"] = new[] { "HotseatRoot: HotseatScript", "HotseatRoot/PlayerCount/Header/Title: TextMesh MeshRenderer",
				// the player count, the round's and the final result's buttons (HotseatScript.cs:202-256)
				"HotseatRoot/PlayerCount/Players2: ButtonScript m_strIdent=player_count m_strCallbackParam=2",
				"HotseatRoot/PlayerCount/Players3: ButtonScript m_strIdent=player_count m_strCallbackParam=3",
				"HotseatRoot/PlayerCount/Players4: ButtonScript m_strIdent=player_count m_strCallbackParam=4",
				"HotseatRoot/GameResult/Continue: ButtonScript m_strIdent=game_result m_strCallbackParam=ok",
				"HotseatRoot/FinalResult/Ok: ButtonScript m_strIdent=final m_strCallbackParam=ok",
				"HotseatRoot/FinalResult/Again: ButtonScript m_strIdent=final m_strCallbackParam=again" },
		};

		// game ident (scene name) -> its GameLogicBase class (notes/games.md section 2)
		static readonly Dictionary<string, string> Games = new Dictionary<string, string> {
			["01_daily_stroop_test"] = "StroopTestGameLogic", ["02_daily_scales"] = "Logic_Scales",
			["03_daily_pos_neg_zero"] = "Pos_Neg_Zero",
			["04_daily_count_cubes"] = "Logic_count_cubes", ["05_daily_word_memorization"] = "WordMemorizationGameLogic",
			["06_daily_counting_test"] = "Counting_Test", ["01_calc_simple_calc"] = "simple_calc",
			["02_calc_nearest_neighbour"] = "NearestNeighbourGameLogic", ["03_calc_change"] = "Calc_Change",
			["03_calc_change_jap"] = "Calc_Change_Jap", ["04_calc_sc_progression"] = "Calc_SC_Progression",
			["05_calc_empty_equations"] = "Calc_Empty_Equations", ["06_calc_number_order"] = "Number_Order",
			["01_vis_car_race"] = "GameLogicCarRace", ["02_vis_multiples"] = "MultiplesLogic",
			["03_vis_gents_club"] = "GentsClubGameLogic", ["04_vis_colordots"] = "Vision_Colordots",
			["05_vis_point_of_view"] = "Point_Of_View", ["06_vis_gordian_knot"] = "Vis_Guardian_Knot",
			["01_mem_unit_tracker"] = "Mem_Unit_Tracker", ["02_mem_people_people"] = "Mem_People",
			["03_mem_picture_sequence"] = "vision_picture_sequence", ["04_mem_catch_me_if_you_can"] = "GameLogicCatchMeIfYouCan",
			["05_mem_way_home"] = "Mem_Way_Home", ["06_mem_smallest_tallest"] = "Mem_Smallest_Tallest",
			["01_logic_rock_paper_scissors"] = "RockPaperScissorGameLogic", ["02_logic_form_counting"] = "form_counting_game_logic",
			["03_logic_cogwheel_trails"] = "Logic_Cogwheel_Trails", ["04_logic_evolution_revolution"] = "GameLogic",
			["05_logic_rune_riddle"] = "RuneRiddleGameLogic", ["06_logic_magic_dice"] = "Logic_Magic_Dice",
		};

		// what a game's scene held beside its GameRoot (game ident -> table lines), per category in host/Games/*.cs
		static readonly Dictionary<string, string[]> GameLines = new Dictionary<string, string[]>();

		static Scenes() {
			AddDailyGames(); AddCalcGames(); AddVisionGames(); AddMemoryGames(); AddLogicGames();
			AddScreens();
		}

		// array lengths the code's own use implies ("Type.field")
		static readonly Dictionary<string, int> Lengths = new Dictionary<string, int> {
			["WS_ControlCenter.m_ScreenDot2Textures"] = 2, ["WS_ControlCenter.m_ScreenDot3Textures"] = 3,	// WS_ControlCenter.cs:3178-3195, m_CamPos 0..2
			["WS_ControlCenter.m_SoundOnTextures"] = 3, ["WS_ControlCenter.m_SoundOffTextures"] = 3, ["WS_ControlCenter.m_SoundOff2Textures"] = 3,	// :2338 BUTTONSTATES
			["WS_ProfileHandler.m_PlayerRankIcons"] = 16, ["WS_ProfileHandler.m_PlayerIcons"] = 8,	// ranks 0..15; icons as ProfileDisplayScript's
			["ProfileDisplayScript.m_IconButtonArray"] = 8, ["ProfileDisplayScript.m_PlayerIcons"] = 8, ["ProfileDisplayScript.m_RankIcons"] = 16,
			["ProfileDisplayScript.m_EvenStartAnchor"] = 5, ["ProfileDisplayScript.m_EvenEndAnchor"] = 5,	// ProfileDisplayScript.cs:849 [4]
			["ProfileDisplayScript.m_BGNames"] = 6, ["ProfileDisplayScript.m_FGNames"] = 6,	// ProfileDisplayScript.cs:1635 [5]
			["ProfileDisplayScript.m_OddStartAnchor"] = 3, ["ProfileDisplayScript.m_OddEndAnchor"] = 3,	// :872 [2]
			["WS_CharacterManager.m_SpeechBubblesLeft"] = 2, ["WS_CharacterManager.m_SpeechBubblesRight"] = 2,
			["WS_CharacterManager.m_ThoughtBubbleLeft"] = 1, ["WS_CharacterManager.m_ThoughtBubbleRight"] = 1,
			["WS_CharacterManager.m_SpeechBubbleTextureNamesBroad"] = 7, ["WS_CharacterManager.m_SpeechBubbleTextureNamesNarrow"] = 7,	// WS_CharacterManager.cs:437 [iLineCnt-3], iLineCnt < 10
			["WS_CharacterManager.m_SpeechBubbleTextureNamesTight"] = 7,
			["CharacterControl.m_TBubbleMovementScript"] = 14,	// CharacterControl.cs TBUBBLE_ANIM_4TO5 = 13
			["SequenceScript.m_TexContinue"] = 3, ["SequenceScript.m_TexReturn"] = 3,
			["PlayerAwarenessScript.m_AnswerButtons"] = 4, ["WS_DailyTest.m_GameIcons"] = 4,
			["AnimFading.m_FadeObjects"] = 1,	// AnimFading.cs:68 [0]
			["GameCountdownScript.NumberTextureNames"] = 3,	// GameCountdownScript.cs:73, :188-200 "3, 2, 1"
			["ResultScreenScript.m_Root"] = 4, ["ResultScreenScript.m_ResultWindowsBG"] = 4, ["ResultScreenScript.m_ResultWindowsFG"] = 4,	// ResultScreenScript.cs:19-22 SCREEN_* 0..3
			["ResultScreenScript.m_ResultTextureNamesBG"] = 4, ["ResultScreenScript.m_ResultTextureNamesFG"] = 4,
			["PlayerStatistics.m_TextHighscorePositions"] = 11, ["PlayerStatistics.m_TextHighscoreNames"] = 11, ["PlayerStatistics.m_TextHighscoreValues"] = 11,	// PlayerStatistics.cs:695 [10]
			["PlayerStatistics.m_DiagramAncors"] = 9, ["PlayerStatistics.m_CaldenderDays"] = 7, ["PlayerStatistics.m_CalendarBoxTex"] = 3,	// :997, :1097, :1139
			["PlayerStatistics.m_CalendarAnchorX"] = 7, ["PlayerStatistics.m_CalendarAnchorY"] = 6,	// :1148 DayOfWeek, six week rows
			["PlayerStatistics.m_TrophyTexArray"] = 3,	// :1208-1218 bronze, silver, gold [i-1]
			["ResultScreenScript.m_BwGameIcons"] = 4, ["ResultScreenScript.m_BwHighscoreStars"] = 4, ["ResultScreenScript.m_BwTransformInGames"] = 4, ["ResultScreenScript.m_BwScaleInScore"] = 4,	// :712-750
			["ResultScreenScript.m_DtGameIcons"] = 4, ["ResultScreenScript.m_DtHighscoreStars"] = 4, ["ResultScreenScript.m_DtTransformInGames"] = 4, ["ResultScreenScript.m_DtScaleInScore"] = 4,	// :780-818
			["ResultScreenScript.m_TrophyTextures"] = 3,
			// the hot seat's five states (HotseatScript.cs:34-39), four windows, four players' lines, 4x4 scores (:840)
			["HotseatScript.m_States"] = 5, ["HotseatScript.m_HotseatWindowsBG"] = 4, ["HotseatScript.m_HotseatWindowsFG"] = 4,
			["HotseatScript.m_HotseatTextureNamesBG"] = 4, ["HotseatScript.m_HotseatTextureNamesFG"] = 4, ["HotseatScript.m_GameResultPlayerNames"] = 4,
			["HotseatScript.m_GameResultScores"] = 4, ["HotseatScript.m_GameResultLines"] = 4, ["HotseatScript.m_FinalResultLines"] = 4,
			["HotseatScript.m_IconGameResultScorestars"] = 4, ["HotseatScript.m_GameResultTransformInLines"] = 4, ["HotseatScript.m_FinalResultPlayerNames"] = 4,
			["HotseatScript.m_FinalResultScores"] = 16, ["HotseatScript.m_FinalResultTotalScore"] = 4, ["HotseatScript.m_IconFinalResultGames"] = 4,
			["HotseatScript.m_IconFinalResultScorestars"] = 4, ["HotseatScript.m_FinalResultFadeInScores"] = 4, ["HotseatScript.m_FinalResultScaleInScores"] = 4,
			["HotseatScript.m_FinalResultTransformInLines"] = 4, ["ResultScreenScript.m_PlayerRankIcons128"] = 16,
		};

		// fields the code sets at run time, not in the scene
		static readonly HashSet<string> Skip = new HashSet<string> {
			"MouseScript.m_Hovering", "MouseScript.m_currentCollider",
			"MouseScript.m_RenderTextureCam",	// set by GameSetupDisplay.SetGameCamera (GameSetupDisplay.cs:357) when a game window shows
			"GameLogicBase.m_TimerScript",	// a game's scene can't point into the main scene: GameLogicBase.cs:125-135 finds it by name and starts the first timer then
		};

		// where the scene put a field's object: under another field's object of the same script, which the code
		// activates and deactivates ("Type.parentField: fields"; "!": the scene holds it inactive)
		static readonly string[] Under = {
			"ProfileDisplayScript.m_DeletionPlane!: m_DeleteText",	// ProfileDisplayScript.cs:1594 shows it for a deletion
			"ProfileDisplayScript.m_CreationNamePlane!: m_EnterNameTitle m_InputNameText m_PlayerInputText m_PlayerInputTextNote m_Cursor m_NameInput_Clear_Button m_InputContinueButton m_NameCancelButton m_NameBG m_NameFG",	// :1528
			"ProfileDisplayScript.m_CreationGenderPlane!: m_GenderTitle m_GenderText m_FemaleButton m_MaleButton m_GenderBG m_GenderFG",	// :1779
			"ProfileDisplayScript.m_CreationPlayerIconPlane!: m_IconTitle m_IconText m_IconButtonArray m_IconBG m_IconFG",	// :1838
			"GameSetupDisplay.m_CategorySelectionPlane: m_BrainworkText m_OnlinePlayText m_CalcText m_VisionText m_LogicText m_MemoryText m_CategoriesText",	// GameSetupDisplay.cs:295
			"GameSetupDisplay.m_GameSelectionPlane: m_TrainingGameTitle m_ButtonAncorUp m_ButtonAncorDown m_CategoryIcon m_CategoryName",	// :815 the games' buttons at the anchor
			"GameSetupDisplay.m_HighscoreScreen: m_HighscoreTitle m_HighscoreWindowBG m_HighscoreWindowFG m_HSGameIdent m_HSGameCategory m_HSGameIcon m_HSCategoryIcon m_HSHighscoreLine m_HSHighscoreAncors3 m_HSHighscoreAncors4 m_CompareButtonHighscore m_Graph m_GraphDot m_GraphBottomRightAncor m_GraphTopLeftAncor m_GraphLabelAncors m_GraphYLabel m_GraphXLabelLeft m_GraphXLabelRight m_GraphPeriod",	// :611, :925-954
			"GameSetupDisplay.m_MultiplayerSelectionPlane: m_MultiplayerButton m_TrainingButton m_MultiplayerOnlineButton m_MultiplayerHeader m_MultiplayerOnlineSession m_MultiplayerHotseat",	// :422
			"GameSetupDisplay.m_CasualSelectionPlane: m_CasualButton m_SudokuButton m_BrainstormButton",	// never shown
			"PlayerStatistics.m_SectionOverview!: m_CalendarText m_PlayerDataText m_BrainCapacityText m_BrainDevelopmentText",	// PlayerStatistics.cs:249-254, :763 shows the overview
			"PlayerStatistics.m_SectionBrainCapacity: m_CapacityHeader", "PlayerStatistics.m_SectionCalender: m_CalendarPlayerScore",
			"PlayerStatistics.m_ProfileCardTransform: m_PlayerRankName",
		};
		static readonly Dictionary<string, string> s_Under = Under.SelectMany(l => l.Split(':')[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)
			.Select(f => (l.Split('.')[0] + "." + f, l.Split(':')[0].Split('.')[1]))).ToDictionary(p => p.Item1, p => p.Item2);

		// what the prefab behind a field held ("Type.field[/child]": tokens as in the tables)
		static readonly Dictionary<string, string> Data = new Dictionary<string, string> {
			["ProfileDisplayScript.m_CreationButtonOriginal"] = "ButtonScript m_strIdent=ProfileCreationButton",	// ProfileDisplayScript.cs:1035
			// the bubbles' originals lie beside the view; their copies go to the character's bubble start (CharacterControl.cs:709, :165)
			["WS_CharacterManager.m_ThoughtBubbleLeft"] = "Transform localPosition=0;100;0", ["WS_CharacterManager.m_ThoughtBubbleRight"] = "Transform localPosition=0;100;0",
			["ProfileDisplayScript.m_SelectionButton"] = "ButtonScript",	// :800, ident and param set there
			["ProfileDisplayScript.m_SelectionButton/Button_Delete"] = "ButtonScript m_strIdent=ProfileDeletionButton",	// :835, :1060
			["ProfileDisplayScript.m_InputContinueButton"] = "ButtonScript m_strIdent=create m_strCallbackParam=create",	// :1039-1058
			["ProfileDisplayScript.m_NameCancelButton"] = "ButtonScript m_strIdent=create m_strCallbackParam=cancel",
			["ProfileDisplayScript.m_NameInput_Clear_Button"] = "ButtonScript m_strIdent=create m_strCallbackParam=delete",
			["ProfileDisplayScript.m_FemaleButton"] = "ButtonScript m_strIdent=gender m_strCallbackParam=female",	// :1121-1140
			["ProfileDisplayScript.m_MaleButton"] = "ButtonScript m_strIdent=gender m_strCallbackParam=male",
			["ProfileDisplayScript.m_IconButtonArray"] = "ButtonScript m_strIdent=icon m_strCallbackParam=#",	// :1142-1158
			["HotseatScript.m_PlayerNameOkButton"] = "ButtonScript m_strIdent=names m_strCallbackParam=ok",	// HotseatScript.cs:216-241
			["HotseatScript.m_PlayerNameClearButton"] = "ButtonScript m_strIdent=names m_strCallbackParam=clear",
			["HotseatScript.m_PlayerNameBackButton"] = "ButtonScript m_strIdent=names m_strCallbackParam=back",
			["HotseatScript.m_PlayerNameChooseProfile"] = "ButtonScript m_strIdent=names m_strCallbackParam=profile",
			["GameSetupDisplay.m_GameSelectionButton/Button_SelectGame"] = "ButtonScript m_strIdent=GameButton",	// GameSetupDisplay.cs:1176-1184, :697
			["GameSetupDisplay.m_GameSelectionButton/Button_Highscore"] = "ButtonScript m_strIdent=HighScore",	// :718
			// (pressable while a tutorial blocks the answer buttons: WS_ControlCenter.cs:3747, MouseScript.cs:446)
			["SequenceScript.m_BackButton"] = "ButtonScript m_strIdent=BackButton m_bOverrideBlock=True",	// SequenceScript.cs:5-7, :151-236
			["SequenceScript.m_ForwardButton"] = "ButtonScript m_strIdent=ForwardButton m_bOverrideBlock=True",
			["SequenceScript.m_CloseButton"] = "ButtonScript m_strIdent=CloseButton m_bOverrideBlock=True",
			["ProfileDisplayScript.m_DeletionPlane/ButtonOk"] = "ButtonScript m_strIdent=ProfileDeletionButton m_strCallbackParam=ProfileDeletionOk",	// :1062-1080
			["ProfileDisplayScript.m_DeletionPlane/ButtonAbort"] = "ButtonScript m_strIdent=ProfileDeletionButton m_strCallbackParam=ProfileDeletionAbort",
			["ProfileDisplayScript.m_QuitMenu/ButtonProfile"] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=Profile",	// ProfileDisplayScript.cs:3158 profile change
		};

		// fields holding a prefab, not a scene object: the code instantiates it (ProfileDisplayScript.cs:760, :791, GameSetupDisplay.cs:821)
		static readonly HashSet<string> Prefabs = new HashSet<string> { "ProfileDisplayScript.m_SelectionButton", "ProfileDisplayScript.m_CreationButtonOriginal", "GameSetupDisplay.m_GameSelectionButton" };

		static readonly HashSet<string> s_SceneTypes = Loaded.Values.Select(t => t[0].Split(':')[1].Trim().Split(' ')[0])
			.Concat(Games.Values).Append("GameMgr").ToHashSet();

		static Type TypeOf(string name) => s_Game.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);

		public static void BuildMain() {
			s_Placed.Clear();
			// a game's tutorial (WS_TutorialScript.cs:99, SequenceScript.cs:276): a page per game ident, its picture Tutorial/<lang>/<ident>
			Build(Main.Concat(ScreenLines).Concat(Games.Keys.Select(g => "WS_EventMgr/" + g + ": EventSequenceInput m_strEventName=" + g + " m_Events=" + g + "_Page,Tutorial_LastPage"))	// then the closing page (SequenceScript.cs:214-222, :186)
				.Concat(Games.Keys.Select(g => "WS_EventMgr/" + g + "_Page: EventWinChange m_TexName=" + g)).ToArray());
			WS_EventMgr mgr = (WS_EventMgr)s_Placed[typeof(WS_EventMgr)];
			mgr.m_EventList = mgr.GetComponentsInChildren(typeof(EventBase)).Cast<EventBase>().ToArray();
			Engine.EndScene();
		}

		// a scene named by Application.LoadLevelAdditive; a name with no scene loads nothing, as in Unity
		public static bool Load(string name) {
			string[] table = Loaded.TryGetValue(name, out table) ? table
				: Games.TryGetValue(name, out string logic) ? GameLines.GetValueOrDefault(name, new string[0])
					.Prepend("GameRoot/BG_Quit: ButtonScript m_strIdent=BG_Quit").Prepend("GameRoot: GameMgr " + logic + " m_RootObj=GameRoot").ToArray() : null;	// the game's leave button (LANBEVIAInterface.cs:55); GameLogicBase.cs:477 destroys the root
			if (table == null) return false;
			Build(table);
			Engine.EndScene();
			return true;
		}

		static void Build(string[] table) {
			Engine.BeginScene();
			var roots = new List<GameObject>();
			var made = new List<Component>();
			var refs = new List<(Component, FieldInfo, string)>();
			foreach (string line in table) {
				int colon = line.IndexOf(':');
				GameObject go = Path(roots, colon < 0 ? line : line.Substring(0, colon));
				if (colon >= 0) Apply(go, line.Substring(colon + 1), 0, made, refs);
			}
			var objs = roots.SelectMany(r => r.GetComponentsInChildren(typeof(Transform))).ToList();
			foreach ((Component c, FieldInfo f, string names) in refs) {
				string[] n = names.Split(',');
				if (f.FieldType.IsArray) {
					Array a = Array.CreateInstance(f.FieldType.GetElementType(), n.Length);
					for (int i = 0; i < n.Length; i++) a.SetValue(Ref(objs, n[i], f.FieldType.GetElementType()), i);
					f.SetValue(c, a);
				} else f.SetValue(c, Ref(objs, names, f.FieldType));
			}
			foreach (Component c in made) {
				if (c is Renderer r) r.materials = Enumerable.Range(0, 4).Select(i => new Material { mainTexture = new Texture() }).ToArray();	// as a placeholder's
				Fill(c, 0);
			}
			// a scene object whose script has a render camera is drawn into the game window: MouseScript.cs:127-152 hits it
			// through that camera only, which sees nothing else
			foreach (GameObject r in roots)
				if (r.GetComponentsInChildren(typeof(MonoBehaviour)).Any(c => c.GetType().GetField("m_RenderCam") != null)) SetLayer(r.transform);
		}

		public const int GAME_WINDOW_LAYER = 8;
		static void SetLayer(Transform t) {
			t.gameObject.layer = GAME_WINDOW_LAYER;
			foreach (Transform c in t) SetLayer(c);
		}

		static object Ref(List<Component> objs, string name, Type t) {
			GameObject go = objs.First(o => o.name == name).gameObject;
			return t == typeof(GameObject) ? go : go.GetComponent(t);
		}

		// tokens of a table line: a component to add, field=value on the last added component having that field
		// ("a,b" for arrays; other objects of the scene by name; "#" is the index in an array), @Type.field: the
		// object goes into that field of the placed script
		static void Apply(GameObject go, string tokens, int index, List<Component> made, List<(Component, FieldInfo, string)> refs) {
			var mine = new List<Component>();
			foreach (string tok in tokens.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
				if (tok.StartsWith("@")) {
					string[] tf = tok.Substring(1).Split('.');
					Component owner = s_Placed[s_Game.GetType(tf[0])];
					FieldInfo f = owner.GetType().GetField(tf[1]);
					f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : go.GetComponent(f.FieldType));
				} else if (tok.Contains('=')) {
					string[] kv = tok.Split('=');
					Component c = mine.Last(x => x.GetType().GetField(kv[0]) != null || x.GetType().GetProperty(kv[0]) != null);
					FieldInfo f = c.GetType().GetField(kv[0]);
					PropertyInfo pi = c.GetType().GetProperty(kv[0]);
					if (f == null) { pi.SetValue(c, Value(kv[1], pi.PropertyType)); continue; }	// a property of the engine's (TextMesh.text, Transform.localPosition)
					Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					string v = kv[1].Replace("#", index.ToString());
					if (!f.FieldType.IsArray && v.Contains(',')) v = v.Split(',')[index];	// one value per element of the array the object is in
					if (et == typeof(AnimationClip)) f.SetValue(c, new AnimationClip { name = v });	// a prefab's clip, by name
					else if (typeof(Object).IsAssignableFrom(et)) refs.Add((c, f, v));
					else if (f.FieldType.IsArray) {
						string[] n = v.Split(',');
						Array a = Array.CreateInstance(et, n.Length);
						for (int i = 0; i < n.Length; i++) a.SetValue(Value(n[i], et), i);
						f.SetValue(c, a);
					} else f.SetValue(c, Value(v, et));
				} else {
					Type t = TypeOf(tok);
					Component c = go.GetComponent(t) ?? go.AddComponent(t);
					mine.Add(c);
					made?.Add(c);
					if (c is ButtonScript && go.GetComponent(typeof(Collider)) == null) {
						go.AddComponent(typeof(MeshRenderer));
						go.AddComponent(typeof(Collider));
					}
					// (a scene's script, not a prefab's (Data); an animation is a part of its object, not a script others are wired to)
					if (refs != null && c.GetType().Assembly == s_Game && !(c is ButtonScript || c is EventBase || c is AnimFading || c is AnimScaling || c is AnimPosition || c is AnimRotation)) s_Placed[c.GetType()] = c;
				}
			}
		}

		static object Value(string v, Type t) => t.IsEnum ? Enum.Parse(t, v) : t == typeof(Color) || t == typeof(Vector3) ? Activator.CreateInstance(t, v.Split(';').Select(f => Value(f, typeof(float))).ToArray())	// "r;g;b;a", "x;y;z"
			: Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);

		static GameObject Path(List<GameObject> roots, string path) {
			GameObject go = null;
			foreach (string name in path.Trim().Split('/')) {
				Transform t = go == null ? roots.FirstOrDefault(r => r.name == name)?.transform : go.transform.Find(name);
				if (t == null) {
					GameObject n = new GameObject(name);
					if (go == null) roots.Add(n); else { n.transform.parent = go.transform; n.transform.localPosition = Vector3.zero; }
					t = n.transform;
				}
				go = t.gameObject;
			}
			return go;
		}

		// (a prefab's animation has its default clip, Animation.Play() plays it: the art's, blank)
		public static void Fill(Component c) {
			if (c is Animation a) a.clip = new AnimationClip { name = c.name };
			Fill(c, 0);
		}

		// each public field of a script still null gets what the scene held: "" for strings (Unity's serializer),
		// a placeholder for a Unity object, arrays of the length the code implies
		static void Fill(Component c, int depth) {
			if (depth > 6) return;
			// a scaling, fade or turn takes a moment in each scene; one of no duration divides by zero (AnimScaling.cs:302,
			// AnimFading.cs:215, AnimRotation.cs:167) and leaves its objects at size, alpha or turn NaN
			if ((c is AnimScaling || c is AnimFading || c is AnimRotation) && c.GetType().GetField("m_fDuration") is FieldInfo d && (float)d.GetValue(c) == 0f) d.SetValue(c, 0.25f);
			for (Type t = c.GetType(); t.Assembly == s_Game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					string key = t.Name + "." + f.Name;
					if (f.IsNotSerialized || f.IsInitOnly || Skip.Contains(key)) continue;
					object v = f.GetValue(c);
					Type ft = f.FieldType;
					if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
					else if (ft.IsArray) {
						Type et = ft.GetElementType();
						bool obj = typeof(Object).IsAssignableFrom(et);
						bool sized = Lengths.TryGetValue(key, out int n);	// the scene's array replaces a field initializer's
						Array a = (Array)v is Array x && (!sized || x.Length == n) ? x : Array.CreateInstance(et, n);
						for (int i = 0; i < a.Length; i++)
							if (obj && (Object)a.GetValue(i) == null) a.SetValue(Make(et, f.Name + i, At(c, t, f.Name, depth), depth, false, key, i), i);
							else if (et == typeof(string) && a.GetValue(i) == null) a.SetValue("", i);
						f.SetValue(c, a);
					}
					else if (typeof(Object).IsAssignableFrom(ft) && (Object)v == null) f.SetValue(c, Make(ft, f.Name, At(c, t, f.Name, depth), depth, true, key, 0));
				}
		}

		static Transform At(Component c, Type t, string field, int depth) {
			if (!s_Under.TryGetValue(t.Name + "." + field, out string parent)) return c.transform;
			FieldInfo f = t.GetField(parent.TrimEnd('!'));
			if ((Object)f.GetValue(c) == null) {
				Component p = (Component)Make(f.FieldType, f.Name, c.transform, depth, true, t.Name + "." + f.Name, 0);
				p.gameObject.SetActive(!parent.EndsWith("!"));
				f.SetValue(c, p);
			}
			return ((Component)f.GetValue(c)).transform;
		}

		static Object Make(Type t, string name, Transform at, int depth, bool single, string key, int index) {
			if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject)) {	// blank Texture (an imported image is a Texture2D), Material, Font, AudioClip...
				if (t.IsAbstract) return null;
				Object o = (Object)Activator.CreateInstance(t == typeof(Texture) ? typeof(Texture2D) : t, true);
				o.name = single ? key : key + "[" + index + "]";	// named after the field (and index) it fills
				return o;
			}
			if (t == typeof(GameObject) && (name == "m_Root" || name == "m_SceneRoot")) {	// the scene's root (ProfileDisplayScript.cs:761, LANBEVIAInterface.cs:18)
				Transform r = at;
				while (r.parent != null) r = r.parent;
				return r.gameObject;
			}
			if (t.Assembly == s_Game && single) {
				if (s_Placed.TryGetValue(t, out Component placed)) return placed;
				if (t.IsAbstract && typeof(LANBEVIAInterface).IsAssignableFrom(t))	// a callback the scene wires to the script the object belongs to (a button's m_CallbackComponent)
					for (Transform a = at; a != null; a = a.parent)
						if ((a.GetComponent(t) ?? (a.parent == null ? a.GetComponentInChildren(t) : null)) is Component found) return found;
			}
			if (t.IsAbstract || t.Assembly == s_Game && s_SceneTypes.Contains(t.Name) || s_Placed.Keys.Any(p => t.IsAssignableFrom(p))) return null;
			GameObject go = new GameObject(name);
			Engine.MarkPlaceholder(go);
			go.transform.parent = at;
			go.transform.localPosition = Vector3.zero;	// at its parent's place
			go.layer = at.gameObject.layer;
			Component c = t == typeof(GameObject) ? go.transform : t == typeof(Transform) ? go.transform : go.AddComponent(t == typeof(Renderer) ? typeof(MeshRenderer) : t);
			if (c is Camera cam && name == "m_RenderCam") {	// the game window's world lies apart from the room (MouseScript.cs:13, GameSetupDisplay.cs:360)
				cam.transform.position = new Vector3(500f, 0f, 0f);
				cam.cullingMask = 1 << GAME_WINDOW_LAYER;
			}
			if (c is TextMesh) go.AddComponent(typeof(MeshRenderer));
			var made = new List<Component> { c };
			foreach (var d in Data.Where(d => d.Key == key || d.Key.StartsWith(key + "/"))) {
				GameObject dgo = d.Key == key ? go : go.transform.Find(d.Key.Substring(key.Length + 1)).gameObject;
				Apply(dgo, d.Value, index, made, null);
			}
			// a panel whose buttons the table gives: Unity makes no script on a lookup there (MouseScript.cs:235-238 asks a button's parent)
			if (Data.Keys.Any(k => k.StartsWith(key + "/"))) Engine.MarkPlaceholder(go, true);
			if (Shapes.TryGetValue(key, out Action<GameObject> shape)) shape(go);
			foreach (Component m in made) Fill(m, depth + 1);
			if (Prefabs.Contains(key)) { go.transform.parent = null; Engine.MakeAsset(go); }
			return t == typeof(GameObject) ? go : c;
		}
	}
}
