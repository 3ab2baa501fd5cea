// The scenes of the daily games: what each game's unwritten scene and prefabs held.
namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Each game's GameMgr ident repeats its scene key, so a renamed scene key needs the same
		/// name in both places.
		/// </summary>
		static void AddDailyGames() {
			// AddLogicGames adds this same entry too.
			Skip.Add("GameLogicBase.m_TimerScript");	// GameLogicBase.cs:125-136 finds the main scene's timer and starts it then
			// each game's m_RootObj is its scene's root: the game puts its objects under it and DestroyGame (GameLogicBase.cs:477)
			// ends the scene with it; the numpad games find their numpad there (:149, :195)
			// Stroop test (Scripts/GameModes/StroopTestGameLogic.cs)
			GameLines["01_daily_stroop_test"] = new[] {
				"GameRoot: GameMgr m_strGameIdent=01_daily_stroop_test",	// GameMgr.cs:105 reads it in Start, before GetGameSettings (:166)
				"GameRoot: StroopTestGameLogic m_ColorArray=1;0;0;1,0;0;1;1,0;1;0;1,1;0;1;1",	// red, blue, green, pink: the ink colours that ButtonDown (:368-410) compares
				"GameRoot/BoxReference: MeshRenderer @StroopTestGameLogic.m_BoxReference",	// :470 the box prefab: the word (:277, :578) and its pulses (:207, :270)
				"GameRoot/BoxReference/Word: TextMesh MeshRenderer", "GameRoot/BoxReference/AnimScale_PulseUp: AnimScaling", "GameRoot/BoxReference/AnimScale_PulseDown: AnimScaling",
			};
			// Four colours use buttons 0..3 and three colours use 4..6, so one array needs 4 + 3 =
			// 7 buttons.
			Lengths["StroopTestGameLogic.m_ButtonArray"] = 7;	// :425 buttons 0..3 for four colours, 4..6 for three
			Lengths["StroopTestGameLogic.m_BGTex"] = 2;	// :440, :461
			Lengths["StroopTestGameLogic.m_BoxActiveTex"] = 4; Lengths["StroopTestGameLogic.m_BoxInactiveTex"] = 4;	// :497-503
			Lengths["StroopTestGameLogic.m_RightWrongTex"] = 2;	// :286-288
			Data["StroopTestGameLogic.m_ButtonArray/m_TextTransform"] = "TextMesh";	// ButtonScript.cs:346 the colour's name
			// The chained assignment gives the fade-in and the fade-out the same half-second
			// string.
			Data["StroopTestGameLogic.m_BoxesFadeInScript"] = Data["StroopTestGameLogic.m_BoxesFadeOutScript"] = "AnimFading m_fDuration=0.5";	// a fade takes time: ButtonDown compares the ink's alpha too (:630)

			// Scales (Assets/NORLERIX_Games/Scripts/Logic_Scripts/Logic_Scales.cs)
			GameLines["02_daily_scales"] = new[] {
				"GameRoot: GameMgr m_strGameIdent=02_daily_scales",	// GameMgr.cs:105
				"GameRoot: Logic_Scales m_iNumTextures=5",	// :234 the pool of the five object textures m_TexObj1..5
			};
			Lengths["Logic_Scales.m_AnchorScalesMiddle"] = 2;	// :959 two scales
			Lengths["Logic_Scales.m_AnchorScales"] = 4;	// :966 three or four scales
			Data["Logic_Scales.m_ScaleObj"] = "Scale_Object";	// :992
			Data["Logic_Scales.m_ButtonPrefab"] = "ButtonScript";	// :1145
			// UnionWith leaves one copy of a name that is already in Prefabs. The count cubes'
			// cube is listed here, ahead of its own game's lines.
			Prefabs.UnionWith(new[] { "Logic_Scales.m_ScaleObj", "Logic_Scales.m_ButtonPrefab", "Logic_count_cubes.m_Cube" });	// instantiated: :952-967, :1144; Logic_count_cubes.cs:191

			// Positive, negative, zero (Assembly-CSharp/Pos_Neg_Zero.cs): a sum, three answer buttons told apart by their params
			GameLines["03_daily_pos_neg_zero"] = new[] { "GameRoot: GameMgr m_strGameIdent=03_daily_pos_neg_zero" };	// GameMgr.cs:105
			// The order of the three answers sets the index each button sends.
			Lengths["Pos_Neg_Zero.m_AnswerButtons"] = 3;	// positive, negative, zero
			Data["Pos_Neg_Zero.m_AnswerButtons"] = "ButtonScript m_strCallbackParam=#";	// ButtonDown tells them by param, their index
			Data["Pos_Neg_Zero.m_AnswerButtons/m_TextTransform"] = "TextMesh";	// ButtonScript.cs:346 the answer's word

			// Count cubes (Assets/draletec/scripts/challenges/Logic_count_cubes.cs): digits typed on its numpad
			GameLines["04_daily_count_cubes"] = new[] {
				"GameRoot: GameMgr m_strGameIdent=04_daily_count_cubes",	// GameMgr.cs:105
				"GameRoot/m_Numpad: NumpadScript m_CallbackTarget=GameRoot @Logic_count_cubes.m_Numpad",	// NumpadScript.cs:252 sends NumpadInputHandling to the game (:154)
			};
			// Both components go on the cube's own object, where BroadcastMessage reaches the
			// animation.
			Data["Logic_count_cubes.m_Cube"] = "AnimPosition MeshRenderer";	// :99 a cube drops in: BroadcastMessage("StartAnimation"); it is drawn

			// Word memorization (MitaRo_Db/.../WordMemorizationGameLogic.cs): the words typed on the control centre's keyboard
			GameLines["05_daily_word_memorization"] = new[] {
				"GameRoot: GameMgr m_strGameIdent=05_daily_word_memorization",	// GameMgr.cs:105, :193
				"GameRoot/WordReference: @WordMemorizationGameLogic.m_goWordReference",	// :560 a word's prefab: its box and word (:550, :589)
				"GameRoot/WordReference/Box: MeshRenderer", "GameRoot/WordReference/Box/Word: TextMesh MeshRenderer",
			};
			// Four backgrounds cover indices 0..3.
			Lengths["WordMemorizationGameLogic.m_BGTex"] = 4;	// :612-630 [0..3]
			// The chained assignment gives the active and the inactive textures the same length of
			// 4.
			Lengths["WordMemorizationGameLogic.m_InactiveTex"] = Lengths["WordMemorizationGameLogic.m_ActiveTex"] = 4;	// :685-700, :589
			Lengths["WordMemorizationGameLogic.InputAnchors"] = 3;	// :601-651 [0..2]
			// These three params are the strings ButtonDown compares, so a changed param here
			// needs the same change there.
			Data["WordMemorizationGameLogic.m_btnDone"] = "ButtonScript m_strCallbackParam=done";	// ButtonDown :1034-1049 tells the buttons by param
			Data["WordMemorizationGameLogic.m_btnKeyboard"] = "ButtonScript m_strCallbackParam=keyboard";
			Data["WordMemorizationGameLogic.m_ButtonFinish"] = "ButtonScript m_strCallbackParam=finish";

			// Counting test (Assembly-CSharp/Counting_Test.cs): the scene's Done button (m_DoneButton) ends the count
			GameLines["06_daily_counting_test"] = new[] { "GameRoot: GameMgr m_strGameIdent=06_daily_counting_test" };	// GameMgr.cs:105, :193
		}
	}
}
