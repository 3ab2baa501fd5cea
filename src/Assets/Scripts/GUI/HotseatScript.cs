/*
 * Runs a local multiplayer mode where two to four people share one device, enter their names, and
 * take turns playing four randomly chosen games, with results shown after each game and a ranking
 * at the end. Screens are numbered states 0–4 (player count, name entry, game result, final
 * result, game running). A screen change goes through m_ControlCenter.GameWindowRotate with the
 * name "SwitchStates" and the index as a string, and SwitchStates ends by calling
 * GameWindowRotateFinalize. Button presses arrive in ButtonDown and keyboard input in OnGUI and
 * Update, and both drive name entry. m_iCurrentGame and m_iCurrentPlayer are shared counters:
 * StartGames queues every turn in the games chain, NextGame starts one turn at a time, SetScore
 * files each score, and DisplayGameResult and DisplayFinalResult read m_iScoreArray back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HotseatScript : LANBEVIAInterface {
    
	/// <summary>
	/// Sets the number of games per session and the first dimension of m_iScoreArray. Many loops
	/// below use a literal 4 for both the game count and the player count, so changing this value
	/// alone leaves those loops out of step.
	/// </summary>
	private const int HOTSEAT_GAME_CNT			= 4;
	private const String STR_MASK					= "_Mask";
    private const String STR_WHITESPACE_GAMEWINDOW	= "a_whitespace_gamewindow";
	private const String STR_PLAYER_COUNT			= "player_count";
	private const String STR_CHOOSE_PLAYER_COUNT	= "hotseat_menu_player_number_question";
	private const String STR_ENTER_NAME				= "hs_enter_name";
    private const String STR_ENTER_NAME_NOTE		= "ps_enter_name_limit";
	private const String STR_CHOOSE_PROFILE			= "hs_choose_profile";
	private const String STR_PLAYER_CAPS			= "hs_player_caps";
	private const String STR_PLAYER				= "hs_player";
	private const String STR_NAME_TITLE			= "hs_name_title";
	private const String STR_FINAL_RESULT			= "hs_final_results";
	private const String STR_GAME_RESULT			= "hs_game_results";
    private const String WS_CONTROL_CENTER			= "WS_ControlCenter";
    private const String LEAVE_HOTSEAT_MSG			= "LeaveHotseat";
    private const String QUIT						= "BG_Quit";

	//the different states which are centered in front of the camera
    private const String	NAME_STATE = "names";
    private const String	CLEAR = "clear";
    private const String	BACK = "back";
    private const String	PROFILE = "profile";
    private const String	OK = "ok";

    /// <summary>
    /// Set only from the player_count button and used as the bound for name entry, queuing, scoring
    /// and result rows; indexes up to it must stay below 4 because the per-player arrays hold four
    /// slots.
    /// </summary>
    private int m_iNumPlayers = 0;
    /// <summary>
    /// Index into m_States of the screen that is currently centered. SwitchStates and
    /// SwitchStateNoRotation both rely on it to know which transform to swap out.
    /// </summary>
    private int m_iActiveState = 0;
	
	//		0 - PlayerCount
	//		1 - PlayerName
	//		2 - Resultscreen
	//		3 - FinalResult
	//		4 - GameRunning
	public Transform[] m_States;
	/// <summary>
	/// Indexed by state 0–3 in parallel with m_HotseatTextureNamesBG/FG; state 4 has no window, and
	/// its textures are cleared instead.
	/// </summary>
	public Transform[] m_HotseatWindowsBG;
	public Transform[] m_HotseatWindowsFG;
	public string[] m_HotseatTextureNamesBG;
	public string[] m_HotseatTextureNamesFG;
	public bool m_bGameRunning = false;
    private bool m_bInputBlocked = false;
    /// <summary>
    /// Latches a KeyDown until the matching KeyUp so that a held key adds one character or one
    /// backspace only.
    /// </summary>
    bool m_bKeyPressed = false;

	//player count
	public TextMesh m_PlayerCountTitle;
	public TextMesh m_PlayerCountText;
	public AnimFading m_PlayerCountFadeInButtons;
	public AnimScaling m_PlayerCountScaleInButtons;
	public AnimPosition m_PlayerCountTransformInText;
	
	//player name
	public TextMesh m_PlayerNameTitle;
	public TextMesh m_PlayerNameNumber;
    public TextMesh m_PlayerNameText1;
    public TextMesh m_PlayerNameText1Note;
	public TextMesh m_PlayerNameText2;
	public TextMesh m_PlayerNameInputText;
	public TextMesh m_Cursor;
	public ButtonScript m_PlayerNameOkButton;
	public ButtonScript m_PlayerNameClearButton;
	public ButtonScript m_PlayerNameBackButton;
	public ButtonScript m_PlayerNameChooseProfile;
	public AnimFading m_PlayerNameFadeInButton;
	public AnimScaling m_PlayerNameScaleInButton;
	public AnimScaling m_PlayerNameScaleInText;
	public AnimPosition m_PlayerNameTransformInProfile;
	public AnimPosition m_PlayerNameTransformInName;

	public Camera m_RenderCam;

	//game result
	public TextMesh m_GameResultTitle;
	public TextMesh m_GameResultCategory;
	public TextMesh m_GameResultGameTitle;
	public TextMesh[] m_GameResultPlayerNames;
	public TextMesh[] m_GameResultScores;
	public GameObject[] m_GameResultLines;
	public GameObject[] m_FinalResultLines;
	public Texture m_GameresultLineTexture;
	public GameObject m_IconGameResultCategory;
	public GameObject m_IconGameResultGame;
	public GameObject[] m_IconGameResultScorestars;
    public AnimFading m_GameResultFadeInIcons;
	public AnimFading m_GameResultFadeInRanks;
    public AnimFading m_GameResultFadeInScores;
	public AnimScaling m_GameResultScaleInRanks;
    public AnimScaling m_GameResultScaleInScores;
    public AnimPosition[] m_GameResultTransformInLines;
	


	//final result
	public TextMesh m_FinalResultTitle;
	public TextMesh[] m_FinalResultPlayerNames;
	public TextMesh[] m_FinalResultScores;
	public TextMesh[] m_FinalResultTotalScore;
	public GameObject[] m_IconFinalResultGames;
	public GameObject[] m_IconFinalResultScorestars;
	public AnimFading m_FinalResultFadeInIcons;
	public AnimFading m_FinalResultFadeInRanks;
	public AnimScaling m_FinalResultScaleInRanks;
	public AnimFading[] m_FinalResultFadeInScores;
	public AnimScaling[] m_FinalResultScaleInScores;
    public AnimPosition[] m_FinalResultTransformInLines;
	
	
	
	private int m_iCurrentGame	=	0;
    private WS_ControlCenter m_ControlCenter;	//control center object
    private WS_GamesChainScript m_GamesChainScript;		//game chain script object
    private GameSetupDisplay m_GameSetupDisplay;		//game setup display objects
    private WS_ProfileHandler m_ProfileHandler;		//profile handler object
	
	/// <summary>
	/// Score per [game slot, player index], filled by SetScore and summed across all four slots in
	/// DisplayFinalResult.
	/// </summary>
	private int[,] m_iScoreArray	=	new int[HOTSEAT_GAME_CNT, 4];
	/// <summary>
	/// Maps game slot to a category index. It starts as 0..3 in Start and is reordered by
	/// GetGameCategories before each run.
	/// </summary>
	private int[] m_iCat;
	/// <summary>
	/// Game index inside the category m_iCat gives for the same slot, chosen by GetGames.
	/// </summary>
	private int[] m_iGames;
	public string[] m_strPlayerNames = new string[4] ;
	/// <summary>
	/// Records, once all names are in, whether m_ProfileHandler already knows each player's name.
	/// </summary>
	private bool[] m_bProfileInfo = new bool[4] ;

	/// <summary>
	/// During name entry this is the player whose name is being typed. While games run it counts
	/// how many players have started the current game, so it is one ahead of the player who is
	/// playing.
	/// </summary>
	public int m_iCurrentPlayer = 0;
	
	public bool m_SessionRunning = false;

	public bool m_HotseatResult = false;

	public GUIStyle m_TransparentStyle;

    private TouchScreenKeyboard keyboard;
    private bool m_bKeyboardInit = false;

    private String m_StoreKeyboardText;
    /// <summary>
    /// Length of the on-screen keyboard text at the last poll. Update compares the live length to
    /// this value to tell whether a character was added or removed.
    /// </summary>
    private int m_KeyboardInLength			= 0;
    /// <summary>
    /// When true, the next typed character or backspace first wipes the prefilled name, so a name
    /// shown again after Back is replaced rather than extended.
    /// </summary>
    private bool m_IsOverwriteEnabled		=	false;
    /// <summary>
    /// Profile that was active when the session began. EndSession and DisplayFinalResult switch
    /// back to it after the temporary per-turn profiles.
    /// </summary>
    private string m_strStartingPlayerProfile;
		
	/// <summary>
	/// m_iCat begins as the identity order 0,1,2,3, and m_iGames is sized to the same game count.
	/// </summary>
	private void Start(){
        m_iCat =	new int[HOTSEAT_GAME_CNT];
        for (int i = 0 ;i < m_iCat.Length ;i++){
	            m_iCat[i] = i;
 	    }
        m_iGames			=	new int[HOTSEAT_GAME_CNT];
		
        if (m_ControlCenter == null){
            m_ControlCenter = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent(WS_CONTROL_CENTER);
        }
        if (m_GameSetupDisplay == null){
            m_GameSetupDisplay = (GameSetupDisplay)GameObject.Find("GamesListLogic").GetComponent("GameSetupDisplay");
        }
        if (m_ProfileHandler == null){
            m_ProfileHandler = (WS_ProfileHandler)GameObject.Find("WS_ProfileHandler").GetComponent("WS_ProfileHandler");
        }
        m_PlayerNameChooseProfile.SetVisible(false,false);

        m_bKeyboardInit = false;

		m_SessionRunning = false;
		m_HotseatResult = false;
	}
    /// <summary>
    /// Releases are not acted on; all button handling happens in ButtonDown.
    /// </summary>
    public override void ButtonRelease(string strIdent, string strCallbackParam){
    }
    ////////////////helper///////////////
    // cursor blink
    private void Update(){
        // Blinks the cursor at one toggle per half second: Time.time 0.3 gives (int)0.6 = 0, which
        // is even, so the cursor is hidden; 0.7 gives 1, so it is shown.
        if ((int)(Time.time*2)%2==0){
            m_Cursor.renderer.enabled = false;
        }
        else{
            m_Cursor.renderer.enabled = true;
        }

        // Mirrors the on-screen keyboard into the name field by polling its text every frame. This
        // only runs after LoadPlayerNameInputScreen has set m_bKeyboardInit and while the keyboard
        // is visible.
        if (m_bKeyboardInit && m_ControlCenter.KbdVisible()){
            // A shorter keyboard text is treated as a single backspace: one character comes off
            // the end of the displayed name, however many were removed.
            if (m_ControlCenter.KbdText().Length < m_KeyboardInLength){
                 m_StoreKeyboardText = m_ControlCenter.KbdText();
                m_KeyboardInLength = m_ControlCenter.KbdText().Length;
                if (m_PlayerNameInputText.text.Length > 0){
                    m_PlayerNameInputText.text = m_PlayerNameInputText.text.Substring(0, m_PlayerNameInputText.text.Length - 1);
                    Debug.Log("truncate");
                }
                 
            }
            else if (m_ControlCenter.KbdText().Length > m_KeyboardInLength){
                // A longer text is treated as one new character at the end. With a stored length
                // of 3 and a keyboard that now reads "Anna", the new length is 4 and
                // Substring(3,1) appends "a". The name stops growing at 9 characters, but the
                // stored length still advances.
                m_StoreKeyboardText = m_ControlCenter.KbdText();
                m_KeyboardInLength = m_ControlCenter.KbdText().Length;
                String newchar = m_StoreKeyboardText.Substring(m_KeyboardInLength - 1, 1);
                if (m_PlayerNameInputText.text.Length < 9){
                    m_PlayerNameInputText.text += newchar;
                }
            }
        }
    }

///////////////GUI//////////////

	///////////
	//button actions
	///////////
	
    public override void ButtonDown(String strIdent, String strCallbackParam){
		// Every button is ignored while a game turn runs, so result and name buttons cannot act
		// until NextGame or Exit clears m_bGameRunning.
		if(m_bGameRunning){ 
			return ;
		}
        // The callback parameter carries the chosen count as text; Convert.ToInt32 throws if it is
        // not numeric. Names are reset to four empty slots so a new count starts from blank
        // entries.
        if (strIdent.Equals(STR_PLAYER_COUNT)){
            m_iNumPlayers = Convert.ToInt32(strCallbackParam);
            m_strPlayerNames = new string[4];
            m_IsOverwriteEnabled = true;
            LoadPlayerNameInputScreen();
        }
        else if (strIdent.Equals(NAME_STATE)){
            // Back steps to the previous player's name, which LoadPlayerNameInputScreen shows
            // again. On the first player it closes the keyboard and returns to the player-count
            // screen.
            if (strCallbackParam.Equals(BACK)){
		        if (m_iCurrentPlayer > 0){
			        m_iCurrentPlayer--;
			        LoadPlayerNameInputScreen();
		        }
		        else{
                    m_ControlCenter.HideKbd();
			        m_ControlCenter.GameWindowRotate(this, "SwitchStates", "0");
		        }
	        }
            else if (strCallbackParam.Equals(OK) ){
                // The keyboard is hidden before the name is accepted, because PlayerNameEntered
                // may move straight on to StartGames.
                m_ControlCenter.HideKbd();
                PlayerNameEntered();
	        }
            else if (strCallbackParam.Equals(PROFILE) ){	//button is disabled for now
                // Blocking input makes OnGUI ignore Return until SetCompareProfileName,
                // CanceledCompare or LoadPlayerNameInputScreen clears the flag.
                m_bInputBlocked = true;
	        }
        	else if (strCallbackParam.Equals(CLEAR) ){
                // Reopens the keyboard with the last text it held when it has been closed; this
                // branch does not change the displayed name itself.
                if (!m_ControlCenter.KbdVisible()){
                    m_ControlCenter.KbdSetText(m_StoreKeyboardText);
                    m_ControlCenter.ShowKbd();
                }
	        }
	    }
        else if (strIdent.Equals("game_result")){
	        if (strCallbackParam.Equals(OK) ){
		        // Stop all Animation to have a correct starting point for next animation
		        m_GameResultTransformInLines[0].StopAnimation();
                m_GameResultTransformInLines[1].StopAnimation();
                m_GameResultTransformInLines[2].StopAnimation();
                m_GameResultTransformInLines[3].StopAnimation();
		        // Moves to the next game or, after the fourth, to the final screen.
		        ContinueSession();
		    }
	    }
        else if (strIdent.Equals("final")){
	        if (strCallbackParam.Equals(OK) ){	
				// Leaves hotseat mode entirely, while "again" below ends the session and starts a
				// new run of four games with the same player count and names.
				Exit(true);	
	        }
            else if (strCallbackParam.Equals("again") ){	
				EndSession();
				StartGames();
	        }
        }
	}
	
	/// <summary>
	/// An empty field is ignored, so OK and Return do nothing until at least one character has been
	/// entered.
	/// </summary>
	private void PlayerNameEntered(){
        if (m_PlayerNameInputText.text.Length > 0){
			
			m_strPlayerNames[m_iCurrentPlayer] = m_PlayerNameInputText.text;
			
			m_iCurrentPlayer++;
            m_bKeyboardInit = false;

			// After the last player, duplicate names are renamed first so that the profile lookups
			// and the result screens work with the final names.
			if (m_iCurrentPlayer >= m_iNumPlayers){
				ValidatePlayerNames();
				for (int i = 0 ; i < m_iNumPlayers; i++){
					if(m_ProfileHandler.ProfileExists(m_strPlayerNames[i])){
						m_bProfileInfo[i] = true;	
					} else {
						m_bProfileInfo[i] = false;	
					}
				}
				StartGames();
			}
			else{
				LoadPlayerNameInputScreen();
			}
		
		}
		
	}
	/// <summary>
	/// Both entries are renamed from the shared base name: the first always gets suffix 1, and the
	/// second gets the current counter. The post-increment makes the method return the counter plus
	/// one, which then serves the next duplicate.
	/// </summary>
	private int AutoRenameSamePlayerNames(string OriginalPlayerName, int IndexOfFirstName, int IndexOfSecondName, int NumberOfSameElements) {
	
		// Rename the two elements using the original playernames, but add the element position +1 to the player name 
		m_strPlayerNames[IndexOfFirstName] = OriginalPlayerName + (1);
		m_strPlayerNames[IndexOfSecondName] = OriginalPlayerName + (NumberOfSameElements++) ;
		
		// Return the new increased NumberOfSameElements to allows an ongoing increment for further similar elements
		return NumberOfSameElements;
		
	}
	
	
	/// <summary>
	/// Renames exact duplicates by appending numbers, comparing with case-sensitive string
	/// equality. For three players named Bob, Bob, Bob: i1=0 matches i2=1, giving Bob1 and Bob2
	/// with the counter at 3; it then matches i2=2 against the saved original "Bob", giving Bob3
	/// and rewriting index 0 as Bob1 again. Index 1 and index 2 are marked checked, so their outer
	/// passes do nothing.
	/// </summary>
	private void ValidatePlayerNames () {
		bool[] ElementChecked = { false,false,false,false };
	
		// Player name validation (case-sensitive)
		for (int i1 =0 ; i1<m_iNumPlayers ; i1++) {
			// Reset for each outer element so that a second group of duplicates is numbered from 2
			// again.
			int PlayerNumberIncrement = 2;

			// Store the current name to compare against a given element
			String CurrentElementName = m_strPlayerNames[i1];
			
			
			// Compare current element against all others
			for (int i2 = 0 ; i2<m_iNumPlayers ; i2++) {
			
				// Dont compare against a previous element
				if (i1>=i2) continue;
			
				// Only compare against elements which are not checked
				if (ElementChecked[i1]) continue;
			
				// Compare the names, if more than one player has the same playername, auto rename them
				if (CurrentElementName==m_strPlayerNames[i2]) {
					
					// Rename the similar playernames and increment the number of same elements to allow even more similar playernames
					PlayerNumberIncrement = AutoRenameSamePlayerNames (CurrentElementName, i1, i2, PlayerNumberIncrement);

					// Mark the element as checked to avoid further comparision
					ElementChecked[i2] = true;
				}
			}
		}
	}
		
    /// <summary>
    /// Shows name entry (state 1) for m_iCurrentPlayer, prefilled with any name already stored for
    /// that slot, and hands input to the on-screen keyboard.
    /// </summary>
    private void LoadPlayerNameInputScreen(){
        // Entering or re-entering this screen always lifts a profile-selection block.
        m_bInputBlocked = false;

	    m_ControlCenter.GameWindowRotate(this, "SwitchStates", "1");
	    m_PlayerNameText1.renderer.enabled = true;
	    m_PlayerNameText1Note.renderer.enabled = true;
	    m_PlayerNameText2.renderer.enabled = false;

	    m_PlayerNameTitle.text = HelperFunctions.GetLocalization().GetLocalized(STR_NAME_TITLE, "");
	    m_PlayerNameNumber.text	=	HelperFunctions.GetLocalization().GetLocalized(STR_PLAYER_CAPS, "")+" "+(m_iCurrentPlayer+1);
	    m_PlayerNameText1.text	=	HelperFunctions.GetLocalization().GetLocalized(STR_ENTER_NAME, "");
	    m_PlayerNameText2.text	=	HelperFunctions.GetLocalization().GetLocalized(STR_CHOOSE_PROFILE, "");
	    m_PlayerNameInputText.text	=	 m_strPlayerNames[m_iCurrentPlayer];
        if (m_PlayerNameInputText.text.Length == 0){
            m_PlayerNameInputText.text = "";
        }
        if (m_PlayerNameInputText.text.Equals(""))
	    {
	        m_PlayerNameOkButton.SetBlockTex(false);
	        m_PlayerNameClearButton.SetBlockTex(false);
	    }
	    else{
	        m_PlayerNameOkButton.SetBlockTex(false);
	        m_PlayerNameClearButton.SetBlockTex(false);
	    }
        // The prefilled name is overwritten by the first keystroke rather than appended to.
        m_IsOverwriteEnabled = true;
		
	    // The keyboard gets the last text it held, and m_bKeyboardInit is set only afterwards so
	    // that Update does not poll before the keyboard is ready.
	    m_ControlCenter.KbdSetText(m_StoreKeyboardText);
	    if(!m_ControlCenter.KbdVisible()){
	        m_ControlCenter.ShowKbd();
	    }
        m_bKeyboardInit = true;
    }

    /// <summary>
    /// Handles Backspace from OnGUI. A prefilled name is wiped whole on the first press, and only
    /// later presses remove one character each.
    /// </summary>
    private void BackspacePressed(){
	    if(m_IsOverwriteEnabled){
	        m_PlayerNameInputText.text="";
	        m_IsOverwriteEnabled = false;
	    }

	    // Guards against Remove on an empty string, which would throw with a start index of -1.
	    if(m_PlayerNameInputText.text.Length > 0){
		    m_PlayerNameInputText.text = m_PlayerNameInputText.text.Remove(m_PlayerNameInputText.text.Length - 1);
	    }

	    if (m_PlayerNameInputText.text.Length == 0){
		    m_PlayerNameClearButton.SetBlockTex(false);
		    m_PlayerNameOkButton.SetBlockTex(false);
	    }
    }

    /// <summary>
    /// Puts the chosen profile's name into the field and turns overwrite off, so further typing
    /// extends that name instead of replacing it.
    /// </summary>
    public override void SetCompareProfileName(String selected, String original){
        m_bInputBlocked = false;
        m_IsOverwriteEnabled = false;
        m_PlayerNameClearButton.SetBlockTex(false);
        m_PlayerNameOkButton.SetBlockTex(false);
        m_PlayerNameInputText.text = selected;
    }
    /// <summary>
    /// Only lifts the input block; the name already typed stays as it was.
    /// </summary>
    public override void CanceledCompare(){
        m_bInputBlocked = false;
    }
    /// <summary>
    /// Called after the OK button on the per-game result screen. It resets the turn counter and
    /// advances the game slot: from slot 2 it goes to slot 3 and state 4, which starts the next
    /// game for player 0; from slot 3 it reaches 4 and shows the final result.
    /// </summary>
    private void ContinueSession(){
        m_ControlCenter.m_CharacterManager.CleanUpBubbles("Prof");
		m_HotseatResult = false;
        Debug.Log("Game result start next game");

        m_iCurrentPlayer = 0;
        m_iCurrentGame++;

        if(m_iCurrentGame < HOTSEAT_GAME_CNT){
            m_ControlCenter.GameWindowRotate(this, "SwitchStates", "4");
        }
        else{
            m_ControlCenter.GameWindowRotate(this, "SwitchStates", "3");
            DisplayFinalResult();
        }
    }

    public override void Exit(bool bRegular){
        m_ControlCenter.HideKbd();
        // Swaps to the running state without rotation, so none of SwitchStates' side effects run,
        // NextGame included.
        SwitchStateNoRotation("4");
        if (m_GamesChainScript != null){
            m_GamesChainScript.ClearSession();
        }
        m_bGameRunning = false;

        // Turns off the hotseat camera, and SendMessage then invokes LeaveHotseat on the control
        // center's GameObject. Unlike EndSession, this path does not restore the starting profile.
        m_ControlCenter.m_Hotseat.DisableHotSeatCam();

		// Stop hotseat mode for selected character
		m_ControlCenter.SendMessage( LEAVE_HOTSEAT_MSG );
		m_HotseatResult = false;
	}
	
	/// <summary>
	/// Opens on the player-count screen and remembers the active profile so it can be restored
	/// after the temporary profiles used during play.
	/// </summary>
	public void StartSession(){
		m_ProfileHandler.SectionEntered("HOTSEAT");
        m_ControlCenter.GameWindowRotate(this, "SwitchStates", "0");
        m_bGameRunning = false;
		m_iCurrentPlayer = 0;

		m_strStartingPlayerProfile = m_ProfileHandler.GetActiveProfile();


        
		
		m_SessionRunning = true;	
	}

    /// <summary>
    /// Stops the chain and returns the view to the running state without rotation, then restores
    /// the profile saved by StartSession.
    /// </summary>
    public void EndSession(){
        SwitchStateNoRotation("4");
        if (m_GamesChainScript != null){
            m_GamesChainScript.ClearSession();
        }
        m_bGameRunning = false;

		m_ProfileHandler.SetActiveProfile(m_strStartingPlayerProfile);

		
		m_SessionRunning = false;
    }

	
	// For exiting session
	// Switch the states but do not rotate them
	private void SwitchStateNoRotation(String strNewState){
		// Mirrors SwitchStates' swap and texture handling but leaves out text toggles, animations,
		// camera changes, NextGame and the rotation finalize.
		int iState = Convert.ToInt32(strNewState);

 		// Swaps positions so the new state takes the place of the active one and the old state
 		// moves to where the new one stood. When both indexes are equal, nothing moves.
 		Vector3 Temp = m_States[iState].position;
		m_States[iState].position = m_States[m_iActiveState].position;
		m_States[m_iActiveState].position = Temp;


		// hide the old images, except we load the new ones
		for (int i=0;i<4;i++){
			// Releases every window texture except those of the incoming state. For state 4 this
			// clears all four windows.
			if (i!=iState){
				m_HotseatWindowsBG[i].renderer.material.mainTexture = null;
				m_HotseatWindowsFG[i].renderer.material.mainTexture = null;
			}
		}

		// Only states 0–3 have window textures, and the background texture also serves as the
		// control center's alpha mask.
		if (iState < 4){
				Texture tempTexBG = HelperFunctions.LoadTextureFromResource(m_HotseatTextureNamesBG[iState]);
				m_HotseatWindowsBG[iState].renderer.material.mainTexture = tempTexBG;
                m_ControlCenter.SetAlphaMask(tempTexBG);

				Texture tempTexFG = HelperFunctions.LoadTextureFromResource(m_HotseatTextureNamesFG[iState]);
				m_HotseatWindowsFG[iState].renderer.material.mainTexture = tempTexFG;
		}else{

            m_ControlCenter.SetEmptyAlphaMask();
        }

		m_iActiveState = iState;
	}
	
	/// <summary>
	/// The rotation target named in every GameWindowRotate call; no line in this class calls it
	/// directly. Beyond the swap and textures shared with SwitchStateNoRotation, it sets text
	/// visibility, starts the intro animations of the new screen, toggles the hotseat camera and,
	/// for state 4, starts the next turn.
	/// </summary>
	private void SwitchStates(String strNewState){
		int iState = Convert.ToInt32(strNewState);

 		// The position swap and texture loading below match SwitchStateNoRotation line for line,
 		// so a change to one usually has to be made in both.
 		Vector3 Temp = m_States[iState].position;
		m_States[iState].position = m_States[m_iActiveState].position;
		m_States[m_iActiveState].position = Temp;


		// hide the old images, except we load the new ones
		for (int i=0;i<4;i++){
			if (i!=iState){
				m_HotseatWindowsBG[i].renderer.material.mainTexture = null;
				m_HotseatWindowsFG[i].renderer.material.mainTexture = null;
			}
		}

		if (iState < 4){
				Texture tempTexBG = HelperFunctions.LoadTextureFromResource(m_HotseatTextureNamesBG[iState]);
				m_HotseatWindowsBG[iState].renderer.material.mainTexture = tempTexBG;
                m_ControlCenter.SetAlphaMask(tempTexBG);

				Texture tempTexFG = HelperFunctions.LoadTextureFromResource(m_HotseatTextureNamesFG[iState]);
				m_HotseatWindowsFG[iState].renderer.material.mainTexture = tempTexFG;
            
        }else{
				m_ControlCenter.SetEmptyAlphaMask();
        }

		m_iActiveState = iState;

        // The name prompts are shown only on the name screen, and the choose-profile text stays
        // hidden even there.
        if (m_iActiveState != 1)
        {
            m_PlayerNameText1.renderer.enabled = false;
            m_PlayerNameText1Note.renderer.enabled = false;
            m_PlayerNameText2.renderer.enabled = false;
        }
        else
        {
            m_PlayerNameText1.renderer.enabled = true;
            m_PlayerNameText1Note.renderer.enabled = true;
            m_PlayerNameText2.renderer.enabled = false;
        }
        if(m_iActiveState != 0){
            m_PlayerCountText.renderer.enabled = false;
        }
        

        if (m_iActiveState == 0){
            m_PlayerCountText.renderer.enabled = true;
            m_PlayerCountText.text	=	HelperFunctions.GetLocalization().GetLocalized(STR_CHOOSE_PLAYER_COUNT, "");
            GameObject temp			=	GameObject.Find("PlayerCount/Header/Title");
            TextMesh temp2			=	(TextMesh)temp.GetComponent(typeof(TextMesh));
            temp2.text				=	HelperFunctions.GetLocalization().GetLocalized(STR_NAME_TITLE, "");	
			//player count
			m_PlayerCountFadeInButtons.StartAnimation();
			m_PlayerCountScaleInButtons.StartAnimation();
			m_PlayerCountTransformInText.StartAnimation();
            m_ControlCenter.m_Hotseat.EnableHotSeatCam();
        }
        if (m_iActiveState == 1){//player name
			m_PlayerNameFadeInButton.StartAnimation();
			m_PlayerNameScaleInButton.StartAnimation();
		    m_PlayerNameScaleInText.StartAnimation();
			m_PlayerNameTransformInProfile.StartAnimation();
            m_PlayerNameTransformInName.StartAnimation();
             m_ControlCenter.m_Hotseat.EnableHotSeatCam();
        }
        if (m_iActiveState == 2){//game result
            m_GameResultFadeInIcons.StartAnimation();
		    m_GameResultTransformInLines[0].StartAnimation();
			m_GameResultTransformInLines[1].StartAnimation();
			m_GameResultTransformInLines[2].StartAnimation();
			m_GameResultTransformInLines[3].StartAnimation();
            m_GameResultFadeInRanks.StartAnimation();
            m_GameResultFadeInScores.StartAnimation();
            m_GameResultScaleInRanks.StartAnimation();
            m_GameResultScaleInScores.StartAnimation();
             m_ControlCenter.m_Hotseat.EnableHotSeatCam();
        }
        if (m_iActiveState == 3){//final result
            m_FinalResultFadeInIcons.StartAnimation();
            m_FinalResultTransformInLines[0].StartAnimation();
			m_FinalResultTransformInLines[1].StartAnimation();
			m_FinalResultTransformInLines[2].StartAnimation();
			m_FinalResultTransformInLines[3].StartAnimation();
            m_FinalResultFadeInRanks.StartAnimation();
            m_FinalResultScaleInRanks.StartAnimation();
            for (int i = 0 ;i < 4 ;i++){
                m_FinalResultFadeInScores[i].StartAnimation();
                m_FinalResultScaleInScores[i].StartAnimation();
            }
			m_ControlCenter.m_Hotseat.EnableHotSeatCam();
		}
        // Entering the running state hides all hotseat windows and camera and then calls NextGame.
        // Every return to state 4 therefore starts the next turn or shows a result.
        if (m_iActiveState == 4){//game running
            m_ControlCenter.m_Hotseat.DisableHotSeatCam();
            m_ControlCenter.SetEmptyAlphaMask();
            for (int i=0;i<4;i++){
                m_HotseatWindowsBG[i].renderer.material.mainTexture = null;
                m_HotseatWindowsFG[i].renderer.material.mainTexture = null;
            }
            NextGame();
		}
		// Runs last, after all state changes and any NextGame call.
		m_ControlCenter.GameWindowRotateFinalize();
	}

	/// <summary>
	/// Handles keyboard input for name entry: this runs only while the control center is in hotseat
	/// state and the name screen (state 1) is active.
	/// </summary>
	public void OnGUI(){
		if(m_ControlCenter.GetState()!=WS_STATE.WS_HOTSEAT){ 
			return ;
		}
		Event e = Event.current;
		if(m_iActiveState != 1){
			return;
		}

		// KeyUp releases the latch, so the next KeyDown is accepted.
		if (e.type == EventType.KeyUp){
			m_bKeyPressed = false;
			return;
		}

		// Backspace and typed characters set the latch; Return does not, so a repeated Return is
		// not held back by it.
		if (!m_bKeyPressed && e.type == EventType.KeyDown){
            if (e.keyCode == KeyCode.Backspace){
				m_bKeyPressed = true;
				BackspacePressed();
            }
            else if (e.keyCode == KeyCode.Return && m_iActiveState == 1 && !m_bInputBlocked){
				// Return accepts the name unless a profile selection is pending.
				PlayerNameEntered();
            }
            else{
                // Names are capped at 9 characters here, the same limit Update applies to keyboard
                // input.
                if (m_PlayerNameInputText.text.Length < 9){
                    char inputChar;
                    inputChar = HelperFunctions.HandelInput(e);
                    inputChar = char.ToLower(inputChar);
                    // Characters are lowercased first, and a null character from HandelInput,
                    // spaces, commas and newlines are dropped.
                    if (inputChar == ' ' || inputChar == ',' || inputChar == '\n' || inputChar == '\0'){
                        return;
                    }

                    if (m_IsOverwriteEnabled){
                        m_PlayerNameInputText.text = "";
                        m_IsOverwriteEnabled = false;
                    }

                    // The first character of a name is capitalised, so typing "anna" into an empty
                    // field gives "Anna".
                    if (m_PlayerNameInputText.text.Length == 0){
                        inputChar = char.ToUpper(inputChar);
                    }
                    m_bKeyPressed = true;

                    m_PlayerNameInputText.text += inputChar;
                    m_PlayerNameClearButton.SetBlockTex(false);
                    m_PlayerNameOkButton.SetBlockTex(false);
                }
			}
		}
	}

	/// <summary>
	/// Queues every turn of the session in the games chain and starts it. Exceptions are logged and
	/// swallowed, and m_bGameRunning may already be true by then.
	/// </summary>
	private void StartGames(){
        try
        {
		// Rotates to the running state before the chain is filled. The queue is built in the same
		// call.
		m_ControlCenter.GameWindowRotate(this, "SwitchStates", "4");
		m_bGameRunning	=	true;

        if (m_GamesChainScript == null)
        {
            m_GamesChainScript = (WS_GamesChainScript)GameObject.Find("WS_GamesChainScript").GetComponent("WS_GamesChainScript");
        }
        m_GamesChainScript.ClearSession();

        m_iCurrentPlayer = 0;

		GetGameCategories();
		GetGames();

		for (int i = 0;i < 4 ;i++)
		{
			for (int j = 0 ;j < m_iNumPlayers ;j++)
			{
				
                // Adds each game once per player, in game-major order: with 3 players the chain
                // holds game 0 three times, then game 1 three times, and so on, 12 entries in all.
                m_iCurrentGame = i;
				// Category and game are looked up through the shuffled m_iCat and the drawn
				// m_iGames, so GetGameCategories must run before GetGames and both before this
				// loop.
				String gameid		=	m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameIdent(m_iGames[m_iCurrentGame]);
				String cat			=	m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].m_strCategoryName;
				int param1 = m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameQuantity(m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameIdent(m_iGames[m_iCurrentGame]));
				// Halves the game quantity and rounds up: a quantity of 7 gives 7/2 + 1 = 4, and 6
				// gives 3.
				if (param1 % 2 == 1)
					param1 = param1/2 + 1;
				else
					param1 = param1/2;
				int param2 = 2;
				m_GamesChainScript.AddGameToSession(gameid, cat, param2, param1);
			}

		}
		// Reset to slot 0 because the loop above moved it through every slot while building the
		// queue.
		m_iCurrentGame = 0;
		m_GamesChainScript.StartSession(WS_STATE.WS_HOTSEAT);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
	}
	
	/// <summary>
	/// Reorders m_iCat in place, which picks which category each of the four slots draws from.
	/// </summary>
	private void GetGameCategories(){
        HelperFunctions.ShuffleArray(ref m_iCat);
	}
	
	/// <summary>
	/// Draws a game index for each slot from that slot's category and redraws until the game counts
	/// as active: either GetGamesPurchased is true, or the game's order within its category is
	/// below 4. The do-while has no other exit.
	/// </summary>
	private void GetGames(){
		for(int i =0;i < m_iGames.Length ;i++){
            bool IsGameActive;
            do
            {
                m_iGames[i] = HelperFunctions.GetRandomNumber(0, 6);
                string GameName = m_GameSetupDisplay.m_Categories[m_iCat[i]].GetGameIdent(m_iGames[i]);
                IsGameActive = m_GameSetupDisplay.GetGamesPurchased();
                if (!IsGameActive)
                {
                    IsGameActive = m_GameSetupDisplay.m_Categories[m_iCat[i]].GetGameOrder(m_iGames[i]) < 4;
                }
                Debug.Log(GameName + " unlocked: " + IsGameActive);
            } while (!IsGameActive);
		}
	}
	
	/// <summary>
	/// Advances play by one step and only acts in the running state (4). It shows the final result
	/// once all game slots are used, shows the game result once every player has played the current
	/// game, and otherwise starts the current game for the next player.
	/// </summary>
	public void NextGame(){
        Debug.Log("Next Game m_iActiveState: " + m_iActiveState);

        if (m_iActiveState != 4)
        {
            return;
        }
        // Check if current game is the last of the roundseries, if true show total of round results overview
        if (m_iCurrentGame == HOTSEAT_GAME_CNT)
        {
            // Reached only if the slot counter equals the game count while in state 4; the usual
            // route to the final result is ContinueSession.
            Debug.Log("Next Game: total result");
            m_bGameRunning = false;
            DisplayFinalResult();
            m_ControlCenter.GameWindowRotate(this, "SwitchStates", "3");

        }
        else if (m_iCurrentPlayer == m_iNumPlayers)
        {
            // Round over: every player has played this game, so its results are shown, and the
            // result screen's OK leads to ContinueSession.
            Debug.Log("Next Game: round result");
            m_bGameRunning = false;
            DisplayGameResult();
            m_ControlCenter.GameWindowRotate(this, "SwitchStates", "2");

        }
        else
        {
            Debug.Log("Next Game: next Player");
            // start the game which corresponds to the current player number
            m_GamesChainScript.m_iPlayerNum = m_iCurrentPlayer;
            // The chain receives the zero-based player index before the counter is incremented,
            // and that increment is what lets SetScore use m_iCurrentPlayer - 1 for the player now
            // playing.
            m_GamesChainScript.NextGame(WS_STATE.WS_HOTSEAT);
            m_iCurrentPlayer++;

            // This would stop the game as soon as a new round starts
            m_bGameRunning = true;
            // A fresh temporary profile is created for every turn.
            m_ProfileHandler.CreateTemporaryProfile();
        }
    }
	
    public int GetPlayerIndex(){
		return m_iCurrentPlayer;
	}

	/// <summary>
	/// During play it returns the best scorer of the current game, using a strict comparison so
	/// ties go to the earlier player. For scores 50, 80, 80 it returns player 1's name, and if
	/// every score is 0 it returns player 0. After the last game it returns the top row of the
	/// final result.
	/// </summary>
	public String GetWinnerName(){
		if(m_iCurrentGame < HOTSEAT_GAME_CNT){
			int topscore = 0;
			int playerindex	=	0;
			for(int i=0;i < m_iNumPlayers;i++){
				if (topscore < m_iScoreArray[m_iCurrentGame, i]){
					topscore		=	m_iScoreArray[m_iCurrentGame, i];
					playerindex		=	i;
				}	
			}
			return	m_strPlayerNames[playerindex];
		}else{
            return m_FinalResultPlayerNames[0].text;
        }
	}

    //determine if there is another game
    public bool IsNextGame(){
        // True for m_iCurrentGame values 0 through 4.
        if (m_iCurrentGame < 5){
            return true;
        }
        else{
            return false;
        }
    }
	
	//setting the score from the current running game
    public void SetScore(int iScore){
		// Must come after NextGame has started the turn. The index is the player who just played,
		// and with m_iCurrentPlayer at 0 it would be -1 and throw.
		m_iScoreArray[m_iCurrentGame, m_iCurrentPlayer-1] = iScore;
        // The current game manager's difficulty is stored for the same player in the games chain.
        m_GamesChainScript.m_iPlayerDAs[m_iCurrentPlayer-1] = m_ControlCenter.m_GameSetup.GetCurrentGameMgr().GetDifficulty();
	}
	
	//displaying the score after each round
    public void DisplayGameResult(){
        // Builds one entry per player for the current game, keeping each player's original index.
        playerScore[] m_Scores = new playerScore[m_iNumPlayers];
        for (int i = 0; i < m_iNumPlayers; i++){
            m_Scores[i] = new playerScore(m_strPlayerNames[i], i, m_iScoreArray[m_iCurrentGame, i]);
        }
        // Array.Sort uses playerScore's own comparison, and Reverse flips that order; row 0 is the
        // one GetWinnerName reads as the winner.
        Array.Sort(m_Scores);
        Array.Reverse(m_Scores);

        for (int i = 0;i < m_iNumPlayers;i++){
			m_GameResultScores[i].text						=	m_Scores[i].score.ToString();
            m_GameResultPlayerNames[i].text = m_Scores[i].playerName;
			m_GameResultScores[i].renderer.enabled			=	true;
			m_GameResultPlayerNames[i].renderer.enabled		=	true;
			m_IconGameResultScorestars[i].renderer.enabled	=	true;
        }
        // Rows for seats beyond the player count are hidden, so a two-player game shows only two
        // lines.
        for (int i = m_iNumPlayers; i < 4; i++)
        {
            m_GameResultScores[i].renderer.enabled			=	false;
            m_GameResultPlayerNames[i].renderer.enabled		=	false;
			m_IconGameResultScorestars[i].renderer.enabled	=	false;
        }
		for(int i=0;i<4;i++){
			m_GameResultLines[i].renderer.material.mainTexture = m_GameresultLineTexture;	
		}
		m_ControlCenter.TriggerEvent("Chars_ResultHotseat");
        //game information
        m_GameResultTitle.text			=	HelperFunctions.GetLocalization().GetLocalized(STR_GAME_RESULT,"")+" ("+(m_iCurrentGame+1)+"/4)";
        // The title shows a one-based game number, so slot 1 reads "(2/4)".
        m_GameResultCategory.text		=	HelperFunctions.GetLocalization().GetLocalized(m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].m_strCategoryName, "");
        m_GameResultGameTitle.text		=	HelperFunctions.GetLocalization().GetLocalized("title", m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameIdent(m_iGames[m_iCurrentGame]));

		m_IconGameResultCategory.renderer.material.mainTexture =	m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetCategoryIcon();
		ToolTipScript temp2				=	(ToolTipScript)m_IconGameResultCategory.GetComponent("ToolTipScript");
		String brainCategory			=	"";
			// Maps the category name to the tooltip suffix. A category not listed leaves the
			// suffix empty, and the ident becomes "brain_capacity_".
			switch (m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].m_strCategoryName){
				case "cat_logic":			brainCategory	=	"logic";break;
				case "cat_memory":			brainCategory	=	"memory";break;
				case "cat_calculations":	brainCategory	=	"calculation";break;
				case "cat_vision":			brainCategory	=	"vision";break;
			}
		temp2.m_strIdent				=	"brain_capacity_"+brainCategory;
        
		m_IconGameResultGame.renderer.material.mainTexture	=	m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameIcon(m_iGames[m_iCurrentGame]);
		temp2							=	(ToolTipScript)m_IconGameResultGame.GetComponent("ToolTipScript");
		temp2.m_strIdent				=	"desc_"+m_GameSetupDisplay.m_Categories[m_iCat[m_iCurrentGame]].GetGameIdent(m_iGames[m_iCurrentGame]);
		// Marks that a result screen is showing; ContinueSession and Exit clear it again.
		m_HotseatResult = true;
    }

    //display the final result
    public void DisplayFinalResult(){
        // Ranks players by the sum of their four game scores.
        playerScore[] m_Scores = new playerScore[m_iNumPlayers];
        for (int i = 0; i < m_iNumPlayers; i++){
			m_Scores[i] = new playerScore(m_strPlayerNames[i], i, m_iScoreArray[0, i] + m_iScoreArray[1, i] + m_iScoreArray[2, i] + m_iScoreArray[3, i]);
		}
        Array.Sort(m_Scores);
        Array.Reverse(m_Scores);
		
		m_FinalResultTitle.text	=	HelperFunctions.GetLocalization().GetLocalized(STR_FINAL_RESULT,"");
		
        for (int i = 0;i < m_iNumPlayers;i++){
			m_FinalResultPlayerNames[i].text							=	m_Scores[i].playerName;
			m_FinalResultTotalScore[i].text								=	m_Scores[i].score.ToString();
			for (int j = 0; j < 4; j++){
				// Per-game scores sit four to a row in one flat array: row i, game j is at index
				// i*4+j, so row 2's fourth game is at 11. playerId maps the ranked row back to
				// that player's column in m_iScoreArray.
				m_FinalResultScores[(i*4)+j].text						=   m_iScoreArray[j,m_Scores[i].playerId].ToString();
			}
			
            m_FinalResultPlayerNames[i].renderer.enabled				=	true;
            m_FinalResultTotalScore[i].renderer.enabled					=	true;
            for (int j = 0; j < 4; j++){
				m_FinalResultScores[(i*4)+j].renderer.enabled			=	true;
			}
			m_IconFinalResultScorestars[i].renderer.enabled				=	true;
        }
		
        for (int i = m_iNumPlayers; i < 4; i++){
			m_FinalResultPlayerNames[i].renderer.enabled				=	false;
            m_FinalResultTotalScore[i].renderer.enabled					=	false;
			for (int j = 0; j < 4; j++){
				m_FinalResultScores[(i*4)+j].renderer.enabled			=	false;
			}
			m_IconFinalResultScorestars[i].renderer.enabled				=	false;
        }
		
		for(int i=0;i<4;i++){
			m_FinalResultLines[i].renderer.material.mainTexture = m_GameresultLineTexture;	
		}
		
		for (int i = 0;i < 4;i++){
			// One icon and tooltip per game slot, in the order the games were played.
			m_IconFinalResultGames[i].renderer.material.mainTexture		=	m_GameSetupDisplay.m_Categories[m_iCat[i]].GetGameIcon(m_iGames[i]);
			ToolTipScript temp											=	(ToolTipScript)m_IconFinalResultGames[i].GetComponent("ToolTipScript");
			temp.m_strIdent												=	"desc_"+m_GameSetupDisplay.m_Categories[m_iCat[i]].GetGameIdent(m_iGames[i]);
		}
		
        m_ControlCenter.TriggerEvent("Chars_ResultHotseat_Final");
		
		// The starting profile is restored and a won hotseat session is counted each time this
		// screen is shown.
		m_ProfileHandler.SetActiveProfile(m_strStartingPlayerProfile);
        m_ProfileHandler.IncWonHotseatSessions();
		m_HotseatResult = true;
    }
}
