/*
 * Drives a player-statistics screen with an overview page and sub-pages for brain capacity
 * (diagram), brain development (line graph), a calendar and leaderboard rows, switching between
 * them through SetStatisticsState. Leaving a page shifts its section transform away and
 * deactivates it. Entering a sub-page asks the control center to rotate the game window and passes
 * the name of a Show method, which later activates the section, sets m_eState, builds the content
 * and loads its textures. Before graphs are drawn, profile scores are filtered to one best score
 * per day, bucketed into 7 days, 4 weeks or 10 equal alltime spans, averaged and stored back
 * through SetGameStats and SetCapacityStats. Slot 0 of the graph and diagram arrays holds the
 * active player and slot 1 a compared buddy, whose data is read by temporarily switching the
 * active profile.
 */
using UnityEngine;
using System.Collections.Generic;
using ChartboostSDK;

public class PlayerStatistics : LANBEVIAInterface
{
	/// <summary>
	/// The order matters: SetStatisticsState(int, int) casts a plain int to this enum and
	/// GetSecondState returns it as an int, so reordering changes what those numbers mean.
	/// </summary>
	public enum StatisticsState
	{
		SS_DISPLAY_IDLE,				
		SS_DISPLAY_OVERVIEW,			
		SS_DISPLAY_BRAIN_CAPACITY,		
		SS_DISPLAY_BRAIN_DEVELOPMENT,	
		SS_DISPLAY_CALENDER,			
		SS_DISPLAY_PLAYER_DATA,			
		SS_DISPLAY_GAME_HIGHSCORE,		
	}
	/// <summary>
	/// Remembers which capacity view is showing, so a buddy diagram added later by
	/// SetBuddyCapacityData opens in the same view.
	/// </summary>
	public enum TimeDiagramState
	{
		TL_DISPLAY_CURRENT,				
		TL_DISPLAY_ALLTIME,				
	}
	public enum TimeGraphState
	{
		TL_DISPLAY_WEEK,				
		TL_DISPLAY_MONTH,				
		TL_DISPLAY_ALLTIME,				
	}
	
	private const float GRAPH_DIVIDER			= 10000.0f;	
	private const float DIAGRAM_DIVIDER			= 10000.0f;	
	private const float TRANSLATE_DISTANCE		= 1000.0f;
	/// <summary>
	/// Sections are shown by translating by TRANSLATE_HEADER (-100 on x) and hidden by
	/// TRANSLATE_SECTION (+100); the profile card and header move the opposite way. Every shift
	/// needs exactly one matching reverse shift, or the transform drifts 100 units per unmatched
	/// call.
	/// </summary>
	private const float TRANSLATE_SECTION		= 100.0f;
	private const float TRANSLATE_HEADER		= -100.0f;
	
	private const string MODEBUTTON				= "ModeButton";
	private const string PERIODBUTTON			= "PeriodButton"; 
	private const string COMPAREBUTTON			= "CompareButton";
	private const string BACKBUTTON				= "BackButton"; 
	private const string CALENDARBUTTON			= "MonthButton";
	private const string DIAGRAMPERIODBUTTON	= "DiagramPeriodButton";
	
	private const int SCOREHEIGHT_MAX			= 10;		
	
	private const int ALLTIME_DOTS				= 10;
	
	private const string DEVELOPMENT			= "brain_development";
	private const string CAP_CURRENT			= "Capacity_Current";
	private const string CAP_ALLTIME			= "Capacity_Alltime";
	
	private const string LOGICCATEGORY			= "cat_logic";
	private const string CALCCATEGORY			= "cat_calculations";
	private const string VISIONCATEGORY			= "cat_vision";
	private const string MEMORYCATEGORY			= "cat_memory";
	
	private const string GAMESLIST				= "/Assets/Games/GamesList.xml";
	private const string GAME_SETUP_DISPLAY		= "GamesListLogic";
	private const string WS_CONTROL_CENTER		= "WS_ControlCenter";
	private const string MASK					= "_Mask";
	private const string BRAIN_DEVELOP			= "pss_brain_develop";
	private const string BRAIN_CAPACITY			= "pss_brain_capacity";
	private const string CALENDAR				= "pss_calendar";
	private const string PLAYER_DATA			= "pss_player_data";
	private const string PLAYER_STATISTICS		= "pss_player_statistics";
	private const string IDENT					= "ident";
	private const string ICON_TROPHY			= "IconTrophy";
	private const string MARKER_ONLINE_SPECIAL	= "MarkerOnlineSpecial";
	private const string MONTH					= "Month";
	private const string OPEN					= "open";
	private const string PUBLIC					= "public";
	private const string PRIVATE				= "private";
	private const string PRIVACY				= "privacy";
	private const string PLAYER_DATA_FLAG		= "playerData";
	private const string STATUS					= "status";
	private const string MESH_FILTER			= "MeshFilter";
	private const string NAME					= "name";
	private const string COUNTRY				= "country";
	private const string COLOR					= "color";
	private const string CITY					= "city";
	private const string HOBBY					= "hobby";
	private const string FOOD					= "food";
	private const string GENDER					= "gender";
	private const string BIRTHDATE				= "birthdate";
	private const string CREATIONDATE			= "create_date";
	private const string LAST4WEEKS				= "last 4 Weeks";
	private const string LASTWEEK				= "last 7 days";
	private const string CREATION_DATE			= "create_date";
	
	public const string TT_NO_GAMECENTER		= "no_gamecenter";
	public const string TT_GAMECENTER			= "player_data_button";
	
	public Camera				m_RenderCam				= null;
	public TextMesh				m_CalendarText			= null;
	public TextMesh				m_PlayerDataText		= null;
	public TextMesh				m_BrainCapacityText		= null;
	public TextMesh				m_BrainDevelopmentText	= null;
	
	public TextMesh				m_PlayerStatisticsTitle			= null;
	public Transform			m_PlayerStatisticsHeaderIcon	= null;
	/// <summary>
	/// Header icon per page: 0 overview and idle, 1 capacity, 2 development, 3 calendar, 4 player
	/// data, so at least five textures are needed.
	/// </summary>
	public Texture[]			m_StatisticsIcons = new Texture[5];
	
	public Transform			m_Root					= null;
	public Transform			m_StatisticsBG			= null;
	public Transform			m_StatisticsFG			= null;
	public Transform			m_StatisticsHeader		= null;
	public Transform			m_SectionBrainDevelopment		= null;
	public Transform			m_SectionBrainCapacity	= null;
	public Transform			m_SectionCalender		= null;
	public Transform			m_SectionUserData		= null;
	public Transform			m_SectionOverview		= null;
	
	public Transform			m_ProfileCardTransform	= null;
	public Transform			m_PlayerDataHeader		= null;
	
	public TextMesh				m_BuddyName_Capacity	= null;
	public TextMesh				m_BuddyName_Development	= null;
	
	public string				m_BGOverviewTexture		= null;
	public string				m_BGPlayerDataTexture 	= null;
	public string				m_BGCalenderTexture		= null;
	public string				m_BGBrainDevTexture		= null;
	public string				m_BGBrainCapTexture		= null;
	
	public string				m_FGOverviewTexture		= null;
	public string				m_FGPlayerDataTexture 	= null;
	public string				m_FGCalenderTexture		= null;
	public string				m_FGBrainDevTexture		= null;
	public string				m_FGBrainCapTexture		= null;
	
	public Transform			m_GraphDot				= null;
	/// <summary>
	/// Receives trace notes from the score calculations below.
	/// </summary>
	private LogFile				logStats				= new LogFile("StatisticsLog");
	
	private WS_ControlCenter 	m_ControlScript			= null;
	private WS_ProfileHandler m_ProfileHandler			= null;
	private GameSetupDisplay	m_GameSetupScript		= null;
	
	/// <summary>
	/// Updated only when a page's content is actually built (ShowAll, the Show callbacks,
	/// ReturnFromPlayerDatachange), not when a rotation is requested, so it lags behind
	/// SetStatisticsState while a rotation runs.
	/// </summary>
	private StatisticsState 		m_eState			= StatisticsState.SS_DISPLAY_IDLE;
	private TimeDiagramState 		m_eTimeDiagramState	= TimeDiagramState.TL_DISPLAY_CURRENT;
	
	/// <summary>
	/// Last accepted mode-button choice, 0 to 3, reported by GetSecondState; stays -1 until a mode
	/// button is pressed.
	/// </summary>
	private int					m_iChoosenCat 			= -1;
	
	public ButtonScript			m_CompareButtonDev		= null;
	public LineRenderer			m_Graph					= null;
	public Transform			m_GraphBottomRightAncor	= null;
	public Transform			m_GraphTopLeftAncor		= null;
	public TextMesh 			m_GraphYLabel		= null;
	public TextMesh 			m_GraphXLabelLeft		= null;
	public TextMesh 			m_GraphXLabelRight		= null;
	public TextMesh				m_GraphPeriod			= null;
	
    public Texture m_GraphYLabelDotTexture  = null;
	
	/// <summary>
	/// Index 0 is the active player's development graph and index 1 a compared buddy's; null when
	/// not built.
	/// </summary>
	private StatisticsGraph[]	m_Graphs				= new StatisticsGraph[2];
	private string m_strCountryIdent 	= null;
	// that ugly legend...
	private string 				CURRENT_DISPLAYED		= HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_current", string.Empty);
	private string 				RECENT_DISPLAYED		= HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_recent", string.Empty);
	private string 				ALLTIME_DISPLAYED		= HelperFunctions.GetLocalization().GetLocalized("graph_time_caption_alltime", string.Empty);
	
	public Transform[]			m_GraphLabelAncors 			= new Transform[2];		
	
	public Texture[]			m_GraphTexture 			= new Texture[2];
	
	
	public ButtonScript			m_CompareButtonCap		= null;
	public Transform[]			m_DiagramAncors 		= null;
	public Transform			m_DiagramPlane			= null;
	public Transform			m_DiagramDot			= null;
	public LineRenderer			m_DiagramOutline		= null;
	public TextMesh				m_CapacityHeader		= null;
	
	public Texture[]			m_DiagramTexture		= new Texture[2];
	public Texture[]			m_DiagramDotTexture		= new Texture[2];
	
	/// <summary>
	/// Same slot layout as m_Graphs: 0 for the player, 1 for the buddy.
	/// </summary>
	private StatisticsDiagram[] m_Diagrams				= new StatisticsDiagram[2];
	
	/// <summary>
	/// Set by the compare button; GetCompareGameIdent reads it to report "DAILY_CAP" instead of
	/// "DAILY".
	/// </summary>
	private bool m_bCapacityCompare						= false;
	
