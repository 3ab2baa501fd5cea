// The scenes of the logic games: what each game's unwritten scene and prefabs held.
using System.Linq;

namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Logic games: the scene lines, array lengths, component data and cloned prefabs of each
		/// game.
		/// </summary>
		static void AddLogicGames() {
			// RockPaperScissorGameLogic.cs:96-98 three answer buttons, :154-164 their params; :540-574 hand textures by icon 1..3, :73 [3] the Japanese paper
			GameLines["01_logic_rock_paper_scissors"] = new[] {
				"GameRoot: RockPaperScissorGameLogic m_ButtonScripts=ButtonRock,ButtonPaper,ButtonScissors",
				"GameRoot/ButtonRock: ButtonScript m_strCallbackParam=rock", "GameRoot/ButtonPaper: ButtonScript m_strCallbackParam=paper",
				"GameRoot/ButtonScissors: ButtonScript m_strCallbackParam=scissors",
			};
			// form_counting_game_logic.cs:304 the numpad answers (NumpadScript.cs:252 calls back the game), under the root that
			// GameLogicBase.cs:195 blocks; :183-204 six object prefabs; :595 a texture per shape*4+colour
			GameLines["02_logic_form_counting"] = Enumerable.Range(0, 10).Select(i => "GameRoot/Numpad/Button" + i + ": ButtonScript m_strIdent=NumberButton m_strCallbackParam=" + i)
				.Prepend("GameRoot/Numpad: NumpadScript m_CallbackTarget=GameRoot m_Buttons=" + string.Join(",", Enumerable.Range(0, 10).Select(i => "Button" + i)) + ",ButtonClear")
				.Prepend("GameRoot: form_counting_game_logic numpad_script=Numpad")
				.Append("GameRoot/Numpad/ButtonClear: ButtonScript m_strIdent=ClearButton").ToArray();
			// Sixteen textures hold shape*4+colour up to 15. For example, shape 3 with colour 3
			// gives 3*4+3 = 15.
			Lengths["form_counting_game_logic.m_ObjectReference"] = 6; Lengths["form_counting_game_logic.m_TextureArray"] = 16;
			// Logic_Cogwheel_Trails.cs:327-393 slot textures up to 6*3 profiles, :256-264 a trail texture per slot number;
			// :451-487 anchors up to [4]
			foreach (string f in new[] { "m_Slot1Tex", "m_Slot2Tex", "m_Slot3Tex", "m_TrailTex" }) Lengths["Logic_Cogwheel_Trails." + f] = 18;
			// Five anchors per row cover indices 0..4.
			foreach (string f in new[] { "m_AnchorBottom", "m_AnchorMiddle", "m_AnchorTop" }) Lengths["Logic_Cogwheel_Trails." + f] = 5;
			// The template sits at x = 100, so the trail at the template's x - 100 lands at 0.
			Data["Logic_Cogwheel_Trails.m_Trail"] = "Transform localPosition=100;0;0";	// :275-277 the trail goes to the template's x - 100: among the wheels
			// GameLogic.cs:125 its renderer on the same object
			GameLines["04_logic_evolution_revolution"] = new[] { "GameRoot: DisplayRenderer" };
			// RuneRiddleGameLogic.cs:125,156,436,454 arrays by difficulty [DA-1]; :565 button slots [answers+3]; :445 a material
			// per rune 0..5; :452 per row count 0..columns-rows
			foreach (string f in new[] { "m_ButtonSlots", "m_NumberSlots", "m_AnswerBackground", "m_GridTextureArray", "m_AlphaMaskArray" }) Lengths["RuneRiddleGameLogic." + f] = 5;
			// Six rune materials cover runes 0..5. Four number materials allow a row count up to
			// 3.
			Lengths["RuneRiddleGameLogic.m_matArray"] = 6; Lengths["RuneRiddleGameLogic.m_matNumbers"] = 4;
			// Logic_Magic_Dice.cs:202-219 six die sides, the rest false symbols: three (:481 [0..2], :518 wraps at their count);
			// :290-317 anchors up to [4]
			Lengths["Logic_Magic_Dice.m_DiceSideTex"] = 9;
			// Only a path is given, so this is a plain parent with no components.
			GameLines["06_logic_magic_dice"] = new[] { "GameRoot/ParentButtonDice/AllButtonDices" };	// :259 the answer dice's parent under the root
			// Five anchors per row cover indices 0..4, as in the cogwheel game.
			foreach (string f in new[] { "m_AnchorBottom", "m_AnchorMiddle", "m_AnchorTop" }) Lengths["Logic_Magic_Dice." + f] = 5;
			// prefabs the games instantiate (Logic_Cogwheel_Trails.cs:134,306, GameLogic.cs:40,144, DisplayRenderer.cs:264,
			// RuneRiddleGameLogic.cs:64,156, Logic_Magic_Dice.cs:228,258, form_counting_game_logic.cs:183-204)
			foreach (string f in new[] { "Logic_Cogwheel_Trails.m_Wheel", "Logic_Cogwheel_Trails.m_Trail", "GameLogic.m_InstanceAnimal", "DisplayRenderer.m_InstanzeButton",
				"RuneRiddleGameLogic.m_RuneReference", "RuneRiddleGameLogic.m_AnswerBackground", "Logic_Magic_Dice.m_PrefabDice", "Logic_Magic_Dice.m_PrefabButtonDice",
				"form_counting_game_logic.m_ObjectReference" }) Prefabs.Add(f);
			// AddDailyGames adds the same entry, and either call adds it.
			Skip.Add("GameLogicBase.m_TimerScript");	// GameLogicBase.cs:125-136 finds WS_Timer of the main scene itself and then starts the default timer
			// Four materials per side keep index 3 in range.
			Lengths["RockPaperScissorGameLogic.mat_left"] = 4; Lengths["RockPaperScissorGameLogic.mat_right"] = 4;
		}
	}
}
