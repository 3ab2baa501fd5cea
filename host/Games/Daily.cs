// The scenes of the daily games: what each game's unwritten scene and prefabs held (issue 9).
namespace BrainHost {
	static partial class Scenes {
		static void AddDailyGames() {
		}
	}
}
