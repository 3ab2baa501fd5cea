// The scenes of the calculations games: what each game's unwritten scene and prefabs held.
namespace BrainHost {
	static partial class Scenes {
		/// <summary>
		/// Keys name a type and one of its fields. A Lengths value must be larger than the highest
		/// index the game reads, or the game gets too short an array. A Data string lists the
		/// components and field values that the field's object gets.
		/// </summary>
		static void AddCalcGames() {
			GameLines["01_calc_simple_calc"] = new[] {
				"GameRoot/m_Numpad: NumpadScript m_CallbackTarget=GameRoot",	// NumpadScript.cs:252 reports to the game (simple_calc.cs:177)
			};
			Lengths["NearestNeighbourGameLogic.m_ButtonArray"] = 4;	// NearestNeighbourGameLogic.cs:98-100 up to NumButtons (at most 4)
			Data["NearestNeighbourGameLogic.m_ButtonArray"] = "ButtonScript";	// :81 each is a button
			// Four even anchors and three odd ones: the game sets the buttons on one set or the
			// other.
			Lengths["NearestNeighbourGameLogic.m_EvenAnchor"] = 4; Lengths["NearestNeighbourGameLogic.m_OddAnchor"] = 3;	// :388-396
			GameLines["03_calc_change"] = new[] { "GameRoot/m_Root: @Calc_Change.m_Root" };	// Calc_Change.cs:397 the coins' parent, a plain object: MouseScript.cs:290-295 asks it for a ButtonScript
			Data["Calc_Change.m_PayButton"] = "ButtonScript";	// Calc_Change.cs:396-400 clones it as the coin buttons, the callback from the template
			// m_TexChange is read at [8-i], so nine entries let i run from 0 to 8. For example,
			// i=0 reads [8] and i=8 reads [0].
			Lengths["Calc_Change.m_Given"] = 6; Lengths["Calc_Change.m_ChangeSlots"] = 9; Lengths["Calc_Change.m_TexChange"] = 9;	// :505-513, :404 [8-i]
			// Read at [7-coin], so eight anchors serve coins 0..7, and coin 0 takes the last one.
			Lengths["Calc_Change.m_PayButtonAnchor"] = 8;	// :396 up to num_coins, :456 [7-coin]
			GameLines["04_calc_sc_progression"] = new[] {
				"GameRoot/m_Numpad: NumpadScript m_CallbackTarget=GameRoot @Calc_SC_Progression.m_Numpad",	// Calc_SC_Progression.cs:665, :862-876 its callbacks
			};
			Lengths["Calc_SC_Progression.m_AncorEvenMiddle"] = 4; Lengths["Calc_SC_Progression.m_AncorDifficulty2"] = 6;	// :700-703, :724-727
			Lengths["Calc_SC_Progression.m_AncorEven"] = 8;	// :765-768
			// The number buttons are clones of this button, so whatever it holds, every number
			// button holds too.
			Data["Calc_Empty_Equations.m_Button"] = "ButtonScript";	// Calc_Empty_Equations.cs:196-206 clones it as the number buttons
			Data["Calc_Empty_Equations.m_DeleteButton"] = "ButtonScript m_strIdent=0";	// :71-72, :391-447 ident 0 goes back
			Lengths["Calc_Empty_Equations.m_AnchorButtonsOdd"] = 10; Lengths["Calc_Empty_Equations.m_AnchorButtonsEven"] = 8;	// :217-248
			Lengths["Calc_Empty_Equations.m_AnchorBoxes"] = 11;	// :298-326
			GameLines["06_calc_number_order"] = new[] { "GameRoot/m_Root: @Number_Order.m_Root" };	// Number_Order.cs:255 the bubbles' parent, a plain object: MouseScript.cs:290-295 asks it for a ButtonScript
			Data["Number_Order.m_Bubbles"] = "ButtonScript";	// :227-239 clones them, :545 their button, the callback from the template
			// prefabs the games instantiate (simple_calc.cs:507, Calc_Change.cs:396, Calc_SC_Progression.cs:703, Calc_Empty_Equations.cs:196,332, Number_Order.cs:227-239)
			foreach (string f in new[] { "simple_calc.m_Equation", "Calc_Change.m_PayButton", "Calc_SC_Progression.m_gridField", "Calc_Empty_Equations.m_Button",
				"Calc_Empty_Equations.m_NumberBox", "Number_Order.m_Bubbles" }) Prefabs.Add(f);
		}
	}
}
