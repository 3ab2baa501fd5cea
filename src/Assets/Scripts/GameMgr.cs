/*
 * Runs one mini-game session in a Unity scene, sitting between a GameLogicBase subclass, the
 * WS_ControlCenter and the result screen. Start finds the result screen and control center, asks
 * the control center object to configure this manager, and leaves it paused. Update then does a
 * one-time difficulty setup once a game logic is assigned, starts the game on the first unpaused
 * frame, and afterwards forwards each frame to the logic's UpdateBase. The logic reports each
 * finished challenge through ChallengeCompleted, which counts results until m_iQuantity is
 * reached. RetrieveScore later routes the final score to the profile, statistics and control
 * center, and PauseGame and ResumeGame toggle the flag that gates Update.
 */
using System;
using UnityEngine;

public class GameMgr : MonoBehaviour
{
    private const float COUNTDOWN = 2f;
    private const float TRANSLATION_DISTANCE = 100f;
    private string m_strProgressionDisplayPattern;
    /// <summary>
    /// Sum of the fTime values passed to ChallengeCompleted over the session.
    /// </summary>
    private float m_fTimeTotal = 0f;
    /// <summary>
    /// Challenges finished so far, correct or not; compared with m_iQuantity to end the session and
    /// shown in the progression text.
    /// </summary>
    private int m_iNumChallenges = 0;
    private int m_iGamesSolved = 0;
    private int m_iGamesFailed = 0;
    /// <summary>
    /// Set on the first Update in which m_GameLogic is assigned, so the difficulty setup and
    /// PrepareGame run only once.
    /// </summary>
    private bool m_gGameLoaded = false;        // setup for startup
    private bool m_bGameStarted = false;
    /// <summary>
    /// While true, Update returns right after the one-time setup; Start sets it, so the game begins
    /// only after ResumeGame clears it.
    /// </summary>
    private bool m_bPaused = false;
    public WS_ControlCenter m_ControlCenter;
    private GameCountdownScript m_Countdown;
    private ResultScreenScript m_ResultScreenScript;
    public GameLogicBase m_GameLogic;
    /// <summary>
    /// Start difficulty handed to the game logic; Update replaces it with the profile value when
    /// the control center is in its default DA state.
    /// </summary>
    private int m_iDifficulty = 2;
    /// <summary>
    /// Number of challenges in one session.
    /// </summary>
    public int m_iQuantity = 10;
    private GameObject m_CountdownObj;
    private Transform m_ResultScreenTransform;
    public string m_strGameIdent;
    public string m_strGameCategory;
    public TextMesh m_GameTitleDisplay;
    public TextMesh m_GameProgressionDisplay;
    public TextMesh m_RightAnswerText;
    public GameObject m_CategoryIconDisplay;
    public Texture m_CatIconColor;
    public Texture m_TexSuccess;
    public Texture m_TexFailed;
    public Texture m_GameIcon;
    public Transform m_RightWrongIcon;
    public Transform m_RightAnswerDisplay;
    public AnimFading m_FadeOutScript;
    public AnimScaling m_ScaleOutScript;
    public AnimFading m_FadeInScript;
    public AnimScaling m_ScaleInScript;

    public GameMgr()
    {
    }

    public ResultScreenScript GetResultScreenScript()
    {
        return m_ResultScreenScript;
    }

    public WS_ControlCenter GetControlCenter()
    {
        return m_ControlCenter;
    }


    public float GetTimeTotal()
    {
        return m_fTimeTotal;
    }

    public int GetQuantity()
    {
        return m_iQuantity;
    }

    /// <summary>
    /// Reads the logic's current difficulty, not m_iDifficulty, which only holds the start value.
    /// </summary>
    public int GetDifficulty()
    {
        return m_GameLogic.GetDifficulty();
    }

    public int GetHighestDA()
    {
        return m_GameLogic.m_iHighestDA;
    }

    /// <summary>
    /// Only affects play if called before the one-time setup in Update, which reads this field and
    /// may overwrite it from the profile.
    /// </summary>
    public void SetDifficulty(int iValue)
    {
        m_iDifficulty = iValue;
    }