	/// <summary>
	/// The text button OnGUI edits. While it is null, OnGUI returns before reading any key.
	/// </summary>
	private ButtonScript			m_SelectedText			= null;
	/// <summary>
	/// Set on a handled key-down and cleared on key-up, so one physical press produces at most one
	/// edit.
	/// </summary>
	private bool m_bKeyDown									= false;
	
	public TextMesh m_TextPlayerData 					= null;
	
	public TextMesh[]				m_CaldenderDays			= null;
	public TextMesh[]				m_TextHighscoreNames	= null;
	public TextMesh[]				m_TextHighscoreValues	= null;
	public TextMesh[]				m_TextHighscorePositions	= null;
	public TextMesh					m_CalendarPlayerName	= null;
	public TextMesh					m_CalendarPlayerScore	= null;
	public TextMesh					m_PlayerRankName		= null;
	public Transform				m_PlayerRankIcon		= null;
	public Transform				m_PlayerIcon			= null;
	
	public Texture[]				m_CalendarBoxTex		= null;
	public Texture[]				m_TrophyTexArray		= null;
	public Texture[]				m_SocialTexArray		= null;
	
	public TextMesh					m_MonthText				= null;
	public Transform 				m_DayEntry				= null;
	
	public ButtonScript				m_CalendarBack			= null;
	public ButtonScript				m_CalendarForward		= null;
	
	/// <summary>
	/// Pool of 49 day boxes created by InitCalender and destroyed by ReleaseCalendar; GetCalender
	/// only repositions and retextures them.
	/// </summary>
	private Transform[]				CalendarDays			= null;
	public Transform[]				m_CalendarAnchorX		= null;
	public Transform[]				m_CalendarAnchorY 		= null;

	/// <summary>
	/// Static and indexed 1 to 12 by DateTime.Month, so index 0 stays null. It is filled by
	/// LoadLocaStringsCalendar in Start and shared by all instances.
	/// </summary>
	private static string[] 		m_monthName				= new string[13];
	
	/// <summary>
	/// Between GetCalender calls this is the first day of the displayed month. Keeping day 1 means
	/// AddMonths never has to clamp a day such as the 31st.
	/// </summary>
	private System.DateTime 		m_CalendarDate;
	
	/// <summary>
	/// Builds a two-digit day, up to three characters of the localized month name plus a dot, and a
	/// four-digit year; day 5 of a month named "March" gives "05 Mar. " followed by the year. This
	/// needs m_monthName to be loaded, otherwise the Length call throws on null.
	/// </summary>
	public static string GetDateString(System.DateTime dt)
	{
		int iLength = m_monthName[(int)dt.Month].Length;
		string dateString = dt.Day.ToString("00") + " " + m_monthName[(int)dt.Month].Substring(0, Mathf.Min(3, iLength)) + ". " + dt.Year.ToString("0000");
		return dateString;
	}
	
	private int m_iGCLoadingCount							= 0;
	
	/// <summary>
	/// Captured from the first position label in Start and reapplied to all highscore rows whenever
	/// the player data page opens.
	/// </summary>
	private Color m_GameCenterHighscoreColor;
	
	public Texture m_TexGrey;
	public Texture m_TexGamecenter;
	public Texture m_TexGamecenter_h;
	public Texture m_TexGamecenter_a;
	
	public Texture m_TexOFGrey;
	public Texture m_TexOF;
	public Texture m_TexOF_h;
	public Texture m_TexOF_a;
	
	public Transform m_GamecenterButton;
	public Transform m_GamecenterButtonRef;
	
	private int m_GameCenterLoadingState					= 0;
	
	private bool m_enterGamecenter							= false;
	
	/// <summary>
	/// Caches the control center and profile handler, fills the header and localized strings, and
	/// hides every section, the header and the profile card until ShowPlayerStatistics shows them.
	/// m_TextHighscorePositions must have an element 0 here.
	/// </summary>
	void Start()
	{
		m_ControlScript = (WS_ControlCenter) HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter");
		m_ProfileHandler	= m_ControlScript.m_ProfileHandler;
		// The default caption matches the initial TL_DISPLAY_CURRENT capacity view.
		m_CapacityHeader.text = HelperFunctions.GetLocalization().GetLocalized("score_selection_current", string.Empty);
		
		SetHeaderData();
		LoadLocaStringsPlayerData();
		LoadLocaStringsCalendar();
		
		HelperFunctions.ActivateRecursively(m_SectionBrainCapacity, false);
		HelperFunctions.ActivateRecursively(m_SectionBrainDevelopment, false);
		HelperFunctions.ActivateRecursively(m_SectionCalender, false);
		HelperFunctions.ActivateRecursively(m_SectionUserData, false);
		HelperFunctions.ActivateRecursively(m_StatisticsHeader, false);
		HelperFunctions.ActivateRecursively(m_ProfileCardTransform, false);
		
		// Buddy names are drawn in red to set them apart from the player's own data.
		m_BuddyName_Development.renderer.material.color = Color.red;
		m_BuddyName_Capacity.renderer.material.color = Color.red;
		
		m_GameCenterHighscoreColor = m_TextHighscorePositions[0].renderer.material.color;
		

		m_GameCenterLoadingState = 0;
		
		

	}
	
	/// <summary>
	/// Looks for the GamesListLogic object every frame until it is found, then caches its
	/// GameSetupDisplay and skips the search from then on.
	/// </summary>
	void Update()
	{	
		if( !(bool) m_GameSetupScript ) 
		{
			GameObject gsd = GameObject.Find( "GamesListLogic" );
			if ( gsd ) {
				m_GameSetupScript = (GameSetupDisplay) gsd.GetComponent( "GameSetupDisplay" );
			}
		}
	}
	
	/// <summary>
	/// Cleans graphs and diagrams first, then returns to IDLE, which tears down the current page,
	/// and only then hands control back to the control center and clears the alpha mask.
	/// </summary>
	public override void Exit(bool bRegular)
	{
		CleanUp();
		HidePlayerStatistics();
		m_ControlScript.LeaveGame( bRegular );
		m_ControlScript.SetEmptyAlphaMask();
	}
	
	/// <summary>
	/// Passed by name to GameWindowPopOut in ButtonDown, so renaming it requires changing that
	/// string. It hides statistics, which leaves m_eState at IDLE, then opens the colour picker of
	/// the ProfileDisplayScript under ProfileRoot; a missing ProfileRoot makes GameObject.Find
	/// return null and the call throw.
	/// </summary>
	private void ShowChangeColor()
	{
		ProfileDisplayScript scriptRootProfile = (ProfileDisplayScript) GameObject.Find( "ProfileRoot" ).GetComponentInChildren( typeof(ProfileDisplayScript) );
		HidePlayerStatistics();
		scriptRootProfile.ShowChangeColor();
	}
	
	/// <summary>
	/// Same pattern as ShowChangeColor, for the country picker; its name is also passed as a string
	/// in ButtonDown.
	/// </summary>
	private void ShowChangeCountry()
	{
		ProfileDisplayScript scriptRootProfile = (ProfileDisplayScript) GameObject.Find( "ProfileRoot" ).GetComponentInChildren( typeof(ProfileDisplayScript) );
		HidePlayerStatistics();
		scriptRootProfile.ShowChangeCountry();
	}
	
	
	
	/// <summary>
	/// Dispatches on strIdent. The playerData and profile-change identifiers are handled as
	/// strings. For all other identifiers strParam is parsed with Convert.ToInt32, so it must hold
	/// an integer: non-numeric text throws FormatException and null gives 0.
	/// </summary>
	public override void ButtonDown( string strIdent, string strParam )
	{
		if( strIdent.Equals( "playerData") )
		{
			// The "status" parameter toggles privacy; any other parameter is handed on as the name
			// of the pressed player-data field.
			if( strParam.Equals( "status" ) ) {
				ChangePrivacyStatus();				
			} else {
				PlayerDataButtonPressed( strParam );
			}
		} else if (strIdent.Equals( "player_data_change_colour")) {
			
			m_ControlScript.GameWindowPopOut(this, "ShowChangeColor", string.Empty );
					
		} else if (strIdent.Equals( "player_data_change_country")) {
			
			m_ControlScript.GameWindowPopOut(this, "ShowChangeCountry", string.Empty );
			
		} else {
		
			int iChoice = System.Convert.ToInt32( strParam );
			// Choices 0 to 2 switch pages. Choice 3 opens the leaderboard without changing the
			// page but still records 3 in m_iChoosenCat. Other values return before anything is
			// recorded.
			if( strIdent == MODEBUTTON ) {
				switch( iChoice )
				{
				case 0:
					SetStatisticsState( StatisticsState.SS_DISPLAY_BRAIN_CAPACITY );
					break;
				case 1:
					SetStatisticsState( StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT );
					break;
				case 2:
					SetStatisticsState( StatisticsState.SS_DISPLAY_CALENDER );
					break;
			
				case 3:
					m_ControlScript.GPGLeaderboard();
				break;
				default:
					return;
				}			
				m_iChoosenCat = iChoice;
			} else if( strIdent == PERIODBUTTON ) {
				// Both graphs are cleared before the switch, so an unknown choice leaves them
				// cleared and empty. Choices 0, 1 and 2 redraw every built graph for 7 days, 4
				// weeks or alltime.
				CleanUpGraphs();
				switch( iChoice )
				{
				case 0:
					m_GraphPeriod.text = CURRENT_DISPLAYED;
					ShowCurrentGraphs();
					break;
				case 1:
					m_GraphPeriod.text = RECENT_DISPLAYED;
					ShowRecentGraphs();
					break;
				case 2:
					m_GraphPeriod.text = ALLTIME_DISPLAYED;
					ShowAlltimeGraphs();
					break;
				default:
					Debug.Log( "ButtonDown error: iChoice" );
					return;
				}
			} else if( strIdent == COMPAREBUTTON ) {
				// Compare only works on the capacity and development pages. It clears the Prof
				// bubbles, triggers the matching compare event and records which kind of
				// comparison is pending.
				switch( m_eState )
				{
				case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
					m_bCapacityCompare = false;
					m_ControlScript.m_CharacterManager.CleanUpBubbles( "Prof" );
					m_ControlScript.TriggerEvent( "Chars_Compare_Development" );
					break;
				case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
					m_bCapacityCompare = true;
					m_ControlScript.m_CharacterManager.CleanUpBubbles( "Prof" );
					m_ControlScript.TriggerEvent( "Chars_Compare_Capacity" );
					break;
				default:
					break;
				}
			} else if( strIdent == CALENDARBUTTON ) {
				// 0 steps one month back and 1 one month forward, each redrawn by GetCalender;
				// other values do nothing.
				switch( iChoice )
				{
				case 0:
					m_CalendarDate = m_CalendarDate.AddMonths( -1 );
					GetCalender();
					break;
				case 1:
					m_CalendarDate = m_CalendarDate.AddMonths( 1 );
					GetCalender();
					break;
				}
			} else if( strIdent == BACKBUTTON ) {
				
				// Cleans both graph kinds, then SetStatisticsState rotates back and ShowOverview
				// finishes the switch.
				CleanUp();
				SetStatisticsState( StatisticsState.SS_DISPLAY_OVERVIEW );
				
			} else if( strIdent == DIAGRAMPERIODBUTTON ) {
				// Values 0 and 1 are accepted with no effect; anything else is only logged.
				switch( iChoice )
				{
				case 0:
					break;
				case 1:
					break;
				default:
					Debug.Log( "period error" );
					return;
				}
			} else if( strIdent == CAP_CURRENT ) {
				// Switching the capacity view clears both diagrams and records the view, so
				// SetBuddyCapacityData later draws the buddy in the same view.
				CleanUpCapacity();
				m_eTimeDiagramState = TimeDiagramState.TL_DISPLAY_CURRENT;
				ShowCurrentCapacities();
			} else if( strIdent == CAP_ALLTIME ) {
				CleanUpCapacity();
				m_eTimeDiagramState = TimeDiagramState.TL_DISPLAY_ALLTIME;
				ShowAlltimeCapacities();
			}
		}
	}
	

	
	public override void ButtonRelease( string strIdent, string strCallbackParam )
	{
	}
	
