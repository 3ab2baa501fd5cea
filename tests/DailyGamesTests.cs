// The daily games, each opened as a player opens it (GameTest.OpenGame) and answered through the host's
// scene: the right and the wrong answer are read from what the game set for the challenge. Then the rules of
// GameLogicBase these games rest on: the time bonus along curve_start and the timer, the difficulty within 1..5.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BrainHost;
using UnityEngine;
using Xunit;

public class DailyGamesTests : GameTest {
	/// <summary>
	/// Only non-public instance fields declared on the object's own type are found. A private field
	/// of a base class gives null, and GetValue then throws.
	/// </summary>
	static object Get(object o, string field) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	static bg_ScoreData Score() { var s = new bg_ScoreData(); Mgr().m_GameLogic.RetrieveHighscore(ref s); return s; }
	/// <summary>
	/// The newest score is taken as the last entry; with no entry, Last throws.
	/// </summary>
	static int ProfileScore(string ident) => ControlCenter().m_ProfileHandler.GetScores(ident).Last().score;

	// the button naming the ink of the word to answer, or another shown colour (StroopTestGameLogic.cs:443-460, :578)
	static string Ink(StroopTestGameLogic g, bool right) {
		Color ink = ((Transform[])Get(g, "m_GameGrid"))[(int)Get(g, "m_iSelectedItem")].Find("Word").renderer.material.color;
		// The colour is matched on red, green and blue only, so the ink's alpha does not matter.
		string name = ((string[])Get(g, "m_LocaColorArray"))[Array.FindIndex(g.m_ColorArray, c => c.r == ink.r && c.g == ink.g && c.b == ink.b)];
		// The condition reads (p == name) == right, and buttons without a param are skipped.
		return g.m_ButtonArray.Select(b => b.m_strCallbackParam).First(p => p != "" && p == name == right);
	}

