/*
 * Carries the settings of the next game from the session chain into the loaded game scene and runs
 * the countdown before play. StoreGameSettings fills the settings, and LoadGame either enters a
 * tutorial or calls InitCountdownScene, which fills the countdown screen and tells the control
 * center to enter the countdown. DisplayCountdownScreen starts the countdown, and Update resumes
 * the current game manager once it finishes. The game manager pulls the settings back through
 * GetGameSettings, which also records it for StopGame and the resume. Update also finds the
 * control center and setup display by object name, and fires delayed level loads.
 */
using UnityEngine;

public class WS_GameSetup : MonoBehaviour {
	private const string MASK = "_Mask";

	private const string GAME_SETUP_DISPLAY = "GameSetupDisplay";
	private const string GAME_SETUP_DISPLAY_PLANE = "GamesListLogic";

	/// <summary>
	/// A value-type struct reset to default in Start; StoreGameSettings assigns its fields in
	/// place, which works because it is a field and not a property.
	/// </summary>
	private WS_GameSetup.Settings m_CurrentGameSettings;

    public Transform m_GameSetupPlane;
	public Transform m_ControlCenter;
  public GameSetupDisplay m_GameSetupDisplayScript;
	private WS_ControlCenter m_ControlCenterScript;

	private GameMgr m_CurrentGameMgr;

	private bool m_bInitialized;
	/// <summary>
	/// Set by DisplayCountdownScreen and cleared in Update when the countdown finishes, so
	/// ResumeGame runs once per countdown.
	/// </summary>
	private bool m_bCountdown;

	private GameCountdownScript m_Countdown;
	/// <summary>
	/// Seconds left before a pending level load; zero or below means no load is waiting.
	/// </summary>
	private float m_fLoadDelay;

	public Texture m_CatIconColor;

	public GameCountdownScript GetCountdownScript() {
		if (m_Countdown != null) {
			return m_Countdown;
		}

		return null;
	}
	
	void Start () {
		this.m_CurrentGameSettings = default(WS_GameSetup.Settings);
	}
	
	public GameSetupState GetState() 
	{
		return this.m_GameSetupDisplayScript.GetState();
	}

	// Update is called once per frame
	void Update () {
		// Looked up by object name every frame until found; Unity's bool conversion also treats a
		// destroyed component as missing, so it gets looked up again.
		if (!m_ControlCenterScript) {
			GameObject root = GameObject.Find("WS_ControlCenter");
			if (root) {
				this.m_ControlCenter = (Transform)root.GetComponent("Transform");
				this.m_ControlCenterScript = (WS_ControlCenter)this.m_ControlCenter.GetComponent("WS_ControlCenter");
			}
		}
		// Resuming needs m_CurrentGameMgr, which is set only by GetGameSettings or SetGameMgr.
		if (m_Countdown != null && m_Countdown.IsFinished() && m_bCountdown) {
			m_bCountdown = false;
			Debug.Log("resume game");
			this.m_CurrentGameMgr.ResumeGame();
		}

		if (!this.m_GameSetupDisplayScript) {
			GameObject plane = GameObject.Find(GAME_SETUP_DISPLAY_PLANE);
			if (plane) {
				this.m_GameSetupDisplayScript = (GameSetupDisplay)plane.GetComponent(GAME_SETUP_DISPLAY);
			}
		}

		// Example: LoadGameLevel() sets 1.5; at 60 fps each frame subtracts about 0.0167, so about
		// 90 frames later the value drops to zero or below and the level loads once, after which
		// the check stays false.
		if (m_fLoadDelay > 0.0f) {
			m_fLoadDelay -= Time.deltaTime;
			if (m_fLoadDelay <= 0.0f) {
				LoadGameLevel(false);
			}
		}
	}

