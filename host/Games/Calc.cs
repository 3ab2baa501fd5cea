// The scenes of the calculations games: what each game's unwritten scene and prefabs held (issue 10).
namespace BrainHost {
	static partial class Scenes {
		static void AddCalcGames() {
		}
	}
}