	[Fact]
	public void StroopJudgesTheInkNotTheWord() {
		Player player = OpenGame("01_daily_stroop_test");
		var g = (StroopTestGameLogic)Mgr().m_GameLogic;
		player.Do("wait 1");	// the buttons take input once the words have faded in (:184-213)
		Assert.Contains(player.Do("look"), l => Regex.IsMatch(l, @"/Word \{ in [01],[01],[01],1\} "".+"" at [-\d.]+,[-\d.]+,-0\.9$"));	// the active word stands forward in its ink
		player.Do("touch " + Ink(g, true));
		Assert.Same(g.m_RightWrongTex[0], g.m_RightWrongDisplay.renderer.material.mainTexture);
		player.Do("touch " + Ink(g, false));
		Assert.Same(g.m_RightWrongTex[1], g.m_RightWrongDisplay.renderer.material.mainTexture);
		// a new profile plays DA 2 (GameMgr.cs:200-207): 60 for the right word, 25 off for the wrong one, times 14 over the words (GameLogicBase.cs:442)
		bg_ScoreData s = Score();
		// Example: 7 words give m = 2, so 120 points and a 50 penalty.
		float m = 14f / g.m_iTotalMaxItems;
		Assert.Equal(((int)(60 * m), (int)(25 * m)), (s.iCorrectTaskPoints, s.iFailedTaskPenalty));
		Assert.Equal(s.iCorrectTaskPoints - s.iFailedTaskPenalty, s.iTotalScore);
		// This touches m_iSelectedItem + 1 times, once for each word still to answer.
		for (int left = (int)Get(g, "m_iSelectedItem"); left >= 0; left--) player.Do("touch " + Ink(g, true));
		Assert.Equal(1, Mgr().GetSuccesses(true));	// the last word ends the challenge (:320-346)
		Assert.Equal(3, g.GetDifficulty());	// all words but one right: one DA up (GameLogicBase.cs:255-262)
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void ScalesJudgesTheHeaviestObject() {
		Player player = OpenGame("02_daily_scales");
		var g = (Logic_Scales)Mgr().m_GameLogic;
		int heaviest = (int)Get(g, "m_iHeaviestObjIdx");	// a button's ident and param are its place (Logic_Scales.cs:1146-1153)
		player.Do("touch " + heaviest + " " + heaviest);
		Assert.Equal((1, 0), (Mgr().GetSuccesses(true), Mgr().GetSuccesses(false)));
		player.Do("wait 1");
		// This is the next object index, never the heaviest while there are two or more objects.
		int other = ((int)Get(g, "m_iHeaviestObjIdx") + 1) % (int)Get(g, "m_iNumObjects");
		player.Do("touch " + other + " " + other);
		Assert.Equal((1, 1), (Mgr().GetSuccesses(true), Mgr().GetSuccesses(false)));
		bg_ScoreData s = Score();	// 20 challenges: times 14/20
		// 60 * 0.7 = 42, and 25 * 0.7 = 17.5, truncated to 17.
		Assert.Equal(((int)(60 * 0.7f), (int)(25 * 0.7f)), (s.iCorrectTaskPoints, s.iFailedTaskPenalty));
		// three challenges a level: each object on a button stands on a scale (:247, :300-420); not DA 4, whose four scales
		// retry from a pool not refilled (:536-550) and leave an object off about once in 40 challenges
		foreach (int d in new[] { 1, 1, 1, 2, 2, 2, 3, 3, 3, 5, 5, 5 }) {
			g.SetDifficulty(d, d);
			g.m_iGameSuccesses = 0;
			AnswerScales(player, true);	// the next challenge comes at d
			Assert.Equal(Objects(player.Do("buttons"), "ButtonTexObj"), Objects(player.Do("look"), "TexObj"));
		}
		Assert.Equal(0, player.Errors);
	}

	static string[] Objects(List<string> lines, string field) => lines.SelectMany(l => Regex.Matches(l, @"\.m_" + field + @"(\d)")).Select(m => m.Groups[1].Value).Distinct().Order().ToArray();

	// the answer to the sum last printed, or a wrong one
	string Sign(bool right) {
		// 18 is the length of "[text] m_SumText: ".
		string sum = Printed.Last(l => l.StartsWith("[text] m_SumText: ")).Substring(18);
		// Spaces are dropped so each signed term parses: "3 - 5 + 2" gives 3, -5 and +2, summing
		// to 0.
		int v = Regex.Matches(sum.Replace(" ", ""), @"[-+]?\d+").Sum(m => int.Parse(m.Value));
		string s = v > 0 ? "Positive" : v < 0 ? "Negative" : "Zero";
		// A wrong answer is Zero, or Positive when the right one is Zero.
		return right ? s : s == "Zero" ? "Positive" : "Zero";
	}

	[Fact]
	public void PosNegZeroJudgesTheSumsSign() {
		Player player = OpenGame("03_daily_pos_neg_zero");
		player.Do("touch " + Sign(true));
		Assert.Equal(1, Mgr().GetSuccesses(true));
		player.Do("wait 1");
		player.Do("touch " + Sign(false));
		Assert.Equal(1, Mgr().GetSuccesses(false));
		bg_ScoreData s = Score();	// 7 challenges: times 14/7
		// 14 / 7 = 2, so 60 and 25 are doubled.
		Assert.Equal((120, 50), (s.iCorrectTaskPoints, s.iFailedTaskPenalty));
		// Five more right answers finish the seven challenges.
		for (int i = 0; i < 5; i++) {
			player.Do("wait 1");
			player.Do("touch " + Sign(true));
		}
		int total = ProfileScore("03_daily_pos_neg_zero");
		Assert.Contains("[text] m_TotalScoreText: " + total, Printed);
		Assert.Equal(total, ControlCenter().m_DailyTest.GetAvgScore());	// the daily test's result holds its score (WS_DailyTest.cs:183-196)
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void CountCubesJudgesTheTypedCount() {
		Player player = OpenGame("04_daily_count_cubes");
		var g = (Logic_count_cubes)Mgr().m_GameLogic;
		int count = (int)Get(g, "m_iCubeCnt");
		Assert.Contains("[colour] m_NumpadDisplay: " + count + " in 0,0.75,0", player.Do("type " + count));	// NumpadScript.cs:221 green
		Assert.Equal(1, Mgr().GetSuccesses(true));
		player.Do("wait 1");
		count = (int)Get(g, "m_iCubeCnt");
		// The digit count stays the same: 19 becomes 18 and 42 becomes 43, so 99 never turns into
		// 100.
		var lines = player.Do("type " + (count % 10 == 9 ? count - 1 : count + 1));	// as many digits: judged at once (Logic_count_cubes.cs:165)
		Assert.Equal(1, Mgr().GetSuccesses(false));
		Assert.Contains("[text] m_RightAnswerText: " + count, lines);
		bg_ScoreData s = Score();
		Assert.Equal(((int)(60 * 0.7f), (int)(25 * 0.7f)), (s.iCorrectTaskPoints, s.iFailedTaskPenalty));
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void WordMemorizationFindsTheTypedWords() {
		Player player = OpenGame("05_daily_word_memorization");
		var g = (WordMemorizationGameLogic)Mgr().m_GameLogic;
		string[] words = (string[])Get(g, "m_strWordArray");
		// The shown words are the first GetGridSize entries of the play list.
		string[] grid = ((int[])Get(g, "m_iPlayWordList")).Take(g.GetGridSize()).Select(i => words[i]).ToArray();
		player.Do("touch done");	// the words go, the keyboard comes (:1036, :870)
		Assert.Contains("[text] Word: " + grid[3], player.Do("type " + grid[3]));	// found, it shows in its box again
		Assert.True(((bool[])Get(g, "m_bWordFlags"))[3]);
		Assert.Contains("[text] m_FeedbackMsg: Wrong word!", player.Do("type " + words.First(w => !grid.Contains(w))));
		player.Do("touch WS_KEYBOARD OK");	// the keyboard goes, the buttons come back (:148-155)
		Assert.Contains("[colour] Word: " + grid[0] + " in 1,0,0", player.Do("touch done"));	// the words not found show in red
		player.Do("touch finish");
		Assert.Contains("[text] m_RightAnswersText: 1", Printed);
		Assert.Contains("[text] m_WrongAnswersText: " + (grid.Length - 1), Printed);
		Assert.Contains("[text] m_TotalScoreText: " + ProfileScore("05_daily_word_memorization"), Printed);
		Assert.Equal(1, g.m_iHighestDA);	// half the words or fewer: one DA down (GameLogicBase.cs:284-290)
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void CountingTestJudgesThePace() {
		Player player = OpenGame("06_daily_counting_test");
		var g = (Counting_Test)Mgr().m_GameLogic;
		player.Do("wait " + ((float)Get(g, "m_fTreshold") + 1));	// slower than the threshold: counted, not raced (Counting_Test.cs:154)
		player.Do("touch m_DoneButton");
		Assert.Equal(1, Mgr().GetSuccesses(true));
		Assert.Equal(3, g.m_iHighestDA);	// a right count raises the highest DA (GameLogicBase.cs:272-277)
		int total = ProfileScore("06_daily_counting_test");
		Assert.True(total > 840);	// 60 points times 14 and a time bonus
		Assert.Contains("[text] m_TotalScoreText: " + total, Printed);
		Assert.Equal(0, player.Errors);
	}

	static void AnswerScales(Player player, bool right) {
		var g = (Logic_Scales)Mgr().m_GameLogic;
		// A right answer picks the heaviest object; a wrong one picks the next index, wrapping to
		// 0.
		int i = ((int)Get(g, "m_iHeaviestObjIdx") + (right ? 0 : 1)) % (int)Get(g, "m_iNumObjects");
		player.Do("touch " + i + " " + i);
		// The wait gives the next challenge time to come.
		player.Do("wait 1");
	}

	// a right answer's time bonus (GameLogicBase.cs:373-395): 95-100% of its points up to curve_start (2 s for the scales),
	// falling to nothing at the end of the timer (30 s at DA 2); a timeout is a wrong answer without bonus
	[Fact]
	public void TimeBonusFallsFromCurveStartToTheTimersEnd() {
		Player player = OpenGame("02_daily_scales");
		AnswerScales(player, true);
		float t1 = Mgr().GetTimeTotal();
		player.Do("wait 14");
		AnswerScales(player, true);
		float t2 = Mgr().GetTimeTotal() - t1;
		// The first answer lands inside curve_start and the second after it.
		Assert.True(t1 < 2f && t2 > 2f);
		// The third challenge runs out its 30 s and counts as wrong.
		player.Do("wait 30");
		Assert.Equal((2, 1), (Mgr().GetSuccesses(true), Mgr().GetSuccesses(false)));
		// The first term falls from 60 to 57 over the first 2 s, at 1.5 a second. The second falls
		// from 57 at 2 s to 0 at 30 s, at 57/28 a second. The lower bound allows under 1 lost to
		// truncation per term.
		float bonus = 60 - 3f / 2f * t1 + 57 - 57f / 28f * (t2 - 2f);	// each truncated, then all times 14/20
		bg_ScoreData s = Score();
		Assert.InRange(s.iTimeBonus, (int)((bonus - 2) * 0.7f), (int)(bonus * 0.7f));
		// Two right answers give 120 * 0.7 = 84, and one timeout gives 17.
		Assert.Equal(((int)(120 * 0.7f), (int)(25 * 0.7f)), (s.iCorrectTaskPoints, s.iFailedTaskPenalty));
		Assert.Equal(0, player.Errors);
	}

	// the difficulty (GameLogicBase.cs:295-337): at DA 2 a wrong answer steps down, never below 1; below the highest DA
	// two right answers in a row step up, counted from the wrong ones before; at 5 it stays
	[Fact]
	public void DifficultyMovesWithinOneToFive() {
		Player player = OpenGame("02_daily_scales");
		GameLogicBase g = Mgr().m_GameLogic;
		AnswerScales(player, false);
		Assert.Equal(1, g.GetDifficulty());
		AnswerScales(player, false);
		Assert.Equal(1, g.GetDifficulty());
		AnswerScales(player, true);
		AnswerScales(player, true);
		Assert.Equal(1, g.GetDifficulty());	// -1, 0, 1
		AnswerScales(player, true);
		Assert.Equal(2, g.GetDifficulty());
		g.SetDifficulty(5, 5);
		g.m_iGameSuccesses = 4;	// a fifth right answer in a row (20 challenges / 4) would step up
		AnswerScales(player, true);
		// At 5 the difficulty does not rise, and the run of successes is cleared to 0.
		Assert.Equal((5, 5, 0), (g.GetDifficulty(), g.m_iHighestDA, g.m_iGameSuccesses));
		AnswerScales(player, true);	// a challenge at DA 5
		Assert.Equal(5, Mgr().GetSuccesses(true));
		Assert.Equal(0, player.Errors);
	}
}
