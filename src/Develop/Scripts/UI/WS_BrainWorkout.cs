/*
 * Runs a brain workout: a session of four games, one drawn from each of four categories in
 * shuffled order, played through the shared games chain script. StartBrainWorkout builds the
 * session with Get4RandomGames, records each game's trophy level before play, and starts the
 * session. SetScore stores each game's score by session index. After the fourth game, IsNextGame
 * reports one extra game so that NextBrainWorkout shows the result screen instead, built from the
 * chosen games, their scores and the earlier trophy levels.
 */
using UnityEngine;

public class WS_BrainWorkout : MonoBehaviour
{
    private const string WS_PROFILE_HANDLER = "WS_ProfileHandler";
    private const string WS_RUNTIME_SCRIP = "WS_GamesChainScript";

    private WS_GamesChainScript m_RuntimeScript = null;

    private WS_ProfileHandler m_ProfileHandler = null;

    private GameSetupDisplay m_GameSetupDisplay = null;

    /// <summary>
    /// For each slot 0 to 3: the game index and category index drawn for it, its score, and the
    /// trophy level the game had before the run.
    /// </summary>
    private int[] iGames = new int[4];
    private int[] iCategories = new int[4];
    private int[] Score = new int[4];
    private int[] m_oldTrophies = new int[4];

    /// <summary>
    /// Set once the four games are done, meaning the next call should show results rather than
    /// another game.
    /// </summary>
    private bool m_IsInResultScreenMode = false;

	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

    /// <summary>
    /// The object ResultScreenRoot must exist; otherwise RS stays null and the final call throws.
    /// </summary>
    private void CallResultScreen()
    {
        ResultScreenScript RS = null;
        GameObject go = GameObject.Find("ResultScreenRoot");
        if (go != null)
        {
            Transform cam = (Transform)go.GetComponent("Transform");
            RS = (ResultScreenScript)cam.GetComponent("ResultScreenScript");
        }

        RS.DisplayBrainWorkoutResults(CreateGameChainResults());
    }

    /// <summary>
    /// Slot i pairs game iGames[i] in category iCategories[i] with Score[i], which SetScore filled
    /// using the runtime's current index.
    /// </summary>
    private GamesChainResults CreateGameChainResults()
    {
        GamesChainResults RS = new GamesChainResults();

        for (int i = 0; i < 4; i++)
        {
            RS.m_GameIdent[i] = m_GameSetupDisplay.m_Categories[iCategories[i]].GetGameIdent(iGames[i]);
            RS.m_GameIcons[i] = m_GameSetupDisplay.m_Categories[iCategories[i]].GetGameIcon(iGames[i]);
            RS.m_GameScores[i] = Score[i];
            RS.m_oldTrophyStatus[i] = m_oldTrophies[i];
        }

        return RS;
    }

    private void Get4RandomGames()
    {
        // The three helpers are found once by object name and then cached, so later workouts reuse
        // them.
        if (m_RuntimeScript == null)
        {
            m_RuntimeScript = (WS_GamesChainScript)GameObject.Find(WS_RUNTIME_SCRIP).GetComponent(WS_RUNTIME_SCRIP);
        }

        if (m_ProfileHandler == null)
        {
            m_ProfileHandler = (WS_ProfileHandler)GameObject.Find(WS_PROFILE_HANDLER).GetComponent(WS_PROFILE_HANDLER);
        }

        if (m_GameSetupDisplay == null)
        {
            m_GameSetupDisplay = (GameSetupDisplay)GameObject.Find("GamesListLogic").GetComponent("GameSetupDisplay");
        }

        m_IsInResultScreenMode = false;

        m_RuntimeScript.ClearSession();

        //1. int[] containing all 4 categories
        // randomize this int[] too

        for (int i = 0; i < 4; i++)
        {
            iCategories[i] = i;
        }

        // iCategories starts as 0, 1, 2, 3 and is passed by ref to ShuffleArray; slot j then draws
        // its game from category iCategories[j].
        HelperFunctions.ShuffleArray(ref iCategories);

        //2. choose a random game index not having order = 4
        //3. Push Data to RC      

        for (int j = 0; j < 4; j++)
        {
            bool bUnlocked = false;

            // Draws until the game is allowed: any game once all games are purchased, otherwise
            // only games with an order below 4. If no game in the drawn range of a category
            // qualifies, the loop keeps drawing.
            do
            {
                iGames[j] = HelperFunctions.GetRandomNumber(0, 6); // 0 - 6                

                string strCurrentIdent = m_GameSetupDisplay.m_Categories[iCategories[j]].GetGameIdent(iGames[j]);

                bUnlocked = m_GameSetupDisplay.GetGamesPurchased();

                if (!bUnlocked)
                {
                    bUnlocked = m_GameSetupDisplay.m_Categories[iCategories[j]].GetGameOrder(iGames[j]) < 4;
                }

                Debug.Log(strCurrentIdent + " unlocked: " + bUnlocked);
            } while (!bUnlocked);



        }

        // Games are added in slot order, after the session was cleared above.
        for (int k = 0; k < 4; k++)
        {
            string strGameIdent = m_GameSetupDisplay.m_Categories[iCategories[k]].GetGameIdent(iGames[k]);
            string strCategoryName = m_GameSetupDisplay.m_Categories[iCategories[k]].m_strCategoryName;
            int sudokuQuantity = m_GameSetupDisplay.m_Categories[iCategories[k]].GetGameQuantity(m_GameSetupDisplay.m_Categories[iCategories[k]].GetGameIdent(iGames[k]));
            int sudokuDifficulty = m_GameSetupDisplay.m_Categories[iCategories[k]].GetGameDifficulty(m_GameSetupDisplay.m_Categories[iCategories[k]].GetGameIdent(iGames[k]));

            m_RuntimeScript.AddGameToSession(strGameIdent, strCategoryName, sudokuDifficulty, sudokuQuantity);
        }
    }

