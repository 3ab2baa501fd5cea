// Each memory game, chosen from the category list, judges a challenge answered right and the next answered
// wrong, as the host's scene holds the game, and scores both (GameLogicBase.CalculateTaskScore). The answers are read
// from the game's own state and given as a player gives them (typed digits, touched buttons and tiles).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrainHost;
using UnityEngine;
using Xunit;

public class MemoryGamesTests : GameTest {
	Player m_Player;
	GameMgr m_Mgr;

	T Game<T>(string name) => (T)F(m_Mgr.m_GameLogic, name);

	void Do(string command) => m_Player.Do(command);

	// the game takes an answer when its flag is set
	void WaitFor(string flag) {
		// Waits at most 120 × 0.25 s = 30 s.
		for (int i = 0; i < 120 && !Game<bool>(flag); i++) Do("wait 0.25");
		Assert.True(Game<bool>(flag), flag);
	}

	// opens the game from the category list, answers a challenge right and the next one wrong
	void Play(string ident, string ready, Action right, Action wrong) {
		m_Player = OpenGame(ident);
		m_Mgr = ControlCenter().m_GameSetup.GetCurrentGameMgr();
		WaitFor(ready);
		// Read before answering, because the right answer is scored at the difficulty it was asked
		// at.
		int da = m_Mgr.GetDifficulty();
		right();
		Assert.Equal((1, 0), (m_Mgr.GetSuccesses(true), m_Mgr.GetSuccesses(false)));
		// The next challenge is waited for through the same ready flag.
		Do("wait 1.5");
		WaitFor(ready);
		wrong();
		Assert.Equal((1, 1), (m_Mgr.GetSuccesses(true), m_Mgr.GetSuccesses(false)));
		// Difficulty 1 to 5 maps to 50 to 90 points. For example, difficulty 2 gives points[2] =
		// 60.
		int[] points = { 25, 50, 60, 70, 80, 90 };	// GameLogicBase.cs:27, [0] the penalty
		bg_ScoreData score = Game<bg_ScoreData>("m_ScoreData");
		Assert.Equal((1, points[da], 1, points[0]), (score.iCorrectTasks, score.iCorrectTaskPoints, score.iFailedTasks, score.iFailedTaskPenalty));
		// "Solved" counts both answers, the right one and the wrong one.
		Assert.Contains("[text] m_GameProgressionDisplay: Solved: 2 of " + m_Mgr.GetQuantity(), Printed);
		Assert.Equal(0, m_Player.Errors);
	}

	[Fact]
	public void UnitTrackerTakesTheTypedCount() {
		Play("01_mem_unit_tracker", "m_bEnabledTimer",
			() => Do("type " + Game<int>("m_iSearchedFruitCount")),
			() => Do("type " + (Game<int>("m_iSearchedFruitCount") + 1) % 10));
		Assert.Contains("[text] Question_Line1: How many of these fruits are in the basket now?", Printed);
	}

	[Fact]
	public void PeopleTakesTheWantedName() {
		Play("02_mem_people_people", "m_bTimerDisp", () => Do("touch " + Game<ButtonScript[]>("m_Buttons")[Game<int>("m_iPersonWanted")].GetButtonText()), () => {	// the wanted name, as shown
			ButtonScript[] buttons = Game<ButtonScript[]>("m_Buttons");
			// Only a button that shows a name counts, so the wrong touch is one a player could
			// actually make.
			ButtonScript other = buttons.First(b => b.m_strCallbackParam != Game<int>("m_iPersonWanted").ToString()
				&& b.GetComponentsInChildren(typeof(TextMesh)).Any(t => ((TextMesh)t).text != ""));
			Do("touch " + other.m_strCallbackParam);
		});
	}

	[Fact]
	public void PictureSequenceTakesThePicturesInOrder() {
		Play("03_mem_picture_sequence", "m_bTimerStartedLocal",
			() => { foreach (int pic in Game<int[]>("m_iDisplayPictures")) Do("touch " + pic); },
			() => Do("touch " + Game<int[]>("m_iInputPictures").First(p => p != Game<int[]>("m_iDisplayPictures")[0])));
	}

