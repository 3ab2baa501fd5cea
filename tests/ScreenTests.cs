// The room's other screens, each run from the start as a player would: statistics, highscores, trophy room,
// tutorials, awareness question, sound, invite and other apps, quit menu.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BrainHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Each Start resets the engine and the per-process statics but keeps the save folder, so a test
/// can run several program starts against the same saves. That folder is only emptied when the test
/// object is made and when it is disposed.
/// </summary>
public class ScreenTests : EngineTest {
	/// <summary>
	/// Holds the echoed lines of every start in the test, so a Contains check can match a line
	/// printed by an earlier start.
	/// </summary>
	readonly List<string> m_Printed = new List<string>();
	readonly StringWriter m_Console = new StringWriter();	// the stand-ins' [ad], [gpg] and [webview] lines
	Player m_Player;

	/// <summary>
	/// Redirects Console output for the whole process into m_Console. The [ad], [gpg] and [webview]
	/// checks read their lines from there rather than from the player's echo.
	/// </summary>
	public ScreenTests() { Console.SetOut(m_Console); }

	static WS_ControlCenter CC() => (WS_ControlCenter)GameObject.Find("WS_ControlCenter").GetComponent(typeof(WS_ControlCenter));
	string Save(params string[] path) => Path.Combine(new[] { m_strDataPath, "Save" }.Concat(path).ToArray());

	// a start of the program (finding the saves of the last), then the commands typed
	void Start(params string[] commands) {
		Engine.Reset();
		// Clears the cached settings and sets the sound state back to 2. Without this, a start
		// would reuse the previous start's values instead of reading settings.xml.
		NewProcess();
		m_Player = new Player { Echo = m_Printed.Add };
		m_Player.Start();
		Do(commands);
	}

	void Do(params string[] commands) {
		foreach (string c in commands) m_Player.Do(c);
		// Errors is checked after each batch, so a command that found nothing to touch fails the
		// test at once.
		Assert.Equal(0, m_Player.Errors);
	}

	/// <summary>
	/// The trailing quit ends the program after the profile is written, so the next Start finds the
	/// profile on the profile screen.
	/// </summary>
	void Create(string name) => Start("touch Create profile", "type " + name, "touch create", "touch female", "touch m_IconButtonArray2", "quit");

	// Anna's first visit of the room: the daily test left, the room's tutorial closed
	void InRoom() {
		Create("Anna");
		Start("touch Anna", "wait 3", "touch m_CloseButton", "wait 2");
		Assert.Equal(WS_STATE.WS_IDLE, CC().GetState());
	}

	[Fact]
	public void StatisticsShowsEachSectionComparesAndOpensTheLeaderboard() {
		// Bob is created first so that he is there as a buddy to compare with; the later Create of
		// Anna does not remove him.
		Create("Bob");
		InRoom();
		Do("touch Einstein", "wait 2", "touch Brain capacity", "wait 2", "touch Best");
		Assert.Contains("[text] m_PlayerStatisticsTitle: Brain capacity", m_Printed);
		Assert.Contains("[text] m_CapacityHeader: Best", m_Printed);
		Do("touch CompareButton 0", "touch Bob", "wait 1");
		Assert.Contains("[text] m_BuddyName_Capacity: Bob", m_Printed);
		Do("touch Back", "wait 2", "touch Brain development", "wait 2", "touch Last 4 weeks", "touch All time");
		Assert.Contains("[text] m_GraphXLabelRight: This week", m_Printed);
		Assert.Contains("[text] m_GraphPeriod: All time", m_Printed);
		Do("touch CompareButton 0", "touch Bob", "wait 1");	// Bob's graph beside Anna's, Anna stays the player
		Assert.Contains("[text] m_BuddyName_Development: Bob", m_Printed);
		Assert.Equal("Anna", CC().m_ProfileHandler.GetActiveProfile());
		// Taken before the calendar is opened, because one back step shows the previous month. In
		// January, AddMonths(-1) gives December of the year before, which is why the year is also
		// read from last.
		DateTime last = DateTime.Now.AddMonths(-1);
		CC().m_ProfileHandler.SetAchievedTrophy("01_calc_simple_calc", 1, true);	// a trophy this month: its day shows it (PlayerStatistics.cs:1218)
		Do("touch Back", "wait 2", "touch Calendar", "wait 2", "touch m_CalendarBack");
		Assert.Contains("[text] m_MonthText: " + HelperFunctions.GetLocalization().GetLocalized("Month" + last.Month) + "  " + last.Year, m_Printed);
		Do("touch Back", "wait 2", "touch Leaderboard");
		Assert.Contains("[gpg] showLeaderboard", m_Console.ToString());
		// Opening the statistics screen leaves its ident in Anna's private profile file.
		Assert.Contains("ident=\"PLAYERSTATS\"", File.ReadAllText(Save("Anna", "profile_priv.sav")));
	}

