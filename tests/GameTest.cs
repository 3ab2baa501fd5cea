// Base of the game tests, driving the program as a player does through BrainHost.Player (Printed: every line it printed).
// StartInRoom(): a fresh profile "Anna", the first daily test left by quitting and starting again, the room's tutorial closed (EnterRoom(): a start again).
// OpenGame(ident): Robo, the category, the game (a daily game: Prof's daily test, started again until it picks that game first), the tutorial closed, the countdown, until the first challenge is on screen.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainHost;
using UnityEngine;
using Xunit;

public abstract class GameTest : EngineTest {
	protected readonly List<string> Printed = new List<string>();


	protected static GameMgr Mgr() => ControlCenter().m_GameSetup.GetCurrentGameMgr();

	// a field of the game's own state, as the game set it
	protected static dynamic F(object o, string name) {
		// Steps up through the base types because DeclaredOnly stops at one type, so private
		// fields declared in a base class are found too. The most derived declaration wins, and a
		// name found nowhere throws MissingFieldException.
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
			if (t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(o);
		throw new System.MissingFieldException(name);
	}
	protected static dynamic F(string name) => F(Mgr().m_GameLogic, name);

	protected Player Start(params string[] commands) {
		// Every Player echoes into the same list across restarts, so callers mark Printed.Count to
		// look only at what a later start printed.
		var player = new Player { Echo = Printed.Add };
		player.Start();
		foreach (string c in commands) player.Do(c);
		return player;
	}

	protected Player StartInRoom() {
		Start("touch Create profile", "type Anna", "touch create", "touch female", "touch m_IconButtonArray2", "quit");
		return EnterRoom();
	}

	// a start selecting the saved profile; on the first visit the room's tutorial is closed
	protected Player EnterRoom() {
		Engine.Reset();
		// Only lines printed from here on are checked, so an abort message left by an earlier
		// start doesn't trigger the wait.
		int from = Printed.Count;
		Player player = Start("touch Anna");
		if (Printed.Skip(from).Any(l => l.EndsWith(HelperFunctions.GetLocalization().GetLocalized("Chars_Dailytest_Aborted")))) player.Do("wait 3");	// Prof's words before the tour
		if (ControlCenter().GetState() == WS_STATE.WS_TUTORIAL) player.Do("touch m_CloseButton");
		Assert.Equal(WS_STATE.WS_IDLE, ControlCenter().GetState());
		return player;
	}

	protected Player OpenGame(string ident) {
		Player player = StartInRoom();
		WS_GameSetup setup = ControlCenter().m_GameSetup;
		if (ident.Contains("_daily_"))
			for (int i = 0; ; i++) {
				player.Do("touch Daily test");
				if (setup.GetCurrentGameIdent() == ident) break;
				Assert.True(i < 300, "the daily test never picked " + ident);
				player = EnterRoom();
				setup = ControlCenter().m_GameSetup;
			}
		else {
			// Category index 0 to 3 maps to ModeButton2 to ModeButton5. For example, "_vis_" gives
			// 3 and so ModeButton5. An ident matching none gives -1 and so ModeButton1.
			int cat = System.Array.FindIndex(new[] { "_logic_", "_mem_", "_calc_", "_vis_" }, ident.Contains);	// GameSetupDisplay.cs:279-282
			player.Do("touch Robo");
			player.Do("touch ModeButton" + (cat + 2));
			player.Do("touch " + HelperFunctions.GetLocalization().GetLocalized("title", ident));
		}
		if (ControlCenter().GetState() == WS_STATE.WS_TUTORIAL) player.Do("touch m_CloseButton");
		// Waits at most 40 × 0.5 s = 20 s. The null check is needed because the manager may not
		// exist yet.
		for (int i = 0; i < 40 && !(setup.GetCurrentGameMgr() != null && setup.GetCurrentGameMgr().IsGameStarted()); i++) player.Do("wait 0.5");
		Assert.True(setup.GetCurrentGameMgr().IsGameStarted(), ident + " did not start");
		player.Do("wait 0.5");
		return player;
	}
}