	public void LoadGame(string strIdent) {
		Debug.Log("Load Game called with " + strIdent);
		// Hotseat and online sessions skip the first-play tutorial check and go straight to the
		// countdown.
		if (m_ControlCenterScript.GetState() == WS_STATE.WS_HOTSEAT || m_ControlCenterScript.GetState() == WS_STATE.WS_ONLINE_SESSION ) {
			InitCountdownScene();
			return;
		}

		// On the first play of an ident the tutorial is entered and the ident is marked played, so
		// the next LoadGame for it reaches the countdown instead; this branch does not prepare the
		// countdown.
		if (!m_ControlCenterScript.m_ProfileHandler.GetGamePlayed(strIdent)) {
			m_ControlCenterScript.EnterTutorialBeforeGame();
			m_ControlCenterScript.m_ProfileHandler.SetGamePlayed(strIdent);
		}
		else {
			InitCountdownScene();
		}


	}

	public void InitCountdownScene() {

		// Cached after the first lookup; an object named "CountdownRoot" has to exist by then.
		if (m_Countdown == null) {
			GameObject go = GameObject.Find("CountdownRoot");
			m_Countdown = (GameCountdownScript)go.GetComponent("GameCountdownScript");
		}

		// The description key is built as "desc_" plus the ident, for example
		// "desc_03_calc_change".
		m_Countdown.SetCountdownTitle(HelperFunctions.GetLocalization().GetLocalized("title", this.m_CurrentGameSettings.m_strIdent));
		m_Countdown.SetCountdownCategory(HelperFunctions.GetLocalization().GetLocalized(this.m_CurrentGameSettings.m_strCat));
		m_Countdown.SetCategoryIcon(this.m_CurrentGameSettings.m_CatIcon);
		m_Countdown.SetDescription(HelperFunctions.GetLocalization().GetLocalized("desc_" + this.m_CurrentGameSettings.m_strIdent, this.m_CurrentGameSettings.m_strIdent));
		// The game icon is set only when a category was stored.
		if (m_CurrentGameSettings.m_strCat != string.Empty) {
			m_Countdown.SetGameIcon(this.m_CurrentGameSettings.m_GameIcon);
		}
		m_ControlCenterScript.EnterGameCountdown();
	}

	public void DisplayCountdownScreen() {
		// The flag is raised before starting, so Update can detect the finish; it is raised even
		// when no countdown was found.
		m_bCountdown = true;
		if (m_Countdown != null) {
			m_Countdown.StartCountdown();
		}
		else {
			Debug.LogError("no countdown!");
		}
	}
	
	public void DisplayWaitingForPlayers() {

	}

	public void LoadGameLevel() {
		// The public entry always schedules the load through m_fLoadDelay, 1.5 seconds later, and
		// never loads at once.
		LoadGameLevel(true);
	}

	private void LoadGameLevel(bool bDelay) {
		if (bDelay) {
			m_fLoadDelay = 1.5f;
		}
		else {
		Debug.Log("loading level " + this.m_CurrentGameSettings.m_strIdent);
			// With localization ID 9 and ident "03_calc_change", the scene named ident plus "_jap"
			// is loaded; the additive load keeps the scenes already open.
			if (HelperFunctions.GetLocalization().GetLocaID() == 9 && this.m_CurrentGameSettings.m_strIdent == "03_calc_change") {
				Application.LoadLevelAdditive(this.m_CurrentGameSettings.m_strIdent+"_jap");
			}
			else {
				Application.LoadLevelAdditive(this.m_CurrentGameSettings.m_strIdent);
			}
		}
	}

	public void StopGame(bool bResultScreen) 
	{
		if (this.m_CurrentGameMgr == null) {
			Debug.LogError("Cannot stop game, no game mgr set");
		}
		else {
			this.m_CurrentGameMgr.StopChallenges();
		}
	}
		
	public void LoadGameSetup() {
		Application.LoadLevelAdditive(GAME_SETUP_DISPLAY);
	}