	/// <summary>
	/// Clears the Prof bubbles and re-triggers the current page's statistics event, restoring the
	/// normal page events after an aborted compare. Pages other than capacity and development get
	/// only the bubble cleanup.
	/// </summary>
	public override void CanceledCompare()
	{
		m_ControlScript.m_CharacterManager.CleanUpBubbles( "Prof" );
		switch( m_eState )
		{
			case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
				m_ControlScript.TriggerEvent( "Chars_Statistics_Capacity" );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
				m_ControlScript.TriggerEvent( "Chars_Statistics_Development" );
				break;
		}
	}
	
	/// <summary>
	/// Edits m_SelectedText as a one-line field whose last character is a "_" cursor. It runs only
	/// in the WS_STATISTICS control state and while a field is selected.
	/// </summary>
	public void OnGUI()
	{
		if( m_ControlScript.GetState() != WS_STATE.WS_STATISTICS ) {  return; }
		
		string tmpStr = null;
		
		if( m_SelectedText == null ) { return; }
		
		Event m_event = Event.current;
		if (m_event.type == EventType.KeyDown)
		{
			if( m_bKeyDown ) { return; }
			
			// Backspace removes the last typed character together with the cursor, then re-adds
			// the cursor: "Abc_" becomes "Ab_". When only "_" is left, the length is 1 and nothing
			// changes.
			if (m_event.keyCode == KeyCode.Backspace)
			{				
				tmpStr = m_SelectedText.GetButtonText();						
				if( tmpStr.Length > 1 ) {							
					tmpStr = tmpStr.Remove( tmpStr.Length - 2 );
					m_SelectedText.SetButtonText( tmpStr + "_" );
					m_bKeyDown = true;
				}
				return;
			}
			else if (m_event.keyCode == KeyCode.Return)
			{
				// Return strips the cursor ("Abc_" becomes "Abc") and deselects the field, so
				// later keys are ignored.
				tmpStr = m_SelectedText.GetButtonText();	
				if( tmpStr.Length > 0 )
					tmpStr = tmpStr.Remove( tmpStr.Length - 1 );
			
				m_SelectedText.SetButtonText( tmpStr );
				m_SelectedText = null;
				m_bKeyDown = true;
				return;
			}
			
			// A null character means the event carried no usable input; m_bKeyDown is not set
			// then, so the next event is still handled.
			char InputChar = HelperFunctions.HandelInput( m_event );
			if( InputChar == '\0' ) { return; }
			
			m_bKeyDown = true;
			// The length includes the cursor, so at most nine typed characters fit. The press is
			// already marked as handled, so it is swallowed.
			if( m_SelectedText.GetButtonText().Length >= 10 ) { return; }
			if( m_event.functionKey )
			{
				Debug.Log( "function key pressed" );
				return;
			}
			
			// Only the first character is uppercased: with the field empty or holding just "_",
			// the length is at most 1. All later characters are lowercased.
			InputChar = char.ToLower( InputChar );			
			if( m_SelectedText.GetButtonText().Length <= 1 ) { InputChar = char.ToUpper( InputChar ); }
			string strInput = InputChar.ToString();
			
			string strTag = HelperFunctions.GetLanguageTag();
			// With the RUS language tag the character is mapped through EncodeToCyrillic before it
			// is inserted.
			if( strTag == "RUS" ) { strInput = HelperFunctions.EncodeToCyrillic( strInput ); }
			tmpStr = m_SelectedText.GetButtonText();			
			// Drops the cursor, appends the character and re-adds the cursor: "Ab_" plus "c" gives
			// "Abc_".
			if( tmpStr.Length > 0 ) 
			{							
				tmpStr = tmpStr.Remove( tmpStr.Length - 1 );
			}
			tmpStr = tmpStr + strInput + "_";
		
			m_SelectedText.SetButtonText( tmpStr );
		}
		else if ( m_event.type == EventType.KeyUp ) {
			// Key-up releases the one-edit-per-press lock.
			m_bKeyDown = false;
		}
	}
	
	/// <summary>
	/// Calls CleanUp on every built graph and diagram but keeps the objects and slots.
	/// DestroyDevelopmentGraphs and DestroyCapacityDiagrams are what free them.
	/// </summary>
	private void CleanUp()
	{
		for(int i = 0; i < m_Graphs.Length; ++i )
		{
			if( m_Graphs[i] != null ) {
				m_Graphs[i].CleanUp();
			}
		}
		for(int i = 0; i < m_Diagrams.Length; ++i )
		{
			if( m_Diagrams[i] != null ) {
				m_Diagrams[i].CleanUp();
			}
		}
	}	
	
	/// <summary>
	/// Each page load passes its background texture here so the control center's alpha mask follows
	/// the page.
	/// </summary>
	private void SetNewAlphaTex( Texture t ) {
		m_ControlScript.SetAlphaMask( t );	
	}
	
	// button handling -------------------------------------
	public override void SetCompareProfileName( string strProfile, string strOriginalProfile )
	{		
		m_ControlScript.m_CharacterManager.CleanUpBubbles( "Prof" );
		switch( m_eState )
		{
			case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
				m_ControlScript.TriggerEvent( "Chars_Statistics_Capacity" );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
				m_ControlScript.TriggerEvent( "Chars_Statistics_Development" );
				break;
		}
		switch( m_eState )
		{
			case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
				SetBuddyDevelopmentData( strProfile, strOriginalProfile );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
				SetBuddyCapacityData( strProfile, strOriginalProfile );
				break;
		}
	}
	