    /// <summary>
    /// true returns the count of correct challenges, false the count of wrong ones.
    /// </summary>
    public int GetSuccesses(bool bSolved)
    {
        if (bSolved)
        {
            return m_iGamesSolved;
        }
        return m_iGamesFailed;
    }

    public bool IsHighscoreDisplay()
    {
        return m_GameLogic.IsDisplayScore();
    }

    public bool IsGameStarted()
    {
        return m_bGameStarted;
    }

    private void Start()
    {
        this.m_gGameLoaded = false;
        this.m_bGameStarted = false;
        // Hides the right/wrong icon and the answer display and clears the answer text before any
        // challenge.
        this.DisplaySuccess(false);
        if (this.m_strGameIdent != string.Empty)
        {
            string localized = HelperFunctions.GetLocalization().GetLocalized("title", this.m_strGameIdent);
            this.m_GameTitleDisplay.text = string.Empty;
            this.m_GameTitleDisplay.text = localized;
        }
        else
        {
            Debug.LogError("No Game Ident available");
        }
        // The right/wrong icon is registered with each animation script that is present, so
        // DisplaySuccess and FadeOutCorrectFalseTex can animate it.
        if (this.m_FadeOutScript != null)
        {
            this.m_FadeOutScript.AddAnimObj(this.m_RightWrongIcon, false);
        }
        if (this.m_ScaleOutScript != null)
        {
            this.m_ScaleOutScript.AddAnimObj(this.m_RightWrongIcon, false);
        }
        if (this.m_FadeInScript != null)
        {
            this.m_FadeInScript.AddAnimObj(this.m_RightWrongIcon, false);
        }
        if (this.m_ScaleInScript != null)
        {
            this.m_ScaleInScript.AddAnimObj(this.m_RightWrongIcon, false);
        }
        // Looks the result screen up by object name; DisplayScore does nothing while
        // m_ResultScreenScript stays null.
        if (this.m_ResultScreenTransform == null)
        {
            GameObject gameObject = GameObject.Find("ResultScreenRoot");
            if (gameObject != null)
            {
                this.m_ResultScreenTransform = (Transform)gameObject.GetComponent("Transform");
                this.m_ResultScreenScript = (ResultScreenScript)this.m_ResultScreenTransform.GetComponent("ResultScreenScript");
            }
        }
        if (this.m_ResultScreenTransform == null)
        {
            GameObject gameObject = GameObject.Find("ResultScreenRoot");
            if (gameObject != null)
            {
                this.m_ResultScreenTransform = (Transform)gameObject.GetComponent("Transform");
                this.m_ResultScreenScript = (ResultScreenScript)this.m_ResultScreenTransform.GetComponent("ResultScreenScript");
            }
            else
            {
                Debug.LogError("FATAL ERROR: result screen not loaded");
            }
        }
        // Falls back to the shared control center object when none is assigned in the inspector;
        // Update relies on m_ControlCenter being set.
        if (this.m_ControlCenter == null)
        {
            GameObject controlCenterObj = HelperFunctions.GetControlCenterObj();
            if (controlCenterObj != null)
            {
                this.m_ControlCenter = (WS_ControlCenter)controlCenterObj.GetComponent("WS_ControlCenter");
            }
            else
            {
                Debug.LogError("FATAL ERROR: control center not found by game mgr");
            }
        }
        // Starts paused; GetGameSettings broadcasts this manager to the control center object, and
        // the progression text is drawn with the current count of zero.
        this.m_bPaused = true;
        this.GetGameSettings(this);
        this.UpdateProgressionDisplay();
    }

    /// <summary>
    /// Applies the game logic's own alpha texture when one is set; Update does the same step just
    /// before StartGame.
    /// </summary>
    public void SetAlphaMask()
    {
        if (m_GameLogic.m_AlphaTex != null)
        {
            m_GameLogic.SetAlphaMask(m_GameLogic.m_AlphaTex);
        }
    }