	public void ShowGameSetup() {
		if (!this.m_GameSetupDisplayScript) {
			GameObject plane = GameObject.Find(GAME_SETUP_DISPLAY_PLANE);
			if (plane) {
				this.m_GameSetupDisplayScript = (GameSetupDisplay)plane.GetComponent(GAME_SETUP_DISPLAY);
			}
		}
		if (this.m_GameSetupDisplayScript != null) {
			Debug.Log("GameSetup started!");
			this.m_GameSetupDisplayScript.StartGameSetupDisplay();

			// The window pops in only on the first show after a hide, because HideGameSetup and
			// DestroyDisplayCategories clear m_bInitialized.
			if (!m_bInitialized) {
				m_ControlCenterScript.GameWindowPopIn();
				m_bInitialized = true;
			}
		}
		else {
			Debug.Log("GameSetup not started!");
		}
	}

	public void HideGameSetup() {
		if (!this.m_GameSetupDisplayScript) {
			GameObject plane = GameObject.Find(GAME_SETUP_DISPLAY_PLANE);
			if (plane != null) {
				this.m_GameSetupDisplayScript = (GameSetupDisplay)plane.GetComponent(GAME_SETUP_DISPLAY);
			}
		}
		
		this.m_GameSetupDisplayScript.HideGameSetupDisplay();

		m_bInitialized = false;
	}

	private void DestroyDisplayCategories() {
		m_bInitialized = false;
	}

	/// <summary>
	/// Overwrites all six stored values; they stay until the next call and are read by
	/// InitCountdownScene, LoadGameLevel and GetGameSettings.
	/// </summary>
	public void StoreGameSettings(string strCat, string strIdent, int iDifficulty, int iQuantity, Texture GameIcon, Texture CatIcon) {

		this.m_CurrentGameSettings.m_iDiff = iDifficulty;
		this.m_CurrentGameSettings.m_iQuant = iQuantity;
		this.m_CurrentGameSettings.m_strCat = strCat;
		this.m_CurrentGameSettings.m_strIdent = strIdent;
		this.m_CurrentGameSettings.m_GameIcon = GameIcon;
		this.m_CurrentGameSettings.m_CatIcon = CatIcon;
	}

	/// <summary>
	/// Has to follow StoreGameSettings for the same game, or the manager receives the previous
	/// game's values.
	/// </summary>
	public void GetGameSettings(GameMgr gameMgrScript) {
		Debug.Log("GetGameSettings");
		this.m_CurrentGameMgr = gameMgrScript;
		
		gameMgrScript.SetDifficulty(this.m_CurrentGameSettings.m_iDiff);
		gameMgrScript.m_iQuantity = this.m_CurrentGameSettings.m_iQuant;
		gameMgrScript.m_strGameIdent = this.m_CurrentGameSettings.m_strIdent;
		gameMgrScript.m_strGameCategory = this.m_CurrentGameSettings.m_strCat;
		gameMgrScript.m_GameIcon = this.m_CurrentGameSettings.m_GameIcon;
		gameMgrScript.m_CatIconColor = this.m_CurrentGameSettings.m_CatIcon;
	}

	public void SetGameMgr(GameMgr gameMgrScript) {
		this.m_CurrentGameMgr = gameMgrScript;
	}

	public string GetCurrentGameIdent() {
		return this.m_CurrentGameSettings.m_strIdent;
	}

	public GameMgr GetCurrentGameMgr() {
		return this.m_CurrentGameMgr;
	}

	private struct Settings
    {
        public int m_iDiff;
        public int m_iQuant;
        public string m_strCat;
        public string m_strIdent;
		public Texture m_GameIcon;
		public Texture m_CatIcon;
    }
}

/// <summary>
/// One queued game in a session; NextGame overwrites m_iDA in place before the game starts, except
/// in online challenges.
/// </summary>
public class GameStartInfo {
	public string     m_strIdent;
	public string     m_strCat;
	public int        m_iDA;
	public int        m_iQuantity;
	public Texture    m_GameIcon;
	public Texture    m_CatIcon;
	
	public GameStartInfo(string Ident, string cat, int DA, int Quant, Texture GameIcon, Texture CatIcon) {
		this.m_strIdent = Ident;
		this.m_strCat = cat;
		this.m_iDA = DA;
		this.m_iQuantity = Quant;
		this.m_GameIcon = GameIcon;
		this.m_CatIcon = CatIcon;
	}
}
