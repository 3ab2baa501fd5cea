// The scenes of the memory games: what each game's unwritten scene and prefabs held.
namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Memory games: the scene lines, array lengths, component data and cloned prefabs of each
		/// game.
		/// </summary>
		static void AddMemoryGames() {
			// Mem_UnitTracker.cs:64 the numpad, NumpadScript.cs:252 reports to the game; :74 the abort button (ButtonDown "abort" :814)
			GameLines["01_mem_unit_tracker"] = new[] {
				"GameRoot: Mem_Unit_Tracker m_NumPad=m_NumPad",	// UnitTrackerApple.cs:30 finds AllFruits under it
				"GameRoot/AllFruits",
				"GameRoot/m_NumPad: NumpadScript m_CallbackTarget=GameRoot",
			};
			// The restart button carries the ident abort, the string ButtonDown compares.
			Data["Mem_Unit_Tracker.m_ButtonRestart"] = "ButtonScript m_strIdent=abort";
			// UnitTrackerApple.cs:29-62 clones a fall or drop prefab and plays its clip
			Data["Mem_Unit_Tracker.m_FruitFall"] = "Animation clip=fall"; Data["Mem_Unit_Tracker.m_FruitDrop"] = "Animation clip=drop";
			Lengths["Mem_Unit_Tracker.m_FruitFall"] = 3;	// UnitTrackerApple.cs:28 a slot below Used_Fall_Slots (at most 3)
			Lengths["Mem_Unit_Tracker.m_FruitDrop"] = 2;	// UnitTrackerApple.cs:48-52 left and right
			Lengths["Mem_Unit_Tracker.m_FruitTextures"] = 3;	// Mem_UnitTracker.cs:730 picks Different_Fruits (at most 3) of them

			// Mem_People.cs:351 people at positions 0..1, 2..4 or 5..8, :199-228 their move-in animations; :719 seven buttons
			// at their positions; :251-287 window textures 0..7; :501 up to three clue icons; :539 two question lines
			Lengths["Mem_People.m_PersonPositions"] = 9; Lengths["Mem_People.m_TransInPersons"] = 9;
			// Seven buttons need seven positions. Eight window textures cover indices 0..7.
			Lengths["Mem_People.m_ButtonPos"] = 7; Lengths["Mem_People.m_WindowTex"] = 8;
			// There are at most three clue icons and two question lines.
			Lengths["Mem_People.m_Icons"] = 3; Lengths["Mem_People.m_QuestionText"] = 2;

			// vision_picture_sequence.cs:6 its renderer; PictureRenderer.cs:224,307 clones buttons and icons under the game's root,
			// :241-275 places 3..6 input buttons at middle 0..2, top 0..4, bottom 0..4
			GameLines["03_mem_picture_sequence"] = new[] {
				"GameRoot: vision_picture_sequence m_PicRenderScript=PictureRenderer",
				"GameRoot/PictureRenderer: PictureRenderer m_RootObj=GameRoot",
			};
			// Buttons are cloned from this template under the game's root, so its ButtonScript
			// comes along with each clone.
			Data["PictureRenderer.m_InstanzeButton"] = "ButtonScript";	// :226 the scene's template button, calling back the game
			// Each scale-in sits on a child named AnimScaleIn, where BroadcastMessage on the clone
			// finds it.
			Data["PictureRenderer.m_Icon/AnimScaleIn"] = "AnimScaling"; Data["PictureRenderer.m_InstanzeButton/AnimScaleIn"] = "AnimScaling";	// :386, :393, :430 BroadcastMessage("StartAnimation")
			// Middle 0..2, top 0..4 and bottom 0..4 give 3, 5 and 5 anchors.
			Lengths["PictureRenderer.m_AnchorMiddle"] = 3; Lengths["PictureRenderer.m_AnchorTop"] = 5; Lengths["PictureRenderer.m_AnchorBottom"] = 5;

			// GameLogicCatchMeIfYouCan.cs:72 finds TileRoot, :260 clones m_tTile into the grid, :349,386 TileRoot into the start and
			// end markers, CatchMeIfYouCanRobo.cs:72 into the robot; each finds Tile, Robo and EndMarker (:266-269, Robo.cs:59-84);
			// TileScript.cs:64,226 the tile's button (param row, column, state), :88-277 the tile's icon and animations
			GameLines["04_mem_catch_me_if_you_can"] = new[] {
				"GameRoot: GameLogicCatchMeIfYouCan m_tTile=TileRoot",
				"GameRoot/TileRoot: TileScript m_TileMesh=Tile m_TileRobo=Robo m_TileEndMarker=EndMarker",
				"GameRoot/TileRoot/Tile: ButtonScript", "GameRoot/TileRoot/Tile/IconPlane: MeshRenderer",
				"GameRoot/TileRoot/Tile/AnimFadeIn_Icon: AnimFading", "GameRoot/TileRoot/Tile/AnimScaleIn_Icon: AnimScaling",
				"GameRoot/TileRoot/Tile/AnimFadeOut_Icon: AnimFading", "GameRoot/TileRoot/Tile/AnimFadeIn_Field: AnimFading",
				"GameRoot/TileRoot/Tile/AnimScaleIn_Field: AnimScaling", "GameRoot/TileRoot/Tile/AnimFadeOut_Field: AnimFading",
				"GameRoot/TileRoot/Tile/AnimScaleOut_Field: AnimScaling",
				"GameRoot/TileRoot/Robo: MeshRenderer", "GameRoot/TileRoot/Robo/AnimMove_Robo: AnimPosition",
				"GameRoot/TileRoot/Robo/AnimFadeIn_Robo: AnimFading AnimScaling",
				"GameRoot/TileRoot/EndMarker: MeshRenderer",
			};
			// Four anchors in each set keep [2] and [3] in range.
			Lengths["GameLogicCatchMeIfYouCan.m_AnchorsOdd"] = 4; Lengths["GameLogicCatchMeIfYouCan.m_AnchorsEven"] = 4;	// :196 [2], [3]
			// Three obstacle textures to pick from at random, and five steps of a highlight.
			Lengths["TileScript.m_TexObstacle"] = 3; Lengths["TileScript.m_TexHighlighted"] = 5;	// :108 a random one; :293 steps of a highlight

			// Mem_Way_Home.cs:526-530 the three answer buttons by param, :323 landmarks under m_Root; :343,358 question pictures for
			// landmarks 1..6 of m_ObstacleTex (0 a dummy), :365-368 pairs of similar ones; :232,277-278 BroadcastMessage("StartAnimation")
			GameLines["05_mem_way_home"] = new[] { "GameRoot: Mem_Way_Home m_Root=GameRoot" };
			// The params run left 1, middle 0, right 2, not left to right. The answer check
			// compares these values.
			Data["Mem_Way_Home.m_ButtonLeft"] = "ButtonScript m_strCallbackParam=1"; Data["Mem_Way_Home.m_ButtonMiddle"] = "ButtonScript m_strCallbackParam=0";
			Data["Mem_Way_Home.m_ButtonRight"] = "ButtonScript m_strCallbackParam=2";
			// The fade-ins sit on children named AnimFadeIn, where BroadcastMessage finds them.
			Data["Mem_Way_Home.m_TextField"] = "TextMesh"; Data["Mem_Way_Home.m_TextField/AnimFadeIn"] = "AnimFading"; Data["Mem_Way_Home.m_QuestionObject/AnimFadeIn"] = "AnimFading";
			// Seven obstacle textures: [0] is a dummy and landmarks 1..6 take the rest. Six
			// question pictures, one per landmark.
			Lengths["Mem_Way_Home.m_ObstacleTex"] = 7; Lengths["Mem_Way_Home.m_QuestionTex"] = 6;
			// Each similar pair needs two textures, [0] and [1].
			foreach (string f in new[] { "m_SimilarObstacle1Tex", "m_SimilarObstacle2Tex", "m_QuestionSimilar1Tex", "m_QuestionSimilar2Tex" }) Lengths["Mem_Way_Home." + f] = 2;

			// Mem_Smallest_Tallest.cs:195 clones the button prefab (its callback set at :266) and finds its animations (:506-518);
			// :332 anchors below Max_Anchors (at most 8); :172-178 copies a set of 7 pictures
			Lengths["Mem_Smallest_Tallest.m_Anchors"] = 8;
			// Three sets of seven pictures each, matching the seven the game copies.
			foreach (string f in new[] { "m_TextureSet1", "m_TextureSet2", "m_TextureSet3" }) Lengths["Mem_Smallest_Tallest." + f] = 7;
			// prefabs the code clones (and the picture buttons' template, out of view), kept out of the scene
			foreach (string f in new[] { "Mem_Unit_Tracker.m_FruitFall", "Mem_Unit_Tracker.m_FruitDrop", "Mem_People.m_PersonReference", "Mem_People.m_ButtonRef",
				"PictureRenderer.m_Icon", "PictureRenderer.m_InstanzeButton", "Mem_Way_Home.m_Obstacle", "Mem_Way_Home.m_Reflection", "Mem_Smallest_Tallest.m_Button" }) Prefabs.Add(f);
		}
	}
}
