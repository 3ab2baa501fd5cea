// The room's other screens: statistics, highscores, trophy room, tutorials, awareness questions, invite
// and the quit menu: what their scenes and prefabs held beside the fields the code fills itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Every event object sits under WS_EventMgr. Say, Bubble, Talk and Pages put this prefix
		/// on their names.
		/// </summary>
		const string EV = "WS_EventMgr/";

		// words on a page: the loca key said in a speech bubble (EventSpeechBubble.cs:52)
		static string Say(string name, string who, string key, string more = "") =>
			EV + name + ": EventSpeechBubble m_strCharIdent=" + who + " m_strBubbleLocaIdent=" + key + more;

		// a thought bubble: touched, it calls the character's ButtonDown with its ident (EinsteinControl.cs:19, RoboControl.cs:19)
		static string Bubble(string who, string ident, string key) =>
			EV + "TB_" + ident + ": EventThoughtBubble m_strCharIdent=" + who + " m_strBubbleLocaIdent=" + key + " m_strCallbackIdent=" + ident;

		// an event the code triggers by name: Prof's words (the loca key of its name) and the events beside them
		static string[] Talk(string ev, params string[] beside) => new[] {
			EV + ev + ": EventParallel m_strEventName=" + ev + " m_Events=" + string.Join(",", beside.Prepend(ev + "_Say")), Say(ev + "_Say", "Prof", ev) };

		// a sequence the code starts by name, its steps paged by SequenceScript or jumped to (WS_EventMgr.cs:302-345)
		static string Pages(string seq, IEnumerable<string> steps) => EV + seq + ": EventSequenceInput m_strEventName=" + seq + " m_Events=" + string.Join(",", steps);

		/// <summary>
		/// Each name t becomes the sequence Tutorial_t with two steps: its page Tutorial_t_Page,
		/// then the shared Tutorial_LastPage. The science pages get the same two steps for
		/// Science_01 through Science_30, because ToString("00") pads 1 to 01. Adding a name here
		/// adds both the sequence line and the page line.
		/// </summary>
		static readonly string[] Tutorials = { "Trophy_Cat", "Trophy_Sub", "Stats_Over", "Stats_Dev", "Stats_Dat", "Stats_Cap", "Stats_Cal", "Highscore",
			"GL_Gam", "GL_Cat", "Multiplayer", "BuddyList", "Invitation", "Comp_Cap", "Comp_Dev", "Comp_High" };

		// main scene lines (syntax as Main)
		static readonly string[] ScreenLines = new[] {
			// the first visit (WS_ControlCenter.cs:2649): Prof's words, then ProfileDisplayScript.cs:1236 starts the room's tour
			Say("Chars_Dailytest_Aborted", "Prof", "Chars_Dailytest_Aborted", " m_strEventName=Chars_Dailytest_Aborted m_fDuration=3"),
			// the room's tour (WS_TutorialScript.cs:53), a page a step; WSTutorialScript.cs:88 shows arrows on steps 3, 4, 5 and 8
			Pages("Tutorial_WhiteSpace", Enumerable.Range(0, 10).Select(i => "Tutorial_WhiteSpace_" + i)),
			Say("Tutorial_WhiteSpace_0", "Prof", "Tutorial_WhiteSpace", " m_PosAncor=WS_TUTORIAL m_bPersistent=True"),
			// a tutorial's start and end (WS_TutorialScript.cs:79, :137): the start's end pages the sequence in (SequenceScript.cs:276)
			EV + "Tutorial_Start: EventCharTexChange m_strEventName=Tutorial_Start", EV + "Tutorial_End: EventCharTexChange m_strEventName=Tutorial_End",
			Say("Tutorial_LastPage", "Prof", "Tutorial_Last", " m_PosAncor=TUTORIAL m_bPersistent=True"),
			// the room's bubbles for these screens (EinsteinControl.cs:37, RoboControl.cs:30-51) and a game's (EinsteinControl.cs:109-136)
			Bubble("Robo", "TROPHY", "TBubble_TROPHY"), Bubble("Robo", "INVITE", "TBubble_INVITE"), Bubble("Robo", "OTHER_GAMES", "TBubble_OTHER_GAMES"),
			Bubble("Prof", "HELP_WS", "TBubble_HELP_WS"), Bubble("Prof", "HELP", "TBubble_HELP"), Bubble("Prof", "SCIENCE", "TBubble_SCIENCE"),
			Bubble("Prof", "SCIENCE_SITE", "TBubble_SCIENCE_SITE"),
			// the statistics' words and help (PlayerStatistics.cs:654-705), the list of profiles to compare with (:369-374, :526)
			Say("Chars_Statistics", "Prof", "Chars_Statistics", " m_strEventName=Chars_Statistics"),
			EV + "Chars_Statistics_Overview: EventThoughtBubble m_strEventName=Chars_Statistics_Overview m_strCharIdent=Prof m_strBubbleLocaIdent=TBubble_HELP_STAT_OVER m_strCallbackIdent=HELP_STAT_OVER",
			Bubble("Prof", "HELP_STAT_CAP", "TBubble_HELP_STAT_CAP"), Bubble("Prof", "HELP_STAT_DEV", "TBubble_HELP_STAT_DEV"), Bubble("Prof", "HELP_STAT_CAL", "TBubble_HELP_STAT_CAL"),
			Bubble("Prof", "COMPARE_CAPACITY", "TBubble_COMPARE_CAPACITY"), Bubble("Prof", "COMPARE_DEVELOPMENT", "TBubble_COMPARE_DEVELOPMENT"),
			"CompareRoot: CompareProfileList", EV + "CompareList: EventCompareList m_List=CompareRoot",
			// the trophy room's, highscores' and game list's help (TrophyRoomScript.cs:238-242, GameSetupDisplay.cs:567-614)
			Bubble("Prof", "HELP_TROPHY_CAT", "TBubble_HELP_TROPHY_CAT"), Bubble("Prof", "HELP_TROPHY_SUB", "TBubble_HELP_TROPHY_SUB"),
			Bubble("Prof", "HELP_HIGHSCORE", "TBubble_HELP_HIGHSCORE"), Bubble("Prof", "HELP_GL_CAT", "TBubble_HELP_GL_CAT"), Bubble("Prof", "HELP_GL_GAM", "TBubble_HELP_GL_GAM"),
			// the awareness question (WS_ControlCenter.cs:2572-2578, :1597-1785): the intro's end picks the question, the
			// question sequence has a step per question (PlayerAwarenessScript.cs:202), the answer's words end it
			Say("Awareness_Intro", "Prof", "Awareness_Intro", " m_strEventName=Awareness_Intro m_fDuration=3 m_strCallbackFunction=AwarenessIntroComplete"),
			Pages("Chars_PlayerAwareness", new[] { "Chars_PlayerAwareness_Say" }), Say("Chars_PlayerAwareness_Say", "Prof", "Chars_PlayerAwareness"),
			Pages("Chars_PlayerAwarenessQuestion", Enumerable.Range(0, 20).Select(i => "Chars_PlayerAwarenessQuestion_" + i)),
		}.Concat(Talk("Chars_Statistics_Capacity", "TB_HELP_STAT_CAP")).Concat(Talk("Chars_Statistics_Development", "TB_HELP_STAT_DEV"))
			.Concat(Talk("Chars_Statistics_Calendar", "TB_HELP_STAT_CAL")).Concat(Talk("Chars_Compare_Capacity", "TB_COMPARE_CAPACITY", "CompareList"))
			.Concat(Talk("Chars_Compare_Development", "TB_COMPARE_DEVELOPMENT", "CompareList")).Concat(Talk("Chars_TrophyRoom", "TB_HELP_TROPHY_CAT"))
			.Concat(Talk("Chars_TrophyRoom_Sub", "TB_HELP_TROPHY_SUB")).Concat(Talk("Chars_Highscore", "TB_HELP_HIGHSCORE"))
			.Concat(Enumerable.Range(1, 9).Select(i => Say("Tutorial_WhiteSpace_" + i, i == 4 || i == 6 ? "Robo" : "Prof", "Tutorial_WhiteSpace_" + i, " m_PosAncor=WS_TUTORIAL m_bPersistent=True")))
			.Concat(Enumerable.Range(0, 20).Select(i => Say("Chars_PlayerAwarenessQuestion_" + i, "Prof", "Chars_PlayerAwarenessQuestion_" + i, " m_bPersistent=True")))
			.Concat(new[] { "Correct", "Wrong" }.SelectMany(a => new[] { Pages("Chars_PlayerAwarenessAnswer_" + a, new[] { "Chars_PlayerAwarenessAnswer_" + a + "_Say" }),
				Say("Chars_PlayerAwarenessAnswer_" + a + "_Say", "Prof", "Chars_PlayerAwarenessAnswer_" + a, " m_fDuration=3 m_strCallbackFunction=FeedbackCompleted") }))
			// the menu tutorials (EinsteinControl.cs:46-108) and the science pages (WS_TutorialScript.cs:207, Science_ + the game's
			// two-digit scientbg): a page of Prof's words, then the closing page (SequenceScript.cs:180 closes from the last)
			.Concat(Tutorials.Select(t => "Tutorial_" + t).Concat(Enumerable.Range(1, 30).Select(i => "Science_" + i.ToString("00")))
				.SelectMany(t => new[] { Pages(t, new[] { t + "_Page", "Tutorial_LastPage" }), Say(t + "_Page", "Prof", t, " m_PosAncor=TUTORIAL m_bPersistent=True") }))
			.ToArray();

		// what a prefab held that the table lines can't say
		static readonly Dictionary<string, Action<GameObject>> Shapes = new Dictionary<string, Action<GameObject>> {
			["PlayerStatistics.m_DiagramPlane"] = go => ((MeshFilter)go.AddComponent(typeof(MeshFilter))).mesh.vertices = new Vector3[8],	// StatisticsGraph.cs:494 the capacity diagram's corners
		};

		/// <summary>
		/// A Data string of localPosition=100;0;0 parks an object beside the view, and -100 parks
		/// it on the other side. An s_Under entry puts a field's object under the named field's
		/// object, so it moves in and out with that parent. These entries sit beside fields the
		/// screens fill in code.
		/// </summary>
		static void AddScreens() {
			// the window's scale-out takes a moment and calls back from its objects' loop (AnimScaling.cs:152-198): its end shows
			// the next screen, whose scene loaded meanwhile has started (WS_ControlCenter.cs:2612-2622, TrophyRoomScript.cs:88)
			Lengths["AnimScaling.m_ScalingObjects"] = 1;
			// each screen's back button in the top left (LANBEVIAInterface.cs:54: ident BG_Quit leaves through Exit)
			Data["PlayerStatistics.m_StatisticsHeader/BG_Quit"] = "ButtonScript m_strIdent=BG_Quit";
			// its sections and the profile card wait beside the view until the code moves them in (PlayerStatistics.cs:734-735, :765-766,
			// :783-784 ..., out again :574-620), as the header and background, moved in as the statistics open (:567-569)
			foreach (string f in new[] { "m_SectionOverview", "m_SectionBrainCapacity", "m_SectionBrainDevelopment", "m_SectionCalender", "m_SectionUserData", "m_StatisticsHeader" })
				Data["PlayerStatistics." + f] = "Transform localPosition=100;0;0";
			// The profile card, the player data header, the background and the foreground wait on
			// the other side, at x = -100.
			foreach (string f in new[] { "m_ProfileCardTransform", "m_PlayerDataHeader", "m_StatisticsBG", "m_StatisticsFG" }) Data["PlayerStatistics." + f] = "Transform localPosition=-100;0;0";
			// This reads the scene's lines already in Loaded, so TrophyRoom and InviteMenu must be
			// loaded before AddScreens runs. Each root is named after its scene with Root added,
			// for example TrophyRoomRoot.
			foreach (string scene in new[] { "TrophyRoom", "InviteMenu" }) Loaded[scene] = Loaded[scene].Append(scene + "Root/BG_Quit: ButtonScript m_strIdent=BG_Quit").ToArray();
			// the statistics (PlayerStatistics.cs:320-415: every button but playerData has a number as param): the overview's
			// texts are its mode buttons, each section holds its buttons and texts
			string[] modes = { "m_BrainCapacityText", "m_BrainDevelopmentText", "m_CalendarText", "m_PlayerDataText" };
			// The params 0..3 follow the order of modes. Reordering the array changes which mode
			// each button asks for.
			for (int i = 0; i < 4; i++) Data["PlayerStatistics." + modes[i]] = "ButtonScript m_strIdent=ModeButton m_strCallbackParam=" + i;
			// The label starts with a space so it can follow other fields, and the localization
			// tag is appended right after it.
			string label = " m_strButtonText=x m_strLocalizationTag=";	// ButtonScript.cs:77 shows the tag's text
			// Current and Best both send param 0, so only their idents tell them apart.
			Data["PlayerStatistics.m_SectionBrainCapacity/Current"] = "ButtonScript m_strIdent=Capacity_Current m_strCallbackParam=0" + label + "score_selection_current";
			Data["PlayerStatistics.m_SectionBrainCapacity/Best"] = "ButtonScript m_strIdent=Capacity_Alltime m_strCallbackParam=0" + label + "score_selection_best";
			string[] periods = { "current", "recent", "alltime" };
			// The params 0..2 follow periods. Each caption's tag is graph_time_caption_ plus the
			// period, for example graph_time_caption_recent for param 1.
			for (int i = 0; i < 3; i++)
				Data["PlayerStatistics.m_SectionBrainDevelopment/" + periods[i]] = "ButtonScript m_strIdent=PeriodButton m_strCallbackParam=" + i + label + "graph_time_caption_" + periods[i];
			// The Back button of each of the three sections sends the same ident and param 0.
			foreach (string sec in new[] { "m_SectionBrainCapacity", "m_SectionBrainDevelopment", "m_SectionCalender" })
				Data["PlayerStatistics." + sec + "/Back"] = "ButtonScript m_strIdent=BackButton m_strCallbackParam=0";
			// Both compare buttons share an ident and param 0. Their labels reuse the thought
			// bubbles' loca keys.
			Data["PlayerStatistics.m_CompareButtonCap"] = "ButtonScript m_strIdent=CompareButton m_strCallbackParam=0" + label + "TBubble_COMPARE_CAPACITY";
			Data["PlayerStatistics.m_CompareButtonDev"] = "ButtonScript m_strIdent=CompareButton m_strCallbackParam=0" + label + "TBubble_COMPARE_DEVELOPMENT";
			// The month buttons share an ident: param 0 goes back and 1 goes forward.
			Data["PlayerStatistics.m_CalendarBack"] = "ButtonScript m_strIdent=MonthButton m_strCallbackParam=0";
			Data["PlayerStatistics.m_CalendarForward"] = "ButtonScript m_strIdent=MonthButton m_strCallbackParam=1";
			Data["PlayerStatistics.m_DayEntry/Day"] = "TextMesh MeshRenderer";	// :1010 a day's number
			// These objects move with the capacity section. The two lines below do the same for
			// the development and calendar sections.
			foreach (string f in new[] { "m_CompareButtonCap", "m_BuddyName_Capacity", "m_DiagramPlane" }) s_Under["PlayerStatistics." + f] = "m_SectionBrainCapacity";
			foreach (string f in new[] { "m_CompareButtonDev", "m_BuddyName_Development", "m_GraphPeriod", "m_GraphYLabel", "m_GraphXLabelLeft", "m_GraphXLabelRight", "m_Graph" })
				s_Under["PlayerStatistics." + f] = "m_SectionBrainDevelopment";
			foreach (string f in new[] { "m_CalendarBack", "m_CalendarForward", "m_MonthText", "m_CaldenderDays", "m_DayEntry" }) s_Under["PlayerStatistics." + f] = "m_SectionCalender";
			// The profile button is kept as a prefab. Cancel is the cancel button's param.
			Data["CompareProfileList.m_ProfileButton"] = "ButtonScript m_strIdent=CompareProfile";
			Data["CompareProfileList.m_CancelButton"] = "ButtonScript m_strIdent=CompareCancel m_strCallbackParam=Cancel";
			Prefabs.Add("CompareProfileList.m_ProfileButton");
			// the highscores (GameSetupDisplay.cs:718-985): a line for each of the top three, and the way back
			Lengths["GameSetupDisplay.m_HSHighscoreAncors3"] = 3;
			// Back carries only its ident here, with no param.
			Data["GameSetupDisplay.m_HighscoreScreen/Back"] = "ButtonScript m_strIdent=BackButton";
			// the screens the game list moves in (GameSetupDisplay.cs:611, :422; the casual games' never) wait beside the view
			foreach (string f in new[] { "m_HighscoreScreen", "m_MultiplayerSelectionPlane", "m_CasualSelectionPlane" }) Data["GameSetupDisplay." + f] = "Transform localPosition=100;0;0";
			// the trophy room (TrophyRoomScript.cs:125-139): the overview's texts are its category buttons
			Lengths["TrophyRoomScript.m_States"] = 2; Lengths["TrophyRoomScript.m_OverviewCategoryText"] = 8; Lengths["TrophyRoomScript.m_OverviewTrophyCategoryCount"] = 8;
			// Five arrays of six: slots, icons and gold, silver and bronze trophies, one entry per
			// category slot.
			foreach (string f in new[] { "Slots", "Icons", "GoldTrophies", "SilverTrophies", "BronzeTrophies" }) Lengths["TrophyRoomScript.m_TrophyCategory" + f] = 6;
			// Six transforms, one per slot. Fifteen icon textures cover icons 0..14.
			Lengths["TrophyRoomScript.m_TransformIn_Slots"] = 6; Lengths["TrophyRoomScript.m_TrophyCategoryIconTextures"] = 15;	// :351-366 icons 0..14
			// Each of the eight category texts is a button.
			Data["TrophyRoomScript.m_OverviewCategoryText"] = "ButtonScript m_strIdent=CategoryButton m_strCallbackParam=#";
			Data["TrophyRoomScript.m_BackButton"] = "ButtonScript m_strIdent=BackButton m_strCallbackParam=Back";
			// the invite menu (InviteScript.cs:60-82): the five share texts are its buttons
			Lengths["InviteScript.m_States"] = 2; Lengths["InviteScript.m_OverviewCategoryText"] = 5;
			// Five comma-separated params match the five texts, in order.
			Data["InviteScript.m_OverviewCategoryText"] = "ButtonScript m_strIdent=CategoryButton m_strCallbackParam=invite_email,invite_sms,invite_facebook,invite_google,invite_twitter";
			// the awareness question's four answer buttons (PlayerAwarenessScript.cs:142-171)
			Data["PlayerAwarenessScript.m_AnswerButtons"] = "ButtonScript m_strIdent=answer m_strCallbackParam=#";
			// the room tour's arrows and their numbers, hidden until their step (WSTutorialScript.cs:97-203; the 640x960 screen
			// takes the 4:3 arrows, HelperFunctions.GetScreenResolution)
			foreach (string a in new[] { "3", "4", "5", "6_01_4_3", "6_02_4_3" })
				Data["WSTutorialScript.m_ArrowStep" + a + "/Number"] = "TextMesh text=" + a.Substring(0, 1) + " MeshRenderer enabled=False";
			// the quit menu's buttons (ProfileDisplayScript.cs:3126-3192 tells them apart by ident and param)
			foreach (string b in new[] { "Quit", "Credits", "Legal", "Close" }) Data["ProfileDisplayScript.m_QuitMenu/" + b] = "ButtonScript m_strIdent=QuitMenuButton m_strCallbackParam=" + b;
			// The warning's Ok and Close share one ident and differ by param, as the quit menu's
			// buttons do.
			foreach (string b in new[] { "Ok", "Close" }) Data["ProfileDisplayScript.m_QuitWarning/" + b] = "ButtonScript m_strIdent=QuitWarningButton m_strCallbackParam=" + b;
			// the profile screen's planes, the quit menu, its warning and the credits wait beside the view until the code moves them in
			// (ProfileDisplayScript.cs:1543, :1633, :1781, :1840, :2880, :2892, :2906; out again :1346-1394, :3013, :3107, :2825), with their texts
			foreach (string f in new[] { "m_CreationNamePlane", "m_CreationGenderPlane", "m_CreationPlayerIconPlane", "m_DeletionPlane", "m_QuitMenu", "m_QuitWarning", "m_Credits" })
				Data["ProfileDisplayScript." + f] = "Transform localPosition=100;0;0";
			// These texts and the menu's background move in and out with m_QuitMenu.
			foreach (string f in new[] { "m_TextCredits", "m_TextProfiles", "m_TextLegal", "m_TextHeader", "m_QuitMenuBG" }) s_Under["ProfileDisplayScript." + f] = "m_QuitMenu";
			// The warning text and its background move with m_QuitWarning.
			foreach (string f in new[] { "m_WarningText", "m_QuitWarningBG" }) s_Under["ProfileDisplayScript." + f] = "m_QuitWarning";
			// the player data questions' planes, never moved in on this start (:1251-1299 moves them out)
			foreach (string f in new[] { "m_CreationBirthdayPlane", "m_CreationFoodPlane", "m_CreationCountryPlane", "m_ChangeCountryPlane", "m_PatchPlane" }) Data["ProfileDisplayScript." + f] = "Transform localPosition=100;0;0";
			// The birthday OK button and the three date drop-downs move with the birthday plane.
			foreach (string f in new[] { "m_BirthdayOkButton", "m_DropDownDay", "m_DropDownMonth", "m_DropDownYear" }) s_Under["ProfileDisplayScript." + f] = "m_CreationBirthdayPlane";
			// Both food buttons move with the food plane. The chained assignment gives them the
			// same parent.
			s_Under["ProfileDisplayScript.m_FoodButton"] = s_Under["ProfileDisplayScript.m_FoodButtonClear"] = "m_CreationFoodPlane";
			// Each country drop-down moves with its own plane, one for creating a profile and one
			// for changing the country.
			s_Under["ProfileDisplayScript.m_DropDownCountry"] = "m_CreationCountryPlane"; s_Under["ProfileDisplayScript.m_DropDownChangeCountry"] = "m_ChangeCountryPlane";
			s_Under["ProfileDisplayScript.m_PatchOkBtn"] = "m_PatchPlane";
			// the awareness question's window, moved away at its start and in for a question (PlayerAwarenessScript.cs:116, :623)
			foreach (string f in new[] { "m_AnswerButtons", "m_TextHeader", "m_WindowBG" }) s_Under["PlayerAwarenessScript." + f] = "m_Root";
			// the pager's buttons, beside the view until a sequence pages (SequenceScript.cs:100 moves them in, :269 out)
			Data["SequenceScript.m_Root"] = "Transform localPosition=20000;0;0";
			// The pager's three buttons move with m_Root, so parking m_Root at x = 20000 keeps all
			// three out of view until a sequence pages.
			foreach (string f in new[] { "m_BackButton", "m_ForwardButton", "m_CloseButton" }) s_Under["SequenceScript." + f] = "m_Root";
		}
	}
}
