/*
 * Keeps an ordered session of games and starts them one after another through WS_GameSetup.
 * AddGameToSession resolves each game's icons from the setup display's category list and queues a
 * GameStartInfo. StartSession resets the position and calls NextGame. NextGame advances the index,
 * picks the difficulty by session state, and hands the game to StoreGameSettings and LoadGame. A
 * one-second gate keeps repeated calls from skipping games.
 */
using UnityEngine;
using System.Collections.Generic;

public class WS_GamesChainScript : MonoBehaviour {
	private const string WS_GAME_SETUP = "WS_GameSetup";
	private const string GAME_SETUP_DISPLAY = "GameSetupDisplay";
	private const string GAME_SETUP_DISPLAY_ROOT_OBJ = "GamesListLogic";

	private const string CAT_LOGIC = "cat_logic";
	private const string CAT_MEMORY = "cat_memory";
	private const string CAT_CALC = "cat_calculations";
	private const string CAT_VISION = "cat_vision";
	private const string CAT_DAILY = "cat_daily";

	private WS_GameSetup m_GameSetupScript;
	private GameSetupDisplay m_GameSetupDisplayScript;
	public WS_ProfileHandler m_ProfileHandler;
	public int m_iPlayerNum;

	private List<GameStartInfo> GamesToPlay = new List<GameStartInfo>();
	/// <summary>
	/// Time.time before which NextGame refuses to advance.
	/// </summary>
	private float timeOffset;

	/// <summary>
	/// Hotseat difficulty per player, indexed by m_iPlayerNum; ClearSession resets all four entries
	/// to 2.
	/// </summary>
	public int[] m_iPlayerDAs = new int[4];

	private int m_GameIndex;

	public void ClearSession() {
		Debug.Log("Clear Session");
		this.GamesToPlay.Clear();
		m_iPlayerNum = 0;

		for (int i = 0; i < 4; ++i) {
			m_iPlayerDAs[i] = 2;
		}
	}

	public void AddGameToSession(string strIdent, string cat, int DA, int Quant) {
		try {
	
		if (this.m_GameSetupDisplayScript == null) {
			// If the object is missing, Find yields null, the exception is caught below and the
			// game is not queued.
			this.m_GameSetupDisplayScript = (GameSetupDisplay)GameObject.Find(GAME_SETUP_DISPLAY_ROOT_OBJ).GetComponent(GAME_SETUP_DISPLAY);
		}
	
		// An unmatched category keeps index 0 and so takes the icons of the first category;
		// "cat_vision", for example, maps to 3.
		int indexCat = 0;

		if (cat.Equals(CAT_LOGIC)) {
			indexCat = 0;
		}
		else {
		if (cat.Equals(CAT_MEMORY)) {
			indexCat = 1;
		}
		else {
		if (cat.Equals(CAT_CALC)) {
			indexCat = 2;
		}
		else {
		if (cat.Equals(CAT_VISION)) {
			indexCat = 3;
		}
		else {
		if (cat.Equals(CAT_DAILY)) {
			indexCat = 4;
		}
		}
		}
		}
		
		}
		
		Texture gameIconTexture = this.m_GameSetupDisplayScript.m_Categories[indexCat].GetGameIcon(strIdent);
		Texture catIconTexture = this.m_GameSetupDisplayScript.m_Categories[indexCat].GetCategoryIcon();
		
		GameStartInfo theGame = new GameStartInfo(strIdent, cat, DA, Quant, gameIconTexture, catIconTexture);
		GamesToPlay.Add(theGame);
		
		}
		catch(System.Exception e) {
			Debug.LogError(e);
		}
	}
	
	public int GetIndex() {
		return m_GameIndex;
	}

	public void StartSession(WS_STATE state)
	{
		try {
			// An empty session returns at once without resetting the index or loading anything.
			if (this.GamesToPlay.Count == 0) {
				return;
			}
			
			m_GameIndex = -1;
			if (this.m_GameSetupScript == null) {
				this.m_GameSetupScript = (WS_GameSetup)GameObject.Find(WS_GAME_SETUP).GetComponent(WS_GAME_SETUP);
			}
			NextGame(state);
		}
		catch(System.Exception e) {
			Debug.LogError(e);
		}
	}

	public bool NextGame(WS_STATE state) {
		try {
			// Example: a call accepted at 10.0 sets the gate to 11.0, so a call at 10.5 returns
			// false with no change and one at 11.1 advances.
			if (timeOffset < Time.time) {
				Debug.Log ("NextGame: " + m_GameIndex + " : " + GamesToPlay.Count);
				this.m_GameIndex += 1;

				// Past the end the index stays at Count, so IsNextGame then reports false.
				if (m_GameIndex >= this.GamesToPlay.Count) {
					return false;
				}
		
				Debug.Log("NextGameCont");
				GameStartInfo ginfo = (GameStartInfo)GamesToPlay[m_GameIndex];
				timeOffset = Time.time + 1.0f;
			
				// Online challenges keep the queued difficulty, hotseat uses the current player's
				// entry, and every other state reads it from the profile.
				if (state != WS_STATE.WS_ONLINE_CHALLENGE && state != WS_STATE.WS_HOTSEAT)
				{
					ginfo.m_iDA = m_ProfileHandler.GetDifficultyArea(ginfo.m_strIdent);
				}

				if (state == WS_STATE.WS_HOTSEAT)
				{
					ginfo.m_iDA = m_iPlayerDAs[m_iPlayerNum];
				}

				this.m_GameSetupScript.StoreGameSettings(ginfo.m_strCat, ginfo.m_strIdent, ginfo.m_iDA, ginfo.m_iQuantity, ginfo.m_GameIcon, ginfo.m_CatIcon);
				this.m_GameSetupScript.LoadGame(ginfo.m_strIdent);
				return true;
			}
		}
		catch(System.Exception e) {
			Debug.LogError(e);
		}
		
		return false;
	}

	public bool IsNextGame() {
		return (m_GameIndex + 1) < GamesToPlay.Count;
	}

	/// <summary>
	/// The index is used directly; one outside the list throws.
	/// </summary>
	public string GetGameIdent(int index) {
		GameStartInfo ginfo = (GameStartInfo)GamesToPlay[index];
		return ginfo.m_strIdent;
	}

	public int GetNumTasks(int index) {
		return ((GameStartInfo)GamesToPlay[index]).m_iQuantity;
	}
	
	public string GetCatString(int index) {
		return ((GameStartInfo)GamesToPlay[index]).m_strCat;
	}
}
