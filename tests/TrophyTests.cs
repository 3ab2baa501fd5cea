/*
 * Checks how trophy counters turn into trophy levels. The count of unlocked trophies maps to a
 * level through fixed thresholds, and each named counter is raised to just under and then exactly
 * at its bronze, silver and gold values, with the level checked after each step.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class TrophyTests
{
	[Theory]
	[InlineData(14, 0)]
	[InlineData(15, 1)]
	[InlineData(49, 1)]
	[InlineData(50, 2)]
	[InlineData(94, 2)]
	[InlineData(95, 3)]
	public void UnlockedTrophiesGiveTheTrophyOfTheirThreshold(int count, int trophy)
	{
		Assert.Equal(trophy, TrophyMgr.GetTrophyForUnlockedTrophies(count));
	}

	[Theory]
	[InlineData("socialWonDuels", new[] { 2, 3, 9, 10, 19, 20 })]
	[InlineData("achievementFitnessRank", new[] { 5999, 6000, 7199, 7200, 7999, 8000 })]
	[InlineData("achievementDailyTestsSteadily", new[] { 2, 3, 6, 7, 13, 14 })]
	[InlineData("achievementExercises", new[] { 9, 10, 49, 50, 99, 100 })]
	public void CounterJustUnderOrAtEachThresholdGivesBronzeSilverGold(string ident, int[] values)
	{
		WS_ProfileHandler handler = (WS_ProfileHandler)new GameObject("WS_ProfileHandler").AddComponent(typeof(WS_ProfileHandler));
		var trophies = new TrophyMgr(handler);
		// The values come in pairs, just under and at each threshold. For socialWonDuels, 2 gives
		// 0 and 3 gives 1, 9 stays at 1, and 10 gives 2.
		int[] expected = { 0, 1, 1, 2, 2, 3 };
		for (int i = 0; i < values.Length; i++) {
			trophies.SetTrophyValue(ident, values[i], false);
			Assert.Equal(expected[i], handler.GetAchievedTrophy(ident));
		}
	}
}
