/*
 * Drives the game-setup menu: a category screen, a per-category game list, a highscore and
 * statistics screen, plus multiplayer hand-offs. Each screen is a plane that is hidden by moving
 * it TRANSLATE_DISTANCE along x and deactivating it, and shown by moving it back and reactivating
 * it. Button presses arrive through ButtonDown, are stored, and are handled one frame later in
 * Update by ProcessButtonDown. That method calls SetState, which first runs the exit step for the
 * current state and then the entry step for the new one. Game-list buttons and highscore lines are
 * built on demand and kept in lists until CleanUp destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameSetupDisplay : LANBEVIAInterface
{
    /// <summary>
    /// Distance along x that each screen plane is moved to park it out of view. Every move by this
    /// amount in one direction must be paired with a move back, or the plane drifts.
    /// </summary>
    private const float TRANSLATE_DISTANCE = 100f;
    /// <summary>
    /// Not read by any code in this class.
    /// </summary>
    private const float GRAPH_DIVIDER = 10000f;

    private const int SCOREHEIGHT_MAX = 10;
    private const int ALLTIME_DOTS = 10;

    // button idents
    private const string MODE_BUTTON = "ModeButton";
    private const string GAME_BUTTON = "GameButton";
    private const string BACK_BUTTON = "BackButton";
    private const string HIGHSCORE_BUTTON = "HighScore";
    private const string PERIOD_BUTTON = "PeriodButton";
    private const string COMPARE_BUTTON = "CompareButton";
    private const string MULTIPLAYER_BUTTON = "MultiplayerButton";
    private const string CASUAL_BUTTON = "CasualButton";
    private const string SUDOKU_BUTTON = "SudokuButton";

    /// <summary>
    /// Not read in this class; game data is read through GameConfigContainer, which Start
    /// initialises.
    /// </summary>
    private const string GAMESLIST = "/Assets/Games/GamesList.xml";

    // categories
    private const string DEVELOPMENT = "brain_development";

    // itunes connect purchase process
    private const string PURCHASE_DONE_BUTTON = "ButtonDonePurchase";
    private const string PURCHASE_DECLINE_BUTTON = "ButtonDeclinePurchase";


    // game xml attributes
    private const string NAME = "name";
    private const string CREATIONDATE = "create_date";

    // string prefabs
    private const string PLAYERNAME = "PlayerName";
    private const string HIGHSCORE = "Highscore";
    private const string SCOREDATE = "ScoreDate";

    // prefab names
    private const string ICON_HIGHSCORE_1 = "Icon_Highscore1";
    private const string ICON_HIGHSCORE_2 = "Icon_Highscore2";
    private const string ICON_HIGHSCORE_3 = "Icon_Highscore3";
    private const string ICON_HIGHSCORE_COMPARE = "Icon_HighscoreCompare";
    private const string TEXT_MESH = "TextMesh";
    private const string BUTTON_SELECT_GAME = "Button_SelectGame";
    private const string BUTTON_HIGHSCORE = "Button_Highscore";
    private const string GAME_ICON = "GameIcon";
    private const string GAME_ICON_BG = "GameIcon_bg";
    private const string BUTTON_SCRIPT = "ButtonScript";
    private const string WS_GAME_SETUP = "WS_GameSetup";
    private const string WS_CONTROL_CENTER = "WS_ControlCenter";
    private const string MASK = "_Mask";

    /// <summary>
    /// Category keys, used both as localization keys and as the names stored in each Category.
    /// Start builds m_Categories in this order, so the index of a key here matches its category
    /// index.
    /// </summary>
    private const string CAT_LOGIC = "cat_logic";
    private const string CAT_MEMORY = "cat_memory";
    private const string CAT_CALC = "cat_calculations";
    private const string CAT_VISION = "cat_vision";
    private const string CAT_DAILY = "cat_daily";
    private const string CAT_CASUAL = "cat_casual";

    // Texts
    private const string WORKOUT = "gs_workout";
    private const string MULTIPLAYER = "gs_multiplayer";
    private const string TRAINING_GAME_TITLE = "gs_training_game_title";
    private const string CATEGORIES_TITLE = "middle_header_categories";
    private const string HIGHSCORE_TITLE = "score_selection_best";
    private const string PURCHASE_TITLE = "in_app_purchase_title";
    private const string PURCHASE_TEXT = "in_app_purchase";
    private const string NO_PURCHASE_TEXT = "no_in_app_purchase";
    private const string NO_ITUNES_TEXT = "no_itunes_connection";

    // Casual text strings
    private const string CASUAL = "cat_casual";
    private const string SUDOKU_IDENT = "01_casual_sudoku";
    private const string BRAINSTORM_IDENT = "02_casual_brainstorm";
    private const string DIFFICULTY = "sudoku_ingame_text_difficulty";
    private const string EASY = "sudoku_ingame_text_easy";
    private const string MEDIUM = "sudoku_ingame_text_medium";
    private const string HARD = "sudoku_ingame_text_hard";

    // Multiplayer text strings
    private const string HOTSEAT = "gs_hotseat";
    private const string ONLINE_SESSION = "gs_online_play";

    // Game Statistics 
    private const string JAP = "JAP";
    private const string MONTH = "Month";
    private const string TITLE = "title";
    private const string LOCKED = "locked";
    /// <summary>
    /// These literal captions are not read in this class; the period captions shown on screen come
    /// from CURRENT_DISPLAYED, RECENT_DISPLAYED and ALLTIME_DISPLAYED.
    /// </summary>
    private const string LAST4WEEKS = "last 4 Weeks";
    private const string LASTWEEK = "last 7 days";
    private const string WEIGHTUNIT = "";

    // singleton
    private static GameSetupDisplay s_Instance;
    
    // TimeGraphStates
    private enum TimeGraphState
    {
        TL_DISPLAY_WEEK,
        TL_DISPLAY_MONTH,
        TL_DISPLAY_ALLTIME
    }

    // script references
    private WS_GameSetup m_GameSetupScript;                           // reference to the gamesetupscript
    private WS_ControlCenter m_ControlScript;                          // reference to the controlscript
    private WS_ProfileHandler m_ProfileHandler;
    private PlayerStatistics m_PlayerStatisticsScript;

    /// <summary>
    /// Index into m_Categories for the category whose games are listed. Highscore display, restart
    /// and returning from the highscore screen all read it.
    /// </summary>
    private int m_iChosenCat;

    // category stuff
    public Category[] m_Categories;

    // Gameslist stuff
    public Transform m_GameSelectionButton;
    /// <summary>
    /// Buttons built by DisplayGameslist in display-row order, so list index k is the button in row
    /// k. CleanUp destroys them all and empties the list.
    /// </summary>
    private List<GameSelectionButton> m_GameSelectionButtonList;
    public Transform m_ButtonAncorUp;
    public Transform m_ButtonAncorDown;
    /// <summary>
    /// Vertical step between game rows, set in Start to one fifth of the gap between the two
    /// anchors.
    /// </summary>
    private float m_fTransflate;                                        // standard distance between spheres
    public Transform m_CategoryIcon;

    public Transform m_GameSelectionPlane;
    public Transform m_CategorySelectionPlane;
    public Transform m_HighscoreScreen;
    public Transform m_GamePurchasePlane;
    public Transform m_MultiplayerSelectionPlane;
    public Transform m_CasualSelectionPlane;
    public Transform m_SudokuSelectionPlane;

    public TextMesh m_CategoryName;

    // highscore stuff
    public LineRenderer m_Graph;
    public Transform m_GraphDot;
    public Transform m_GraphBottomRightAncor;
    public Transform m_GraphTopLeftAncor;
    public Transform[] m_GraphLabelAncors = new Transform[2];
    public TextMesh m_GraphYLabel;
    public TextMesh m_GraphXLabelLeft;
    public TextMesh m_GraphXLabelRight;
    public TextMesh m_GraphPeriod;
    public Texture m_GraphYLabelDotTexture;
    public Texture[] m_GraphTexture = new Texture[2];
    // 0== bg
    // 1== fg
    public Transform m_HSHighscoreLine;
    /// <summary>
    /// The three-line highscore layout reads entries 0 to 2 of this array; the array must therefore
    /// hold at least three anchors.
    /// </summary>
    public Transform[] m_HSHighscoreAncors3;
    public Transform[] m_HSHighscoreAncors4;

    public TextMesh m_HSGameIdent;
    public TextMesh m_HSGameCategory;
    public Transform m_HSGameIcon;
    public Transform m_HSCategoryIcon;
    public ButtonScript m_CompareButtonHighscore;

    public ButtonScript m_MultiplayerOnlineButton;
    
    public Transform m_CategorySelectionWindow;
    public Transform m_GameSelectionWindow;
    public Transform m_HighscoreWindowBG;
    public Transform m_HighscoreWindowFG;

    // textures
    public string m_CategorySelectionTextureName;
    public string m_GameSelectionTextureName;
    public string m_HighscoreBGTextureName;
    public string m_HighscoreFGTextureName;
    public Texture m_AlphaTexMultiplayer;
    public Texture m_AlphaTexGamePurchase;
    public Texture m_GameLockedTexture;
    public Texture m_GameIconBgTexture;
    /// <summary>
    /// Icon arrays passed to each Category in Start. Their sizes are only starting values and can
    /// be replaced by whatever the scene assigns.
    /// </summary>
    public Texture[] m_LogicGamesIcons = new Texture[6];
    public Texture[] m_CalcGamesIcons = new Texture[7];
    public Texture[] m_MemoryGamesIcons = new Texture[6];
    public Texture[] m_VisionGamesIcons = new Texture[6];
    public Texture[] m_DailyGamesIcons = new Texture[6];
    public Texture[] m_CasualGamesIcons = new Texture[2];
    public Texture[] m_CategoryIcons = new Texture[6];

    // highscores
    private List<PlayerHighscoreLine> m_HighscoreLineList = new List<PlayerHighscoreLine>();

    // casual
    public ButtonScript m_CasualButton;
    public ButtonScript m_SudokuButton;
    public ButtonScript m_BrainstormButton;


    // prefab game object variables
    public GameObject m_Root;

    public TextMesh m_BrainworkText;
    public TextMesh m_OnlinePlayText;

    public TextMesh m_CalcText;
    public TextMesh m_VisionText;
    public TextMesh m_LogicText;
    public TextMesh m_MemoryText;


    public TextMesh m_TrainingGameTitle;
    public TextMesh m_CategoriesText;
    public TextMesh m_HighscoreTitle;
    public TextMesh m_PurchaseTitle;
    public TextMesh m_PurchaseText;


    public TextMesh m_MultiplayerHeader;
    public TextMesh m_MultiplayerOnlineSession;
    public TextMesh m_MultiplayerHotseat;

    public TextMesh m_CasualHeaderText;
    public TextMesh m_CasualSudokuText;
    public TextMesh m_CasualBrainstormText;

    public TextMesh m_SudokuHeaderText;
    public TextMesh m_SudokuEasyText;
    public TextMesh m_SudokuMediumText;
    public TextMesh m_SudokuHardText;

    public ButtonScript m_MultiplayerButton;
    public ButtonScript m_TrainingButton;

    // multiplayer greyout
    public Transform m_MultiplayerReflection;
    public Transform m_TrainingReflection;
    public Texture m_MultiplayerGrey;
    public Texture m_TrainingGrey;

    // misc
    private GameSetupState m_eState = GameSetupState.IDLE;
    /// <summary>
    /// Not written by any code in this class.
    /// </summary>
    private GameSetupState m_ePreviousState;
    /// <summary>
    /// While this is nonzero, SetState and Exit return at once, so the screen cannot change state.
    /// No code in this class assigns it.
    /// </summary>
    private int m_StoreKitState;

    public Camera m_RenderCam;

    /// <summary>
    /// Statistics graphs for the highscore screen. GetHighscoreData fills only slot 0. The Show*,
    /// CleanUp and Destroy helpers skip any null slot.
    /// </summary>
    private StatisticsGraph[] m_Graphs = new StatisticsGraph[2];

    /// <summary>
    /// Captions for the three graph periods. They are fetched once, when the object is constructed,
    /// so a later change of language does not update them.
    /// </summary>
    private string CURRENT_DISPLAYED = HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_current", string.Empty);
    private string RECENT_DISPLAYED = HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_recent", string.Empty);
    private string ALLTIME_DISPLAYED = HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_alltime", string.Empty);

    /// <summary>
    /// Index of the game last launched within m_iChosenCat. RestartGame uses it to start the same
    /// game again.
    /// </summary>
    private int m_iLastInput;


    // Transaction stuff:
    private static int transactionsBefore;

    /// <summary>
    /// Pending-press buffer written by ButtonDown and consumed by ProcessButtonDown. Only the last
    /// press before the next Update is handled.
    /// </summary>
    private bool bd_process = false;
    private string bd_strIdent;
    private string bd_strCallback;

    private static Dictionary<string, int> aa;


    /// <summary>
    /// Setup order matters. Controller lookups come first, then categories, then the row step, then
    /// parking the planes. SetGameCamera comes last, so the mouse script is pointed at this
    /// screen's camera only after everything it may click exists.
    /// </summary>
    void Start()
    {
        // Every GameSetupDisplay that starts overwrites this, so Instance() returns the most
        // recently started one.
        s_Instance = this;

        // In the "jap" localization, calculation-category slot 2 shows the icon stored in slot 6
        // instead. This is done before the Category objects below receive the array.
        if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
        {   m_CalcGamesIcons[2] = m_CalcGamesIcons[6]; }

        // Must run before any GameConfigContainer.GetAttibute lookup, such as the listnumber
        // lookup in ProcessButtonDown.
        GameConfigContainer.Init();

        m_GameSetupScript = (WS_GameSetup)GameObject.Find(WS_GAME_SETUP).GetComponent(WS_GAME_SETUP);
        m_ControlScript = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent(WS_CONTROL_CENTER);
        m_ProfileHandler = m_ControlScript.m_ProfileHandler;

        if (!GetInput())
        { SetInput(true); }

        // Each Category gets its name key, its game icons and one category icon. Index 0..5 is the
        // category index used by the mode-button callbacks minus 2.
        m_Categories = new Category[6];
        m_Categories[0] = new Category(CAT_LOGIC, m_LogicGamesIcons, m_CategoryIcons[0]);
        m_Categories[1] = new Category(CAT_MEMORY, m_MemoryGamesIcons, m_CategoryIcons[1]);
        m_Categories[2] = new Category(CAT_CALC, m_CalcGamesIcons, m_CategoryIcons[2]);
        m_Categories[3] = new Category(CAT_VISION, m_VisionGamesIcons, m_CategoryIcons[3]);
        m_Categories[4] = new Category(CAT_DAILY, m_DailyGamesIcons, m_CategoryIcons[4]);
        m_Categories[5] = new Category(CAT_CASUAL, m_CasualGamesIcons, m_CategoryIcons[5]);

        // Example: anchor Up at y = 0 and Down at y = -50 give a step of -10, so row i is placed
        // 10*i units below the top anchor. The step is negative whenever Down lies lower than Up.
        m_fTransflate = (m_ButtonAncorDown.position.y - m_ButtonAncorUp.position.y) / 5f;    // divide the space between spheres by 5
        m_GameSelectionButtonList = new List<GameSelectionButton>();

        // Park both selection planes off to the side. The first entry into CATEGORY_SELECTION from
        // IDLE moves the category plane back by the same distance.
        m_GameSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);
        m_CategorySelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);

        SetText();

        HelperFunctions.ActivateRecursively(m_GameSelectionPlane, false);
        HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, false);
        HelperFunctions.ActivateRecursively(m_HighscoreScreen, false);

        // gamesetupstart:
        SetGameCamera();
    }

    /// <summary>
    /// Fills the static labels from the localization table. Missing keys fall back to string.Empty,
    /// as passed here.
    /// </summary>
    private void SetText()
    {
        m_BrainworkText.text = HelperFunctions.GetLocalization().GetLocalized(WORKOUT, string.Empty);
        m_OnlinePlayText.text = HelperFunctions.GetLocalization().GetLocalized(MULTIPLAYER, string.Empty);

        m_CalcText.text = HelperFunctions.GetLocalization().GetLocalized(CAT_CALC, string.Empty);
        m_VisionText.text = HelperFunctions.GetLocalization().GetLocalized(CAT_VISION, string.Empty);
        m_LogicText.text = HelperFunctions.GetLocalization().GetLocalized(CAT_LOGIC, string.Empty);
        m_MemoryText.text = HelperFunctions.GetLocalization().GetLocalized(CAT_MEMORY, string.Empty);

        m_TrainingGameTitle.text = HelperFunctions.GetLocalization().GetLocalized(TRAINING_GAME_TITLE, string.Empty);
        m_CategoriesText.text = HelperFunctions.GetLocalization().GetLocalized(CATEGORIES_TITLE, string.Empty);
        m_HighscoreTitle.text = HelperFunctions.GetLocalization().GetLocalized(HIGHSCORE_TITLE, string.Empty);
    }

    void Update()
    {

        // Pressed buttons are handled here, once per frame, rather than inside the ButtonDown
        // callback. Any state change therefore happens outside the input handler's call.
        ProcessButtonDown();
    }

    public override void ButtonRelease(string strIdent, string strCallback)
    { 
    }

    public GameSetupState GetState()
    {
        return m_eState;
    }

    /// <summary>
    /// Saves the state as an int together with the chosen category, so that SetGameSetupState can
    /// later restore both.
    /// </summary>
    public void GetSecondState(ref int iState, ref int iOldCat)
    {
        iState = (int)m_eState;
        iOldCat = m_iChosenCat;
    }

    public bool GetGamesPurchased()
    {
        // Reports every game as purchased, whatever the profile holds.
        return true;
    }

    /// <summary>
    /// Entry point for the menu: records the section visit, switches to the category screen and
    /// applies its window and alpha textures. SetState already loads the same texture when it
    /// enters from IDLE, so the load below repeats it.
    /// </summary>
    public void StartGameSetupDisplay()
    {
        m_ProfileHandler.SectionEntered("GAMESLIST");

        SetState(GameSetupState.CATEGORY_SELECTION);

        Texture tex = HelperFunctions.LoadTextureFromResource(m_CategorySelectionTextureName);
        m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = tex;
        SetNewAlphaTex(tex);
    }

    /// <summary>
    /// Points the shared mouse script at this screen's camera and offsets its x input by 500 before
    /// enabling it.
    /// </summary>
    public void SetGameCamera()
    {
        m_ControlScript.m_MouseScript.m_CamOrthogonal = m_RenderCam;
        m_ControlScript.m_MouseScript.m_RenderTextureCam = m_RenderCam;

        
        m_ControlScript.m_MouseScript.SetXOffset(500.0f);

        m_ControlScript.m_MouseScript.enabled = true;
        m_RenderCam.enabled = true;
    }

    public void HideGameSetupDisplay()
    {
        SetState(GameSetupState.IDLE);
    }
    
    /// <summary>
    /// Completes the switch from the category screen to the game list. The game plane comes into
    /// view and the category plane is parked further out. Activation is switched only after the
    /// textures and the controller's finalize call.
    /// </summary>
    private void HideCatShowGames()
    {
        m_GameSelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);
        m_CategorySelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);

        m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = null;
        Texture tex = HelperFunctions.LoadTextureFromResource(m_GameSelectionTextureName);
        m_GameSelectionWindow.gameObject.renderer.material.mainTexture = tex;
        SetNewAlphaTex(tex);

        m_ControlScript.GameWindowRotateFinalize();

        HelperFunctions.ActivateRecursively(m_GameSelectionPlane, true);
        HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, false);
    }

    /// <summary>
    /// Reverse of HideCatShowGames. The game buttons are destroyed first, because they are parented
    /// to the plane that is about to be parked.
    /// </summary>
    private void HideGamesShowCat()
    {
        CleanUp();

        m_CategorySelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);
        m_GameSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);

        m_GameSelectionWindow.gameObject.renderer.material.mainTexture = null;
        Texture tex = HelperFunctions.LoadTextureFromResource(m_CategorySelectionTextureName);
        m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = tex;
        SetNewAlphaTex(tex);
        
        m_ControlScript.GameWindowRotateBackFinalize();

        HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, true);
        HelperFunctions.ActivateRecursively(m_GameSelectionPlane, false);
    }
    private void HideGamesShowPurchase()
    {

    }
    private void HidePurchaseShowGames()
    {

    }
    /// <summary>
    /// Parks the game-selection plane and deactivates it.
    /// </summary>
    private void HideGameShowGame()
    {
        m_GameSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);

        HelperFunctions.ActivateRecursively(m_GameSelectionPlane, false);
    }

    /// <summary>
    /// Completes the switch to the multiplayer screen, using its fixed alpha texture rather than
    /// loading one from resources.
    /// </summary>
    private void HideCatShowMultiplayer()
    {
        m_CategorySelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);
        m_MultiplayerSelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);

        SetNewAlphaTex(m_AlphaTexMultiplayer);

        m_ControlScript.GameWindowRotateFinalize();

        HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, false);
        HelperFunctions.ActivateRecursively(m_MultiplayerSelectionPlane, true);       
    }

    private void HideMultiplayerShowCat()
    {
        m_CategorySelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);
        m_MultiplayerSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);

        Texture tex = HelperFunctions.LoadTextureFromResource(m_CategorySelectionTextureName);
        m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = tex;
        SetNewAlphaTex(tex);

        m_ControlScript.GameWindowRotateBackFinalize();

        HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, true);
        HelperFunctions.ActivateRecursively(m_MultiplayerSelectionPlane, false);
    }

    private void HideCatShowCasual()
    {
    }

    private void HideCasualShowSudoku()
    {
    }

    private void HideSudokuShowCasual()
    {
    }

    private void HideCasualShowCat()
    {
    }

    private void HideCasualShowGames()
    {
    }

    private void HideGamesShowCasual()
    {
    }

    /// <summary>
    /// Restores a state saved by GetSecondState. SetState runs first, while m_iChosenCat still
    /// holds its old value. The list is then rebuilt for iOldCat, which must be a valid index
    /// (0..5).
    /// </summary>
    public void SetGameSetupState(int iState, int iOldCat)
    {
        SetState((GameSetupState)iState);
        m_iChosenCat = iOldCat;
        DisplayGameslist(m_Categories[iOldCat]);
    }

    /*
     * state machine
     */
    private void SetState(GameSetupState eNewState)
    {
        
        // Every transition is blocked while m_StoreKitState is nonzero or when the target equals
        // the current state.
        if (m_StoreKitState != 0)
        { return; }

        if (m_eState == eNewState)
        { return; }

        // Unused assets are released on every transition, because each screen loads its window
        // textures afresh.
        Resources.UnloadUnusedAssets();
        // Character speech bubbles and bubble events are cleared whenever a visible state is left.
        // Leaving IDLE clears nothing.
        if (m_eState != GameSetupState.IDLE)
        {
            m_ControlScript.m_CharacterManager.CleanUpBubbles("Prof"); 
            m_ControlScript.m_CharacterManager.CleanUpBubbles("Robo");
            m_ControlScript.m_EventMgr.ClearTBubbleEvents();
        }       

        // Exit step. Only the four states listed here are handled. Leaving any other state
        // (MULTIPLAYER, CASUAL, GAME_PURCHASE) falls to default, which logs and returns before the
        // entry step, so m_eState does not change.
        switch (m_eState)     // machine leaving current state
        {
            case GameSetupState.CATEGORY_SELECTION:
                {

                    // Destroys any game buttons and highscore lines still present before the
                    // category screen is left.
                    CleanUp();
                    break;
                }
            case GameSetupState.GAME_SELECTION:
                {
                    break;
                }

            case GameSetupState.HIGHSCORE_DISPLAY:
                {
                    SoundManager.Play("bg_sfx_05_ui_openstats");
                    // Parks the highscore screen and releases both of its window textures.
                    m_HighscoreScreen.Translate(TRANSLATE_DISTANCE, 0, 0);

                    HelperFunctions.ActivateRecursively(m_HighscoreScreen, false);

                    m_HighscoreWindowBG.gameObject.renderer.material.mainTexture = null;
                    m_HighscoreWindowFG.gameObject.renderer.material.mainTexture = null;

                    // Order matters here. Buttons and lines are destroyed first, then graph
                    // contents, then the graph objects themselves. The game list is then rebuilt
                    // straight away, so that GAME_SELECTION, the usual next state, has buttons to
                    // show.
                    CleanUp();
                    CleanUpGraphs();
                    DestroyDevelopmentGraphs();

                    m_GraphPeriod.text = CURRENT_DISPLAYED; 
                    DisplayGameslist(m_Categories[m_iChosenCat]);

                    break;
                }

            case GameSetupState.IDLE:
                {
                    break;
                }
            default:
                {
                    Debug.Log("SetState error: m_eState");
                    return;
                }
        }
            // Entry step. m_eState still holds the old state here, and the branches use it to
            // choose between an animated rotation and an immediate swap.
            switch (eNewState)     // machine entering new state
            {
                case GameSetupState.CATEGORY_SELECTION:
                    {
                        // When a rotation is used, this object and the name of the Hide...Show...
                        // method are passed to the controller, together with an empty extra
                        // argument. The plane moves are then left to that named method.
                        if (m_eState == GameSetupState.MULTIPLAYER)
                        {
                            m_ControlScript.GameWindowRotateBack(this, "HideMultiplayerShowCat", string.Empty);
                        }
                        else if (m_eState == GameSetupState.GAME_SELECTION)
                        {
                            m_ControlScript.GameWindowRotateBack(this, "HideGamesShowCat", string.Empty);
                        }
                        else if (m_eState == GameSetupState.CASUAL)
                        {
                            m_ControlScript.GameWindowRotateBack(this, "HideCasualShowCat", string.Empty);
                        }
                        else
                        {
                            m_CategorySelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);

                            HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, true);

                            Texture tex = HelperFunctions.LoadTextureFromResource(m_CategorySelectionTextureName);
                            m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = tex;
                            SetNewAlphaTex(tex);
                        }

                        // Fires the character event for this screen on every entry, whichever
                        // branch ran above.
                        m_ControlScript.TriggerEvent("Chars_GamesList_Categories");
                        break;
                    }
                case GameSetupState.GAME_SELECTION:
                    {
                        if (m_eState == GameSetupState.CATEGORY_SELECTION)
                        {
                            m_ControlScript.GameWindowRotate(this, "HideCatShowGames", string.Empty);
                        }
                        else if (m_eState == GameSetupState.CASUAL)
                        {
                            m_ControlScript.GameWindowRotateBack(this, "HideCasualShowGames", string.Empty);
                        }
                        else if (m_eState == GameSetupState.GAME_PURCHASE)
                        {
                            m_ControlScript.GameWindowRotateBack(this, "HidePurchaseShowGames", string.Empty);
                        }
                        else
                        {
                            if (m_eState == GameSetupState.IDLE)
                            {
                                m_GameSelectionPlane.Translate(-TRANSLATE_DISTANCE, 0, 0);
                            }

                            HelperFunctions.ActivateRecursively(m_GameSelectionPlane, true); 

                            Texture tex = HelperFunctions.LoadTextureFromResource(m_GameSelectionTextureName);
                            m_GameSelectionWindow.gameObject.renderer.material.mainTexture = tex;
                            SetNewAlphaTex(tex);
                        }

                        m_ControlScript.TriggerEvent("Chars_GamesList_Games"); // spin
                        break;
                    }
                case GameSetupState.HIGHSCORE_DISPLAY:
                    {
                        SoundManager.Play("bg_sfx_06_ui_opengameslist");

                        // The game list is hidden by deactivation only, without moving it, which
                        // the GAME_SELECTION entry path above relies on. The background texture
                        // also becomes the alpha mask; the foreground texture does not.
                        m_GameSelectionWindow.gameObject.renderer.material.mainTexture = null;
                        Texture tex = HelperFunctions.LoadTextureFromResource(m_HighscoreBGTextureName);
                        m_HighscoreWindowBG.gameObject.renderer.material.mainTexture = tex;
                        SetNewAlphaTex(tex);

                        tex = HelperFunctions.LoadTextureFromResource(m_HighscoreFGTextureName);
                        m_HighscoreWindowFG.gameObject.renderer.material.mainTexture = tex;

                        HelperFunctions.ActivateRecursively(m_GameSelectionPlane, false);

                        m_HighscoreScreen.Translate(-TRANSLATE_DISTANCE, 0, 0);
                        HelperFunctions.ActivateRecursively(m_HighscoreScreen, true);

                        m_ControlScript.TriggerEvent("Chars_Highscore");
                        break;
                    }
                // Entering IDLE parks whichever selection plane was showing. From
                // HIGHSCORE_DISPLAY the exit step has already moved the highscore screen away, so
                // only the game plane is handled here.
                case GameSetupState.IDLE:
                    {
                        if (m_eState == GameSetupState.CATEGORY_SELECTION)
                        {
                            m_CategorySelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);
                            HelperFunctions.ActivateRecursively(m_CategorySelectionPlane, false);
                            m_CategorySelectionWindow.gameObject.renderer.material.mainTexture = null;

                        }
                        else if (m_eState == GameSetupState.GAME_SELECTION || m_eState == GameSetupState.HIGHSCORE_DISPLAY)
                        {
                            m_GameSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);
                            HelperFunctions.ActivateRecursively(m_GameSelectionPlane, false);
                            m_GameSelectionWindow.gameObject.renderer.material.mainTexture = null;
                        }
                        else if (m_eState == GameSetupState.MULTIPLAYER)
                        {
                            m_MultiplayerSelectionPlane.Translate(TRANSLATE_DISTANCE, 0, 0);
                            HelperFunctions.ActivateRecursively(m_MultiplayerSelectionPlane, false);
                        }   
                        break;
                    }
                default:
                    {
                        Debug.Log("SetState error: eNewState");
                        return;
                    }
            }
            // The new state is stored only after both steps finish. Either default branch returns
            // early and leaves the old state in place.
            m_eState = eNewState;
    }

    public override void CanceledCompare()
    {
    }

    /// <summary>
    /// Stores the press for ProcessButtonDown. A second press before the next Update overwrites the
    /// first.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallback)
    {
        bd_strIdent = strIdent;
        bd_strCallback = strCallback;

        bd_process = true;
    }

    /// <summary>
    /// Dispatches the stored press by button ident and by current state. Callbacks are numeric
    /// strings, and Convert.ToInt32 throws on anything that is not a number.
    /// </summary>
    private void ProcessButtonDown()
    {
        if (!bd_process)
            return;

        bd_process = false;

        switch (bd_strIdent)
        {
            case MODE_BUTTON:
            case GAME_BUTTON: // for both mode (training and multiplayer) and games
                {
                    var iChoice = Convert.ToInt32(bd_strCallback);

                    switch (m_eState)
                    {
                        case GameSetupState.CATEGORY_SELECTION:
                            {
                                // In the category screen, callback 0 enters the workout, 1 enters
                                // hot seat, and any value from 2 up selects category value - 2.
                                // For example, "4" opens m_Categories[2], the calculations
                                // category.
                                if (iChoice == 0)
                                {
                                    m_ControlScript.EnterBrainWorkout();
                                }
                                else if (iChoice == 1)
                                {
                                    Debug.Log("Enter Hot Seat1");
                                    m_ControlScript.EnterHotSeat();
                                }
                                else if (iChoice > 1)
                                {
                                    // The state changes before m_iChosenCat is set. The buttons
                                    // are built right after, while the exit step for
                                    // CATEGORY_SELECTION has already cleared the old ones.
                                    SetState(GameSetupState.GAME_SELECTION);
                                    m_iChosenCat = iChoice - 2;
                                    DisplayGameslist(m_Categories[m_iChosenCat]);
                                    m_CategoryName.text = HelperFunctions.GetLocalization().GetLocalized(m_Categories[m_iChosenCat].m_strCategoryName);
                                }
                                break;
                            }
                        case GameSetupState.GAME_SELECTION:
                            {
                                // The game's "listnumber" from the config is a 1-based display
                                // row. For example, listnumber 3 selects
                                // m_GameSelectionButtonList[2], the button in the third row. A
                                // game whose row has no button throws here.
                                int position = Convert.ToInt32(GameConfigContainer.GetAttibute(m_Categories[m_iChosenCat].m_strCategoryName, m_Categories[m_iChosenCat].GetGameIdent(iChoice), "listnumber"));
                                Debug.Log("position: " + position);
                                // if game of that specific button is not locked:
                                if (!m_GameSelectionButtonList[position - 1].m_GameSelectionButtonScript.m_bLocked)
                                {
                                    // Remembered so that RestartGame can launch the same game
                                    // again without a new press.
                                    m_iLastInput = iChoice;
                                    int iDiff = m_ProfileHandler.GetDifficultyArea(m_Categories[m_iChosenCat].GetGameIdent(iChoice));
                                    int iQuant = m_Categories[m_iChosenCat].GetGameQuantity(m_Categories[m_iChosenCat].GetGameIdent(iChoice));

                                    // Settings must be stored before LoadGame. The display then
                                    // goes to IDLE, which parks the game plane.
                                    m_GameSetupScript.StoreGameSettings(m_Categories[m_iChosenCat].m_strCategoryName, m_Categories[m_iChosenCat].GetGameIdent(iChoice), iDiff, iQuant, m_Categories[m_iChosenCat].GetGameIcon(iChoice), m_Categories[m_iChosenCat].GetCategoryIcon());
                                    m_GameSetupScript.LoadGame(m_Categories[m_iChosenCat].GetGameIdent(iChoice));

                                    HideGameSetupDisplay();
                                }
                                break;
                            }

                    }
                    break;
                }
            case HIGHSCORE_BUTTON:
                {
                    // The state changes first: the exit step for GAME_SELECTION keeps the buttons,
                    // and the entry step for HIGHSCORE_DISPLAY hides them. The callback is the
                    // game's index within the chosen category, as set by DisplayGameslist.
                    SetState(GameSetupState.HIGHSCORE_DISPLAY);
                    m_ProfileHandler.SectionEntered("HIGHSCORES");
                    int iGameChosen = Convert.ToInt32(bd_strCallback);
                    m_HSGameIdent.text = HelperFunctions.GetLocalization().GetLocalized(TITLE, m_Categories[m_iChosenCat].GetGameIdent(iGameChosen));
                    m_HSGameCategory.text = HelperFunctions.GetLocalization().GetLocalized(m_Categories[m_iChosenCat].m_strCategoryName);
                    m_HSGameIcon.gameObject.renderer.material.mainTexture = m_Categories[m_iChosenCat].GetGameIcon(iGameChosen);
                    m_HSCategoryIcon.gameObject.renderer.material.mainTexture = m_Categories[m_iChosenCat].GetCategoryIcon();

                    GetHighscoreData(m_Categories[m_iChosenCat].GetGameIdent(iGameChosen));
                    break;
                }

            // Back steps one level: games to categories, and highscore or purchase to games. In
            // the category screen it does nothing. In any other state it only logs.
            case BACK_BUTTON:
                {
                    switch (m_eState)
                    {
                        case GameSetupState.CATEGORY_SELECTION:
                            {
                                break;
                            }
                        case GameSetupState.GAME_SELECTION:
                            {
                                SetState(GameSetupState.CATEGORY_SELECTION);
                                break;
                            }
                        case GameSetupState.HIGHSCORE_DISPLAY:
                            {
                                SetState(GameSetupState.GAME_SELECTION);
                                break;
                            }
                        case GameSetupState.GAME_PURCHASE:
                            {  
                                SetState(GameSetupState.GAME_SELECTION);                              
                                break;
                            }
                        default:
                            {
                                Debug.Log("button release: m_eState error!");
                                return;
                            }
                    }
                    break;
                }
            // Period callback 0 shows the current, 1 the recent and 2 the all-time graph. The old
            // graph contents are cleared before any of them is drawn.
            case PERIOD_BUTTON:
                {
                    int iPeriod = Convert.ToInt32(bd_strCallback);
                    
                    CleanUpGraphs();
                    switch (iPeriod)
                    {
                        case 0:
                            {
                                Debug.Log("Week");
                                m_GraphPeriod.text = CURRENT_DISPLAYED;
                                ShowCurrentGraphs();
                                break;
                            }
                        case 1:
                            {
                                Debug.Log(MONTH);
                                m_GraphPeriod.text = RECENT_DISPLAYED;
                                ShowRecentGraphs();
                                break;
                            }
                        case 2:
                            {
                                Debug.Log("Alltime");
                                m_GraphPeriod.text = ALLTIME_DISPLAYED;
                                ShowAlltimeGraphs();
                                break;
                            }
                        default:
                            {
                                Debug.Log("ButtonRelease error: iChoice");
                                return;
                            }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// creates a bunch of local objects to display only for current session 
    /// and then gets destroyed again when leave gamelist display
    /// </summary>
    /// <param name="cat"></param>
    private void DisplayGameslist(Category cat)
    {
        // Row i (0-based) is filled by the game j whose m_iGameOrderList entry equals i + 1. For
        // example, an order list {2, 1, 3} puts game 1 in row 0, game 0 in row 1 and game 2 in row
        // 2. A row whose number appears in no entry gets no button.
        for (int i = 0; i < cat.GetGameCnt(); i++)
        {
            for (int j = 0; j < cat.GetGameCnt(); j++)
            {
                if (i + 1 == cat.m_iGameOrderList[j])
                {                 
                    // Each button starts at the top anchor and is then moved down by i steps. It
                    // is parented to the game plane so that it moves and deactivates along with
                    // it.
                    Transform GameSelectionButtonRoot = (Transform)GameObject.Instantiate(m_GameSelectionButton, m_ButtonAncorUp.position, m_GameSelectionButton.rotation);
                    GameSelectionButton tmpButton = new GameSelectionButton(GameSelectionButtonRoot);
                    m_GameSelectionButtonList.Add(tmpButton);


                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_Root.Translate(0, m_fTransflate * i, 0);
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_Root.parent = m_GameSelectionPlane;
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameSelectionButtonScript.SetButtonText(HelperFunctions.GetLocalization().GetLocalized(TITLE, cat.GetGameIdent(j)));
                    // Both callbacks carry j, the game's index in the category, not the row. Game
                    // and highscore presses therefore resolve the game through the category
                    // directly.
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameSelectionButtonScript.m_strCallbackParam = Convert.ToString(j);
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameSelectionButtonScript.m_strToolTipIdent = "TT_" + cat.GetGameIdent(j);
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameSelectionButtonScript.m_strToolTipParam = "TT_" + cat.GetGameIdent(j);
                    // The first ScoreData entry is shown as the best score. If the profile returns
                    // null, the method stops here, and later rows and the category icon's tooltip
                    // are left unset.
                    ScoreData[] tmpSc = m_ProfileHandler.GetTopScores(cat.GetGameIdent(j));  
                    if (tmpSc == null)
                    {
                        Debug.Log("Score Data Array null for ident " + cat.GetGameIdent(j));
                        return;
                    }       
                    int tmpHighscore = tmpSc[0].score;
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameHighscoreButtonScript.SetButtonText(Convert.ToString(tmpHighscore));
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameHighscoreButtonScript.m_strCallbackParam = Convert.ToString(j);
                    // Every button built here is marked unlocked, and the game-selection press
                    // checks this flag before launching.
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_GameSelectionButtonScript.m_bLocked = false;
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].SetIconPlaneTexture(cat.GetGameIcon(j), m_GameIconBgTexture);
                    m_GameSelectionButtonList[m_GameSelectionButtonList.Count - 1].m_IconTooltip.m_strIdent = "desc_" + cat.GetGameIdent(j);
                }
            }
        }
        m_CategoryIcon.gameObject.renderer.material.mainTexture = cat.GetCategoryIcon();
        ToolTipScript tt = (ToolTipScript)m_CategoryIcon.gameObject.GetComponent("ToolTipScript");
        
        string tmpString = string.Empty;
        // Maps the category key to the tooltip suffix. The daily and casual categories match no
        // case and get the bare "brain_capacity_" ident.
        switch (cat.m_strCategoryName)
        {
            case "cat_logic":
                tmpString = "logic";
                break;
            case "cat_memory":
                tmpString = "memory";
                break;
            case "cat_calculations":
                tmpString = "calculation";
                break;
            case "cat_vision":
                tmpString = "vision";
                break;
        }
        tt.m_strIdent = "brain_capacity_" + tmpString;
    }

    // destroy gameslist
    private void CleanUp()
    {
        //delete eventually needed highscore lines
        for (int i = 0; i < m_HighscoreLineList.Count; i++)
        {
            // Highscore lines are destroyed together with the game buttons, so that any exit step
            // calling CleanUp leaves neither behind.
            GameObject.Destroy(m_HighscoreLineList[i].m_Root.gameObject);
        }
        m_HighscoreLineList.Clear();

        
        for (int i = 0; i < m_GameSelectionButtonList.Count; i++)
        {
            GameObject.Destroy(m_GameSelectionButtonList[i].m_Root.gameObject);
        }
        m_GameSelectionButtonList.Clear();
    }

    /// <summary>
    /// Same as CleanUp, but also destroys m_Root. It is not called from within this class.
    /// </summary>
    private void DestroyGameslist()
    {
        CleanUp();
        GameObject.Destroy(m_Root);
    }

    /// <summary>
    /// The controller applies the alpha mask. Each screen change passes the texture it has just
    /// shown.
    /// </summary>
    private void SetNewAlphaTex(Texture t)
    {
        m_ControlScript.SetAlphaMask(t);
    }

    /// <summary>
    /// Leaves the menu entirely. Like SetState, it does nothing while m_StoreKitState is nonzero.
    /// Objects are destroyed before going IDLE, and the controller is told last.
    /// </summary>
    public override void Exit(bool bRegular)
    {
        if (m_StoreKitState != 0)
        { return; }

        CleanUp();
        SetState(GameSetupState.IDLE);
        m_ControlScript.ReturnToIdle();
    }


    public override void SetCompareProfileName(string strProfile, string strOriginalProfile)
    {
    }

    /// <summary>
    /// Builds the highscore screen for one game. It refreshes the statistics scores, draws graph 0
    /// with the three period arrays, and adds three ranked score lines. If any link in the
    /// controller chain is null, this is only logged and the rest still runs.
    /// </summary>
    private void GetHighscoreData(string strGameIdent)
    {
        if (m_ControlScript != null)
        {
            if (m_ControlScript.m_StatisticsManager != null)
            {
                if (m_ControlScript.m_StatisticsManager.GetStatisticsScript() != null)
                { m_ControlScript.m_StatisticsManager.GetStatisticsScript().SetStatisticScores(strGameIdent); }
                else
                { Debug.Log("stats script null"); }
            }
            else
            { Debug.Log("smgr null"); }
        }
        else { Debug.Log("CC null"); }

        m_GraphPeriod.text = CURRENT_DISPLAYED;
        // A fresh copy of the template line is created for each visit and parented to the
        // highscore screen. DestroyDevelopmentGraphs removes it on exit.
        LineRenderer Line = (LineRenderer)Instantiate(m_Graph, m_Graph.transform.position, m_Graph.transform.rotation);
        Line.transform.parent = m_HighscoreScreen;

        // The graph area is given as [top-left, bottom-right] anchors.
        Transform[] graphFrame = new Transform[2];
        graphFrame[0] = m_GraphTopLeftAncor;
        graphFrame[1] = m_GraphBottomRightAncor;

        int[] tmpAlltimeScores = m_ProfileHandler.GetGameStatsAlltime(strGameIdent);
        int[] tmpRecentScores = m_ProfileHandler.GetGameStatsLast4Weeks(strGameIdent);
        int[] tmpCurrentScores = m_ProfileHandler.GetGameStatsLast7Days(strGameIdent);
        

        if (Line == null)
        {
            Debug.LogError("line renderer no more!");
            return;
        }

        // Only slot 0 is filled. It receives the last 7 days, last 4 weeks and all-time arrays,
        // together with the profile's creation date. The current (7-day) view is shown first,
        // matching the caption set above.
        m_Graphs[0] = new StatisticsGraph(Line, m_GraphTexture[0], graphFrame, tmpCurrentScores, tmpRecentScores, tmpAlltimeScores, m_GraphDot, false, m_GraphLabelAncors, m_GraphYLabel, m_GraphXLabelLeft, m_GraphXLabelRight, m_GraphYLabelDotTexture, m_ProfileHandler.GetUserData(CREATIONDATE));
        
        m_Graphs[0].ShowCurrentGraph();
        
        ScoreData[] tmpScore = m_ProfileHandler.GetTopScores(strGameIdent);

        // Exactly three lines are built, so the top-score array must have at least three entries.
        // A score of 0 or less keeps the "- -" placeholders.
        for (int i = 0; i < 3; i++)
        {
            PlayerHighscoreLine tmpHighscores = null;

            Transform root = (Transform)Instantiate(m_HSHighscoreLine, m_HSHighscoreLine.position, m_HSHighscoreLine.rotation);

            root.parent = m_HighscoreScreen;
            int tmpS = tmpScore[i].score;
            string tmpName = "- -";
            string tmpScoreString = "- -";
            string tmpDate = "- -";

            if (tmpS > 0)
            {
                string strLogin = string.Empty;
                string strPassWd = string.Empty;
                // Lines with a score show the server login name from the profile, not a name
                // stored with the score.
                m_ProfileHandler.GetServerLoginData(ref strLogin, ref strPassWd);

                tmpName = strLogin;
                tmpScoreString = Convert.ToString(tmpS);

                // Date format. In "jap" it is a four-digit year, the localized month and a
                // two-digit day, with the characters shown. Otherwise day 7 gives "07 ", then the
                // first three characters of the localized month name, then ". " and the four-digit
                // year. The localized month name must be at least three characters long, or
                // Substring throws.
                if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
                {
                    tmpDate = tmpScore[i].datum.Year.ToString("0000") + "年";
                    tmpDate += HelperFunctions.GetLocalization().GetLocalized(MONTH + tmpScore[i].datum.Month.ToString(), string.Empty);
                    tmpDate += tmpScore[i].datum.Day.ToString("00") + "日";
                }
                else
                {
                    tmpDate = tmpScore[i].datum.Day.ToString("00") + " ";
                    tmpDate += HelperFunctions.GetLocalization().GetLocalized(MONTH + tmpScore[i].datum.Month.ToString(), string.Empty).Substring(0, 3);
                    tmpDate += ". " + tmpScore[i].datum.Year.ToString("0000");
                }

            }

            // Rank i + 1 (1..3) chooses which medal icon stays visible. Each line is placed at the
            // matching three-line anchor.
            tmpHighscores = new PlayerHighscoreLine(root, tmpName, tmpScoreString, tmpDate, (i + 1));
            tmpHighscores.SetPosition(m_HSHighscoreAncors3[i]);

            m_HighscoreLineList.Add(tmpHighscores);
        }
    }

    /// <summary>
    /// Switches every existing graph to the 7-day view. This and the two methods below are called
    /// after CleanUpGraphs has cleared the previous view.
    /// </summary>
    private void ShowCurrentGraphs()
    {
        for (int i = 0; i < m_Graphs.Length; i++)
        {
            if (m_Graphs[i] != null)
            {
                m_Graphs[i].ShowCurrentGraph();
            }
        }
    }

    private void ShowRecentGraphs()
    {
        for (int i = 0; i < m_Graphs.Length; i++)
        {
            if (m_Graphs[i] != null)
            {
                m_Graphs[i].ShowRecentGraph();
            }
        }
    }

    private void ShowAlltimeGraphs()
    {
        for (int i = 0; i < m_Graphs.Length; i++)
        {
            if (m_Graphs[i] != null)
            {
                m_Graphs[i].ShowAlltimeGraph();
            }
        }
    }

    // cleans the graph objects
    private void CleanUpGraphs()
    {
        for (int i = 0; i < m_Graphs.Length; i++)
        {
            if (m_Graphs[i] != null)
            { 
                m_Graphs[i].CleanUp(); 
            }
        }
    }

    /// <summary>
    /// Destroys each graph's line object and every object in its segment, dot, y-label and
    /// label-dot lists, then empties the slot. A slot whose line is already null is left as it is.
    /// </summary>
    private void DestroyDevelopmentGraphs()
    {
        for (int i = 0; i < m_Graphs.Length; i++)
        {

            if (m_Graphs[i] != null)
            {
                if (m_Graphs[i] != null)
                {
                    if (m_Graphs[i].m_GraphLine != null)
                    {
                        GameObject.Destroy(m_Graphs[i].m_GraphLine.gameObject);

                        for (int j = 0; j < m_Graphs[i].m_GraphList.Count; j++)
                        {
                            if (m_Graphs[i].m_GraphList != null)
                            { GameObject.Destroy(m_Graphs[i].m_GraphList[j].gameObject); }
                        }

                        for (int k = 0; k < m_Graphs[i].m_GraphDotList.Count; k++)
                        {
                            if (m_Graphs[i].m_GraphDotList != null)
                            { GameObject.Destroy(m_Graphs[i].m_GraphDotList[k].gameObject); }
                        }

                        for (int l = 0; l < m_Graphs[i].m_YLabelList.Count; l++)
                        {
                            if (m_Graphs[i].m_YLabelList != null)
                            { GameObject.Destroy(m_Graphs[i].m_YLabelList[l].gameObject); }

                        }

                        for (int m = 0; m < m_Graphs[i].m_GraphLabelDotList.Count; m++)
                        {
                            if (m_Graphs[i].m_GraphLabelDotList != null)
                            { GameObject.Destroy(m_Graphs[i].m_GraphLabelDotList[m].gameObject); }

                        }
                        m_Graphs[i] = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the instance set in Start, or null before any instance has started.
    /// </summary>
    public static GameSetupDisplay Instance()
    {
        return s_Instance;
    }

    /// <summary>
    /// Launches again the game last started from the list, reading its difficulty area and quantity
    /// afresh. It relies on m_iChosenCat and m_iLastInput still holding the values from that
    /// launch.
    /// </summary>
    public void RestartGame()
    {
        int iDiff = m_ProfileHandler.GetDifficultyArea(m_Categories[m_iChosenCat].GetGameIdent(m_iLastInput));
        int iQuant = m_Categories[m_iChosenCat].GetGameQuantity(m_Categories[m_iChosenCat].GetGameIdent(m_iLastInput));

        m_GameSetupScript.StoreGameSettings(m_Categories[m_iChosenCat].m_strCategoryName, m_Categories[m_iChosenCat].GetGameIdent(m_iLastInput), iDiff, iQuant, m_Categories[m_iChosenCat].GetGameIcon(m_iLastInput), m_Categories[m_iChosenCat].GetCategoryIcon());
        m_GameSetupScript.LoadGame(m_Categories[m_iChosenCat].GetGameIdent(m_iLastInput));
    }

    /*
     * Classes, Enums
     */

    private class PlayerHighscoreLine
    {
        private TextMesh m_PlayerName;
        private TextMesh m_HighscoreText;
        private TextMesh m_HighscoreDate;

        private Transform m_Highscore1Plane;
        private Transform m_Highscore2Plane;
        private Transform m_Highscore3Plane;
        private Transform m_HighscoreComparePlane;

        public Transform m_Root;

        /// <summary>
        /// The root must have children named PlayerName, Highscore and ScoreDate, each with a
        /// TextMesh, plus the three medal icon children. A missing child makes the Find or
        /// GetComponent call fail here.
        /// </summary>
        public PlayerHighscoreLine(Transform Root, string strPlayerName, string strHighscore, string strDate, int iHighscoreNr)
        {
            m_Root = Root;
            m_PlayerName = (TextMesh)m_Root.Find(PLAYERNAME).GetComponent(TEXT_MESH);
            m_HighscoreText = (TextMesh)m_Root.Find(HIGHSCORE).GetComponent(TEXT_MESH);
            m_HighscoreDate = (TextMesh)m_Root.Find(SCOREDATE).GetComponent(TEXT_MESH);

            m_Highscore1Plane = m_Root.Find(ICON_HIGHSCORE_1);
            m_Highscore2Plane = m_Root.Find(ICON_HIGHSCORE_2);
            m_Highscore3Plane = m_Root.Find(ICON_HIGHSCORE_3);

            m_PlayerName.text = strPlayerName;
            m_HighscoreText.text = strHighscore;
            m_HighscoreDate.text = strDate;

            // Rank 0 hides all three medals, and ranks 1 to 3 leave only their own medal visible.
            // Any other value leaves all three visible.
            if (iHighscoreNr == 0)
            {
                m_Highscore1Plane.gameObject.renderer.enabled = false;
                m_Highscore2Plane.gameObject.renderer.enabled = false;
                m_Highscore3Plane.gameObject.renderer.enabled = false;
            }
            else if (iHighscoreNr == 1)
            {
                m_Highscore2Plane.gameObject.renderer.enabled = false;
                m_Highscore3Plane.gameObject.renderer.enabled = false;
            }
            else if (iHighscoreNr == 2)
            {
                m_Highscore1Plane.gameObject.renderer.enabled = false;
                m_Highscore3Plane.gameObject.renderer.enabled = false;
            }
            else if (iHighscoreNr == 3)
            {
                m_Highscore1Plane.gameObject.renderer.enabled = false;
                m_Highscore2Plane.gameObject.renderer.enabled = false;
            }
        }
        /// <summary>
        /// Copies only the world position; rotation and scale stay as instantiated.
        /// </summary>
        public void SetPosition(Transform tPos)
        {
            m_Root.position = tPos.position;
        }
    }

    // class for a game selection button
    private class GameSelectionButton
    {
        public Transform m_Root;

        private Transform m_GameSelectionButton;
        private Transform m_GameHighscoreButton;
        private Transform m_GameIconPlane;
        private Transform m_GameIconPlaneBG;
        public ToolTipScript m_IconTooltip;

        private bool m_bLocked = false;

        public ButtonScript m_GameSelectionButtonScript;
        public ButtonScript m_GameHighscoreButtonScript;

        /// <summary>
        /// The root must contain Button_SelectGame, Button_Highscore and GameIcon, and GameIcon
        /// must contain GameIcon_bg. Both buttons must carry ButtonScript.
        /// </summary>
        public GameSelectionButton(Transform Root)
        {
            m_Root = Root;

            // game and highscore buttons
            m_GameSelectionButton = m_Root.Find(BUTTON_SELECT_GAME);
            m_GameHighscoreButton = m_Root.Find(BUTTON_HIGHSCORE);
            m_GameIconPlane = m_Root.Find(GAME_ICON);
            m_GameIconPlaneBG = m_GameIconPlane.Find(GAME_ICON_BG);
            m_IconTooltip = (ToolTipScript)m_GameIconPlane.GetComponent("ToolTipScript");

            // scripts
            m_GameSelectionButtonScript = (ButtonScript)m_GameSelectionButton.GetComponent(BUTTON_SCRIPT);
            m_GameHighscoreButtonScript = (ButtonScript)m_GameHighscoreButton.GetComponent(BUTTON_SCRIPT);
        }

        public void HideIconPlane()
        {
            m_GameIconPlane.gameObject.renderer.enabled = false;
            m_GameIconPlaneBG.gameObject.renderer.enabled = false;
        }

        /// <summary>
        /// Marks the row as locked and shows the given icon and background. The row stays locked
        /// until a new wrapper is built.
        /// </summary>
        public void SetLockedIcon(Texture t, Texture t_bg)
        {
            m_bLocked = true;
            m_GameIconPlane.gameObject.renderer.material.mainTexture = t;
            m_GameIconPlaneBG.gameObject.renderer.material.mainTexture = t_bg;
            m_GameIconPlane.gameObject.renderer.enabled = true;
            m_GameIconPlaneBG.gameObject.renderer.enabled = true;
        }

        public bool IsBlocked()
        {
            return m_bLocked;
        }

        /// <summary>
        /// Sets both icon textures without changing whether their renderers are enabled. It does
        /// not touch the lock flag either.
        /// </summary>
        public void SetIconPlaneTexture(Texture t, Texture t_bg)
        {
            m_GameIconPlane.gameObject.renderer.material.mainTexture = t;
            m_GameIconPlaneBG.gameObject.renderer.material.mainTexture = t_bg;
        }
    }
}
