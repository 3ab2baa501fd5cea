/*
 * Runs the profile screen as two state machines: PROFILESTATE covers profile selection, creation
 * by name, gender and icon, deletion and the cloud dialogs, and QUITMENUSTATE covers the quit
 * menu, the quit warning and the credits. ButtonDown only stores a press. ProcessButtonDown, which
 * runs at the end of Update, handles it later by calling SetStates or SetMenuState. Both setters
 * first tear down the old state, then set up the new one, and write the state field last. Several
 * steps pass a method name such as ShowGenderHideName to control center window pop or rotate
 * calls; those methods are never called directly here. Credits are CreditChunk groups of TextMesh
 * copies shown one after another.
 */
using UnityEngine;
using System.Collections.Generic;


public class ProfileDisplayScript : LANBEVIAInterface {

	#region constant
	/// <summary>
	/// Each plane is brought into view with Translate(-100) and sent back with
	/// Translate(TRANSLATION_DISTANCE), so this value must stay 100 to match those literals;
	/// otherwise a plane drifts further each time it is shown and hidden.
	/// </summary>
	private const float TRANSLATION_DISTANCE = 100.0f;
	/// <summary>
	/// Offset applied to the whole m_Root: entering PS_INACTIVE moves it +7000 on x and leaving
	/// PS_INACTIVE moves it -7000, so the two moves must stay paired.
	/// </summary>
	private const float TRANSLATION_DISTANCE_INACTIVE = 7000.0f;
	/// <summary>
	/// Seconds Update waits between logo animation steps; m_fLogoTimer is reset to this value each
	/// time a wait ends.
	/// </summary>
	const float LOGOTIME = 2f;

	// HIERARCHY
	const string STR_WS_PROFILE_MANAGER = "WS_ProfileManager";
	/// <summary>
	/// These strings serve both as GameObject names for GameObject.Find and as component type names
	/// for GetComponent in InitProfileDisplayScene, so the scene object and its component must
	/// carry the same name.
	/// </summary>
	const string STR_WS_PROFILE_HANDLER = "WS_ProfileHandler";
	const string STR_SCORE_ICON = "ScoreIcon";
	/// <summary>
	/// Names a child that is looked up on each selection button copy; CreateSelectionMenu skips the
	/// score text when the child or its TextMesh is absent.
	/// </summary>
	const string STR_SCORE_DISPLAY = "BrainCapacity";
	const string STR_TEXT_MESH = "TextMesh";
	/// <summary>
	/// EnterQuitMenu uses this object name and this material property to read the current mask
	/// texture, so HideQuitMenu can put it back.
	/// </summary>
	const string STR_WHITESPACE_GAMEWINDOW = "WS_GameWindow";
	const string STR_MASK = "_Mask";

	// HEADER TEXTS
	const string STR_CREATE_PROFILE = "ps_create_profile";
	/// <summary>
	/// Localization keys passed to GetLocalized; the visible text comes from the localization
	/// table, not from these strings.
	/// </summary>
	const string STR_PDQ_TITLE = "player_data_questions_header";
	const string STR_DELETE_INFORMATION = "ps_delete_information";
	const string STR_DELETE_QUESTION = "ps_delete_question";

	// QUESTION TEXTS
	const string STR_AGE_TEXT = "ps_enter_age";
	const string STR_GENDER_TEXT = "ps_enter_gender";
	const string STR_ICON_TEXT = "ps_enter_icon";

	// BUTTON IDENTS
	const string PROFILESELECTIONBUTTON = "ProfileSelectionButton";
	/// <summary>
	/// Some of these are compared in ProcessButtonDown, where a press is handled only if its ident
	/// matches; selection button copies get PROFILESELECTIONBUTTON assigned in CreateSelectionMenu.
	/// </summary>
	const string PROFILECREATIONBUTTON = "ProfileCreationButton";
	const string PROFILEDELETIONBUTTON = "ProfileDeletionButton";
	const string PROFILEDELETIONOK = "ProfileDeletionOk";
	const string PROFILEDELETIONABORT = "ProfileDeletionAbort";
    const string PROFILEICLOUDBUTTON = "ProfileICloudMenuButton";
    const string PROFILEICLOUDEXIT = "ProfileICloudMenuExit";
    const string PROFILEICLOUDIMPORT = "ProfileICloudImport";
    const string PROFILEICLOUDDELETE = "ICloudDeleteButton";

	// BUTTON PARAMS
	const string STR_DELETE_PROFILE = "ps_delete_profile";
	/// <summary>
	/// Callback parameters carried by buttons; several, such as STR_GENDER and STR_ICON, are also
	/// used as button idents or as user data keys, so changing one changes every meaning at once.
	/// </summary>
	const string STR_CREATE = "create";
	const string STR_CANCEL = "cancel";
	const string STR_NAME = "name";
	const string STR_DELETE = "delete";
	const string STR_ABORT = "abort";
	const string STR_DELETE_MAIN_FRAME = "deleteMainFrame";
	const string STR_ENTER_NAME = "ps_enter_name";
	const string STR_ENTER_NAME_NOTE = "ps_enter_name_limit";
	const string STR_DELETE_FINAL = "deleteFinal";
	const string STR_PROFILE_SELECTION = "ps_profile_selection";
	const string STR_OK = "ok";
	const string STR_BACK = "back";
	const string STR_AGE = "age";
	const string STR_GENDER = "gender";
	const string STR_BIRTHDATE = "birthdate";
	const string STR_ICON = "icon";
	const string STR_HOBBY = "hobby";
	const string STR_COUNTRY = "country";
	const string STR_CITY = "city";
	const string STR_FOOD = "food";
	const string STR_COLOR = "color";
	const string FEMALE = "female";
	const string MALE = "male";
	const string PLAYER_RANK = "player_rank";
	const string STR_SELECTCOUNTRY = "selectcountry";

	// PDQ TEXTS
	const string HOBBY = "hobby";
	/// <summary>
	/// Keys under which SetStates stores the text and color answers when leaving PS_PLAYERDATA.
	/// </summary>
	const string FOOD = "food";
	const string CITY = "city";
	const string COUNTRY = "country";
	const string COLOR = "color";

    // BUTTON CATCH
    const string ICLOUD_OFF = "ProfileICloudButtonOff";
    /// <summary>
    /// ICLOUD_ACTIVE is assigned as the ident of the cloud child of each selection button copy in
    /// CreateSelectionMenu.
    /// </summary>
    const string ICLOUD_ACTIVE = "ProfileICloudButtonActive";

    // CREDIT SPECIAL
    const string QUITMENUBUTTON = "QuitMenuButton";
    /// <summary>
    /// Idents and parameters matched by QuitMenuButtonDown: QUITMENUBUTTON comes with Quit,
    /// Profile, Credits, Legal or Close, and QUITWARNINGBUTTON comes with Ok or Close.
    /// </summary>
    const string QUITWARNINGBUTTON = "QuitWarningButton";
    const string BUTTON_QUIT = "Quit";
    const string BUTTON_LEGAL = "Legal";
    const string BUTTON_OK = "Ok";
    const string BUTTON_PROFILE = "Profile";
    const string BUTTON_CREDITS = "Credits";
    const string BUTTON_CLOSE = "Close";
    /// <summary>
    /// Seconds a credit chunk stays on screen after its fly-in callback before UpdateCredits moves
    /// it out.
    /// </summary>
    const float CREDITTIME = 6.0f;
    /// <summary>
    /// Number of credit chunks; FillCreditChunk builds cases 0 to 5, and NextCredit calls
    /// ExitCredits once the counter reaches this value.
    /// </summary>
    private const int MAXCREDITCHUNKS = 6;
	#endregion
	#region variables

	/// <summary>
	/// Current screen state. SetStates assigns it only after the teardown and setup code have run,
	/// so that code can still read the old state here; RestartGame and the selection-leaving branch
	/// of SetStates also write it directly.
	/// </summary>
	private PROFILESTATE m_eState = PROFILESTATE.PS_IDLE;
	/// <summary>
	/// Screen state that was active when the quit menu opened; HideQuitMenu and the profile change
	/// step read it to decide where to return.
	/// </summary>
	private PROFILESTATE m_ePreviousState = PROFILESTATE.PS_IDLE;

	/// <summary>
	/// Screen states of the profile display. PS_ASK_CLOUDSAVE, PS_ASK_CLOUDREMOVE,
	/// PS_ASK_CLOUDIMPORT and PS_ASK_CLOUDNOTPOSSIBLE share the deletion plane with PS_DELETION as
	/// a yes/no dialog, and SetStates treats all five alike.
	/// </summary>
	public enum PROFILESTATE {

		PS_INACTIVE, 

		PS_IDLE, 
		PS_SELECTION, 

		PS_PLAYERDATA,

		PS_FIRST_WELCOME,		// for first welcome statement

		PS_CREATION_NAME, 
		PS_CREATION_BIRTHDAY, 
		PS_CREATION_GENDER, 
		PS_CREATION_PLAYERICON,

		PS_DELETION, 

		PS_QUITMENU,

        PS_CHANGE_COLOR,
        PS_CHANGE_COUNTRY,

		// icloud menu
		PS_ICLOUD_MENU,
		PS_ASK_CLOUDSAVE,
		PS_ASK_CLOUDREMOVE,
		PS_ASK_CLOUDIMPORT,
		PS_ASK_CLOUDNOTPOSSIBLE
	}

	/// <summary>
	/// Sub states of the quit menu, driven by SetMenuState; QMS_INACTIVE means the menu is closed.
	/// </summary>
	private enum QUITMENUSTATE {

		QMS_INACTIVE,

		QMS_IDLE,
		QMS_QUIT,
		QMS_CREDITS,
		QMS_PROFILE_CHANGE
	}

	/// <summary>
	/// Camera enabled while the quit menu shows; ShowQuitMenuCamera hands it to the mouse script in
	/// place of the render texture camera, and HideQuitMenuCamera restores the saved camera.
	/// </summary>
	public Camera m_RenderCam;
	/// <summary>
	/// Icon buttons; entry i gets m_PlayerIcons[i] on entering PS_CREATION_PLAYERICON, and the
	/// index in its callback selects the icon, so m_PlayerIcons needs at least as many entries as
	/// this array.
	/// </summary>
	public ButtonScript[] m_IconButtonArray;
	public ButtonScript m_NameInput_Clear_Button;
	public ButtonScript m_InputContinueButton;
	public ButtonScript m_FemaleButton;
	public ButtonScript m_MaleButton;
	public ButtonScript m_NameCancelButton;
	public ButtonScript m_BirthdayOkButton;
    public ButtonScript m_FoodButton;
	public ButtonScript m_FoodButtonClear;

    public TextMesh m_EnterNameTitle;
    public TextMesh m_DeleteText;

    public TextMesh m_InputNameText;
    public TextMesh m_PlayerInputText;
    public TextMesh m_PlayerInputTextNote;
    public TextMesh m_GenderTitle;
    public TextMesh m_GenderText;

    public TextMesh m_IconTitle;
    public TextMesh m_IconText;
    public TextMesh m_EnterCountry;

	public TextMesh m_Cursor;

	public TextMesh m_EnterAgeTitle;
	public TextMesh m_EnterAgeText;

    public TextMesh m_EnterFoodTitle;
	public TextMesh m_EnterFoodText;
	
	public TextMesh m_EnterCountryTitle;
	public TextMesh m_EnterCountryText;
	
	public TextMesh m_EnterCityTitle;
	public TextMesh m_EnterCityText;
	
	public TextMesh m_EnterColorTitle;
	public TextMesh m_EnterColorText;
	
	public TextMesh m_EnterHobbyTitle;
	public TextMesh m_EnterHobbyText;
	
	
	/// <summary>
	/// Resource names of background and foreground textures, indexed by screen: 0 quit menu, 1 quit
	/// warning, 2 name entry, 3 gender, 4 icon, 5 deletion and cloud dialogs. Each is loaded with
	/// LoadTextureFromResource when its plane is shown, and the material texture is set to null
	/// when the plane is hidden.
	/// </summary>
	public string[] m_BGNames;
	public string[] m_FGNames;

	public Transform m_DeletionBG;
	public Transform m_QuitMenuBG;
	public Transform m_QuitWarningBG;

	public Transform m_NameBG;
	public Transform m_NameFG;
	public Transform m_GenderBG;
	public Transform m_GenderFG;
	public Transform m_IconBG;
	public Transform m_IconFG;

	Texture m_bgTex;
	Texture m_fgTex;

	public Texture m_TransparentBG;
	public Texture[] m_RankIcons;
	public Texture[] m_PlayerIcons;
	public Texture m_SelectionHighlightState;
	public Texture m_DeleteHighlightState;
	public Texture[] m_ColorTexture;

	public Transform m_SelectionPlane;
	public Transform m_CreationNamePlane;
	public Transform m_CreationBirthdayPlane;
	public Transform m_CreationGenderPlane;
	public Transform m_CreationPlayerIconPlane;

	public Transform m_DeletionPlane;

    public Transform m_CreationCityPlane;
    public Transform m_CreationCountryPlane;
    public Transform m_CreationHobbyPlane;
    public Transform m_CreationColorPlane;
    public Transform m_CreationFoodPlane;

    public Transform m_ChangeColorPlane;
    public Transform m_ChangeCountryPlane;
   
    
	// patch
	public Transform m_PatchPlane;
    public Transform[] m_PatchProgress;
    public TextMesh[] m_PatchText;
    public TextMesh m_PatchTitle;
    public AnimPosition m_TransformAnimPatchText;
    public Texture[] m_PatchProgressTex;
    public ButtonScript m_PatchOkBtn;

    public TextMesh m_ChangeColorTitle;
    public TextMesh m_ChangeCountryTitle;
    public TextMesh m_ChangeColorText;
    public TextMesh m_ChangeCountryText;

    /// <summary>
    /// Start and end anchors for button fly-in animations: buttons move from start to end to appear
    /// and from end to start to leave. Index 4 of the even arrays is reserved for the cloud button
    /// and the cloud menu exit. Indexes 0 to 3 hold up to four buttons when an even number is
    /// shown, and the odd arrays, indexes 0 to 2, are used when an odd number is shown.
    /// </summary>
    public Transform[] m_EvenEndAnchor;
    public Transform[] m_OddEndAnchor;
	public Transform[] m_EvenStartAnchor;
	public Transform[] m_OddStartAnchor;

	public string m_strGender;
	public string m_strBirthday;
	public string m_strPlayerName;
    string m_strCountry;

	/// <summary>
	/// Birthday drop downs filled in LoadEnterAgeScreen; CheckForCorrectDate reads day and year
	/// from their entry text and month from the entry index.
	/// </summary>
	public DropdownScript m_DropDownDay;
	public DropdownScript m_DropDownMonth;
	public DropdownScript m_DropDownYear;
	public DropdownScript m_DropDownCountry;
    public DropdownScript m_DropDownChangeCountry;

	public Transform m_TypeInPlayerData;
	public Transform m_DropDownPlayerData;
	public Transform m_ButtonPlayerData;

	int m_iSelectedIcon;
	
	/// <summary>
	/// Chooses which player data plane and user data key SetStates handles when leaving
	/// PS_PLAYERDATA.
	/// </summary>
	private PLAYERDATA m_QuestionIndex;

	/// <summary>
	/// Text mesh that typed input goes into. Update and the setup of PS_CREATION_NAME point it at
	/// m_InputNameText; OnGUI, EnterPressed and BackspacePressed read and write it. It stays null
	/// until then, and OnGUI returns early in PS_IDLE and PS_SELECTION.
	/// </summary>
	TextMesh m_CurrentTextInputDisplay = null;
	
	/// <summary>
	/// Explicit values, not declaration order, give each question its number: country 0, city 1,
	/// color 2, hobby 3, food 4.
	/// </summary>
	private enum PLAYERDATA {

		PD_CITY			= 1, 
		PD_HOBBY		= 3, 
		PD_FOOD			= 4, 
		PD_COLOR		= 2,
		PD_COUNTRY		= 0
	}
	
   
	/// <summary>
	/// Pairs a localization key with its localized name, looked up once when the object is created.
	/// </summary>
	public class CountryToIdent {
		public string m_Ident;
		public string m_Country;
		
		public CountryToIdent(string ident){
			m_Ident = ident;
			m_Country = HelperFunctions.GetLocalization().GetLocalized(m_Ident, string.Empty);
		}
	}
	
	/// <summary>
	/// Comparison for List.Sort by localized name using string.Compare, which is culture-sensitive;
	/// after sorting, the list order and not the key order decides which entry an index refers to.
	/// </summary>
	public static int CompareCountry(CountryToIdent a, CountryToIdent b){
		return string.Compare(a.m_Country, b.m_Country);
	}
	
	/// <summary>
	/// Indexed by the change-country drop down's selected index in ProcessButtonDown, so its order
	/// must match the drop down entries.
	/// </summary>
	List<CountryToIdent> m_CountryToIdentList = new List<CountryToIdent>();
	
	/// <summary>
	/// Last chosen color index; it is stored as the "color" user data value.
	/// </summary>
	int m_iIconParam = 0;

	public GameObject m_Root;

	/// <summary>
	/// Prefab originals; InitProfileDisplayScene, CreateSelectionMenu and CreateICloudMenu
	/// instantiate copies under m_Root, and only the copies are animated and destroyed.
	/// </summary>
	public Transform m_SelectionButton;
	public Transform m_CreationButtonOriginal;
	public Transform m_ICloudButtonOriginal;
	public Transform m_ICloudImportButton;
	public Transform m_ICloudExitOriginal;

	/// <summary>
	/// Live copies of the prefabs. CleanUp destroys them all; Unity's overloaded equality makes a
	/// destroyed Transform test false, which the if checks on these fields rely on.
	/// </summary>
	List<Transform> m_SelectionButtonList = new List<Transform>();
	Transform m_CreationButton = null;
	Transform m_ICloudButton = null;
	Transform m_ICloudExit = null;
    List<Transform> m_ICloudImportButtonList = new List<Transform>();
	/// <summary>
	/// True while the cloud button is animated into view. Update, MoveProfilesAway and the dialog
	/// setup animate it out only when this is set, so it must follow every in and out animation.
	/// </summary>
	bool m_ICloudButtonVisible = false;
	/// <summary>
	/// Index of the local profile or cloud file that a pending cloud dialog acts on; it is read
	/// when the dialog's OK is pressed and in SetQuestionFrameCustom.
	/// </summary>
	int m_RequestedICloudIdx;

	WS_ProfileHandler m_ProfileHandler;
	WS_ProfileManager m_ProfileMgr;

	WS_ControlCenter m_ControlCenter;

	PlayerStatistics m_PlayerStatistic;

	/// <summary>
	/// Number of local profiles from the profile handler; the layout switches handle 0 to 4 and
	/// animate nothing for other counts.
	/// </summary>
	private int m_iUsedProfiles = 0;
	/// <summary>
	/// Profile index chosen for deletion, kept from the delete button press until the OK press in
	/// the dialog.
	/// </summary>
	private int m_iProfileToDelete = -1;
	
	/// <summary>
	/// Set when a key press is handled and cleared on KeyUp, so a held key produces one character
	/// in OnGUI.
	/// </summary>
	private bool m_bKeyPressed = false;

	public AnimFading m_NameFadingScript;
	public AnimPosition m_NamePositionScript;
    public AnimPosition m_BDayTransformScript;
    public AnimFading m_GenderFadingScript;
	public AnimPosition m_GenderPositionScript;
	public AnimScaling m_GenderScalingScript;
	
	public AnimFading m_IconFadingScript;
	public AnimPosition m_IconPositionScript;
	public AnimScaling m_IconScalingScript;

    public AnimPosition m_CountryPositionScript;
	
	public AnimFading m_CityFadingScript;
	public AnimPosition m_CityPositionScript;
	
	public AnimFading m_HobbyFadingScript;
	public AnimPosition m_HobbyPositionScript;
	
	public AnimFading m_FoodFadingScript;
	public AnimPosition m_FoodPositionScript;
	
	public AnimFading m_ColorFadingScript;
	public AnimPosition m_ColorPositionScript;
	public AnimScaling m_ColorScalingScript;


	// logo animation variables
	public AnimFading m_SeperationLineFadeIn;
	public AnimFading m_SeperationLineFadeOut;
	public AnimFading m_LogoChimeraFadeIn;
	public AnimFading m_LogoChimeraFadeOut;
	public AnimFading m_LogoFENTATRAFadeIn;
	public AnimFading m_LogoFENTATRAFadeOut;
	public AnimFading m_LogoBraingameFadeIn;
	public AnimFading m_LogoBraingameFadeOut;

	/// <summary>
	/// Logo step waiting for the timer: -1 none, while 1 and 2 are set by the fade-in callbacks.
	/// Update counts m_fLogoTimer down while this is positive, then for step 2 starts the fade-out.
	/// </summary>
	private int m_iWaitForLogo = -1;
	private float m_fLogoTimer = LOGOTIME;
	public Transform m_LogoChimera;
	public Transform m_LogoFENTATRA;
	public Transform m_LogoBraingame;
	public Texture[] m_LogoBraingameTextures;
	
	private bool m_LogosVisible = false;
	
	/// <summary>
	/// Whether the blinking cursor is active; it is turned off when the text reaches 9 characters
	/// and back on when the text drops below that.
	/// </summary>
	private bool	m_bShowCursor = true;
	
