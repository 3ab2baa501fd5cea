/*
 * Writes a new profile through one WS_ProfileHandler and reads it back through a second one. The
 * second handler starts empty and only loads names from disk, so each value it returns has gone
 * through the profile files. Scores, difficulty, trophies, jacket colour, the last game played,
 * awareness questions and capacity statistics are each compared after the round trip.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ProfileIOTests
{
	/// <summary>
	/// Sets the data folder only when nothing set it earlier, so a folder already chosen, such as
	/// the one from TestSetup.cs's module initializer, is kept.
	/// </summary>
	static ProfileIOTests()
	{
		if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "brain_tests_" + Environment.ProcessId));
	}

	static WS_ProfileHandler NewHandler()
	{
		WS_ProfileHandler handler = (WS_ProfileHandler)new GameObject("WS_ProfileHandler").AddComponent(typeof(WS_ProfileHandler));
		// Fills the handler's list of saved profile names, so that SetActiveProfile can find a
		// profile written by another handler.
		handler.LoadProfileNames();
		return handler;
	}

	[Fact]
	public void ProfileWrittenAndReadBackKeepsScoresTrophiesAndAwarenessQuestions()
	{
		Engine.Reset();
		GameConfigContainer.Init();
		// The random suffix keeps this profile apart from any other profile in the same folder.
		string name = "Tester" + Guid.NewGuid().ToString("N").Substring(0, 6);

		WS_ProfileHandler writer = NewHandler();
		writer.CreateProfile(name);
		writer.SetScore("01_calc_simple_calc", 1234);
		writer.SetDifficultyArea("01_calc_simple_calc", 4);
		writer.SetAchievedTrophy("socialWonDuels", 2, true);
		writer.StoreJacketColor("BLUE");
		writer.AwarenessQuestionAsked(3, true);
		writer.SetCapacityStats(new[] { 1, 2, 3, 4 }, new[] { 5, 6, 7, 8 });

		WS_ProfileHandler reader = NewHandler();
		Assert.True(reader.SetActiveProfile(name));
		Assert.Equal(1234, reader.GetTopScores("01_calc_simple_calc")[0].score);
		Assert.Equal(1234, reader.GetScores("01_calc_simple_calc")[0].score);
		Assert.Equal(4, reader.GetDifficultyArea("01_calc_simple_calc"));
		Assert.Equal(2, reader.GetAchievedTrophy("socialWonDuels"));
		Assert.Equal(0, reader.GetAchievedTrophy("socialWonHotseatGames"));
		Assert.Equal(2, reader.GetTrophyCount());
		Assert.Equal("BLUE", reader.GetJacketColor());
		Assert.Equal("01_calc_simple_calc", reader.GetLastGamePlayed());
		Assert.Equal(1, reader.GetAwarenessQuestionsCorrectAnswers());
		int[] due = reader.GetPossibleAwarenessQuestions();
		Assert.DoesNotContain(2, due);          // answered right: asked again in 30 days
		Assert.Contains(1, due);
		Assert.Equal(new[] { 1, 2, 3, 4 }, reader.GetCapacityStatsAlltime());
		Assert.Equal(new[] { 5, 6, 7, 8 }, reader.GetCapacityStatsCurrent());

		// The file is removed by name because this class does not clean up the folder between
		// tests.
		WS_ProfileIO.DeleteProfileFile(name);
	}
}
