/*
 * Handles taps on the professor character and on its thought-bubble buttons, mapping each button
 * identifier to a screen or tutorial on the shared control center, usually with a sound. A tap on
 * the character itself opens the statistics screen only outside the empty, sequence and game
 * states, while the in-game help and science buttons work only in game state. The science web page
 * is shown by moving the camera up 5000 units and opening the page with AfterWebView as its
 * callback; AfterWebView moves the camera back down. The class also switches the character between
 * occupied and idle for tutorials and swaps its head texture.
 */
using UnityEngine;

public class EinsteinControl : CharacterControl
{
    /// <summary>
    /// Passed to InitCharacterControl at Start.
    /// </summary>
    public string[] m_AnimationNames = null;
    public Texture[] m_HeadTextures = null;
    public Texture[] m_SkinTextures = null;

    public Transform[] m_CharacterWPs = null;


    /// <summary>
    /// Shaders are set up before the base character control is initialised with the animation
    /// names.
    /// </summary>
    private void Start()
    {
        InitShaders();
        InitCharacterControl(m_AnimationNames);
    }

    public override void ButtonDown(string strIdent, string strCallback)
    {
        // Identifiers not listed here are ignored.
        switch (strIdent)
        {
            // Both identifiers share one branch. The guards keep the statistics screen from
            // opening while nothing is loaded, while a sequence plays, or during a game. The null
            // check on m_ControlCenter applies only to this branch; the other branches assume it
            // is set.
            case "Einstein":
            case "Prof":
                if (m_ControlCenter && m_ControlCenter.GetState() != WS_STATE.WS_EMPTY && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState())
                {
                    m_ControlCenter.EnterStatisticScreen();
                    m_ControlCenter.TriggerEvent("ProfKlicked");
                }
                break;
            case "STATISTICS":
                m_ControlCenter.EnterStatisticScreen();
                break;
            // -1 is passed as the argument to EnterDailyTest.
            case "DAILY":
                m_ControlCenter.EnterDailyTest(-1);
                SoundManager.Play("bg_sfx_10_ui_gamestart");
                break;
            case "HELP_WS":
                // Ignored while the whole-screen tutorial is already running, so a second tap
                // neither restarts it nor moves the props out again.
                if (!m_ControlCenter.WSTutorialRunning())
                {
                    m_ControlCenter.EnterWSTutorial();
                    SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                    m_ControlCenter.MovePropsOut();
                }
                break;
            // Each help or compare button opens one menu tutorial by its object name and plays the
            // same sound.
            case "HELP_TROPHY_CAT":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Trophy_Cat");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_TROPHY_SUB":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Trophy_Sub");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_STAT_OVER":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Over");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_STAT_DEV":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Dev");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_STAT_DAT":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Dat");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_STAT_CAP":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Cap");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_STAT_CAL":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Stats_Cal");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_HIGHSCORE":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Highscore");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_GL_GAM":
                m_ControlCenter.EnterMenuTutorial("Tutorial_GL_Gam");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_GL_CAT":
                m_ControlCenter.EnterMenuTutorial("Tutorial_GL_Cat");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_MULTIPLAYER":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Multiplayer");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_BUDDY":
                m_ControlCenter.EnterMenuTutorial("Tutorial_BuddyList");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "HELP_INVITE":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Invitation");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "COMPARE_CAPACITY":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_Cap");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "COMPARE_DEVELOPMENT":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_Dev");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            case "COMPARE_HIGHSCORE":
                m_ControlCenter.EnterMenuTutorial("Tutorial_Comp_High");
                SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                break;
            // The help and science bubbles are only meant to appear during a game; a tap outside a
            // game is only logged.
            case "HELP":
                if (m_ControlCenter.IsGameState())
                {
                    m_ControlCenter.EnterTutorial();
                    SoundManager.Play("bg_sfx_39_tg_ sudokusolved_hp");
                }
                else
                {
                    Debug.Log("Thought Bubble HELP should not be accessible");
                }                
                break;
            case "SCIENCE":
                if (m_ControlCenter.IsGameState())
                {
                    m_ControlCenter.EnterScienceInfo();
                    SoundManager.Play("bg_sfx_09_ui_starthotseat");
                }
                else
                {
                    Debug.Log("Thought Bubble SCIENCE should not be accessible");
                }                
                break;
            // The camera offset must be undone by AfterWebView, which the web view calls by name
            // on this object. The page name is built from the current localization name, so a name
            // L gives "science_L.html".
            case "SCIENCE_SITE":
                m_ControlCenter.m_WhiteSpaceCamera.transform.Translate(new Vector3(0, 5000, 0));
                m_ControlCenter.OpenWebView("science_" + HelperFunctions.GetLocalization().GetLocaName() + ".html", this, "AfterWebView");
                break;
        }
    }

    /// <summary>
    /// Moves the camera back by the same 5000 units; without the matching upward shift before it,
    /// the camera would end up displaced.
    /// </summary>
    public void AfterWebView()
    {
        m_ControlCenter.m_WhiteSpaceCamera.transform.Translate(new Vector3(0, -5000, 0));
    }

    /// <summary>
    /// Sets the occupied state while a tutorial runs. ExitTutorialMode sets the state to idle,
    /// whatever it was before entering.
    /// </summary>
    public void EnterTutorialMode()
    {
        m_eCharacterState = CHARACTERSTATE.CS_OCCUPIED;
    }

    public void ExitTutorialMode()
    {
        m_eCharacterState = CHARACTERSTATE.CS_IDLE;
    }

    public override void ButtonRelease(string strIdent, string strCallback)
    {

    }

    public override void Exit(bool bRegular)
    {

    }

    /// <summary>
    /// Only "Head" changes anything: it sets the main texture of material 3 on the
    /// SkinnedMeshRenderer of the child Object01, which must exist and have at least four
    /// materials. Reading materials gives this renderer its own material copies, so other objects
    /// sharing the material keep their texture. "Skin" and any other area do nothing.
    /// </summary>
    public override void ChangeCharacterTexture(string strArea, Texture tTex)
    {
        if (strArea == "Head")
        {
            Transform Object01 = transform.Find("Object01");
            SkinnedMeshRenderer skinned = Object01.GetComponent<SkinnedMeshRenderer>();
            skinned.materials[3].mainTexture = tTex;
        }
        else if (strArea == "Skin")
        {            
            
        }
    }
}
