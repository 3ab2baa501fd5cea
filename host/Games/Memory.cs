// The scenes of the memory games: what each game's unwritten scene and prefabs held (issue 12).
namespace BrainHost {
	static partial class Scenes {
		static void AddMemoryGames() {
		}
	}
}