	[Fact]
	public void HighscoresShowTheTopThreeOfAGamePlayed() {
		InRoom();
		// Each pass records a score and then refreshes the statistics for that game. This is the
		// same pair of calls a game's end makes, so the highscore list sees both scores.
		foreach (int score in new[] { 1500, 2100 }) {	// two games' ends, as GameMgr.RetrieveScore records them
			CC().m_ProfileHandler.SetScore("01_calc_simple_calc", score);
			CC().m_StatisticsManager.GetStatisticsScript().SetStatisticScores("01_calc_simple_calc");
		}
		Do("touch Robo", "wait 2", "touch Calculation", "wait 2", "touch HighScore 0", "wait 3");
		Assert.Contains("[text] m_HSGameIdent: Simple Calculation", m_Printed);
		int first = m_Printed.IndexOf("[text] Highscore: 2100");
		// Both lines must be present, and 2100 must come first: if 1500 were missing, IndexOf
		// would return -1 and the check would fail.
		Assert.True(first >= 0 && m_Printed.IndexOf("[text] Highscore: 1500") > first);	// best first
		Assert.Contains("[text] PlayerName: Anna", m_Printed);
		Assert.Contains("[text] Highscore: - -", m_Printed);	// no third score
		Assert.Contains("[text] m_GraphPeriod: Last 7 days", m_Printed);
		Assert.Contains("ident=\"HIGHSCORES\"", File.ReadAllText(Save("Anna", "profile_priv.sav")));
		Do("touch Back", "wait 2");
		Assert.Contains("[text] m_TextTransform: 2100", m_Printed);	// the game list's best score
	}

	[Fact]
	public void TrophyRoomShowsTheTrophiesWon() {
		InRoom();
		// A value of 2 gives the first two levels at once, so the header counts 2 trophies.
		CC().m_ProfileHandler.SetAchievedTrophy("01_calc_simple_calc", 2, true);	// bronze and silver, as a result screen gives them
		Do("touch Trophies", "wait 2");
		Assert.Contains("[text] m_HeaderTrophyCount: 2 trophies won", m_Printed);
		Assert.Contains("[text] m_OverviewTrophyCategoryCount2: 2", m_Printed);
		Do("touch Calculation", "wait 2");
		Assert.Contains("[text] m_HeaderTitle: Trophies - Calculation", m_Printed);
		Assert.Contains("[text] m_HeaderTrophyCount: 2 Trophies", m_Printed);
		Do("touch Back", "wait 2", "touch BG_Quit", "wait 2");
		// The interstitial is written to the console, so it is looked for in m_Console.
		Assert.Contains("[ad] interstitial AfterTrophyRoom", m_Console.ToString());
		Assert.Equal(WS_STATE.WS_IDLE, CC().GetState());
	}