	/// <summary>
	/// Keyboard focus layer that Tab cycles through 0 to 3; typed characters and backspace are
	/// taken only while it is below 2.
	/// </summary>
	private int		m_iSelectionLayerIndex	= 0;
	
	public GUIStyle m_TransparentStyle;
	
	/// <summary>
	/// Starts true, so OnGUI ignores keys until LoadEnterNameScreen clears it; EnterPressed and
	/// leaving a text player data question set it again.
	/// </summary>
	private bool m_bInputBlocked		= true;
	
	public SequenceScript m_SequenceScript;

	private bool m_WindowsPlayer;
	/// <summary>
	/// Localization id plus one, set on the first Update; OnGUI compares it with 3, 6, 7 and 9 to
	/// choose key remapping.
	/// </summary>
	private int	m_LangIdx;
	/// <summary>
	/// Dead key state for the next character: 0 none, 1 grave, 2 acute, 3 circumflex accent on a,
	/// e, i or o.
	/// </summary>
	private int m_LastInput = 0;

	TouchScreenKeyboard keyboard;
	/// <summary>
	/// Last keyboard text and length seen by Update; a change in length tells Update whether a
	/// character was added or removed.
	/// </summary>
	string m_StoreKeyboardText;
	int m_KeyboardInLength = 0;
	
	private bool m_initialized = false;

	public Texture m_iCloudActive_I;
	public Texture m_iCloudActive_H;
	public Texture m_iCloudActive_A;

	public Texture m_iCloudOff_I;
	public Texture m_iCloudOff_H;
	public Texture m_iCloudOff_A;

	/// <summary>
	/// Deferred button press: -1 means none is pending, and ButtonDown sets it to 1. bd_strIdent
	/// and bd_strArg hold the press until ProcessButtonDown handles it.
	/// </summary>
	private int bd_process = -1;
	private string bd_strIdent;
	private string bd_strArg;


	// CREDITS and QUIT MENU


	public Transform m_QuitMenu;
	public Transform m_Credits;
	public Transform m_QuitWarning;
	public Transform m_QuitButton;

	public TextMesh m_TextCredits;
	public TextMesh m_TextProfiles;
	public TextMesh m_TextQuit;
	public TextMesh m_TextLegal;
	public TextMesh m_TextHeader;
	
	public TextMesh m_WarningText;
	public TextMesh m_VersionNumber;
	
	public ButtonScript m_ProfileChangeButton;
	
	public Texture m_QuitMenuAlphaTex;
	public Texture m_QuitWarningAlphaTex;
	public Texture m_CreditsAlphaTex;
	
	/// <summary>
	/// Control center state when the quit menu opened. CloseQuitMenu uses it to re-trigger that
	/// screen's events, and HideQuitMenu uses it to choose between inactive and the previous screen
	/// state.
	/// </summary>
	private WS_STATE m_PreviousWSState = WS_STATE.WS_IDLE;
	/// <summary>
	/// Mask texture read from the game window when the quit menu opens, put back by HideQuitMenu.
	/// </summary>
	private Texture m_PreviousAlphaTex;
	
	public TextMesh m_CreditTextNormal;
	public TextMesh m_CreditTextBold;
	public TextMesh m_CreditTextSubHeader;
	public TextMesh m_CreditTextHeader;
	public Transform m_CreditText;

	private float m_fCreditTime = CREDITTIME;
	/// <summary>
	/// Index of the next credit chunk; it is post-incremented on each NextCredit call.
	/// </summary>
	private int m_iCreditCounter;
	/// <summary>
	/// Set by the fly-in callback; UpdateCredits counts m_fCreditTime down only while it is true.
	/// </summary>
	private bool m_bCreditTextShown = false;

	public AnimPosition m_CreditTextPosIn;
	public AnimPosition m_CreditTextPosOut;
	public AnimFading m_CreditTextFadeIn;
	public AnimFading m_CreditTextFadeOut;
	
	List<CreditChunk> m_CreditChunkList = new List<CreditChunk>();
	private QUITMENUSTATE m_MenuState;
	private CreditChunk m_CurrentCreditChunk;

	/// <summary>
	/// Value type: copies of a CreditLine share the same TextMesh reference, so moving a copy's
	/// mesh moves the scene object.
	/// </summary>
	public struct CreditLine {
		public TextMesh m_TextMesh;
		public int m_iType;		// 0:header big; 1:sub header; 2:bold; 3:normal; 4:header, but smaller!
	}
	
	/// <summary>
	/// Group of credit lines under one root Transform, shown and hidden together; the constructor
	/// lays the lines out at once.
	/// </summary>
	private class CreditChunk {
		public Transform m_Root;
		public List<CreditLine> m_TextList = new List<CreditLine>();
        
		/// <summary>
		/// Callers parent each line's mesh to Root before this constructor runs.
		/// </summary>
		public CreditChunk(Transform Root, List<CreditLine> TextList){
			m_Root = Root;
			m_TextList = TextList;
			ArrageTexts(TextList);
		}
		
		// 0:header big; 1:sub header; 2:bold; 3:normal; 4:header, but smaller!
		private void ArrageTexts(List<CreditLine> TextList){
			// Stacks the lines downward from y = 0, with a gap that depends on the line's type and
			// on the next line's type, then moves them all up by half the total height so the
			// block is centred. For types 1, 2, 3 the lines land at 0, -4 and -7, y ends at -10,
			// and the +5 shift gives 5, 1 and -2.
			float y = 0.0f;
			if(TextList.Count > 0){
				for(int n = 0; n < TextList.Count; n++){
					switch(TextList[n].m_iType){
					case 0:
						// c0 is a copy of the struct, but its TextMesh is the scene object, so
						// Translate moves the real line.
						CreditLine c0 = TextList[n];
						c0.m_TextMesh.transform.Translate(0.0f, y, 0.0f);
						y -= 6.0f;
						if(n+1 < TextList.Count){
							CreditLine c1 = TextList[n+1];
							// Two big headers in a row are spaced 6 - 2 = 4 units instead of 6.
							if(c1.m_iType == 0){
								y += 2.0f;
							}
						}
						break;
					case 1:
						CreditLine c2 = TextList[n];
						c2.m_TextMesh.transform.Translate(0.0f, y, 0.0f);
						y -= 4.0f;
						if(n+1 < TextList.Count){
							CreditLine c3 = TextList[n+1];
							// Two sub headers in a row are spaced 4 + 1 = 5 units.
							if(c3.m_iType == 1){
								y -= 1.0f;
							}
						}
						break;
					case 2:
						CreditLine c4 = TextList[n];
						c4.m_TextMesh.transform.Translate(0.0f, y, 0.0f);
						y -= 3.0f;
						break;
					case 3:
						CreditLine c5 = TextList[n];
						c5.m_TextMesh.transform.Translate(0.0f, y, 0.0f);
						y -= 3.0f;
						if(n+1 < TextList.Count){
							CreditLine c6 = TextList[n+1];
							if(c6.m_iType == 0){
								y -= 5.0f;
							}else if(c6.m_iType == 1){
								y -= 5.0f;
							}else if(c6.m_iType == 2){
								y -= 3.0f;
							}
						}
						break;
					case 4:
						CreditLine c7 = TextList[n];
						c7.m_TextMesh.transform.Translate(0.0f, y, 0.0f);
						y -= 8.0f;
						break;
					default:
						Debug.Log("arrage text error: m_iType " + TextList[n-1].m_iType);
						return;
					}
				}
			}
			// y is now the negative total height, so adding -y/2 to every line centres the block
			// on the root.
			for(int n = 0; n < TextList.Count; n++){
				TextList[n].m_TextMesh.transform.Translate(0.0f, (-1.0f * y / 2.0f), 0.0f);
			}
		}
		
		/// <summary>
		/// Switches only the renderers; the objects stay active and keep their positions.
		/// </summary>
		public void ShowCreditChunk(bool b){
			for(int n = 0; n < m_TextList.Count; n++){
				m_TextList[n].m_TextMesh.renderer.enabled = b;
			}
		}
	}

	/// <summary>
	/// Camera, its enabled flag and the mouse x offset, saved by ShowQuitMenuCamera and restored
	/// when the menu hides.
	/// </summary>
	private UnityEngine.Camera m_previousCamera = null;
	private float m_previousCamOffset = 0.0f;
	private bool m_previousCameraState;
	
	/// <summary>
	/// Set by QuitOnly. The quit menu then opens straight on the warning and never slides the main
	/// menu in or out; CloseQuitMenu clears it.
	/// </summary>
	private bool m_QuitOnly = false;

	/// <summary>
	/// Set when the quit menu was requested during a tutorial that does not open it afterwards;
	/// CloseQuitMenu then leaves the tutorial.
	/// </summary>
	private bool m_bWSTutorial = false;
	
	/// <summary>
	/// Set when the quit menu opens during a creation state; the Profile button then only closes
	/// the menu.
	/// </summary>
	private bool m_bCreationState = false;
	#endregion
	
	// CREDITS and QUIT MENU

	/// <summary>
	/// Determines whether this instance of the profile display script is creation state 
	/// </summary>
	/// <returns><c>true</c> if this instance is creation state; otherwise, <c>false</c>.</returns>
	public bool IsCreationState(){
		// States in which the profile screen itself is on top; PS_FIRST_WELCOME,
		// PS_CREATION_BIRTHDAY and the cloud question states are not included.
		if(m_eState == PROFILESTATE.PS_SELECTION ||
		   m_eState == PROFILESTATE.PS_CREATION_NAME ||
		   m_eState == PROFILESTATE.PS_CREATION_BIRTHDAY ||
		   m_eState == PROFILESTATE.PS_CREATION_GENDER ||
		   m_eState == PROFILESTATE.PS_CREATION_PLAYERICON ||
		   m_eState == PROFILESTATE.PS_DELETION ||
		   m_eState == PROFILESTATE.PS_PLAYERDATA ||
			m_eState == PROFILESTATE.PS_ICLOUD_MENU) {
			return true;
		}
		return false;
	}

	public bool IsQuitMenu(){
		return (m_eState == PROFILESTATE.PS_QUITMENU);
	}

	/// <summary>
	/// Blocks the pdq button.
	/// </summary>
	/// <param name="bBlock">If set to <c>true</c> b block.</param>
	public void BlockPDQButton(bool bBlock){
		// Switches the blocked texture on both player data buttons together.
		m_FoodButton.SetBlockTex(bBlock);
		m_FoodButtonClear.SetBlockTex(bBlock);
	}

	void Start () {
		// Setup is deferred to the first Update, which calls InitProfileDisplayScene.
		m_initialized = false;
	}


