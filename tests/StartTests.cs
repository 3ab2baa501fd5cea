// The program, started as the host starts it, reaches the profile screen, and the profile screen works.
using System.Collections.Generic;
using System.IO;
using BrainHost;
using UnityEngine;
using Xunit;

public class StartTests : EngineTest {

	/// <summary>
	/// Starts the player and runs the commands. It collects every printed line and fails if any
	/// command did not find its target.
	/// </summary>
	List<string> Play(Player player, params string[] commands) {
		List<string> lines = player.Start();
		foreach (string c in commands) lines.AddRange(player.Do(c));
		Assert.Equal(0, player.Errors);
		return lines;
	}

	[Fact]
	public void StartReachesProfileSelection() {
		var player = new Player();
		List<string> lines = Play(player);
		Assert.Contains("[scene] GameSetupDisplay", lines);
		Assert.Contains("[scene] PlayerStatistics", lines);
		Assert.Contains("[scene] profile_display", lines);
		Assert.Contains("[text] PlayerName: Create profile", lines);
		// The loading flag must be cleared once the profile screen is reached.
		Assert.False(ControlCenter().m_bLoadingApp);
		Assert.Equal(WS_STATE.WS_PROFILE_SELECT, ControlCenter().GetState());
		// The profile list file is written at the first start, even with no profile created.
		Assert.True(File.Exists(Path.Combine(m_strDataPath, "Save", "profiles.sav")));
		// The quit command sets the player's Quit flag, which shows the program ends cleanly.
		player.Do("quit");
		Assert.True(player.Quit);
	}
}
