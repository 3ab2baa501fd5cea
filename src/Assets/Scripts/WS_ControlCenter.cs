/*
 * Drives the app's main screen through a state machine over WS_STATE. Every move between menus,
 * games, tutorials and feedback goes through SetState, which first undoes the state being left and
 * then sets up the new one, often by chaining game-window pop-in or pop-out animations whose
 * callback idents name methods of this class. Update turns the escape key into a quit-menu request
 * and, in portrait, keeps the screen-position dots and the three-slot swipe camera (m_CamPos) in
 * step with the characters' bubbles and the current state. The class also builds a localized
 * on-screen keyboard once, scales scene objects to the screen's aspect ratio once, fills text
 * placeholders and tooltips, picks which player-awareness or player-data question is due, stores
 * sound and rating settings, and copies bundled HTML files for an inline web view. Most work is
 * handed to the manager fields, so these must be assigned before the methods that use them run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class WS_ControlCenter : MonoBehaviour
{
    public const bool DISABLE_ONLINE = false;
    public const string MAC_STRING = "";

    /// <summary>
    /// Second argument passed to the localization lookup when ShowToolTip and
    /// DynamicTooltipReplacement read tooltip texts.
    /// </summary>
    private const string TOOLTIP = "Tooltip";

    public bool m_bLoadingApp = true;

    private const string WS_GAME_WINDOW = "a_whitespace_gamewindow";
    /// <summary>
    /// Texture property of the game window material that holds its alpha mask; the mask setters
    /// write it and the tutorial entry methods save it so WindowTexChanged can put it back.
    /// </summary>
    private const string MASK = "_Mask";
    /// <summary>
    /// Section key checked with HasEnteredSection: until the player has entered it once, ShowIdle
    /// starts the main-screen tutorial instead of the normal idle flow.
    /// </summary>
    private const string WHITESPACE = "WHITESPACE";
    /// <summary>
    /// Marker stored in the appStoreRating general setting by RateApp; any other stored value
    /// counts as not rated and keeps the rating bubble on.
    /// </summary>
    private const string APPSTORE_RATING = "done1.5";
    /// <summary>
    /// Start value of m_fFeedbackTime; SetState and LeaveWSTutorial reset the timer to zero.
    /// </summary>
    private const float FEEDBACKTIME = 30f;

    /// <summary>
    /// Callback idents handed to the window animations together with this component as callback
    /// script; each string equals the name of one of this class's Show methods.
    /// </summary>
    private const string SHOWIDLE = "ShowIdle";
    private const string SHOWSTATISTICS = "ShowStatistics";
    private const string SHOWGAMESLIST = "ShowGamesList";
    private const string SHOWGAME = "ShowGame";
    private const string SHOWHOTSEAT = "ShowHotSeat";
    private const string SHOWONLINESESSION = "ShowOnlineSession";
    private const string SHOWTROPHYROOM = "ShowTrophyRoom";
    private const string SHOWINVITEMNU = "ShowInviteMenu";

    /// <summary>
    /// Bubble flags returned by CheckWhiteSpaceBubbles; they are powers of two so several fit in
    /// one int and are tested with a bitwise and.
    /// </summary>
    public const int DAILYTEST_BUBBLE = 1;
    public const int ONLINECHALLENGE_BUBBLE = 2;
    public const int INVITE_BUBBLE = 4;
    public const int RATE_BUBBLE = 8;

    private const string COUNTRY = "country";
    private const string CITY = "city";
    private const string COLOUR = "color";
    private const string HOBBY = "hobby";
    private const string FOOD = "food";

    /// <summary>
    /// m_iPrioFlags receives CheckEventPriority's result; m_iPrioEventFlags receives
    /// FillPriorityEventList's result when profile selection is left, and ShowIdle reads it to
    /// decide which question intro to start.
    /// </summary>
    private int m_iPrioFlags = 0;
    private int m_iPrioEventFlags = 0;
    /// <summary>
    /// Priority bits: FillPriorityEventList can set the player-data or the awareness question bit,
    /// and CheckEventPriority sets the three lowest priorities, 32, 64 and 128.
    /// </summary>
    private const int ONLINE_CHALLENGE_RESULT_PRIORITY = 1;
    private const int PLAYER_DATA_QUESTION_PRIORITY = 2;
    private const int PLAYER_AWARENESS_QUESTION_PRIORITY = 4;
    private const int ANNOUNCE_ONLINE_CHALLENGE_PRIORITY = 8;
    private const int REMIND_ONLINE_CHALLENGE_PRIORITY = 16;
    private const int REMINDER_PRIORITY = 32;
    private const int HINTS_PRIORITY = 64;
    private const int SMALLTALK_PRIORITY = 128;   

    /// <summary>
    /// Highest awareness-question index EnterFeedback accepts; an index pushed past it wraps to 1.
    /// </summary>
    private const int PAQ_COUNT = 19;

    /// <summary>
    /// Leaderboard identifier used by both the score submit and the leaderboard display call.
    /// </summary>
    private const string leaderboardId = "YOUR_LEADERBOARD_ID";

    public AnimRotation m_RotateWindow1st;                 // only on rotate
    public AnimRotation m_RotateWindow2nd;
    public AnimRotation m_RotateWindowBack1st;             // only on rotate back
    public AnimRotation m_RotateWindowBack2nd;
    public AnimFading m_FadeInWindow;
    public AnimFading m_CompareFadeInWindow;
    public AnimFading m_CompareFadeOutWindow;
    /// <summary>
    /// Scale-in and scale-out of the game window; their callback script, ident and parameter are
    /// overwritten by the callback versions of GameWindowPopIn and GameWindowPopOut and by
    /// SetState's hot-seat branch.
    /// </summary>
    public AnimScaling m_ScaleInWindow;
    public AnimScaling m_ScaleOutWindow;

    /// <summary>
    /// Tutorial panel moves, started when a tutorial or science info is entered and run backwards
    /// by LeaveSequence.
    /// </summary>
    public AnimRotation m_RotateTutorialIn;
    public AnimRotation m_RotateTutorialOut;
    public AnimPosition m_MoveTutorialIn;
    public AnimPosition m_MoveTutorialOut;

    /// <summary>
    /// Camera moves: m_CameraGameWindow runs when a menu opens from idle, and the ToLeft, FromLeft,
    /// ToRight and FromRight pairs move the camera between the three swipe slots kept in m_CamPos.
    /// </summary>
    public AnimPosition m_CameraZoom;
    public AnimPosition m_CameraZoomFromLeft;
    public AnimPosition m_CameraZoomFromRight;
    public AnimPosition m_CameraGameWindow;
    public AnimPosition m_CameraToLeft;
    public AnimPosition m_CameraFromLeft;
    public AnimPosition m_CameraToRight;
    public AnimPosition m_CameraFromRight;
    public AnimPosition m_CameraToCredits;
    public AnimPosition m_CameraFromCredits;
   
    /// <summary>
    /// Swings the infobar text sideways; ChangeInfobarText starts it when the text is too wide and
    /// stops it otherwise.
    /// </summary>
    public AnimPosition m_SwingTooltip;

    // 0 = new, 1 = idle, 2 = challenges
    private int m_CamPos = 1;
    /// <summary>
    /// Set only during LeaveGame's daily-test abort in portrait, so that entering idle skips the
    /// Chars_IdleZoom event for that one change.
    /// </summary>
    public bool m_NoIdleZoom = false;
    /// <summary>
    /// Read by Update in the feedback state to show two dots; GiveFeedbackAnswer clears it once a
    /// question is answered.
    /// </summary>
    public bool m_FeedbackAsked = false;

    // Manager
    public WS_GameSetup m_GameSetup;
    /// <summary>
    /// Managers that SetState and the Enter and Leave methods call into for the actual screens,
    /// games and characters.
    /// </summary>
    public WS_ProfileHandler m_ProfileHandler;
    public WS_ProfileManager m_ProfileManager;
    public WS_StatisticsManager m_StatisticsManager;
    public WS_GamesChainScript m_GamesChainScript;
    public WS_BrainWorkout m_BrainWorkout;
    public WS_DailyTest m_DailyTest;
    public WS_HotSeat m_Hotseat;
    public WS_CharacterManager m_CharacterManager;
    public WS_TutorialScript m_TutorialScript;
    public WS_TrophyRoom m_TrophyRoom;
    public WS_InviteMenu m_InviteMenu;
    public ResultScreenScript m_ResultScreen;
    public MouseScript m_MouseScript;
    public PlayerAwarenessScript m_FeedbackSetup;
    public WS_EventMgr m_EventMgr;

    // Webview
    private string[] htmldata = {"legal_eng.html","legal_ger.html","science_chi.html","science_dut.html",
        "science_eng.html","science_fre.html","science_ger.html","science_ita.html","science_jap.html",
        "science_pol.html","science_rus.html","science_spa.html","science_tur.html","img1a.jpg","img2a.jpg","img3a.jpg" };
    /// <summary>
    /// True while the inline web view is open; EscapeMenu then closes the view instead of
    /// requesting the quit menu.
    /// </summary>
    private bool m_WebViewActive = false;
    /// <summary>
    /// Component and method name notified by SendMessage when CloseWebView runs; both are set by
    /// OpenWebView.
    /// </summary>
    private MonoBehaviour m_Callback;
    private string m_CallbackFunction;


    /// <summary>
    /// Static so any code can request the quit menu without a reference; Update clears it in the
    /// frame it reads it and opens the quit warning menu only if the quit menu is not blocked and
    /// not already open.
    /// </summary>
    public static bool m_EscapeMenu = false;

    // fonts
    public Font m_JapFont30pt;
    public Material m_JapFontMaterial30pt_2;
    public Material m_JapFontMaterial30pt_4;
    public Font m_JapFont36pt;
    public Material m_JapFontMaterial36pt_4;
	public Font m_SmallGuiFont;
    public Font m_VerySmallGuiFont;

    // Whitespace
    public Transform m_ToolTipAmp;
    public Transform m_ToolTipTransform;
    public Transform m_Infobar;
    public TextMesh m_InfobarText;
    public GUIText m_FpsText;
    public Texture m_EmptyTex;
    public Transform m_GameWindowShadow;
    public Transform m_GameWindow;
    private string m_strFps;
    private string m_strLoadGame;
    /// <summary>
    /// Next screenshot number to try; TakeScreenshot moves it past files that already exist.
    /// </summary>
    private int m_iScreenShotNum = 0;
	/// <summary>
	/// Guards ShowToolTip: while true no new tooltip replaces the current one until DestroyToolTip
	/// clears it.
	/// </summary>
	private bool m_bToolTipShown = false;
    /// <summary>
    /// Set by LeaveFirstDailyEvent and cleared by SetToNewProfileSelection; while set, leaving
    /// profile selection does not bring in the props or the greeting event.
    /// </summary>
    private bool m_bFirstDailyTest = false;
    public bool IsPatchAvailable() { return m_bPatch; }

    public WS_EventMgr GetEventMgr() { return m_EventMgr; }

    // Rendertextures
    public RenderTexture m_TexRender;
    public Texture m_TexRenderBig;

    //Props
    public Transform m_Chair;
    public Transform m_Lamp;
    /// <summary>
    /// True after MovePropsIn and false after MovePropsOut; both methods use it to ignore repeated
    /// calls.
    /// </summary>
    private bool m_bPropsIn = false;
    public string m_VersionNumber;

    public AnimPosition m_ProfPropsIn;
    public AnimPosition m_RoboPropsIn;
    public AnimPosition m_ProfPropsOut;
    public AnimPosition m_RoboPropsOut;

    public GameObject m_BGMusic;

    //AWARENESS_QUESTION
    private int m_iPAQIndex = -1;

    //INFOBOX Keyboard
    public Transform m_InfobarRender;
    public Transform m_InfobarBG;
    public Transform m_KeyboardBG;
    /// <summary>
    /// Keys whose letters KbdSwitchCase rewrites; GenerateKeyboard fills it.
    /// </summary>
    private List<GameObject> m_KeyboardKeys = new List<GameObject>();

    public GameObject m_WhiteSpace;
    public Camera m_WhiteSpaceCamera;

    public Camera m_AssetCam1;
    public Camera m_AssetCam2;

    public Transform m_ScreenDots2;
    public Transform m_ScreenDots3;
    public Texture[] m_ScreenDot2Textures;
    public Texture[] m_ScreenDot3Textures;
    /// <summary>
    /// m_ScreenDot is the highlighted dot slot or -1 when no dots show; m_ScreenDotDisplay is 0, 2
    /// or 3 for the dot set on screen. Update compares both with the wanted display so textures are
    /// switched only when something changes.
    /// </summary>
    private int m_ScreenDot = -1;
    private int m_ScreenDotDisplay = 0;
    /// <summary>
    /// Scale factor FixAspectRatio applied to the scene; stays 1 when no scaling happened and is
    /// read by ChangeInfobarText for the tooltip swing.
    /// </summary>
    private float m_RatioScale = 1f;
    /// <summary>
    /// FixAspectRatio scales objects in place, so this flag keeps it from scaling them a second
    /// time.
    /// </summary>
    private bool m_AspectFixed = false;

    /// <summary>
    /// True while a menu tutorial started by EnterMenuTutorial runs; SetState and SequenceFinished
    /// use it to pick how the tutorial is left.
    /// </summary>
    private bool m_bMenuTutorial = false;
    public bool m_bWSTutorial = false;
    /// <summary>
    /// Event name passed to the tutorial script when a menu tutorial starts.
    /// </summary>
    private string m_strTutorialEvent = string.Empty;

    /// <summary>
    /// Game window mask saved on entering a tutorial or science info and restored by
    /// WindowTexChanged(true).
    /// </summary>
    private Texture m_AlphaTexBeforeTutorial = null;

    /// <summary>
    /// m_StateBeforeSequence is the state SequenceFinished and EnterGameCountdown return to after a
    /// tutorial or science info; the category list is stored as single game so that the game
    /// follows the sequence.
    /// </summary>
    private WS_STATE m_State = WS_STATE.WS_EMPTY;
    private WS_STATE m_StateBeforeSequence = WS_STATE.WS_EMPTY;

    /// <summary>
    /// True until the first main-screen visit of the session has shown its first-time events;
    /// RestartBrainGame sets it back.
    /// </summary>
    private bool m_bWSFirstTime = true;
    public bool m_bTutorialBeforeGame = false;
    /// <summary>
    /// Cleared at the top of each Update and set by the first SetState call that stores its state,
    /// so only that call changes m_State in a frame.
    /// </summary>
    private bool m_bStateChange = false;

    public GUIStyle m_StyleReminderOn;
    public GUIStyle m_StyleReminderOff;
    public GUIStyle m_StyleSoundOn;
    public GUIStyle m_StyleSoundOff;
    public GUIStyle m_QuitButtonStyle;
    public GUIStyle m_QuitButtonBlockedStyle;
    public GUIStyle m_QuitButtonActiveStyle;

    /// <summary>
    /// Field initializers query the sound manager when the component is created; InitWS then
    /// overrides m_iSoundState with the stored sound setting. m_iSoundState takes 0, 1 or 2, as
    /// cycled by HandleSoundButton.
    /// </summary>
    public bool m_bSoundActive = SoundManager.IsSoundActive();
    public int m_iSoundState = SoundManager.SoundState();

    /// <summary>
    /// Whether the additive hot-seat, trophy-room and invite-menu scenes are loaded, so SetState
    /// loads each once and unloads the trophy room and invite menu when they are left.
    /// </summary>
    private bool m_bHotSeatLoaded = false;
    private bool m_bTrophyRoomLoaded = false;
    private bool m_bInviteMenuLoaded = false;

    private bool m_bFeedback = true;

    public float m_fFeedbackTime = FEEDBACKTIME;

    private bool m_bPatch = false;

    /// <summary>
    /// Question returned by CheckPlayerDataQuestionAvailable; null or empty means no player-data
    /// question is pending, which lets an awareness question be chosen instead.
    /// </summary>
    private string m_strPlayerDataQuestion;

    private bool m_bLandscapeMode = false;

    public void SetLandscapeMode(bool lm) { m_bLandscapeMode = lm; }
    public bool LandscapeMode() { return m_bLandscapeMode; }

    public bool PropsIn() { return m_bPropsIn; }


    /// <summary>
    /// Scales scene objects to the screen once per run. ratio is height over width and ratioscale
    /// is ratio/1.5, so a 640x960 portrait screen gives 1 and nothing moves, while 1080x1920 gives
    /// about 1.185 and objects are pushed outward by that factor.
    /// </summary>
    private void FixAspectRatio()
    {
        if (m_AspectFixed)
            return;

        float width = Screen.width;
        float height = Screen.height;
        float ratio = height/width;
        float ratioscale = ratio / 1.5f;
        // Landscape takes 4:3 as reference: ratioscale becomes ratio*4/3, so 1920x1080 gives 0.75
        // and dividing the buttons' x by 0.75 moves them about a third further out.
        if (LandscapeMode())
        {
            ratioscale = 1f/(1f/ratio/(4f/3f));

            m_WhiteSpaceCamera.backgroundColor = new Color(248f / 255f, 252f / 255f, 253f / 255f, 1f);
            var back = GameObject.Find("ButtonQuit");
            Vector3 pos = back.GetComponent<Transform>().localPosition;
            pos.x /= ratioscale;
            back.GetComponent<Transform>().localPosition = pos;

            back = GameObject.Find("ButtonWSBack");
            pos = back.GetComponent<Transform>().localPosition;
            pos.x /= ratioscale;
            back.GetComponent<Transform>().localPosition = pos;

            back = GameObject.Find("ButtonSound");
            pos = back.GetComponent<Transform>().localPosition;
            pos.x /= ratioscale;
            back.GetComponent<Transform>().localPosition = pos;

            back = GameObject.Find("Infobar_BG_Left");
            pos = back.GetComponent<Transform>().localPosition;
            pos.x /= ratioscale;
            back.GetComponent<Transform>().localPosition = pos;

            back = GameObject.Find("Infobar_BG_Right");
            pos = back.GetComponent<Transform>().localPosition;
            pos.x /= ratioscale;
            back.GetComponent<Transform>().localPosition = pos;

            // Inverted for the tutorial arrows: 0.75 becomes about 1.333 and the arrows are
            // multiplied by it, the same stretch the buttons got; m_RatioScale keeps this inverted
            // value.
            ratioscale = 1f/ratioscale;
            pos = GameObject.Find("Tut_Arrow_StartPos_Step06_01").GetComponent<Transform>().localPosition;
            pos.x *= ratioscale;
            GameObject.Find("Tut_Arrow_StartPos_Step06_01").GetComponent<Transform>().localPosition = pos;

            pos = GameObject.Find("Tut_Arrow_EndPos_Step06_01").GetComponent<Transform>().localPosition;
            pos.x *= ratioscale;
            GameObject.Find("Tut_Arrow_EndPos_Step06_01").GetComponent<Transform>().localPosition = pos;

            pos = GameObject.Find("Tut_Arrow_StartPos_Step06_02").GetComponent<Transform>().localPosition;
            pos.x *= ratioscale;
            GameObject.Find("Tut_Arrow_StartPos_Step06_02").GetComponent<Transform>().localPosition = pos;

            pos = GameObject.Find("Tut_Arrow_EndPos_Step06_02").GetComponent<Transform>().localPosition;
            pos.x *= ratioscale;
            GameObject.Find("Tut_Arrow_EndPos_Step06_02").GetComponent<Transform>().localPosition = pos;

            m_RatioScale = ratioscale;
        }
        else
        {
            // Only portrait screens taller than 2:3 are changed; wider ones keep m_RatioScale at
            // 1.
            if (ratioscale > 1f)
            {
                // Camera, camera waypoints, tutorial arrows and navigation bar are multiplied on
                // all three axes, while the edge buttons and infobar ends below only have their x
                // divided.
                m_WhiteSpaceCamera.GetComponent<Transform>().localPosition *= ratioscale;
                m_WhiteSpaceCamera.backgroundColor = new Color(248f / 255f, 252f / 255f, 253f / 255f, 1f);

                GameObject.Find("WP_Credits").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("WP_GameWindow").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("WP_GameWindow_Left").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("WP_GameWindow_Right").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("WP_Zoom").GetComponent<Transform>().localPosition *= ratioscale;

                var back = GameObject.Find("ButtonQuit");
                Vector3 pos = back.GetComponent<Transform>().localPosition;
                pos.x /= ratioscale;
                back.GetComponent<Transform>().localPosition = pos;

                back = GameObject.Find("ButtonWSBack");
                pos = back.GetComponent<Transform>().localPosition;
                pos.x /= ratioscale;
                back.GetComponent<Transform>().localPosition = pos;

                back = GameObject.Find("ButtonSound");
                pos = back.GetComponent<Transform>().localPosition;
                pos.x /= ratioscale;
                back.GetComponent<Transform>().localPosition = pos;

                back = GameObject.Find("Infobar_BG_Left");
                pos = back.GetComponent<Transform>().localPosition;
                pos.x /= ratioscale;
                back.GetComponent<Transform>().localPosition = pos;

                back = GameObject.Find("Infobar_BG_Right");
                pos = back.GetComponent<Transform>().localPosition;
                pos.x /= ratioscale;
                back.GetComponent<Transform>().localPosition = pos;

                GameObject.Find("Tut_Arrow_StartPos_Step03").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_EndPos_Step03").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_StartPos_Step04").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_EndPos_Step04").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_StartPos_Step05").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_EndPos_Step05").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_StartPos_Step06_01").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_EndPos_Step06_01").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_StartPos_Step06_02").GetComponent<Transform>().localPosition *= ratioscale;
                GameObject.Find("Tut_Arrow_EndPos_Step06_02").GetComponent<Transform>().localPosition *= ratioscale;

                GameObject.Find("NavigationBar").GetComponent<Transform>().localPosition *= ratioscale;

                m_RatioScale = ratioscale;
            }
        }

        // Set after either branch, so an unscaled screen is not checked again either.
        m_AspectFixed = true;
    }

    /// <summary>
    /// Prepares the scene before the main screen opens: clears the infobar, turns mouse input off,
    /// clears held input, empties the game window mask, loads high-quality textures onto the
    /// background, armchair, floor lamp, books and ball found by their child names, and copies the
    /// bundled HTML files.
    /// </summary>
    void Start()
    {
        m_VersionNumber = string.Empty;

        // Runs before FixAspectRatio, so m_RatioScale is still 1 in this call.
        ChangeInfobarText(string.Empty);

        m_MouseScript.SetMouseEnabled(false);

        Input.ResetInputAxes();

        SetEmptyAlphaMask();

        GameObject wsroot = GameObject.Find("WhiteSpaceRoot");
        MeshRenderer meshy = wsroot.GetComponent<Transform>().Find("WhiteSpace").GetComponent<MeshRenderer>();
        // Only the first material of each renderer receives the texture.
        meshy.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("a_whitespace_bg");

        Transform PropsProf = wsroot.GetComponent<Transform>().Find("PropsProf");
        MeshRenderer meshyArmchair = PropsProf.GetComponent<Transform>().Find("Armchair").GetComponent<MeshRenderer>();
        meshyArmchair.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("pr_armchair_diffusemap");

        Transform PropsFloorlamp = PropsProf.GetComponent<Transform>().Find("Floorlamp").GetComponent<Transform>();
        MeshRenderer meshyBottom = PropsFloorlamp.GetComponent<Transform>().Find("pr_floorlamp").GetComponent<MeshRenderer>();
        meshyBottom.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("pr_floorlamp_diffusemap_bottom");

        MeshRenderer meshyTop = PropsFloorlamp.GetComponent<Transform>().Find("pr_floorlamp_top").GetComponent<MeshRenderer>();
        meshyTop.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("pr_floorlamp_top2");

        MeshRenderer meshyLight = PropsFloorlamp.GetComponent<Transform>().Find("Light").GetComponent<MeshRenderer>();
        meshyLight.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("pr_floorlamp_light");

        // The three book textures are loaded once and shared, two books per texture.
        Texture tooltipTex = HelperFunctions.LoadTextureFromResource_hq("pr_book_d_256px");
        Texture tooltipTex02 = HelperFunctions.LoadTextureFromResource_hq("pr_book_blue_d_256px");
        Texture tooltipTex03 = HelperFunctions.LoadTextureFromResource_hq("pr_book_yellow_d_256px");

        Transform PropsBooks = PropsProf.GetComponent<Transform>().Find("Books").GetComponent<Transform>();
        Transform StackTrans = PropsBooks.GetComponent<Transform>().Find("Stack01").GetComponent<Transform>();
        MeshRenderer meshyBook01 = StackTrans.GetComponent<Transform>().Find("pr_book").GetComponent<MeshRenderer>();
        meshyBook01.materials[0].mainTexture = tooltipTex;

        MeshRenderer meshyBook05 = StackTrans.GetComponent<Transform>().Find("pr_book05").GetComponent<MeshRenderer>();
        meshyBook05.materials[0].mainTexture = tooltipTex;

        MeshRenderer meshyBook04 = StackTrans.GetComponent<Transform>().Find("pr_book04").GetComponent<MeshRenderer>();
        meshyBook04.materials[0].mainTexture = tooltipTex02;

        MeshRenderer meshyBook07 = StackTrans.GetComponent<Transform>().Find("pr_book07").GetComponent<MeshRenderer>();
        meshyBook07.materials[0].mainTexture = tooltipTex02;

        MeshRenderer meshyBook06 = StackTrans.GetComponent<Transform>().Find("pr_book06").GetComponent<MeshRenderer>();
        meshyBook06.materials[0].mainTexture = tooltipTex03;

        MeshRenderer meshyBook08 = StackTrans.GetComponent<Transform>().Find("pr_book08").GetComponent<MeshRenderer>();
        meshyBook08.materials[0].mainTexture = tooltipTex03;

        Transform PropsRobo = wsroot.GetComponent<Transform>().Find("PropsRobo");
        MeshRenderer meshyBall = PropsRobo.GetComponent<Transform>().Find("Ball").GetComponent<MeshRenderer>();
        meshyBall.materials[0].mainTexture = HelperFunctions.LoadTextureFromResource_hq("ball_blue");

        // Writes the HTML files that OpenWebView later opens through file URLs.
        CopyHtmlData();
    }

    //-----------------------------
    public void KbdSwitchCase()
    {
        m_kbdUpper = !m_kbdUpper;
        foreach(GameObject g in m_KeyboardKeys)
        {
            if (!g.name.StartsWith("KeyboardButton_"))
            {
                Transform t = g.GetComponent<Transform>().Find("LetterPlane");
                TextMesh tm = t.GetComponent<TextMesh>();
                string strLetter = tm.text;
                if (m_kbdUpper)
                {
                    strLetter = strLetter.ToUpper();
                }
                else
                {
                    strLetter = strLetter.ToLower();
                }

                tm.text = strLetter;

                ButtonScript bs = g.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }
        }
    }

    /// <summary>
    /// Shift state; false shows lower case, and KbdAddString turns it off again after one typed
    /// character.
    /// </summary>
    private bool m_kbdUpper = false;
    public AnimPosition m_KbdIn;
    public AnimPosition m_KbdOut;
    /// <summary>
    /// Text typed so far; the accessors turn a null value into an empty string.
    /// </summary>
    private string m_KbdText = string.Empty;
    /// <summary>
    /// Set at the end of GenerateKeyboard. The keyboard is built only once because the DEL, OK and
    /// UP buttons are moved with relative Translate calls that would add up on a second run.
    /// </summary>
    private bool m_kbdGenerated = false;
    
    /// <summary>
    /// Letter rows per layout, top row first. English, German and French use three rows of 10, 9
    /// and 7 keys; Russian adds a fourth row; Japanese has five rows, with rows three and four
    /// split differently for landscape and portrait.
    /// </summary>
    private string[] lettersENG_01 = new string[] {"Q","W","E","R","T","Y","U","I","O","P"};
    private string[] lettersENG_02 = new string[] {"A","S","D","F","G","H","J","K","L"};
    private string[] lettersENG_03 = new string[] {"Z","X","C","V","B","N","M"};

    private string[] lettersDE_01 = new string[] {"Q","W","E","R","T","Z","U","I","O","P"};
    private string[] lettersDE_02 = new string[] {"A","S","D","F","G","H","J","K","L"};
    private string[] lettersDE_03 = new string[] {"Y","X","C","V","B","N","M"};

    private string[] lettersFRE_01 = new string[] {"A","Z","E","R","T","Y","U","I","O","P"};
    private string[] lettersFRE_02 = new string[] {"Q","S","D","F","G","H","J","K","L"};
    private string[] lettersFRE_03 = new string[] {"W","X","C","V","B","N","M"};

    private string[] lettersRUS_01 = new string[] {"Й","Ц","У","К","Е","Н","Г","Ш","Щ","З"};
    private string[] lettersRUS_02 = new string[] {"Ф","Ы","В","А","П","Р","О","Л","Д","Ж"};
    private string[] lettersRUS_03 = new string[] {"Я","Ч","С","М","И","Т","Ь","Б"};
    private string[] lettersRUS_04 = new string[] {"Ю","Ё","Э","Х","Ъ"};

    private string[] lettersJAP_01 = new string[] {"ろ","ぬ","ふ","あ","う","え","お","や","ゆ","よ"};
    private string[] lettersJAP_02 = new string[] {"わ","ほ","へ","た","て","い","す","か","ん","な"};
    private string[] lettersJAP_03l = new string[] {"に","ら","せ","む","け","ち","と","し","は"};
    private string[] lettersJAP_04l = new string[] {"き","く","ま","の","り","れ","む","つ","さ"};
    private string[] lettersJAP_03p = new string[] {"に","ら","せ","む","け","ち","と","し","は","き"};
    private string[] lettersJAP_04p = new string[] {"く","ま","の","り","れ","む","つ","さ"};
    private string[] lettersJAP_05 = new string[] {"そ","ひ","こ","み","も","ね","る","め"};    

    /// <summary>
    /// Rows chosen by GenerateKeyboard for the current localization; Russian sets letters_05 to
    /// null, and that null selects the four-row branch.
    /// </summary>
    private string[] letters_01;
    private string[] letters_02;
    private string[] letters_03;
    private string[] letters_04;
    private string[] letters_05;

    private bool m_KbdVisible = false;
    /// <summary>
    /// Collider states of characters 0 and 1, saved by ShowKbd and restored by HideKbd.
    /// </summary>
    private bool[] m_ColliderState = new bool[2];

    /// <summary>
    /// Clones the KeyboardButton template once per letter under KeyboardScaler, picks the layout
    /// from the localization name (ger, fre, rus, jap, anything else English), places the scene's
    /// DEL, OK and UP buttons and moves the template out of view. ratio is width/height/0.6: a
    /// 640x960 portrait screen gives about 1.111, so totalSize is about 13.33, each key is 48 wide
    /// and keys sit totalSize/2, about 6.67, apart.
    /// </summary>
    private void GenerateKeyboard()
    {
        if (m_kbdGenerated)
            return;

        float width = Screen.width;
        float height = Screen.height;
        float ratio = width/height/0.6f;

        bool bl = LandscapeMode();

        GameObject root = GameObject.Find("KeyboardScaler");
        if (root == null)
        {
            Debug.Log("no keyboard root");
        }

        GameObject keyboard = GameObject.Find("KeyboardButton");
        if (keyboard == null)
        {
            Debug.Log("no keyboard button");
        }

        Vector3 instancePosition = new Vector3(0f, 0f, -1f);
        Vector3 instanceScale = new Vector3(64f, 96f, 1f);
        // totalSize is 480*ratio/40; keys are drawn at 90 percent of it, leaving a gap between
        // neighbours.
        float totalSize = 480f * ratio / 10f * 0.25f;
        float actualSize = totalSize * 0.9f;

        instanceScale.x = actualSize*4f;
        Vector3 letterScale = new Vector3(0.001f, 0.00075f, 1f);
        // Letter width follows key width: with actualSize 12 the factor is 64/12*0.25, about
        // 1.333, so the letter scale becomes about 0.00133.
        letterScale.x *= 64f / actualSize*0.25f;

        // Left shift of the first row: with ratio 1.111 this is (266.67 - 26.67)*0.25 = 60, so row
        // one starts at 3500 - 30.
        float keyboardOffset = (240f * ratio - totalSize * 2f) * 0.25f;
        // Rows are centred on defaultY: the top row sits half a row height above it and the third
        // row half a height below.
        float defaultHeight = 26.666668f;
        float defaultY = -96f;
        // Keys always start in lower case, matching m_kbdUpper starting false.
        bool lowcase = true;
        bool allLettersInOneLine = true;

        if (HelperFunctions.GetLocalization().GetLocaName().Equals("ger"))
        {
            letters_01 = lettersDE_01;
            letters_02 = lettersDE_02;
            letters_03 = lettersDE_03;
        }
        else if (HelperFunctions.GetLocalization().GetLocaName().Equals("fre"))
        {
            letters_01 = lettersFRE_01;
            letters_02 = lettersFRE_02;
            letters_03 = lettersFRE_03;
        }
        else if (HelperFunctions.GetLocalization().GetLocaName().Equals("rus"))
        {
            letters_01 = lettersRUS_01;
            letters_02 = lettersRUS_02;
            letters_03 = lettersRUS_03;
            letters_04 = lettersRUS_04;
            letters_05 = null;
            allLettersInOneLine = false;
        }
        else if (HelperFunctions.GetLocalization().GetLocaName().Equals("jap"))
        {
            letters_01 = lettersJAP_01;
            letters_02 = lettersJAP_02;
            if (bl)
            {
                letters_03 = lettersJAP_03l;
                letters_04 = lettersJAP_04l;
            }
            else
            {
                letters_03 = lettersJAP_03p;
                letters_04 = lettersJAP_04p; 
            }
            letters_05 = lettersJAP_05;
            allLettersInOneLine = false;
        }
        else
        {
            letters_01 = lettersENG_01;
            letters_02 = lettersENG_02;
            letters_03 = lettersENG_03;
            letters_04 = lettersENG_03;
        }
        

        // Three-row layout. The offset shrinks per row (totalSize times 2, 6 and 12), so later
        // rows start further right: in the 1.111 example row two starts at 3500 - 23.33 and row
        // three at 3500 - 13.33.
        if (allLettersInOneLine)
        {
            for (int i = 0; i < letters_01.Length; i++)
            {
                // Each clone is created at the template's rotation, parented, then moved by
                // Translate; its x grows by totalSize/2 per key.
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY + defaultHeight * 0.5f;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                // Letters are taken from the end of the row, so the key at the smallest x offset
                // shows the row's last letter.
                string strLetter = letters_01[letters_01.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }

            if (bl)
            {
                keyboardOffset = (240f * ratio - totalSize * 6f) * 0.25f;
            }
            else
            {
                keyboardOffset = (240f * ratio - totalSize * 6f) * 0.25f;
            }
            for (int i = 0; i < letters_02.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_02[letters_02.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }

            if (bl)
            {
                keyboardOffset = (240f * ratio - totalSize * 12f) * 0.25f;
            }
            else
            {
                keyboardOffset = (240f * ratio - totalSize * 12f) * 0.25f;
            }
            for (int i = 0; i < letters_03.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY - defaultHeight * 0.5f;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                            
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_03[letters_03.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }

            // Only in this layout are the scene's DEL, OK and UP buttons added to m_KeyboardKeys;
            // KbdSwitchCase skips them by name anyway.
            GameObject delButton = GameObject.Find("KeyboardButton_DEL");

            GameObject okButton = GameObject.Find("KeyboardButton_OK");

            GameObject kbUpButton = GameObject.Find("KeyboardButton_UP");

            m_KeyboardKeys.Add(delButton);
            m_KeyboardKeys.Add(okButton);
            m_KeyboardKeys.Add(kbUpButton);

            // These moves are relative to where the buttons stand; portrait also shrinks them to
            // 48 instead of 96.
            if (LandscapeMode())
            {
                kbUpButton.transform.Translate(-41.941174f * ratio * 0.5f, -9.5f, 0f);
                kbUpButton.transform.localScale = new Vector3(96f, 96f, 1);

                okButton.transform.Translate(-54.001514f * ratio * 0.5f, -9.5f, 0f);
                okButton.transform.localScale = new Vector3(96f, 96f, 1);
                
                delButton.transform.Translate(-54.001514f * ratio * 0.5f, 4f, 0f);
                delButton.transform.localScale = new Vector3(96f, 96f, 1);
            }
            else
            {
                delButton.transform.Translate(-54f * ratio * 0.5f, -5f, 0f);
                delButton.transform.localScale = new Vector3(48f, 48f, 1);

                okButton.transform.Translate(-54f * ratio * 0.5f, -12.5f, 0f);
                okButton.transform.localScale = new Vector3(48f, 48f, 1);

                kbUpButton.transform.Translate(-40f * ratio * 0.5f, -12.5f, 0f);
                kbUpButton.transform.localScale = new Vector3(48f, 48f, 1);

            }
        }
        else if (letters_05 == null)     // RUSSIAN
        {
            // Russian four-row layout: keys are 70 high instead of 96, row spacing becomes
            // 70/36*10, about 19.44, and letters are narrowed to 80 percent. Rows one and two keep
            // the first row's offset.
            instanceScale.y = 70f;
            defaultHeight = 70f/36f*10f;
            defaultY = -92f;

            letterScale.x *= 0.8f;
            letterScale.y = 0.00073143205f;
            for (int i = 0; i < letters_01.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY + defaultHeight * 0.5f;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_01[letters_01.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }            
            for (int i = 0; i < letters_02.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_02[letters_02.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }
            // Offset from row length: the 8-letter third row uses (10-8+0.5)*4 = 10 times
            // totalSize and the 5-letter fourth row (10-5+0.5)*4 = 22 times, so shorter rows start
            // further right.
            keyboardOffset = (240f * ratio - totalSize * ((10f-letters_03.Length+0.5f)*4f)) * 0.25f;
            for (int i = 0; i < letters_03.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY - defaultHeight * 0.5f;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;

                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_03[letters_03.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }
            keyboardOffset = (240f * ratio - totalSize * ((10f-letters_04.Length+0.5f)*4f)) * 0.25f;
            for (int i = 0; i < letters_04.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                // The fourth row sits a full row height below the centre line.
                float y = defaultY - defaultHeight;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;

                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_04[letters_04.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
                m_KeyboardKeys.Add(instance);
            }

            // In this layout the three buttons are moved and scaled but not added to
            // m_KeyboardKeys.
            GameObject delButton = GameObject.Find("KeyboardButton_DEL");
            GameObject okButton = GameObject.Find("KeyboardButton_OK");
            GameObject kbUpButton = GameObject.Find("KeyboardButton_UP");

            if (LandscapeMode())
            {
                delButton.transform.Translate(-55.981567f * ratio * 0.5f, -1.75f, 0f);
                delButton.transform.localScale = new Vector3(70f, 70f, 1);

                okButton.transform.Translate(-55.981567f * ratio * 0.5f, -11.25f, 0f);
                okButton.transform.localScale = new Vector3(70f, 70f, 1);

                kbUpButton.transform.Translate(-48.78137f * ratio * 0.5f, -11.25f, 0f);
                kbUpButton.transform.localScale = new Vector3(70f, 70f, 1);
            }
            else
            {
                delButton.transform.Translate(-50f * ratio * 0.5f, -2f, 0f);
                delButton.transform.localScale = new Vector3(62f, 62f, 1);

                okButton.transform.Translate(-50f * ratio * 0.5f, -12f, 0f);
                okButton.transform.localScale = new Vector3(62f, 62f, 1);

                kbUpButton.transform.Translate(-27f * ratio * 0.5f, -12f, 0f);
                kbUpButton.transform.localScale = new Vector3(62f, 62f, 1);

            }
            
        }
        else
        {
            // Five-row Japanese layout: keys 60 high and row spacing 60/36*10, about 16.67. Keys
            // in this branch are not added to m_KeyboardKeys, so KbdSwitchCase leaves them as they
            // are.
            instanceScale.y = 60f;
            defaultHeight = 60f/36f*10f;
            defaultY = -88f;

            letterScale.x *= 0.8f;
            letterScale.y = 0.00085333735f;
            for (int i = 0; i < letters_01.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY + defaultHeight * 0.5f;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_01[letters_01.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }            
            for (int i = 0; i < letters_02.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY;
                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;
                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_02[letters_02.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }
            keyboardOffset = (240f * ratio - totalSize * ((10f-letters_03.Length+0.5f)*4f)) * 0.25f;
            for (int i = 0; i < letters_03.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY - defaultHeight * 0.5f;

                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;

                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_03[letters_03.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }
            keyboardOffset = (240f * ratio - totalSize * ((10f-letters_04.Length+0.5f)*4f)) * 0.25f;
            for (int i = 0; i < letters_04.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;
                float y = defaultY - defaultHeight;

                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;

                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_04[letters_04.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }
                
            if (LandscapeMode())
            {
                // The fifth row's factor uses 9 in landscape and 10 in portrait: with 8 letters
                // that is (9-8+0.5)*4 = 6 or (10-8+0.5)*4 = 10 times totalSize.
                keyboardOffset = (240f * ratio - totalSize * ((9f - letters_05.Length + 0.5f) * 4f)) * 0.25f;
            }
            else
            {
                keyboardOffset = (240f * ratio - totalSize * ((10f - letters_05.Length + 0.5f) * 4f)) * 0.25f;
            }
            for (int i = 0; i < letters_05.Length; i++)
            {
                GameObject instance = (GameObject)Instantiate(keyboard, instancePosition, keyboard.transform.rotation);
                instance.transform.parent = root.transform;
                float x = 3500f - keyboardOffset * 0.5f + totalSize * 0.5f * i;

                float y = defaultY - defaultHeight * 1.5f;

                instance.transform.Translate(x, y, 0f);
                instance.transform.localScale = instanceScale;

                Transform lt = instance.GetComponent<Transform>().Find("LetterPlane");
                lt.localScale = letterScale;

                TextMesh tm = lt.GetComponent<TextMesh>();
                string strLetter = letters_05[letters_05.Length - 1 - i];
                if (lowcase)
                {
                    strLetter = strLetter.ToLower();
                }
                tm.text = strLetter;

                ButtonScript bs = instance.GetComponent("ButtonScript") as ButtonScript;
                bs.m_strCallbackParam = strLetter;
            }

            // Only DEL and OK are placed in this layout; there is no shift button.
            GameObject delButton = GameObject.Find("KeyboardButton_DEL");
            GameObject okButton = GameObject.Find("KeyboardButton_OK");

            if (LandscapeMode())
            {
                delButton.transform.Translate(-54.001514f * ratio * 0.5f, -0f, 0f);
                delButton.transform.localScale = new Vector3(80f, 80f, 1);

                okButton.transform.Translate(-54.001514f * ratio * 0.5f, -11.5f, 0f);
                okButton.transform.localScale = new Vector3(80f, 80f, 1);
            }
            else
            {
                delButton.transform.Translate(-48.15f * ratio * 0.5f, -4.66665f, 0f);
                delButton.transform.localScale = new Vector3(60f, 60f, 1);

                okButton.transform.Translate(-48.15f*ratio*0.5f, -13f, 0f);
                okButton.transform.localScale = new Vector3(60f, 60f, 1);
                
            }

        }
        // Moves the template key out of view so only the clones show.
        keyboard.transform.Translate(1000f, 1000f, 0f);

        m_kbdGenerated = true;
    }

    //-----------------------------
    public void ShowKbd()
    {
        if (!m_KbdVisible)
        {
            Debug.Log("ShowKbd");
            m_ColliderState[0] = m_CharacterManager.m_CharacterList[0].ColliderActive();
            m_CharacterManager.m_CharacterList[0].ActivateCollider(false);
            m_ColliderState[1] = m_CharacterManager.m_CharacterList[1].ColliderActive();
            m_CharacterManager.m_CharacterList[1].ActivateCollider(false);
            HelperFunctions.ActivateRecursively(m_InfobarBG, false);
            m_KbdIn.StartAnimation();
            m_KbdVisible = true;            
        }
    }

    public void HideKbd()
    {
        if (m_KbdVisible)
        {
            Debug.Log("HideKbd");
            m_CharacterManager.m_CharacterList[0].ActivateCollider(m_ColliderState[0]);
            m_CharacterManager.m_CharacterList[1].ActivateCollider(m_ColliderState[1]);
            HelperFunctions.ActivateRecursively(m_InfobarBG, true);
            m_WSBackButton.gameObject.SetActive(false);
            m_KbdOut.StartAnimation();
            m_KbdVisible = false;
        }
    }

    public bool KbdVisible()
    {
        return m_KbdVisible;
    }

    public void KbdDel()
    {
        if (m_KbdText == null)
        {
            m_KbdText = string.Empty;
        }

        if (m_KbdText.Length > 0)
        {
            m_KbdText = m_KbdText.Substring(0, m_KbdText.Length - 1);
        }

        Debug.Log(m_KbdText);

    }

    public void KbdAddString(string str)
    {
        if (m_KbdText == null)
        {
            m_KbdText = string.Empty;
        }
        m_KbdText += str;
        if (m_kbdUpper)
        {
            KbdSwitchCase();
        }
        Debug.Log(m_KbdText);
    }

    public void KbdSetText(string str)
    {
        m_KbdText = str;
        Debug.Log(m_KbdText);
    }

    public void KbdClear()
    {
        m_KbdText = string.Empty;
        Debug.Log(m_KbdText);
    }

    public string KbdText()
    {
        if (m_KbdText == null)
        {
            m_KbdText = string.Empty;
        }       

        return m_KbdText;
    }

    public void InitWS()
    {
        m_MouseScript.SetMouseEnabled(true);
        m_MouseScript.enabled = true;
        
        SetState(WS_STATE.WS_PROFILE_SELECT);
        m_WhiteSpaceCamera.enabled = true;
        HelperFunctions.ActivateRecursively(m_WhiteSpace, true);
        HelperFunctions.ActivateRecursively(m_InfobarRender, true);

        FixAspectRatio();
        GenerateKeyboard();
        m_WSBackButton.gameObject.SetActive(false);
        int iSoundState;
        // A missing or non-numeric sound setting keeps the value read when the component was
        // created.
        if (int.TryParse(WS_ProfileHandler.GetGeneralSetting("sound"), out iSoundState))
            m_iSoundState = iSoundState;
        SoundManager.SetSoundState(m_iSoundState);
        SetSoundButton();
    }

    //Google Play Service submit calls
    public void SubmitGPGScore(int score)
    {
        if (PlayGameServices.isSignedIn())
        {
            PlayGameServices.submitScore(leaderboardId, score);
        }
    }

    public void GPGLeaderboard()
    {
        PlayGameServices.showLeaderboard(leaderboardId, GPGLeaderboardTimeScope.AllTime);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            EscapeMenu();

        // The flag may also be set from outside through EscapeMenu; it is cleared before use so
        // one request opens at most one menu.
        if (m_EscapeMenu)
        {
            m_EscapeMenu = false;
            if (!QuitMenuBlocked() && m_ProfileManager.m_ProfileDisplayScript != null && !m_ProfileManager.m_ProfileDisplayScript.IsQuitMenu())
            {
                EnterQuitWarningMenu();
            }
        }

        // Resets the once-per-frame guard used by SetState.
        m_bStateChange = false;
        m_fFeedbackTime = m_fFeedbackTime;
        if (!LandscapeMode())
        {
            if (IsScreenState() || m_bWSTutorial)
            {
                if (!m_CameraGameWindow.IsAnimating())
                {
                    int iChallg = 0;

                    if (!m_bWSTutorial)
                    {
                        if (m_CharacterManager.m_CharacterList[0].GetThoughtBubbleCount() > 0)
                        {
                            iChallg = 1;
                        }
                    }
                    if (m_CharacterManager.m_CharacterList[1].GetThoughtBubbleCount() > 0)
                    {
                        iChallg |= 2;
                    }

                    // Bubbles on both sides: three dots for slots 0, 1 and 2, highlighting
                    // m_CamPos.
                    if (iChallg == 3)
                    {
                        if (m_ScreenDotDisplay != 3 || m_ScreenDot!=m_CamPos)
                        {
                            ShowScreenDots3(m_CamPos);
                        }
                    }
                    else if (iChallg == 0)
                    {
                        // No bubbles: dots off and the camera back to the centre slot.
                        if (m_ScreenDot >= 0)
                        {
                            ScreenDotsOff();
                        }
                        if (m_CamPos != 1)
                        {
                            CenterSwishCam();
                        }
                    }
                    else if (iChallg == 1)
                    {
                        if (m_CamPos == 2)      // challs at idle but cam at challs
                        {
                            CenterSwishCam();
                        }
                        else if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                        {
                            ShowScreenDots2(m_CamPos);
                        }
                    }
                    else
                    {
                        // Only character 1 has bubbles: slots 1 and 2 are reachable and the dot
                        // index is m_CamPos - 1, so slot 2 shows as dot 1; from slot 0 the camera
                        // returns to the centre.
                        if (m_CamPos == 0)
                        {
                            CenterSwishCam();
                        }
                        else if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos-1)
                        {
                            ShowScreenDots2(m_CamPos-1);
                        }
                    }
                }
            }
            else if (IsGameState())
            {
                // In a game, two dots show while a hot-seat result, a result screen or a started
                // game is up; a loaded but not started game keeps the camera where it is without
                // dots.
                bool showcam1 = false;

                if (m_Hotseat.GetHSScript() != null)
                {
                    if (m_Hotseat.GetHSScript().m_HotseatResult)
                    {
                        showcam1 = true;
                        if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                        {
                            ShowScreenDots2(m_CamPos);
                        }
                    }
                }

                if (m_ResultScreen != null && !showcam1 && m_ResultScreen.m_ResultsVisible)
                {
                    showcam1 = true;
                    if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                    {
                        ShowScreenDots2(m_CamPos);
                    }
                }

                

                if (m_GameSetup.GetCurrentGameMgr() != null && !showcam1)
                {
                    showcam1 = true;
                    if (m_GameSetup.GetCurrentGameMgr().IsGameStarted())
                    {
                        if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                        {
                            ShowScreenDots2(m_CamPos);
                        }
                    }
                }

                if (!showcam1)
                {
                    if (m_ScreenDot >= 0)
                    {
                        ScreenDotsOff();
                    }
                    if (m_CamPos != 1)
                    {
                        CenterSwishCam();
                    }
                }
            }
            else if (m_State == WS_STATE.WS_PROFILE_SELECT)    // for profile anim
            {
                // Profile selection uses speech bubbles instead of thought bubbles, and only while
                // the profile display is in its creation state or not present yet.
                if (!m_CameraGameWindow.IsAnimating())
                {
                    int iChallg = 0;
                    bool bCreationState = true;
                
                    if (m_ProfileManager.m_ProfileDisplayScript != null)
                    {
                        bCreationState = m_ProfileManager.m_ProfileDisplayScript.IsCreationState();
                    }

                    if (bCreationState)
                    {
                        if (m_CharacterManager.m_CharacterList[0].GetSpeechBubbleCount() > 0)
                        {
                            iChallg = 1;
                        }
                        if (m_CharacterManager.m_CharacterList[1].GetSpeechBubbleCount() > 0)
                        {
                            iChallg |= 2;
                        }
                    }

                    if (iChallg == 3)
                    {
                        if (m_ScreenDotDisplay != 3 || m_ScreenDot!=m_CamPos)
                        {
                            ShowScreenDots3(m_CamPos);
                        }
                    }
                    else if (iChallg == 0)
                    {
                        if (m_ScreenDot >= 0)
                        {
                            ScreenDotsOff();
                        }
                        if (m_CamPos != 1)
                        {
                            CenterSwishCam();
                        }
                    }
                    else if (iChallg == 1)
                    {
                        if (m_CamPos == 2)
                        {
                            CenterSwishCam();
                        }
                        else if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                        {
                            ShowScreenDots2(m_CamPos);
                        }
                    }
                    else
                    {
                        if (m_CamPos == 0)
                        {
                            CenterSwishCam();
                        }
                        else if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos - 1)
                        {
                            ShowScreenDots2(m_CamPos - 1);
                        }
                    }
                }

            }
            else if (m_State == WS_STATE.WS_FEEDBACK)
            {
                // Feedback: two dots while a question is pending, otherwise dots off and camera
                // centred.
                int iChallg = 0;
                if (m_FeedbackAsked)
                {
                    iChallg = 1;
                }

                if (iChallg == 0)
                {
                    if (m_ScreenDot >= 0)
                    {
                        ScreenDotsOff();
                    }
                    if (m_CamPos != 1)
                    {
                        CenterSwishCam();
                    }
                }
                else if (iChallg == 1)
                {
                    if (m_ScreenDotDisplay != 2 || m_ScreenDot != m_CamPos)
                    {
                        ShowScreenDots2(m_CamPos);
                    }
                }
            }
            else
            {
                // Any other state: dots off and camera centred.
                if (m_ScreenDot >= 0)
                {
                    ScreenDotsOff();
                }
                if (m_CamPos != 1)
                {
                    CenterSwishCam();
                }
            }
        }
    }

    public void LoadSceneOrData(string strParam)
    {
        if (strParam == "GameSetup")
        {
            m_GameSetup.LoadGameSetup();
        }
        else if (strParam == "Statistics")
        {
            m_StatisticsManager.LoadStatistics();
        }
        else
        {
            Application.LoadLevelAdditive(strParam);
        }
    }

    public bool HasRatedVersion()
    {
        string strAttributeValue = WS_ProfileHandler.GetGeneralSetting("appStoreRating");
        return (strAttributeValue == APPSTORE_RATING);
    }

    public int CheckWhiteSpaceBubbles()
    {
        int iCount = 0;

        if (m_ProfileHandler.IsDailyAvailable())
        {
            iCount++;          // daily test bubble
        }

        string strAttributeValue = WS_ProfileHandler.GetGeneralSetting("appStoreRating");
        if (strAttributeValue != APPSTORE_RATING)
        {
            iCount += RATE_BUBBLE;
        }

        return iCount;
    }

    private void ChangeInfobarText(string strNewInfobarText)
    {
        m_InfobarText.text = strNewInfobarText;
        if (!LandscapeMode())
        {
            Bounds tbounds = m_InfobarText.renderer.bounds;
            float fWidth = tbounds.size.x / 400F;
            float ratioscale = 1f + (m_RatioScale - 1f) * 2f;
            if (fWidth >= 0.12f / ratioscale)
            {
                Vector3 v3;
                v3.x = 0f;
                v3.y = 0f;
                v3.z = 0f;
                // The tooltip is put back at its rest position before the swing starts.
                m_ToolTipTransform.localPosition = v3;

                v3.x = (fWidth - (0.12f / ratioscale)) * 0.65f / m_RatioScale;
                m_ToolTipAmp.localPosition = v3;

                m_SwingTooltip.StartAnimation();
            }
            else
            {
                Vector3 v3;
                v3.x = 0f;
                v3.y = 0f;
                v3.z = 0f;
                m_ToolTipTransform.localPosition = v3;
                m_SwingTooltip.StopAnimation();
            }
        }
    }

    public void CameraZoom()
    {
    }

    public void CameraZoom(bool zoom)
    {
        
    }

    public void OnApplicationQuit()
    {
        if (m_CharacterManager != null)
        {
            m_CharacterManager.StoreJacket();
        }
    }

    private bool GameIsDailyOrCasual(string strIdent)
    {
        if (strIdent == null)
            return true;

        if (strIdent == string.Empty)
            return true;

        if (strIdent == "01_daily_stroop_test" ||
            strIdent == "02_daily_scales" ||
            strIdent == "03_daily_pos_neg_zero" ||
            strIdent == "04_daily_count_cubes" ||
            strIdent == "05_daily_word_memorization" ||
            strIdent == "06_daily_counting_test" ||
            strIdent == "01_casual_sudoku" ||
            strIdent == "02_casual_brainstorm")
        {
            return true;
        }

        return false;
    }

    public void EventFinished(string strIdent)
    {
        if (strIdent.Equals("Prof_Greet"))
        {
            BlockQuitMenu(false);
        }
    }

    public void RateApp()
    {
        string strAttributeValue = WS_ProfileHandler.GetGeneralSetting("appStoreRating");
        if (strAttributeValue != APPSTORE_RATING)
        {
            WS_ProfileHandler.StoreGeneralSetting("appStoreRating", APPSTORE_RATING);
            WS_ProfileHandler.WriteGeneralSettingsToFile();

            m_CharacterManager.DestroyRatingBubble();
        }
    }

    public void ShowOtherApps()
    {
            if (ChartboostSDK.Chartboost.hasMoreApps(ChartboostSDK.CBLocation.Default))
            {
                ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
            }
            else
            {
                // Open the games at our website
                Application.OpenURL("http://www.publisher.example/category/games");
            }
    }

    public static void EscapeMenu()
    {
        WS_ControlCenter cc =  HelperFunctions.GetControlCenterObj().GetComponent<WS_ControlCenter>();
        if (cc.m_WebViewActive)
        {
            cc.CloseWebView();
        }
        else
        {
            m_EscapeMenu = true;
        }
    }

    /// <summary>
    /// Log filled by the question selection below.
    /// </summary>
    private LogFile eventLog = new LogFile("EventLog");
    private int CheckEventPriority()
    {
        int iFlagCount = 0;

        iFlagCount |= REMINDER_PRIORITY;
        eventLog.Note("add reminder. flags: " + iFlagCount);
        iFlagCount |= HINTS_PRIORITY;
        eventLog.Note("add hint. flags: " + iFlagCount);
        iFlagCount |= SMALLTALK_PRIORITY;
        eventLog.Note("add smalltalk. flags: " + iFlagCount);

        return iFlagCount;
    }

    private int FillPriorityEventList()
    {
        int iFlagCount = 0;
        Debug.Log("check event list");
        m_strPlayerDataQuestion = m_ProfileHandler.CheckPlayerDataQuestionAvailable();

        // Data question: needs a pending question, more than one recorded play day, and the last
        // play day to differ in day, month or year from the day the last data question was asked.
        if ((iFlagCount & ONLINE_CHALLENGE_RESULT_PRIORITY) != 1 && m_strPlayerDataQuestion != null)
        {
            System.DateTime dtLP = m_ProfileHandler.GetLastPlayerDataQuestionAsked();      // date of last player data question
            eventLog.Note("last pdq: " + dtLP);

            System.DateTime[] dtG = m_ProfileHandler.GetGamePlayed();
            if (dtG.Length > 1)
            {
                System.DateTime dtL = System.DateTime.Now;
                eventLog.Note("pdq: today: " + dtL + " last played: " + dtG[dtG.Length-1]);

                if (dtG[dtG.Length-1].Day != dtLP.Day ||
                    dtG[dtG.Length-1].Month != dtLP.Month ||
                    dtG[dtG.Length-1].Year != dtLP.Year)
                {
                    eventLog.Note("add the PDQ event. days: " + dtG[dtG.Length-1].Day + " : " + dtLP.Day + " month: " + dtG[dtG.Length-1].Month + " : " + dtLP.Month);
                    iFlagCount += PLAYER_DATA_QUESTION_PRIORITY;
                }
                else
                {
                    eventLog.Note("no pdq cause of no day gap" + dtG[dtG.Length - 1].Day + " : " + dtLP.Day + " month: " + dtG[dtG.Length - 1].Month + " : " + dtLP.Month);
                }
            }
            else
            {
                eventLog.Note("no pdq cause of first day played : " + dtG.Length);
            }
        }
        else
        {
            eventLog.Note("no pdq cause all are answered : m_strPlayerDataQuestion: " + m_strPlayerDataQuestion + " or online challenge result: " + ((iFlagCount & ONLINE_CHALLENGE_RESULT_PRIORITY) != 1));
        }

        // Awareness question only when no data question is pending, meaning the question string is
        // null or empty.
        if ((iFlagCount & PLAYER_DATA_QUESTION_PRIORITY) != 2 && (iFlagCount & ONLINE_CHALLENGE_RESULT_PRIORITY) != 1
            && (m_strPlayerDataQuestion == null || m_strPlayerDataQuestion == string.Empty))
        {
            eventLog.Note("paq begin");
            System.DateTime[] dtP = m_ProfileHandler.GetGamePlayed();
            System.DateTime dtToday = System.DateTime.Now;

            //check if there was a pdq today, if yes, no paq will be asked today
            System.DateTime dtPDQ = m_ProfileHandler.GetLastPlayerDataQuestionAsked();

            // Same day and month as the last data question blocks it; the year is not compared.
            if (dtToday.Day == dtPDQ.Day && dtToday.Month == dtPDQ.Month)
            {
                eventLog.Note("no paq cause this is the day of the last pdq");
            }
            else if (dtP.Length % 2 == 0)
            {
                // Asked only on even counts of play days. At exactly 10 days today must be after
                // the day following the last awareness question, so one asked yesterday blocks
                // today; for other even counts any earlier day suffices, so 4 play days with the
                // last question yesterday adds the event.
                System.DateTime dtA = m_ProfileHandler.GetAwarenessQuestionAsked();
                if (dtP.Length == 10)
                {
                    System.DateTime dtCompare = dtA.AddDays(1);
                    if (dtToday.Date > dtCompare.Date)
                    {
                        eventLog.Note("add the PAQ event cause of 10 days played, but 2 days gap");
                        iFlagCount += PLAYER_AWARENESS_QUESTION_PRIORITY;
                    }
                    else
                    {
                        eventLog.Note("no paq added cause no two day gap. last : " + dtA + " gap: " + dtCompare + " today: " + dtToday);
                    }
                }
                else
                {
                    if (dtToday.Date > dtA.Date)
                    {
                        eventLog.Note("add the PAQ event cause of no more than 10 days played");
                        iFlagCount += PLAYER_AWARENESS_QUESTION_PRIORITY;
                    }
                    else
                    {
                        eventLog.Note("no paq: last asked: " + dtA + " compare: " + (dtToday.Day > dtA.AddDays(1).Day || dtToday.Month > dtA.Month) + " today: " + dtToday);
                    }
                }
            }
            else
            {
                eventLog.Note("dates not % 2");
            }
        }
        else
        {
            eventLog.Note("no paq: playerdataquestion: " + m_strPlayerDataQuestion + " OC result: " + !((iFlagCount & ONLINE_CHALLENGE_RESULT_PRIORITY) == 1) + " pdq: " + !((iFlagCount & PLAYER_DATA_QUESTION_PRIORITY) == 2));
        }

        // Overwrites m_iPrioFlags with the fixed low-priority set; the return value carries only
        // the question bits.
        m_iPrioFlags = CheckEventPriority();
        eventLog.Note("prios: " + m_iPrioFlags);

        return iFlagCount;
    }

    public void AwarenessIntroComplete()
    {
        int[] i = m_ProfileHandler.GetPossibleAwarenessQuestions();
        if (i.Length==0)
        {
            Debug.LogError("PAQ length is null, no question to ask, choosing index 1");
            EnterFeedback(1);
            return;
        }

        for (int j = 0; j < i.Length;j++ )
        {
            eventLog.Note("indices available: " + i[j]);
        }

        m_iPAQIndex = HelperFunctions.GetRandomNumber(0, i.Length);
        eventLog.Note("PAQ taken: " + m_iPAQIndex + " length was: " + i.Length);
        EnterFeedback(i[m_iPAQIndex]);
    }

    public void EnterFeedback(int iEventIndex)
    {
        int iIndex = iEventIndex;
        // Looked up by object name when not assigned.
        if (!m_FeedbackSetup)
        {
            m_FeedbackSetup = GameObject.Find("PlayerAwarenessRoot").GetComponent("PlayerAwarenessScript") as PlayerAwarenessScript;
        }

        if (m_bFeedback)
        {
            SetState(WS_STATE.WS_FEEDBACK);
        }
        m_EventMgr.StartSequence("Chars_PlayerAwareness");

        m_ProfileHandler.AwarenessQuestionAsked();
        if (m_FeedbackSetup)
        {
            bool bCorrectEvent = false;          // no infinite loop

            // Both branches at the end set bCorrectEvent, so the loop body runs once.
            while (!bCorrectEvent)
            {
                // Question 0 needs more than two play days with the second-last one on yesterday's
                // day of the month; otherwise 1 is used. With two or fewer play days 0 is kept.
                if (iIndex == 0)
                {
                    System.DateTime[] dt = m_ProfileHandler.GetGamePlayed();
                    if (dt.Length > 2)
                    {
                        System.DateTime dtYesterday = System.DateTime.Now.AddDays(-1);
                        if (dt[dt.Length - 2].Day != dtYesterday.Day)        // player has not played yesterday
                        {
                            eventLog.Note("jacket: player has not played yesterday: " + dt[dt.Length - 2] + " yesterday: " + dtYesterday);
                            iIndex += 1;
                        }
                        else
                        {
                            eventLog.Note("take the jacket question");
                        }
                    }
                }

                if (iIndex == 11)
                {
                    if (m_ProfileHandler.GetDailyTestsPlayed() < 7)              // player has not played 7 tests
                    {
                        eventLog.Note("daily: player has not played 7 tests");
                        iIndex += 1;
                    }
                    else
                    {
                        eventLog.Note("take the daily question");
                    }
                }

                if (iIndex == 12)           // player has no strongest category
                {
                    // Question 12 needs all four all-time capacity scores at 100 or more.
                    int[] pScores = m_ProfileHandler.GetCapacityStatsAlltime();
                    if ((pScores[0] >= 100 && pScores[1] >= 100 && pScores[2] >= 100 && pScores[3] >= 100))
                    {
                        eventLog.Note("ask cat question. strongest cat: player has: " + pScores[0] + " " + pScores[1] + " " + pScores[2] + " " + pScores[3]);
                    }
                    else
                    {
                        iIndex++;
                        eventLog.Note("not ask the cat question");
                    }
                }

                if (iIndex == 13)
                {
                    if ((m_ProfileHandler.GetTrophyCount()) < 7)                            // player has not 7 trophies
                    {
                        iIndex += 1;
                        eventLog.Note("trophy: player has not 7 trophies");
                    }
                    else
                    {
                        eventLog.Note("take the trophy question");
                    }
                }
                
                
                if (iIndex == 14)      // player has no buddies
                {
                    eventLog.Note("buddys: player has no buddies");
                    iIndex += 1;
                }              

                // The last question needs a last game that is neither daily nor casual; otherwise
                // the index becomes PAQ_COUNT + 1 and wraps to 1 below.
                if (iIndex == PAQ_COUNT)
                {
                    string strGame = m_ProfileHandler.GetLastGamePlayed();
                    if (GameIsDailyOrCasual(strGame))
                    {
                        eventLog.Note("last game: palyer has played: " + strGame);
                        iIndex++;
                    }
                    else
                    {
                        eventLog.Note("take the last game question");
                    }
                }

                // Indices 1 to 10 and 15 to 18 pass unchanged.
                if (iIndex > PAQ_COUNT)
                {
                    iIndex = 1;
                    bCorrectEvent = true;
                }
                else
                {
                    bCorrectEvent = true;
                }
                
            }
            eventLog.Note("PAQ taken in the end: " + iIndex);
            m_FeedbackSetup.SetAwarenessQuestionIndex(iIndex);
        }
        
        AskFeedbackQuestion();
    }

    public void AskFeedbackQuestion()
    {
        m_FeedbackSetup.AskQuestion();
    }

    public void GiveFeedbackAnswer(bool bResult)
    {
        Debug.Log("paq solved: " + bResult);
        m_EventMgr.StopSequence();


        if (LandscapeMode())
        {
            m_EventMgr.StartSequence("Chars_PlayerAwareness");
            m_EventMgr.SkipStep(true);
            m_EventMgr.StartSequence("Chars_PlayerAwarenessAnswer");
        }
        
        if (bResult)
        {
            if (!LandscapeMode())
            {
                m_EventMgr.StartSequence("Chars_PlayerAwarenessAnswer_Correct");
            }
        }
        else
        {
            if (LandscapeMode())
            {
                m_EventMgr.SequenceStep(true);
            }
            else
            {
                m_EventMgr.StartSequence("Chars_PlayerAwarenessAnswer_Wrong");
            }    
        }
        m_ProfileHandler.AwarenessQuestionAsked(m_FeedbackSetup.GetAwarenessQuestionIndex() + 1, bResult);
        m_FeedbackAsked = false;
    }

    public void FeedbackCompleted()
    {
        m_bFeedback = true;
        m_EventMgr.StopSequence();
        m_FeedbackSetup.Exit(true);

        m_bEventBeforeWS = false;
        
        SetState(WS_STATE.WS_IDLE);
        BlockQuitMenu(false);
    }

    public void TriggerEvent(string strEvent)
    {
        if (m_State != WS_STATE.WS_ONLINE_SESSION)
        {
            m_EventMgr.TriggerEvent(strEvent);
        }
    }

    public void TriggerEvent(string strEvent, LANBEVIAInterface callbackComp)
    {
        m_EventMgr.TriggerEvent(strEvent, callbackComp);
    }

    public void CreateChatBubble(string strBuddyName, int iSmileyIndex)
    {
        m_CharacterManager.CreateChatBubble(strBuddyName, iSmileyIndex);
    }

    private string m_strDuelPartner;

    public void CreateDuelBubble(string strBuddyName)
    {
        m_strDuelPartner = strBuddyName;
        TriggerEvent("Chars_Duell");
    }

    public string GetDuelPartner() { return m_strDuelPartner; }

    public void KillDuelBubble()
    {
        bool bSuccess = m_CharacterManager.DestroyDuelBubble();
        if (!bSuccess)
        {
            return;
        }

        if (GetState() == WS_STATE.WS_IDLE)
        {
            m_CharacterManager.CleanUpBubbles("Prof");
            m_CharacterManager.CleanUpBubbles("Robo");
            m_EventMgr.TriggerEvent("Chars_WhiteSpace");

            int iArray = CheckWhiteSpaceBubbles();
            if ((iArray & DAILYTEST_BUBBLE) == DAILYTEST_BUBBLE)
            {
                m_EventMgr.TriggerEvent("Chars_DailyTest");
            }
            if ((iArray & ONLINECHALLENGE_BUBBLE) == ONLINECHALLENGE_BUBBLE)
            {
                m_EventMgr.TriggerEvent("Chars_Challenge");
            }
            if ((iArray & INVITE_BUBBLE) == INVITE_BUBBLE)
            {
                m_EventMgr.TriggerEvent("Chars_Invite");
            }
            m_bPrioEvents = true;
        }
        else if (GetState() == WS_STATE.WS_DISPLAY_CAT)
        {
            m_CharacterManager.CleanUpBubbles("Prof");
            m_CharacterManager.CleanUpBubbles("Robo");
            m_EventMgr.TriggerEvent("Chars_GamesList_Categories");        
        }
    }

    public void WaitForTutorialEnd()
    {
        m_bOpenQuitMenuAfterTutorial = true;
        m_TutorialScript.GetSequenceScript().ButtonRelease("CloseButton", string.Empty);
    }

    public Transform[] m_RoboToys = new Transform[3];
    public Transform[] m_RoboToysRefl = new Transform[3];

    private void ChangeRoboToys()
    {
        int iIndex = HelperFunctions.GetRandomNumber(0, 3);

        for (int i = 0; i < m_RoboToys.Length; i++)
        {
            HelperFunctions.ActivateRecursively(m_RoboToys[i], false);
        }

        HelperFunctions.ActivateRecursively(m_RoboToys[iIndex], true);
        HelperFunctions.ActivateRecursively(m_RoboToysRefl[iIndex], false);
    }
 
    public bool m_bNewOnlineChallengeAvailable = false;
    public void OnlineChallengeResultAvailable()
    {
     
    }

    public void Chars_Enter()
    {
        BlockQuitMenu(false);
    }
    public void Chars_EnterZoom()
    {
        CameraZoom();
        BlockQuitMenu(false);
    }

    public void CloseGame()
    {
    }

    

    /// <summary>
    /// Custom text tags set by SetTextTagValue; ParseText applies them only to text that no
    /// built-in tag changed.
    /// </summary>
    Hashtable m_TagTable = new Hashtable();
    public void SetTextTagValue(string strIdent, string strValue)
    {
        if (m_TagTable.ContainsKey(strIdent))
        {
            m_TagTable.Remove(strIdent);
        }
        m_TagTable.Add(strIdent, strValue);
    }

    public string ParseText(string strTextInput)
    {
        string strParsedText = string.Empty;
        if (strTextInput == null || strTextInput == string.Empty)
        {
            return strParsedText;
        }

        strParsedText = strTextInput;

        // Playername
        string strName = m_ProfileManager.GetCurrentPlayerName();
        if (strName == null || strName == string.Empty)
        {
            strName = m_ProfileHandler.GetUserData("name");
        }

        // String.Replace with a null value removes the tag, so a missing name leaves nothing in
        // its place.
        strParsedText = strParsedText.Replace("<playername>", strName);
        strParsedText = strParsedText.Replace("[playername]", strName);

        // Playergender
        string strGender = m_ProfileManager.GetCurrentPlayerGender();
        if (strGender == null || strGender == string.Empty)
        {
            strGender = m_ProfileHandler.GetUserData("gender");
        }

        strParsedText = strParsedText.Replace("<playergender>", strGender);
        strParsedText = strParsedText.Replace("[playergender]", strGender);

        // paq_gameident
        if (m_FeedbackSetup != null && m_FeedbackSetup.GetPAQGameIdent() != null)
        {
            strParsedText = strParsedText.Replace("<paq_gameident>", m_FeedbackSetup.GetPAQGameIdent());
            strParsedText = strParsedText.Replace("[paq_gameident]", m_FeedbackSetup.GetPAQGameIdent());
        }

        // paq_categoryident
        if (m_FeedbackSetup != null && m_FeedbackSetup.GetPAQCatIdent() != null)
        {
            strParsedText = strParsedText.Replace("<paq_categoryident>", m_FeedbackSetup.GetPAQCatIdent());
            strParsedText = strParsedText.Replace("[paq_categoryident]", m_FeedbackSetup.GetPAQCatIdent());
        }

        // Duel Challengername
        strParsedText = strParsedText.Replace("<duel_challengername>", GetDuelPartner());
        strParsedText = strParsedText.Replace("[duel_challengername]", GetDuelPartner());

        strParsedText = strParsedText.Replace("<reminder_points_to_next_rank>", m_ProfileHandler.GetScoresToNextRank().ToString());
        strParsedText = strParsedText.Replace("[reminder_points_to_next_rank]", m_ProfileHandler.GetScoresToNextRank().ToString());

        // The result screen is looked up by its root object once and cached when found.
        if (m_ResultScreen == null)
        {
            GameObject go = GameObject.Find("ResultScreenRoot");
            if (go != null)
            {
                m_ResultScreen = go.GetComponent("ResultScreenScript") as ResultScreenScript;
            }
        }

        if (m_ResultScreen != null)
        {
            strParsedText = strParsedText.Replace("<reminder_games_to_unlock>", m_ResultScreen.NeededGamesToUnlockNext().ToString());
            strParsedText = strParsedText.Replace("[reminder_games_to_unlock]", m_ResultScreen.NeededGamesToUnlockNext().ToString());
        }

        // Hotseat
        if (m_Hotseat && m_Hotseat.GetHSScript())
        {
            strParsedText = strParsedText.Replace("<hotseat_winner_playername>", m_Hotseat.GetHSScript().GetWinnerName());
            strParsedText = strParsedText.Replace("[hotseat_winner_playername]", m_Hotseat.GetHSScript().GetWinnerName());

            // The player index is shown 1-based.
            strParsedText = strParsedText.Replace("<hotseat_next_player>", (m_Hotseat.GetHSScript().GetPlayerIndex() + 1).ToString());
            strParsedText = strParsedText.Replace("[hotseat_next_player]", (m_Hotseat.GetHSScript().GetPlayerIndex() + 1).ToString());            
        }

        // Workout categories are filled in only while the brain workout state is active, localized
        // before insertion.
        if (m_State == WS_STATE.WS_BRAIN_WORKOUT)
        {
            string strBestCat = m_BrainWorkout.GetBestCat();
            string strWorstCat = m_BrainWorkout.GetWorstCat();
            
            Debug.Log("BestCat: " + strBestCat);
            Debug.Log("WorstCat: " + strWorstCat);
            
            string strReplacement = HelperFunctions.GetLocalization().GetLocalized(strBestCat, string.Empty);
            strParsedText = strParsedText.Replace("<workout_categoryname_best>", strReplacement);
            strParsedText = strParsedText.Replace("[workout_categoryname_best]", strReplacement);

            strReplacement = HelperFunctions.GetLocalization().GetLocalized(strWorstCat, string.Empty);
            strParsedText = strParsedText.Replace("<workout_categoryname_worst>", strReplacement);
            strParsedText = strParsedText.Replace("[workout_categoryname_worst]", strReplacement);                    
        }

        if (strParsedText == strTextInput)              // nothing was replaced
        {
            // Each custom key is used as the literal text to replace; no brackets are added around
            // it.
            foreach (string strKey in m_TagTable.Keys)
            {
                strParsedText = strParsedText.Replace(strKey, (string)m_TagTable[strKey]);
            }

        }

        return strParsedText;
    }

    private string GetMonth(string strDate)
    {
        if (strDate.Equals(string.Empty))
        {
            return string.Empty;
        }

        System.IFormatProvider culture = new System.Globalization.CultureInfo("en-AU");
        // NoCurrentDateDefault makes a time-only string parse into the first month instead of
        // today's date.
        System.DateTime MyDate = System.DateTime.Parse(strDate, culture, System.Globalization.DateTimeStyles.NoCurrentDateDefault);
        switch (MyDate.Month)
        {
            case 1:
                return HelperFunctions.GetLocalization().GetLocalized("Month1", string.Empty);
            case 2:
                return HelperFunctions.GetLocalization().GetLocalized("Month2", string.Empty);
            case 3:
                return HelperFunctions.GetLocalization().GetLocalized("Month3", string.Empty);
            case 4:
                return HelperFunctions.GetLocalization().GetLocalized("Month4", string.Empty);
            case 5:
                return HelperFunctions.GetLocalization().GetLocalized("Month5", string.Empty);
            case 6:
                return HelperFunctions.GetLocalization().GetLocalized("Month6", string.Empty);
            case 7:
                return HelperFunctions.GetLocalization().GetLocalized("Month7", string.Empty);
            case 8:
                return HelperFunctions.GetLocalization().GetLocalized("Month8", string.Empty);
            case 9:
                return HelperFunctions.GetLocalization().GetLocalized("Month9", string.Empty);
            case 10:
                return HelperFunctions.GetLocalization().GetLocalized("Month10", string.Empty);
            case 11:
                return HelperFunctions.GetLocalization().GetLocalized("Month11", string.Empty);
            case 12:
                return HelperFunctions.GetLocalization().GetLocalized("Month12", string.Empty);
            default:
                Debug.Log("date: " + strDate + " month: " + MyDate.Month);
                break;
        }

        return string.Empty;
    }

    private string DynamicTooltipReplacement(string strIdent)
    {
        string strParsedTooltip = string.Empty;

        if (strIdent.Contains("trophy_room_exercise_icons_"))
        {
            string exQuery = strIdent.Substring("trophy_room_exercise_icons_".Length);
            strIdent = "trophy_room_exercise_icons";
            strParsedTooltip = HelperFunctions.GetLocalization().GetLocalized(strIdent.ToLower(), TOOLTIP);
            strParsedTooltip = strParsedTooltip.Replace("<gamename>", HelperFunctions.GetLocalization().GetLocalized("title", exQuery));
        }
        else if (strIdent.Contains("trophy_room_daily_test_games_icons_"))
        {
            string exQuery = strIdent.Substring("trophy_room_daily_test_games_icons_".Length);
            strIdent = "trophy_room_daily_test_games_icons";
            strParsedTooltip = HelperFunctions.GetLocalization().GetLocalized(strIdent.ToLower(), TOOLTIP);
            strParsedTooltip = strParsedTooltip.Replace("<gamename>", HelperFunctions.GetLocalization().GetLocalized("title", exQuery));
        }

        return strParsedTooltip;
    }

    private string ParseTooltip(string strIdent, string strText, string strParam)
    {
        if (strIdent.Contains("trophy_room_buddies_locked"))
        {
            strText = strText.Replace("[bronze]", 2.ToString());
            strText = strText.Replace("[silver]", 3.ToString());
            strText = strText.Replace("[gold]", 4.ToString());
        }
        if (strIdent.Contains("trophy_room_online_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 10.ToString());
            strText = strText.Replace("[gold]", 20.ToString());
        }

        if (strIdent.Contains("trophy_room_hotseat_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 10.ToString());
            strText = strText.Replace("[gold]", 20.ToString());
        }

        if (strIdent.Contains("trophy_room_challenges_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 6.ToString());
            strText = strText.Replace("[gold]", 10.ToString());
        }

        if (strIdent.Contains("trophy_room_messages_locked"))
        {
            strText = strText.Replace("[bronze]", 5.ToString());
            strText = strText.Replace("[silver]", 20.ToString());
            strText = strText.Replace("[gold]", 50.ToString());
        }

        if (strIdent.Contains("trophy_room_duels_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 10.ToString());
            strText = strText.Replace("[gold]", 20.ToString());
        }

        if (strIdent.Contains("trophy_room_awareness_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 10.ToString());
            strText = strText.Replace("[gold]", 20.ToString());
        }

        if (strIdent.Contains("trophy_room_brain_fitness_locked"))
        {
            strText = strText.Replace("[bronze]", 6000.ToString());
            strText = strText.Replace("[silver]", 7200.ToString());
            strText = strText.Replace("[gold]", 8000.ToString());
        }

        if (strIdent.Contains("trophy_room_daily_tests_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 15.ToString());
            strText = strText.Replace("[gold]", 30.ToString());
        }

        if (strIdent.Contains("trophy_room_trophies_locked"))
        {
            strText = strText.Replace("[bronze]", 15.ToString());
            strText = strText.Replace("[silver]", 50.ToString());
            strText = strText.Replace("[gold]", 95.ToString());
        }

        if (strIdent.Contains("trophy_room_buddy_exercises_locked"))
        {
            strText = strText.Replace("[bronze]", 10.ToString());
            strText = strText.Replace("[silver]", 50.ToString());
            strText = strText.Replace("[gold]", 100.ToString());
        }

        if (strIdent.Contains("trophy_room_daily_locked"))
        {
            strText = strText.Replace("[bronze]", 3.ToString());
            strText = strText.Replace("[silver]", 7.ToString());
            strText = strText.Replace("[gold]", 14.ToString());
        }

        if (strIdent.Contains("trophy_room_games_locked"))
        {
            strText = strText.Replace("[bronze]", 1000.ToString());
            strText = strText.Replace("[silver]", 1500.ToString());
            strText = strText.Replace("[gold]", 2000.ToString());
        }

        if (strIdent.Contains("trophy_room_daily_test_games"))
        {
            strText = strText.Replace("[bronze]", 1000.ToString());
            strText = strText.Replace("[silver]", 1500.ToString());
            strText = strText.Replace("[gold]", 2000.ToString());
        }

        if (strIdent.Contains("trophy_room_casual_sudoku_locked"))
        {
            strText = strText.Replace("[bronze]", 2.ToString());
            strText = strText.Replace("[silver]", 10.ToString());
            strText = strText.Replace("[gold]", 20.ToString());
        }

        if (strIdent.Contains("trophy_room_casual_brainstorm_locked"))
        {
            strText = strText.Replace("[bronze]", 3000.ToString());
            strText = strText.Replace("[silver]", 6000.ToString());
            strText = strText.Replace("[gold]", 8500.ToString());
        }

        if (strIdent.Contains("hotseat_players_buttons"))
        {
            strText = strText.Replace("[X]", strParam);
        }

        if (strIdent.Contains("invitation_player_info"))
        {
            strText = strText.Replace("[invitation_date]", strParam);
        }

        return strText;
    }

    public void DestroyToolTip()
    {
        if (!m_bToolTipShown)
            return;

        DestroyToolTip(string.Empty, string.Empty);
    }

    public void DestroyToolTip(string strIdent, string strCallback)
    {
        if (!m_bToolTipShown)
            return;

        ChangeInfobarText(string.Empty);
        
        m_bToolTipShown = false;
    }

    public void ShowToolTip(string strIdent, string strCallback)
    {
        if (!m_bToolTipShown)
        {
            Debug.Log("Show tooltip: " + strIdent);
            if (strIdent.Contains("trophy_room_exercise_icons_") || strIdent.Contains("trophy_room_daily_test_games_icons_"))
            {
                string strParsedTooltip = DynamicTooltipReplacement(strIdent);
                ChangeInfobarText(strParsedTooltip);
                m_bToolTipShown = true;
            }
            else
            {
                string strText = HelperFunctions.GetLocalization().GetLocalized(strIdent.ToLower(), TOOLTIP);
                if (strText != null && strText != string.Empty)
                {
                    strText = ParseTooltip(strIdent, strText, strCallback);
                    ChangeInfobarText(strText);

                    m_bToolTipShown = true;
                }
            }
        }
    }

    public void EnterQuitMenu()
    {
        Debug.Log("EnterQuitMenu");
        if (!m_bQuitMenuBlocked)
        {
            if (IsGameState())
            {
                if (m_GameSetup.GetCurrentGameMgr() != null)
                {
                    if (!m_GameSetup.GetCountdownScript().IsFinished())
                    {
                        m_GameSetup.GetCountdownScript().PauseCountdown(true);
                    }
                    m_GameSetup.GetCurrentGameMgr().PauseGame();
                    m_GameSetup.GetCurrentGameMgr().m_GameLogic.ShowTimer(false);
                }
                else if (m_GameSetup.GetCountdownScript() != null && !m_GameSetup.GetCountdownScript().IsFinished())
                {
                    m_GameSetup.GetCountdownScript().PauseCountdown(true);
                }
            }

            if (m_State == WS_STATE.WS_DISPLAY_BUDDYLIST)
            {
                SetState(WS_STATE.WS_IDLE);
            }

            // The reminder argument is always 0 from this class.
            int iReminder = 0;
            m_ProfileManager.m_ProfileDisplayScript.EnterQuitMenu(m_State, iReminder);
        }
    }

    public void EnterQuitWarningMenu()
    {
        if (!m_bQuitMenuBlocked)
        {
            if (IsGameState())
            {
                if (m_GameSetup.GetCurrentGameMgr() != null)
                {
                    if (!m_GameSetup.GetCountdownScript().IsFinished())
                    {
                        m_GameSetup.GetCountdownScript().PauseCountdown(true);
                    }
                    m_GameSetup.GetCurrentGameMgr().PauseGame();
                    m_GameSetup.GetCurrentGameMgr().m_GameLogic.ShowTimer(false);
                }
                else if (m_GameSetup.GetCountdownScript() != null && !m_GameSetup.GetCountdownScript().IsFinished())
                {
                    m_GameSetup.GetCountdownScript().PauseCountdown(true);
                }
            }

            if (m_State == WS_STATE.WS_DISPLAY_BUDDYLIST)
            {
                SetState(WS_STATE.WS_IDLE);
            }

            int iReminder = 0;
            m_ProfileManager.m_ProfileDisplayScript.QuitOnly();
            m_ProfileManager.m_ProfileDisplayScript.EnterQuitMenu(m_State, iReminder);
        }
    }

	public void HandleSoundButton()
	{
		m_iSoundState--;
		if(m_iSoundState < 0)
			m_iSoundState = 2;
		
		string strAttrValue = string.Empty + m_iSoundState;
		WS_ProfileHandler.StoreGeneralSetting("sound", strAttrValue);
		WS_ProfileHandler.WriteGeneralSettingsToFile();
		
		SoundManager.SetSoundState(m_iSoundState);
        SetSoundButton();
		
		if(m_iSoundState != 0)
            SoundManager.Play("bg_sfx_18_ui_togglesound");
	}

    public ButtonScript m_QuitMenuButton;
    public ButtonScript m_SoundButton;
    public ButtonScript m_WSBackButton;
    public Texture[] m_SoundOnTextures;
    public Texture[] m_SoundOffTextures;
    public Texture[] m_SoundOff2Textures;

    public void SetSoundButton()
    {
        switch(m_iSoundState)
		{
			case 2:
                m_SoundButton.m_TexInactiv = m_SoundOnTextures[(int)ButtonScript.BUTTONSTATES.NONE];
                m_SoundButton.m_TexHover = m_SoundOnTextures[(int)ButtonScript.BUTTONSTATES.HOVER];
                m_SoundButton.m_TexPressed = m_SoundOnTextures[(int)ButtonScript.BUTTONSTATES.PRESSED];
                m_SoundButton.m_ButtonTransform.renderer.material.mainTexture = m_SoundOnTextures[(int)ButtonScript.BUTTONSTATES.NONE];
				break;
			case 1:
                m_SoundButton.m_TexInactiv = m_SoundOffTextures[(int)ButtonScript.BUTTONSTATES.NONE];
                m_SoundButton.m_TexHover = m_SoundOffTextures[(int)ButtonScript.BUTTONSTATES.HOVER];
                m_SoundButton.m_TexPressed = m_SoundOffTextures[(int)ButtonScript.BUTTONSTATES.PRESSED];
                m_SoundButton.m_ButtonTransform.renderer.material.mainTexture = m_SoundOffTextures[(int)ButtonScript.BUTTONSTATES.NONE];
				break;
			case 0:
                m_SoundButton.m_TexInactiv = m_SoundOff2Textures[(int)ButtonScript.BUTTONSTATES.NONE];
                m_SoundButton.m_TexHover = m_SoundOff2Textures[(int)ButtonScript.BUTTONSTATES.HOVER];
                m_SoundButton.m_TexPressed = m_SoundOff2Textures[(int)ButtonScript.BUTTONSTATES.PRESSED];
                m_SoundButton.m_ButtonTransform.renderer.material.mainTexture = m_SoundOff2Textures[(int)ButtonScript.BUTTONSTATES.NONE];
				break;
		}
    }

    private void TakeScreenshot()
    {
        while (File.Exists("Screens/BG_Screenshot" + m_iScreenShotNum + ".png"))
        {
            m_iScreenShotNum++;
        }
        Application.CaptureScreenshot("Screens/BG_Screenshot" + m_iScreenShotNum + ".png");
        m_iScreenShotNum++;
    }

    public void OnGUI()
    {
        if (m_bLoadingApp)
            return;

    }

    private bool m_bQuitMenuBlocked = false;
    /// <summary>
    /// Blocking also marks both characters occupied and unblocking marks them idle, so the two move
    /// together; the quit button shows its blocked texture meanwhile.
    /// </summary>
    public void BlockQuitMenu(bool bBlock)
    {
        Debug.Log("block power button: " + bBlock);
        m_bQuitMenuBlocked = bBlock;
        m_QuitMenuButton.SetBlockTex(bBlock);
        if (bBlock)
        {
            m_CharacterManager.SetCharactersOccupied();
        }
        else
        {
            m_CharacterManager.SetCharactersIdle();
        }
    }

    public bool QuitMenuBlocked()
    {
        return m_bQuitMenuBlocked;
    }

    private bool m_bSwishEnabled = true;
    /// <summary>
    /// When false, SwishLeft and SwishRight ignore input.
    /// </summary>
    public void EnableSwish(bool sw)
    {
        m_bSwishEnabled = sw;
    }
    private void SetTempRenderTex(bool bStore)
    {
    }

    /// <summary>
    /// Whether the game window is shown; set by the pop-in and pop-out methods and cleared directly
    /// by LeaveWSTutorial and RestartBrainGame.
    /// </summary>
    private bool m_bGameWindowPopedIn = false;

    public bool GameWindowPopedIn() { return m_bGameWindowPopedIn; }

    public void GameWindowPopIn()
    {
        if (m_bGameWindowPopedIn)
        {
            return;
        }

        m_ScaleOutWindow.StopAnimation();
        SetTempRenderTex(false);
        m_FadeInWindow.StartAnimation();
        m_ScaleInWindow.StartAnimation();
        m_bGameWindowPopedIn = true;
        SoundManager.Play("bg_sfx_06_ui_opengameslist");
    }

    public void GameWindowPopOut()
    {
        if (!m_bGameWindowPopedIn)
        {
            return;
        }

        SetEmptyAlphaMask();
        m_FadeInWindow.StopAnimation();
        m_ScaleInWindow.StopAnimation();
        SetTempRenderTex(true);
        m_ScaleOutWindow.StartAnimation();
        m_bGameWindowPopedIn = false;
        SoundManager.Play("bg_sfx_07_ui_closewindow");
    }

    public void GameWindowPopIn(MonoBehaviour Script, string strIdent, string strParam)
    {
        m_ScaleInWindow.m_CallbackScript = Script;
        m_ScaleInWindow.m_strCallbackIdent = strIdent;
        m_ScaleInWindow.m_strCallbackParam = strParam;

        m_ScaleInWindow.StartAnimation();
        m_FadeInWindow.StartAnimation();

        if (m_bGameWindowPopedIn)
        {
			return;
        }

        SetTempRenderTex(false);
        
        m_bGameWindowPopedIn = true;
        SoundManager.Play("bg_sfx_06_ui_opengameslist");
    }

    public void GameWindowPopOut(MonoBehaviour Script, string strIdent, string strParam)
    {
        m_ScaleOutWindow.m_CallbackScript = Script;
        m_ScaleOutWindow.m_strCallbackIdent = strIdent;
        m_ScaleOutWindow.m_strCallbackParam = strParam;

        m_ScaleOutWindow.StartAnimation();
        
        SetEmptyAlphaMask();
        if (!m_bGameWindowPopedIn)
        {
            return;
        }

        SetTempRenderTex(true);

        m_bGameWindowPopedIn = false;
        SoundManager.Play("bg_sfx_07_ui_closewindow");
    }

    public void GameWindowRotate(MonoBehaviour Script, string strIdent, string strParam)
    {
        m_MouseScript.SetMouseEnabled(false);

        m_RotateWindow1st.m_CallbackScript = Script;
        m_RotateWindow1st.m_strCallbackIdent = strIdent;
        m_RotateWindow1st.m_strCallbackParam = strParam;
        m_RotateWindow1st.StartAnimation();

        SoundManager.Play("bg_sfx_05_ui_openstats");
    }

    public void GameWindowRotateFinalize()
    {
        m_MouseScript.SetMouseEnabled(true);

        m_RotateWindow2nd.StartAnimation();
    }

    public void GameWindowRotateBackFinalize()
    {
        m_MouseScript.SetMouseEnabled(true);

        m_RotateWindowBack2nd.StartAnimation();
    }

    public void GameWindowRotateBack(MonoBehaviour Script, string strIdent, string strParam)
    {
        m_MouseScript.SetMouseEnabled(false);

        m_RotateWindowBack1st.m_CallbackScript = Script;
        m_RotateWindowBack1st.m_strCallbackIdent = strIdent;
        m_RotateWindowBack1st.m_strCallbackParam = strParam;
        m_RotateWindowBack1st.StartAnimation();

        SoundManager.Play("bg_sfx_05_ui_openstats");
    }

    public void GameWindowCompareFadeOut()
    {
        m_CompareFadeOutWindow.StartAnimation();
    }

    public void GameWindowCompareFadeIn()
    {
        m_CompareFadeInWindow.StartAnimation();
    }

    /// <summary>
    /// Lock for the mask setters; while false the current mask stays.
    /// </summary>
    private bool m_bAlphaTexChangeAllowed = true;

    public void SetEmptyAlphaMask()
    {
        if (!m_bAlphaTexChangeAllowed)
            return;

        m_GameWindow.renderer.material.SetTexture(MASK, m_EmptyTex);
    }

    public void SetAlphaMask(Texture tex)
    {
        if (!m_bAlphaTexChangeAllowed || tex == null)
            return;

        m_GameWindow.renderer.material.SetTexture(MASK, tex);
    }

    public void SetAlphaMaskChangeAllowed(bool bAllowed)
    {
        m_bAlphaTexChangeAllowed = bAllowed;
    }

    // STATE ASSOC METHODS BEGIN

    private void ShowStatistics()
    {
        m_StatisticsManager.DisplayStatistics();
    }

    private void ShowIdle()
    {
        if (!m_ProfileHandler.HasEnteredSection(WHITESPACE))
        {
            m_ProfileHandler.SectionEntered(WHITESPACE);
            if (!LandscapeMode())
            {
                m_EventMgr.TriggerEvent("Chars_IdleZoom");
            }
            EnterWSTutorial();
            m_CharacterManager.SetCharactersOccupied();
            return;
        }

        if ((m_iPrioEventFlags & PLAYER_AWARENESS_QUESTION_PRIORITY) == PLAYER_AWARENESS_QUESTION_PRIORITY && !m_bPAQAsked && m_bWSFirstTime)
        {
            m_EventMgr.TriggerEvent("Awareness_Intro");
            m_bPAQAsked = true;
            BlockQuitMenu(true);
            m_bWSFirstTime = false;
            return;
        }

        if ((m_iPrioEventFlags & PLAYER_DATA_QUESTION_PRIORITY) == PLAYER_DATA_QUESTION_PRIORITY && !m_bPDQAsked && m_bWSFirstTime)
        {
            // pdq event
            m_EventMgr.TriggerEvent("PlayerData_Intro");
            m_bPDQAsked = true;
            m_bWSFirstTime = false;
            BlockQuitMenu(true);
            return;
        }

        MovePropsIn();
    }

    private void ShowGamesList()
    {
        GameWindowPopIn();
        m_GameSetup.ShowGameSetup();
    }

    private void ShowGame()
    {
        GameWindowPopIn(m_GameSetup, "LoadGameLevel", null);
        SetEmptyAlphaMask();
        m_GameSetup.DisplayCountdownScreen();
        m_bTutorialBeforeGame = false;
    }

    private void ShowProfileSelection()
    {
    }

    private void ShowTrophyRoom()
    {
        GameWindowPopIn();
        m_TrophyRoom.DisplayTrophyRoom();
    }

    private void ShowInviteMenu()
    {
        GameWindowPopIn();
        m_InviteMenu.DisplayInviteMenu();
    }

    private void ShowHotSeat()
    {
        m_Hotseat.StartSession();
        GameWindowPopIn();
    }

    public void WindowTexChanged(bool bAlpha)
    {
        if (bAlpha)
        {
            SetAlphaMask(m_AlphaTexBeforeTutorial);
        }
    }

    public void EnterWSTutorial()
    {
        m_bPrioEvents = false;

        BlockQuitMenu(true);

        bool bDailyWarning = false;
        ScoreData[] scoreDaily = m_ProfileHandler.GetDailyScores();
        // No scores, an empty array or a first score of 0 all count as no daily test done.
        if (scoreDaily == null || scoreDaily.Length == 0 || scoreDaily[0].score == 0)
        {
            bDailyWarning = true;
        }
        

		if (m_ProfileHandler && !m_ProfileHandler.HasEnteredSection("DAILYTEST_WARNING") && bDailyWarning)
		{
            m_CharacterManager.SetCharactersOccupied();
			TriggerEvent("Chars_Dailytest_Aborted", m_ProfileManager.m_ProfileDisplayScript);
			
			BlockQuitMenu(true);

            m_bEventBeforeWS = true;

            m_ProfileHandler.SectionEntered("DAILYTEST_WARNING");
		}
		else
		{
            m_State = WS_STATE.WS_TUTORIAL;
            m_bWSTutorial = true;
            m_CharacterManager.SetCharactersOccupied();
            m_CharacterManager.CleanUpBubbles("Prof");
            m_CharacterManager.CleanUpBubbles("Robo");
            m_EventMgr.ClearTBubbleEvents();
            m_TutorialScript.StartWSTutorial();
            m_bWSTutorialRunning = true;
		}
    }

    public void EnterWSTutorialNow()
    {
        BlockQuitMenu(true);
        EnterWSTutorial();
    }

    public void EnterCategorylist()
    {
        SetState(WS_STATE.WS_DISPLAY_CAT);
    }

    public void LoadGameLevel(string strIdent)
    {
        m_strLoadGame = strIdent;
        if (IsGameState())
        {
            GameWindowPopIn();

            Debug.Log("m_LoadGame: " + m_strLoadGame);
            if (HelperFunctions.GetLocalization().GetLocaID() == 9 && m_strLoadGame == "03_calc_change")     // japanese
            {
                Application.LoadLevelAdditive(m_strLoadGame + "_jap");

            }
            else
            {
                Application.LoadLevelAdditive(m_strLoadGame);
            }
            m_strLoadGame = string.Empty;
        }
    }

    public void EnterGameCountdown()
    {
        Debug.Log("EnterCountdown");
        Debug.Log("" + m_State);

        if (m_State == WS_STATE.WS_ONLINE_SESSION)
        {
            m_GameSetup.LoadGameLevel();
            m_GameSetup.DisplayCountdownScreen();
        }
        else if (IsSequenceState())
        {
            SetState(m_StateBeforeSequence);
            GameWindowPopOut(this, SHOWGAME, null);
        }
        else if (!IsGameState())
        {
            SetState(WS_STATE.WS_SINGLE_GAME);
        }
        else
        {
            GameWindowPopOut(this, SHOWGAME, null);
        }
        Debug.Log("" + m_State);
    }

    public void EnterWaitingForPlayers()
    {
        GameWindowPopOut(this, "ShowWaitingForPlayers", null);
    }

    public void EnterTrophyRoom()
    {
        SetState(WS_STATE.WS_DISPLAY_TROPHY);
    }

    public void EnterInviteMenu()
    {
        SetState(WS_STATE.WS_DISPLAY_INVITE);
    }

    public void EnterBuddyList()
    {
        SetState(WS_STATE.WS_DISPLAY_BUDDYLIST);
    }

    public void EnterHotSeat()
    {
        SetEmptyAlphaMask();
        // The mask is cleared before the hot-seat state is entered.
        SetState(WS_STATE.WS_HOTSEAT);
    }

    public void EnterBrainWorkout()
    {
        SetState(WS_STATE.WS_BRAIN_WORKOUT);
    }

    public void EnterDailyTest()
    {
        EnterDailyTest(-1);
    }
    public void EnterDailyTest(int iGameNum)
    {
		m_DailyTest.m_iGameIdent = iGameNum;

        // If player enters first dailytest, go to tutorial sequence
        if (!m_ProfileHandler.DailyTestPlayed() && !m_ProfileHandler.HasEnteredSection("FIRST_DAILY"))
        {
            m_EventMgr.TriggerEvent("Prof_FirstDaily");
            m_ProfileHandler.SectionEntered("FIRST_DAILY");

            GameWindowPopOut();
            m_ProfileManager.m_ProfileDisplayScript.m_SequenceScript.StartIntroBlock();
        }
        else
        {
            SetState(WS_STATE.WS_DAILY_TEST);
        }
    }

    public void EnterStatisticScreen()
    {
        SetState(WS_STATE.WS_STATISTICS);
    }

    public void EnterTutorialBeforeGame()
    {
        m_bTutorialBeforeGame = true;
        BlockQuitMenu(true);
        EnterTutorial();
        GameWindowPopIn();
    }

    public void EnterTutorial()
    {
        if (IsGameState() && !m_bTutorialBeforeGame)
        {
            m_AlphaTexBeforeTutorial = m_GameWindow.renderer.material.GetTexture(MASK);
        }

        if (m_State == WS_STATE.WS_DISPLAY_CAT)
        {
            m_StateBeforeSequence = WS_STATE.WS_SINGLE_GAME;
        }
        else
        {
            m_StateBeforeSequence = m_State;
        }

        SetState(WS_STATE.WS_TUTORIAL);
        m_CharacterManager.CleanUpPersistenBubbles();
    }

    public void EnterMenuTutorial(string strTutorial)
    {
        m_AlphaTexBeforeTutorial = m_GameWindow.renderer.material.GetTexture(MASK);

        m_bMenuTutorial = true;
        m_strTutorialEvent = strTutorial;

        m_StateBeforeSequence = m_State;

        if (m_State == WS_STATE.WS_DISPLAY_CAT)
        {
            m_GameSetup.m_GameSetupDisplayScript.GetSecondState(ref m_iSecondMenuState, ref m_iOldCat);
        }
        else if (m_State == WS_STATE.WS_STATISTICS)
        {
            m_StatisticsManager.GetStatisticsScript().GetSecondState(ref m_iSecondMenuState, ref m_iOldCat);
        }
        else if (m_State == WS_STATE.WS_DISPLAY_TROPHY)
        {
            m_TrophyRoom.GetTrophyScript().GetSecondState(ref m_iSecondMenuState, ref m_iOldCat);
        }
        SetState(WS_STATE.WS_TUTORIAL);
    }

    public void EnterScienceInfo()
    {
        if (m_State == WS_STATE.WS_DISPLAY_CAT)
        {
            m_StateBeforeSequence = WS_STATE.WS_SINGLE_GAME;
        }
        else
        {
            m_StateBeforeSequence = m_State;
        }

        m_AlphaTexBeforeTutorial = m_GameWindow.renderer.material.GetTexture(MASK);
        SetState(WS_STATE.WS_SCI_BG);
    }

    public void LeaveSequence()
    {
        m_RotateTutorialOut.m_CallbackScript = this;
        m_RotateTutorialOut.m_strCallbackIdent = "SequenceFinished";
        m_RotateTutorialOut.StartAnimation();
        m_MoveTutorialOut.StartAnimation();

        m_EventMgr.RemoveAllEvents();
    }

    public void SequenceFinished()
    {
        if (m_bOpenQuitMenuAfterTutorial)
        {
            SetState(m_StateBeforeSequence);
            int iReminder = 0;
            m_ProfileManager.m_ProfileDisplayScript.EnterQuitMenu(m_State, iReminder);

            if (m_GameSetup.GetCurrentGameMgr() != null)
            {
                if (m_GameSetup.GetCountdownScript() != null && !m_GameSetup.GetCountdownScript().IsFinished())
                {
                    m_GameSetup.GetCountdownScript().PauseCountdown(true);
                }
                m_GameSetup.GetCurrentGameMgr().PauseGame();
            }
            else if (m_GameSetup.GetCountdownScript() != null && !m_GameSetup.GetCountdownScript().IsFinished())
            {
                m_GameSetup.GetCountdownScript().PauseCountdown(true);
            }
            m_bOpenQuitMenuAfterTutorial = false;
            return;
        }

        if (m_bMenuTutorial)
        {
            SetState(m_StateBeforeSequence);

            if (m_StateBeforeSequence == WS_STATE.WS_DISPLAY_CAT && m_iSecondMenuState == 1)
            {
                m_GameSetup.m_GameSetupDisplayScript.SetGameSetupState(m_iSecondMenuState, m_iOldCat);
            }
            else if (m_StateBeforeSequence == WS_STATE.WS_STATISTICS)
            {
                m_StatisticsManager.GetStatisticsScript().SetStatisticsState(m_iSecondMenuState, m_iOldCat);
            }

            m_bMenuTutorial = false;
        }
        else if (!m_bTutorialBeforeGame)
        {
            SetState(m_StateBeforeSequence);
        }
        else
        {
            BlockQuitMenu(false);
            m_GameSetup.InitCountdownScene();
        }
    }

    public void LeaveFirstDailyEvent()
    {
        m_ProfileManager.m_ProfileDisplayScript.m_SequenceScript.Exit(true);
        m_bFirstDailyTest = true;

        SetState(WS_STATE.WS_DAILY_TEST);
    }

    public void LeaveGame(bool bRegular)
    {
        if (IsGameState())
        {
            m_MouseScript.SetAnswerButtonsActive(true);
        }

        if (m_GameSetup.GetCurrentGameMgr() != null && IsGameState() 
            && GetState() != WS_STATE.WS_ONLINE_CHALLENGE 
            && GetState() != WS_STATE.WS_ONLINE_SESSION)
        {
            m_ProfileHandler.SetDifficultyArea(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr().GetDifficulty());
            if (GetState() != WS_STATE.WS_HOTSEAT)
            {
                m_ProfileHandler.SetHighestDA(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr().GetHighestDA());
            }
        }

        switch (m_State)
        {
            case WS_STATE.WS_DAILY_TEST:
                if (m_DailyTest.IsNextGame())
                {
                    if (bRegular)
				    {
						m_DailyTest.NextDailyTest();
				    }
				    else
				    {
                        bool bDailyWarning = false;
                        ScoreData[] scoreDaily = m_ProfileHandler.GetDailyScores();
                        if (scoreDaily == null || scoreDaily.Length == 0 || scoreDaily[0].score == 0)
                        {
                            bDailyWarning = true;
                        }

						// In portrait, while the aborted-daily warning is still due, the idle zoom
						// event is suppressed for this one change and allowed again right after.
						if (!LandscapeMode() && m_ProfileHandler && !m_ProfileHandler.HasEnteredSection("DAILYTEST_WARNING") && bDailyWarning)
						{
							m_NoIdleZoom = true;
						}
						SetState(WS_STATE.WS_IDLE);
                        m_DailyTest.AbortDailyTest();
                        if (!LandscapeMode())
                        {
                            m_NoIdleZoom = false;
                        }
				    }
                }
                else
                {
                    bool bDailyWarning = false;
                    ScoreData[] scoreDaily = m_ProfileHandler.GetDailyScores();
                    if (scoreDaily == null || scoreDaily.Length == 0 || scoreDaily[0].score == 0)
                    {
                        bDailyWarning = true;
                    }

                    if (!LandscapeMode() && m_ProfileHandler && !m_ProfileHandler.HasEnteredSection("DAILYTEST_WARNING") && bDailyWarning)
                    {
                        m_NoIdleZoom = true;
                    }
                    m_DailyTest.AbortDailyTest();

                    SetState(WS_STATE.WS_IDLE);
                    if (!LandscapeMode())
                    {
                        m_NoIdleZoom = false;
                    }
                }
                break;
            case WS_STATE.WS_BRAIN_WORKOUT:
                if (m_BrainWorkout.IsNextGame())
                {
                    if (bRegular)
                    {
                        m_BrainWorkout.NextBrainWorkout();
                    }
                    else
                    {
                        SetState(WS_STATE.WS_DISPLAY_CAT);
                    }
                }
                else
                {
                    SetState(WS_STATE.WS_DISPLAY_CAT);
                }
                break;
            case WS_STATE.WS_HOTSEAT:
                if (m_Hotseat.IsNextGame())
                {
                    if (bRegular)
                    {
                        Debug.Log("Hotseat: NextGame");
                        m_Hotseat.NextGame();
                    }
                    else
                    {
                        m_Hotseat.EndScene();
                        Debug.Log("Hotseat: EndScene");
                        SetState(WS_STATE.WS_DISPLAY_CAT);
                    }
                }
                else
                {
                    m_Hotseat.EndScene();
                    Debug.Log("Hotseat: EndScene - !IsNextGame");
                    SetState(WS_STATE.WS_DISPLAY_CAT);
                }
                break;
            case WS_STATE.WS_SINGLE_GAME:
                SetState(WS_STATE.WS_DISPLAY_CAT);
                break;
            default:
                SetState(WS_STATE.WS_IDLE);
                break;
        }
    }

    // GameLogicBase.KillExit: a running game is killed for a profile change (quit menu); like LeaveGame keep
    // its difficulty and end its mode, but quietly: the profile change does the menu and idle transitions itself
    public void LeaveGameAfterKill()
    {
        m_MouseScript.SetAnswerButtonsActive(true);
        if (m_GameSetup.GetCurrentGameMgr() != null && m_State != WS_STATE.WS_ONLINE_CHALLENGE && m_State != WS_STATE.WS_ONLINE_SESSION)
        {
            m_ProfileHandler.SetDifficultyArea(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr().GetDifficulty());
            if (m_State != WS_STATE.WS_HOTSEAT)
            {
                m_ProfileHandler.SetHighestDA(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr().GetHighestDA());
            }
        }
        if (m_State == WS_STATE.WS_DAILY_TEST)
        {
            m_DailyTest.AbortDailyTest();
        }
        else if (m_State == WS_STATE.WS_HOTSEAT)
        {
            m_Hotseat.EndScene();
        }
        // The game manager is dropped and m_State set directly, so SetState's exit and entry work
        // and the music change do not run.
        m_GameSetup.SetGameMgr(null);
        m_State = WS_STATE.WS_IDLE;
    }

    public void ReturnToIdle()
    {
        SetState(WS_STATE.WS_IDLE);
    }

    public void ScoreAvailable(int iScore)
    {
        if (m_State == WS_STATE.WS_HOTSEAT)
        {
            m_Hotseat.SetScore(iScore);
        }
        else if (m_State == WS_STATE.WS_DAILY_TEST)
        {
            m_DailyTest.SetScore(iScore);
        }
        else if (m_State == WS_STATE.WS_BRAIN_WORKOUT)
        {
            m_BrainWorkout.SetScore(iScore);
        }
    }

    public void LeaveProfileSelection()
    {
        SetState(WS_STATE.WS_IDLE);
    }

    public void LeaveHotseat()
    {
        m_Hotseat.EndScene();
        GameWindowPopOut();
        SetState(WS_STATE.WS_DISPLAY_CAT);
    }

    public void LeaveWSTutorial()
    {
        LeaveWSTutorial(true);
    }

    public void LeaveWSTutorial(bool bTranslate)
    {
        m_bWSTutorial = false;

        if (m_bOpenQuitMenuAfterTutorial)
        {
            int iReminder = 0;
            // The window is marked as out without animating it.
            m_bGameWindowPopedIn = false;
            m_bQuitMenuAfterWSTutorial = true;
            m_ProfileManager.m_ProfileDisplayScript.EnterQuitMenu(m_State, iReminder);
            m_bQuitMenuAfterWSTutorial = false;

            m_bOpenQuitMenuAfterTutorial = false;
            m_CharacterManager.CleanUpBubbles("Prof");
            m_CharacterManager.CleanUpBubbles("Robo");
            m_CharacterManager.CleanUpPersistenBubbles();
            m_EventMgr.RemoveAllEvents();
            SetEmptyAlphaMask();
            m_bWSFirstTime = false;
            m_bWSTutorialRunning = false;
            m_bPrioEvents = true;
            m_State = WS_STATE.WS_IDLE;
            m_TutorialScript.LeaveWSTutorial();
            m_CharacterManager.SetCharactersIdle();
            return;
        }

        m_CharacterManager.CleanUpBubbles("Prof");
        m_CharacterManager.CleanUpBubbles("Robo");
        m_CharacterManager.CleanUpPersistenBubbles();
        m_EventMgr.RemoveAllEvents();

        int iArray = CheckWhiteSpaceBubbles();

        // The rating bubble comes first, then the main-screen event, then the daily-test,
        // challenge and invite bubbles.
        if ((iArray & RATE_BUBBLE) == RATE_BUBBLE)
        {
            m_EventMgr.TriggerEvent("Chars_RateGame");
        }
        m_EventMgr.TriggerEvent("Chars_WhiteSpace");
        if ((iArray & DAILYTEST_BUBBLE) == DAILYTEST_BUBBLE)
        {
            m_EventMgr.TriggerEvent("Chars_DailyTest");
        }
        if ((iArray & ONLINECHALLENGE_BUBBLE) == ONLINECHALLENGE_BUBBLE)
        {
            m_EventMgr.TriggerEvent("Chars_Challenge");
        }
        if ((iArray & INVITE_BUBBLE) == INVITE_BUBBLE)
        {
            m_EventMgr.TriggerEvent("Chars_Invite");
        }

        m_bPrioEvents = true;
        m_fFeedbackTime = 0.0f;
        MovePropsIn();

        m_bWSFirstTime = false;
        m_State = WS_STATE.WS_IDLE;
        m_EventMgr.StopSequence();
        if (bTranslate)
        {
            m_TutorialScript.LeaveWSTutorial();
        }
        m_bOpenQuitMenuAfterTutorial = false;
        m_CharacterManager.SetCharactersIdle();
        m_bWSTutorialRunning = false;
        m_bEventBeforeWS = false;
        BlockQuitMenu(false);
    }

    bool m_bWSTutorialRunning = false;

    public bool WSTutorialRunning() { return m_bWSTutorialRunning; }

    private bool m_bQuitMenuAfterWSTutorial = false;
    public bool IsQuitMenuAfterWSTutorial() { return m_bQuitMenuAfterWSTutorial; }

    private bool m_bOpenQuitMenuAfterTutorial = false;
    private int m_iSecondMenuState = -1;
    private int m_iOldCat = -1;
    /// <summary>
    /// Once-per-session guards for the data and awareness question intros; RestartBrainGame clears
    /// them.
    /// </summary>
    private bool m_bPDQAsked = false;
    private bool m_bPAQAsked = false;
    /// <summary>
    /// Set by BlockPropsIn; keeps MovePropsIn from acting until SetToNewProfileSelection clears it.
    /// </summary>
    private bool m_bRestartGame = false;
    /// <summary>
    /// Set when a question or warning event is due before the main screen; while true, idle entry
    /// skips the main-screen bubble events.
    /// </summary>
    private bool m_bEventBeforeWS = false;
    /// <summary>
    /// Set whenever the main-screen bubble events have been triggered; cleared when idle is left
    /// and by EnterWSTutorial.
    /// </summary>
    public bool m_bPrioEvents = false;

    public void ScreenDotsOff()
    {
        m_ScreenDots2.renderer.enabled = false;
        m_ScreenDots3.renderer.enabled = false;
        m_ScreenDot = -1;
        m_ScreenDotDisplay = 0;
    }

    public void ShowScreenDots2(int v)
    {
        Debug.Log("ShowScreenDots2");
        m_ScreenDots3.renderer.enabled = false;
        m_ScreenDots2.renderer.enabled = true;
        m_ScreenDots2.renderer.material.mainTexture = m_ScreenDot2Textures[v];
        m_ScreenDot = v;
        m_ScreenDotDisplay = 2;
    }

    public void ShowScreenDots3(int v)
    {
        m_ScreenDots2.renderer.enabled = false;
        m_ScreenDots3.renderer.enabled = true;
        m_ScreenDots3.renderer.material.mainTexture = m_ScreenDot3Textures[v];
        m_ScreenDot = v;
        m_ScreenDotDisplay = 3;
    }

    public void SwishRight()
    {
        if (m_ScreenDot == -1)
            return;

        if (!m_bSwishEnabled)
            return;

        bool bAnimRunning = m_CameraGameWindow.IsAnimating() || m_CameraZoom.IsAnimating() || m_CameraFromLeft.IsAnimating() || m_CameraFromRight.IsAnimating() || m_CameraToLeft.IsAnimating() || m_CameraToRight.IsAnimating();
        if (bAnimRunning)
            return;

        if (IsScreenState() || m_bWSTutorial)
        {
            if (m_CamPos == 1)
            {
                m_CameraToLeft.StartAnimation();
                m_CamPos = 0;
            }
            else if (m_CamPos == 2)
            {
                m_CameraFromRight.StartAnimation();
                m_CamPos = 1;
            }
        }
        else if (IsGameState() || m_State == WS_STATE.WS_PROFILE_SELECT || m_State == WS_STATE.WS_FEEDBACK)
        {
            if (m_CamPos == 1)
            {
                m_CameraToLeft.StartAnimation();
                m_CamPos = 0;
            }
        }
    }

    public void SwishLeft()
    {
        if (m_ScreenDot == -1)
            return;

        if (!m_bSwishEnabled)
            return;

        bool bAnimRunning = m_CameraGameWindow.IsAnimating() || m_CameraZoom.IsAnimating() || m_CameraFromLeft.IsAnimating() || m_CameraFromRight.IsAnimating() || m_CameraToLeft.IsAnimating() || m_CameraToRight.IsAnimating();
        if (bAnimRunning)
            return;

        if (IsScreenState() || m_bWSTutorial)
        {
            if (m_CamPos == 0)
            {
                m_CameraFromLeft.StartAnimation();
                m_CamPos = 1;
            }
            else if (m_CamPos == 1)
            {
                m_CameraToRight.StartAnimation();
                m_CamPos = 2;
            }
        }
        else if (IsGameState() || m_State == WS_STATE.WS_PROFILE_SELECT || m_State == WS_STATE.WS_FEEDBACK)
        {
            if (m_CamPos == 0)
            {
                m_CameraFromLeft.StartAnimation();
                m_CamPos = 1;
            }
        }
    }

    public void CenterSwishCam()
    {
        bool bAnimRunning = m_CameraGameWindow.IsAnimating() || m_CameraZoom.IsAnimating() || m_CameraFromLeft.IsAnimating() || m_CameraFromRight.IsAnimating() || m_CameraToLeft.IsAnimating() || m_CameraToRight.IsAnimating();
        if (bAnimRunning)
            return;

        if (m_CamPos == 0)
        {
            m_CameraFromLeft.StartAnimation();
            m_CamPos = 1;
        }
        else if (m_CamPos == 2)
        {
            m_CameraFromRight.StartAnimation();
            m_CamPos = 1;
        }
    }

    public int GetCamPos() { return m_CamPos; }

    public bool IsGameState()
    {
        if (m_State == WS_STATE.WS_SINGLE_GAME || m_State == WS_STATE.WS_BRAIN_WORKOUT ||
            m_State == WS_STATE.WS_DAILY_TEST || m_State == WS_STATE.WS_HOTSEAT ||
            m_State == WS_STATE.WS_ONLINE_SESSION || m_State == WS_STATE.WS_ONLINE_CHALLENGE)
        {
            return true;
        }

        return false;
    }

    public bool IsDefaultDAState()
    {
        if (m_State == WS_STATE.WS_SINGLE_GAME || m_State == WS_STATE.WS_BRAIN_WORKOUT ||
            m_State == WS_STATE.WS_DAILY_TEST)
        {
            return true;
        }

        return false;
    }

    public bool IsScreenState()
    {
        if (m_State == WS_STATE.WS_DISPLAY_CAT || m_State == WS_STATE.WS_DISPLAY_HIGHSCORE ||
            m_State == WS_STATE.WS_STATISTICS || m_State == WS_STATE.WS_DISPLAY_TROPHY || 
            m_State == WS_STATE.WS_DISPLAY_INVITE || m_State == WS_STATE.WS_DISPLAY_BUDDYLIST)
        {
            return true;
        }
        return false;
    }

    public bool IsSequenceState()
    {
        if (m_State == WS_STATE.WS_TUTORIAL || m_State == WS_STATE.WS_SCI_BG || m_State == WS_STATE.WS_FEEDBACK)
        {
            return true;
        }
        return false;
    }

    public WS_STATE GetState()
    {
        return m_State;
    }

    private void SetState(WS_STATE state)
    {
        Debug.Log("SetState: " + state);
        // Every state change restarts the feedback timer.
        m_fFeedbackTime = 0.0f;
        if (m_State == state)
        {
            if (state != WS_STATE.WS_DISPLAY_CAT && m_State != WS_STATE.WS_DISPLAY_CAT && state != WS_STATE.WS_STATISTICS)
            {
                return;
            }
            else if (m_StatisticsManager.GetStatisticsScript() != null && m_StatisticsManager.GetStatisticsScript().GetState() == PlayerStatistics.StatisticsState.SS_DISPLAY_OVERVIEW)
            {
                return;
            }
            else
            {
                if (m_GameSetup.GetState() == 0)
                    return;
            }
        }

        Debug.Log("SetState2");

        // Common reset for every change: answer buttons on, window shadow shown, both characters'
        // bubbles and the queued thought-bubble events cleared.
        m_MouseScript.SetAnswerButtonsActive(true);
        m_GameWindowShadow.renderer.enabled = true;
        m_CharacterManager.CleanUpBubbles("Prof");
        m_CharacterManager.CleanUpBubbles("Robo");
        m_EventMgr.ClearTBubbleEvents();
        switch (m_State)
        {
            // Leaving profile selection: records today as played when the last recorded play day
            // differs, computes the question events, and, unless a daily test or single game
            // follows, the first-daily intro ran or an event is due, brings in the props with the
            // greeting zoom in portrait or the greeting in landscape.
            case WS_STATE.WS_PROFILE_SELECT:
				BlockQuitMenu(true);
                m_CharacterManager.SetCharactersIdle();

                System.DateTime[] dtG = m_ProfileHandler.GetGamePlayed();
                if (dtG != null && dtG.Length > 0)
                {
                    System.DateTime dtNow = System.DateTime.Now;
                    if (dtG[dtG.Length-1].Day != dtNow.Day ||
                        dtG[dtG.Length-1].Month!=dtNow.Month ||
                        dtG[dtG.Length-1].Year != dtNow.Year)
                    {
                        m_ProfileHandler.GamePlayed();
                    }
                }
                else
                {
                    m_ProfileHandler.GamePlayed();
                }

                m_iPrioEventFlags = FillPriorityEventList();
                // Questions defer the main screen only once the player has seen it; a first visit
                // goes to the tutorial instead.
                if (m_iPrioEventFlags != 0 && m_ProfileHandler.HasEnteredSection(WHITESPACE))
                {
                    m_bEventBeforeWS = true;
                }

				if (state != WS_STATE.WS_DAILY_TEST && state != WS_STATE.WS_SINGLE_GAME && !m_bFirstDailyTest && !m_bEventBeforeWS)
				{
					MovePropsIn();
					if (LandscapeMode())
					{
						m_EventMgr.TriggerEvent("Chars_Enter");
					}
					else
					{
						m_EventMgr.TriggerEvent("Chars_EnterZoom");
					}
				}
                break;
            // Leaving statistics for anything but a tutorial also closes the window; the
            // statistics are hidden either way.
            case WS_STATE.WS_STATISTICS:
                if (state != WS_STATE.WS_TUTORIAL)
                {
                    GameWindowPopOut();
                    m_StatisticsManager.HideStatistics();
                    m_CharacterManager.SetCharactersIdle();
                }
                m_StatisticsManager.HideStatistics();
                break;
            case WS_STATE.WS_DISPLAY_CAT:
                Debug.Log("SetState3");
                if (state != WS_STATE.WS_TUTORIAL && state != WS_STATE.WS_BRAIN_WORKOUT && state != WS_STATE.WS_ONLINE_SESSION && state != WS_STATE.WS_HOTSEAT)
                {
                    GameWindowPopOut();
                }
                m_GameSetup.HideGameSetup();
                break;
            // Leaving idle moves the props out, except toward the empty state, and stops the
            // bubble priority events.
            case WS_STATE.WS_IDLE:
                if (state != WS_STATE.WS_EMPTY)
                {
                    MovePropsOut();
                }
                m_bPrioEvents = false;
                m_fFeedbackTime = 0.0f;
                break;
            // Leaving the empty state, as after RestartBrainGame, resets the awareness items and
            // picks a new toy.
            case WS_STATE.WS_EMPTY:
                TriggerEvent("Set_AwarenessItems");
                ChangeRoboToys();
                break;
            case WS_STATE.WS_SCI_BG:
                m_TutorialScript.LeaveScienceInfo(m_GameSetup.GetCurrentGameMgr());
                m_MouseScript.SetAnswerButtonsActive(true);
                m_CharacterManager.SetCharactersIdle();
                break;
            case WS_STATE.WS_TUTORIAL:
                if (m_bMenuTutorial)
                {
                    m_TutorialScript.LeaveTutorial();
                    m_bMenuTutorial = false;
                }
                else
                {
                    m_TutorialScript.LeaveTutorial(m_GameSetup.GetCurrentGameMgr());
                }
                m_MouseScript.SetAnswerButtonsActive(true);
                m_CharacterManager.SetCharactersIdle();
                break;
            case WS_STATE.WS_DISPLAY_TROPHY:
                m_TrophyRoom.HideScene();
                if (m_bTrophyRoomLoaded)
                {
                    Debug.Log("Start Unload Trophy room");
                    m_TrophyRoom.UnloadTrophyRoom();
                    m_bTrophyRoomLoaded = false;
                }
                break;
            case WS_STATE.WS_DISPLAY_INVITE:
                m_InviteMenu.HideScene();
                if (m_bInviteMenuLoaded)
                {
                    Debug.Log("Start Unload Trophy room");
                    m_InviteMenu.UnloadInviteMenu();
                    m_bInviteMenuLoaded = false;
                }
                break;
            case WS_STATE.WS_FEEDBACK:
                m_CharacterManager.SetCharactersIdle();
                break;
            case WS_STATE.WS_DAILY_TEST:
                break;
            // Hot seat ends unless a science info or tutorial interrupts it.
            case WS_STATE.WS_HOTSEAT:
                if (state != WS_STATE.WS_SCI_BG && state != WS_STATE.WS_TUTORIAL)
                {
                    m_Hotseat.EndScene();
                }
                break;
        }

        switch (state)
        {
			case WS_STATE.WS_PROFILE_SELECT:
				m_CharacterManager.SetCharactersOccupied();
				m_GameWindowShadow.renderer.enabled = false;
                m_ProfileManager.InitScene();
                Input.ResetInputAxes();
				m_MouseScript.SetMouseEnabled(true);
                break;
            case WS_STATE.WS_STATISTICS:
                // From idle the window pops in with the camera move; from another screen it pops
                // out first and the SHOWSTATISTICS callback shows it; from a tutorial it shows at
                // once.
                if (m_State == WS_STATE.WS_IDLE)
                {
                    ShowStatistics();
                    GameWindowPopIn();
                    m_EventMgr.TriggerEvent("Chars_IdleGameWindow");
                    m_CameraGameWindow.StartAnimation();
                }
                else if (m_State != WS_STATE.WS_TUTORIAL)
                {
                    GameWindowPopOut(this, SHOWSTATISTICS, string.Empty);
                }
                else
                {
                    ShowStatistics();
                }
                break;
            case WS_STATE.WS_DISPLAY_CAT:
                m_MouseScript.SetMouseEnabled(true);
                if (m_State == WS_STATE.WS_IDLE)
                {
                    GameWindowPopIn();
                    ShowGamesList();
                    m_EventMgr.TriggerEvent("Chars_IdleGameWindow");
                    m_CameraGameWindow.StartAnimation();
                }
                else if (m_State != WS_STATE.WS_TUTORIAL)
                {
                    GameWindowPopOut(this, SHOWGAMESLIST, string.Empty);
                }
                else
                {
                    ShowGamesList();
                }

                break;
            case WS_STATE.WS_SINGLE_GAME:
                Debug.Log("SetState4");
                // IsSequenceState tests the old state here: coming from a sequence other than a
                // tutorial before the game, only the casual or regular game event is triggered;
                // otherwise the window pops out into ShowGame.
                if (!IsSequenceState() || m_bTutorialBeforeGame)
                {
                    GameWindowPopOut(this, SHOWGAME, null);
                }
                else
                {
                    if (m_State != WS_STATE.WS_ONLINE_SESSION)
                    {
                        if (m_GameSetup.GetCurrentGameMgr().m_strGameCategory.Equals("cat_casual"))
                        {
                            m_EventMgr.TriggerEvent("Chars_CasualGame");
                        }
                        else
                        {
                            m_EventMgr.TriggerEvent("Chars_Game");
                        }
                    }
                }
                break;
            case WS_STATE.WS_BRAIN_WORKOUT:
                // Brain workout and daily test set m_State themselves and return early, skipping
                // the once-per-frame guard and the music choice below; each plays the training
                // track instead.
                WS_STATE prevState = m_State;
                m_State = WS_STATE.WS_BRAIN_WORKOUT;
                if (prevState != WS_STATE.WS_TUTORIAL && prevState != WS_STATE.WS_SCI_BG)
                {
                    GameWindowPopIn();
                    m_BrainWorkout.StartBrainWorkout();
                }
                else if (!m_bTutorialBeforeGame)
                {
                    m_EventMgr.TriggerEvent("Chars_Game");
                }

                SoundManager.PlayMusic("Bg_mus_02_traininggameback");
                return;
            case WS_STATE.WS_PLAYERDATA_QUESTION:
                m_CharacterManager.SetCharactersOccupied();
                GameWindowPopIn();
                break;
            case WS_STATE.WS_DAILY_TEST:
                if (m_State == WS_STATE.WS_IDLE)
                {
                    m_EventMgr.TriggerEvent("Chars_IdleGameWindow");
                    m_CameraGameWindow.StartAnimation();
                }
                // Taken before m_State changes: from a sequence the test is not restarted and only
                // the game event fires, unless a tutorial came before the game.
                bool bSequence = IsSequenceState();
                m_State = WS_STATE.WS_DAILY_TEST;
                if (!m_bTutorialBeforeGame && !bSequence)
                {
                    m_DailyTest.StartDailyTest();
                }
                else if (!m_bTutorialBeforeGame)
                {
                    m_EventMgr.TriggerEvent("Chars_Game");
                }
                SoundManager.PlayMusic("Bg_mus_02_traininggameback");
                return;
            case WS_STATE.WS_HOTSEAT:
                Debug.Log("Enter Hot Seat3");
                // The hot-seat scene loads on first entry; later entries start a session or, after
                // a sequence, trigger the game event. Outside a sequence the scale-out callback is
                // set to ShowHotSeat.
                if (!m_bHotSeatLoaded)
                {
                    Debug.Log("Enter Hot SeatLoad");
                    m_Hotseat.LoadScene();
                    m_bHotSeatLoaded = true;
                }
                else
                {
                    if (!IsSequenceState())
                    {
                        m_Hotseat.StartSession();
                    }
                    else
                    {
                        m_EventMgr.TriggerEvent("Chars_Game");
                    }
                }

                if (!IsSequenceState())
                {
                    Debug.Log("no sequence state");
                    m_ScaleOutWindow.m_CallbackScript = this;
                    m_ScaleOutWindow.m_strCallbackIdent = SHOWHOTSEAT;
                    m_ScaleOutWindow.m_strCallbackParam = SHOWHOTSEAT;
                }
                break;
            case WS_STATE.WS_IDLE:
                BlockQuitMenu(false);
                m_CharacterManager.SetCharactersIdle();
                // A popped-in window pops out first with ShowIdle as its callback; otherwise
                // ShowIdle runs now.
                if (m_bGameWindowPopedIn)
                {
                    GameWindowPopOut(this, SHOWIDLE, string.Empty);
                    m_GameWindowShadow.renderer.enabled = false;
                }
                else
                {
                    ShowIdle();
                }

                if (!LandscapeMode())
                {
                    if (IsScreenState() || IsGameState())
                    {
                        if (!m_NoIdleZoom)
                        {
                            m_EventMgr.TriggerEvent("Chars_IdleZoom");
                        }
                    }
                }
                int iArray = CheckWhiteSpaceBubbles();

                Debug.Log("show ws start 1");
                // With a question or warning event pending the bubble events wait. The first visit
                // of the session triggers the _First variants; later visits, once the section has
                // been entered, cache the more-apps page and trigger the normal set.
                if (!m_bEventBeforeWS)
                {
                    Debug.Log("show ws start 2");
                    if (m_bWSFirstTime && m_State != WS_STATE.WS_DAILY_TEST)
                    {
                        Debug.Log("show ws start 3a");
                        Debug.Log("show ws start 4a " + iArray);
                        if ((iArray & RATE_BUBBLE) == RATE_BUBBLE)
                        {
                            m_EventMgr.TriggerEvent("Chars_RateGame_First");
                        }
                        m_EventMgr.TriggerEvent("Chars_WhiteSpace_First", m_ProfileManager.m_ProfileDisplayScript);

                        if ((iArray & DAILYTEST_BUBBLE) == DAILYTEST_BUBBLE)
                        {
                            m_EventMgr.TriggerEvent("Chars_DailyTest_First");
                        }
                        if ((iArray & ONLINECHALLENGE_BUBBLE) == ONLINECHALLENGE_BUBBLE)
                        {
                            m_EventMgr.TriggerEvent("Chars_Challenge_First");
                        }
                        if ((iArray & INVITE_BUBBLE) == INVITE_BUBBLE)
                        {
                            m_EventMgr.TriggerEvent("Chars_Invite_First");
                        }
                         
                        m_bWSFirstTime = false;
                        m_bPrioEvents = true;
                    }
                    else
                    {
                        Debug.Log("show ws start 3b");
                        if (m_ProfileHandler.HasEnteredSection(WHITESPACE))
                        {
                            ChartboostSDK.Chartboost.cacheMoreApps(ChartboostSDK.CBLocation.Default);

                            Debug.Log("show ws start 4b " + iArray);
                            if ((iArray & RATE_BUBBLE) == RATE_BUBBLE)
                            {
                                m_EventMgr.TriggerEvent("Chars_RateGame");
                            }
                            m_EventMgr.TriggerEvent("Chars_WhiteSpace");
                            if ((iArray & DAILYTEST_BUBBLE) == DAILYTEST_BUBBLE)
                            {
                                m_EventMgr.TriggerEvent("Chars_DailyTest");
                            }
                            if ((iArray & ONLINECHALLENGE_BUBBLE) == ONLINECHALLENGE_BUBBLE)
                            {
                                m_EventMgr.TriggerEvent("Chars_Challenge");
                            }
                            if ((iArray & INVITE_BUBBLE) == INVITE_BUBBLE)
                            {
                                m_EventMgr.TriggerEvent("Chars_Invite");
                            }
                            m_bPrioEvents = true;
						}
                    }
                }
                break;
            case WS_STATE.WS_SCI_BG:
                m_CharacterManager.SetCharactersOccupied();
                m_RotateTutorialIn.StartAnimation();
                m_MoveTutorialIn.StartAnimation();
                // The last argument is true when hot seat is being left for the science info,
                // since m_State still holds the old state.
                m_TutorialScript.StartScienceInfo(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr(),m_State==WS_STATE.WS_HOTSEAT);
                m_MouseScript.SetAnswerButtonsActive(false);

                break;
            case WS_STATE.WS_TUTORIAL:
                m_CharacterManager.SetCharactersOccupied();
                m_RotateTutorialIn.StartAnimation();
                m_MoveTutorialIn.StartAnimation();
                if (!m_bMenuTutorial)
                {
                    m_TutorialScript.StartTutorial(m_GameSetup.GetCurrentGameIdent(), m_GameSetup.GetCurrentGameMgr(),m_State==WS_STATE.WS_HOTSEAT);
                }
                else
                {
                    m_TutorialScript.StartTutorial(m_strTutorialEvent);
                }

                m_MouseScript.SetAnswerButtonsActive(false);

                break;
            case WS_STATE.WS_FEEDBACK:
                m_CharacterManager.SetCharactersOccupied();
                GameWindowPopIn();
                break;
            case WS_STATE.WS_DISPLAY_TROPHY:
                // The trophy room and invite menu load on first entry and appear through a pop-out
                // whose callback shows them.
                if (!m_bTrophyRoomLoaded)
                {
                    m_TrophyRoom.LoadTrophyRoom();
                    m_bTrophyRoomLoaded = true;
                }
                GameWindowPopOut(this, SHOWTROPHYROOM, string.Empty);
                TriggerEvent("Chars_TrophyRoom");
                break;
            case WS_STATE.WS_DISPLAY_INVITE:
                if (!m_bInviteMenuLoaded)
                {
                    m_InviteMenu.LoadInviteMenu();
                    m_bInviteMenuLoaded = true;
                }
                GameWindowPopOut(this, SHOWINVITEMNU, string.Empty);
                m_EventMgr.TriggerEvent("Chars_IdleGameWindow");
                break;
            default:
                break;
        }

        Debug.Log("preStateChange");
        // Only the first SetState in a frame stores its state; a later call in the same frame
        // still runs both switches.
        if (m_bStateChange)
        {
            return;
        }
        Debug.Log("postStateChange");
        m_State = state;
        m_bStateChange = true;

        // No music change while the app is loading; games use the training track, idle, profile
        // and buddy screens the main theme, and everything else its second variant.
        if (!m_bLoadingApp)
        {
            if (IsGameState())
            {
                SoundManager.PlayMusic("Bg_mus_02_traininggameback");
            }
            else if (m_State == WS_STATE.WS_IDLE || m_State == WS_STATE.WS_PROFILE_SELECT || m_State == WS_STATE.WS_DISPLAY_BUDDYLIST || m_State == WS_STATE.WS_DISPLAY_BUDDYINVITATION)
            {
                SoundManager.PlayMusic("bg_mus_01_maintheme_01");
            }
            else
            {
                SoundManager.PlayMusic("bg_mus_01_maintheme_02");
            }
        }
    }

    public void RestartBrainGame()
    {
        SetState(WS_STATE.WS_EMPTY);
        m_ProfileManager.m_ProfileDisplayScript.RestartGame();
        if (m_bPropsIn)
        {
            MovePropsOut();
        }

        m_bWSFirstTime = true;
        m_bGameWindowPopedIn = false;
        m_bEventBeforeWS = false;
        m_iPrioEventFlags = 0;
        m_iPrioFlags = 0;
        m_bPDQAsked = false;
        m_bPAQAsked = false;
        m_bPrioEvents = false;
        m_bNewOnlineChallengeAvailable = false;

        GameObject objTimer = GameObject.Find("TimerBubble");

        // GetComponentsInChildren includes the TimerBubble object itself and skips inactive
        // children.
        Component[] arr = objTimer.GetComponentsInChildren(typeof(Transform));

        foreach (Transform tr in arr)
        {
            if (tr.renderer != null && !tr.name.Equals("EndPos"))
            {
                tr.renderer.enabled = true;
            }
        }
    }

    public void SetToNewProfileSelection()
    {
        m_State = WS_STATE.WS_PROFILE_SELECT;
        m_bRestartGame = false;
        m_bFirstDailyTest = false;
    }

    public void MovePropsIn()
    {
        if (m_bPropsIn || m_bRestartGame)
            return;

        Debug.Log("props in");
        m_ProfPropsOut.StopAnimation();
        m_RoboPropsOut.StopAnimation();
        m_ProfPropsIn.StartAnimation();
        m_RoboPropsIn.StartAnimation();

        m_bPropsIn = true;
    }

    public void MovePropsOut()
    {
        if (!m_bPropsIn)
            return;

        Debug.Log("props out " + m_bPropsIn);
        m_ProfPropsIn.StopAnimation();
        m_RoboPropsIn.StopAnimation();
        m_ProfPropsOut.StartAnimation();
        m_RoboPropsOut.StartAnimation();

        m_bPropsIn = false;
    }

    public void BlockPropsIn()
    {
        m_bRestartGame = true;
    }

    public void KillGameIfAny()
    {
        if (IsGameState() && m_GameSetup.GetCurrentGameMgr() != null)
        {
            m_GameSetup.GetCurrentGameMgr().KillGame();
        }
    }

    private void CopyHtmlData()
    {
        if (!Directory.Exists(Application.persistentDataPath + "/html"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/html");    
        }
        Debug.Log(Application.persistentDataPath + "/html");
        
        for(int i = 0; i < htmldata.Length; i++)
        {
            TextAsset tA = Resources.Load("HTML/"+htmldata[i]) as TextAsset;
            if(tA != null){
                Stream stA = new MemoryStream(tA.bytes);
                int length = (int)stA.Length;
                string strPath = Application.persistentDataPath + "/html/"+htmldata[i];
                
                // True here means the file must be written: missing, or present with a different
                // length.
                bool fileExists = true;
                if(System.IO.File.Exists(strPath)) {
                    FileStream fsCheck = System.IO.File.Open(strPath, FileMode.Open);
                    if(fsCheck != null)
                    {
                        fileExists = fsCheck.Length != length;
                        fsCheck.Close();    
                    }
                    
                }
                if(fileExists)
                {
                    BinaryReader brBinary = new BinaryReader(stA);
                    byte[] bArray = brBinary.ReadBytes(length);
                    FileStream fs = System.IO.File.Open(strPath, FileMode.Create);
                    fs.BeginWrite(bArray, 0, length, null, null);
                    fs.Close();
                }
            }
        }
    }
    
    public void OpenWebView(string url, MonoBehaviour cb = null, string cbident="")
    {
        m_QuitMenuButton.gameObject.SetActive(false);
        m_WSBackButton.gameObject.SetActive(true);
        string theUrl = url;
        if(!theUrl.ToLower().StartsWith("http://")){
            theUrl = "file://" + Application.persistentDataPath+"/html/"+url;
        }
        
        Debug.Log(theUrl);
        
        int divider = 1;
        if ( DisplayMetricsAndroid.Density > 0 ){
            divider = (int)DisplayMetricsAndroid.Density;
            Debug.Log("Density: " + divider);
        }  
        
        Debug.Log("divider: " + divider);
        if (LandscapeMode())
        {
            float headerSize = 0.079427086f * Screen.height;
            EtceteraAndroid.inlineWebViewShow (theUrl, 0, 0, (int)((float)Screen.width/(float)divider), (int)((float)(Screen.height-(int)headerSize)/(float)divider));
        }
        else
        {
            float headerSize = 0.091796875f * Screen.height;
            Debug.Log("Webview: " + Screen.width + " : " + (Screen.height - (int)headerSize));
            EtceteraAndroid.inlineWebViewShow (theUrl, 0, 0, (int)((float)Screen.width/(float)divider), (int)((float)(Screen.height-(int)headerSize)/(float)divider));
        }
        m_WebViewActive = true;
        m_Callback = cb;
        m_CallbackFunction = cbident;
    }
    
    public void CloseWebView()
    {
        if(!m_WebViewActive){
            return;
        }
        m_QuitMenuButton.gameObject.SetActive(true);
        m_WSBackButton.gameObject.SetActive(false);

        EtceteraAndroid.inlineWebViewClose();
        m_WebViewActive = false;

        if (m_Callback != null)
        {
            m_Callback.SendMessage(m_CallbackFunction);
        }
    }
}