	void Update () {
		
		// First frame only: builds the scene and caches the localization index that OnGUI uses.
		if(!m_initialized){
			InitProfileDisplayScene();
			m_LangIdx = HelperFunctions.GetLocalization().GetLocaID() + 1;
			m_initialized = true;
		}
		
        // On the selection screen, slides the cloud button in when cloud files appear and out when
        // they are gone, using anchor 4; the flag keeps each animation from starting again every
        // frame.
        if(m_eState == PROFILESTATE.PS_SELECTION && m_ICloudButton){
			if(m_ICloudButtonVisible){
				if(WS_ProfileHandlerICloud.FileCount() == 0){
					AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript, m_EvenEndAnchor[4], m_EvenStartAnchor[4]);
					m_ICloudButtonVisible = false;
				}
			}else {
				if(WS_ProfileHandlerICloud.FileCount() > 0){
					AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript, m_EvenStartAnchor[4], m_EvenEndAnchor[4]);
					m_ICloudButtonVisible = true;
				}
			}
		}
		
        // Mirrors the on-screen keyboard into the name field. A shorter keyboard text removes one
        // character, and a longer one appends only the last character of the new text. With a
        // stored length of 2 and keyboard text "abc", "c" is appended, up to 9 characters.
        if (m_eState == PROFILESTATE.PS_CREATION_NAME || m_eState == PROFILESTATE.PS_PLAYERDATA) {
			// keyboard has changed

			if (m_ControlCenter.KbdText().Length < m_KeyboardInLength) {
				m_StoreKeyboardText = m_ControlCenter.KbdText();
				m_KeyboardInLength = m_ControlCenter.KbdText().Length;
				if (m_InputNameText.text.Length > 0) {
					m_InputNameText.text = m_InputNameText.text.Substring(0, m_InputNameText.text.Length - 1);
				}
			}else if(m_ControlCenter.KbdText().Length > m_KeyboardInLength){
				m_StoreKeyboardText = m_ControlCenter.KbdText();
				m_KeyboardInLength = m_ControlCenter.KbdText().Length;
				string s = m_StoreKeyboardText.Substring(m_KeyboardInLength-1, 1);
				if (m_InputNameText.text.Length < 9) {
					m_InputNameText.text = m_InputNameText.text + s;
				}
			}

			// Re-pointed every frame in these states, so typed keys and keyboard input land in the
			// same mesh.
			m_CurrentTextInputDisplay = m_InputNameText;
			
			
			if (m_bShowCursor) {			
				// Time.time * 2 truncated to an int changes every half second, so the cursor
				// blinks with a one second period.
				if((int)(Time.time * 2) % 2 == 0) {
					m_Cursor.renderer.enabled = false;
				}else {
					m_Cursor.renderer.enabled = true;
				}
				
				
				// At 9 characters the input is full and the cursor is hidden.
				if (m_CurrentTextInputDisplay.text.Length >= 9) {
					m_bShowCursor = false;
					m_Cursor.renderer.enabled = false;
				}
				
				m_NameInput_Clear_Button.SetBlockTex(false);
				// Name rules, skipped for player data answers: Continue stays blocked until the
				// name has 3 characters, or 1 in the "jap" locale, and while it matches an
				// existing profile name.
				if (m_eState != PROFILESTATE.PS_PLAYERDATA) {
					int iNameLimit = 3;
					if (HelperFunctions.GetLocalization().GetLocaName() == "jap"){
						iNameLimit = 1;
					}
					// block button until name is long enough and name is not already used
					if (IsProfileNameAlreadyUsed(m_CurrentTextInputDisplay.text)) {
						m_InputContinueButton.SetBlockTex(true);
					}else {
						m_InputContinueButton.SetBlockTex(m_CurrentTextInputDisplay.text.Length < iNameLimit);
					}
				}
			}else {
				// Once the text drops below 9 characters again the cursor returns.
				if (m_CurrentTextInputDisplay.text.Length < 9) {
					m_bShowCursor = true;
					m_Cursor.renderer.enabled = true;
				}
			}
        }

		// CREDITS and QUIT MENU
		// update credits
		if(m_eState == PROFILESTATE.PS_QUITMENU){
			// Credits advance only while the quit menu is open.
			UpdateCredits();
		}

		// logo timer needed. only start animation if the other animation has really finished
		if (m_iWaitForLogo > 0) {
			// While the wait timer runs, Update returns here, which also skips ProcessButtonDown,
			// so a pending press waits until the timer ends.
			if (m_fLogoTimer > 0.0f) {
				m_fLogoTimer -= Time.deltaTime;
				return;
			}else {		// start new animation
				
				m_fLogoTimer = LOGOTIME;
				
				// Step 1 only ends the wait. Step 2 starts the logo fade-out, whose callback ident
				// names the handler that starts the last logo's fade-in.
				switch (m_iWaitForLogo) {
				case 1:
					m_iWaitForLogo = -1;
					break;
				case 2:
					m_LogoFENTATRAFadeOut.m_CallbackScript = this;
					m_LogoFENTATRAFadeOut.m_strCallbackIdent = "FENTATRAFadedOut";
					m_LogoFENTATRAFadeOut.m_strCallbackParam = string.Empty;
					m_LogoFENTATRAFadeOut.StartAnimation();
					m_iWaitForLogo = -1;
					break;
				default:
					break;
				}
			}
		}
		
		// Runs last, so a press is handled after this frame's keyboard and timer updates; it is
		// skipped on frames where the logo wait returned early.
		ProcessButtonDown();
		
	}
	
	/// <summary>
	/// Exit this instance.
	/// </summary>
	/// <param name="bNewProfile">If set to <c>true</c> b new profile.</param>
	public override void Exit(bool bNewProfile){
		// The scene is released with the new-profile flag, PS_INACTIVE then moves the root away
		// and clears the creation planes, and CleanUp destroys the button copies.
		m_ProfileMgr.SetNewProfile(true);
		m_ProfileMgr.ReleaseScene(m_Root, bNewProfile);
		SetStates(PROFILESTATE.PS_INACTIVE);
		CleanUp();
        m_ControlCenter.BlockQuitMenu(true);
	}

	void CleanUp(){
		// Destroys every per-entry copy. The lists are cleared, but the single references are
		// kept, and they test false once destroyed.
		for(int n = 0; n < m_SelectionButtonList.Count; n++){
			Destroy(m_SelectionButtonList[n].gameObject);
		}
		if(m_CreationButton){
			Destroy(m_CreationButton.gameObject);
		}
		if(m_ICloudButton){
			Destroy(m_ICloudButton.gameObject);
		}
		
		m_SelectionButtonList.Clear();
		for(int n = 0; n < m_ICloudImportButtonList.Count; n++){
			Destroy(m_ICloudImportButtonList[n].gameObject);
		}
		if(m_ICloudExit){
			Destroy(m_ICloudExit.gameObject);
		}
		m_ICloudImportButtonList.Clear();
	}
	
	void CleanUpCredits(){
		// Destroys the TextMesh of each line in each chunk and forgets the chunks; NextCredit
		// destroys the roots.
		for(int n = 0; n < m_CreditChunkList.Count; n++){
			for(int t = 0; t < m_CreditChunkList[n].m_TextList.Count; t++){
				Destroy(m_CreditChunkList[n].m_TextList[t].m_TextMesh);
			}
		}
		m_CreditChunkList.Clear();
	}
	
	/// <summary>
	/// this method initializes the Profile Display and gets the references of the profile data and the text management.
	/// </summary>
	public void InitProfileDisplayScene() {
		
		// Can run again on re-entry; CleanUp removes the previous copies first, so buttons are not
		// duplicated.
		Debug.Log("InitProfileDisplay");
		// can't use the awake method in this instance because we need all references our prefab objects had when it was instantiated
		
		if(m_ControlCenter == null){
			// Found once and kept; later calls reuse it.
			m_ControlCenter = (WS_ControlCenter) HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter");
		}
		
	 	CleanUp();
		
		// In landscape the logos start hidden; SetStates(PS_SELECTION) below starts their
		// animation.
		if(m_ControlCenter.LandscapeMode()){
			ShowLogos(false);
		}

		// make a new instance of the profile creation object to use for every enterance
		TextMesh text = (TextMesh)m_CreationButtonOriginal.FindChild("PlayerName").GetComponent(typeof(TextMesh));
		// The label is set on the original before cloning, so the copy carries the localized text.
		text.text = HelperFunctions.GetLocalization().GetLocalized(STR_CREATE_PROFILE, string.Empty);
		m_CreationButton = (Transform)Instantiate(m_CreationButtonOriginal, m_CreationButtonOriginal.position, m_CreationButtonOriginal.rotation);
		m_CreationButton.parent = m_Root.transform;
		
		// make a new instance of the icloud menu button to use for every enterance

		m_ICloudButton = (Transform)Instantiate(m_ICloudButtonOriginal, m_ICloudButtonOriginal.position, m_ICloudButtonOriginal.rotation);
		m_ICloudButton.parent = m_Root.transform;
		
		GameObject profileManagerGObject = GameObject.Find(STR_WS_PROFILE_MANAGER);
		m_ProfileMgr = (WS_ProfileManager)profileManagerGObject.GetComponent(STR_WS_PROFILE_MANAGER);

		GameObject profileHandlerGObject = GameObject.Find(STR_WS_PROFILE_HANDLER);
		// Without the handler object the profile count is 0 and no selection buttons are built;
		// m_ProfileHandler keeps its earlier value.
		if(profileHandlerGObject){
			m_ProfileHandler = (WS_ProfileHandler)profileHandlerGObject.GetComponent(STR_WS_PROFILE_HANDLER);
			m_iUsedProfiles = m_ProfileHandler.GetProfileQuantity();
		}else{
			m_iUsedProfiles = 0;
		}
		
		// SetStates runs before CreateSelectionMenu, while m_SelectionButtonList is still empty,
		// so its layout switch is skipped except in the zero profile case; CreateSelectionMenu
		// then adds and animates the buttons. If the state is already PS_SELECTION, SetStates does
		// nothing.
		SetStates(PROFILESTATE.PS_SELECTION);
		m_ControlCenter.SetAlphaMask(m_TransparentBG);
		CreateSelectionMenu();

		m_DeleteText.text = HelperFunctions.GetLocalization().GetLocalized(STR_DELETE_INFORMATION, string.Empty);
		
	}
	
	/// <summary>
	/// Builds one button copy per local profile, filling name, daily highscore, icon, rank icon and
	/// rank name from the handler, then starts the layout animation for that count.
	/// SetActiveProfile(i) is called for each profile, so the last one stays active.
	/// </summary>
	void CreateSelectionMenu() {
		string strName = string.Empty;
		string strScore = string.Empty;

		if (m_iUsedProfiles > 0) {
			for (int i = 0; i < m_iUsedProfiles; i++) {
				Transform newSelectionButton = (Transform)Instantiate(m_SelectionButton, m_SelectionButton.position, m_SelectionButton.rotation);
				newSelectionButton.parent = m_Root.transform;

				// destroy icloudbutton because its not needed in the selection menu
				GameObject tmp = newSelectionButton.FindChild("Button_iCloud").gameObject;
				Destroy(tmp);

				ButtonScript BS = (ButtonScript)newSelectionButton.GetComponent("ButtonScript");
				m_ProfileHandler.SetActiveProfile(i);
				strName = m_ProfileHandler.GetUserData(STR_NAME);
				
				
				// Shows the score of daily highscore entry 0 as the button's score text.
				ScoreData highscore = m_ProfileHandler.GetDailyHighscore(0);
				strScore = highscore.score.ToString();
					
				BS.SetButtonText(strName);
				
				Transform BrainCapacity = newSelectionButton.FindChild(STR_SCORE_DISPLAY);
				if (BrainCapacity) {
					TextMesh setScore = (TextMesh)BrainCapacity.GetComponent(STR_TEXT_MESH);
					if(setScore){
						setScore.text = strScore;
					}
				}
				BS.SetButtonIconTex(m_ProfileHandler.GetPlayerIcon());

				Transform RankIcon = newSelectionButton.FindChild("RankIcon");
				if(RankIcon){
					RankIcon.renderer.material.mainTexture = m_ProfileHandler.GetPlayerRankIcon();
				}
				Transform PlayerRankName = newSelectionButton.FindChild("PlayerRank");
				if(PlayerRankName){
					TextMesh setRankName = (TextMesh)PlayerRankName.GetComponent(STR_TEXT_MESH);
					if(setRankName){
						setRankName.text = m_ProfileHandler.GetPlayerRankName();
					}
				}

				// The index travels as text in the callback, and ProcessButtonDown parses it back
				// with Convert.ToInt32.
				BS.m_strCallbackParam = i.ToString();
				BS.m_strIdent = PROFILESELECTIONBUTTON;

				// Delete Button
				BS = (ButtonScript)newSelectionButton.FindChild("Button_Delete").GetComponent("ButtonScript");
				BS.m_strCallbackParam = i.ToString();
				
				BS = (ButtonScript)newSelectionButton.FindChild("Button_iCloud").GetComponent("ButtonScript");
				BS.m_strCallbackParam = i.ToString();
				BS.m_strIdent = ICLOUD_ACTIVE;
				BS.m_strToolTipIdent = "store_icloud";
				BS.m_strBlockedToolTipParam = string.Empty;

				m_SelectionButtonList.Add(newSelectionButton);
			}
		}
		// The cloud button flies in at anchor 4 only when cloud files exist.
		if(WS_ProfileHandlerICloud.FileCount() > 0){
			AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript, m_EvenStartAnchor[4], m_EvenEndAnchor[4]);
			m_ICloudButtonVisible = true;
		}else {
			m_ICloudButtonVisible = false;
		}
		
		// Layout by button count, creation button included. With 0 profiles the creation button
		// sits alone at Odd 1; 1 profile uses Even 1 and 2; 2 profiles use Odd 0 to 2; 3 use Even
		// 0 to 3. With 4 profiles they fill Even 0 to 3 and the creation button is not placed.
		switch (m_iUsedProfiles) {
		case 0:
			AnimPosition PosScript = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript, m_OddStartAnchor[1], m_OddEndAnchor[1]);
			break;
		case 1:
			AnimPosition PosScript1 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript1, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
			AnimPosition PosScript2 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript2, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
			break;
		case 2:
			AnimPosition PosScript3 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript3, m_OddStartAnchor[0], m_OddEndAnchor[0]);
			AnimPosition PosScript4 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript4, m_OddStartAnchor[1], m_OddEndAnchor[1]);
			AnimPosition PosScript5 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript5, m_OddStartAnchor[2], m_OddEndAnchor[2]);
			break;
		case 3:
			AnimPosition PosScript6 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript6, m_EvenStartAnchor[0], m_EvenEndAnchor[0]);
			AnimPosition PosScript7 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript7, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
			AnimPosition PosScript8 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript8, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
			AnimPosition PosScript9 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript9, m_EvenStartAnchor[3], m_EvenEndAnchor[3]);
			break;
		case 4:
			AnimPosition PosScript10 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript10, m_EvenStartAnchor[0], m_EvenEndAnchor[0]);
			AnimPosition PosScript11 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript11, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
			AnimPosition PosScript12 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript12, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
			AnimPosition PosScript13 = (AnimPosition)m_SelectionButtonList[3].FindChild("AnimTransformIn").GetComponent("AnimPosition");
			PosSelectionButton(PosScript13, m_EvenStartAnchor[3], m_EvenEndAnchor[3]);
			break;
		// More than four profiles get no animation.
		default:
			break;
		}
	}
	
	private void CreateICloudMenu() {
		// Rebuilds the cloud menu from scratch: the old import buttons and the exit button are
		// destroyed, then one button is created per cloud file with its name and date. Both its
		// delete and import buttons carry the file index.
		for(int n = 0; n < m_ICloudImportButtonList.Count; n++){
			Destroy(m_ICloudImportButtonList[n].gameObject);
		}
		if(m_ICloudExit){
			Destroy(m_ICloudExit.gameObject);
		}
		
		m_ICloudImportButtonList.Clear();
		
		string strName = string.Empty;
		int iUsedProfiles = WS_ProfileHandlerICloud.FileCount();
		
		for (int i = 0; i < iUsedProfiles; i++) {
			Transform newImportButton = (Transform)Instantiate(m_ICloudImportButton, m_ICloudImportButton.position, m_ICloudImportButton.rotation);
			newImportButton.parent = m_Root.transform;
			TextMesh tm = (TextMesh)newImportButton.FindChild("PlayerName").GetComponent(STR_TEXT_MESH);
			strName = WS_ProfileHandlerICloud.GetFileName(i);
			tm.text = strName;
			tm = (TextMesh)newImportButton.FindChild("Date").GetComponent(STR_TEXT_MESH);
			System.DateTime tmp =  WS_ProfileHandlerICloud.GetDate(i);
			string datetime = PlayerStatistics.GetDateString(tmp);
			// Appends the time as two-digit hours and minutes, so 9:05 shows as "09:05".
			datetime += " / " + tmp.Hour.ToString("00") + ":" + tmp.Minute.ToString("00");
			tm.text = datetime;
				
			ButtonScript BS = (ButtonScript)newImportButton.FindChild("Button_Delete").GetComponent("ButtonScript");
			BS.m_strCallbackParam = i.ToString();
			BS.m_strToolTipIdent = "remove_icloud";
			BS.m_strBlockedToolTipParam = string.Empty;
			
			BS = (ButtonScript)newImportButton.FindChild("Button_Import").GetComponent("ButtonScript");
			BS.m_strCallbackParam = i.ToString();
			BS.m_strToolTipIdent = "import_icloud"; 
			BS.m_strBlockedToolTipParam = string.Empty;
			
			m_ICloudImportButtonList.Add(newImportButton);
		}
		// The exit button always takes anchor 4. Import buttons use the selection parity layout
		// without a creation button: 1 at Odd 1, 2 at Even 1 and 2, 3 at Odd 0 to 2, 4 at Even 0
		// to 3.
		m_ICloudExit = (Transform)Instantiate(m_ICloudExitOriginal, m_ICloudExitOriginal.position, m_ICloudExitOriginal.rotation);
		m_ICloudExit.parent = m_Root.transform;

		AnimPosition PosScript = (AnimPosition)m_ICloudExit.FindChild("AnimTransformIn").GetComponent("AnimPosition");
		PosSelectionButton(PosScript, m_EvenStartAnchor[4], m_EvenEndAnchor[4]);
		switch (iUsedProfiles) {
			case 1:
				AnimPosition PosScript1 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript1, m_OddStartAnchor[1], m_OddEndAnchor[1]);
				break;
			case 2:
				AnimPosition PosScript2 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript2, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
				AnimPosition PosScript2b = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript2b, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
				break;
			case 3:
				AnimPosition PosScript3 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript3, m_OddStartAnchor[0], m_OddEndAnchor[0]);
				AnimPosition PosScript4 = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript4, m_OddStartAnchor[1], m_OddEndAnchor[1]);
				AnimPosition PosScript5 = (AnimPosition)m_ICloudImportButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript5, m_OddStartAnchor[2], m_OddEndAnchor[2]);
				break;
			case 4:
				AnimPosition PosScript6 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript6, m_EvenStartAnchor[0], m_EvenEndAnchor[0]);
				AnimPosition PosScript7 = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript7, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
				AnimPosition PosScript8 = (AnimPosition)m_ICloudImportButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript8, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
				AnimPosition PosScript9 = (AnimPosition)m_ICloudImportButtonList[3].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript9, m_EvenStartAnchor[3], m_EvenEndAnchor[3]);
				break;
			default:
				break;
		}
	}
	
	void PosSelectionButton(AnimPosition PosScript, Transform Anchor1, Transform Anchor2){
		// Passing the start then the end anchor animates a button in, and passing them swapped
		// animates it out; every layout method relies on this.
		PosScript.m_StartPos = Anchor1;
		PosScript.m_EndPos = Anchor2;
		PosScript.StartAnimation();
	}
	
	/// <summary>
	/// Enters the wS tutorial now.
	/// </summary>
	public void EnterWSTutorialNow(){
		m_ControlCenter.EnterWSTutorialNow();
	}

	/// <summary>
	/// Buttons the down.
	/// </summary>
	/// <param name="strIdent">String ident.</param>
	/// <param name="strCallback">String callback.</param>
	public override void ButtonDown(string strIdent, string strCallback){
		// just using one frame of the time available, to prevent ressourceflood-bug
		bd_strIdent = strIdent;
		// Only stores the press; ProcessButtonDown handles it on a later Update, and a second
		// press before then overwrites the first.
		bd_strArg = strCallback;
		bd_process = 1;
	}
	
	void ProcessButtonDown(){
		// bd_process 1 becomes 0 on the first call, which returns, and -1 on the second call,
		// which handles the press; so a press is handled on the second Update after ButtonDown.
		if(bd_process < 0) return;
		bd_process--;
		if(bd_process >= 0) return;
		
		string strIdent = bd_strIdent;
		string strCallback = bd_strArg;
		
		// Quit menu buttons are handled here, and the dispatch below still runs, acting only on
		// its own idents.
		if(m_eState == PROFILESTATE.PS_QUITMENU){
			QuitMenuButtonDown(strIdent, strCallback);
		}
		

		// In PS_PLAYERDATA this method handles no button.
		if(m_eState != PROFILESTATE.PS_PLAYERDATA){

			if(strIdent.Equals(PROFILESELECTIONBUTTON)){

				if(strCallback.Equals(STR_DELETE)){
					SetStates(PROFILESTATE.PS_DELETION);
				}else if(strCallback.Equals(STR_CANCEL)){
					btnCancelPressed();
				}else{
					// Any other parameter must be a profile index; non-numeric text makes
					// Convert.ToInt32 throw a FormatException. Indexes at or above the profile
					// count are ignored.
					int iSelectedProfile = System.Convert.ToInt32(strCallback);
					
					if(iSelectedProfile < m_iUsedProfiles){
						// Logs in the chosen profile, passes the stored player name to the manager
						// and clears it, then leaves the profile screen.
						m_ProfileHandler.SetActiveProfile(m_ProfileHandler.GetProfileStringByIdx(iSelectedProfile));
						m_ProfileHandler.UserLoggedIn();
						m_ProfileMgr.SetCurrentPlayerName(m_strPlayerName);
						m_strPlayerName = null;
						Exit(false);
						m_ControlCenter.BlockQuitMenu(true);
					}
				}
				

			}else if(strIdent.Equals(PROFILECREATIONBUTTON)) {

				LoadEnterNameScreen();

			}else if(strIdent.Equals(STR_CREATE)){

				if(strCallback.Equals(STR_CREATE)){
					// starts Profile Creation Process
					EnterPressed();
					// The keyboard is hidden after EnterPressed, and the name is passed to the
					// manager even when EnterPressed returned early.
					m_ControlCenter.HideKbd();
					m_ProfileMgr.SetCurrentPlayerName(m_strPlayerName);
				}else if(strCallback.Equals(STR_CANCEL)){
					// transit to previous state
					m_ControlCenter.HideKbd();
					btnCancelPressed();
				}else if(strCallback.Equals(STR_DELETE)) {

					if (!m_ControlCenter.KbdVisible()) {
						// method not working for android devices, thats why the visibility has to be determined here
						m_ControlCenter.KbdSetText(m_StoreKeyboardText);
						// Reopens the keyboard with the last mirrored text, so Update's length
						// comparison continues from the same text.
						m_ControlCenter.ShowKbd();
					}

				}

			}else if (strIdent.Equals(PROFILEDELETIONBUTTON)) {

				// Abort returns to the screen the dialog came from: local dialogs rebuild the
				// selection screen, while cloud remove and cloud import go back to the cloud menu.
				if(strCallback.Equals(PROFILEDELETIONABORT)) {
					if(m_eState == PROFILESTATE.PS_DELETION || 
			   	   m_eState == PROFILESTATE.PS_ASK_CLOUDSAVE || 
			   	   m_eState == PROFILESTATE.PS_ASK_CLOUDNOTPOSSIBLE){
						// InitProfileDisplayScene already enters PS_SELECTION, so the next call
						// returns at the same-state check.
						InitProfileDisplayScene();
						SetStates(PROFILESTATE.PS_SELECTION);
			   	   }else if(m_eState == PROFILESTATE.PS_ASK_CLOUDREMOVE
			   	   || m_eState == PROFILESTATE.PS_ASK_CLOUDIMPORT){
						SetStates(PROFILESTATE.PS_ICLOUD_MENU);
			   	   }
					
				} else if (strCallback.Equals(PROFILEDELETIONOK)) {
					
					// OK acts on the dialog being shown. Deletion passes through PS_IDLE first,
					// which removes the dialog, so InitProfileDisplayScene can then enter
					// PS_SELECTION and rebuild the buttons from the new count.
					if(m_eState == PROFILESTATE.PS_DELETION){
				
						m_ProfileHandler.SetActiveProfile(m_ProfileHandler.GetProfileStringByIdx(m_iProfileToDelete));
						m_ProfileHandler.DeleteProfile();
						SetStates(PROFILESTATE.PS_IDLE);
						InitProfileDisplayScene();
					}else if(m_eState == PROFILESTATE.PS_ASK_CLOUDSAVE){
						// Cloud save applies only to an index that names a local profile.
						if(m_RequestedICloudIdx < m_iUsedProfiles){
							m_ProfileHandler.CopyToICloud(m_ProfileHandler.GetProfileStringByIdx(m_RequestedICloudIdx));
						}
						ShowICloudMenu();
					}else if(m_eState == PROFILESTATE.PS_ASK_CLOUDNOTPOSSIBLE){
						InitProfileDisplayScene();
						SetStates(PROFILESTATE.PS_SELECTION);
					}else if(m_eState == PROFILESTATE.PS_ASK_CLOUDREMOVE){
						string UpdateDirectory = WS_ProfileHandlerICloud.GetFileName(m_RequestedICloudIdx);
						m_ProfileHandler.RemoveFromICloud(UpdateDirectory);
						// Removing the last cloud file leaves for the selection screen; otherwise
						// the cloud menu is entered again and rebuilt.
						if(WS_ProfileHandlerICloud.FileCount() <= 0){
							CloseICloudMenu();
						}else {
							ShowICloudMenu();
						}
					}else if(m_eState == PROFILESTATE.PS_ASK_CLOUDIMPORT){
						string UpdateDirectory = WS_ProfileHandlerICloud.GetFileName(m_RequestedICloudIdx);
						m_ProfileHandler.ImportFromICloud(UpdateDirectory);
						
						// After an import the selection buttons are rebuilt from the new profile
						// count; they are destroyed first because CreateSelectionMenu only adds.
						for(int n = 0; n < m_SelectionButtonList.Count; n++){
							Destroy(m_SelectionButtonList[n].gameObject);
						}
						m_SelectionButtonList.Clear();
						CloseICloudMenu();
						m_iUsedProfiles = m_ProfileHandler.GetProfileQuantity();
						CreateSelectionMenu();
					}
					
					
				} else {
					// A bare number is the profile index from a delete button; it is remembered,
					// made active, and the question text is built.
					int iProfileToDelete = System.Convert.ToInt32(strCallback);
					
					if(iProfileToDelete < m_iUsedProfiles){
						m_iProfileToDelete = iProfileToDelete;
						m_ProfileHandler.SetActiveProfile(m_ProfileHandler.GetProfileStringByIdx(m_iProfileToDelete));
						SetQuestionFrame();
					}
					
				}

			}else if (strIdent.Equals(STR_GENDER)) {

				if(strCallback.Equals(STR_BACK)){

					LoadEnterNameScreen();

				} else if(strCallback.Equals(FEMALE)) {

					// The chosen gender's button is shown blocked and the other one freed before
					// the icon screen loads.
					m_FemaleButton.SetBlockTex(true);
					m_MaleButton.SetBlockTex(false);
					m_strGender = FEMALE;
					LoadPlayerIconScreen();

				} else if(strCallback.Equals(MALE)) {

					m_FemaleButton.SetBlockTex(false);
					m_MaleButton.SetBlockTex(true);
					m_strGender = MALE;
					LoadPlayerIconScreen();
				}

			}else if (strIdent.Equals(STR_ICON)) {

				if(strCallback.Equals(STR_BACK)){

					LoadEnterGenderScreen();

				}else{
					Debug.Log("***** profile icon release *****");

					// The parameter is the icon index, used both to highlight m_IconButtonArray
					// and as the stored icon value.
					int iCallback = System.Convert.ToInt32(strCallback);
					
					foreach(ButtonScript b in m_IconButtonArray){
						b.SetBlockTex(false);
					}
					m_IconButtonArray[iCallback].SetBlockTex(true);
					
					m_iSelectedIcon = iCallback;
					
					// Picking an icon completes creation: the profile is created under the typed
					// name with gender, icon and login data, then Exit(true) leaves the screen.
					m_ProfileHandler.CreateProfile(m_InputNameText.text);
					m_ProfileHandler.SetUserData(STR_GENDER, m_strGender);
					m_ProfileHandler.SetUserData(STR_ICON, m_iSelectedIcon.ToString());
					m_ProfileHandler.SetServerLoginData(m_InputNameText.text, string.Empty);
					
					Exit(true);
				}
			}else if(strIdent.Equals("color_change_quit")){
                // These idents come from the change windows; each closes the window with
                // SetInactive named as the follow-up.
                m_ControlCenter.GameWindowPopOut(this, "SetInactive", string.Empty);
            }else if(strIdent.Equals("country_change_ok")){
                    // The drop down index selects from m_CountryToIdentList, and the key, not the
                    // shown name, is stored as "country".
                    m_strCountry = m_CountryToIdentList[m_DropDownChangeCountry.GetSelectedItemIndex()].m_Ident;
					m_ProfileHandler.SetUserData("country", m_strCountry);
                m_ControlCenter.GameWindowPopOut(this, "SetInactive", string.Empty);
            }else if(strIdent.Equals("color_change")){
                // The parameter is the color index, stored as text.
                m_iIconParam = System.Convert.ToInt32(strCallback);
				m_ProfileHandler.SetUserData("color", m_iIconParam.ToString());
                m_ControlCenter.GameWindowPopOut(this, "SetInactive", string.Empty);
            }

		}
	}

	/// <summary>
	/// Shows the change color.
	/// </summary>
	public void ShowChangeColor()
    {
        // SetStates has no setup case for these states, so only the old state's teardown runs and
        // the new state is recorded.
        SetStates(PROFILESTATE.PS_CHANGE_COLOR);
    }

	/// <summary>
	/// Shows the change country.
	/// </summary>
	public void ShowChangeCountry()
    {
        SetStates(PROFILESTATE.PS_CHANGE_COUNTRY);
    }

	/// <summary>
	/// Sets the inactive.
	/// </summary>
	public void SetInactive() {
        // The current state's teardown runs, then PS_INACTIVE moves m_Root away.
        SetStates(PROFILESTATE.PS_INACTIVE);
    }

	/// <summary>
	/// Buttons the release.
	/// </summary>
	/// <param name="strIdent">String ident.</param>
	/// <param name="strArg">String arg.</param>
	public override void ButtonRelease(string strIdent, string strArg){
	}
	
	/// <summary>
	/// Processes the finished events.
	/// </summary>
	/// <param name="strIdent">String ident.</param>
	public override void EventFinished(string strIdent){

		Debug.Log("callback received" + strIdent);
		
		// When the introduction sequence finishes, the state moves from PS_FIRST_WELCOME to
		// PS_CREATION_NAME, which shows the name plane; the quit menu is unblocked and the
		// creation sequence started.
		if(strIdent == "Prof_Introduction") {

			SetStates(PROFILESTATE.PS_CREATION_NAME);
			
			// SequenceScript is looked up by object name only if it is not assigned.
			if(!m_SequenceScript){
                GameObject tmp = GameObject.Find("SequenceRoot");
                if(tmp){
					m_SequenceScript = (SequenceScript) tmp.GetComponent("SequenceScript");
				}
			}
			
			m_ControlCenter.BlockQuitMenu(false);
			m_ControlCenter.GetEventMgr().StartSequence("Prof_ProfileCreation");

        }else if(strIdent.Equals("Chars_Dailytest_Aborted")){
			EnterWSTutorialNow();
		}

	}
	
	private void SetStates(PROFILESTATE newState) {
		
		// Re-entering the current state is ignored, so a caller that needs the setup again must
		// change m_eState first, as RestartGame does.
		if(m_eState == newState) return;
		
		// clean up states
        // testing clean up of unloaded assets
        Resources.UnloadUnusedAssets();
        // Teardown of the state being left; just above, every transition also asks Unity to unload
        // unused assets.
        switch (m_eState) {
		case PROFILESTATE.PS_INACTIVE:
            // Undoes the +7000 applied when PS_INACTIVE was entered.
            m_Root.transform.Translate(-TRANSLATION_DISTANCE_INACTIVE, 0.0f, 0.0f);
			break;
		case PROFILESTATE.PS_PLAYERDATA:

				// Leaving a player data question stores the answer and hides its plane.
				switch (m_QuestionIndex){
				case PLAYERDATA.PD_COLOR:

                        m_CreationColorPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
						HelperFunctions.ActivateRecursively(m_CreationColorPlane, false);
						// The color answer is the last color index chosen.
						m_ProfileHandler.SetUserData(COLOR, m_iIconParam.ToString());

					break;
				case PLAYERDATA.PD_COUNTRY:
				
						m_CreationCountryPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
						HelperFunctions.ActivateRecursively(m_CreationCountryPlane, false);
						m_ProfileHandler.SetUserData(COUNTRY, m_strCountry);
					
					break;
				default:   // all other pdq questions

					// Text questions block keyboard input again until LoadEnterNameScreen clears
					// it.
					m_bInputBlocked = true;
					
					UnityEngine.Transform tplane = null;
					TextMesh tText = null;

					string strGoldKey = null;
				
					// Only city, hobby and food reach this branch, since color and country are
					// handled above; each has its own plane and user data key.
					if(m_QuestionIndex == PLAYERDATA.PD_FOOD){
						tplane = m_CreationFoodPlane;
						strGoldKey = FOOD;
					}else if(m_QuestionIndex == PLAYERDATA.PD_HOBBY){
						tplane = m_CreationHobbyPlane;
						strGoldKey = HOBBY;
					}else if(m_QuestionIndex == PLAYERDATA.PD_CITY){
						tplane = m_CreationCityPlane;
						strGoldKey = CITY;
					}
				
					// Store Player Data on Gold
					m_ProfileHandler.SetUserData(strGoldKey, m_CurrentTextInputDisplay.text);
				
					// The plane's TextInput child is cleared, so the next question starts empty.
					tText = (TextMesh)tplane.Find("TextInput").GetComponent(STR_TEXT_MESH);
					tText.text = string.Empty;

					tplane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
					HelperFunctions.ActivateRecursively(tplane, false);

					break;
				}

			break;

		case PROFILESTATE.PS_IDLE:
			break;
		case PROFILESTATE.PS_SELECTION:
			// Leaving selection hides the logos unless the cloud menu opens, and moves the profile
			// buttons out.
			if(newState != PROFILESTATE.PS_ICLOUD_MENU){
					ShowLogos(false);
				}
				
				MoveProfilesAway();
				
				// Any target not in this list, such as PS_CREATION_NAME from the create button, is
				// replaced by PS_FIRST_WELCOME plus the introduction event, and the method returns
				// before the requested setup runs. EventFinished, on "Prof_Introduction", later
				// calls SetStates(PS_CREATION_NAME) from PS_FIRST_WELCOME, which takes the
				// slide-in path.
				if (newState != PROFILESTATE.PS_DELETION && 
					newState != PROFILESTATE.PS_INACTIVE && 
					newState != PROFILESTATE.PS_QUITMENU &&
					newState != PROFILESTATE.PS_ICLOUD_MENU &&
					newState != PROFILESTATE.PS_ASK_CLOUDSAVE &&
					newState != PROFILESTATE.PS_ASK_CLOUDIMPORT &&
					newState != PROFILESTATE.PS_ASK_CLOUDREMOVE &&
					newState != PROFILESTATE.PS_ASK_CLOUDNOTPOSSIBLE)
				{
					
					m_eState = PROFILESTATE.PS_FIRST_WELCOME;
                    m_ControlCenter.BlockQuitMenu(true);
                    m_ControlCenter.TriggerEvent("Prof_Introduction", this);
					return;
				}
			break;
		case PROFILESTATE.PS_ICLOUD_MENU:
			// Returning to selection keeps the logos; any other target hides them.
			if(newState != PROFILESTATE.PS_SELECTION){
				ShowLogos(false);
			}
                
            MoveICloudMenuAway();
				
			break;
		case PROFILESTATE.PS_FIRST_WELCOME:
			break;
		case PROFILESTATE.PS_CREATION_NAME:
			// Going to gender rotates the game window, and ShowGenderHideName swaps the planes.
			// Going to selection or the quit menu slides the name plane out and frees its textures
			// at once.
			if (newState == PROFILESTATE.PS_CREATION_GENDER && m_eState != PROFILESTATE.PS_QUITMENU) {

                    m_ControlCenter.GameWindowRotate(this, "ShowGenderHideName", string.Empty);

            } else if(newState == PROFILESTATE.PS_SELECTION || newState == PROFILESTATE.PS_QUITMENU){

				m_CreationNamePlane.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
					
				HelperFunctions.ActivateRecursively(m_CreationNamePlane,false);	

					m_NameBG.renderer.material.mainTexture = null;
					m_NameFG.renderer.material.mainTexture = null;

			}
			break;
		case PROFILESTATE.PS_CREATION_GENDER:
			// Going back to name rotates the window back, with ShowNameHideGender as follow-up;
			// going to selection hides the gender plane directly.
			if (newState == PROFILESTATE.PS_CREATION_NAME) {

                    m_ControlCenter.GameWindowRotateBack(this, "ShowNameHideGender", string.Empty);

            }else if(newState == PROFILESTATE.PS_SELECTION){

				m_CreationGenderPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
					
				HelperFunctions.ActivateRecursively(m_CreationGenderPlane,false);

					m_GenderBG.renderer.material.mainTexture = null;
					m_GenderFG.renderer.material.mainTexture = null;

			}
			break;
		case PROFILESTATE.PS_CREATION_PLAYERICON:
			// Going back to gender rotates with ShowGenderHidePlayerIcon; going to selection or
			// inactive hides the icon plane directly.
			if (newState == PROFILESTATE.PS_CREATION_GENDER) {

                    m_ControlCenter.GameWindowRotateBack(this, "ShowGenderHidePlayerIcon", string.Empty);

            }else if(newState == PROFILESTATE.PS_SELECTION || newState == PROFILESTATE.PS_INACTIVE){

				m_CreationPlayerIconPlane.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
					
				HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane,false);
				
					m_IconBG.renderer.material.mainTexture = null;
					m_IconFG.renderer.material.mainTexture = null;


			}
			break;
		case PROFILESTATE.PS_DELETION:
		// All dialog states share the deletion plane, so leaving any of them slides it out and
		// frees its texture.
		case PROFILESTATE.PS_ASK_CLOUDSAVE:
		case PROFILESTATE.PS_ASK_CLOUDREMOVE:
		case PROFILESTATE.PS_ASK_CLOUDIMPORT:
		case PROFILESTATE.PS_ASK_CLOUDNOTPOSSIBLE:
			
				m_DeletionPlane.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
				HelperFunctions.ActivateRecursively(m_DeletionPlane,false);
				
				m_DeletionBG.renderer.material.mainTexture = null;
			
			break;
		// The quit menu's own teardown happens in SetMenuState.
		case PROFILESTATE.PS_QUITMENU:
				
			break;
		default:
			break;
		}

		// activate states
		
		switch (newState) {
		case PROFILESTATE.PS_INACTIVE:
			
			// Entering inactive hides the logos, moves the buttons out, deactivates every creation
			// plane, frees their textures and moves the whole root away by 7000.
			if(m_ControlCenter.LandscapeMode()){
				ShowLogos(false);
			}
			MoveProfilesAway();

			// cleanup on Create Player
			HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane,false);
			HelperFunctions.ActivateRecursively(m_CreationGenderPlane,false);
			HelperFunctions.ActivateRecursively(m_CreationNamePlane,false);
					
					m_NameBG.renderer.material.mainTexture = null;
					m_NameFG.renderer.material.mainTexture = null;
						
					m_GenderBG.renderer.material.mainTexture = null;
					m_GenderFG.renderer.material.mainTexture = null;
					
					m_IconBG.renderer.material.mainTexture = null;
					m_IconFG.renderer.material.mainTexture = null;

			m_Root.transform.Translate(TRANSLATION_DISTANCE_INACTIVE, 0.0f, 0.0f);

			break;
		case PROFILESTATE.PS_PLAYERDATA:

			break;								
		case PROFILESTATE.PS_IDLE:

				// Idle shows no plane; only the mask is made transparent.
				SetAlphaTex(m_TransparentBG);
				
			break;
		case PROFILESTATE.PS_SELECTION:
			
			// Selection setup starts the logos in landscape, clears lasting bubbles, rescans cloud
			// files and animates the existing buttons back in with the same layout as
			// CreateSelectionMenu.
			if(m_ControlCenter.LandscapeMode()){
				StartLogoAnimation();
			}
			m_ControlCenter.m_CharacterManager.CleanUpPersistenBubbles();


			// CheckFiles refreshes the cloud list before FileCount decides about the cloud button.
			WS_ProfileHandlerICloud.CheckFiles();
			if(WS_ProfileHandlerICloud.FileCount() > 0){
				AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript, m_EvenStartAnchor[4], m_EvenEndAnchor[4]);
				m_ICloudButtonVisible = true;
			}else {
				m_ICloudButtonVisible = false;
			}
			
			if(m_iUsedProfiles == 0){
				AnimPosition PosScript = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosScript.m_StartPos = m_OddStartAnchor[1];
				PosScript.m_EndPos = m_OddEndAnchor[1];
				PosScript.StartAnimation();
			}
			else if(m_SelectionButtonList.Count > 0){
				switch (m_iUsedProfiles) {
				case 1:
					AnimPosition PosScript1 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript1, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
					AnimPosition PosScript2 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript2, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
					break;
				case 2:
					AnimPosition PosScript3 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript3, m_OddStartAnchor[0], m_OddEndAnchor[0]);
					AnimPosition PosScript4 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript4, m_OddStartAnchor[1], m_OddEndAnchor[1]);
					AnimPosition PosScript5 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript5, m_OddStartAnchor[2], m_OddEndAnchor[2]);
					break;
				case 3:
					AnimPosition PosScript6 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript6, m_EvenStartAnchor[0], m_EvenEndAnchor[0]);
					AnimPosition PosScript7 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript7, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
					AnimPosition PosScript8 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript8, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
					AnimPosition PosScript9 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript9, m_EvenStartAnchor[3], m_EvenEndAnchor[3]);
					break;
				case 4:
					AnimPosition PosScript10 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript10, m_EvenStartAnchor[0], m_EvenEndAnchor[0]);
					AnimPosition PosScript11 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript11, m_EvenStartAnchor[1], m_EvenEndAnchor[1]);
					AnimPosition PosScript12 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript12, m_EvenStartAnchor[2], m_EvenEndAnchor[2]);
					AnimPosition PosScript13 = (AnimPosition)m_SelectionButtonList[3].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript13, m_EvenStartAnchor[3], m_EvenEndAnchor[3]);
					break;
				default:
					break;
				}
			}
				SetAlphaTex(m_TransparentBG);

			break;

			case PROFILESTATE.PS_ICLOUD_MENU:
				
				if(m_ControlCenter.LandscapeMode()){
					StartLogoAnimation();
				}
				// The cloud buttons are rebuilt each time the menu is entered.
				CreateICloudMenu();
				SetAlphaTex(m_TransparentBG);
				
				break;
				
		case PROFILESTATE.PS_CREATION_NAME:

            // Name setup pops in the game window, points input at the name mesh and reopens the
            // keyboard with the stored text.
            m_ControlCenter.GameWindowPopIn();

                m_CurrentTextInputDisplay = m_InputNameText;

				m_ControlCenter.KbdSetText(m_StoreKeyboardText);
				m_ControlCenter.ShowKbd();
            
			HelperFunctions.ActivateRecursively(m_CreationNamePlane, true);
			
			// Coming back from a later creation step rotates the window back and steps the
			// sequence back. Coming from selection, welcome or the quit menu slides the plane in
			// with its textures and plays its animations.
			if (m_eState != PROFILESTATE.PS_SELECTION && 
				m_eState != PROFILESTATE.PS_FIRST_WELCOME && 
				m_eState != PROFILESTATE.PS_QUITMENU) {

                    m_ControlCenter.GameWindowRotateBack(this, "ShowNameHideGender", string.Empty);
					if(m_eState != PROFILESTATE.PS_QUITMENU){
						m_ControlCenter.GetEventMgr().SequenceStep(false);
					}else {
						m_ControlCenter.GetEventMgr().SequenceStep(false);
						m_ControlCenter.GetEventMgr().SequenceStep(true);
					}
            } else {
			
				// Matches TRANSLATION_DISTANCE, so the later slide-out returns the plane to its
				// start.
				m_CreationNamePlane.Translate(-100.0f, 0f, 0f);

					// set background for plane
					Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[2]);
					m_NameBG.renderer.material.mainTexture = bgTex;
					SetAlphaTex(bgTex);

					Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[2]);
					m_NameFG.renderer.material.mainTexture = fgTex;
					
					m_NameFadingScript.StartAnimation();
					m_NamePositionScript.StartAnimation();
			}
		
			break;
		case PROFILESTATE.PS_CREATION_GENDER:
			// Coming forward from name steps the sequence forward and rotates to gender. From
			// other states the sequence steps back, and from the quit menu it steps back then
			// forward.
			if (m_eState == PROFILESTATE.PS_CREATION_NAME) {
					m_ControlCenter.GetEventMgr().SequenceStep(true);
                    m_ControlCenter.GameWindowRotate(this, "ShowGenderHideName", string.Empty);
			} else if(m_eState != PROFILESTATE.PS_QUITMENU){
					m_ControlCenter.GetEventMgr().SequenceStep(false);
				}else {
					m_ControlCenter.GetEventMgr().SequenceStep(false);
					m_ControlCenter.GetEventMgr().SequenceStep(true);
				}
			break;
		case PROFILESTATE.PS_CREATION_PLAYERICON:
			if (m_eState == PROFILESTATE.PS_CREATION_GENDER) {
					m_ControlCenter.GetEventMgr().SequenceStep(true);
                    m_ControlCenter.GameWindowRotate(this, "ShowPlayerIconHideGender", string.Empty);
			}else if(m_eState != PROFILESTATE.PS_QUITMENU){
					m_ControlCenter.GetEventMgr().SequenceStep(false);
				}else {
					m_ControlCenter.GetEventMgr().SequenceStep(false);
					m_ControlCenter.GetEventMgr().SequenceStep(true);
				}
				
				// The icon buttons receive their textures by index each time this screen opens.
				for(int i=0; i < m_IconButtonArray.Length; i++){
					m_IconButtonArray[i].SetButtonIconTex(m_PlayerIcons[i]);
				}
			break;
			
		case PROFILESTATE.PS_DELETION:
		case PROFILESTATE.PS_ASK_CLOUDSAVE:
		case PROFILESTATE.PS_ASK_CLOUDREMOVE:
		case PROFILESTATE.PS_ASK_CLOUDIMPORT:
		case PROFILESTATE.PS_ASK_CLOUDNOTPOSSIBLE:
			
			// Dialog setup pops in the window, activates the shared plane, hides the logos and the
			// cloud button, and moves the profile buttons out.
			m_ControlCenter.GameWindowPopIn();
			
			// set plane size and position
			HelperFunctions.ActivateRecursively(m_DeletionPlane, true);
			ShowLogos(false);
			
			if(m_iUsedProfiles > 0){
				
				if(m_ICloudButton && m_ICloudButtonVisible){
					AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosScript.m_StartPos = m_EvenEndAnchor[4];
					PosScript.m_EndPos = m_EvenStartAnchor[4];
					PosScript.StartAnimation();
					m_ICloudButtonVisible = false;
				}
				for(int i = 0; i < m_SelectionButtonList.Count; i ++){
					// Picks the anchor set by parity, as the layout did. An even profile count
					// other than 4, such as 2, means an odd number of buttons with the creation
					// button, so the Odd anchors are used; otherwise the Even anchors.
					if(m_iUsedProfiles % 2 == 0 && m_iUsedProfiles != 4){
						AnimPosition PosScriptOut = (AnimPosition)m_SelectionButtonList[i].FindChild("AnimTransformOut").GetComponent("AnimPosition");
						AnimPosition PosScriptIn = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
						
						PosScriptIn.m_StartPos = m_OddEndAnchor[i];
						PosScriptIn.m_EndPos = m_OddStartAnchor[i];
						
						PosScriptOut.m_StartPos = m_OddEndAnchor[i];
						PosScriptOut.m_EndPos = m_OddStartAnchor[i];
						PosScriptOut.StartAnimation();
						PosScriptIn.StartAnimation();
					}else{
						AnimPosition PosScriptOut = (AnimPosition)m_SelectionButtonList[i].FindChild("AnimTransformOut").GetComponent("AnimPosition");
						AnimPosition PosScriptIn = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
						
						PosScriptIn.m_StartPos = m_EvenEndAnchor[i];
						PosScriptIn.m_EndPos = m_EvenStartAnchor[i];
						
						PosScriptOut.m_StartPos = m_EvenEndAnchor[i];
						PosScriptOut.m_EndPos = m_EvenStartAnchor[i];
						PosScriptOut.StartAnimation();
						PosScriptIn.StartAnimation();
					}
				}
			}

			// Slides the dialog in by the same distance its teardown slides it out.
			m_DeletionPlane.Translate(-100.0f, 0f, 0f);

				Texture bgTex1 = HelperFunctions.LoadTextureFromResource(m_BGNames[5]);
				m_DeletionBG.renderer.material.mainTexture = bgTex1;
				SetAlphaTex(bgTex1);
			break;

		case PROFILESTATE.PS_QUITMENU:
			// The screen state is saved before m_eState becomes PS_QUITMENU, so HideQuitMenu can
			// return to it.
			m_ePreviousState = m_eState;
			SetMenuState(QUITMENUSTATE.QMS_IDLE);
			break;
		default:
			break;
		}
		
		m_eState = newState;
	}


		/// <summary>
		/// Reverse of the CreateICloudMenu layout, keyed on the number of import buttons built; the
		/// swapped anchors make each button fly back out.
		/// </summary>
		void MoveICloudMenuAway(){
			if(m_ICloudExit){
				AnimPosition PosScript = (AnimPosition)m_ICloudExit.FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript, m_EvenEndAnchor[4], m_EvenStartAnchor[4]);
			}
			int iUsedIcloudImports = m_ICloudImportButtonList.Count;
			switch (iUsedIcloudImports) {
			case 1:
				AnimPosition PosScript1 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript1, m_OddEndAnchor[1], m_OddStartAnchor[1]);
				break;
			case 2:
				AnimPosition PosScript2 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript2, m_EvenEndAnchor[1], m_EvenStartAnchor[1]);
				AnimPosition PosScript3 = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript3, m_EvenEndAnchor[2], m_EvenStartAnchor[2]);
				break;
			case 3:
				AnimPosition PosScript4 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript4, m_OddEndAnchor[0], m_OddStartAnchor[0]);
				AnimPosition PosScript5 = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript5, m_OddEndAnchor[1], m_OddStartAnchor[1]);
				AnimPosition PosScript6 = (AnimPosition)m_ICloudImportButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript6, m_OddEndAnchor[2], m_OddStartAnchor[2]);
				break;
			case 4:
				AnimPosition PosScript7 = (AnimPosition)m_ICloudImportButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript7, m_EvenEndAnchor[0], m_EvenStartAnchor[0]);
				AnimPosition PosScript8 = (AnimPosition)m_ICloudImportButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript8, m_EvenEndAnchor[1], m_EvenStartAnchor[1]);
				AnimPosition PosScript9 = (AnimPosition)m_ICloudImportButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript9, m_EvenEndAnchor[2], m_EvenStartAnchor[2]);
				AnimPosition PosScript10 = (AnimPosition)m_ICloudImportButtonList[3].FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript10, m_EvenEndAnchor[3], m_EvenStartAnchor[3]);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Reverse of the selection layout with the anchors swapped; it runs only when the creation
		/// button copy exists.
		/// </summary>
		void MoveProfilesAway(){
			
			if(m_ICloudButton && m_ICloudButtonVisible){
				AnimPosition PosScript = (AnimPosition)m_ICloudButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
				PosSelectionButton(PosScript, m_EvenEndAnchor[4], m_EvenStartAnchor[4]);
				m_ICloudButtonVisible = false;
			}
			if(m_CreationButton){
				switch (m_iUsedProfiles) {
				case 0:
					AnimPosition PosScript = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript, m_OddEndAnchor[1], m_OddStartAnchor[1]);
					break;
				case 1:
					AnimPosition PosScript1 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript1, m_EvenEndAnchor[1], m_EvenStartAnchor[1]);
					AnimPosition PosScript2 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript2, m_EvenEndAnchor[2], m_EvenStartAnchor[2]);
					break;
				case 2:
					AnimPosition PosScript3 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript3, m_OddEndAnchor[0], m_OddStartAnchor[0]);
					AnimPosition PosScript4 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript4, m_OddEndAnchor[1], m_OddStartAnchor[1]);
					AnimPosition PosScript5 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript5, m_OddEndAnchor[2], m_OddStartAnchor[2]);
					break;
				case 3:
					AnimPosition PosScript6 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript6, m_EvenEndAnchor[0], m_EvenStartAnchor[0]);
					AnimPosition PosScript7 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript7, m_EvenEndAnchor[1], m_EvenStartAnchor[1]);
					AnimPosition PosScript8 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript8, m_EvenEndAnchor[2], m_EvenStartAnchor[2]);
					AnimPosition PosScript9 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript9, m_EvenEndAnchor[3], m_EvenStartAnchor[3]);
					break;
				case 4:
					AnimPosition PosScript10 = (AnimPosition)m_SelectionButtonList[0].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript10, m_EvenEndAnchor[0], m_EvenStartAnchor[0]);
					AnimPosition PosScript11 = (AnimPosition)m_SelectionButtonList[1].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript11, m_EvenEndAnchor[1], m_EvenStartAnchor[1]);
					AnimPosition PosScript12 = (AnimPosition)m_SelectionButtonList[2].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript12, m_EvenEndAnchor[2], m_EvenStartAnchor[2]);
					AnimPosition PosScript13 = (AnimPosition)m_SelectionButtonList[3].FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript13, m_EvenEndAnchor[3], m_EvenStartAnchor[3]);
					AnimPosition PosScript14 = (AnimPosition)m_CreationButton.FindChild("AnimTransformIn").GetComponent("AnimPosition");
					PosSelectionButton(PosScript14, m_EvenStartAnchor[3], m_EvenStartAnchor[3]);
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Follow-up of the rotation back from gender: shows the name plane and slides it in, hides
		/// the gender plane and frees its textures, reloads the name textures and mask, then tells
		/// the control center the rotation is done.
		/// </summary>
		private void ShowNameHideGender(){

			HelperFunctions.ActivateRecursively(m_CreationNamePlane, true);
				
			m_CreationNamePlane.Translate(-100.0f, 0f, 0f);
				
			m_CreationGenderPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
				
			HelperFunctions.ActivateRecursively(m_CreationGenderPlane,false);


				m_GenderBG.renderer.material.mainTexture = null;
				m_GenderFG.renderer.material.mainTexture = null;

				// set background for plane
				Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[2]);
				m_NameBG.renderer.material.mainTexture = bgTex;
				SetAlphaTex(bgTex);

				Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[2]);
				m_NameFG.renderer.material.mainTexture = fgTex;
				
			m_ControlCenter.GameWindowRotateBackFinalize();
			DeactivateAllDropDowns();
	}

		/// <summary>
		/// Follow-up of the rotation from name to gender: slides the name plane out and the gender
		/// plane in, frees the name textures, loads the gender textures and mask, plays the gender
		/// animations and finishes the rotation.
		/// </summary>
		private void ShowGenderHideName(){

			m_CreationNamePlane.Translate(100.0f, 0, 0);
				
			HelperFunctions.ActivateRecursively(m_CreationNamePlane, false);

			HelperFunctions.ActivateRecursively(m_CreationGenderPlane, true);
				
			m_CreationGenderPlane.Translate(-100.0f, 0f, 0f);
				
				m_NameBG.renderer.material.mainTexture = null;
				m_NameFG.renderer.material.mainTexture = null;

				// set background for plane
				Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[3]);
				m_GenderBG.renderer.material.mainTexture = bgTex;
				SetAlphaTex(bgTex);

				Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[3]);
				m_GenderFG.renderer.material.mainTexture = fgTex;

				m_GenderFadingScript.StartAnimation();
				m_GenderPositionScript.StartAnimation();
			m_GenderScalingScript.StartAnimation();

			m_ControlCenter.GameWindowRotateFinalize();
	}

		/// <summary>
		/// Follow-up of the rotation back from icon to gender. It swaps the planes as
		/// ShowGenderHideName does, but hides the icon plane and ends with the back-rotation
		/// finalizer.
		/// </summary>
		private void ShowGenderHidePlayerIcon(){

		HelperFunctions.ActivateRecursively(m_CreationGenderPlane, true);
				
			m_CreationGenderPlane.Translate(-100.0f, 0f, 0f);
				
			m_CreationPlayerIconPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
				
			HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane,false);


				m_IconBG.renderer.material.mainTexture = null;
				m_IconFG.renderer.material.mainTexture = null;

				
				// set background for plane
				Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[3]);
				m_GenderBG.renderer.material.mainTexture = bgTex;
				SetAlphaTex(bgTex);

				Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[3]);
				m_GenderFG.renderer.material.mainTexture = fgTex;

				m_GenderFadingScript.StartAnimation();
				m_GenderPositionScript.StartAnimation();
			m_GenderScalingScript.StartAnimation();

			m_ControlCenter.GameWindowRotateBackFinalize();

	}

		/// <summary>
		/// Follow-up of the rotation from gender to icon: the gender plane goes out, and the icon
		/// plane comes in with its textures, mask and animations.
		/// </summary>
		private void ShowPlayerIconHideGender(){

		m_CreationGenderPlane.Translate(TRANSLATION_DISTANCE, 0.0f, 0);
					
				HelperFunctions.ActivateRecursively(m_CreationGenderPlane,false);

			HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane, true);
				
			m_CreationPlayerIconPlane.Translate(-100.0f, 0f, 0f);
				
				m_GenderBG.renderer.material.mainTexture = null;
				m_GenderFG.renderer.material.mainTexture = null;

				// set background for plane
				Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[4]);
				m_IconBG.renderer.material.mainTexture = bgTex;
				SetAlphaTex(bgTex);

				Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[4]);
				m_IconFG.renderer.material.mainTexture = fgTex;

				m_IconFadingScript.StartAnimation();
				m_IconPositionScript.StartAnimation();
			m_IconScalingScript.StartAnimation();

			m_ControlCenter.GameWindowRotateFinalize();
	}

	/// <summary>
	/// Swaps the icon plane for the name plane with the name textures and mask, ending a back
	/// rotation; it plays no name animations.
	/// </summary>
	private void ShowNameHidePlayerIcon(){
		HelperFunctions.ActivateRecursively(m_CreationNamePlane, true);
				
		m_CreationNamePlane.Translate(-100.0f, 0f, 0f);
				
		m_CreationPlayerIconPlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
				
		HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane,false);


		m_IconBG.renderer.material.mainTexture = null;
		m_IconFG.renderer.material.mainTexture = null;

				
		// set background for plane
		Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[2]);
		m_NameBG.renderer.material.mainTexture = bgTex;
		SetAlphaTex(bgTex);

		Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[2]);
		m_NameFG.renderer.material.mainTexture = fgTex;				

		m_ControlCenter.GameWindowRotateBackFinalize();
	}

	/// <summary>
	/// Swaps the name plane for the icon plane, loads the icon textures and mask, plays the icon
	/// animations and ends a forward rotation.
	/// </summary>
	private void ShowPlayerIconHideName(){

		m_CreationNamePlane.Translate(TRANSLATION_DISTANCE, 0f, 0f);
				
		HelperFunctions.ActivateRecursively(m_CreationNamePlane,false);

		HelperFunctions.ActivateRecursively(m_CreationPlayerIconPlane, true);
				
		m_CreationPlayerIconPlane.Translate(-100.0f, 0f, 0f);
				
		m_NameBG.renderer.material.mainTexture = null;
		m_NameFG.renderer.material.mainTexture = null;

				
		// set background for plane
		Texture bgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[4]);
		m_IconBG.renderer.material.mainTexture = bgTex;
		SetAlphaTex(bgTex);

		Texture fgTex = HelperFunctions.LoadTextureFromResource(m_FGNames[4]);
		m_IconFG.renderer.material.mainTexture = fgTex;

		m_IconFadingScript.StartAnimation();
		m_IconPositionScript.StartAnimation();
		m_IconScalingScript.StartAnimation();

		m_ControlCenter.GameWindowRotateFinalize();
	}
	private void ResetQuestionFrame() {
		// Puts the generic delete hint back on the dialog.
		m_DeleteText.text = HelperFunctions.GetLocalization().GetLocalized(STR_DELETE_INFORMATION, string.Empty);
	}
	
	private void SetQuestionFrame() {

		// Builds the delete question for the active profile, so callers set the active profile
		// first. Both placeholder spellings "<profile>" and "[profile]" are replaced. In the "jap"
		// locale the name is followed by a line break and line spacing is set to 1; otherwise the
		// text is wrapped at 24 characters.
		string strDeleteQuestion = HelperFunctions.GetLocalization().GetLocalized(STR_DELETE_QUESTION, string.Empty);
		
		// Text format by language
		if (HelperFunctions.GetLocalization().GetLocaName() == "jap") {
			
			strDeleteQuestion = strDeleteQuestion.Replace("<profile>", m_ProfileHandler.GetActiveProfile() + "\n");
			strDeleteQuestion = strDeleteQuestion.Replace("[profile]", m_ProfileHandler.GetActiveProfile() + "\n");
			m_DeleteText.text = strDeleteQuestion;
			m_DeleteText.lineSpacing = 1f;
			
		} else {
			strDeleteQuestion = strDeleteQuestion.Replace("<profile>", m_ProfileHandler.GetActiveProfile());
			strDeleteQuestion = strDeleteQuestion.Replace("[profile]", m_ProfileHandler.GetActiveProfile());
			m_DeleteText.text = HelperFunctions.SplitString(strDeleteQuestion, 24);
		}

		// The text is set before the state change, so the dialog shows it when it slides in.
		SetStates(PROFILESTATE.PS_DELETION);
	}
	
	private void SetQuestionFrameCustom(string idx) {
		
		// Uses the same placeholders as SetQuestionFrame plus "<cloudprofile>" and
		// "[cloudprofile]". The one index names both a local profile and a cloud file, and
		// replacement is skipped for a negative index.
		string strText = HelperFunctions.GetLocalization().GetLocalized(idx, string.Empty);
		if(m_RequestedICloudIdx >= 0){
			string tmp1 = m_ProfileHandler.GetProfileStringByIdx(m_RequestedICloudIdx);
			strText = strText.Replace("<profile>", tmp1);
			strText = strText.Replace("[profile]", tmp1);
			string tmp2 = WS_ProfileHandlerICloud.GetFileName(m_RequestedICloudIdx);
			strText = strText.Replace("<cloudprofile>", tmp2);
			strText = strText.Replace("[cloudprofile]", tmp2);
		}
        
		m_DeleteText.text = HelperFunctions.SplitString(strText, 24);
	}
	
	// button input with local indexer integration
	public void OnGUI () {
		
		// Keyboard entry for the text fields; keys are ignored while input is blocked or while the
		// control center is in any state other than idle or player data question.
		if(m_bInputBlocked || (m_ControlCenter.GetState() != WS_STATE.WS_IDLE && m_ControlCenter.GetState() != WS_STATE.WS_PLAYERDATA_QUESTION)) return;
		
		Event e = Event.current;
		
		// return if no profile selection state is currently active or tap was physically not possible
		if (m_eState == PROFILESTATE.PS_IDLE || m_eState == PROFILESTATE.PS_SELECTION) return;
		
		// reset pressed key
		if (e.type == EventType.KeyUp) {
			// KeyUp re-arms input for the next key down.
			m_bKeyPressed = false;
			return;
		}
		if (e.type != EventType.KeyDown) return;							// only in key down
		if (m_bKeyPressed) return;												// prevent multiple input
		
		// set layer focus on TAB
		if (e.keyCode == KeyCode.Tab) {

			// Tab cycles the focus 0, 1, 2, 3 and back to 0.
			m_iSelectionLayerIndex ++;
			if (m_iSelectionLayerIndex > 3) {
				m_iSelectionLayerIndex = 0;
			}
			
			m_bKeyPressed = true;
			return;
		}
		
		// submit on RETURN
		if (e.keyCode == KeyCode.Return && !m_bInputBlocked) {
			// Return submits, like the Continue button.
			EnterPressed();
			m_bKeyPressed = true;
			return;
		}
		
		// check alphabet from A to Z, upper & lower case included
		if (m_iSelectionLayerIndex < 2) {
						
			if (e.keyCode == KeyCode.Backspace) {
				BackspacePressed();
				m_bKeyPressed = true;
				return;
			}
			
			// check character input
			if(m_ControlCenter.GetState() == WS_STATE.WS_PLAYERDATA_QUESTION){
				// Fields hold at most 9 characters; further keys are dropped here, before the dead
				// key state can change.
				if (m_CurrentTextInputDisplay.text.Length >= 9){
					return;
				}
			}else if(m_CurrentTextInputDisplay.text.Length >= 9){
				return;
			}
			
			// A default char from HandelInput means the key gave no character; it is rejected only
			// after the dead key state has been updated below.
			char c = HelperFunctions.HandelInput(e);


			// A dead key pressed before this one turns a, e, i or o into its accented form; other
			// letters stay as they are.
			if(m_LastInput == 1){
				if(c == 'a'){
					c = 'à';
				}else if(c == 'e'){
					c = 'è';
				}else if(c == 'i'){
					c = 'ì';
				}else if(c == 'o'){
					c = 'ò';
				}
			}else if(m_LastInput == 2){
				if(c == 'a'){
					c = 'á';
				}else if(c == 'e'){
					c = 'é';
				}else if(c == 'i'){
					c = 'í';
				}else if(c == 'o'){
					c = 'ó';
				}
			}else if(m_LastInput == 3){
				if(c == 'a'){
					c = 'â';
				}else if(c == 'e'){
					c = 'ê';
				}else if(c == 'i'){
					c = 'î';
				}else if(c == 'o'){
					c = 'ô';
				}
			} 

			// Key handling chosen by m_LangIdx and m_WindowsPlayer; each branch either sets
			// m_LastInput for the next key or remaps c.
			if (m_LangIdx == 3 && m_WindowsPlayer){

				if(e.keyCode == KeyCode.RightBracket){
					m_LastInput = 3;
				}else if(c != default(char)){
					m_LastInput = 0;
				}

			}else if (m_LangIdx == 3 && !m_WindowsPlayer){

				// In this branch any key other than World2 clears the dead key, including a key
				// that produced no character.
				if(e.keyCode == KeyCode.World2){
					m_LastInput = 3;
				}else{
					m_LastInput = 0;
				}

			}else if(m_LangIdx == 6 && m_WindowsPlayer){
				switch(c){
				case (char)254: 			// þ
					c = 'ş';
					break;
				case (char)240: 			// ð
					c = 'ğ';
					break;
				case (char)253:				// ý
					c = 'ı';
					break;
				default:
					break;

				}
			}else if(m_LangIdx == 7 && m_WindowsPlayer){

				// The character is re-encoded and the first character of the result kept; the dead
				// key is cleared.
				string tmp = HelperFunctions.EncodeToCyrillic(c.ToString());
				c = tmp[0];

				m_LastInput = 0;
			}else if(m_LangIdx == 9 && m_WindowsPlayer){

				// With alt held, the listed letter keys are replaced by fixed characters; without
				// alt the dead key state is cleared.
				if(e.alt){
					Debug.Log("alt pressed");
					if(e.keyCode == KeyCode.A){
						c = 'ą';
					}else if(e.keyCode == KeyCode.C){
						c = 'ć';
					}else if(e.keyCode == KeyCode.E){
						c = 'ę';
					}else if(e.keyCode == KeyCode.L){
						c = 'ł';
					}else if(e.keyCode == KeyCode.N){
						c = 'ń';
					}else if(e.keyCode == KeyCode.S){
						c = 'ś';
					}else if(e.keyCode == KeyCode.Z){
						c = 'ż';
					}else if(e.keyCode == KeyCode.X){
						c = 'ź';
					}else if(e.keyCode == KeyCode.U){
						c = '?';
					}else{
						Debug.Log("char not found");
					}
					Debug.Log("the char now is " + c);
				}else {
					m_LastInput = 0;
					Debug.Log("no alt pressed");
				}
				
			}else if(e.keyCode == KeyCode.World0){
				
				if(e.shift){
					m_LastInput = 2;
				}else {
					m_LastInput = 1;
				}
				
			}else if(e.keyCode == KeyCode.Caret){
				m_LastInput = 3;
			}else {
				m_LastInput = 0;
			}
			
			Debug.Log("char is " + ((int)c).ToString() + "   " + c);
			
			if(c == default(char)){
				Debug.Log("no input return");
				return;
			}

			// Lower-cased here; only the first character of a field is upper-cased below.
			c = char.ToLower(c);

            if (m_ControlCenter.GetState() == WS_STATE.WS_PLAYERDATA_QUESTION)
            {
                // Player data answers reject numeric keypad keys and function keys; for m_LangIdx
                // 6 and 9, function keys pass only with alt held.
                if (e.numeric)
                {
					return;
				}
				if (e.functionKey && m_LangIdx != 6 && m_LangIdx != 9)
                {
					return;
                }

                if (e.functionKey && !e.alt)
				{
					if (m_LangIdx == 9 || m_LangIdx == 6)
					{
						return;
					}
				}
            }
            else {
                // Other fields accept only characters that HelperFunctions.IsValidChar allows.
                if (!HelperFunctions.IsValidChar(c, false)) return;
            }

            if (m_eState == PROFILESTATE.PS_CREATION_NAME) {
                // Names exclude spaces, commas and line breaks.
                if (c == ' ') return;
                if (c == ',') return;
                if (c == '\n') return;
            }
					
					// Continue is freed here, then re-evaluated by the name rules further down.
					m_InputContinueButton.SetBlockTex(false);
			// The first character of an empty field is upper-cased, so typing "a" then "b" gives
			// "Ab".
			if (m_CurrentTextInputDisplay.text.Length == 0){
				c = char.ToUpper(c);
			}
			m_bKeyPressed = true;
			
			m_CurrentTextInputDisplay.text += c;
			// Reaching 9 characters hides the cursor until BackspacePressed turns it back on.
			if (m_CurrentTextInputDisplay.text.Length >= 9){
				m_bShowCursor = false;
				m_Cursor.renderer.enabled = false;
			}

			m_NameInput_Clear_Button.SetBlockTex(false);
			// Same name rules as in Update: at least 3 characters, or 1 in the "jap" locale, and
			// no match with an existing profile.
			if (m_eState != PROFILESTATE.PS_PLAYERDATA) {
				int iNameLimit = 3;
				
				if (HelperFunctions.GetLocalization().GetLocaName() == "jap") {
					iNameLimit = 1;
				}
				// block button until name is long enough and name is not already used
				if (IsProfileNameAlreadyUsed(m_CurrentTextInputDisplay.text)) {
					m_InputContinueButton.SetBlockTex(true);
				}else {
					m_InputContinueButton.SetBlockTex(m_CurrentTextInputDisplay.text.Length < iNameLimit);
				}
			}

		}
	}

	public void EnterPressed() {
		// Accepts the name only with at least 3 characters, or 1 in the "jap" locale, and when no
		// existing profile has the same name, ignoring case; in PS_PLAYERDATA nothing happens past
		// the length check.
		int iPlayerNameLimit = 3;

		if (HelperFunctions.GetLocalization().GetLocaName() == "jap") {
			iPlayerNameLimit = 1;
		}
		if (m_CurrentTextInputDisplay.text.Equals(string.Empty) || m_CurrentTextInputDisplay.text.Length < iPlayerNameLimit) {
			return;
		}
		
		// These functions get called on press enter
		if (m_eState != PROFILESTATE.PS_PLAYERDATA) {
			if (IsProfileNameAlreadyUsed(m_CurrentTextInputDisplay.text)) {
				return;
			}
			
			m_strPlayerName = m_CurrentTextInputDisplay.text;

			// Input is blocked before the gender screen loads, so further keys do not change the
			// stored name.
			m_bInputBlocked = true;
			LoadEnterGenderScreen();

		} 
	}
	
	public void btnCancelPressed() {

			// Resets the focus layer and the prompt, returns to selection and sends the characters
			// out.
			m_iSelectionLayerIndex = 0;
					
			m_PlayerInputText.text = HelperFunctions.GetLocalization().GetLocalized(STR_ENTER_NAME, string.Empty);
			
			SetStates(PROFILESTATE.PS_SELECTION);

			m_ControlCenter.GetEventMgr().TriggerEvent("Chars_Out");
	}

		private void btnDeletePressed() {

		SetStates(PROFILESTATE.PS_DELETION);
		}
	
	private void BackspacePressed() {

		// Removes the last character with a click sound, then applies the name rules; an empty
		// field blocks both Clear and Continue.
		if (!m_bInputBlocked) {
						
			m_bShowCursor = true;
						
			if (m_CurrentTextInputDisplay.text.Length > 0){
				m_CurrentTextInputDisplay.text = m_CurrentTextInputDisplay.text.Remove(m_CurrentTextInputDisplay.text.Length - 1);
				SoundManager.Play("bg_sfx_02_ui_click");
			}
						
			if (m_CurrentTextInputDisplay.text.Length == 0) {
				
				m_NameInput_Clear_Button.SetBlockTex(true);
				m_InputContinueButton.SetBlockTex(true);
			}
			int iNameLimit = 3;
			if (HelperFunctions.GetLocalization().GetLocaName() == "jap") {
				iNameLimit = 1;
			}
			// unblock button if name is long enough and not already used
			if (IsProfileNameAlreadyUsed(m_CurrentTextInputDisplay.text) || m_CurrentTextInputDisplay.text.Length < iNameLimit) {
					m_InputContinueButton.SetBlockTex(true);
			}else {
					m_InputContinueButton.SetBlockTex(false);
			}
		}
	}
	
	private void ShowICloudMenu(){
		SetStates(PROFILESTATE.PS_ICLOUD_MENU);
	}
	
	private void CloseICloudMenu(){
		SetStates(PROFILESTATE.PS_SELECTION);
	}
	
	private void LoadEnterNameScreen() {
		// Prepares a fresh name entry: unblocks input, resets the texts and clears the mirror of
		// the on-screen keyboard, so Update starts comparing from length 0.
		m_bInputBlocked = false;
		m_PlayerInputText.text = HelperFunctions.GetLocalization().GetLocalized(STR_ENTER_NAME, string.Empty);
		
		// set header for name screen and remove input text
		m_EnterNameTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_CREATE_PROFILE, string.Empty);
		m_InputNameText.text = string.Empty;

		m_StoreKeyboardText = string.Empty;
		m_KeyboardInLength = 0;
		
		m_bShowCursor = true;
		
		// From selection this becomes PS_FIRST_WELCOME plus the introduction, and the name plane
		// appears only after EventFinished.
		SetStates(PROFILESTATE.PS_CREATION_NAME);
		
		m_NameInput_Clear_Button.SetBlockTex(false);
		m_InputContinueButton.SetBlockTex(true);

		// KbdClear comes after SetStates, whose name setup reopened the keyboard with the
		// just-emptied stored text.
		m_ControlCenter.KbdClear();
	}
	
	private void LoadEnterAgeScreen() {
		
		// Refills the birthday lists: days 1 to 31, the localized keys "Month1" to "Month12", and
		// years from the current year down to 1900, so year index 0 is the current year. All three
		// lists start at their first entry.
		SetStates(PROFILESTATE.PS_CREATION_BIRTHDAY);

		// set header for birthday screen
		m_EnterAgeTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_CREATE_PROFILE, string.Empty);
		m_EnterAgeText.text = HelperFunctions.GetLocalization().GetLocalized(STR_AGE_TEXT, string.Empty);

		m_BirthdayOkButton.SetBlockTex(false);
		
        m_DropDownDay.SetControlCenterScript(m_ControlCenter);
        m_DropDownMonth.SetControlCenterScript(m_ControlCenter);
        m_DropDownYear.SetControlCenterScript(m_ControlCenter);

		m_DropDownDay.ClearEntryList();
		m_DropDownMonth.ClearEntryList();
		m_DropDownYear.ClearEntryList();
		
        for (int i = 1; i <= 31; i++) {
            m_DropDownDay.AddEntry(i.ToString());
		}
		for (int i = 1; i <= 12; i++) {
            m_DropDownMonth.AddEntry(HelperFunctions.GetLocalization().GetLocalized("Month" + i, string.Empty));
		}
		for (int i = System.DateTime.Now.Year; i >= 1900; i--) {
            m_DropDownYear.AddEntry(i.ToString());
        }
		m_DropDownDay.SetSelectedItem(0);
		m_DropDownMonth.SetSelectedItem(0);
		m_DropDownYear.SetSelectedItem(0);

	}

	public override void CheckForCorrectDate() {
		// Reads day and year from the entry text and month from the entry index plus one.
		int iSelectedDay = System.Convert.ToInt32(m_DropDownDay.GetSelectedItem());
		int iSelectedMonth = m_DropDownMonth.GetSelectedItemIndex() + 1;
		int iSelectedYear = System.Convert.ToInt32(m_DropDownYear.GetSelectedItem());
		
		if(iSelectedYear > 0 && iSelectedMonth >= 0){

			// Blocks OK for a day past the end of the month, such as day 31 in month 4 or day 29
			// in February of a non-leap year. This check runs first because new DateTime throws
			// ArgumentOutOfRangeException for such a day. A date later than now is also blocked.
			if(iSelectedDay > System.DateTime.DaysInMonth(iSelectedYear, iSelectedMonth)){
				m_BirthdayOkButton.SetBlockTex(true);
			}else if(System.DateTime.Now.CompareTo(new System.DateTime(iSelectedYear, iSelectedMonth, iSelectedDay)) < 0){
				m_BirthdayOkButton.SetBlockTex(true);
			}else {
				m_BirthdayOkButton.SetBlockTex(false);
			}
		}
	}

	/// <summary>
	/// Deactivates all drop downs.
	/// </summary>
	public override void DeactivateAllDropDowns() {
	}

	void SetVisible(Transform t, bool flag) {
		
		// Sets the renderer of t and of all its descendants. GetComponentsInChildren includes t
		// itself, which the check below skips to avoid endless recursion on t.
		if(t.renderer != null) {
			t.renderer.enabled = flag;
		}
		Component[] comps = t.GetComponentsInChildren(typeof(Transform));
		foreach(Component comp in comps) {
			if(comp != t) {
				SetVisible((Transform)comp, flag);
			}
		}
	}
	
	private void LoadEnterGenderScreen() {
		
		// Sets the texts, plays the gender animations and frees both gender buttons before
		// entering PS_CREATION_GENDER.
		m_GenderTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_CREATE_PROFILE, string.Empty);
		
		string strGenderText = HelperFunctions.GetLocalization().GetLocalized(STR_GENDER_TEXT, string.Empty);  	
		m_GenderText.text = strGenderText;

		m_GenderFadingScript.StartAnimation();
		m_GenderPositionScript.StartAnimation();
		m_GenderScalingScript.StartAnimation();
		
		m_FemaleButton.SetBlockTex(false);
		m_MaleButton.SetBlockTex(false);

		SetStates(PROFILESTATE.PS_CREATION_GENDER);

	}
	
	private void LoadPlayerIconScreen() {
		
		// Plays the icon fade and scale animations and sets the texts before entering
		// PS_CREATION_PLAYERICON.
		m_IconFadingScript.StartAnimation();
		m_IconScalingScript.StartAnimation();
		
		m_IconTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_CREATE_PROFILE, string.Empty);
		
		m_IconText.text = HelperFunctions.GetLocalization().GetLocalized(STR_ICON_TEXT, string.Empty);

		SetStates(PROFILESTATE.PS_CREATION_PLAYERICON);

	}
	
	private bool IsProfileNameAlreadyUsed(string newName) {
			
			// Compares against each local profile name in lower case, so "Abc" and "abc" count as
			// the same name.
			for (int i = 0; i < m_iUsedProfiles; i++) {
	
				if (m_ProfileHandler.GetProfileStringByIdx(i).ToLower().Equals(newName.ToLower())) {
								return true;
				}
			}
			return false;
		}
	
	private void SetAlphaTex(Texture tTex){
		
		// Around the quit menu, callers enable SetAlphaMaskChangeAllowed before this call and
		// disable it after.
		m_ControlCenter.SetAlphaMask(tTex);	
	}

	private void ShowLogos(bool bHide){
		// Landscape only. true enables both logo renderers; false disables them, stops their
		// fades, makes them transparent and fades the separation line out. A call that matches the
		// current visibility does nothing.
		if(m_ControlCenter.LandscapeMode()){
			if(bHide == m_LogosVisible) return;
			
			m_LogosVisible = bHide;

			m_LogoFENTATRA.renderer.enabled = bHide;
			m_LogoBraingame.renderer.enabled = bHide;

			if(bHide == false){
				m_LogoFENTATRAFadeIn.StopAnimation();
				m_LogoFENTATRAFadeOut.StopAnimation();

				m_LogoBraingameFadeIn.StopAnimation();
				m_LogoBraingameFadeOut.StopAnimation();

				m_SeperationLineFadeIn.StopAnimation();

				Color col = new Color(1f, 1f, 1f, 0f);
				m_LogoBraingame.renderer.material.color = col;
				m_LogoFENTATRA.renderer.material.color = col;

				m_SeperationLineFadeOut.StartAnimation();
			}
		}
	}
	
	private void StartLogoAnimation(){
		if(m_ControlCenter.LandscapeMode()){
			// Runs only while the logos are hidden. It stops all fades, makes the last logo
			// transparent, shows the logos, then fades the first one in with a callback that sets
			// the logo wait to 2. Update then waits LOGOTIME before the fade-out, whose callback
			// fades the last logo in.
			if(m_LogosVisible == true) return;

			m_LogoFENTATRAFadeIn.StopAnimation();
			m_LogoBraingameFadeIn.StopAnimation();

			m_LogoFENTATRAFadeOut.StopAnimation();
			m_LogoBraingameFadeOut.StopAnimation();

			m_SeperationLineFadeOut.StopAnimation();

			Color col = new Color(1f, 1f, 1f, 0f);
			m_LogoBraingame.renderer.material.color = col;

			ShowLogos(true);

			m_LogoFENTATRAFadeIn.m_CallbackScript = this;
			m_LogoFENTATRAFadeIn.m_strCallbackIdent = "FENTATRAFadedIn";
			m_LogoFENTATRAFadeIn.m_strCallbackParam = string.Empty;

			m_LogoFENTATRAFadeIn.StartAnimation();

			m_SeperationLineFadeIn.StartAnimation();
		}
	}
	
	private void StopLogoAnimation(){
		if(m_ControlCenter.LandscapeMode()){
			// Stops every logo and line fade, then hides the logos.
			m_LogoFENTATRAFadeIn.StopAnimation();
			m_LogoBraingameFadeIn.StopAnimation();
		
			m_LogoFENTATRAFadeOut.StopAnimation();
			m_LogoBraingameFadeOut.StopAnimation();	

			m_SeperationLineFadeIn.StopAnimation();
			m_SeperationLineFadeOut.StopAnimation();

			ShowLogos(false);
		}
	}
	
	private void ChimeraFadedIn(){
		// Callback that starts a logo wait of step 1, which Update clears only after LOGOTIME.
		m_iWaitForLogo = 1;
	}
	
	private void ChimeraFadedOut(){

		// Callback that starts the last logo's fade-in.
		m_LogoBraingameFadeIn.StartAnimation();

	}
	
	private void FENTATRAFadedIn(){

		// Callback that sets step 2, so Update starts the fade-out after LOGOTIME.
		m_iWaitForLogo = 2;

	}
	
	private void FENTATRAFadedOut(){

		// Callback that fades the last logo in.
		m_LogoBraingameFadeIn.StartAnimation();

	}
	
	public void QuitOnly(){
		// Must be called before EnterQuitMenu for the menu to open on the quit warning alone.
		m_QuitOnly = true;
	}
	
	public void EnterQuitMenu(WS_STATE previousWSState, int iSecondState){

        // Sets the menu labels. The legal label gets a line break after its slash, so "A / B"
        // becomes "A /\nB" and "A/B" becomes "A/\nB".
        m_TextCredits.text = HelperFunctions.GetLocalization().GetLocalized("quit_menu_credits", string.Empty);
        m_TextProfiles.text = HelperFunctions.GetLocalization().GetLocalized("quit_menu_profile_selection", string.Empty);
        m_TextLegal.text = HelperFunctions.GetLocalization().GetLocalized("BD_Legal", string.Empty);
		m_TextHeader.text = HelperFunctions.GetLocalization().GetLocalized("game_menu_header", string.Empty);

		string strLegal = HelperFunctions.GetLocalization().GetLocalized("BD_Legal", string.Empty);
		if(strLegal.Contains("/ ")){
			strLegal = strLegal.Replace("/ ", "/\n");
		}else {
			strLegal = strLegal.Replace("/", "/\n");
		}
		
		m_TextLegal.text = strLegal;
		m_TextLegal.characterSize = 0.7f;
	
		StopLogoAnimation();

		m_ControlCenter.SetAlphaMaskChangeAllowed(true);

		// The menu opens only from QMS_INACTIVE; calling this while it is open only leaves the
		// credits if they are running.
		switch (m_MenuState) {
	
			case QUITMENUSTATE.QMS_INACTIVE:
		
				// During a tutorial the control center is told to wait for its end; unless the
				// menu is to follow the tutorial, this call returns and only remembers the
				// tutorial.
				if(m_ControlCenter.GetState() == WS_STATE.WS_TUTORIAL ||
		   		m_ControlCenter.GetState() == WS_STATE.WS_SCI_BG){
					m_ControlCenter.WaitForTutorialEnd();
					if(!m_ControlCenter.IsQuitMenuAfterWSTutorial()){
						m_bWSTutorial = true;
						return;
					}else {
						m_bWSTutorial = false;
					}
				}
			
				// Clears bubbles and events, saves the current mask, and then disallows mask
				// changes until CloseQuitMenu.
				m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
				m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");

				m_ControlCenter.m_EventMgr.RemoveAllEvents();
		
				GameObject whiteSpaceGameObject = GameObject.Find(STR_WHITESPACE_GAMEWINDOW);
				if(whiteSpaceGameObject != null){
					// The mask is read from the game window's material when that object exists;
					// otherwise the texture saved earlier stays.
					m_PreviousAlphaTex = whiteSpaceGameObject.renderer.material.GetTexture(STR_MASK);
				}
				
				m_ControlCenter.SetAlphaMaskChangeAllowed(false);
				
				if(IsCreationState()){
					m_bCreationState = true;
				}
				
				// WarningString
				m_WarningText.text = HelperFunctions.SplitString(HelperFunctions.GetLocalization().GetLocalized("power_button_menu_security_check_dialog", string.Empty), 25);
				
				// Entering PS_QUITMENU saves the screen state and opens QMS_IDLE; in quit-only
				// mode that step is refused and QMS_QUIT is opened instead.
				SetStates(PROFILESTATE.PS_QUITMENU);
				
				if(m_QuitOnly){
					SetMenuState(QUITMENUSTATE.QMS_QUIT);
				}
				
				// Saved after the state change; CloseQuitMenu and HideQuitMenu read it.
				m_PreviousWSState = previousWSState;

                // Priority events are turned off while the menu is open; CloseQuitMenu turns them
                // back on.
                m_ControlCenter.m_bPrioEvents = false;
                m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(true);

				Debug.Log("enter quit menu");
				break;
				
			default:
			
				if(m_MenuState == QUITMENUSTATE.QMS_CREDITS){
					ExitCredits();
				}
		
			break;
			
			
		}
		
	}

	/// <summary>
	/// Updates the credits.
	/// </summary>
	void UpdateCredits(){
		
		if(m_bCreditTextShown){
			m_fCreditTime -= Time.deltaTime;
			// When a shown chunk's time runs out, it flies out with CreditTextAway as callback and
			// each line fades. Clearing the flag stops the countdown until the next chunk's fly-in
			// finishes.
			if(m_fCreditTime < 0.0f && m_CurrentCreditChunk != null && m_CurrentCreditChunk.m_Root != null){

                m_CreditTextPosOut.m_AnimationObject = m_CurrentCreditChunk.m_Root;
                m_CreditTextPosOut.m_CallbackScript = this;
                m_CreditTextPosOut.m_strCallbackIdent = "CreditTextAway";
                m_CreditTextPosOut.m_strCallbackParam = string.Empty;
                m_CreditTextPosOut.StartAnimation();
            
				for(int n = 0; n < m_CurrentCreditChunk.m_TextList.Count; n++){
					m_CreditTextFadeOut.AddAnimObj(m_CurrentCreditChunk.m_TextList[n].m_TextMesh.transform, true);
				}
				m_CreditTextFadeOut.StartAnimation();
				
				m_fCreditTime = CREDITTIME;
				m_bCreditTextShown = false;
				
			}
		}
	}
	
	/// <summary>
	/// Closes the quit menu.
	/// </summary>
	public void CloseQuitMenu(){
		
		// Re-enables mask changes, restores priority events, closes the menu states, then
		// re-triggers the character events of the screen that was active when the menu opened.
		m_ControlCenter.SetAlphaMaskChangeAllowed(true);

		m_bCreationState = false;
        m_ControlCenter.m_bPrioEvents = true;
        m_ControlCenter.m_fFeedbackTime = 0f;

		SetMenuState(QUITMENUSTATE.QMS_INACTIVE);
		
		m_QuitOnly = false;
		
		
		
		switch(m_PreviousWSState){
		case WS_STATE.WS_STATISTICS:
			
			int iStatisticsState = -1;
			int iStatisticsSub = -1;
			m_ControlCenter.m_StatisticsManager.GetStatisticsScript().GetSecondState(ref iStatisticsState, ref iStatisticsSub);

			// Statistics sub screens 1 to 5 each have their own event; other values are only
			// logged.
			switch(iStatisticsState){
			case 1:
				m_ControlCenter.TriggerEvent("Chars_Statistics_Overview");
				m_ControlCenter.TriggerEvent("Chars_Statistics");
				break;
			case 2:
				m_ControlCenter.TriggerEvent("Chars_Statistics_Capacity");
				break;
			case 3:
				m_ControlCenter.TriggerEvent("Chars_Statistics_Development");
				break;
			case 4:
				m_ControlCenter.TriggerEvent("Chars_Statistics_Calendar");
				break;
			case 5:
				m_ControlCenter.TriggerEvent("Chars_Statistics_Data");
				break;
			default:
				Debug.Log("close quit menu error: iState: " + iStatisticsState);
				break;
			}
			
			break;
		case WS_STATE.WS_DISPLAY_CAT:
			
			int iGmMode = -1;
			int iGmIcon = -1;
			m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.GetSecondState(ref iGmMode, ref iGmIcon);

			// Game list modes 0, 1, 2 and 4 have events; mode 3 and any other value are only
			// logged.
			switch(iGmMode){
			case 0:
				m_ControlCenter.TriggerEvent("Chars_GamesList_Games");
				break;
			case 1:
				m_ControlCenter.TriggerEvent("Chars_GamesList_Categories");
				break;
			case 2:
				m_ControlCenter.TriggerEvent("Chars_Highscore");
				break;
			case 4:
				m_ControlCenter.TriggerEvent("Chars_Multiplayer");
				break;
				default:
				Debug.Log("close quit menu error: iState: " + iGmMode);
				break;
			}
			
			break;
		
		case WS_STATE.WS_DISPLAY_HIGHSCORE:
			
			m_ControlCenter.TriggerEvent("Chars_Highscore");
			break;
		
		case WS_STATE.WS_DISPLAY_TROPHY:
			
			int iTrophyRoom = -1;
			int iTrophyID = -1;
			m_ControlCenter.m_TrophyRoom.GetTrophyScript().GetSecondState(ref iTrophyRoom, ref iTrophyID);
			switch(iTrophyRoom){
			case 0:
				m_ControlCenter.TriggerEvent("Chars_TrophyRoom");
				break;
                case 1:
				m_ControlCenter.TriggerEvent("Chars_TrophyRoom_Sub");
				break;
                default:
				Debug.Log("close quit menu error: iState: " + iTrophyRoom);
				break;
			}
			
			break;
		
		case WS_STATE.WS_TUTORIAL:
			
			// Leaves the tutorial only if the menu was requested during it.
			if(m_bWSTutorial){
                m_ControlCenter.LeaveWSTutorial(false);
			}
			
			break;
		case WS_STATE.WS_SCI_BG:
        
			break;
		case WS_STATE.WS_FEEDBACK:
			
			break;
		case WS_STATE.WS_PLAYERDATA_QUESTION:
			
			break;
		case WS_STATE.WS_IDLE:

			// Bit flags from CheckWhiteSpaceBubbles: 8 adds the rate event before the whitespace
			// event, which always fires, then 1, 2 and 4 add the daily test, challenge and invite
			// events. A value of 5 triggers the daily test and the invite. Nothing fires before
			// the section has been entered.
			int iEventChecker = m_ControlCenter.CheckWhiteSpaceBubbles();

			if(m_ProfileHandler.HasEnteredSection("WHITESPACE")){

				if((iEventChecker & 8) == 8){
					m_ControlCenter.m_EventMgr.TriggerEvent("Chars_RateGame");
				}
					m_ControlCenter.m_EventMgr.TriggerEvent("Chars_WhiteSpace");

				if((iEventChecker & 1) == 1){
						m_ControlCenter.m_EventMgr.TriggerEvent("Chars_DailyTest");
				}
				if((iEventChecker & 2) == 2){
						m_ControlCenter.m_EventMgr.TriggerEvent("Chars_Challenge");
				}
				if((iEventChecker & 4) == 4){
						m_ControlCenter.m_EventMgr.TriggerEvent("Chars_Invite");
				}
			}

			break;
		}
	}
	private void SetMenuState(QUITMENUSTATE newState){
		// Same-state calls are ignored, and quit-only mode refuses QMS_IDLE. The old state's
		// teardown runs before the new state's setup. Branches that start a window pop or rotation
		// store the new state and return, leaving the rest to the named follow-up method.
		if(m_MenuState == newState) return;
		if(m_QuitOnly && newState == QUITMENUSTATE.QMS_IDLE) return;

		Debug.Log("SetMenuState");
			
		// cleanup old states
		switch (m_MenuState) {
		case QUITMENUSTATE.QMS_INACTIVE:
			
			// Opening the menu activates the menu, credits and warning objects, clears bubbles and
			// events, and marks the characters occupied.
			HelperFunctions.ActivateRecursively(m_QuitMenu, true);
			HelperFunctions.ActivateRecursively(m_Credits, true);
			HelperFunctions.ActivateRecursively(m_QuitWarning, true);

			m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
			m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");

			m_ControlCenter.m_CharacterManager.CleanUpPersistenBubbles();

			m_ControlCenter.m_EventMgr.ClearTBubbleEvents();
			m_ControlCenter.m_CharacterManager.SetCharactersOccupied();
			
			// Shows the menu directly when the game window is not popped in or m_QuitMenu is set;
			// otherwise pops the window out and lets ShowQuitMenu finish.
			if(!m_ControlCenter.GameWindowPopedIn() || m_QuitMenu){
				
				m_ControlCenter.SetAlphaMaskChangeAllowed(true);
				
				Texture quitMenuBgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[0]);
				m_QuitMenuBG.renderer.material.mainTexture = quitMenuBgTex;
				SetAlphaTex(quitMenuBgTex);
				
				m_ControlCenter.SetAlphaMaskChangeAllowed(false);
				
				ShowQuitMenuCamera();

				m_ControlCenter.GameWindowPopIn(this, string.Empty, string.Empty);
				
			}else {

				m_ControlCenter.GameWindowPopOut(this, "ShowQuitMenu", string.Empty);
				m_MenuState = newState;

				return;

			}

			break;
		case QUITMENUSTATE.QMS_IDLE:

			Debug.Log("Idle");
			// From the menu only the quit step rotates to the warning; other targets fall through
			// to their setup.
			if(newState == QUITMENUSTATE.QMS_QUIT){
				
				m_ControlCenter.GameWindowRotate(this, "HideMenuShowWarning", string.Empty);
				
				m_MenuState = newState;
				return;
			}
			
			break;
		case QUITMENUSTATE.QMS_QUIT:
			
			// Leaving the warning rotates back to the menu; in quit-only mode the warning is slid
			// out directly instead.
			if(!m_QuitOnly){
				m_ControlCenter.GameWindowRotateBack(this, "HideWarningShowMenu", string.Empty);
				m_MenuState = newState;
				return;
			}else {

				m_QuitWarning.Translate(TRANSLATION_DISTANCE, 0f, 0f);
			}
			
			break;
		case QUITMENUSTATE.QMS_CREDITS:
			// Leaving the credits hides the chunk, slides the credits out and starts the camera
			// animation back.
			if(m_CurrentCreditChunk != null){
				m_CurrentCreditChunk.ShowCreditChunk(false);
			}
			Debug.LogError("state old credits - translate out");
			// reset position
			m_Credits.Translate(TRANSLATION_DISTANCE, 0, 0);
			
			m_ControlCenter.m_CameraFromCredits.StartAnimation();

			m_bCreditTextShown = false;
			break;
		case QUITMENUSTATE.QMS_PROFILE_CHANGE:
			break;
		default: 
			break;
		}
		
		
		// activate new states
		switch (newState) {
		case QUITMENUSTATE.QMS_INACTIVE:
		
			// Closing clears bubbles and events and sets the characters idle. In quit-only mode,
			// or when the window is not popped in, HideQuitMenu runs at once; otherwise it runs as
			// the follow-up of the pop-out.
			m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
			m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");

			m_ControlCenter.m_CharacterManager.CleanUpPersistenBubbles();

			m_ControlCenter.m_EventMgr.ClearTBubbleEvents();
			m_ControlCenter.m_CharacterManager.SetCharactersIdle();
				
			if(m_QuitOnly){
				m_ControlCenter.GameWindowPopOut();
				HideQuitMenu();
			}else {
				
				if(m_ControlCenter.GameWindowPopedIn()){

					m_ControlCenter.GameWindowPopOut(this, "HideQuitMenu", string.Empty);

					m_MenuState = newState;
					return;
				}else {
					m_ControlCenter.GameWindowPopOut();
					HideQuitMenu();
				}

			}

            // Reached only on the direct-close paths; the pop-out path has already returned.
            m_bCreationState = false;
			
			break;
		case QUITMENUSTATE.QMS_IDLE:
			
			m_ControlCenter.SetAlphaMaskChangeAllowed(true);
			// Loads the menu background as mask, with changes allowed only around that call, then
			// slides the menu in.
			Texture quitMenuBgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[0]);
			m_QuitMenuBG.renderer.material.mainTexture = quitMenuBgTex;
			SetAlphaTex(quitMenuBgTex);
			m_ControlCenter.SetAlphaMaskChangeAllowed(false);
			
			
			m_QuitMenu.Translate(-100.0f, 0.0f, 0.0f);
			break;
		case QUITMENUSTATE.QMS_QUIT:
			m_ControlCenter.SetAlphaMaskChangeAllowed(true);
			// Shows the warning background and slides the warning in; the menu is slid out only
			// when it was shown.
			Texture quitWarningBgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[1]);
			m_QuitWarningBG.renderer.material.mainTexture = quitWarningBgTex;
			SetAlphaTex(quitWarningBgTex);
			m_ControlCenter.SetAlphaMaskChangeAllowed(false);
			
			if(!m_QuitOnly){
				m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0f, 0f);
			}
			m_QuitWarning.Translate(-100.0f, 0f, 0f);
			
			break;
		case QUITMENUSTATE.QMS_CREDITS:
			
			// Switches the mask to the credits texture, slides the menu out and the credits in,
			// and starts the camera move and the first chunk; StartCreditShow sets
			// m_CurrentCreditChunk before it is shown.
			m_iCreditCounter = 0;
			
			m_ControlCenter.SetAlphaMaskChangeAllowed(true);
			m_QuitMenuBG.renderer.material.mainTexture = null;
			SetAlphaTex(m_CreditsAlphaTex);
			m_ControlCenter.SetAlphaMaskChangeAllowed(false);
			
			m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0, 0);
			Debug.LogError("state new credits - translate in");
			m_Credits.Translate(-100.0f, 0, 0);
			
			m_ControlCenter.m_CameraToCredits.StartAnimation();

			StartCreditShow();

			m_CurrentCreditChunk.ShowCreditChunk(true);

			break;
		case QUITMENUSTATE.QMS_PROFILE_CHANGE:
			
			// From the selection screen the menu is just hidden. From elsewhere the game and
			// events are cleared, the menu is closed through QMS_INACTIVE, props are moved out and
			// "Chars_Out2" is triggered with this script as listener. The state field is not
			// written here; in the second path the recursive call sets it.
			if(m_ePreviousState == PROFILESTATE.PS_SELECTION){

                m_QuitMenuBG.renderer.material.mainTexture = null;
				m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
				HideQuitMenuCamera();
			}else{
				m_ControlCenter.SetAlphaMaskChangeAllowed(true);
				m_ControlCenter.SetEmptyAlphaMask();
				m_ControlCenter.SetAlphaMaskChangeAllowed(false);
				
				m_ControlCenter.GameWindowPopOut();

				m_ControlCenter.KillGameIfAny();

				m_ControlCenter.m_EventMgr.RemoveAllEvents();
				
				if(!m_ControlCenter.LandscapeMode()){
					// In portrait mode the idle zoom is suppressed only while the menu closes.
					m_ControlCenter.m_NoIdleZoom = true;
				}
				m_ControlCenter.BlockPropsIn();
				
				SetMenuState(QUITMENUSTATE.QMS_INACTIVE);
				
				if(!m_ControlCenter.LandscapeMode()){
					m_ControlCenter.m_NoIdleZoom = false;
				}
				m_ControlCenter.MovePropsOut();
			
				m_ControlCenter.SetEmptyAlphaMask();
				m_ControlCenter.TriggerEvent("Chars_Out2", this);
			}
			
			return;
		default:
			break;
		}
		
		m_MenuState = newState;
	}
	
	public void RestartGame(){
		// InitProfileDisplayScene already enters PS_SELECTION; forcing PS_IDLE lets the next
		// SetStates pass the same-state check and run the selection setup again.
		InitProfileDisplayScene();
		m_eState = PROFILESTATE.PS_IDLE;
		SetStates(PROFILESTATE.PS_SELECTION);
		m_ControlCenter.InitWS();
		m_ControlCenter.SetToNewProfileSelection();
	}

	void ShowQuitMenu(){
		// Follow-up after the game window pops out: loads the menu background as mask, slides the
		// menu in unless in quit-only mode, pops the window in and switches the camera.
		Debug.Log("showquitmenu");
		m_ControlCenter.SetAlphaMaskChangeAllowed(true);
		Texture quitMenuBgTex = HelperFunctions.LoadTextureFromResource(m_BGNames[0]);
		m_QuitMenuBG.renderer.material.mainTexture = quitMenuBgTex;
		SetAlphaTex(quitMenuBgTex);
		m_ControlCenter.SetAlphaMaskChangeAllowed(false);
		
		if(!m_QuitOnly){
			m_QuitMenu.Translate(-100.0f, 0.0f, 0.0f);
		}

		m_ControlCenter.GameWindowPopIn();
		
		ShowQuitMenuCamera();
	}
	
	void ShowQuitMenuCamera(){
		
		// Stops the running game's render input, saves and disables the render texture camera,
		// points the mouse script at m_RenderCam, and saves the mouse x offset before replacing
		// it.
		if(m_ControlCenter.m_GameSetup.GetCurrentGameMgr() != null){
			m_ControlCenter.m_GameSetup.GetCurrentGameMgr().DisableRenderInput();
		}
		
		m_previousCamera = m_ControlCenter.m_MouseScript.m_RenderTextureCam;
		if(m_previousCamera != null){
			m_previousCameraState = m_previousCamera.enabled;
			m_previousCamera.enabled = false;
		}

		
		m_RenderCam.enabled = true;
		Debug.Log("enable cam");
		m_ControlCenter.m_MouseScript.m_CamOrthogonal = m_RenderCam;
		m_ControlCenter.m_MouseScript.m_RenderTextureCam = m_RenderCam;
		
		m_previousCamOffset = m_ControlCenter.m_MouseScript.GetXOffset();
		m_ControlCenter.m_MouseScript.SetXOffset(5500.0f);
	}
	
	void HideQuitMenu(){
		
		// From selection, returns to the selection screen and restores the saved mask and camera.
		// Otherwise slides the menu out and pops the window back in, with ResumeGame as follow-up
		// when a game runs. It then returns to inactive or to the saved screen state, restores
		// mask, camera and offset, and deactivates the menu objects.
		if(m_ePreviousState == PROFILESTATE.PS_SELECTION){

			// PS_QUITMENU has no teardown, so this reruns the selection setup and animates the
			// buttons back in.
			SetStates(PROFILESTATE.PS_SELECTION);
			m_ControlCenter.SetAlphaMaskChangeAllowed(true);
			SetAlphaTex(m_PreviousAlphaTex);
			m_QuitMenuBG.renderer.material.mainTexture = null;
			if(!m_QuitOnly){
				m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
			}
			HideQuitMenuCamera();
			
			return;
		}else{

			m_QuitMenuBG.renderer.material.mainTexture = null;
			
			if(!m_QuitOnly){
				m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0.0f, 0.0f);
			}
			
			if(m_ControlCenter.IsGameState()){				
				m_ControlCenter.GameWindowPopIn(this, "ResumeGame", string.Empty);
			}else if (m_PreviousWSState != WS_STATE.WS_IDLE){
				m_ControlCenter.GameWindowPopIn();
			}

			// When the menu opened from a screen other than idle, the profile display goes
			// inactive; from idle the saved screen state comes back.
			if(m_PreviousWSState != WS_STATE.WS_IDLE){
				SetStates(PROFILESTATE.PS_INACTIVE);
			}else{
				SetStates(m_ePreviousState);
			}
			
			m_ControlCenter.SetAlphaMaskChangeAllowed(true);
			SetAlphaTex(m_PreviousAlphaTex);
			Debug.Log("disable cam");
			m_RenderCam.enabled = false;
			
			m_ControlCenter.m_MouseScript.m_CamOrthogonal = m_previousCamera;
			m_ControlCenter.m_MouseScript.m_RenderTextureCam = m_previousCamera;

			if(m_previousCamera != null){
				m_previousCamera.enabled = m_previousCameraState;
			}
			
			m_ControlCenter.m_MouseScript.SetXOffset(m_previousCamOffset);

			if(m_ControlCenter.m_GameSetup.GetCurrentGameMgr() != null){
				m_ControlCenter.m_GameSetup.GetCurrentGameMgr().EnableRenderInput();
			}

            HelperFunctions.ActivateRecursively(m_QuitMenu, false);
			HelperFunctions.ActivateRecursively(m_Credits, false);
			HelperFunctions.ActivateRecursively(m_QuitWarning, false);
			
			Debug.Log("Hide Quit Menu");
		}
	}
	
	void HideQuitMenuCamera(){
		// Mirror of ShowQuitMenuCamera: disables the menu camera and puts back the saved camera,
		// its enabled flag and the mouse x offset.
		m_RenderCam.enabled = false;
		
		m_ControlCenter.m_MouseScript.m_CamOrthogonal = m_previousCamera;
		m_ControlCenter.m_MouseScript.m_RenderTextureCam = m_previousCamera;
		
		if(m_previousCamera != null){
			m_previousCamera.enabled = m_previousCameraState;
		}
		
		m_ControlCenter.m_MouseScript.SetXOffset(m_previousCamOffset);

		if(m_ControlCenter.m_GameSetup.GetCurrentGameMgr() != null){
			m_ControlCenter.m_GameSetup.GetCurrentGameMgr().EnableRenderInput();
		}
	}

	void ResumeGame(){
		
		Debug.Log("resume");
		// A running countdown is unpaused. Otherwise a current game is resumed and its timer
		// shown, and "Chars_Game" is triggered unless the game is showing highscores.
		if(m_ControlCenter.m_GameSetup.GetCountdownScript() != null && !m_ControlCenter.m_GameSetup.GetCountdownScript().IsFinished()){
			m_ControlCenter.m_GameSetup.GetCountdownScript().PauseCountdown(false);
		}else if(m_ControlCenter.m_GameSetup.GetCurrentGameMgr() != null){
			
			if(!m_ControlCenter.m_GameSetup.GetCurrentGameMgr().IsHighscoreDisplay()){
				m_ControlCenter.TriggerEvent("Chars_Game");
			}
			m_ControlCenter.m_GameSetup.GetCurrentGameMgr().ResumeGame();
			m_ControlCenter.m_GameSetup.GetCurrentGameMgr().m_GameLogic.ShowTimer(true);
		}
	}
	
	void HideWarningShowMenu(){
		
		// Follow-up of the rotation back from the warning: sets the menu background as mask,
		// slides the menu in and the warning out, and finalizes the rotation.
		m_ControlCenter.SetAlphaMaskChangeAllowed(true);

		Texture tmpTex = HelperFunctions.LoadTextureFromResource(m_BGNames[0]);

		m_QuitMenuBG.renderer.material.mainTexture = tmpTex;
		SetAlphaTex(tmpTex);
		m_ControlCenter.SetAlphaMaskChangeAllowed(false);
		
		m_QuitMenu.Translate(-100.0f, 0, 0);
		m_QuitWarning.Translate(TRANSLATION_DISTANCE, 0f, 0f);

		m_ControlCenter.GameWindowRotateBackFinalize();
	}
	
	void HideMenuShowWarning(){

		// Follow-up of the rotation to the warning: sets the warning background as mask, slides
		// the menu out and the warning in.
		m_ControlCenter.SetAlphaMaskChangeAllowed(true);
		Texture tmpTex = HelperFunctions.LoadTextureFromResource(m_BGNames[1]);
		m_QuitWarningBG.renderer.material.mainTexture = tmpTex;
		SetAlphaTex(tmpTex);
		m_ControlCenter.SetAlphaMaskChangeAllowed(false);
			
		m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0, 0);
		m_QuitWarning.Translate(-100.0f, 0f, 0f);
		
		// finalzie rotation of "gameWindow"
		m_ControlCenter.GameWindowRotateFinalize();
	}
	
	void QuitMenuButtonDown(string strIdent, string strParam){
		
		// Warning OK closes file streams and the game before quitting the application. Warning
		// Close returns to the menu, or closes everything in quit-only mode.
		if(strIdent.Equals(QUITWARNINGBUTTON)){

			if(strParam.Equals(BUTTON_OK)){

				HelperFunctions.CloseFileStreams();
				m_ControlCenter.CloseGame();
                Application.Quit();
                Debug.Log ("Application.Quit");
				Debug.Log(BUTTON_QUIT);
				Application.Quit();

			} else if(strParam.Equals(BUTTON_CLOSE)){

				if(m_QuitOnly){
					CloseQuitMenu();
				}else {
					SetMenuState(QUITMENUSTATE.QMS_IDLE);
				}
				
			}
			
		} else if(strIdent.Equals(QUITMENUBUTTON)) {
			
			if(strParam.Equals(BUTTON_QUIT)){
				Debug.Log("Quit pressed");
				
				SetMenuState(QUITMENUSTATE.QMS_QUIT);
				
			} else if(strParam.Equals(BUTTON_PROFILE)) {
				
				// When the menu was opened during profile creation, Profile only closes it.
				if(m_bCreationState){
					CloseQuitMenu();
					return;
				}
				
				SetMenuState(QUITMENUSTATE.QMS_PROFILE_CHANGE);
				
			} else if(strParam.Equals(BUTTON_CREDITS)){

				SetMenuState(QUITMENUSTATE.QMS_CREDITS);

			} else if(strParam.Equals(BUTTON_LEGAL)) {

				Debug.Log("Button_Legal");

					string tmpLegalPath;
			
					// Localization id 1 picks one of two legal pages. The menu is slid out, the
					// mask set to the credits texture, the whitespace camera moved up 5000, and
					// EnableQuitMenu named as the web view's follow-up.
					if(HelperFunctions.GetLocalization().GetLocaID() == 1){
						tmpLegalPath = "legal_ger.html";
					}else {
						tmpLegalPath = "legal_eng.html";
					}

					m_ControlCenter.SetAlphaMaskChangeAllowed(true);
					m_QuitMenuBG.renderer.material.mainTexture = null;
					SetAlphaTex(m_CreditsAlphaTex);
					m_ControlCenter.SetAlphaMaskChangeAllowed(false);

					m_QuitMenu.Translate(TRANSLATION_DISTANCE, 0, 0);

					m_ControlCenter.m_WhiteSpaceCamera.transform.Translate(new Vector3(0, 5000, 0));

					m_ControlCenter.OpenWebView(tmpLegalPath, this, "EnableQuitMenu");


			} else if(strParam.Equals(BUTTON_CLOSE)) {
				CloseQuitMenu();
			
			}
			
		}
		
	}

	/// <summary>
	/// Enables the quit menu.
	/// </summary>
	public void EnableQuitMenu(){
		// Undoes the legal step: restores the menu background mask, slides the menu in and moves
		// the camera back down 5000.
		m_ControlCenter.SetAlphaMaskChangeAllowed(true);
		Texture tmpTex = HelperFunctions.LoadTextureFromResource(m_BGNames[0]);
		m_QuitMenuBG.renderer.material.mainTexture = tmpTex;
		SetAlphaTex(tmpTex);
		m_ControlCenter.SetAlphaMaskChangeAllowed(false);
		m_QuitMenu.Translate(-100.0f, 0, 0);

		m_ControlCenter.m_WhiteSpaceCamera.transform.Translate(new Vector3(0, -5000, 0));

	}
	
	// CREDITS
	
	void StartCreditShow(){

		// Activates the credits, moves props out when idle and disables the answer buttons. It
		// resets the timer, chunks and counter, restarts the separation line and logos, and shows
		// chunk 0, after which the counter reads 1.
		HelperFunctions.ActivateRecursively(m_Credits,true);
		if(m_ControlCenter.GetState() == WS_STATE.WS_IDLE){
			m_ControlCenter.MovePropsOut();
		}
		
		Debug.LogError("StartCreditShow");

		m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(false);
		
		m_fCreditTime = CREDITTIME;

		CleanUpCredits();
		
		m_iCreditCounter = 0;
		
		StopLogoAnimation();
		ShowLogos(false);
		if(m_ControlCenter.LandscapeMode()){
			m_SeperationLineFadeIn.StartAnimation();
		}

		m_bCreditTextShown = false;

		NextCredit(m_iCreditCounter++);

		if(m_ControlCenter.LandscapeMode()){
			StartLogoAnimation();
		}
	}
	
	void CreditTextShown(){
		// Fly-in callback; starts the CREDITTIME countdown in UpdateCredits.
		m_bCreditTextShown = true;
		Debug.LogError("Credit Text shown");
	}
	
	void CreditTextAway(){
		// Fly-out callback: hides the old chunk and shows the next one, so each chunk follows the
		// previous one's exit.
		if(m_CurrentCreditChunk != null){
			m_CurrentCreditChunk.ShowCreditChunk(false);
		}
		NextCredit(m_iCreditCounter++);
	}
	
	void ExitCredits(){
		
		// Removes all chunks and returns the menu to the warning or to the idle menu, whose
		// teardown slides the credits out. It then stops the logos, re-enables the answer buttons
		// and moves props back when idle.
		CleanUpCredits();

		if(m_QuitOnly){
			SetMenuState(QUITMENUSTATE.QMS_QUIT);
		}else {
			SetMenuState(QUITMENUSTATE.QMS_IDLE);
		}
		StopLogoAnimation();
		ShowLogos(false);
		if(m_ControlCenter.LandscapeMode()){
			m_SeperationLineFadeOut.StartAnimation();
		}

		m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(true);
		if(m_ControlCenter.GetState() == WS_STATE.WS_IDLE){
			m_ControlCenter.MovePropsIn();
		}
	}
	
	void NextCredit(int iCreditCnt){
		
		// The previous chunk's root and its lines are destroyed before the next chunk is built.
		// Past chunk 5 the show ends; ExitCredits leaves m_CurrentCreditChunk null, so no fly-in
		// starts. NextCredit(6), called from the last chunk's exit, ends the credits this way.
		if(m_CurrentCreditChunk != null){
			Destroy(m_CurrentCreditChunk.m_Root.gameObject);
			m_CurrentCreditChunk = null;
		}
		
		if(iCreditCnt >= MAXCREDITCHUNKS) {
			ExitCredits();
		}else {
			FillCreditChunk(iCreditCnt);
		}
		
		if(m_CurrentCreditChunk != null){
			
			// Fly-in with CreditTextShown as callback, plus a fade for each line.
			m_CreditTextPosIn.m_AnimationObject = m_CurrentCreditChunk.m_Root;
			m_CreditTextPosIn.m_CallbackScript = this;
			m_CreditTextPosIn.m_strCallbackIdent = "CreditTextShown";
			m_CreditTextPosIn.m_strCallbackParam = string.Empty;
			m_CreditTextPosIn.StartAnimation();
			
			for(int n = 0; n < m_CurrentCreditChunk.m_TextList.Count; n++){
				m_CreditTextFadeIn.AddAnimObj(m_CurrentCreditChunk.m_TextList[n].m_TextMesh.transform, true);
			}
			m_CreditTextFadeIn.StartAnimation();
			
			m_CurrentCreditChunk.ShowCreditChunk(true);
		}
	}
	
	private void FillCreditChunk(int iCreditNumber){
		Debug.Log("FillCreditChunk");
		// Builds chunk iCreditNumber from fixed lines, parents the lines to a new copy of
		// m_CreditText, and adds the CreditChunk to the list.
		List<CreditLine> TList = new List<CreditLine>();
		
		

		switch (iCreditNumber) {
		case 0:
			
			CreditLine tmp0 = new CreditLine();
			CreditLine tmp1 = new CreditLine();
			CreditLine tmp2 = new CreditLine();
			CreditLine tmp3 = new CreditLine();
			CreditLine tmp4 = new CreditLine();
			CreditLine tmp5 = new CreditLine();
			CreditLine tmp6 = new CreditLine();
			CreditLine tmp7 = new CreditLine();
			CreditLine tmp8 = new CreditLine();
			CreditLine tmp9 = new CreditLine();
			CreditLine tmp10 = new CreditLine();
			CreditLine tmp11 = new CreditLine();
			CreditLine tmp12 = new CreditLine();
			CreditLine tmp13 = new CreditLine();
			CreditLine tmp14 = new CreditLine();
			CreditLine tmp15 = new CreditLine();
			CreditLine tmp16 = new CreditLine();
			CreditLine tmp17 = new CreditLine();
			CreditLine tmp18 = new CreditLine();
			CreditLine tmp19 = new CreditLine();

			// Literal text is used because the localization flag is false; types 0, 1, 2 and 3
			// choose the header, sub header, bold and normal prefabs.
			CreateCreditLine("Einstein™ Brain Trainer", false, 0, ref tmp0);
			CreateCreditLine("iPhone®, iPad® & Android™ version", false, 1, ref tmp1);
			CreateCreditLine("Production", false, 1, ref tmp2);
			CreateCreditLine("Executive Producer", false, 2, ref tmp3);
			CreateCreditLine("Paul Wendler", false, 3, ref tmp4);
			CreateCreditLine("Programming", false, 1, ref tmp5);
			CreateCreditLine("Lead Programmer", false, 2, ref tmp6);
			CreateCreditLine("Tom Reiners", false, 3, ref tmp7);
			CreateCreditLine("Art", false, 1, ref tmp8);
			CreateCreditLine("Artist", false, 2, ref tmp9);
			CreateCreditLine("Jan Meller", false, 3, ref tmp10);
			CreateCreditLine("Eva Sommer", false, 3, ref tmp11);
			CreateCreditLine("Einstein  Character Art and Animation", false, 2, ref tmp12);
			CreateCreditLine("Uwe Lindner", false, 3, ref tmp13);
			CreateCreditLine("Karl Brandt", false, 3, ref tmp14);
			CreateCreditLine("Quality Assurance", false, 1, ref tmp15);
			CreateCreditLine("QA Manager", false, 2, ref tmp16);
			CreateCreditLine("Nina Vogt", false, 3, ref tmp17);
			CreateCreditLine("Tester", false, 2, ref tmp18);
			CreateCreditLine("Lea Kramer", false, 3, ref tmp19);

				
				TList.Add(tmp0);
				TList.Add(tmp1);
				TList.Add(tmp2);
				TList.Add(tmp3);
				TList.Add(tmp4);
				TList.Add(tmp5);
				TList.Add(tmp6);
				TList.Add(tmp7);
				TList.Add(tmp8);
				TList.Add(tmp9);
				TList.Add(tmp10);
				TList.Add(tmp11);
				TList.Add(tmp12);
				TList.Add(tmp13);
				TList.Add(tmp14);
				TList.Add(tmp15);
				TList.Add(tmp16);
				TList.Add(tmp17);
				TList.Add(tmp18);
				TList.Add(tmp19);

				// The lines are parented to the new root before the CreditChunk constructor lays
				// them out.
				Transform t = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);
				
				for(int i = 0; i < TList.Count; i ++){
					TList[i].m_TextMesh.transform.parent = t;
				}
				
				CreditChunk cc = new CreditChunk(t, TList);
				m_CreditChunkList.Add(cc);
			
			break;
		case 1:
			
			CreditLine tmp20 = new CreditLine();
			CreditLine tmp21 = new CreditLine();
			CreditLine tmp22 = new CreditLine();
			CreditLine tmp23 = new CreditLine();
			CreditLine tmp24 = new CreditLine();
			CreditLine tmp25 = new CreditLine();
			CreditLine tmp26 = new CreditLine();
			CreditLine tmp27 = new CreditLine();
			CreditLine tmp28 = new CreditLine();
			CreditLine tmp29 = new CreditLine();
			CreditLine tmp30 = new CreditLine();
			CreditLine tmp31 = new CreditLine();

				CreateCreditLine("Windows® & Mac® version", false, 1, ref tmp20);
				CreateCreditLine("(original version)", false, 2, ref tmp21);
				// An empty bold line still takes its 3 units, acting as a blank gap.
				CreateCreditLine(string.Empty, false, 2, ref tmp22);
				CreateCreditLine("Production", false, 1, ref tmp23);
				CreateCreditLine("Executive Producer", false, 2, ref tmp24);
				CreateCreditLine("Felix Adler", false, 3, ref tmp25);
				CreateCreditLine("Project Lead", false, 1, ref tmp26);
				CreateCreditLine("Martin Haas", false, 3, ref tmp27);
				CreateCreditLine("Creative Direction & Game Design", false, 1, ref tmp28);
				CreateCreditLine("Simon Roth", false, 3, ref tmp29);
				CreateCreditLine("Art Direction", false, 1, ref tmp30);
				CreateCreditLine("Dieter Lang", false, 3, ref tmp31);

			TList.Add(tmp20);
			TList.Add(tmp21);
			TList.Add(tmp22);
			TList.Add(tmp23);
			TList.Add(tmp24);
			TList.Add(tmp25);
			TList.Add(tmp26);
			TList.Add(tmp27);
			TList.Add(tmp28);
			TList.Add(tmp29);
			TList.Add(tmp30);
			TList.Add(tmp31);

			// Same construction as chunk 0: new root copy, lines parented, chunk laid out and
			// stored.
			Transform t1 = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);

			for(int i = 0; i < TList.Count; i ++){
				TList[i].m_TextMesh.transform.parent = t1;
			}
			
			CreditChunk cc1 = new CreditChunk(t1, TList);
			m_CreditChunkList.Add(cc1);
			
			break;
		case 2:

			CreditLine tmp33 = new CreditLine();
			CreditLine tmp34 = new CreditLine();
			CreditLine tmp35 = new CreditLine();
			CreditLine tmp36 = new CreditLine();
			CreditLine tmp37 = new CreditLine();
			CreditLine tmp38 = new CreditLine();
			CreditLine tmp39 = new CreditLine();
			CreditLine tmp40 = new CreditLine();
			CreditLine tmp41 = new CreditLine();
			CreditLine tmp42 = new CreditLine();
			CreditLine tmp43 = new CreditLine();
			CreditLine tmp44 = new CreditLine();
			CreditLine tmp45 = new CreditLine();
			CreditLine tmp46 = new CreditLine();

				CreateCreditLine("Programming", false, 1, ref tmp33);
				CreateCreditLine("Technical Director", false, 2, ref tmp34);
				CreateCreditLine("Martin Haas", false, 3, ref tmp35);
				CreateCreditLine("Lead Programmer", false, 2, ref tmp36);
				CreateCreditLine("Oliver Graf", false, 3, ref tmp37);
				CreateCreditLine("Programmer", false, 1, ref tmp38);
				CreateCreditLine("Marco Peters", false, 3, ref tmp39);
				CreateCreditLine("Leon Busch", false, 3, ref tmp40);
				CreateCreditLine("Additional Programming", false, 1, ref tmp41);
				CreateCreditLine("Erik Wagner", false, 3, ref tmp42);
				CreateCreditLine("Hans Keller", false, 3, ref tmp43);
				CreateCreditLine("Lan Tran Minh", false, 3, ref tmp44);
				CreateCreditLine("Anton Ziegler", false, 3, ref tmp45);
			CreateCreditLine("Moritz Beck", false, 3, ref tmp46);
			
			TList.Add(tmp33);
			TList.Add(tmp34);
			TList.Add(tmp35);
			TList.Add(tmp36);
			TList.Add(tmp37);
			TList.Add(tmp38);
			TList.Add(tmp39);
			TList.Add(tmp40);
			TList.Add(tmp41);
			TList.Add(tmp42);
			TList.Add(tmp43);
			TList.Add(tmp44);
			TList.Add(tmp45);
			TList.Add(tmp46);
			
			// Same construction as the other chunks; the list index of this chunk is 2.
			Transform t2 = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);
			
			for(int i = 0; i < TList.Count; i ++){
				TList[i].m_TextMesh.transform.parent = t2;
			}
			
			CreditChunk cc2 = new CreditChunk(t2, TList);
			m_CreditChunkList.Add(cc2);
			
                break;
            case 3:

				CreditLine tmp47 = new CreditLine();
				CreditLine tmp48 = new CreditLine();
				CreditLine tmp49 = new CreditLine();
				CreditLine tmp50 = new CreditLine();
				CreditLine tmp51 = new CreditLine();
				CreditLine tmp52 = new CreditLine();
				CreditLine tmp53 = new CreditLine();
				CreditLine tmp54 = new CreditLine();
				CreditLine tmp55 = new CreditLine();
				CreditLine tmp56 = new CreditLine();
				CreditLine tmp57 = new CreditLine();
				CreditLine tmp58 = new CreditLine();
				CreditLine tmp59 = new CreditLine();
				CreditLine tmp60 = new CreditLine();
				CreditLine tmp61 = new CreditLine();
				CreditLine tmp62 = new CreditLine();
				CreditLine tmp63 = new CreditLine();
				CreditLine tmp64 = new CreditLine();
				CreditLine tmp65 = new CreditLine();
				
				CreateCreditLine("Art", false, 1, ref tmp47);
				CreateCreditLine("Lead Artist", false, 2, ref tmp48);
				CreateCreditLine("Dieter Lang", false, 3, ref tmp49);
				CreateCreditLine("Sandra Fuchs", false, 3, ref tmp50);
				CreateCreditLine("Technical Artist", false, 2, ref tmp51);
				CreateCreditLine("Ralf Dietz", false, 3, ref tmp52);
				CreateCreditLine("Artist", false, 2, ref tmp53);
				CreateCreditLine("Dirk Hoffmann", false, 3, ref tmp54);
				CreateCreditLine("Quality Assurance", false, 1, ref tmp55);
				CreateCreditLine("QA Manager", false, 2, ref tmp56);
				CreateCreditLine("Nina Vogt", false, 3, ref tmp57);
				CreateCreditLine("Pierre Lenz", false, 3, ref tmp58);
				CreateCreditLine("Senior Tester and System Specialist", false, 2, ref tmp59);
				CreateCreditLine("Jonas Weber", false, 3, ref tmp60);
				CreateCreditLine("Tester", false, 2, ref tmp61);
				CreateCreditLine("Lars Krüger", false, 3, ref tmp62);
				CreateCreditLine("Fabian Scholz", false, 3, ref tmp63);
				CreateCreditLine("Giulia Ferri", false, 3, ref tmp64);

			CreateCreditLine("Ivana Horvat", false, 3, ref tmp65);

			TList.Add(tmp47);
			TList.Add(tmp48);
			TList.Add(tmp49);
			TList.Add(tmp50);
			TList.Add(tmp51);
			TList.Add(tmp52);
			TList.Add(tmp53);
			TList.Add(tmp54);
			TList.Add(tmp55);
			TList.Add(tmp56);
			TList.Add(tmp57);
			TList.Add(tmp58);
			TList.Add(tmp59);
			TList.Add(tmp60);
			TList.Add(tmp61);
			TList.Add(tmp62);
			TList.Add(tmp63);
			TList.Add(tmp64);
			TList.Add(tmp65);

			// Same construction as the other chunks; the list index of this chunk is 3.
			Transform t3 = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);
			
			for(int i = 0; i < TList.Count; i ++){
				TList[i].m_TextMesh.transform.parent = t3;
			}
			
			CreditChunk cc3 = new CreditChunk(t3, TList);
			m_CreditChunkList.Add(cc3);
			
			break;
		case 4:

			CreditLine tmp66 = new CreditLine();
			CreditLine tmp67 = new CreditLine();
			CreditLine tmp68 = new CreditLine();
			CreditLine tmp69 = new CreditLine();
			CreditLine tmp70 = new CreditLine();
			CreditLine tmp71 = new CreditLine();
			CreditLine tmp72 = new CreditLine();
			CreditLine tmp73 = new CreditLine();
			CreditLine tmp74 = new CreditLine();
			CreditLine tmp75 = new CreditLine();

				CreateCreditLine("Music and Sound Design", false, 1, ref tmp66);
				CreateCreditLine("N.T.W. for BRIDELIA Interactive Audio, Ltd.", false, 3, ref tmp67);
				CreateCreditLine("Unity Technologies ApS", false, 1, ref tmp68);
				CreateCreditLine("Game Engine", false, 2, ref tmp69);
				CreateCreditLine("Unity3D™", false, 3, ref tmp70);
				CreateCreditLine("Special Thanks To", false, 1, ref tmp71);
				CreateCreditLine("Kate Morrow", false, 3, ref tmp72);
				CreateCreditLine("Robert Stein", false, 3, ref tmp73);
				CreateCreditLine("The Unity Team", false, 3, ref tmp74);
				CreateCreditLine("All our Families & Friends", false, 3, ref tmp75);


			TList.Add(tmp66);
			TList.Add(tmp67);
			TList.Add(tmp68);
			TList.Add(tmp69);
			TList.Add(tmp70);
			TList.Add(tmp71);
			TList.Add(tmp72);
			TList.Add(tmp73);
			TList.Add(tmp74);
			TList.Add(tmp75);

			// Same construction as the other chunks; the list index of this chunk is 4.
			Transform t4 = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);
			
			for(int i = 0; i < TList.Count; i ++){
				TList[i].m_TextMesh.transform.parent = t4;
			}
			
			CreditChunk cc4 = new CreditChunk(t4, TList);
			m_CreditChunkList.Add(cc4);
			
			break;
		case 5:

			CreditLine tmp76 = new CreditLine();
			CreditLine tmp77 = new CreditLine();
			CreditLine tmp78 = new CreditLine();
			CreditLine tmp79 = new CreditLine();
			CreditLine tmp80 = new CreditLine();
			CreditLine tmp81 = new CreditLine();
			CreditLine tmp82 = new CreditLine();
			CreditLine tmp83 = new CreditLine();
			CreditLine tmp84 = new CreditLine();
			CreditLine tmp85 = new CreditLine();
			CreditLine tmp86 = new CreditLine();
			CreditLine tmp87 = new CreditLine();
			CreditLine tmp88 = new CreditLine();
			CreditLine tmp89 = new CreditLine();
			CreditLine tmp90 = new CreditLine();
			CreditLine tmp91 = new CreditLine();
			CreditLine tmp92 = new CreditLine();

				CreateCreditLine("Copyrights", false, 1, ref tmp76);
				CreateCreditLine("Copyright © 2009-2014 by FENTATRA Entertainment GmbH,", false, 3, ref tmp77);
				CreateCreditLine("Munich, Germany (http://www.fentatra-entertainment.example).", false, 3, ref tmp78);
				// An empty normal line followed by another normal line adds 3 units, forming a
				// blank line between notices.
				CreateCreditLine(string.Empty, false, 3, ref tmp79);
				CreateCreditLine("ALBERT EINSTEIN or EINSTEIN and related rights", false, 3, ref tmp80);
				CreateCreditLine("TM/© of The Hebrew University of Jerusalem,", false, 3, ref tmp81);
				CreateCreditLine("used under license. Represented exclusively by GreenLight.", false, 3, ref tmp82);
				CreateCreditLine(string.Empty, false, 3, ref tmp83);
				CreateCreditLine("Mac, iPhone and iPad are trademarks of Apple Inc.,", false, 3, ref tmp84);
				CreateCreditLine("registered in the U.S. and other countries.", false, 3, ref tmp85);
				CreateCreditLine(string.Empty, false, 3, ref tmp86);
				CreateCreditLine("Windows is a registered trademark of Microsoft", false, 3, ref tmp87);
				CreateCreditLine("Corporation in the United States and other countries.", false, 3, ref tmp88);
				CreateCreditLine(string.Empty, false, 3, ref tmp89);
				CreateCreditLine("Android is a trademark of Google Inc.", false, 3, ref tmp90);
				CreateCreditLine(string.Empty, false, 3, ref tmp91);
				CreateCreditLine("Unity3D is a trademark of Unity Technologies ApS.", false, 3, ref tmp92);

			TList.Add(tmp76);
			TList.Add(tmp77);
			TList.Add(tmp78);
			TList.Add(tmp79);
			TList.Add(tmp80);
			TList.Add(tmp81);
			TList.Add(tmp82);
			TList.Add(tmp83);
			TList.Add(tmp84);
			TList.Add(tmp85);
			TList.Add(tmp86);
			TList.Add(tmp87);
			TList.Add(tmp88);
			TList.Add(tmp89);
			TList.Add(tmp90);
			TList.Add(tmp91);
			TList.Add(tmp92);

			Transform t5 = (Transform)Instantiate(m_CreditText, m_CreditText.position, m_CreditText.rotation);
			
			for(int i = 0; i < TList.Count; i ++){
				TList[i].m_TextMesh.transform.parent = t5;
			}
			
			CreditChunk cc5 = new CreditChunk(t5, TList);
			m_CreditChunkList.Add(cc5);
			
			break;
		default:
			break;
		}
		
		// CleanUpCredits clears the list when the show starts, and chunks are added in order 0, 1,
		// 2, so a chunk's number is its list index; -1 picks the first. A number past the list
		// leaves the current chunk as it was.
		if(iCreditNumber == -1){
			m_CurrentCreditChunk = m_CreditChunkList[0];
		}else if(iCreditNumber < m_CreditChunkList.Count){	// maximum is defined by the amount of the chunks
			m_CurrentCreditChunk = m_CreditChunkList[iCreditNumber];
		}
	}
	
	private void CreateCreditLine(string strIdent, bool bGetTextFromLoca, int iType, ref CreditLine cl){
		
		// Copies the prefab that matches iType and fills cl with it; types 0 and 4 share the
		// header prefab. An unknown type is only logged, and cl is left unchanged.
		TextMesh t = null;
		
		switch (iType) {
		case 0:
		case 4:
			t = (TextMesh)Instantiate(m_CreditTextHeader, m_CreditTextHeader.transform.position, m_CreditTextHeader.transform.rotation);
			
			break;
		case 1:
			t = (TextMesh)Instantiate(m_CreditTextSubHeader, m_CreditTextSubHeader.transform.position, m_CreditTextSubHeader.transform.rotation);

			break;
		case 2:
			t = (TextMesh)Instantiate(m_CreditTextBold, m_CreditTextBold.transform.position, m_CreditTextBold.transform.rotation);

			break;
		case 3:
			t = (TextMesh)Instantiate(m_CreditTextNormal, m_CreditTextNormal.transform.position, m_CreditTextNormal.transform.rotation);

			break;
		default:
			Debug.Log("CreateCreditLine error: iType " + iType);
			return;
		}
		
		if(bGetTextFromLoca){
			t.text = HelperFunctions.GetLocalization().GetLocalized(strIdent, string.Empty);
		}else {
			// Without the localization flag, strIdent is shown as it is.
			t.text = strIdent;
		}
		
		cl.m_TextMesh = t;
		cl.m_iType = iType;
	}

  }