	[Fact]
	public void CatchMeTakesTheRobotsPath() {
		Play("04_mem_catch_me_if_you_can", "m_bInputEnabled", () => {
			// each lit tile is back to default within the level's Tile_HighLight_Time, before Robo has left
			Assert.DoesNotContain(Game<GameObject[][]>("m_Tiles").SelectMany(row => row), tile => Param(tile).EndsWith("highlighted100"));
			TouchTiles(RobotPath());
		}, () => {
			// the same way with a detour of two tiles beside one step
			List<(int x, int y)> path = RobotPath();
			var blocked = ((System.Collections.IEnumerable)Game<object>("m_Obstacles")).Cast<object>().Select(XY).ToList();
			int n = Game<int>("m_iGridSize");
			bool Free((int x, int y) f) => f.x >= 0 && f.y >= 0 && f.x < n && f.y < n && !blocked.Contains(f) && !path.Contains(f);
			for (int i = 0; i + 1 < path.Count; i++)
				foreach (int side in new[] { 1, -1 }) {
					(int x, int y) a = (path[i].x + side * (path[i + 1].y - path[i].y), path[i].y + side * (path[i + 1].x - path[i].x));
					(int x, int y) b = (a.x + path[i + 1].x - path[i].x, a.y + path[i + 1].y - path[i].y);
					if (Free(a) && Free(b)) {
						TouchTiles(path.Take(i + 1).Append(a).Append(b).Concat(path.Skip(i + 1)).ToList());
						return;
					}
				}
			// Reached only if no step has two free tiles on either side.
			Assert.Fail("no detour");
		});
	}

	static (int x, int y) XY(object field) => ((int)F(field, "m_X"), (int)F(field, "m_Y"));

	List<(int x, int y)> RobotPath() => ((System.Collections.IEnumerable)Game<object>("m_Path")).Cast<object>().Select(XY).ToList();

	// a tile's button param: row, column and the tile's state (TileScript.cs:227)
	static string Param(GameObject tile) => ((ButtonScript)((TileScript)tile.GetComponent(typeof(TileScript))).m_TileMesh.GetComponent(typeof(ButtonScript))).m_strCallbackParam;

	void TouchTiles(List<(int x, int y)> fields) {
		GameObject[][] tiles = Game<GameObject[][]>("m_Tiles");
		// Tiles are indexed row first, so y comes before x.
		foreach ((int x, int y) in fields)
			Do("touch " + Param(tiles[y][x]));
	}

	// plays on to the result screen, whose total the profile then holds
	[Fact]
	public void WayHomeTakesTheTurnTakenAndEndsWithTheScore() {
		string[] buttons = { "m_ButtonMiddle", "m_ButtonLeft", "m_ButtonRight" };	// Mem_Way_Home.cs:526-530 straight 0, left 1, right 2
		Play("05_mem_way_home", "m_bTimerRunning", () => Do("touch " + buttons[Game<int>("m_iCorrectAnswer")]),
			() => Do("touch " + buttons[(Game<int>("m_iCorrectAnswer") + 1) % 3]));
		// The two answers from Play count as done. The rest are all answered right, so the wrong
		// count shown stays 1.
		for (int i = 2; i < m_Mgr.GetQuantity(); i++) {
			Do("wait 1.5");
			WaitFor("m_bTimerRunning");
			string asked = m_Player.Do("look").Single(l => l.StartsWith("[look] GameRoot/m_QuestionObject {"));
			// Only at the third question: four pauses, each closed again, all of which must leave
			// the same question object.
			for (int pause = 0; i == 2 && pause < 4; pause++) {	// a pause at the question asks the same landmark after it (Mem_Way_Home.cs:173)
				Do("key Escape");
				Do("touch QuitWarningButton Close");
				Assert.Equal(asked, m_Player.Do("look").Single(l => l.StartsWith("[look] GameRoot/m_QuestionObject {")));
			}
			Do("touch " + buttons[Game<int>("m_iCorrectAnswer")]);
		}
		Do("wait 2");
		// The game's last saved score must be the total the result screen shows.
		int total = ControlCenter().m_ProfileHandler.GetScores("05_mem_way_home").Last().score;
		Assert.Contains("[text] m_TotalScoreText: " + total, Printed);
		Assert.Contains("[text] m_WrongAnswersText: 1", Printed);
		Assert.True(total > 0);
	}

	[Fact]
	public void SmallestTallestTakesTheSizesInOrder() {
		// Empty fields are skipped, and sizes are touched smallest first. The wrong answer touches
		// the largest first.
		List<int> Sizes() => Game<Array>("m_Fields").Cast<object>().Where(f => f != null).Select(f => (int)F(f, "m_iSizeOfObject")).OrderBy(s => s).ToList();
		Play("06_mem_smallest_tallest", "m_bIsInputPossible",
			() => { foreach (int size in Sizes()) Do("touch " + size); },
			() => Do("touch " + Sizes().Last()));
		// a pause while the next pictures are shown keeps them for the rest of their 3 s (Mem_Smallest_Tallest.cs:48, :91)
		for (int i = 0; i < 40 && Game<bool>("m_bPicsVanished"); i++) Do("wait 0.1");
		Do("key Escape");
		Do("wait 4");
		Do("touch QuitWarningButton Close");
		Assert.False(Game<bool>("m_bPicsVanished"));
	}
}
