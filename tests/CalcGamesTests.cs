// Each calculations game, opened from the category list, judges a right and a wrong answer given as a player
// gives it (typing the digits, touching the buttons) and scores them. The right answer is worked out from the fields
// the game set for the challenge. Number Series is played on to its result screen, whose total the profile then holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainHost;
using Xunit;

public class CalcGamesTests : GameTest {
	// a right answer, then (on the next challenge) a wrong one: judged so, and scored at the start difficulty 2
	Player Judge(string ident, Action<Player> right, Action<Player> wrong) {
		Player player = OpenGame(ident);
		right(player);
		Assert.Equal((1, 0), (Mgr().GetSuccesses(true), Mgr().GetSuccesses(false)));
		// This lets the next challenge come before the wrong answer is given.
		player.Do("wait 1");
		wrong(player);
		Assert.Equal((1, 1), (Mgr().GetSuccesses(true), Mgr().GetSuccesses(false)));
		bg_ScoreData score = F("m_ScoreData");
		Assert.Equal((1, 60, 1, 25), (score.iCorrectTasks, score.iCorrectTaskPoints, score.iFailedTasks, score.iFailedTaskPenalty));	// GameLogicBase.cs:27,397,403
		Assert.True(score.iTimeBonus > 0);
		Assert.Equal(0, player.Errors);
		return player;
	}

	// the result of the equation in the input line; a wrong one never has the right one as its first digits
	static int Equation() => F(((IList)F("m_EquationList"))[F("m_iCurrentEquation")], "m_iResult");

	[Fact]
	public void SimpleCalc() => Judge("01_calc_simple_calc", p => p.Do("type " + Equation()),
		p => { p.Do("type " + (Equation() + 1)); p.Do("wait 2"); });	// NumpadScript.cs:93-96 a wrong number times out

	// the button whose result lies nearest the target
	static int Nearest() {
		int[] results = F("m_iResult");
		// OrderBy is stable, so a tie goes to the lowest button index.
		return Enumerable.Range(0, (int)F("m_NumButtons")).OrderBy(i => Math.Abs(results[i] - (int)F("m_iTargetNumber"))).First();
	}

	[Fact]
	public void NearestNeighbour() => Judge("02_calc_nearest_neighbour", p => p.Do("touch m_ButtonArray" + Nearest()),
		p => p.Do("touch m_ButtonArray" + (Nearest() + 1) % (int)F("m_NumButtons")));

	// the coins of the change; a wrong one is a coin offered but not in it, or one coin more than it holds
	static void Coins(Player player, bool right) {
		List<int> change = F("m_ResultList");
		// Candidate coins run from the smallest to 7, so 3 gives 3..7. The result is -1 when every
		// candidate is in the change.
		int smallest = F("m_iSmallestCoin"), other = Enumerable.Range(smallest, 8 - smallest).FirstOrDefault(c => !change.Contains(c), -1);
		// With no other coin to offer, the wrong answer repeats the first coin once more than the
		// change holds it. Change 5,5,2 gives 5,5,5.
		List<int> coins = right ? change.ToList() : other >= 0 ? new List<int> { other } : Enumerable.Repeat(change[0], change.Count(c => c == change[0]) + 1).ToList();
		coins.ForEach(c => player.Do("touch " + c));	// the coin's param (Calc_Change.cs:400)
	}

	[Fact]
	public void Change() => Judge("03_calc_change", p => Coins(p, true), p => Coins(p, false));

	// the next value of the series: the step, or the step changed by the field's modifier (Calc_SC_Progression.cs:447-474)
	static int NextValue() {
		object field = ((Array)F("m_aGridField")).GetValue((int)F("m_iProgression") + 1);
		int step = F("m_iGameValue"), mod = F(field, "m_iModifier");
		// m_iMod picks how the step changes: 1 adds the modifier, 2 subtracts it, 3 multiplies by
		// it, 4 divides by it (integer), and 0 adds nothing. Example: step 3, modifier 2 and
		// m_iMod 3 give the current value plus 6.
		return F("m_iCurrentValue") + (!F(field, "m_bHasModifier") ? step : new[] { 0, step + mod, step - mod, step * mod, step / mod }[F(field, "m_iMod")]);
	}

	// each value of the series in turn, read after the one before is taken
	static void Series(Player player) {
		// NextValue is read again each time, since every typed value moves the game on.
		for (int i = F("m_iProgression"); i < F("m_iMaxExcercises"); i++) player.Do("type " + NextValue());
	}

	[Fact]
	public void NumberSeriesToResultScreen() {
		Player player = Judge("04_calc_sc_progression", Series, p => { p.Do("type " + (NextValue() + 1)); p.Do("wait 2"); });
		// The remaining challenges are played until every one is answered. Judge's wrong answer is
		// the only miss, hence quantity - 1 right answers below.
		while (Mgr().GetSuccesses(true) + Mgr().GetSuccesses(false) < Mgr().GetQuantity()) {
			player.Do("wait 1");
			Series(player);
		}
		player.Do("wait 1");
		// The text after the label is the total shown on the result screen.
		string total = Printed.Last(l => l.StartsWith("[text] m_TotalScoreText: ")).Split(": ")[1];
		Assert.Contains("[text] m_RightAnswersText: " + (Mgr().GetQuantity() - 1), Printed);
		Assert.Equal(int.Parse(total), ControlCenter().m_ProfileHandler.GetScores("04_calc_sc_progression").Last().score);
		Assert.Equal(0, player.Errors);
	}

	// as many distinct numbers as there are empty boxes that add up to the result, or that do not
	static void Addends(Player player, bool right) {
		int n = F("m_iButtons"), k = F("m_iMaxClicks"), sum = F("m_iCorrectAnswer");
		// The pick starts at 1..k and steps through sets of k distinct numbers from 1..n in
		// ascending order, so n 9 and k 3 go 1,2,3, then 1,2,4. It stops when the sum matches or
		// differs as asked. If no such pick exists, i falls below 0 and the index throws.
		int[] pick = Enumerable.Range(1, k).ToArray();
		while ((pick.Sum() == sum) != right)
			for (int i = k - 1; ; i--)
				if (pick[i] < n - (k - 1 - i)) { pick[i]++; for (int j = i + 1; j < k; j++) pick[j] = pick[j - 1] + 1; break; }
		foreach (int p in pick) player.Do("touch " + p);
	}

	[Fact]
	public void EmptyEquations() => Judge("05_calc_empty_equations", p => {
		Assert.Contains("[text] Number: " + (int)F("m_iCorrectAnswer"), Printed);	// the result shows before the answer
		// A number is typed and deleted first, so the answer is given after a deletion.
		p.Do("touch 1");
		p.Do("touch m_DeleteButton");	// Calc_Empty_Equations.cs:445-447 takes the number back
		Addends(p, true);
	}, p => Addends(p, false));

	// the bubbles' numbers in the order they must be popped (Number_Order.cs:395)
	static List<string> Bubbles() => ((IList)F("m_BubblesUsed")).Cast<object>().Select(b => "touch " + ((ButtonScript)F(b, "m_ButtonScript")).m_strCallbackParam).ToList();

	[Fact]
	public void NumberOrder() => Judge("06_calc_number_order", p => {
		p.Do("wait 1");	// Number_Order.cs:54-75 the bubbles come in one by one and take a touch only then
		foreach (string c in Bubbles()) p.Do(c);
	}, p => p.Do(Bubbles()[1]));
}