	/// <summary>
	/// iCat is ignored. An out-of-range int still runs the teardown switch for the current page
	/// before the second switch logs and returns, and SetHeaderData is skipped.
	/// </summary>
	public void SetStatisticsState(int iState, int iCat)
	{
		SetStatisticsState((StatisticsState) iState);
	}
	
	
	/// <summary>
	/// Works in two steps. The first switch tears down the current page: it shifts the section
	/// away, shifts the profile card back, destroys graphs, diagrams or calendar boxes and
	/// deactivates the section. The second prepares the new page; for sub-pages it only starts a
	/// rotation whose named callback later builds the page and sets m_eState.
	/// </summary>
	public void SetStatisticsState( StatisticsState eNewState )
	{
		// The request is compared with m_eState, which still holds the old page while a rotation
		// is pending.
		if( eNewState == m_eState ) { return; }
		
		// Leaving any real page clears its Prof bubbles and any queued bubble events.
		if( m_eState != StatisticsState.SS_DISPLAY_IDLE ) {
			m_ControlScript.m_CharacterManager.CleanUpBubbles( "Prof" );
			m_ControlScript.m_EventMgr.ClearTBubbleEvents();
		}
		
		switch( m_eState )
		{
			// Mirrors ShowAll: the background and foreground move +100 and the header -100. Their
			// textures are cleared until the new page loads its own.
			case StatisticsState.SS_DISPLAY_IDLE:
				m_StatisticsBG.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_StatisticsFG.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_StatisticsHeader.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				m_StatisticsBG.renderer.material.mainTexture = null;
				m_StatisticsFG.renderer.material.mainTexture = null;
				break;
			case StatisticsState.SS_DISPLAY_OVERVIEW:				
				m_SectionOverview.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_ProfileCardTransform.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				// A forward rotation is requested only when moving to another page; returning to
				// IDLE skips it.
				if( eNewState != StatisticsState.SS_DISPLAY_IDLE )
					m_ControlScript.GameWindowRotate( this, string.Empty, string.Empty );
				
				HelperFunctions.ActivateRecursively( m_SectionOverview, false );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
				
				// The interstitial is requested every time this page is left, including when Exit
				// or HidePlayerStatistics return to IDLE.
				Chartboost.showInterstitial( CBLocation.locationFromName("AfterStatisticScreen"));
				m_SectionBrainCapacity.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_ProfileCardTransform.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				
				DestroyCapacityDiagrams();
				
				if( eNewState != StatisticsState.SS_DISPLAY_IDLE )
					m_ControlScript.GameWindowRotateBack( this, string.Empty, string.Empty );
				HelperFunctions.ActivateRecursively( m_SectionBrainCapacity, false );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
				Chartboost.showInterstitial( CBLocation.locationFromName("AfterStatisticScreen"));
				m_SectionBrainDevelopment.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_ProfileCardTransform.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				
				DestroyDevelopmentGraphs();
				
				if( eNewState != StatisticsState.SS_DISPLAY_IDLE )
					m_ControlScript.GameWindowRotateBack( this, string.Empty, string.Empty );
				HelperFunctions.ActivateRecursively( m_SectionBrainDevelopment, false );
				
				break;
			case StatisticsState.SS_DISPLAY_CALENDER:
				
				Chartboost.showInterstitial( CBLocation.locationFromName("AfterStatisticScreen"));
				m_SectionCalender.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_ProfileCardTransform.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				// Destroys all 49 day boxes; the next ShowCalender recreates them through
				// InitCalender.
				ReleaseCalendar();
				
				if( eNewState != StatisticsState.SS_DISPLAY_IDLE )
					m_ControlScript.GameWindowRotateBack( this, string.Empty, string.Empty );
				HelperFunctions.ActivateRecursively( m_SectionCalender, false );
				
				break;
				
			case StatisticsState.SS_DISPLAY_PLAYER_DATA:
				m_SectionUserData.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
				m_ProfileCardTransform.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
				SetPlayerDataToProfile();
				if( eNewState != StatisticsState.SS_DISPLAY_IDLE )
					m_ControlScript.GameWindowRotateBack( this, string.Empty, string.Empty );
				HelperFunctions.ActivateRecursively( m_SectionUserData, false );
				break;
		}
		
		switch( eNewState )
		{
			case StatisticsState.SS_DISPLAY_IDLE:
				
				// ShowAll sets m_eState to IDLE directly because no rotation is involved.
				ShowAll();
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized( "pss_player_statistics", string.Empty );
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[0];
				break;
			case StatisticsState.SS_DISPLAY_OVERVIEW:
				// From a real page the window rotates back and ShowOverview finishes. From IDLE,
				// the usual path when ShowPlayerStatistics opens the screen, the same steps run at
				// once without GameWindowRotateBackFinalize, and the textures are left to the
				// caller.
				if( m_eState != StatisticsState.SS_DISPLAY_IDLE )
				{
					m_ControlScript.GameWindowRotateBack( this, "ShowOverview", string.Empty );
				} else {
					HelperFunctions.ActivateRecursively( m_SectionOverview, true );
					m_eState = StatisticsState.SS_DISPLAY_OVERVIEW;
					m_SectionOverview.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
					m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
					CleanUp();
				}
				// On every overview entry the Gamecenter button gets the m_TexOF set for its
				// inactive, hover and pressed looks and loses its tooltip.
				m_GamecenterButton.renderer.material.mainTexture = m_TexOF;
				m_GamecenterButtonRef.renderer.material.mainTexture = m_TexOF;
				
				((ButtonScript) m_GamecenterButton.GetComponent(typeof(ButtonScript))).m_TexInactiv = m_TexOF;
				((ButtonScript) m_GamecenterButton.GetComponent(typeof(ButtonScript))).m_TexHover = m_TexOF_h;
				((ButtonScript) m_GamecenterButton.GetComponent(typeof(ButtonScript))).m_TexPressed = m_TexOF_a;
				((ButtonScript) m_GamecenterButton.GetComponent(typeof(ButtonScript))).m_strToolTipIdent = string.Empty;
				m_ControlScript.TriggerEvent( "Chars_Statistics_Overview" );
				m_ControlScript.TriggerEvent( "Chars_Statistics" );
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized( "pss_player_statistics", string.Empty );
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[0];
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_CAPACITY:
				// The compare button is unblocked each time the page opens. The string passed to
				// GameWindowRotate must match the ShowCapacity method name.
				m_CompareButtonCap.SetBlockTex( false );
				m_CompareButtonCap.SetNormalTex();
				m_ControlScript.GameWindowRotate( this, "ShowCapacity", string.Empty );
				
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized( "pss_brain_capacity", string.Empty );
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[1];
				m_ControlScript.TriggerEvent( "Chars_Statistics_Capacity" );
				break;
			case StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT:
			
				// Same pattern as capacity; "ShowDevelopment" must match the callback name.
				m_CompareButtonDev.SetBlockTex( false );
				m_CompareButtonDev.SetNormalTex();
				m_ControlScript.GameWindowRotate( this, "ShowDevelopment", string.Empty );
				
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized( "pss_brain_develop", string.Empty );
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[2];
				m_ControlScript.TriggerEvent( "Chars_Statistics_Development" );
				break;
			case StatisticsState.SS_DISPLAY_CALENDER:
				
                // "ShowCalender" must match the callback name, including its spelling.
                m_ControlScript.GameWindowRotate(this, "ShowCalender", string.Empty );
				
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized("pss_calendar", string.Empty);
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[3];
				m_ControlScript.TriggerEvent( "Chars_Statistics_Calendar" );
				break;
			case StatisticsState.SS_DISPLAY_PLAYER_DATA:								
				// Resets 11 leaderboard rows to "..." and "-" in the saved colour, then blanks row
				// 10 entirely, so each highscore array needs at least 11 entries.
				for( int i = 0; i < 11; ++i ) {				
					m_TextHighscoreNames[i].text  = "...";
					m_TextHighscoreValues[i].text = "-";
					m_TextHighscoreNames[i].renderer.material.color = m_GameCenterHighscoreColor;
					m_TextHighscoreValues[i].renderer.material.color = m_GameCenterHighscoreColor;
					m_TextHighscorePositions[i].renderer.material.color = m_GameCenterHighscoreColor;
				}
				
				m_TextHighscorePositions[10].text = string.Empty;
				m_TextHighscoreNames[10].text = string.Empty;
				m_TextHighscoreValues[10].text = string.Empty;
				
				m_iGCLoadingCount = 0;
				
				m_ControlScript.GameWindowRotate( this, "ShowPlayerData", string.Empty );
				
				m_PlayerStatisticsTitle.text = HelperFunctions.GetLocalization().GetLocalized("Leaderboard_button", string.Empty);
				m_PlayerStatisticsHeaderIcon.renderer.material.mainTexture = m_StatisticsIcons[4];
				m_ControlScript.TriggerEvent( "Chars_Statistics_Data" );				
				
				break;
			default:
				Debug.Log( "SetStatisticsState error: iMode!" );
				return;
		}
		// Runs only when the new state was recognised, so an invalid state leaves the header as it
		// was.
		SetHeaderData();
	}
	
	/// <summary>
	/// Reports the state as an int and the last mode choice. SetStatisticsState(int, int) accepts
	/// the same pair but uses only the state.
	/// </summary>
	public void GetSecondState( ref int iState, ref int iOldCat )
	{
		iState = (int) m_eState;
		iOldCat = m_iChoosenCat;
	}
	
	public StatisticsState GetState() {
		return m_eState;
	}
	
	/// <summary>
	/// After ShowChangeColor or ShowChangeCountry has hidden the statistics, m_eState is IDLE. This
	/// repeats the IDLE-leave shifts, shows the player data section directly without a rotation,
	/// loads its textures and pops the window back in. It shifts m_PlayerDataHeader by +100 where
	/// ShowPlayerData shifts the profile card.
	/// </summary>
	public void ReturnFromPlayerDatachange()
	{
		m_StatisticsBG.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		m_StatisticsFG.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		m_StatisticsHeader.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_StatisticsBG.renderer.material.mainTexture = null;
		m_StatisticsFG.renderer.material.mainTexture = null;
		HelperFunctions.ActivateRecursively( m_SectionUserData, true );
		m_eState = StatisticsState.SS_DISPLAY_PLAYER_DATA;
		m_SectionUserData.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_PlayerDataHeader.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		GetPlayerData();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource(m_BGPlayerDataTexture);
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource(m_FGPlayerDataTexture);
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		m_ControlScript.GameWindowPopIn();
	}
	
	// States ----------------------------------------------------
	private void ShowAll()
	{	
		m_StatisticsBG.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_StatisticsFG.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_StatisticsHeader.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		m_eState = StatisticsState.SS_DISPLAY_IDLE;
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGOverviewTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGOverviewTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		CleanUp();
	}
	
	//AFTER GAME WINDOW ROTATION
	private void ShowOverview()
	{
		HelperFunctions.ActivateRecursively( m_SectionOverview, true );
		m_eState = StatisticsState.SS_DISPLAY_OVERVIEW;
		m_SectionOverview.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		CleanUp();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGOverviewTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGOverviewTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		
		m_ControlScript.GameWindowRotateBackFinalize();
	}
	
	//AFTER GAME WINDOW ROTATION
	private void ShowCapacity()
	{
				
		HelperFunctions.ActivateRecursively( m_SectionBrainCapacity, true );
		m_eState = StatisticsState.SS_DISPLAY_BRAIN_CAPACITY;
		m_SectionBrainCapacity.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		
		GetBrainCapacity();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGBrainCapTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGBrainCapTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		m_ControlScript.GameWindowRotateFinalize();
	}
	
	//AFTER GAME WINDOW ROTATION
	private void ShowDevelopment()
	{
		HelperFunctions.ActivateRecursively( m_SectionBrainDevelopment, true );
		m_eState = StatisticsState.SS_DISPLAY_BRAIN_DEVELOPMENT;
		
		m_SectionBrainDevelopment.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		GetBrainDevelopment();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGBrainDevTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGBrainDevTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		m_ControlScript.GameWindowRotateFinalize();
	}
	
	//AFTER GAME WINDOW ROTATION
	private void ShowCalender()
	{	
		HelperFunctions.ActivateRecursively( m_SectionCalender, true );
		m_eState = StatisticsState.SS_DISPLAY_CALENDER;
		m_SectionCalender.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		InitCalender();
        GetCalender();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGCalenderTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGCalenderTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		m_ControlScript.GameWindowRotateFinalize();
	}
	
	//AFTER GAME WINDOW ROTATION
	public void ShowPlayerData()
	{
		HelperFunctions.ActivateRecursively( m_SectionUserData, true );
		m_eState = StatisticsState.SS_DISPLAY_PLAYER_DATA;
		m_SectionUserData.Translate( TRANSLATE_HEADER, 0.0f, 0.0f );
		m_ProfileCardTransform.Translate( TRANSLATE_SECTION, 0.0f, 0.0f );
		GetPlayerData();
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGPlayerDataTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGPlayerDataTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		m_ControlScript.GameWindowRotateFinalize();
	}
	//-----------------------------------------------------------
	
	public void ShowPlayerStatistics()
	{
		m_ProfileHandler.SectionEntered( "PLAYERSTATS" );
		SetStatisticsState( StatisticsState.SS_DISPLAY_OVERVIEW );
		Texture tmpRefTex = HelperFunctions.LoadTextureFromResource( m_BGOverviewTexture );
		m_StatisticsBG.renderer.material.mainTexture = tmpRefTex;
		SetNewAlphaTex( tmpRefTex );
		tmpRefTex = HelperFunctions.LoadTextureFromResource( m_FGOverviewTexture );
		m_StatisticsFG.renderer.material.mainTexture = tmpRefTex;
		HelperFunctions.ActivateRecursively( m_StatisticsHeader, true );
		HelperFunctions.ActivateRecursively( m_ProfileCardTransform, true );
	}
	
