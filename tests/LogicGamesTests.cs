// Each logic game, opened from the category list, judges a right and a wrong answer given as a player gives
// it (touching the button, typing the digits) and scores them. The right answer is worked out from the fields the game
// set for the challenge.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainHost;
using UnityEngine;
using Xunit;

public class LogicGamesTests : GameTest {
	// a right answer, then (on the next challenge) a wrong one: judged so, and scored at the start difficulty 2; at the
	// question, `look` shows the picture the challenge is read from (shown), not at size NaN
	void Judge(string ident, Func<string> right, Func<string> wrong, string shown = null) {
		Player player = OpenGame(ident);
		// At least one look line must name the picture and carry no NaN size.
		if (shown != null) Assert.Contains(player.Do("look"), l => l.Contains(shown) && !l.Contains("NaN"));
		player.Do(right());
		Assert.Equal(1, Mgr().GetSuccesses(true));
		player.Do("wait 1");
		player.Do(wrong());
		Assert.Equal(1, Mgr().GetSuccesses(false));
		bg_ScoreData score = F("m_ScoreData");
		// One right answer worth 60 at difficulty 2 and one wrong answer with a penalty of 25.
		Assert.Equal((1, 60, 1, 25), (score.iCorrectTasks, score.iCorrectTaskPoints, score.iFailedTasks, score.iFailedTaskPenalty));	// GameLogicBase.cs:27,397,403
		Assert.True(score.iTimeBonus > 0);
		Assert.Equal(0, player.Errors);
	}

	// the outcome of sign a against b: 1 wins, 0 draw, -1 loses (rock 1, paper 2, scissors 3)
	static int Outcome(int a, int b) => a == b ? 0 : (a - b + 3) % 3 == 1 ? 1 : -1;

	// the task the text shows (Loca_01_logic_rock_paper_scissors): win, draw or lose against the hand, beat or lose to
	// the winning or losing one of two hands, beat neither or lose to neither
	static string Sign(bool right) {
		int c = F("m_iWinCondition"), h1 = F("m_iIcon1ID"), h2 = F("m_iIcon2ID");
		// With equal hands the outcome is 0, so winner and loser are the same hand.
		int winner = Outcome(h1, h2) > 0 ? h1 : h2, loser = h1 + h2 - winner;
		// A condition of 1 or below is compared as the outcome itself against the first hand.
		Func<int, bool> meets = s => c <= 1 ? Outcome(s, h1) == c : c == 2 ? Outcome(s, winner) == 1 : c == 3 ? Outcome(s, loser) == 1
			: c == 4 ? Outcome(s, winner) == -1 : c == 5 ? Outcome(s, loser) == -1 : c == 6 ? Outcome(s, h1) != 1 && Outcome(s, h2) != 1
			: Outcome(s, h1) != -1 && Outcome(s, h2) != -1;
		// Picks the lowest sign whose fit equals right. First throws if no sign qualifies.
		return "touch " + new[] { "rock", "paper", "scissors" }[Enumerable.Range(1, 3).First(s => meets(s) == right) - 1];
	}

	[Fact]
	public void RockPaperScissors() => Judge("01_logic_rock_paper_scissors", () => Sign(true), () => Sign(false));

	// the objects having the shape, colour or behaviour of any question
	static int FormCount() {
		Array objs = F("m_ObjectAttrib");
		int[] cat = F("m_iQuestCat"), item = F("m_iQuestItem");
		// An object that matches several questions is counted once.
		return Enumerable.Range(0, (int)F("m_iNumObjects")).Count(j => Enumerable.Range(0, (int)F("m_iNumQuestions")).Any(q => cat[q] switch {
			0 => F(objs.GetValue(j), "m_iShape") == item[q], 1 => F(objs.GetValue(j), "m_iColor") == item[q],
			_ => F(objs.GetValue(j), "m_iBehaviour1") == item[q] || F(objs.GetValue(j), "m_iBehaviour2") == item[q] }));
	}

	[Fact]
	public void FormCounting() => Judge("02_logic_form_counting", () => "type " + FormCount(), () => "type " + (FormCount() + 1) % 10,
		"GameRoot/m_ObjectReference0(Clone) {form_counting_game_logic.m_TextureArray[");

	[Fact]
	public void CogwheelTrails() => Judge("03_logic_cogwheel_trails", () => "touch " + F("m_iCorrectTrail"), () => "touch " + (F("m_iCorrectTrail") + 1) % 3,
		"GameRoot/m_Trail(Clone)/Trail1 {Logic_Cogwheel_Trails.m_TrailTex[");

	// the child button whose animal has each part from the father or the mother (the first two animals)
	static string Child(bool right) {
		Component shown = (Component)Mgr().m_GameLogic.GetComponent(typeof(DisplayRenderer));
		List<GameObject> animals = F(shown, "m_CurAnimals"), buttons = F(shown, "m_Buttons");
		Func<int, int, int> part = (a, p) => ((Animal)animals[a].GetComponent(typeof(Animal))).GetAnimalPart(p).iCatIndex;
		// Animals 0 and 1 are the parents, and candidates start at index 2. Buttons are indexed
		// from 0, hence child - 2.
		int child = Enumerable.Range(2, animals.Count - 2).First(a => Enumerable.Range(0, 6).All(p => part(a, p) == part(0, p) || part(a, p) == part(1, p)) == right);
		return "touch " + ((ButtonScript)buttons[child - 2].GetComponent(typeof(ButtonScript))).m_strCallbackParam;
	}

	[Fact]
	public void EvolutionRevolution() => Judge("04_logic_evolution_revolution", () => Child(true), () => Child(false),
		"GameRoot/m_Root/m_InstanceAnimal(Clone)/m_Head {DisplayRenderer.m_Heads[");

	// the answer row that can be laid column by column from the rune rows, row r used at most its number + 1 times
	static string Runes(bool right) {
		int rows = F("m_iRows"), cols = F("m_iColumns");
		int[,] grid = F("m_iGameGrid"), answers = F("m_iAnswerGrid");
		int[] numbers = F("m_iNumbers");
		// Each code in base rows assigns a source row to every column. For example, 3 rows and 4
		// columns give 3^4 = 81 codes to try.
		Func<int, bool> fits = a => Enumerable.Range(0, (int)Math.Pow(rows, cols)).Any(code => {
			var used = new int[rows];
			for (int c = 0, x = code; c < cols; c++, x /= rows)
				if (grid[x % rows, c] != answers[a, c] || ++used[x % rows] > numbers[x % rows] + 1) return false;
			return true;
		});
		return "touch " + Enumerable.Range(0, (int)F("m_iNumAnswerButtons")).First(a => fits(a) == right);
	}

	[Fact]
	public void RuneRiddle() => Judge("05_logic_rune_riddle", () => Runes(true), () => Runes(false));

	[Fact]
	public void MagicDice() => Judge("06_logic_magic_dice", () => "touch " + F("m_idxCorrectButton"), () => "touch " + (F("m_idxCorrectButton") + 1) % 3,
		"GameRoot/m_PrefabDice(Clone)/Dice/Symbol_1 {Logic_Magic_Dice.m_DiceSideTex[");
}
