// The scenes of the vision games: what each game's unwritten scene and prefabs held.
using System.Collections.Generic;
using System.Linq;

namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Vision games: the scene lines, array lengths, component data and cloned prefabs of each
		/// game.
		/// </summary>
		static void AddVisionGames() {
			// 01_vis_car_race (GameLogicCarRace.cs)
			var race = new List<string> {
				"GameRoot/Abort: ButtonScript m_strIdent=abort @GameLogicCarRace.m_BtnAbort",	// :1145 ButtonDown("abort")
				// the numpad (:1107-:1131 its callbacks on the game; :212 hidden until the race is over)
				"GameRoot/Numpad: NumpadScript m_CallbackTarget=GameRoot m_Buttons=" + string.Join(",", Enumerable.Range(0, 10).Select(d => "Number" + d)) + ",Clear @GameLogicCarRace.m_Numpad @GameLogicCarRace.m_NumpadScript",
				"GameRoot/Numpad/Clear: ButtonScript m_strIdent=ClearButton",	// NumpadScript.cs:11
			};
			// The digit buttons follow Clear in the list, one per pass. Each button's param is its
			// own digit, which is the value the numpad passes on.
			for (int d = 0; d < 10; d++) race.Add("GameRoot/Numpad/Number" + d + ": ButtonScript m_strIdent=NumberButton m_strCallbackParam=" + d);	// NumpadScript.cs:10, :244 the digit
			// The list lets the loop append the digits; the table takes an array.
			GameLines["01_vis_car_race"] = race.ToArray();
			// The three rows hold three cars each: R1 and R3 with three, and the player's row with
			// two others beside the player.
			Lengths["GameLogicCarRace.m_CarsR1"] = 3; Lengths["GameLogicCarRace.m_CarsR3"] = 3;	// :666-:777 rows: 3 behind, the player's row of 3, 3 ahead
			foreach (string r in new[] { "1st", "2nd", "3rd" }) Lengths["GameLogicCarRace.m_CarsR2_" + r] = 2;	// :682-:766 the player's row: 2 others
			// With Number_Of_Cars at most 9, 9 - 1 = 8 cars need a texture each.
			Lengths["GameLogicCarRace.m_CarTextures"] = 8;	// :420 Number_Of_Cars - 1 cars (at most 8) take one each
			// Each name yields an S array and an F array of two, for example m_SlowLeftS and
			// m_SlowLeftF.
			foreach (string a in new[] { "OvertakersLeft", "OvertakersRight", "SlowLeft", "SlowRight" }) {	// :1051 GetRandomFromArray picks [0] and [1]
				Lengths["GameLogicCarRace.m_" + a + "S"] = 2; Lengths["GameLogicCarRace.m_" + a + "F"] = 2;
			}
			Lengths["GameLogicCarRace.m_ReTextureSections"] = 16; Lengths["GameLogicCarRace.m_ReTextureSectionsStartPos"] = 5;	// :400-:402
			Lengths["GameLogicCarRace.m_ReTextureSectionsFinish"] = 3;

			// 06_vis_gordian_knot (Vis_Guardian_Knot.cs)
			GameLines["06_vis_gordian_knot"] = new[] {
				"GameRoot/Strings",	// :212 the ropes go under it
			};
			Prefabs.Add("Vis_Guardian_Knot.m_ButtonPrefab");	// :407 instantiated
			// Three, four and five anchors serve rope counts of 3, 4 and 5.
			Lengths["Vis_Guardian_Knot.m_AncorButtonThree"] = 3;	// :407 [i], i < RopeCnt 3
			Lengths["Vis_Guardian_Knot.m_AncorButtonFour"] = 4;	// :426
			Lengths["Vis_Guardian_Knot.m_AncorButton"] = 5;	// :445, RopeCnt up to 5
			Lengths["Vis_Guardian_Knot.m_aStrings"] = 5;	// :208-:389 slots 0..4
			// This makes ten arrays, m_Slot1RopesCorrect through m_Slot5RopesFalse, with five
			// entries each for indices 0..4.
			foreach (string s in new[] { "1", "2", "3", "4", "5" }) {	// :665-:671 index up to UpperLimit-1 (4)
				Lengths["Vis_Guardian_Knot.m_Slot" + s + "RopesCorrect"] = 5;
				Lengths["Vis_Guardian_Knot.m_Slot" + s + "RopesFalse"] = 5;
			}

			// 04_vis_colordots (Vision_Colordots, Renvinex/LogicBlackBox.cs)
			Prefabs.Add("Vision_Colordots.m_Dot"); Prefabs.Add("Vision_Colordots.m_Button");	// :353, :381 instantiated
			// Seven positions hold as long as MAX_BUTTONS is 7 or less.
			Lengths["Vision_Colordots.m_ButtonPos"] = 7;	// :392 [i], i < MAX_BUTTONS

			// 05_vis_point_of_view (Point_Of_View, PointOfView/Point_Of_View/LogicBlackBox.cs)
			GameLines["05_vis_point_of_view"] = new[] {
				"GameRoot: Point_Of_View m_Buttons=North,NorthEast,East,SouthEast,South,SouthWest,West,NorthWest",	// :357 param = direction
				"GameRoot/North: ButtonScript m_strCallbackParam=0 AnimScaling", "GameRoot/NorthEast: ButtonScript m_strCallbackParam=1 AnimScaling",
				"GameRoot/East: ButtonScript m_strCallbackParam=2 AnimScaling", "GameRoot/SouthEast: ButtonScript m_strCallbackParam=3 AnimScaling",
				"GameRoot/South: ButtonScript m_strCallbackParam=4 AnimScaling", "GameRoot/SouthWest: ButtonScript m_strCallbackParam=5 AnimScaling",
				"GameRoot/West: ButtonScript m_strCallbackParam=6 AnimScaling", "GameRoot/NorthWest: ButtonScript m_strCallbackParam=7 AnimScaling",
			};
			Prefabs.Add("Point_Of_View.m_Objects");	// :334 instantiated
			Data["Point_Of_View.m_Objects"] = "AnimScaling";	// :337 and (buttons) :207 BroadcastMessage("StartAnimation")
			// Six landmarks, each with one colour, so both arrays have six entries.
			Lengths["Point_Of_View.m_Objects"] = 6; Lengths["Point_Of_View.m_ColorTex"] = 6;	// :42 MAX_OBJECTS landmarks, one colour each
			// :453 the landmarks' grid spacing, a quarter of the anchors' distance (:466-467): landmarks 10 apart, within the view
			Data["Point_Of_View.m_AncorLeft"] = "Transform localPosition=-20;0;0"; Data["Point_Of_View.m_AncorRight"] = "Transform localPosition=20;0;0";

			// 02_vis_multiples (MultiplesLogic.cs, renderer MultiplesDisplayRenderer.cs)
			GameLines["02_vis_multiples"] = new[] {
				// MultiplesLogic.cs:53 the renderer beside the logic; MultiplesDisplayRenderer.cs:166 the buttons go under its root
				"GameRoot: MultiplesDisplayRenderer m_RootObj=GameRoot",
			};
			Prefabs.Add("MultiplesDisplayRenderer.m_InstanzeButton");	// :164 instantiated
			// Sixty entries cover picture indices 0..59.
			Lengths["MultiplesDisplayRenderer.m_arTextures"] = 60;	// MultiplesLogic.cs:236 pictures 0..59 index it (renderer :175)

			// 03_vis_gents_club (GentsClubGameLogic.cs)
			Prefabs.Add("GentsClubGameLogic.m_goReference");	// :492 instantiated
			// Each array's length equals its number of gents: m_AncorGents2 gets 2, and so on up
			// to m_AncorGents6 with 6.
			for (int n = 2; n <= 6; n++) Lengths["GentsClubGameLogic.m_AncorGents" + n] = n;	// :492-:516 [i], i < NumGents n
			// Positions 1..6 are read at position-1, which gives indices 0..5.
			Lengths["GentsClubGameLogic.AnimationInArray"] = 6; Lengths["GentsClubGameLogic.AnimationOutArray"] = 6;	// :276, :633 [position-1], positions 1..6
		}
	}
}
