// Playing from the room: a single game to its result screen, the brain workout, the daily test, the hot seat.
// Where the job is the chain, not the game, the games are played as a hasty player plays them: the game's buttons
// touched in turn (or digits typed) until its result screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using BrainHost;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest {
	string Priv() => File.ReadAllText(Path.Combine(m_strDataPath, "Save", "Anna", "profile_priv.sav"));

	// plays the game on screen to its result screen, closing a game's tutorial (its first time)
	void PlayToResult(Player player) {
		// At most 400 rounds. i % b.Length cycles through the buttons, and a game with no buttons
		// gets the digits 0 to 9 typed in turn.
		for (int i = 0; i < 400; i++) {
			if (ControlCenter().GetState() == WS_STATE.WS_TUTORIAL) player.Do("touch m_CloseButton");
			var lines = player.Do("buttons");
			// A ContinueButton means the result screen is up.
			if (lines.Any(l => l.Contains("/ContinueButton "))) return;
			// Takes the bracketed param of each game button. BG_Quit is left out so the hasty
			// player never leaves the game.
			string[] b = lines.Select(l => Regex.Match(l, @"^\[button\] GameRoot/.*? \[(.*?)\]").Groups[1].Value.Trim())
				.Where(b => b != "" && !b.StartsWith("BG_Quit")).ToArray();
			player.Do(b.Length > 0 ? "touch " + b[i % b.Length] : "type " + i % 10);
		}
		Assert.Fail("no result screen");
	}

	/// <summary>
	/// Singleline lets .*? cross lines. Being lazy, it stops at the first &lt;/game&gt; after this
	/// ident.
	/// </summary>
	string Entry(string ident) => Regex.Match(Priv(), "<game ident=\"" + ident + "\".*?</game>", RegexOptions.Singleline).Value;
	/// <summary>
	/// The total of the result screen shown last.
	/// </summary>
	int Total() => int.Parse(Printed.Last(l => l.StartsWith("[text] m_TotalScoreText: ")).Split(": ")[1]);

	[Fact]
	public void SingleGameToResultSavesTheScore() {
		const string DICE = "06_logic_magic_dice";
		Player player = OpenGame(DICE);
		player.Do("touch BG_Quit");	// leaving the game: the category list again, nothing scored, nothing of the game left
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.DoesNotContain(Engine.AllObjects(), g => g.name == "GameRoot");
		Assert.Contains("<first score=\"0\"", Entry(DICE));
		player.Do("touch Logic");
		player.Do("touch Magic Dice");	// no tutorial the second time
		// Waits at most 6 s for the game manager.
		for (int i = 0; i < 6 && Mgr() == null; i++) player.Do("wait 1");
		for (int i = 0; i < 12 && !Mgr().IsHighscoreDisplay(); i++) {	// each right: the die the game marked correct
			int right = F("m_idxCorrectButton");
			player.Do("touch " + right + " " + right);
		}
		PlayToResult(player);
		// Difficulty is read on the result screen, before Continue, to compare with the saved
		// dynamicDA.
		int score = Total(), da = Mgr().GetDifficulty();
		Assert.Contains("[text] m_GameText: Magic Dice", Printed);
		Assert.Contains("[text] m_RightAnswersText: 6", Printed);
		Assert.Contains("[text] m_EventText: New trophy!", Printed);	// a first score of 1000 or more: the high score and a trophy
		Assert.Contains("<first score=\"" + score + "\"", Entry(DICE));
		Assert.Matches("<game_highscores game_highscores=\"06_logic_magic_dice_highscore\" score=\"" + score + "\"", Priv());
		Assert.Matches("<game_stat ident=\"06_logic_magic_dice\">\\s*<value value=\"" + score + "\"", Priv());	// the statistics
		// Trophy level is 3 from 2000, 2 from 1500, otherwise 1. For example, 1700 gives 2.
		Assert.Matches("<game_trophy ident=\"06_logic_magic_dice\" value=\"" + (score >= 2000 ? 3 : score >= 1500 ? 2 : 1), Priv());
		player.Do("touch ContinueButton");
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.DoesNotContain(Engine.AllObjects(), g => g.name == "GameRoot");
		Assert.Contains("dynamicDA=\"" + da + "\"", Entry(DICE));	// the difficulty reached
		player.Do("touch Logic");
		player.Do("touch Magic Dice");
		PlayToResult(player);
		player.Do("touch ReplayButton");
		for (int i = 0; i < 6 && !(Mgr()?.IsGameStarted() ?? false); i++) player.Do("wait 1");
		Assert.Equal(4, Printed.Count(l => l == "[scene] " + DICE));	// opened, played, played, replayed
		Assert.Equal(0, player.Errors);
	}

	// games the hasty player ends quickly (the others may end by their timers only)
	static readonly string[] Quick = { "01_logic_rock_paper_scissors", "02_logic_form_counting", "03_logic_cogwheel_trails",
		"04_logic_evolution_revolution", "05_logic_rune_riddle", "06_logic_magic_dice", "02_calc_nearest_neighbour", "03_calc_change",
		"06_calc_number_order", "02_vis_multiples", "04_vis_colordots", "05_vis_point_of_view", "03_mem_picture_sequence", "05_mem_way_home",
		"01_daily_stroop_test", "02_daily_scales", "04_daily_count_cubes" };

	// the games the code chained (ident and category)
	static (string, string)[] Chain() {
		var chain = GameObject.Find("WS_GamesChainScript").GetComponent<WS_GamesChainScript>();
		// GamesToPlay is private and read here only for its count.
		int n = ((System.Collections.IList)typeof(WS_GamesChainScript).GetField("GamesToPlay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chain)).Count;
		return Enumerable.Range(0, n).Select(i => (chain.GetGameIdent(i), chain.GetCatString(i))).ToArray();
	}

	// the room entered again, the dice seeded (from a seed found to pick quick games), until the commands start a chain
	// of quick games
	Player Picking(int seed, params string[] commands) {
		// Each try moves to the next seed, at most 300 tries.
		for (int n = 0; n < 300; n++, seed++) {
			Player player = EnterRoom();
			// Seeding goes after EnterRoom, whose engine reset comes first, and before the
			// commands that pick the games, so a seed repeats its picks.
			typeof(UnityEngine.Random).GetField("s_Rnd", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new System.Random(seed));
			foreach (string c in commands) player.Do(c);
			// An empty chain is rejected along with any chain holding a game outside Quick.
			if (Chain().Any() && Chain().All(g => Quick.Contains(g.Item1))) return player;
		}
		throw new Exception("no quick games picked");
	}

	// each game of the chain played to its result screen and continued; the results shown
	int[] PlayChain(Player player, int games) => Enumerable.Range(0, games).Select(i => {
		PlayToResult(player);
		int score = Total();
		player.Do("touch ContinueButton");
		return score;
	}).ToArray();

	[Fact]
	public void BrainWorkoutPlaysAGameOfEachCategoryThenItsResult() {
		StartInRoom();
		Player player = Picking(6, "touch Robo", "touch Brain Workout");
		string[] games = Chain().Select(g => g.Item1).ToArray();
		// Sorted so that only one game per category is checked, not their order.
		Assert.Equal(new[] { "cat_calculations", "cat_logic", "cat_memory", "cat_vision" }, Chain().Select(g => g.Item2).OrderBy(c => c));
		int[] scores = PlayChain(player, 4);
		for (int i = 0; i < 4; i++) {
			Assert.Contains("[text] BwGame" + i + ": " + HelperFunctions.GetLocalization().GetLocalized("title", games[i]), Printed);
			Assert.Contains("[text] BwScore" + i + ": " + scores[i], Printed);
			Assert.Contains("<first score=\"" + scores[i] + "\"", Entry(games[i]));
		}
		player.Do("touch ContinueButton");
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void DailyTestPlaysFourGamesThenItsResult() {
		// No quit here: the first start goes on into the first daily test.
		Start("touch Create profile", "type Anna", "touch create", "touch female", "touch m_IconButtonArray2", "wait 3", "touch m_CloseButton");
		Assert.Equal(WS_STATE.WS_TUTORIAL, ControlCenter().GetState());	// the first daily test after the first-daily pages: its first game's tutorial
		Assert.Equal(2, Chain().Count(g => g.Item2 == "cat_daily"));
		Player player = Picking(1, "touch Daily test");	// later, from Prof's bubble
		(string, string)[] games = Chain();
		Assert.Equal(2, games.Count(g => g.Item2 == "cat_daily"));
		// Three distinct categories: daily plus two others.
		Assert.Equal(3, games.Select(g => g.Item2).Distinct().Count());
		int[] scores = PlayChain(player, 4);
		for (int i = 0; i < 4; i++) {
			Assert.Contains("[text] DtGame" + i + ": " + HelperFunctions.GetLocalization().GetLocalized("title", games[i].Item1), Printed);
			Assert.Contains("[text] DtScore" + i + ": " + scores[i], Printed);
		}
		int total = scores.Sum();
		Assert.Contains("[text] m_DtScoreTotal: " + total, Printed);
		string daily = Regex.Match(Priv(), "<daily .*?</daily>", RegexOptions.Singleline).Value;
		Assert.Contains("steadily=\"1\"", daily);
		Assert.Contains("<first score=\"" + total + "\"", daily);	// the top three
		if (total >= 1000) {	// a new brain rank (WS_ProfileHandler.cs:34): its screen, then the room (seed 1: 1056)
			player.Do("touch ContinueButton");
			Assert.Contains("[text] m_NrMessage: " + HelperFunctions.GetLocalization().GetLocalized("brain_rank_increased_rank_achieved_text"), Printed);
			player.Do("wait 3");
			Assert.Contains("[text] m_NrRankName: " + HelperFunctions.GetLocalization().GetLocalized("player_rank1"), Printed);
		}
		player.Do("touch ContinueButton");
		Assert.Equal(WS_STATE.WS_IDLE, ControlCenter().GetState());
		Assert.Equal(0, player.Errors);
	}

	[Fact]
	public void HotSeatTwoPlayersFourGamesThenTheWinner() {
		StartInRoom();
		Player player = Picking(6, "touch Robo", "touch Hot Seat", "touch player_count 2", "type Bob", "touch names ok", "type Bob", "touch names ok");
		Assert.Equal(8, Chain().Length);	// four games, each played by both
		Assert.Contains("[text] m_Description2: Get ready, Bob1", Printed);	// the same name twice: renamed (HotseatScript.cs:268), Bob2 next
		var totals = new int[2];
		for (int g = 0; g < 4; g++) {
			for (int p = 0; p < 2; p++) {
				PlayToResult(player);
				// p 0 is Bob1 and p 1 is Bob2, taking turns on each game.
				totals[p] += Total();
				player.Do("touch ContinueButton");
			}
			Assert.Equal("[text] m_GameResultTitle: Results (" + (g + 1) + "/4)", Printed.Last(l => l.StartsWith("[text] m_GameResultTitle: ")));
			Assert.Contains("[text] m_Description2: Get ready, Bob2", Printed);
			player.Do("touch game_result ok");
		}
		// A tie names Bob1, but the congratulation check below is skipped for a tie.
		string winner = totals[1] > totals[0] ? "Bob2" : "Bob1";
		Assert.Contains("[text] m_FinalResultTotalScore0: " + totals.Max(), Printed);
		if (totals[0] != totals[1]) Assert.Contains("[text] TextLine0: Congratulations, " + winner + "!", Printed);
		Assert.Contains("socialWonHotseatGames=\"1\"", Priv());	// the starting profile credited (HotseatScript.cs:866), its scores untouched
		// The first chained game must not have a first score starting with 1 to 9.
		Assert.DoesNotMatch("<game ident=\"" + Chain()[0].Item1 + "\"[^>]*>\\s*<first score=\"[1-9]", Priv());
		player.Do("touch final ok");
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.Equal(0, player.Errors);
	}
}
