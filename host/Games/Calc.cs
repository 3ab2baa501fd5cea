// The scenes of the calculations games: what each game's unwritten scene and prefabs held (issue 10).
namespace BrainHost {
	static partial class Scenes {
		static void AddCalcGames() {
			GameLines["01_calc_simple_calc"] = new[] {
				"GameRoot: simple_calc m_RootObj=GameRoot",	// GameLogicBase.cs:477 destroys the game's root
				"GameRoot/m_Numpad: NumpadScript m_CallbackTarget=GameRoot",	// NumpadScript.cs:252 reports to the game (simple_calc.cs:177)
			};
			GameLines["02_calc_nearest_neighbour"] = new[] { "GameRoot: NearestNeighbourGameLogic m_RootObj=GameRoot" };
			Lengths["NearestNeighbourGameLogic.m_ButtonArray"] = 4;	// NearestNeighbourGameLogic.cs:98-100 up to NumButtons (at most 4)
			Data["NearestNeighbourGameLogic.m_ButtonArray"] = "ButtonScript";	// :81 each is a button
			Lengths["NearestNeighbourGameLogic.m_EvenAnchor"] = 4; Lengths["NearestNeighbourGameLogic.m_OddAnchor"] = 3;	// :388-396
		}
	}
}
