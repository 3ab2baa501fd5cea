// The scenes of the logic games: what each game's unwritten scene and prefabs held (issue 13).
namespace BrainHost {
	static partial class Scenes {
		static void AddLogicGames() {
		}
	}
}
