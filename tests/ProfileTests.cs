// Profiles created, selected, deleted and switched from the screens, saved and loaded on the next start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrainHost;
using UnityEngine;
using Xunit;

public class ProfileTests : EngineTest {
	static WS_ProfileHandler Handler() => (WS_ProfileHandler)GameObject.Find("WS_ProfileHandler").GetComponent(typeof(WS_ProfileHandler));

	/// <summary>
	/// Builds a path under the data folder's Save directory. For example, Save("Anna",
	/// "profile_priv.sav") gives &lt;data&gt;/Save/Anna/profile_priv.sav.
	/// </summary>
	string Save(params string[] path) => Path.Combine(new[] { m_strDataPath, "Save" }.Concat(path).ToArray());

	Player m_Player;

	// a start of the program (the first, or a restart finding the saves), then the commands typed
	List<string> Start(params string[] commands) {
		// Engine.Reset drops the scene but keeps the data folder, so a later Start in the same
		// test finds the saves of the earlier ones.
		Engine.Reset();
		m_Player = new Player();
		List<string> lines = m_Player.Start();
		lines.AddRange(Do(commands));
		return lines;
	}

	List<string> Do(params string[] commands) {
		List<string> lines = commands.SelectMany(m_Player.Do).ToList();
		// Any command the player counts as an error fails the test here.
		Assert.Equal(0, m_Player.Errors);
		return lines;
	}

	/// <summary>
	/// The creation screens in order: name, confirm, gender, then the icon button whose number
	/// becomes the stored icon index.
	/// </summary>
	static string[] Create(string name, string gender, int icon) =>
		new[] { "touch Create profile", "type " + name, "touch create", "touch " + gender, "touch m_IconButtonArray" + icon };

	[Fact]
	public void CreateWritesTheProfileAndRefusesAShortName() {
		List<string> lines = Start("touch Create profile", "type An", "touch create");
		Assert.DoesNotContain("[text] m_GenderText: Are you female or male?", lines);	// 2 letters: the name screen stays
		// Typing adds to the text left in the field, so "An" followed by "na" gives "Anna".
		lines = Do("type na", "touch create", "touch female", "touch m_IconButtonArray2");
		Assert.Contains("[text] TextLine0: Your first daily test measures your brain / fitness. Four short exercises, let's go!", lines);
		Assert.Contains("filename=\"Anna\"", File.ReadAllText(Save("profiles.sav")));
		string priv = File.ReadAllText(Save("Anna", "profile_priv.sav"));
		Assert.Contains("<name value=\"Anna\" />", priv);
		Assert.Contains("<icon icon=\"2\" />", priv);
		Assert.Contains("<gender value=\"female\" />", priv);
		Assert.Contains("<name value=\"Anna\" />", File.ReadAllText(Save("Anna", "profile_pub.sav")));
		Assert.False(Directory.Exists(Save("An")));
	}

	[Fact]
	public void SelectRefusesATakenNameThenLogsInAndSwitchesBack() {
		Start(Create("Anna", "female", 2));
		string sav = File.ReadAllText(Save("profiles.sav"));
		// Moves the last-played year in profiles.sav into the past, so the later assert can show
		// that logging in rewrote it.
		File.WriteAllText(Save("profiles.sav"), sav.Replace("lastPlayedYear=\"" + System.DateTime.Now.Year, "lastPlayedYear=\"2001"));
		List<string> lines = Start("touch Create profile", "type Anna", "touch create", "touch cancel", "touch Anna", "touch m_CloseButton");	// the room's tutorial on the first visit
		Assert.DoesNotContain("[text] m_GenderText: Are you female or male?", lines);	// taken: the name screen stays
		Assert.Equal(WS_STATE.WS_IDLE, ControlCenter().GetState());
		Assert.Equal("Anna", Handler().GetActiveProfile());
		Assert.DoesNotContain("2001", File.ReadAllText(Save("profiles.sav")));	// the login time
		lines = Start("touch Anna", "wait 3", "touch m_CloseButton", "touch ButtonQuit", "touch Profile");	// the quit menu once the room's tour of the first visit is closed
		Assert.Contains("[text] m_TextTransform: Anna", lines);	// the profile screen again
		Assert.Equal(WS_STATE.WS_PROFILE_SELECT, ControlCenter().GetState());
	}

	[Fact]
	public void DeleteAsksFirstThenRemovesTheProfile() {
		Start(Create("Anna", "female", 2));
		Start(Create("Bob", "male", 5));
		List<string> lines = Start("touch ProfileDeletionButton 1", "touch ProfileDeletionAbort");	// Bob's card
		Assert.Contains("[text] m_DeleteText: Do you really want to / delete the profile Bob?", lines);
		Assert.True(Directory.Exists(Save("Bob")));
		lines = Do("touch ProfileDeletionButton 1", "touch ProfileDeletionOk", "touch Bob");
		// Touching a card that is gone is reported as a line, not counted as an error, because Do
		// still sees zero errors.
		Assert.Contains("nothing to touch: Bob", lines);
		Assert.False(Directory.Exists(Save("Bob")));
		Assert.True(Directory.Exists(Save("Anna")));
		string sav = File.ReadAllText(Save("profiles.sav"));
		Assert.Contains("filename=\"Anna\"", sav);
		Assert.DoesNotContain("Bob", sav);
	}

	[Fact]
	public void RestartListsTheProfileAndLoadsWhatWasSaved() {
		Start(Create("Bob", "male", 5));
		// 5300 lifts the rank above the starting one, which lets the card's rank line be told
		// apart.
		Handler().SetDaily(5300);	// as the daily test's end does (WS_DailyTest.cs)
		string rank = Handler().GetPlayerRankName();
		Assert.NotEqual("Sleepyhead", rank);
		List<string> lines = Start();	// the cards load each profile (ProfileDisplayScript.cs:801)
		Assert.Contains("[text] m_TextTransform: Bob", lines);	// the card: name, daily best, rank
		Assert.Contains("[text] BrainCapacity: 5300", lines);
		Assert.Contains("[text] PlayerRank: " + rank, lines);
		Assert.Equal("male", Handler().GetUserData("gender"));
		Assert.Equal(5, Handler().GetPlayerIconIndex());
		ButtonScript card = (ButtonScript)GameObject.Find("m_SelectionButton(Clone)").GetComponent(typeof(ButtonScript));
		// Same, not Equal: the card shows the very texture stored at icon index 5.
		Assert.Same(Handler().m_PlayerIcons[5], card.m_TexIcon);
	}
}