    private void Update()
    {
        // One-time setup on the first frame with a game logic: links the logic to this manager,
        // settles start and highest difficulty, and prepares the game.
        if ((bool)this.m_GameLogic && !this.m_gGameLoaded)
        {
            this.m_gGameLoaded = true;
            this.m_GameLogic.SetGameMgr(this);
            int num = this.m_iDifficulty;
            // In the default DA state both values come from the profile; num, the highest
            // difficulty reached, falls back to the start difficulty when the profile gives
            // nothing above zero.
            if (this.m_ControlCenter.IsDefaultDAState())
            {
                this.m_iDifficulty = this.m_ControlCenter.m_ProfileHandler.GetDifficultyArea(this.m_strGameIdent);
                num = this.m_ControlCenter.m_ProfileHandler.GetHighestDA(this.m_strGameIdent);
                if (num <= 0)
                {
                    num = this.m_iDifficulty;
                }
                // The two named daily games start at the highest difficulty reached; every other
                // game starts one step below the stored difficulty but never below 2, e.g. stored
                // 5 gives 4, stored 2 or 1 gives 2.
                bool flag = this.m_strGameIdent == "06_daily_counting_test" || this.m_strGameIdent == "05_daily_word_memorization";
                if (flag)
                {
                    this.m_iDifficulty = num;
                }
                else
                {
                    if (this.m_iDifficulty > 2)
                    {
                        this.m_iDifficulty--;
                    }
                    else
                    {
                        this.m_iDifficulty = 2;
                    }
                }
            }
            Debug.Log("Setting start difficulty to " + this.m_iDifficulty);
            this.m_GameLogic.SetDifficulty(this.m_iDifficulty, num);
            this.m_GameLogic.SetGameIdent(this.m_strGameIdent);
            this.m_GameLogic.PrepareGame();
            this.m_CategoryIconDisplay.renderer.material.mainTexture = this.m_CatIconColor;
            if (!this.m_ControlCenter.LandscapeMode())
            {
                this.m_ControlCenter.ShowScreenDots2(1);
            }
        }
        // Everything below waits for ResumeGame; while paused, UpdateBase is not called either.
        if (this.m_bPaused)
        {
            return;
        }
        // First unpaused frame: fire the character event for the category, apply the alpha mask,
        // start the game and enable mouse input; later frames only call UpdateBase.
        if (!this.m_bGameStarted)
        {
            if ((bool)this.m_ControlCenter)
            {
                if (this.m_strGameCategory.Equals("cat_casual"))
                {
                    this.m_ControlCenter.TriggerEvent("Chars_CasualGame");
                }
                else
                {
                    this.m_ControlCenter.TriggerEvent("Chars_Game");
                }
            }
            if (m_GameLogic.m_AlphaTex != null)
            {
                m_GameLogic.SetAlphaMask(m_GameLogic.m_AlphaTex);
            }
            this.m_GameLogic.StartGame();

            if(m_GameLogic.GetMouseScript() != null)
            {
                m_GameLogic.GetMouseScript().SetMouseEnabled(true);
            }
            this.m_bGameStarted = true;
        }
        else
        {
            this.m_GameLogic.UpdateBase();
        }
    }

    public void SetRightAnswer(string strAnswer)
    {
        if ((bool)this.m_RightAnswerText)
        {
            this.m_RightAnswerText.text = strAnswer;
        }
    }

    /// <summary>
    /// Shows or hides the right/wrong icon and the answer display together; the fade-in and
    /// scale-in animations restart on every call, even when hiding, and hiding also clears the
    /// answer text.
    /// </summary>
    private void DisplaySuccess(bool bVisible)
    {
        if (this.m_FadeInScript != null)
        {
            this.m_FadeInScript.StartAnimation();
        }
        if (this.m_ScaleInScript != null)
        {
            this.m_ScaleInScript.StartAnimation();
        }
        if ((bool)this.m_RightWrongIcon)
        {
            this.m_RightWrongIcon.renderer.enabled = bVisible;
        }
        if ((bool)this.m_RightAnswerDisplay)
        {
            this.m_RightAnswerDisplay.renderer.enabled = bVisible;
            this.m_RightAnswerText.renderer.enabled = bVisible;
        }
        if (!bVisible)
        {
            this.SetRightAnswer(string.Empty);
        }
    }

