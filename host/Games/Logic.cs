// The scenes of the logic games: what each game's unwritten scene and prefabs held (issue 13).
namespace BrainHost {
	static partial class Scenes {
		static void AddLogicGames() {
			// RockPaperScissorGameLogic.cs:96-98 three answer buttons, :154-164 their params; :540-574 hand textures by icon 1..3, :73 [3] the Japanese paper
			GameLines["01_logic_rock_paper_scissors"] = new[] {
				"GameRoot: RockPaperScissorGameLogic m_ButtonScripts=ButtonRock,ButtonPaper,ButtonScissors",
				"GameRoot/ButtonRock: ButtonScript m_strCallbackParam=rock", "GameRoot/ButtonPaper: ButtonScript m_strCallbackParam=paper",
				"GameRoot/ButtonScissors: ButtonScript m_strCallbackParam=scissors",
			};
			Skip.Add("GameLogicBase.m_TimerScript");	// GameLogicBase.cs:125-136 finds WS_Timer of the main scene itself and then starts the default timer
			Lengths["AnimScaling.m_ScalingObjects"] = 1;	// AnimScaling.cs:152-200 ends only through an object of the list; WS_Timer.cs:42 waits for the bar to end
			Lengths["RockPaperScissorGameLogic.mat_left"] = 4; Lengths["RockPaperScissorGameLogic.mat_right"] = 4;
		}
	}
}
