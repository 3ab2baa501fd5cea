// The room's other screens (issue 8): statistics, highscores, trophy room, tutorials, awareness questions, invite
// and the quit menu: what their scenes and prefabs held beside the fields the code fills itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrainHost {
	static partial class Scenes {
		// main scene lines (syntax as Main)
		static readonly string[] ScreenLines = Enumerable.Range(0, 20).Select(i => "WS_EventMgr/Chars_PlayerAwarenessQuestion_" + i
			+ ": EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_PlayerAwarenessQuestion_" + i + " m_bPersistent=True")
			// the menu tutorials (EinsteinControl.cs:46-108) and the science pages (WS_TutorialScript.cs:207, Science_ + the game's
			// two-digit scientbg): a page of Prof's words, then the closing page (SequenceScript.cs:180 closes from the last)
			.Concat(new[] { "Trophy_Cat", "Trophy_Sub", "Stats_Over", "Stats_Dev", "Stats_Dat", "Stats_Cap", "Stats_Cal", "Highscore", "GL_Gam", "GL_Cat",
				"Multiplayer", "BuddyList", "Invitation", "Comp_Cap", "Comp_Dev", "Comp_High" }.Select(t => "Tutorial_" + t)
				.Concat(Enumerable.Range(1, 30).Select(i => "Science_" + i.ToString("00")))
				.SelectMany(t => new[] { "WS_EventMgr/" + t + ": EventSequenceInput m_strEventName=" + t + " m_Events=" + t + "_Page,Tutorial_LastPage",
					"WS_EventMgr/" + t + "_Page: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=" + t + " m_PosAncor=TUTORIAL m_bPersistent=True" }))
			.Concat(new[] {
			"WS_EventMgr/Tutorial_LastPage: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_Last m_PosAncor=TUTORIAL m_bPersistent=True",
			// a tutorial's start and end (WS_TutorialScript.cs:79, :137): the start's end pages the sequence in (SequenceScript.cs:276)
			"WS_EventMgr/Tutorial_Start: EventCharTexChange m_strEventName=Tutorial_Start",
			"WS_EventMgr/Tutorial_End: EventCharTexChange m_strEventName=Tutorial_End",
			"WS_EventMgr/Chars_Dailytest_Aborted: EventSpeechBubble m_strEventName=Chars_Dailytest_Aborted m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Dailytest_Aborted m_fDuration=3",	// WS_ControlCenter.cs:2654, its end: ProfileDisplayScript.cs:1236 starts the room tutorial
			// the room tutorial (WS_TutorialScript.cs:53), a page a step; WSTutorialScript.cs:88 shows arrows on steps 3, 4, 5 and 8
			"WS_EventMgr/Tutorial_WhiteSpace: EventSequenceInput m_strEventName=Tutorial_WhiteSpace m_Events=Tutorial_WhiteSpace_0,Tutorial_WhiteSpace_1,Tutorial_WhiteSpace_2,Tutorial_WhiteSpace_3,Tutorial_WhiteSpace_4,Tutorial_WhiteSpace_5,Tutorial_WhiteSpace_6,Tutorial_WhiteSpace_7,Tutorial_WhiteSpace_8,Tutorial_WhiteSpace_9",
			"WS_EventMgr/Tutorial_WhiteSpace_0: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_1: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_1 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_2: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_2 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_3: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_3 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_4: EventSpeechBubble m_strCharIdent=Robo m_strBubbleLocaIdent=Tutorial_WhiteSpace_4 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_5: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_5 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_6: EventSpeechBubble m_strCharIdent=Robo m_strBubbleLocaIdent=Tutorial_WhiteSpace_6 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_7: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_7 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_8: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_8 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			"WS_EventMgr/Tutorial_WhiteSpace_9: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Tutorial_WhiteSpace_9 m_PosAncor=WS_TUTORIAL m_bPersistent=True",
			// the statistics screen's words and thought bubbles (PlayerStatistics.cs:654-705, :369-374); Prof's bubbles call
			// EinsteinControl.ButtonDown with their ident (EinsteinControl.cs:61-108)
			"WS_EventMgr/Chars_Statistics: EventSpeechBubble m_strEventName=Chars_Statistics m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Statistics",
			"WS_EventMgr/Chars_Statistics_Overview: EventThoughtBubble m_strEventName=Chars_Statistics_Overview m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_STAT_OVER m_strCallbackIdent=HELP_STAT_OVER",
			"WS_EventMgr/Chars_Statistics_Capacity: EventParallel m_strEventName=Chars_Statistics_Capacity m_Events=Chars_Statistics_Capacity_Say,TB_HELP_STAT_CAP",
			"WS_EventMgr/Chars_Statistics_Capacity_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Statistics_Capacity",
			"WS_EventMgr/TB_HELP_STAT_CAP: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_STAT_CAP m_strCallbackIdent=HELP_STAT_CAP",
			"WS_EventMgr/Chars_Statistics_Development: EventParallel m_strEventName=Chars_Statistics_Development m_Events=Chars_Statistics_Development_Say,TB_HELP_STAT_DEV",
			"WS_EventMgr/Chars_Statistics_Development_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Statistics_Development",
			"WS_EventMgr/TB_HELP_STAT_DEV: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_STAT_DEV m_strCallbackIdent=HELP_STAT_DEV",
			"WS_EventMgr/Chars_Statistics_Calendar: EventParallel m_strEventName=Chars_Statistics_Calendar m_Events=Chars_Statistics_Calendar_Say,TB_HELP_STAT_CAL",
			"WS_EventMgr/Chars_Statistics_Calendar_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Statistics_Calendar",
			"WS_EventMgr/TB_HELP_STAT_CAL: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_STAT_CAL m_strCallbackIdent=HELP_STAT_CAL",
			// the list of profiles to compare with (PlayerStatistics.cs:526 takes the chosen one)
			"CompareRoot: CompareProfileList",
			"WS_EventMgr/CompareList: EventCompareList m_List=CompareRoot",
			"WS_EventMgr/Chars_Compare_Capacity: EventParallel m_strEventName=Chars_Compare_Capacity m_Events=Chars_Compare_Capacity_Say,TB_COMPARE_CAPACITY,CompareList",
			"WS_EventMgr/Chars_Compare_Capacity_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Compare_Capacity",
			"WS_EventMgr/TB_COMPARE_CAPACITY: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_COMPARE_CAPACITY m_strCallbackIdent=COMPARE_CAPACITY",
			"WS_EventMgr/Chars_Compare_Development: EventParallel m_strEventName=Chars_Compare_Development m_Events=Chars_Compare_Development_Say,TB_COMPARE_DEVELOPMENT,CompareList",
			"WS_EventMgr/Chars_Compare_Development_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Compare_Development",
			"WS_EventMgr/TB_COMPARE_DEVELOPMENT: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_COMPARE_DEVELOPMENT m_strCallbackIdent=COMPARE_DEVELOPMENT",
			// the trophy room's words and help (TrophyRoomScript.cs:238-242)
			"WS_EventMgr/Chars_TrophyRoom: EventParallel m_strEventName=Chars_TrophyRoom m_Events=Chars_TrophyRoom_Say,TB_HELP_TROPHY_CAT",
			"WS_EventMgr/Chars_TrophyRoom_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_TrophyRoom",
			"WS_EventMgr/TB_HELP_TROPHY_CAT: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_TROPHY_CAT m_strCallbackIdent=HELP_TROPHY_CAT",
			"WS_EventMgr/Chars_TrophyRoom_Sub: EventParallel m_strEventName=Chars_TrophyRoom_Sub m_Events=Chars_TrophyRoom_Sub_Say,TB_HELP_TROPHY_SUB",
			"WS_EventMgr/Chars_TrophyRoom_Sub_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_TrophyRoom_Sub",
			"WS_EventMgr/TB_HELP_TROPHY_SUB: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_TROPHY_SUB m_strCallbackIdent=HELP_TROPHY_SUB",
			// the room's thought bubbles for these screens (RoboControl.cs:30-51, EinsteinControl.cs:37)
			"WS_EventMgr/TB_TROPHY: EventThoughtBubble m_strCharIdent=Robo m_strBubbleLocaIdent=TBubble_TROPHY m_strCallbackIdent=TROPHY",
			"WS_EventMgr/TB_INVITE: EventThoughtBubble m_strCharIdent=Robo m_strBubbleLocaIdent=TBubble_INVITE m_strCallbackIdent=INVITE",
			"WS_EventMgr/TB_OTHER_GAMES: EventThoughtBubble m_strCharIdent=Robo m_strBubbleLocaIdent=TBubble_OTHER_GAMES m_strCallbackIdent=OTHER_GAMES",
			"WS_EventMgr/TB_HELP_WS: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_WS m_strCallbackIdent=HELP_WS",
			// a game's help, science and science page bubbles (EinsteinControl.cs:109-136)
			"WS_EventMgr/TB_HELP: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP m_strCallbackIdent=HELP",
			"WS_EventMgr/TB_SCIENCE: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_SCIENCE m_strCallbackIdent=SCIENCE",
			"WS_EventMgr/TB_SCIENCE_SITE: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_SCIENCE_SITE m_strCallbackIdent=SCIENCE_SITE",
			// the highscores' words and help (GameSetupDisplay.cs:614)
			"WS_EventMgr/Chars_Highscore: EventParallel m_strEventName=Chars_Highscore m_Events=Chars_Highscore_Say,TB_HELP_HIGHSCORE",
			"WS_EventMgr/Chars_Highscore_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_Highscore",
			"WS_EventMgr/TB_HELP_HIGHSCORE: EventThoughtBubble m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_HIGHSCORE m_strCallbackIdent=HELP_HIGHSCORE",
			// the awareness question (WS_ControlCenter.cs:2572-2578, :1597-1785): the intro's end picks the question, the
			// question sequence has a step per question (PlayerAwarenessScript.cs:202), the answer's words end it
			"WS_EventMgr/Awareness_Intro: EventSpeechBubble m_strEventName=Awareness_Intro m_strCharIdent=Prof m_strBubbleLocaIdent=Awareness_Intro m_fDuration=3 m_strCallbackFunction=AwarenessIntroComplete",
			"WS_EventMgr/Chars_PlayerAwareness: EventSequenceInput m_strEventName=Chars_PlayerAwareness m_Events=Chars_PlayerAwareness_Say",
			"WS_EventMgr/Chars_PlayerAwareness_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_PlayerAwareness",
			"WS_EventMgr/Chars_PlayerAwarenessQuestion: EventSequenceInput m_strEventName=Chars_PlayerAwarenessQuestion m_Events=Chars_PlayerAwarenessQuestion_0,Chars_PlayerAwarenessQuestion_1,Chars_PlayerAwarenessQuestion_2,Chars_PlayerAwarenessQuestion_3,Chars_PlayerAwarenessQuestion_4,Chars_PlayerAwarenessQuestion_5,Chars_PlayerAwarenessQuestion_6,Chars_PlayerAwarenessQuestion_7,Chars_PlayerAwarenessQuestion_8,Chars_PlayerAwarenessQuestion_9,Chars_PlayerAwarenessQuestion_10,Chars_PlayerAwarenessQuestion_11,Chars_PlayerAwarenessQuestion_12,Chars_PlayerAwarenessQuestion_13,Chars_PlayerAwarenessQuestion_14,Chars_PlayerAwarenessQuestion_15,Chars_PlayerAwarenessQuestion_16,Chars_PlayerAwarenessQuestion_17,Chars_PlayerAwarenessQuestion_18,Chars_PlayerAwarenessQuestion_19",
			"WS_EventMgr/Chars_PlayerAwarenessAnswer_Correct: EventSequenceInput m_strEventName=Chars_PlayerAwarenessAnswer_Correct m_Events=Chars_PlayerAwarenessAnswer_Correct_Say",
			"WS_EventMgr/Chars_PlayerAwarenessAnswer_Correct_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_PlayerAwarenessAnswer_Correct m_fDuration=3 m_strCallbackFunction=FeedbackCompleted",
			"WS_EventMgr/Chars_PlayerAwarenessAnswer_Wrong: EventSequenceInput m_strEventName=Chars_PlayerAwarenessAnswer_Wrong m_Events=Chars_PlayerAwarenessAnswer_Wrong_Say",
			"WS_EventMgr/Chars_PlayerAwarenessAnswer_Wrong_Say: EventSpeechBubble m_strCharIdent=Prof m_strBubbleLocaIdent=Chars_PlayerAwarenessAnswer_Wrong m_fDuration=3 m_strCallbackFunction=FeedbackCompleted",
		}).ToArray();

		// what a prefab held that the table lines can't say
		static readonly Dictionary<string, Action<GameObject>> Shapes = new Dictionary<string, Action<GameObject>> {
			["PlayerStatistics.m_DiagramPlane"] = go => ((MeshFilter)go.AddComponent(typeof(MeshFilter))).mesh.vertices = new Vector3[8],	// StatisticsGraph.cs:494 the capacity diagram's corners
		};

		static void AddScreens() {
			// the highscores (GameSetupDisplay.cs:718-985): a line for each of the top three, and the way back
			Lengths["GameSetupDisplay.m_HSHighscoreAncors3"] = 3;
			Data["GameSetupDisplay.m_HighscoreScreen/Back"] = "ButtonScript m_strIdent=BackButton";
			// the window's scale-out takes a moment: its end shows the next screen, whose scene loaded meanwhile has started
			// (WS_ControlCenter.cs:2612-2622, TrophyRoomScript.cs:88)
			Data["WS_ControlCenter.m_ScaleOutWindow"] = "AnimScaling m_fDuration=0.25";
			Data["CompareProfileList.m_ProfileButton"] = "ButtonScript m_strIdent=CompareProfile";
			Data["CompareProfileList.m_CancelButton"] = "ButtonScript m_strIdent=CompareCancel m_strCallbackParam=Cancel";
			Prefabs.Add("CompareProfileList.m_ProfileButton");
			// the awareness question's four answer buttons (PlayerAwarenessScript.cs:142-171)
			Data["PlayerAwarenessScript.m_AnswerButtons"] = "ButtonScript m_strIdent=answer m_strCallbackParam=#";
			Lengths["AnimScaling.m_ScalingObjects"] = 1;	// AnimScaling.cs:152-198 calls back only from its objects' loop (ShowTrophyRoom, ShowInviteMenu)
			// each screen's back button in the top left (LANBEVIAInterface.cs:54: ident BG_Quit leaves through Exit)
			Data["PlayerStatistics.m_StatisticsHeader/BG_Quit"] = "ButtonScript m_strIdent=BG_Quit";
			Loaded["TrophyRoom"] = Loaded["TrophyRoom"].Append("TrophyRoomRoot/BG_Quit: ButtonScript m_strIdent=BG_Quit").ToArray();
			Loaded["InviteMenu"] = Loaded["InviteMenu"].Append("InviteMenuRoot/BG_Quit: ButtonScript m_strIdent=BG_Quit").ToArray();
			// the trophy room (TrophyRoomScript.cs:125-139): the overview's texts are its category buttons
			Lengths["TrophyRoomScript.m_States"] = 2; Lengths["TrophyRoomScript.m_OverviewCategoryText"] = 8; Lengths["TrophyRoomScript.m_OverviewTrophyCategoryCount"] = 8;
			foreach (string f in new[] { "Slots", "Icons", "GoldTrophies", "SilverTrophies", "BronzeTrophies" }) Lengths["TrophyRoomScript.m_TrophyCategory" + f] = 6;
			Lengths["TrophyRoomScript.m_TransformIn_Slots"] = 6; Lengths["TrophyRoomScript.m_TrophyCategoryIconTextures"] = 15;	// :351-366 icons 0..14
			Data["TrophyRoomScript.m_OverviewCategoryText"] = "ButtonScript m_strIdent=CategoryButton m_strCallbackParam=#";
			Data["TrophyRoomScript.m_BackButton"] = "ButtonScript m_strIdent=BackButton m_strCallbackParam=Back";
			// the invite menu (InviteScript.cs:60-82): the five share texts are its buttons
			Lengths["InviteScript.m_States"] = 2; Lengths["InviteScript.m_OverviewCategoryText"] = 5;
			Data["InviteScript.m_OverviewCategoryText"] = "ButtonScript m_strIdent=CategoryButton m_strCallbackParam=invite_email,invite_sms,invite_facebook,invite_google,invite_twitter";
			// the statistics screen (PlayerStatistics.cs:320-415: every button but playerData has a number as param): the
			// overview's texts are its mode buttons, each section holds its buttons and texts
			Data["PlayerStatistics.m_BrainCapacityText"] = "ButtonScript m_strIdent=ModeButton m_strCallbackParam=0";
			Data["PlayerStatistics.m_BrainDevelopmentText"] = "ButtonScript m_strIdent=ModeButton m_strCallbackParam=1";
			Data["PlayerStatistics.m_CalendarText"] = "ButtonScript m_strIdent=ModeButton m_strCallbackParam=2";
			Data["PlayerStatistics.m_PlayerDataText"] = "ButtonScript m_strIdent=ModeButton m_strCallbackParam=3";
			string label = "m_strButtonText=x m_strLocalizationTag=";	// ButtonScript.cs:77 shows the tag's text
			Data["PlayerStatistics.m_SectionBrainCapacity/Current"] = "ButtonScript m_strIdent=Capacity_Current m_strCallbackParam=0 " + label + "score_selection_current";
			Data["PlayerStatistics.m_SectionBrainCapacity/Best"] = "ButtonScript m_strIdent=Capacity_Alltime m_strCallbackParam=0 " + label + "score_selection_best";
			Data["PlayerStatistics.m_SectionBrainDevelopment/Days"] = "ButtonScript m_strIdent=PeriodButton m_strCallbackParam=0 " + label + "graph_time_caption_current";
			Data["PlayerStatistics.m_SectionBrainDevelopment/Weeks"] = "ButtonScript m_strIdent=PeriodButton m_strCallbackParam=1 " + label + "graph_time_caption_recent";
			Data["PlayerStatistics.m_SectionBrainDevelopment/All"] = "ButtonScript m_strIdent=PeriodButton m_strCallbackParam=2 " + label + "graph_time_caption_alltime";
			foreach (string sec in new[] { "m_SectionBrainCapacity", "m_SectionBrainDevelopment", "m_SectionCalender" })
				Data["PlayerStatistics." + sec + "/Back"] = "ButtonScript m_strIdent=BackButton m_strCallbackParam=0";
			Data["PlayerStatistics.m_CompareButtonCap"] = "ButtonScript m_strIdent=CompareButton m_strCallbackParam=0 " + label + "TBubble_COMPARE_CAPACITY";
			Data["PlayerStatistics.m_CompareButtonDev"] = "ButtonScript m_strIdent=CompareButton m_strCallbackParam=0 " + label + "TBubble_COMPARE_DEVELOPMENT";
			Data["PlayerStatistics.m_CalendarBack"] = "ButtonScript m_strIdent=MonthButton m_strCallbackParam=0";
			Data["PlayerStatistics.m_CalendarForward"] = "ButtonScript m_strIdent=MonthButton m_strCallbackParam=1";
			Data["PlayerStatistics.m_DayEntry/Day"] = "TextMesh MeshRenderer";	// :1010 a day's number
			foreach (string f in new[] { "m_CompareButtonCap", "m_BuddyName_Capacity", "m_DiagramPlane" }) s_Under["PlayerStatistics." + f] = "m_SectionBrainCapacity";
			foreach (string f in new[] { "m_CompareButtonDev", "m_BuddyName_Development", "m_GraphPeriod", "m_GraphYLabel", "m_GraphXLabelLeft", "m_GraphXLabelRight", "m_Graph" })
				s_Under["PlayerStatistics." + f] = "m_SectionBrainDevelopment";
			foreach (string f in new[] { "m_CalendarBack", "m_CalendarForward", "m_MonthText", "m_CaldenderDays", "m_DayEntry" }) s_Under["PlayerStatistics." + f] = "m_SectionCalender";
			// the room tutorial's arrows and their numbers, hidden until their step (WSTutorialScript.cs:97-203; the 640x960
			// screen takes the 4:3 arrows, HelperFunctions.GetScreenResolution)
			foreach (string a in new[] { "3", "4", "5", "6_01_4_3", "6_02_4_3" })
				Data["WSTutorialScript.m_ArrowStep" + a + "/Number"] = "TextMesh text=" + a.Substring(0, 1) + " MeshRenderer enabled=False";
			// the quit menu's buttons (ProfileDisplayScript.cs:3126-3192 tells them apart by ident and param)
			Data["ProfileDisplayScript.m_QuitMenu/Quit"] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=Quit";
			Data["ProfileDisplayScript.m_QuitMenu/Credits"] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=Credits";
			Data["ProfileDisplayScript.m_QuitMenu/Legal"] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=Legal";
			Data["ProfileDisplayScript.m_QuitMenu/Close"] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=Close";
			Data["ProfileDisplayScript.m_QuitWarning/Ok"] = "ButtonScript m_strIdent=QuitWarningButton m_strCallbackParam=Ok";
			Data["ProfileDisplayScript.m_QuitWarning/Close"] = "ButtonScript m_strIdent=QuitWarningButton m_strCallbackParam=Close";
		}
	}
}
