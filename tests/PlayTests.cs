// Issue 7: playing from the room: a single game to its result screen, the brain workout, the daily test, the hot seat.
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
		for (int i = 0; i < 400; i++) {
			if (ControlCenter().GetState() == WS_STATE.WS_TUTORIAL) player.Do("touch m_CloseButton");
			var lines = player.Do("buttons");
			if (lines.Any(l => l.Contains("/ContinueButton "))) return;
			string[] b = lines.Select(l => Regex.Match(l, @"^\[button\] GameRoot/.*? \[(.*?)\]").Groups[1].Value.Trim())
				.Where(b => b != "" && !b.StartsWith("BG_Quit")).ToArray();
			player.Do(b.Length > 0 ? "touch " + b[i % b.Length] : "type " + i % 10);
		}
		Assert.Fail("no result screen");
	}

	string Entry(string ident) => Regex.Match(Priv(), "<game ident=\"" + ident + "\".*?</game>", RegexOptions.Singleline).Value;
	static GameMgr Mgr() => ControlCenter().m_GameSetup.GetCurrentGameMgr();
	int Total() => int.Parse(Printed.Last(l => l.StartsWith("[text] m_TotalScoreText: ")).Split(": ")[1]);

	[Fact]
	public void SingleGameToResultSavesTheScore() {
		const string DICE = "06_logic_magic_dice";
		Player player = OpenGame(DICE);
		player.Do("touch BG_Quit");	// leaving the game: the category list again, nothing scored
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.Contains("<first score=\"0\"", Entry(DICE));
		player.Do("touch Logic");
		player.Do("touch Magic Dice");	// no tutorial the second time
		for (int i = 0; i < 6 && Mgr() == null; i++) player.Do("wait 1");
		for (int i = 0; i < 12 && !Mgr().IsHighscoreDisplay(); i++) {	// each right: the die the game marked correct
			int right = (int)typeof(Logic_Magic_Dice).GetField("m_idxCorrectButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Mgr().m_GameLogic);
			player.Do("touch " + right + " " + right);
		}
		PlayToResult(player);
		int score = Total(), da = Mgr().GetDifficulty();
		Assert.Contains("[text] m_GameText: Magic Dice", Printed);
		Assert.Contains("[text] m_RightAnswersText: 6", Printed);
		Assert.Contains("[text] m_EventText: New trophy!", Printed);	// a first score of 1000 or more: the high score and a trophy
		Assert.Contains("<first score=\"" + score + "\"", Entry(DICE));
		Assert.Matches("<game_highscores game_highscores=\"06_logic_magic_dice_highscore\" score=\"" + score + "\"", Priv());
		Assert.Matches("<game_stat ident=\"06_logic_magic_dice\">\\s*<value value=\"" + score + "\"", Priv());	// the statistics
		Assert.Matches("<game_trophy ident=\"06_logic_magic_dice\" value=\"" + (score >= 2000 ? 3 : score >= 1500 ? 2 : 1), Priv());
		player.Do("touch ContinueButton");
		Assert.Equal(WS_STATE.WS_DISPLAY_CAT, ControlCenter().GetState());
		Assert.Contains("dynamicDA=\"" + da + "\"", Entry(DICE));	// the difficulty reached
		player.Do("touch Logic");
		player.Do("touch Magic Dice");
		PlayToResult(player);
		player.Do("touch ReplayButton");
		for (int i = 0; i < 6 && !(Mgr()?.IsGameStarted() ?? false); i++) player.Do("wait 1");
		Assert.Equal(4, Printed.Count(l => l == "[scene] " + DICE));	// opened, played, played, replayed
		Assert.Equal(0, player.Errors);
	}
}