    /// <summary>
    /// On success the answer display is hidden again after DisplaySuccess showed it, so only a
    /// wrong answer reveals the right one; the icon texture comes from m_TexSuccess or m_TexFailed.
    /// </summary>
    public void DisplayChallengeCompleted(bool bShow, bool bSuccess)
    {
        DisplaySuccess(bShow);

        if (bShow && this.m_RightWrongIcon != null)
        {
            if (bSuccess)
            {
                this.m_RightWrongIcon.renderer.material.SetTexture("_MainTex", this.m_TexSuccess);
                if (this.m_RightAnswerDisplay != null)
                {
                    this.m_RightAnswerDisplay.renderer.enabled = false;
                }
            }
            else
            {
                this.m_RightWrongIcon.renderer.material.SetTexture("_MainTex", this.m_TexFailed);
            }
        }
    }

    /// <summary>
    /// Plays the fade-out and scale-out animations that Start registered for the right/wrong icon.
    /// </summary>
    public void FadeOutCorrectFalseTex()
    {
        if (this.m_FadeOutScript != null)
        {
            this.m_FadeOutScript.StartAnimation();
        }
        if (this.m_ScaleOutScript != null)
        {
            this.m_ScaleOutScript.StartAnimation();
        }
    }

    /// <summary>
    /// Called once per finished challenge: adds its time, bumps the solved or failed count with a
    /// sound, and refreshes the progression text. Returns true while challenges remain; when the
    /// count reaches m_iQuantity (e.g. the 10th call with quantity 10) it returns false, marks the
    /// logic for exit with true and turns its input off.
    /// </summary>
    public bool ChallengeCompleted(float fTime, bool bCorrect)
    {
        bool flag = true;
        m_fTimeTotal += fTime;
        this.m_iNumChallenges++;
        if (bCorrect)
        {
            this.m_iGamesSolved++;
            SoundManager.Play("bg_sfx_13_ui_correctanswer");
        }
        else
        {
            this.m_iGamesFailed++;
            SoundManager.Play("bg_sfx_14_ui_wronganswer");
        }
        this.UpdateProgressionDisplay();
        if (this.m_iNumChallenges >= this.m_iQuantity)
        {
            flag = false;
            this.m_GameLogic.MarkForExit(true);
            this.m_GameLogic.SetInput(false);
        }
        return flag;
    }

    /// <summary>
    /// Ends the session early, passing false to MarkForExit instead of the true used when
    /// ChallengeCompleted reaches the quota.
    /// </summary>
    public void StopChallenges()
    {
        this.m_GameLogic.MarkForExit(false);
    }

    public void EnableRenderInput()
    {
        if (this.m_GameLogic != null)
        {
            Debug.Log("disable render input");
        }
    }

    public void DisableRenderInput()
    {
        if (this.m_GameLogic != null)
        {
            Debug.Log("disable render input");
        }
    }

    /// <summary>
    /// Gives the result screen this manager, shows it, and shifts the game's root object by
    /// TRANSLATION_DISTANCE along its local x axis; does nothing if Start found no result screen.
    /// </summary>
    public void DisplayScore()
    {
        if (this.m_ResultScreenScript != null)
        {
            this.m_ResultScreenScript.SetGameMgr(this);
            this.m_ResultScreenScript.ShowScreen();
            this.m_GameLogic.m_RootObj.transform.Translate(TRANSLATION_DISTANCE, 0, 0);
        }
    }

    private void UpdateProgressionDisplay()
    {
        this.UpdateProgressionDisplay(this.m_iNumChallenges);
    }