	/// <summary>
	/// Returns to IDLE, which tears down the current page, then clears the textures ShowAll loaded
	/// and hides the header and profile card.
	/// </summary>
	public void HidePlayerStatistics()
	{
		SetStatisticsState( StatisticsState.SS_DISPLAY_IDLE );
		m_StatisticsBG.renderer.material.mainTexture = null;
		m_StatisticsFG.renderer.material.mainTexture = null;
		HelperFunctions.ActivateRecursively( m_StatisticsHeader, false );
		HelperFunctions.ActivateRecursively( m_ProfileCardTransform, false );
	}	
	
	/// <summary>
	/// SetStatisticScores must run first because the three GetGameStats calls read back the arrays
	/// it stores. The cloned line is parented to the development section so it moves with that
	/// section's shifts.
	/// </summary>
	private void GetBrainDevelopment()
	{
		SetStatisticScores( "DAILY" );
		m_GraphPeriod.text = CURRENT_DISPLAYED;
		LineRenderer newLine = (LineRenderer) Instantiate( m_Graph, m_Graph.transform.position, m_Graph.transform.rotation );
		newLine.transform.parent = m_SectionBrainDevelopment;
		Transform[] anchor = new Transform[2];
		anchor[0] = m_GraphTopLeftAncor;
		anchor[1] = m_GraphBottomRightAncor;
		
		int[] cont = m_ProfileHandler.GetGameStatsAlltime( "DAILY" );
		int[] recent = m_ProfileHandler.GetGameStatsLast4Weeks( "DAILY" );
		int[] current = m_ProfileHandler.GetGameStatsLast7Days( "DAILY" );
		m_BuddyName_Development.text = string.Empty;
		
		if( newLine == null ) { Debug.LogError( "linerenderer is null" ); return; }
		// The profile creation date is passed so the graph can place the alltime span, which
		// CalculateAlltimeScores also measures from this date.
		m_Graphs[0] = new StatisticsGraph( newLine, m_GraphTexture[0], anchor, current, recent, cont, m_GraphDot, true, m_GraphLabelAncors, m_GraphYLabel, m_GraphXLabelLeft, m_GraphXLabelRight, m_GraphYLabelDotTexture, m_ProfileHandler.GetUserData( "create_date" ) );
		m_Graphs[0].ShowCurrentGraph();
	}

	/// <summary>
	/// Replaces slot 1. The old buddy graph is cleaned and its line destroyed, then the buddy's
	/// stored stats are read by switching the active profile and switching back. The restore comes
	/// before GetUserData, so the graph uses the original player's creation date.
	/// SetStatisticScores is not rerun for the buddy.
	/// </summary>
	private void SetBuddyDevelopmentData( string strBuddyName, string strOriginalPlayer )
	{
		if( m_Graphs[1] != null ) {
			m_Graphs[1].CleanUp();
			if( m_Graphs[1].m_GraphLine != null )
				Destroy( m_Graphs[1].m_GraphLine.gameObject );
		}
		
		LineRenderer newLine = (LineRenderer) Instantiate( m_Graph, m_Graph.transform.position, m_Graph.transform.rotation );
		newLine.transform.parent = m_SectionBrainDevelopment;
		Transform[] anchor = new Transform[2];
		anchor[0] = m_GraphTopLeftAncor;
		anchor[1] = m_GraphBottomRightAncor;
		
		int[] cont = null;
		int[] recent = null;
		int[] current = null;
		
		m_ProfileHandler.SetActiveProfile( strBuddyName );
		Debug.Log( "set active profile to: " + strBuddyName );
		
		cont = m_ProfileHandler.GetGameStatsAlltime( "DAILY" );
		recent = m_ProfileHandler.GetGameStatsLast4Weeks( "DAILY" );
		current = m_ProfileHandler.GetGameStatsLast7Days( "DAILY" );
		
		m_ProfileHandler.SetActiveProfile( strOriginalPlayer );
		if( newLine == null ) { Debug.LogError( "linerenderer is null" ); return; }
		m_Graphs[1] = new StatisticsGraph( newLine, m_GraphTexture[1], anchor, current, recent, cont, m_GraphDot, true, m_GraphLabelAncors, m_GraphYLabel, m_GraphXLabelLeft, m_GraphXLabelRight, m_GraphYLabelDotTexture, m_ProfileHandler.GetUserData( "create_date" ) );		
		m_Graphs[1].ShowCurrentGraph();
		m_BuddyName_Development.text = strBuddyName;
	}
	
	/// <summary>
	/// This and the next two loops forward the period switch to every built slot, so with no buddy
	/// only slot 0 changes.
	/// </summary>
	private void ShowCurrentGraphs()
	{
		for(int i = 0; i < m_Graphs.Length; ++i )
		{
			if( m_Graphs[i] != null ) {
				m_Graphs[i].ShowCurrentGraph();
			}
		}
	}
	
	private void ShowRecentGraphs()
	{
		for(int i = 0; i < m_Graphs.Length; ++i )
		{
			if( m_Graphs[i] != null ) {
				m_Graphs[i].ShowRecentGraph();
			}
		}
	}
	
	private void ShowAlltimeGraphs()
	{
		for(int i = 0; i < m_Graphs.Length; ++i )
		{
			if( m_Graphs[i] != null ) {
				m_Graphs[i].ShowAlltimeGraph();
			}
		}
	}
	
	private void CleanUpGraphs()
	{
		for(int i = 0; i < m_Graphs.Length; ++i )
		{
			if( m_Graphs[i] != null ) {
				m_Graphs[i].CleanUp();
			}
		}
	}
	
