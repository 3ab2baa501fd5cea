// Each vision game, opened from the category list, judges a challenge answered right and one answered wrong
// as a player answers (the answer read from the fields the game set for the challenge), and GameLogicBase scores them.
using System.Linq;
using System.Reflection;
using BrainHost;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens one game, answers the first challenge right and the second wrong, and then
/// checks the score. Private fields hold each challenge's solution, and they are read by
/// reflection.
/// </summary>
public class VisionGamesTests : GameTest {
	Player m_Player;
	GameMgr m_Mgr;

	T Open<T>(string ident) where T : GameLogicBase {
		m_Player = OpenGame(ident);
		m_Mgr = ControlCenter().m_GameSetup.GetCurrentGameMgr();
		return (T)m_Mgr.m_GameLogic;
	}

	static T Field<T>(object game, string name) => (T)game.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

	// the player's input, then the judgement GameMgr counted; then the next challenge comes
	void Answer(bool right, params string[] commands) {
		// The manager's counts are taken before the input, so the check after it shows exactly one
		// right or one wrong result was added.
		int solved = m_Mgr.GetSuccesses(true), failed = m_Mgr.GetSuccesses(false);
		foreach (string c in commands) m_Player.Do(c);
		Assert.Equal((solved + (right ? 1 : 0), failed + (right ? 0 : 1)), (m_Mgr.GetSuccesses(true), m_Mgr.GetSuccesses(false)));
		// The wait lets the next challenge be set up, so that fields read afterwards belong to it.
		m_Player.Do("wait 1");
	}

	// what GameLogicBase scored for one right and one wrong challenge
	void Scored() {
		var score = new bg_ScoreData();
		int total = m_Mgr.m_GameLogic.RetrieveHighscore(ref score);
		Assert.Equal((1, 1), (score.iCorrectTasks, score.iFailedTasks));
		Assert.True(score.iCorrectTaskPoints > 0 && score.iFailedTaskPenalty > 0);
		// The total is the points plus the time bonus minus the penalty, floored at zero. For
		// example, 300 + 40 - 100 gives 240, while 50 + 0 - 100 gives 0.
		Assert.Equal(System.Math.Max(0, score.iCorrectTaskPoints + score.iTimeBonus - score.iFailedTaskPenalty), total);
		Assert.Equal(0, m_Player.Errors);
	}

	void WaitFor(System.Func<bool> shown) {
		// Waits at most 80 half-second steps, 40 seconds of game time, before failing.
		for (int i = 0; i < 80 && !shown(); i++) m_Player.Do("wait 0.5");
		Assert.True(shown());
	}

	[Fact]
	public void CarRaceAsksThePlaceOnTheNumpad() {
		var game = Open<GameLogicCarRace>("01_vis_car_race");
		WaitFor(() => game.m_Numpad.activeInHierarchy);	// the race is over
		int place = Field<int>(game, "m_iCorrectAnswer");
		Answer(true, "type " + place);
		WaitFor(() => game.m_Numpad.activeInHierarchy);
		place = Field<int>(game, "m_iCorrectAnswer");
		// place % 9 + 1 always differs from a place between 1 and 9: 3 becomes 4 and 9 becomes 1.
		Answer(false, "type " + (place % 9 + 1));
		Assert.Contains("[text] m_RightAnswerText: " + place, Printed);
		Assert.Contains("[colour] m_NumpadDisplay: " + (place % 9 + 1) + " in 1,0,0", Printed);	// the wrong place in red
		Scored();
	}

	[Fact]
	public void MultiplesWantsBothPicturesOfEachPair() {
		var game = Open<MultiplesLogic>("02_vis_multiples");
		int[] pics = Field<int[]>(game, "m_iPictures");
		int[,] pairs = Field<int[,]>(game, "m_iarPairs");
		// For each pair, the test touches every picture showing the pair's first value, written as
		// index#picture.
		string[] touches = Enumerable.Range(0, pairs.GetLength(0)).SelectMany(p => Enumerable.Range(0, pics.Length)
			.Where(i => pics[i] == pairs[p, 0]).Select(i => "touch " + i + "#" + pics[i])).ToArray();
		Answer(true, touches);
		pics = Field<int[]>(game, "m_iPictures");
		pairs = Field<int[,]>(game, "m_iarPairs");
		// The first picture whose value is not the first value of any pair; touching it alone is
		// the wrong answer.
		int single = System.Array.FindIndex(pics, x => !Enumerable.Range(0, pairs.GetLength(0)).Any(p => pairs[p, 0] == x));
		Answer(false, "touch " + single + "#" + pics[single]);
		Scored();
	}

	[Fact]
	public void GentsClubWantsTheHatsWithEggs() {
		var game = Open<GentsClubGameLogic>("03_vis_gents_club");
		string[] Hats(bool egg) {
			bool[] eggs = Field<bool[]>(game, "m_bGentsWithMoneyArray");
			return game.m_Gentleman.Select(g => g.script.m_strCallbackParam).Where(p => eggs[int.Parse(p)] == egg).Select(p => "touch " + p).ToArray();
		}
		WaitFor(() => game.m_Text.renderer.enabled);	// the question, after the gents swapped places
		Answer(true, Hats(true));
		WaitFor(() => game.m_Text.renderer.enabled);
		Answer(false, Hats(false)[0]);
		Scored();
	}

	[Fact]
	public void ColordotsWantsTheMostFrequentColour() {
		var game = Open<Vision_Colordots>("04_vis_colordots");
		string Button(bool right) {
			int[] colour = Field<int[]>(game, "m_iInputAssignment");
			int first = Field<int>(game, "m_iButtonOffset"), most = Field<int>(game, "m_iHighestColor");
			// Reads as (colour[i] == most) == right. It finds the first button from the offset up
			// to 6 that shows the most frequent colour, or the first one that does not.
			return "touch " + Enumerable.Range(first, 7 - first).First(i => colour[i] == most == right);
		}
		Answer(true, Button(true));
		Answer(false, Button(false));
		Scored();
	}

	[Fact]
	public void PointOfViewWantsTheDirection() {
		var game = Open<Point_Of_View>("05_vis_point_of_view");
		string[] directions = { "North", "NorthEast", "East", "SouthEast", "South", "SouthWest", "West", "NorthWest" };
		var look = m_Player.Do("look");	// the camera's place and turn, and the landmarks apart
		Assert.True(look.Any(l => l.StartsWith("[look] GameRoot/m_PanoramaCam at ")) && look.Where(l => l.Contains("/Landmark {")).Select(l => l.Split(" at ")[1]).Distinct().Count() > 1, string.Join("\n", look));
		Answer(true, "touch " + directions[Field<int>(game, "m_iCorrectAnswer")]);
		// Adding 4 modulo 8 gives the opposite direction: North (0) becomes South (4), and West
		// (6) becomes East (2).
		Answer(false, "touch " + directions[(Field<int>(game, "m_iCorrectAnswer") + 4) % 8]);	// the opposite button is shown with it
		Scored();
	}

	[Fact]
	public void GordianKnotTakesTheRopesNumberKey() {
		var game = Open<Vis_Guardian_Knot>("06_vis_gordian_knot");
		int rope = Field<int>(game, "m_iCorrectRope");
		// The number keys start at 1, while the rope index starts at 0.
		Answer(true, "type " + (rope + 1));
		rope = Field<int>(game, "m_iCorrectRope");
		// The key of the next rope, wrapping round: with 4 ropes and rope 3, (3 + 1) % 4 + 1 gives
		// key 1.
		Answer(false, "type " + ((rope + 1) % Field<int>(game, "m_iRopeCount") + 1));
		Scored();
	}
}
