// The scenes of the calculations games: what each game's unwritten scene and prefabs held (issue 10).
namespace BrainHost {
	static partial class Scenes {
		static void AddCalcGames() {
			GameLines["01_calc_simple_calc"] = new[] {
				"GameRoot: simple_calc m_RootObj=GameRoot",	// GameLogicBase.cs:477 destroys the game's root
				"GameRoot/m_Numpad: NumpadScript m_CallbackTarget=GameRoot",	// NumpadScript.cs:252 reports to the game (simple_calc.cs:177)
			};
		}
	}
}