	/// <summary>
	/// Destroys each graph's line object and every spawned segment, dot, y-label and label dot,
	/// then nulls the slot so later builds start fresh. A graph whose line is already null is left
	/// in its slot.
	/// </summary>
	private void DestroyDevelopmentGraphs()
	{
		for( int i = 0; i < m_Graphs.Length; ++i ) 
		{
			if( m_Graphs[i] != null && m_Graphs[i] != null && m_Graphs[i].m_GraphLine != null ) {
				Destroy( m_Graphs[i].m_GraphLine.gameObject );
				
				for(int k = 0; k < m_Graphs[i].m_GraphList.Count; ++k)
				{
					if( m_Graphs[i].m_GraphList != null )
						Destroy( m_Graphs[i].m_GraphList[k].gameObject);
				}
				for(int k = 0; k < m_Graphs[i].m_GraphDotList.Count; ++k)
				{
					if( m_Graphs[i].m_GraphDotList != null )					
						Destroy( m_Graphs[i].m_GraphDotList[k].gameObject );
				}
				
				for(int k = 0; k < m_Graphs[i].m_YLabelList.Count; ++k)
				{
					if( m_Graphs[i].m_YLabelList != null )
						Destroy( m_Graphs[i].m_YLabelList[k].gameObject);
				}
				
				for(int k = 0; k < m_Graphs[i].m_GraphLabelDotList.Count; ++k)
				{
					if( m_Graphs[i].m_GraphLabelDotList != null )					
						Destroy( m_Graphs[i].m_GraphLabelDotList[k].gameObject );
				}
				
				m_Graphs[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Resets the view to current and creates the player's diagram plane at m_DiagramAncors[8], so
	/// that array needs at least nine anchors. The stats read here are the ones last stored through
	/// SetCapacityStats; this method does not recompute them.
	/// </summary>
	private void GetBrainCapacity()
	{
		m_eTimeDiagramState = TimeDiagramState.TL_DISPLAY_CURRENT;
		Transform newPlane = (Transform) Instantiate( m_DiagramPlane, m_DiagramAncors[8].position, m_DiagramPlane.rotation );
		newPlane.parent = m_Root;
		int[] cont = m_ProfileHandler.GetCapacityStatsAlltime();
		
		int[] current = m_ProfileHandler.GetCapacityStatsCurrent();
		m_Diagrams[0] = new StatisticsDiagram( newPlane, m_DiagramTexture[0], m_DiagramAncors, current, cont, m_DiagramDot, m_DiagramDotTexture[0], m_DiagramOutline );
		m_Diagrams[0].ShowCurrentDiagram();
		m_BuddyName_Capacity.text = string.Empty;
	}
	
	/// <summary>
	/// Sets the caption and redraws every built diagram with its current values.
	/// </summary>
	private void ShowCurrentCapacities()
	{
		m_CapacityHeader.text = HelperFunctions.GetLocalization().GetLocalized("score_selection_current", string.Empty);
		for( int i = 0; i < m_Diagrams.Length; ++i )
		{
			if( m_Diagrams[i] != null ) {
				m_Diagrams[i].ShowCurrentDiagram();
			}
		}
	}
	
	/// <summary>
	/// Same as ShowCurrentCapacities, with the best caption and alltime values.
	/// </summary>
	private void ShowAlltimeCapacities()
	{
		m_CapacityHeader.text = HelperFunctions.GetLocalization().GetLocalized("score_selection_best", string.Empty);
		for( int i = 0; i < m_Diagrams.Length; ++i )
		{
			if( m_Diagrams[i] != null ) {
				m_Diagrams[i].ShowAlltimeDiagram();
			}
		}
	}
	
	private void CleanUpCapacity()
	{
		for(int i = 0; i < m_Diagrams.Length; ++i )
		{
			if( m_Diagrams[i] != null ) {
				m_Diagrams[i].CleanUp();
			}
		}
	}
	
	/// <summary>
	/// Destroys each diagram's mesh object and outline pieces, then nulls the slot. A diagram whose
	/// mesh is already null keeps its slot.
	/// </summary>
	private void DestroyCapacityDiagrams()
	{
		for( int i = 0; i < m_Diagrams.Length; ++i ) 
		{
			if( m_Diagrams[i] != null && m_Diagrams[i].m_DiagramMesh != null ) {
				Destroy( m_Diagrams[i].m_DiagramMesh.gameObject );
				for(int k = 0; k < m_Diagrams[i].m_OutlineList.Count; ++k)
				{
					if( m_Diagrams[i].m_OutlineList[k] != null )
						Destroy( m_Diagrams[i].m_OutlineList[k].gameObject );
				}
				m_Diagrams[i] = null;
			}
		}
	}
	
	/// <summary>
	/// Replaces slot 1 and reads the buddy's stored capacity stats under a temporary profile
	/// switch, the same way as the development version. The plane is parented to m_Root, not to the
	/// section, and the buddy's view follows m_eTimeDiagramState.
	/// </summary>
	private void SetBuddyCapacityData( string strBuddyName, string strOriginalPlayer )
	{
		if( m_Diagrams[1] != null ) {
			m_Diagrams[1].CleanUp();
			if( m_Diagrams[1].m_DiagramMesh != null )
				Destroy( m_Diagrams[1].m_DiagramMesh.gameObject );
		}
		
		int[] cont = null;
		int[] current = null;
		m_ProfileHandler.SetActiveProfile( strBuddyName );
		
		cont = m_ProfileHandler.GetCapacityStatsAlltime();
		current = m_ProfileHandler.GetCapacityStatsCurrent();
		
		m_ProfileHandler.SetActiveProfile( strOriginalPlayer );
		
		Transform newPlane = (Transform) Instantiate( m_DiagramPlane, m_DiagramAncors[8].position, m_DiagramPlane.rotation );
		newPlane.parent = m_Root;		
		m_Diagrams[1] = new StatisticsDiagram( newPlane, m_DiagramTexture[1], m_DiagramAncors, current, cont, m_DiagramDot, m_DiagramDotTexture[1], m_DiagramOutline );
		m_BuddyName_Capacity.text = strBuddyName;
		
		if( m_eTimeDiagramState == TimeDiagramState.TL_DISPLAY_CURRENT ) {
			m_Diagrams[1].ShowCurrentDiagram();
		} else {
			m_Diagrams[1].ShowAlltimeDiagram();
		}
	}
	
	/// <summary>
	/// Lays out a Monday-first month grid on the pooled boxes, then marks played days, rank icons
	/// and trophies. It walks m_CalendarDate through the month and restores it to day 1 before the
	/// score checks.
	/// </summary>
	private void GetCalender()
	{		
		// For the jap locale the label is the year, the year character, then the month name; other
		// locales show the month name, two spaces and the year.
		if( HelperFunctions.GetLocalization().GetLocaName() == "jap" ) {
			m_MonthText.text = m_CalendarDate.Year.ToString( "0000" ) + "年" + m_monthName[(int) m_CalendarDate.Month];
		} else {		
			m_MonthText.text = m_monthName[(int) m_CalendarDate.Month] + "  " + m_CalendarDate.Year.ToString();
		}
	
		// The back button is blocked at the earliest month this check allows; this method never
		// blocks the forward button.
		if( m_CalendarDate.Month == 1 && m_CalendarDate.Year == 2011 ) {
			m_CalendarBack.SetBlockTex( true );
		} else {
			m_CalendarBack.SetBlockTex( false );				
		}
		
		// Weekday header keys are "day_short_0" followed by 1, 2, and so on, one key per header
		// text.
		for( int i = 0; i < m_CaldenderDays.Length; ++i ) { m_CaldenderDays[i].text = HelperFunctions.GetLocalization().GetLocalized( "day_short_0" + ( i + 1 ).ToString(), string.Empty ); }
		// Hides and resets all 49 boxes and their number, trophy, online and rank children, so
		// nothing from the previously shown month remains.
		for( int j = 0; j < CalendarDays.Length; ++j ) {
			
			CalendarDays[j].renderer.enabled = false;
			CalendarDays[j].renderer.material.mainTexture = m_CalendarBoxTex[0];
			
			TextMesh tmpText = (TextMesh) CalendarDays[j].GetComponentInChildren( typeof(TextMesh) );
			if( tmpText ) {
				tmpText.renderer.enabled = false;
			}
			Transform tmpTrans = CalendarDays[j].Find( "IconTrophy" );
			if( tmpTrans ) {
				tmpTrans.renderer.enabled = false;	
			}
			tmpTrans = CalendarDays[j].Find( "MarkerOnlineSpecial" );
			if( tmpTrans ) {
				tmpTrans.renderer.enabled = false;	
			}
			tmpTrans = CalendarDays[j].Find( "IconRank" );
			if( tmpTrans ) {
				tmpTrans.renderer.enabled = false;	
			}
		}
				
		int iRow = 0;
		int iDaysPrinted = 0;
		int iSteps = -1;
		int iDaysInMonth = System.DateTime.DaysInMonth( m_CalendarDate.Year, (int) m_CalendarDate.Month );
				
		// DayOfWeek gives Sunday as 0, which is remapped to 7, so Monday is 1. Padding boxes with
		// m_CalendarBoxTex[2] fill the weekdays before the 1st. iSteps ends at the padding count
		// minus one, so day d sits at box d + iSteps: a month starting Wednesday gets two padding
		// boxes, iSteps 1, and day 1 at box 2.
		int iDayOfFirst = (int) m_CalendarDate.DayOfWeek;
		if( iDayOfFirst == 0 ) { iDayOfFirst = 7; }
		if( iDayOfFirst != 1 ) {
			for(int j = 1; j < iDayOfFirst; ++j) {
				float posY = m_CalendarAnchorY[iRow].position.y;
				float posX = 0.0f;
				// m_CalendarAnchorX is indexed by DayOfWeek with Sunday at 0, so weekday 7 maps
				// back to anchor 0.
				if( j != 7 ) {
					posX = m_CalendarAnchorX[j].position.x;
				} else {
					posX =  m_CalendarAnchorX[0].position.x;					
				}
				CalendarDays[iDaysPrinted].position = new Vector3( posX, posY, -5.0f );
				CalendarDays[iDaysPrinted].renderer.enabled = true;
				CalendarDays[iDaysPrinted].renderer.material.mainTexture = m_CalendarBoxTex[2];
				++iDaysPrinted;
				++iSteps;
			}
		}
		
		// The column comes from each date's own DayOfWeek and the row advances after every Sunday.
		// m_CalendarDate moves one day per box, so after the loop it holds the first of the next
		// month.
		for(int i = 1; i <= iDaysInMonth; ++i) {
			float posY = m_CalendarAnchorY[iRow].position.y;
			float posX = 0.0f;
			posX = m_CalendarAnchorX[(int) m_CalendarDate.DayOfWeek].position.x;
			CalendarDays[iDaysPrinted].position = new Vector3( posX, posY, -5.0f );
			CalendarDays[iDaysPrinted].renderer.enabled = true;
			TextMesh tmpText = (TextMesh) CalendarDays[iDaysPrinted].GetComponentInChildren( typeof(TextMesh) );
			if( tmpText ) {
				tmpText.renderer.enabled = true;
				tmpText.text = i.ToString();
			}					
			if( m_CalendarDate.DayOfWeek == System.DayOfWeek.Sunday ) {
				++iRow;
			}
			m_CalendarDate = m_CalendarDate.AddDays( 1 );
			++iDaysPrinted;
		}
		
		// Trailing padding fills the rest of the current row from the next month's weekday, then
		// whole rows through row 5. If the month ended on Sunday, iRow has already advanced and
		// full rows are filled. Every layout therefore uses exactly 42 boxes, 6 rows of 7.
		int iDayOfFirstNext = (int) m_CalendarDate.DayOfWeek;
		if( iDayOfFirstNext == 0 ) { iDayOfFirstNext = 7; }
		for(; iRow < 6; ++iRow ) {
			for(int j = iDayOfFirstNext; j <= 7; ++j) {
				float posY = m_CalendarAnchorY[iRow].position.y;
				float posX = 0.0f;
				if( j != 7 ) {
					posX = m_CalendarAnchorX[j].position.x;
				} else {
					posX =  m_CalendarAnchorX[0].position.x;					
				}
				CalendarDays[iDaysPrinted].position = new Vector3( posX, posY, -5.0f );
				CalendarDays[iDaysPrinted].renderer.enabled = true;
				CalendarDays[iDaysPrinted].renderer.material.mainTexture = m_CalendarBoxTex[2];
				++iDaysPrinted;				
			}
			iDayOfFirstNext = 1;
		}
		
		// Moves m_CalendarDate back to day 1 of the displayed month. The score and trophy checks
		// below compare against it, and the month buttons step from it.
		m_CalendarDate = m_CalendarDate.AddMonths( -1 );
			
		// Daily scores are walked from last to first, and each one dated in the displayed month
		// turns its box to m_CalendarBoxTex[1].
		ScoreData[] scores = m_ProfileHandler.GetDailyScores();
		
		int iHighestRank = 0;
		for( int i = scores.Length - 1; i >= 0; --i ) {
			
			int iDay = scores[i].datum.Day;
			
			if( scores[i].datum.Year == m_CalendarDate.Year && scores[i].datum.Month == m_CalendarDate.Month ) {		
				CalendarDays[iDay + iSteps].renderer.material.mainTexture = m_CalendarBoxTex[1];				
			}
			// iHighestRank rises over all scores regardless of month. A rank icon therefore
			// appears only on a displayed-month day whose score ranks above every score seen
			// earlier in this walk.
			int iRank = m_ProfileHandler.GetRankByScore( scores[i].score );
			if( iRank > iHighestRank ) {
				iHighestRank = iRank;
				if( scores[i].datum.Year == m_CalendarDate.Year && scores[i].datum.Month == m_CalendarDate.Month ) {	
					Transform tmpTrans = CalendarDays[iDay + iSteps].Find( "IconRank" );
					if( tmpTrans ) {
						tmpTrans.renderer.enabled = true;
						tmpTrans.renderer.material.mainTexture = m_ProfileHandler.GetPlayerRankIconByRank( iHighestRank );
					}										
				}
			}			
		}	
		
		// Trophy levels 1 to 3 map to m_TrophyTexArray[0] to [2]. Each trophy date in the
		// displayed month shows the IconTrophy child of its day box.
		for( int i = 1; i <= 3; ++i )
		{
			System.DateTime[] dates = null;
			dates = m_ProfileHandler.GetTrophyDates( i );
			foreach( System.DateTime element in dates )
			{
				if( element.Year == m_CalendarDate.Year && element.Month == m_CalendarDate.Month ) {
					int d = element.Day;
					Transform tmpTrans = CalendarDays[d + iSteps].Find( "IconTrophy" );
					if( tmpTrans ) {
						tmpTrans.renderer.enabled = true;
						tmpTrans.renderer.material.mainTexture = m_TrophyTexArray[i - 1];
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Sets the current month and creates 49 boxes under m_Root on every call. Each call must be
	/// balanced by ReleaseCalendar, which happens when the calendar page is left.
	/// </summary>
	private void InitCalender()
	{
		m_CalendarDate = new System.DateTime( System.DateTime.Now.Year, System.DateTime.Now.Month, 1 );
		
		CalendarDays = new Transform[49];
		for(int i = 0; i < CalendarDays.Length; i++ ) {
			CalendarDays[i] = (Transform) Instantiate( m_DayEntry );
			CalendarDays[i].parent = m_Root;			
		}	
	}
	
	private void ReleaseCalendar()
	{		
		for(int i = 0; i < CalendarDays.Length; i++ ) {
			Destroy( CalendarDays[i].gameObject );
		}
	}
	
	/// <summary>
	/// Loads the keys Month1 to Month12 into indices 1 to 12, matching DateTime.Month.
	/// </summary>
	private void LoadLocaStringsCalendar()
	{
		for(int i = 1; i <= 12; ++i ) {
			m_monthName[i] = HelperFunctions.GetLocalization().GetLocalized( "Month" + i.ToString(), string.Empty );
		}
	}
	
	//PlayerData------------------------------------------------------------
	private void GetPlayerData()
	{
	}

	private void ChangePrivacyStatus()
	{
	}
	
	public void SetPlayerDataToProfile()
	{
	}
	
	private void LoadLocaStringsPlayerData()
	{
	}
	
	private void PlayerDataButtonPressed( string strParam )
	{
	}
	//-------------------------------------------------------------

	
	private void SetHeaderData()
	{
		string strName = m_ProfileHandler.GetUserData( "name" );
		m_CalendarPlayerName.text = strName;
		m_CalendarPlayerScore.text = m_ProfileHandler.GetDailyHighscore( 0 ).score.ToString();
		m_PlayerRankIcon.renderer.material.mainTexture = m_ProfileHandler.GetPlayerRankIcon();
		m_PlayerRankName.text = m_ProfileHandler.GetPlayerRankName();
		m_PlayerIcon.renderer.material.mainTexture = m_ProfileHandler.GetPlayerIcon();
		
		m_CalendarText.text = HelperFunctions.GetLocalization().GetLocalized( "pss_calendar", string.Empty);
		m_PlayerDataText.text = HelperFunctions.GetLocalization().GetLocalized( "Leaderboard_button", string.Empty);
		m_BrainCapacityText.text = HelperFunctions.GetLocalization().GetLocalized( "pss_brain_capacity", string.Empty);
		m_BrainDevelopmentText.text = HelperFunctions.GetLocalization().GetLocalized( "pss_brain_develop", string.Empty);
	}

	/// <summary>
	/// Reports "DAILY", or "DAILY_CAP" when the last compare press came from the capacity page.
	/// </summary>
	public override void GetCompareGameIdent( ref string strIdent )
	{
		string strCapacity = string.Empty;
		
		if( m_bCapacityCompare ) {
			strCapacity += "_CAP";
		}
				
		strIdent = "DAILY" + strCapacity;
	}
	
	/// <summary>
	/// Capacity values are always recomputed. Development values use strIdent, except that while
	/// the control center is in WS_DAILY_TEST they are computed for "DAILY".
	/// </summary>
	public void SetStatisticScores( string strIdent )
	{
		SetCapacityScores();
		if( m_ControlScript.GetState() == WS_STATE.WS_DAILY_TEST )
		{
			SetDevelopmentScores( "DAILY" );
		} else {
			SetDevelopmentScores( strIdent );
		}
	}
	
	/// <summary>
	/// Computes 7 daily, 4 weekly and 10 alltime values for one game ident, logs them and stores
	/// them via SetGameStats in (alltime, recent, current) order. GetGameStatsAlltime, Last4Weeks
	/// and Last7Days read them back.
	/// </summary>
	private void SetDevelopmentScores( string strGameIdent )
	{
		logStats.Note( "set development scores for: " + strGameIdent );
		int[] development = new int[7];
		development = CalculateCurrentScores( strGameIdent );
		logStats.Note( "--------- CURRENT --------" );
		int[] recent = new int[4];
		recent = CalculateRecentScores( strGameIdent );
		logStats.Note( "--------- RECENT --------" );
		int[] alltime = new int[10];
		alltime = CalculateAlltimeScores( strGameIdent );
		logStats.Note( "--------- ALLTIME --------" );
		
		for(int i = 0; i < development.Length; ++i )
		{
			logStats.Note( "Current Score: " + i + " score: " + development[i] );
		}
		
		for(int i = 0; i < recent.Length; ++i )
		{
			logStats.Note( "Recent Score: " + i + " score: " + recent[i] );
		}
		
		for(int i = 0; i < alltime.Length; ++i )
		{
			logStats.Note( "Alltime Score: " + i + " score: " + alltime[i] );
		}

		m_ControlScript.m_ProfileHandler.SetGameStats( strGameIdent, alltime, recent, development );
	}

	/// <summary>
	/// Slot j holds the best filtered score from j days ago, with 0 meaning today and -1 meaning no
	/// score. FillScoreArray has already dropped entries older than seven days. If no slot gets a
	/// value but raw scores exist, the last raw score goes into slot 6 so the graph still has a
	/// point.
	/// </summary>
	private int[] CalculateCurrentScores( string strGameIdent )
	{
		logStats.Note( "Calculate current scores start for game : " + strGameIdent );
		int[] todayScores = new int[7];
		for(int i = 0; i < todayScores.Length; ++i) { todayScores[i] = -1; }
		
		System.DateTime lastDate = System.DateTime.Now.AddDays( -7 );
		ScoreData[] scores = null;
		if( strGameIdent.Equals( "DAILY" ) )
			scores = m_ControlScript.m_ProfileHandler.GetDailyScores();
		else
			scores			= m_ControlScript.m_ProfileHandler.GetScores( strGameIdent );
		List<ScoreData> highscoreCompareList = FillScoreArray( lastDate, scores );
		
		for(int i = 0; i < highscoreCompareList.Count; ++i )
		{
			logStats.Note( "game: " + strGameIdent + " highscore cnt: " + highscoreCompareList.Count + " i: " + i + " score: " + highscoreCompareList[i].score + " date: " + highscoreCompareList[i].datum );
		}
		
		// Matching compares only the day of the month. When several kept entries match a slot, the
		// last one in the list wins.
		for(int j = 0; j < 7; ++j) {
			bool bIsSet = false;
			for(int i = 0; i < highscoreCompareList.Count; ++i) {
				
				ScoreData t = highscoreCompareList[i];
				if( t.datum.Day == System.DateTime.Now.AddDays( -j ).Day )
				{
					bIsSet = true;
					todayScores[j] = highscoreCompareList[i].score;
					logStats.Note( "current - score: " + todayScores[j] + " date: " + highscoreCompareList[i].datum + " at j : " + j );
				}
				if( !bIsSet ) {
					logStats.Note( "no score for : " + j + " : " + System.DateTime.Now.AddDays(-j) );
					todayScores[j] = -1;
				}
			}
		}
		
		bool bValid = false;
		for(int i = 0; i < todayScores.Length; ++i) {
			if( todayScores[i] >= 0 ) {
				bValid = true;
			}
		}
		if( !bValid && scores.Length > 0) {
			todayScores[todayScores.Length - 1] = scores[scores.Length -1].score;
		}
		
		return todayScores;
	}
	
	/// <summary>
	/// Four weekly averages over the last 28 days, slot 0 newest. Slot n covers the span after now
	/// minus 7·(n+1) days, up to and including now minus 7·n days. Scores 80 and 91 from 3 and 5
	/// days ago both land in slot 0 and give (80+91)/2 = 85.
	/// </summary>
	private int[] CalculateRecentScores( string strGameIdent )
	{
		int[] recentScores = new int[4];
		
		System.DateTime lastDate = System.DateTime.Now.AddDays( -28 );
		ScoreData[] scores = null;
		if( strGameIdent.Equals( "DAILY" ) ) {
			logStats.Note( "Get DailyScores" );
			scores			= m_ControlScript.m_ProfileHandler.GetDailyScores();
		}
		else {
			logStats.Note( "get scores for game: " + strGameIdent );
			scores			= m_ControlScript.m_ProfileHandler.GetScores( strGameIdent );
		}
		List<ScoreData> highscoreCompareList = FillScoreArray( lastDate, scores );
		
		for(int side = 0; side < 4; ++side) {
			System.DateTime startDate = System.DateTime.Now.AddDays( -7 * side );
			System.DateTime endDate = System.DateTime.Now.AddDays( -7 * ( side + 1 ) );
			List<ScoreData> recentWeek = new List<ScoreData>();
			for( int i = 0; i < highscoreCompareList.Count; ++i ) {
				if( System.DateTime.Compare( startDate, highscoreCompareList[i].datum ) >= 0 ) {
					if( System.DateTime.Compare( endDate, highscoreCompareList[i].datum ) < 0 ) {
						recentWeek.Add( highscoreCompareList[i] );
					}
				}
			}
			
			if( recentWeek.Count > 0 ) {
				ScoreData avgScore;
				avgScore.score = 0;
				for(int i = 0; i < recentWeek.Count; ++i ) {
					avgScore.score += recentWeek[i].score;
				}
				// Integer division truncates the average.
				avgScore.score = avgScore.score / recentWeek.Count;
				recentScores[side] = avgScore.score;
			} else {
				ScoreData avgScore;
				avgScore.datum = System.DateTime.Now;
				avgScore.score = -1;
				recentScores[side] = avgScore.score;
			}
			recentWeek.Clear();
		}
		
		bool bValid = false;
		for(int i = 0; i < recentScores.Length; ++i) {
			if( recentScores[i] >= 0 ) {
				bValid = true;
			}
		}
		// Same fallback as the current scores: with every week empty, the last raw score goes into
		// slot 3.
		if( !bValid && scores.Length > 0) {
			recentScores[recentScores.Length - 1] = scores[scores.Length -1].score;
		}
			
		return recentScores;
	}
	
	/// <summary>
	/// Ten averages from one day before profile creation up to now, slot 0 newest, with -1 for
	/// empty spans. Entries before that start date are dropped by FillScoreArray. No fallback value
	/// is inserted when all spans are empty.
	/// </summary>
	private int[] CalculateAlltimeScores( string strGameIdent )
	{
		logStats.Note( "CalculateAlltimeScores start for game: " + strGameIdent );
		int[] alltimeScores = new int[10];
		
		// DateTime.Parse throws FormatException if the stored create_date cannot be parsed in the
		// current culture.
		System.DateTime creationDate = System.DateTime.Parse( m_ControlScript.m_ProfileHandler.GetUserData( "create_date" ) ).AddDays( -1 );
		ScoreData[] scores = null;
		
		if( strGameIdent.Equals( "DAILY" ) )
			scores = m_ControlScript.m_ProfileHandler.GetDailyScores();
		else
			scores			= m_ControlScript.m_ProfileHandler.GetScores( strGameIdent );
	
		List<ScoreData> highscoreCompareList = FillScoreArray( creationDate, scores );
		
		logStats.Note( "alltime highscorelist size: " + highscoreCompareList.Count );
		
		System.DateTime now			= System.DateTime.Now;
		System.TimeSpan diff		= now.Subtract( creationDate );
		double fStep = 0.0;
		
		// The span per slot is diff.Days / 10.0 when more than ten days have passed, otherwise one
		// day. With diff.Days 35, fStep is 3.5: slot 0 covers the last 3.5 days and slot 9 reaches
		// back 35 days. A younger profile gets one-day slots, and slots before its creation stay
		// -1.
		if( diff.Days > 10 ) {
			fStep = diff.Days / 10.0;
		} else {
			fStep = 1;
		}
		
		for(int side = 0; side < 10; ++side ) {
			System.DateTime startDate = System.DateTime.Now.AddDays( -fStep * side );
			System.DateTime endDate = System.DateTime.Now.AddDays( -fStep * ( side + 1 ) );
			
			logStats.Note( "current time step: start: " + startDate + " end: " + endDate + " creationdate: " + creationDate );
			
			List<ScoreData> alltimeScoreArray = new List<ScoreData>();
			for( int i = 0; i < highscoreCompareList.Count; ++i ) {
				if( System.DateTime.Compare( startDate, highscoreCompareList[i].datum ) >= 0 ) {
					if( System.DateTime.Compare( endDate, highscoreCompareList[i].datum ) < 0 ) {
						logStats.Note( "added : " + highscoreCompareList[i].datum + " score: " + highscoreCompareList[i].score );
						alltimeScoreArray.Add( highscoreCompareList[i] );
						continue;
					}
				}
				logStats.Note( "skipped : " + highscoreCompareList[i].datum + " start was: " + startDate + " end was: " + endDate + " comp1: " + ( System.DateTime.Compare( startDate, highscoreCompareList[i].datum ) >= 0 ) + " comp2: " + ( System.DateTime.Compare( endDate, highscoreCompareList[i].datum ) < 0 ) ); 
			}
			
			if( alltimeScoreArray.Count > 0 ) {
				ScoreData avgScore;
				avgScore.score = 0;
				for(int i = 0; i < alltimeScoreArray.Count; ++i ) {
					avgScore.score += alltimeScoreArray[i].score;
				}
				avgScore.score = avgScore.score / alltimeScoreArray.Count;
				alltimeScores[side] = avgScore.score;
			} else {
				ScoreData avgScore;
				avgScore.datum = System.DateTime.Now;
				avgScore.score = -1;
				alltimeScores[side] = avgScore.score;
			}
		}
		
		for(int i = 0; i < 10; ++i)
		{
			logStats.Note( "alltime - scores: " + alltimeScores[i] );
		}
		
		return alltimeScores;
	}
	
	/// <summary>
	/// Keeps non-negative scores dated at or after lastDate. A run of consecutive entries on the
	/// same day of the month collapses to its highest score, replacing the last kept entry, so day
	/// 3: 40, day 3: 55, day 4: 20 gives 55 and 20. Only neighbouring entries are compared, and
	/// prevDate follows every entry, including rejected ones.
	/// </summary>
	private List<ScoreData> FillScoreArray( System.DateTime lastDate, ScoreData[] scoreArray )
	{
		logStats.Note( "FillScoreArray start!" );
		List<ScoreData> resultScoreArray = new List<ScoreData>();
		System.DateTime date;
		// Starting at tomorrow, and checking that the result list is non-empty, keeps the first
		// accepted entry from being treated as a same-day repeat.
		System.DateTime prevDate = System.DateTime.Now.AddDays( 1 );
		int prevScore = 0;
		logStats.Note( "score array size: " + scoreArray.Length + " last Date: " + lastDate );
		for(int i = 0; i < scoreArray.Length; ++i ) {
			date = scoreArray[i].datum;
			logStats.Note( "CHECK: get the date of the current compared score: " + date + " with score : " + scoreArray[i].score );
			if( System.DateTime.Compare( date, lastDate ) >= 0 && scoreArray[i].score >= 0 ) {
				
				logStats.Note( "CHECK: compared date is greater than the last date" ); 
				if( date.Day == prevDate.Day && resultScoreArray.Count > 0 ) {
					logStats.Note( "CHECK: compared date has same day as compared date before" );
					if( scoreArray[i].score > prevScore ) {
						logStats.Note( "ADD: compared date has higher score than the score before: " + scoreArray[i].score + " : " + prevScore );
						resultScoreArray.RemoveAt( resultScoreArray.Count - 1 );
						resultScoreArray.Add( scoreArray[i] );
						prevScore = scoreArray[i].score;
					} else {
						logStats.Note( "DENIED: compared date score was lower than last score" + scoreArray[i].score + " : " + prevScore );
					}					
				} else {
					logStats.Note( "ADD: current compared date is later than last checked date: " + date + " : " + prevDate );
					resultScoreArray.Add( scoreArray[i] );
					prevScore = scoreArray[i].score;
				}
			} else {
				logStats.Note( "DENIED: current compared date: " + date + " is lower than last date: " + lastDate );
			}
			prevDate = date;
		}
		
		return resultScoreArray;
	}
	
	/// <summary>
	/// Stores the top and current values per category in the order logicList, mathList, spaceList,
	/// memorieList.
	/// </summary>
	private void SetCapacityScores()
	{
		int[] capacityAlltime = new int[4];
		capacityAlltime = CalculateCapacityTopScores();
		
		int[] capacityCurrent = new int[4];
		capacityCurrent = CalculateCapacityCurrentScores();
		m_ControlScript.m_ProfileHandler.SetCapacityStats( capacityAlltime, capacityCurrent );
	}
	
	/// <summary>
	/// Takes the first entry of GetTopScores for every game of a category, so each game must return
	/// at least one entry, then averages per category with integer division. Category list index 0
	/// feeds logic, 3 memory, 2 math and 1 space. Top scores 70, 80 and 90 in the logic games give
	/// 80.
	/// </summary>
	private int[] CalculateCapacityTopScores()
	{
		int[] capacityScores = new int[4];
		List<ScoreData> logicList = new List<ScoreData>();
		List<ScoreData> mathList = new List<ScoreData>();
		List<ScoreData> spaceList = new List<ScoreData>();
		List<ScoreData> memorieList = new List<ScoreData>();
		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[0].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetTopScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[0].m_strGameIdentsList[i] );
			logicList.Add( tmpScores[0] );
		}

		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[3].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetTopScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[3].m_strGameIdentsList[i] );
			memorieList.Add( tmpScores[0] );
		}


		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[2].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetTopScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[2].m_strGameIdentsList[i] );
			mathList.Add( tmpScores[0] );
		}
		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[1].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetTopScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[1].m_strGameIdentsList[i] );
			spaceList.Add( tmpScores[0] );
		}

		
		int logicScore = 0;
		int mathScore = 0;
		int spaceScore = 0;
		int memorieScore = 0;
		
		for(int i = 0; i < logicList.Count; ++i) { logicScore += logicList[i].score; }
		logicScore /= logicList.Count;
		
		for(int i = 0; i < mathList.Count; ++i) { mathScore += mathList[i].score; }
		mathScore /= mathList.Count;
		
		for(int i = 0; i < spaceList.Count; ++i) { spaceScore += spaceList[i].score; }
		spaceScore /= spaceList.Count;

		for(int i = 0; i < memorieList.Count; ++i) { memorieScore += memorieList[i].score; }
		memorieScore /= memorieList.Count;

		
		
		capacityScores[0] = logicScore;
		capacityScores[1] = mathScore;
		capacityScores[2] = spaceScore;
		capacityScores[3] = memorieScore;
		
		return capacityScores;
	}
	
	/// <summary>
	/// Uses the same category mapping, but takes the first entry of GetScores and skips games with
	/// no scores. The sum is divided by the category's full game count, so unplayed games count as
	/// zero: three logic games, two played with 60 and 90, give (60+90)/3 = 50. A category where
	/// nothing was played stays 0.
	/// </summary>
	private int[] CalculateCapacityCurrentScores()
	{
		int[] capacityScores = new int[4];
		List<ScoreData> logicList = new List<ScoreData>();
		List<ScoreData> mathList = new List<ScoreData>();
		List<ScoreData> spaceList = new List<ScoreData>();
		List<ScoreData> memorieList = new List<ScoreData>();
		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[0].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[0].m_strGameIdentsList[i] );
			
			if( tmpScores.Length > 0 ) {
				logicList.Add( tmpScores[0] );
			}
		}

		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[3].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[3].m_strGameIdentsList[i] );
			if( tmpScores.Length > 0 ) {
				memorieList.Add( tmpScores[0] );
			}
		}

		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[2].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[2].m_strGameIdentsList[i] );
			if( tmpScores.Length > 0 ) {
				mathList.Add( tmpScores[0] );
			}
		}
		
		
		for(int i = 0; i < m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[1].m_strGameIdentsList.Count; ++i ) {
			ScoreData[] tmpScores = m_ControlScript.m_ProfileHandler.GetScores( m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[1].m_strGameIdentsList[i] );
			if( tmpScores.Length > 0 ) {
				spaceList.Add( tmpScores[0] );
			}
		}
		
		int logicScore = 0;
		int mathScore = 0;
		int spaceScore = 0;
		int memorieScore = 0;
		
		
		if( logicList.Count > 0 ) {
			for(int i = 0; i < logicList.Count; ++i) { logicScore += logicList[i].score; }
			logicScore /= m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[0].m_strGameIdentsList.Count;
		}

		if( mathList.Count > 0 ) {
			for(int i = 0; i < mathList.Count; ++i) { mathScore += mathList[i].score; }
			mathScore /= m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[2].m_strGameIdentsList.Count;
		}
		
		if( spaceList.Count > 0 ) {
			for(int i = 0; i < spaceList.Count; ++i) { spaceScore += spaceList[i].score; }
			spaceScore /= m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[1].m_strGameIdentsList.Count;
		}
		
		if( memorieList.Count > 0 ) {
			for(int i = 0; i < memorieList.Count; ++i) { memorieScore += memorieList[i].score; }
			memorieScore /= m_ControlScript.m_GameSetup.m_GameSetupDisplayScript.m_Categories[3].m_strGameIdentsList.Count;			
		}
		
		capacityScores[0] = logicScore;
		capacityScores[1] = mathScore;
		capacityScores[2] = spaceScore;
		capacityScores[3] = memorieScore;
		
		return capacityScores;		
	}
}