	[Fact]
	public void TutorialsPageWithArrowsAndGoBack() {
		Create("Anna");
		// Three forward presses take the first-visit tutorial to its third page. No wait after the
		// start skips the daily test.
		Start("touch Anna", "wait 3", "touch m_ForwardButton", "touch m_ForwardButton", "touch m_ForwardButton");
		Assert.Contains("[text] TextLine0: What a pity. Try the daily test again later.", m_Printed);	// the first visit
		Assert.Contains("[text] Number: 3", m_Printed);	// the third page's arrow
		Do("touch m_BackButton", "touch m_CloseButton", "wait 2", "touch Einstein", "wait 2", "touch Help", "wait 2");
		Assert.Contains("[text] TextLine0: Choose brain capacity, brain / development or the calendar.", m_Printed);
		Do("touch m_ForwardButton", "touch m_ForwardButton", "wait 2");	// the last page closes
		Assert.Contains("[text] TextLine0: That's all. Tap the arrow to go / back.", m_Printed);
		Assert.Equal(WS_STATE.WS_STATISTICS, CC().GetState());
		// Magic Dice has not been played in this profile, so opening it shows its tutorial before
		// the game starts.
		Do("touch BG_Quit", "wait 2", "touch Robo", "touch Logic", "touch Magic Dice", "wait 2");	// a game's first time: its tutorial
		Assert.Equal(WS_STATE.WS_TUTORIAL, CC().GetState());
		Do("touch m_ForwardButton", "touch m_ForwardButton", "wait 5");	// its page, the closing page, then the game
		Assert.True(CC().m_GameSetup.GetCurrentGameMgr().IsGameStarted());
	}

