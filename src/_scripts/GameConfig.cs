/*
 * Holds a hard-coded table of games per category and answers string queries over it. GameConfig is
 * a plain record of one game's ident and four integers, and GameConfigContainer keeps one static
 * array per category. Init fills those arrays and must run before ReadGameIdents or GetAttibute,
 * because unfilled slots are null and reading a null entry's ident throws NullReferenceException.
 * Both query methods take a category name; an empty name makes them walk every array in the fixed
 * order calculations, memory, logic, vision, daily, casual. Results come back as strings, which
 * Category converts to integers.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// One game's settings; the fields are public and are set here only by the constructor.
/// </summary>
public class GameConfig{

    public string m_GameIdent;
    public int m_Quant;
    public int m_Scient;
    public int m_Order;
    public int m_Available;

    /// <summary>
    /// The parameter order differs from the field order: the third argument is the order and the
    /// fourth is m_Scient, so ("01_daily_stroop_test", 4, 1, 7, 1) gives quant 4, order 1, scient
    /// 7, available 1.
    /// </summary>
    public GameConfig(string ident, int quant, int order, int scien, int avail)
    {
        m_GameIdent = ident;
        m_Quant =   quant;
        m_Order =   order;
        m_Scient =  scien;
        m_Available = avail;
    }
}

public static class GameConfigContainer
{
    //one for every category
    public static GameConfig[] daily = new GameConfig[6];
    public static GameConfig[] calc = new GameConfig[6];
    public static GameConfig[] vision = new GameConfig[6];
    public static GameConfig[] memory = new GameConfig[6];
    public static GameConfig[] logic = new GameConfig[6];
    /// <summary>
    /// Init fills exactly these slots, six per array and two here; a slot added without an Init
    /// entry stays null and makes the foreach loops below throw.
    /// </summary>
    public static GameConfig[] casual = new GameConfig[2];

    /// <summary>
    /// Calling it again replaces every entry with new objects holding the same values. Within each
    /// array the order values run from 1 to the array length with no repeats, which Category reads
    /// as "listnumber". The scient values of the five six-game arrays together use 1 to 30 once
    /// each, while both casual games use 1.
    /// </summary>
    public static void Init()
    {
        daily[0] = new GameConfig("01_daily_stroop_test",       4, 1, 7, 1);
        daily[1] = new GameConfig("02_daily_scales",            20, 5, 14, 1);
        daily[2] = new GameConfig("03_daily_pos_neg_zero",      7, 6, 6, 1);
        daily[3] = new GameConfig("04_daily_count_cubes",       20, 4, 13, 1);
        daily[4] = new GameConfig("05_daily_word_memorization", 1, 3, 11, 1);
        daily[5] = new GameConfig("06_daily_counting_test",     1, 2, 12, 1);


        calc[0] = new GameConfig("01_calc_simple_calc",         35, 1, 1, 1);
        calc[1] = new GameConfig("02_calc_nearest_neighbour",   18, 5, 2, 1);
        calc[2] = new GameConfig("03_calc_change",              18, 2, 3, 1);
        calc[3] = new GameConfig("04_calc_sc_progression",      5, 6, 4, 1);
        calc[4] = new GameConfig("05_calc_empty_equations",     12, 4, 5, 1);
        calc[5] = new GameConfig("06_calc_number_order",        13, 3, 9, 1);


        vision[0] = new GameConfig("01_vis_car_race",           5, 4, 25, 1);
        vision[1] = new GameConfig("02_vis_multiples",          18, 1, 26, 1);
        vision[2] = new GameConfig("03_vis_gents_club",         8, 5, 27, 1);
        vision[3] = new GameConfig("04_vis_colordots",          15, 3, 28, 1);
        vision[4] = new GameConfig("05_vis_point_of_view",      20, 2, 29, 1);
        vision[5] = new GameConfig("06_vis_gordian_knot",       20, 6, 30, 1);


        memory[0] = new GameConfig("01_mem_unit_tracker",       6, 6, 19, 1);
        memory[1] = new GameConfig("02_mem_people_people",      7, 2, 20, 1);
        memory[2] = new GameConfig("03_mem_picture_sequence",   9, 1, 21, 1);
        memory[3] = new GameConfig("04_mem_catch_me_if_you_can",10, 5, 22, 1);
        memory[4] = new GameConfig("05_mem_way_home",           5, 3, 23, 1);
        memory[5] = new GameConfig("06_mem_smallest_tallest",   10, 4, 24, 1);


        logic[0] = new GameConfig("01_logic_rock_paper_scissors",   22, 1, 10, 1);
        logic[1] = new GameConfig("02_logic_form_counting",         16, 6, 8, 1);
        logic[2] = new GameConfig("03_logic_cogwheel_trails",       20, 3, 15, 1);
        logic[3] = new GameConfig("04_logic_evolution_revolution",  13, 2, 16, 1);
        logic[4] = new GameConfig("05_logic_rune_riddle",           10, 4, 17, 1);
        logic[5] = new GameConfig("06_logic_magic_dice",            6, 5, 18, 1);

        // The two casual games are the only entries with available set to 0.
        casual[0] = new GameConfig("01_casual_sudoku",          1, 1, 1, 0);
        casual[1] = new GameConfig("02_casual_brainstorm",      1, 2, 1, 0);
    }


    /// <summary>
    /// The checks are separate ifs rather than else-ifs, so the empty category name collects all
    /// six arrays, 32 idents in total; an unknown name returns an empty list, and a null name
    /// throws on cat.Equals.
    /// </summary>
    public static List<string> ReadGameIdents(string cat)
    {
        List<string> names = new List<string>();
        if (cat.Equals("cat_calculations") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in calc)
            {
                names.Add(gc.m_GameIdent);
            }
        }

        if (cat.Equals("cat_memory") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in memory)
            {
                names.Add(gc.m_GameIdent);
            }
        }

        if (cat.Equals("cat_logic") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in logic)
            {
                names.Add(gc.m_GameIdent);
            }
        }

        if (cat.Equals("cat_vision") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in vision)
            {
                names.Add(gc.m_GameIdent);
            }
        }

        if (cat.Equals("cat_daily") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in daily)
            {
                names.Add(gc.m_GameIdent);
            }
        }

        if (cat.Equals("cat_casual") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in casual)
            {
                names.Add(gc.m_GameIdent);
            }
        }
        return names;
    }

    /// <summary>
    /// Finds the first game with the given ident in the selected arrays and maps the key to a
    /// field: "quant" to m_Quant, "listnumber" to m_Order, "scientbg" to m_Scient, "available" to
    /// m_Available. Any unmatched game, category or key falls through to string.Empty.
    /// </summary>
    public static string GetAttibute(string cat, string game, string attrib)
    {
        if (cat.Equals("cat_calculations") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in calc)
            {
                // When the ident matches but the key is unknown, nothing returns and the search
                // goes on; with an empty category name the later arrays are also searched before
                // the empty result.
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    // Only this key is zero-padded to two digits, so m_Scient 7 yields "07" while
                    // 25 stays "25"; the other keys use plain decimal text built by concatenation.
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        if (cat.Equals("cat_memory") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in memory)
            {
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        if (cat.Equals("cat_logic") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in logic)
            {
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        if (cat.Equals("cat_vision") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in vision)
            {
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        if (cat.Equals("cat_daily") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in daily)
            {
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        if (cat.Equals("cat_casual") || cat.Equals(string.Empty))
        {
            foreach (GameConfig gc in casual)
            {
                if (gc.m_GameIdent.Equals(game))
                {
                    if (attrib.Equals("quant"))
                        return gc.m_Quant + string.Empty;
                    if (attrib.Equals("listnumber"))
                        return gc.m_Order + string.Empty;
                    if (attrib.Equals("scientbg"))
                        return gc.m_Scient.ToString("00");
                    if (attrib.Equals("available"))
                        return gc.m_Available + string.Empty;
                }
            }
        }

        // Reached when nothing matched; callers that pass this result to Convert.ToInt32 get a
        // FormatException.
        return string.Empty;
    }
}
