// The scenes of the vision games: what each game's unwritten scene and prefabs held (issue 11).
namespace BrainHost {
	static partial class Scenes {
		static void AddVisionGames() {
		}
	}
}