	[Fact]
	public void AwarenessQuestionOnTheSecondDayIsAnsweredAndCounted() {
		InRoom();
		// Quitting writes Anna's profile. It is then loaded, edited and written back before the
		// next Start reads it.
		Do("quit");
		Profile p = WS_ProfileIO.LoadProfile("Anna");
		p.m_GamePlayed[0] = DateTime.Now.AddDays(-1);	// Anna played yesterday, two correct answers so far
		p.m_awarenessQuestionsCorrectCnt = 2;
		WS_ProfileIO.WriteSingleProfile(p);
		Start("touch Anna", "wait 4");
		Assert.Contains("[text] TextLine0: Let's see how attentive you are, Anna.", m_Printed);
		Assert.Equal(WS_STATE.WS_FEEDBACK, CC().GetState());
		PlayerAwarenessScript paq = (PlayerAwarenessScript)GameObject.Find("PlayerAwarenessRoot").GetComponent(typeof(PlayerAwarenessScript));
		// The right button is read from the script's private field, so the test does not depend on
		// which question was drawn.
		int right = (int)typeof(PlayerAwarenessScript).GetField("correctAnswerIdOfButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(paq);
		Do("touch m_AnswerButtons" + right, "wait 4");
		Assert.Contains("[text] TextLine0: Correct, well observed!", m_Printed);
		Assert.Equal(WS_STATE.WS_IDLE, CC().GetState());
		p = WS_ProfileIO.LoadProfile("Anna");
		// The profile stores the asked question as one above the index the script reports.
		Assert.Equal(paq.GetAwarenessQuestionIndex() + 1, p.m_lastAwarenessQuestionAskedIdx);
		Assert.Equal(3, p.m_awarenessQuestionsCorrectCnt);
		Assert.Equal(1, CC().m_ProfileHandler.getAchievedGameTrophy("achievementAwarenessQuestions"));	// bronze at three
		Do("quit");	// the next question day, across New Year: played 29, 30 and 31 December (asked on the 31st), then today
		p = WS_ProfileIO.LoadProfile("Anna");
		// Play dates on the last three days of the previous year, with the question asked on the
		// last of them. This tests that the next question day is found across the change of year.
		int year = DateTime.Now.Year - 1;
		p.m_GamePlayed = new List<DateTime> { new DateTime(year, 12, 29), new DateTime(year, 12, 30), new DateTime(year, 12, 31) };
		p.m_PAQAsked = new DateTime(year, 12, 31);
		WS_ProfileIO.WriteSingleProfile(p);
		Start("touch Anna", "wait 4");
		Assert.Equal(WS_STATE.WS_FEEDBACK, CC().GetState());
		paq = (PlayerAwarenessScript)GameObject.Find("PlayerAwarenessRoot").GetComponent(typeof(PlayerAwarenessScript));
		right = (int)typeof(PlayerAwarenessScript).GetField("correctAnswerIdOfButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(paq);
		// Picks another of the three buttons: if the right one is 2, the touch goes to button 0.
		Do("touch m_AnswerButtons" + (right + 1) % 3, "wait 4");
		Assert.Contains("[text] TextLine0: Sorry, that was wrong.", m_Printed);
		// A question answered wrong no longer appears among the questions that may be asked next.
		Assert.DoesNotContain(paq.GetAwarenessQuestionIndex(), CC().m_ProfileHandler.GetPossibleAwarenessQuestions());	// not asked next
	}

	[Fact]
	public void SoundButtonCyclesAndSavesTheSetting() {
		InRoom();
		// NewProcess left the state at 2, so the presses go 1, 0, 2. Each press is written to
		// settings.xml at once.
		foreach (string state in new[] { "1", "0", "2" }) {
			Do("touch SOUND");
			Assert.Contains("<setting ident=\"sound\" value=\"" + state + "\" />", File.ReadAllText(Save("settings.xml")));
			Assert.Equal(state, SoundManager.SoundState().ToString());
		}
		// This press sets the state to 1. NewProcess resets the in-memory state to 2, so reading 1
		// after the restart shows it came from settings.xml.
		Do("touch SOUND", "quit");	// effects only, read back by the next start
		Start("touch Anna", "wait 3");
		Assert.Equal(1, SoundManager.SoundState());
		// From 1, the next press moves on to 0.
		Do("touch SOUND");
		Assert.Contains("<setting ident=\"sound\" value=\"0\" />", File.ReadAllText(Save("settings.xml")));
	}

	[Fact]
	public void InviteSharesFiveWaysAndOtherAppsOpenTheWebsite() {
		InRoom();
		Do("touch Invite friends", "wait 2", "touch E-mail", "touch SMS", "touch Facebook", "touch Google+", "touch Twitter");
		// Every share target gets the same URL-encoded invitation text after its own prefix.
		foreach (string url in new[] { "mailto:?body=", "sms:?body=", "https://www.facebook.com/sharer/sharer.php?u=", "https://plus.google.com/share?url=", "https://twitter.com/intent/tweet?text=" })
			Assert.Contains("[url] " + url + "Tell%20your%20friends%20about%20the%20Brain%20Trainer%21", m_Printed);
		Do("touch BG_Quit", "wait 2", "touch More games");
		Assert.Contains("[ad] interstitial AfterInvite", m_Console.ToString());
		Assert.Contains("[url] http://www.publisher.example/category/games", m_Printed);
	}

	[Fact]
	public void QuitMenuShowsCreditsAndLegalThenQuits() {
		InRoom();
		// Waiting seven seconds lets the credits move on to their second page.
		Do("touch ButtonQuit", "touch Credits", "wait 7");
		Assert.Contains("[text] m_CreditTextHeader(Clone): Einstein™ Brain Trainer", m_Printed);
		Assert.Contains("[text] m_CreditTextSubHeader(Clone): Windows® & Mac® version", m_Printed);	// the next page
		Do("touch ButtonQuit", "touch Legal", "touch WS_BACK", "touch Legal", "key Escape");	// the power button ends the credits; the back key closes a page
		Assert.Contains("[webview] Legal notes", m_Console.ToString());
		// Splitting on the marker and subtracting one counts its occurrences: one for WS_BACK and
		// one for the Escape key.
		Assert.Equal(2, m_Console.ToString().Split("[webview] closed").Length - 1);
		Do("touch QuitMenuButton Close");
		Assert.Equal(WS_STATE.WS_IDLE, CC().GetState());
		// Only lines printed after this index are compared, so earlier screens' text does not
		// count.
		int from = m_Printed.Count;
		Do("key Escape");	// in the room the back key brings the quit warning alone, not the menu
		Assert.Equal(new[] { "[text] m_WarningText: Do you really want to / quit the game?" }, m_Printed.Skip(from).Where(l => l.StartsWith("[text]")));
		Do("touch QuitWarningButton Close");
		Assert.Equal(WS_STATE.WS_IDLE, CC().GetState());
		// Close on the warning cancels the first Quit, so the program is still running after the
		// second Quit until Ok is touched.
		Do("touch ButtonQuit", "touch QuitMenuButton Quit", "touch QuitWarningButton Close", "touch QuitMenuButton Quit");
		Assert.False(m_Player.Quit);
		Do("touch QuitWarningButton Ok");
		Assert.True(m_Player.Quit);
	}
}