    /// <summary>
    /// Overwrites the challenge counter with iNum, then fills the localized pattern's
    /// [games_solved] and [games_quantity] placeholders; e.g. iNum 3 with quantity 10 inserts 3 and
    /// 10. The first placeholder gets all finished challenges, not only solved ones.
    /// </summary>
    public void UpdateProgressionDisplay(int iNum)
    {
        this.m_iNumChallenges = iNum;
        m_strProgressionDisplayPattern = HelperFunctions.GetLocalization().GetLocalized("gs_games_solved");
        string s = m_strProgressionDisplayPattern.Replace("[games_solved]", this.m_iNumChallenges.ToString());
        s = s.Replace("[games_quantity]", string.Empty + this.m_iQuantity);
        this.m_GameProgressionDisplay.text = s;
    }

    /// <summary>
    /// Same call as StopChallenges.
    /// </summary>
    public void LeaveGame()
    {
        this.m_GameLogic.MarkForExit(false);
    }

    public void KillGame()
    {
        this.m_GameLogic.KillExit();
    }

    /// <summary>
    /// BroadcastMessage reaches components on the control center object and its children; nothing
    /// is sent when the object is missing.
    /// </summary>
    private void GetGameSettings(GameMgr gameMgrscript)
    {
        GameObject controlCenterObj = HelperFunctions.GetControlCenterObj();
        if (controlCenterObj)
        {
            controlCenterObj.BroadcastMessage("GetGameSettings", gameMgrscript);
        }
    }

    /// <summary>
    /// The game logic fills score and returns the value to store. That value goes to the profile,
    /// and outside the daily test also to the statistics, only when the control center is not in an
    /// online challenge, online session or hotseat state; ScoreAvailable is sent whenever the
    /// control center component exists.
    /// </summary>
    public void RetrieveScore(ref bg_ScoreData score)
    {
        GameObject controlCenterObj = HelperFunctions.GetControlCenterObj();
        WS_ControlCenter wS_ControlCenter = (WS_ControlCenter)controlCenterObj.GetComponent("WS_ControlCenter");
        int num = this.m_GameLogic.RetrieveHighscore(ref score);
        if (wS_ControlCenter)
        {
            if (wS_ControlCenter.GetState() != WS_STATE.WS_ONLINE_CHALLENGE && wS_ControlCenter.GetState() != WS_STATE.WS_ONLINE_SESSION && wS_ControlCenter.GetState() != WS_STATE.WS_HOTSEAT)
            {
                controlCenterObj = GameObject.Find("WS_ProfileHandler");
                if (controlCenterObj)
                {
                    WS_ProfileHandler wS_ProfileHandler = (WS_ProfileHandler)controlCenterObj.GetComponent("WS_ProfileHandler");
                    if (wS_ProfileHandler)
                    {
                        wS_ProfileHandler.SetScore(this.m_strGameIdent, num);

                        if (wS_ControlCenter.GetState() != WS_STATE.WS_DAILY_TEST)
                        {
                            wS_ControlCenter.m_StatisticsManager.GetStatisticsScript().SetStatisticScores(this.m_strGameIdent);
                        }
                    }
                }
            }
            wS_ControlCenter.SendMessage("ScoreAvailable", num);
        }
    }

    /// <summary>
    /// Pauses the logic and its timer, and sets the flag that makes Update return early.
    /// </summary>
    public void PauseGame()
    {
        if (this.m_GameLogic != null)
        {
            this.m_GameLogic.Pause();
            if (this.m_GameLogic.m_TimerScript != null)
            {
                this.m_GameLogic.m_TimerScript.PauseTimer();
            }
        }
        this.m_bPaused = true;
    }

    /// <summary>
    /// The timer resumes only when the logic displays it; the flag is cleared even without a game
    /// logic, letting Update start the game on the next frame.
    /// </summary>
    public void ResumeGame()
    {
        if (this.m_GameLogic != null)
        {
            Debug.Log("ResumeGame");
            this.m_GameLogic.Resume();
            if ((this.m_GameLogic.m_TimerScript != null) && (this.m_GameLogic.m_bTimerDisp))
            {
                this.m_GameLogic.m_TimerScript.ResumeTimer();
            }
        }
        this.m_bPaused = false;
    }

    public bool IsPaused()
    {
        return this.m_bPaused;
    }
}