    public void StartBrainWorkout()
    {

        Get4RandomGames();

        GameObject oPH = GameObject.Find(WS_PROFILE_HANDLER);
        WS_ProfileHandler oProfileHandler = null;

        if (oPH != null)
        {
            oProfileHandler = (WS_ProfileHandler)oPH.GetComponent(WS_PROFILE_HANDLER);
        }

        if (oProfileHandler)
        {
            for (int j = 0; j < 4; j++)
            {
                // Read before StartSession, so these are the trophy levels from before this
                // workout. If the profile handler is missing, the values from the previous run
                // stay.
                m_oldTrophies[j] = oProfileHandler.getAchievedGameTrophy(m_RuntimeScript.GetGameIdent(j));
            }
        }

        m_RuntimeScript.StartSession(WS_STATE.WS_BRAIN_WORKOUT);
    }

    public void NextBrainWorkout()
    {
        Debug.Log("NextBrainWorkout with IsInResultScreenMode = " + m_IsInResultScreenMode.ToString());

        if (m_IsInResultScreenMode)
        {
            CallResultScreen();
        }
        else
        {
            m_RuntimeScript.NextGame(WS_STATE.WS_BRAIN_WORKOUT);
        }
    }

    /// <summary>
    /// Once the runtime has no next game, the first call returns true and switches to result mode,
    /// and the following call returns false and clears it. Example: after game 4, IsNextGame gives
    /// true, NextBrainWorkout shows the results, and the next IsNextGame gives false.
    /// </summary>
    public bool IsNextGame()
    {
        bool b = m_RuntimeScript.IsNextGame();
        Debug.Log("Is Next Game = " + b.ToString());

        if (!b)
        {
            if (m_IsInResultScreenMode)
            {
                m_IsInResultScreenMode = false;
                return false;
            }
            else
            {
                m_IsInResultScreenMode = true;
                return true; //we call 4 sessions, then an additional call to show result screen
            }
        }
        else
        {
            return b;
        }
    }

    public void SetScore(int iScore)
    {
        if (m_RuntimeScript != null)
        {
            Score[m_RuntimeScript.GetIndex()] = iScore;
        }
    }

    /// <summary>
    /// Picks the slot with the highest score. iBest starts at 0 and the comparison is strict, so
    /// ties keep the earlier slot: with scores 5, 9, 9, 2, slot 1 wins. If no score is above 0,
    /// slot 0 is used. Returns an empty string when there is no runtime script.
    /// </summary>
    public string GetBestCat()
    {
        int iBest = 0;
        int iCatIndex = 0;
        for (int i = 0; i < 4; i++)
        {
            if (Score[i] > iBest)
            {
                iBest = Score[i];
                iCatIndex = i;
            }
        }

        if (m_RuntimeScript != null)
        {
            return m_RuntimeScript.GetCatString(iCatIndex);
        }

        return string.Empty;
    }

    /// <summary>
    /// Mirror of GetBestCat using a strict less-than: with scores 5, 9, 9, 2 it returns slot 3, and
    /// ties keep the earlier slot. If every score is 9999999 or higher, slot 0 is used.
    /// </summary>
    public string GetWorstCat()
    {
        int iWorst = 9999999;
        int iCatIndex = 0;
        for (int i = 0; i < 4; i++)
        {
            if (Score[i] < iWorst)
            {
                iWorst = Score[i];
                iCatIndex = i;
            }
        }

        if (m_RuntimeScript != null)
        {
            return m_RuntimeScript.GetCatString(iCatIndex);
        }

        return string.Empty;
    }
}
