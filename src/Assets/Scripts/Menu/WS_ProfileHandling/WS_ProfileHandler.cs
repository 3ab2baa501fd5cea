/*
 * Keeps the active player profile in memory and handles reads and writes of its data for the menus
 * and games. At Start it loads a list of profile names and a parallel list of last-played times.
 * Selecting a profile by index or name loads its Profile object through WS_ProfileIO. Most setters
 * change that object and immediately write it back with WriteSingleProfile. Trophies, daily-test
 * scores, per-game top-three lists and awareness-question state all live inside the current
 * Profile, and several counters are forwarded to TrophyMgr as they change. Player rank comes from
 * the best daily score through a fixed threshold table.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

public class WS_ProfileHandler : MonoBehaviour
{
	#region award system declaration
	/// <summary>
	/// Trophy manager created with a reference back to this handler. The counter methods below pass
	/// it new totals with false as the last argument, then write the profile themselves.
	/// </summary>
	private TrophyMgr m_TrophyMgr;	
	#endregion
	
	/// <summary>
	/// Builds the trophy manager in the constructor, so it exists before Start runs.
	/// </summary>
	public WS_ProfileHandler(){
		m_TrophyMgr = new TrophyMgr(this);
	}
	
	/// <summary>
	/// Shared across all instances. It stays null until the first StoreGeneralSetting or
	/// GetGeneralSetting call loads it through WS_ProfileIO.
	/// </summary>
	private static Dictionary<string,string> m_GeneralSettings = null;
	
	// Profilemanagement
	private List<string> m_strProfileNamesList = new List<string>();
	/// <summary>
	/// Parallel to the profile-name list: entry i is the last-played time of profile i. Both lists
	/// must be added to and removed from together.
	/// </summary>
	private List<DateTime> m_LastPlayedList = new List<DateTime>();
	/// <summary>
	/// The currently loaded profile. SetActiveProfile, CreateProfile and CreateTemporaryProfile
	/// replace it, and nearly every getter and setter below works on it.
	/// </summary>
	private Profile m_Profile = new Profile();
	/// <summary>
	/// Profile whose best daily score drives GetBuddyRank and the buddy rank name and icon.
	/// </summary>
	private Profile m_BuddyProfile = new Profile();
	
	/// <summary>
	/// Index into both parallel lists. Start sets it to 0, and SetActiveProfile and CreateProfile
	/// update it.
	/// </summary>
	private int m_iActiveProfileIndex;
	
	// Playerrank names and icons
	public string[] m_strPlayerRankNames;
	/// <summary>
	/// Indexed by a rank from 0 to 15 through GetRank or GetPlayerRankIconByRank, so it needs at
	/// least 16 entries assigned from outside.
	/// </summary>
	public Texture[] m_PlayerRankIcons;
	/// <summary>
	/// Indexed by the icon number stored in the profile.
	/// </summary>
	public Texture[] m_PlayerIcons;

	/// <summary>
	/// Last news accepted. Its hash is compared with a freshly read news file to detect new items.
	/// </summary>
	private OnlineNews m_currentOnlineNews = new OnlineNews();

	/// <summary>
	/// Minimum score for each rank: rank i needs a score of at least entry i. GetScoresToNextRank
	/// reads the seventeenth entry as the threshold above rank 15.
	/// </summary>
	private int[] m_BrainRankTable = new int[]
	{
		0, 1000, 2000, 3000, 4000, 4800, 5500, 6000, 6400,
		6800,7200,7600,8000,8350,8700,9000,10000
	};
	
#region standard methods
	
	// For initialization
	void Start ()
	{
		// Rank names come from localization first, then the stored profile names and last-played
		// times. No profile data is loaded until SetActiveProfile is called.
		LoadPlayerRankNames();
		LoadProfileNames();
		
		// Default active profile
		m_iActiveProfileIndex = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
#endregion

#region profile methods
	
	/*
	 * Load a profile by index
	 * @return true on success
	 */
	public bool SetActiveProfile(int index)
	{
		// validate index
		if( index>= m_strProfileNamesList.Count)
		{
			// An index at or past the end of the list fails without touching the loaded profile or
			// the active index.
			return false;
		}
		
		
		// read profile data from file
		m_Profile = WS_ProfileIO.LoadProfile(m_strProfileNamesList[index]);
		Debug.Log("Load: " + m_strProfileNamesList[index]);
		
		// set profile index
		m_iActiveProfileIndex = index;
		
		return true;
	}
	
	public bool SetActiveProfile(string strProfile)
	{
		bool success = false;
		// Linear search by exact string match. On the first hit it loads the profile and stores
		// the index, so duplicate names resolve to the earliest entry.
		for(int i=0;i<m_strProfileNamesList.Count;i++)
		{
			if(strProfile == m_strProfileNamesList[i])
			{
				m_Profile = WS_ProfileIO.LoadProfile(strProfile);
				m_iActiveProfileIndex = i;
				success = true;
				break;
			}
		}
		
		if(!success)
		{
			Debug.LogError("SetactiveProfile error: " + strProfile + " not found!");
		}
		
		return success;
	}
	
	public String GetActiveProfile()
	{
		// Indexes the list directly with no bounds check, so an empty name list makes this throw.
		return m_strProfileNamesList[m_iActiveProfileIndex];
	}
	
	public int GetActiveProfileIndex()
	{
		return m_iActiveProfileIndex;
	}

	public void UserLoggedIn()
	{
		// Stamps the active profile's entry in the last-played list and rewrites the profile list
		// file, not the profile itself.
		m_LastPlayedList[m_iActiveProfileIndex] = DateTime.Now;
		WS_ProfileIO.WriteProfileXML(m_strProfileNamesList, m_LastPlayedList);
	}
	
#endregion
	
#region userdata methods
	
	/*
	 * Private method: get personaldata
	 */
	private string GetPersonalData(Profile p, string strIdent)
	{
		// Maps an identifier string to a field of the given profile, returned as text. Identifiers
		// ending in _ident or _index return the raw stored value, while their plain counterparts
		// return a localized form. Unknown identifiers return null.
		if(strIdent.Equals("name"))
		{
			return p.m_name;
		}
		else if(strIdent.Equals("age"))
		{
			return p.m_age.ToString();
		}
		else if(strIdent.Equals("country"))
		{
			return HelperFunctions.GetLocalization().GetLocalized(p.m_country,string.Empty);
		}
		else if(strIdent.Equals("country_ident"))
		{
			return p.m_country;
		}
		else if(strIdent.Equals("city"))
		{
			return p.m_city;
		}
		else if(strIdent.Equals("color"))
		{
			// An empty color returns empty. Otherwise the stored index is shifted by one to build
			// the localization key, e.g. stored 2 gives key player_colour_03.
			if(p.m_color == string.Empty)
				return string.Empty;
			else
				return HelperFunctions.GetLocalization().GetLocalized("player_colour_0" + (Convert.ToInt32(p.m_color)+1).ToString());
		}
		else if(strIdent.Equals("color_index"))
		{
			return p.m_color;
		}
		else if(strIdent.Equals("hobby"))
		{
			return p.m_hobby;
		}
		else if(strIdent.Equals("food"))
		{
			return p.m_food;
		}
		else if(strIdent.Equals("gender"))
		{
			return HelperFunctions.GetLocalization().GetLocalized(p.m_gender,string.Empty);
		}
		else if(strIdent.Equals("gender_ident"))
		{
			return p.m_gender;
		}
		else if(strIdent.Equals("birthdate"))
		{
			// Uses a fixed en-AU culture, so the text matches the parse in SetUserData whatever
			// the device locale.
			CultureInfo enAU = new CultureInfo("en-AU");
			return p.m_birthdate.ToString(enAU);
		}
		else if(strIdent.Equals("birthdate_partial"))
		{
			CultureInfo enAU = new CultureInfo("en-AU");
			// The d format gives the short date only, without the time.
			return p.m_birthdate.ToString("d", enAU);		// partial date 
		}
		else if(strIdent.Equals("create_date"))
		{
			return p.m_creation.ToString();
		}
		else if(strIdent.Equals("privacy"))
		{
			return p.m_privacy.ToString();
		}
		else if(strIdent.Equals("icon"))
		{
			return p.m_playericon.ToString();
		}
		else if(strIdent.Equals("player_rank"))
		{
			return p.m_playerrank.ToString();
		}
		
		return null;
	}
	
	// GetUserData
	public string GetUserData(string strIdent)
	{
		// Always reads the active profile; no public path reaches other profiles' personal data.
		return GetPersonalData(m_Profile,strIdent);
	}
	
	// IsUserDataBlocked
	public bool IsUserDataBlocked(string strIdent)
	{
		return false;
	}
	
	// WasPlayerDataQuestionAsked
	public bool WasPlayerDataQuestionAsked(string ident)
	{
		return true;
	}
	
	public String CheckPlayerDataQuestionAvailable()
	{
		string ret = null;
		return ret;
	}
	
	public void SetPlayerDataQuestionAsked(string ident)
	{	
		// Identifiers other than these five still update the timestamp and save, but set no flag.
		if(ident == "country"){
			m_Profile.m_bCountryAsked = true;
		}
		if(ident == "city"){
			m_Profile.m_bCityAsked = true;
		}
		if(ident == "color"){
			m_Profile.m_bColorAsked = true;
		}
		if(ident == "hobby"){
			m_Profile.m_bHobbyAsked = true;
		}
		if(ident == "food"){
			m_Profile.m_bFoodAsked = true;
		}
		
		m_Profile.m_LastPlayerDataAsked = DateTime.Now;
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public DateTime GetLastPlayerDataQuestionAsked()
	{
		return m_Profile.m_LastPlayerDataAsked;
	}
	
	public int getAchievedGameTrophy(string ident)
	{
		return GetAchievedTrophy(ident);
	}
	
	// getAchievedTrophy
	public int GetAchievedTrophy(string ident)
	{
		int ret = 0;
		
		// A temporary profile reports gold for every trophy. Otherwise the highest tier held wins:
		// gold 3, silver 2, bronze 1, none 0.
		if (m_Profile.m_isTemporary == true) 
			ret = 3;
		else if (m_Profile.m_achievedTrophiesGold.ContainsKey(ident))
			ret = 3;
		else if (m_Profile.m_achievedTrophiesSilver.ContainsKey(ident))
			ret = 2;
		else if (m_Profile.m_achievedTrophiesBronze.ContainsKey(ident))
			ret = 1;
		
		return ret;
	}
	
	public int GetTrophyCount()
	{
		// Counts entries across the three tier dictionaries. SetAchievedTrophy fills every lower
		// tier too, so one trophy earned at gold adds three here.
		int ret = m_Profile.m_achievedTrophiesBronze.Count + 
			        m_Profile.m_achievedTrophiesSilver.Count +
					m_Profile.m_achievedTrophiesGold.Count ;
		
		return ret;
	}
	
	public void setAchievedGameTrophy(string ident, int trophy)
	{
		// This wrapper always saves.
		SetAchievedTrophy(ident, trophy, true);
	}
	
	// setAchievedTrophy
	public bool SetAchievedTrophy(string ident, int trophy, bool save)
	{
		bool ret = false;
		
		// Each tier up to the requested one is added if missing, so a gold award on a new ident
		// adds bronze, silver and gold at once. cnt counts only newly added tiers, so repeating an
		// award adds nothing, skips the save and returns false.
		int cnt = 0;
		
		// safe results
		if(trophy >= 1 &&
		   m_Profile.m_achievedTrophiesBronze.ContainsKey(ident) == false)
		{
			m_Profile.m_achievedTrophiesBronze[ident] = DateTime.Now;
			++cnt;
		}
		if(trophy >= 2 &&
		   m_Profile.m_achievedTrophiesSilver.ContainsKey(ident) == false)
		{
			m_Profile.m_achievedTrophiesSilver[ident] = DateTime.Now;
			++cnt;
		}
		if(trophy == 3 &&
		   m_Profile.m_achievedTrophiesGold.ContainsKey(ident) == false)
		{
			m_Profile.m_achievedTrophiesGold[ident] = DateTime.Now;
			++cnt;
		}
		
		if(cnt > 0)
		{
			// set new trophies available flag - this triggers sfx and questionvisualisation
			m_Profile.m_achievedNewTrophy = true;
			
			// Recomputes the meta trophy for the total unlocked count and awards it through a
			// nested unsaved call. Each level of that recursion ends once a call adds no new tier;
			// the outer call then saves.
			int trophyType = TrophyMgr.GetTrophyForUnlockedTrophies(GetTrophyCount());
			
			SetAchievedTrophy("achievementTrophiesUnlocked", trophyType, false);

			if(save)
			{
				// write changed profile to file
				WS_ProfileIO.WriteSingleProfile(m_Profile);
			}
			
			ret = true;
		}
		
		return ret;
	}

	// getTrophyDate
	public DateTime[] GetTrophyDates(int trophy)
	{
		// Collects the award times of one tier. Any trophy value other than 1, 2 or 3 yields an
		// empty array.
		List<DateTime> ret = new List<DateTime>();
	
		if(trophy == 1)
		{
			foreach(KeyValuePair<string,DateTime> kvp in m_Profile.m_achievedTrophiesBronze)
			{
				ret.Add( kvp.Value );
			}
		}
		else if(trophy == 2)
		{
			foreach(KeyValuePair<string,DateTime> kvp in m_Profile.m_achievedTrophiesSilver)
			{
				ret.Add( kvp.Value );
			}
		}
		else if(trophy == 3)
		{
			foreach(KeyValuePair<string,DateTime> kvp in m_Profile.m_achievedTrophiesGold)
			{
				ret.Add( kvp.Value );
			}
		}
	
		return ret.ToArray ();
	}
	
	// setUserData
	public void SetUserData(string strIdent, string strValue)
	{
		// Unknown identifiers change nothing, but the profile is still written at the end.
		if(strIdent.Equals("name"))
		{
			m_Profile.m_name = strValue;
		}
		else if(strIdent.Equals("age"))
		{
			// Numeric fields are parsed with Convert.ToInt32, so non-numeric text throws before
			// the profile is saved.
			m_Profile.m_age = Convert.ToInt32(strValue);
		}
		else if(strIdent.Equals("country"))
		{
			m_Profile.m_country = strValue;
		}
		else if(strIdent.Equals("city"))
		{
			m_Profile.m_city = strValue;
		}
		else if(strIdent.Equals("color"))
		{
			m_Profile.m_color = strValue;
		}
		else if(strIdent.Equals("hobby"))
		{
			m_Profile.m_hobby = strValue;
		}
		else if(strIdent.Equals("food"))
		{
			m_Profile.m_food = strValue;
		}
		else if(strIdent.Equals("gender"))
		{
			m_Profile.m_gender = strValue;
		}
		else if(strIdent.Equals("birthdate"))
		{
			CultureInfo enAU = new CultureInfo("en-AU");
			// Parsed with the same en-AU culture that GetPersonalData uses to format it.
			m_Profile.m_birthdate = DateTime.Parse(strValue,enAU);
		}
		else if(strIdent.Equals("privacy"))
		{
			m_Profile.m_privacy = Convert.ToInt32(strValue);
		}
		else if(strIdent.Equals("icon"))
		{
			m_Profile.m_playericon = Convert.ToInt32(strValue);
		}
		else if(strIdent.Equals("player_rank"))
		{
			m_Profile.m_playerrank = Convert.ToInt32(strValue);
		}
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}

	public bool CheckFirstTimeTutorial(string strTutorialEvent)
	{
		return false;
	}
	
	public string GetGameData(string strIdent, string strAtrib)
	{
		// Returns the attribute of the first matching game as text. locked is reported as 1 or 0,
		// and top1 to top3 read the game's top-three array by position. An unknown game or
		// attribute gives an empty string.
		foreach(GameInfo gi in m_Profile.m_GameInfo)
		{
			if(strIdent.Equals(gi.id))
			{
				if(strAtrib.Equals("locked"))
				{
					if(gi.locked)
						return "1";
					else
						return "0";
				}
				else if(strAtrib.Equals("highscore"))
				{
					return gi.highscore.ToString();
				}
				else if(strAtrib.Equals("cat"))
				{
					return gi.cat;
				}
				else if(strAtrib.Equals("top1"))
				{
					return gi.top3[0].ToString();
				}
				else if(strAtrib.Equals("top2"))
				{
					return gi.top3[1].ToString();
				}
				else if(strAtrib.Equals("top3"))
				{
					return gi.top3[2].ToString();
				}
			}
		}
		
		return string.Empty;
	}
	
	public void SetDaily(int score)
	{		
		// add score item to list
		ScoreData sItem = new ScoreData(m_Profile.m_lastDailyPlayed,score);
		// The newest score goes to the front of the daily list. It is stamped with the last daily
		// played time, so calling SetDailyPlayed first gives it today's date.
		m_Profile.m_DailyScoreList.Insert(0,sItem);
		

		// Inserts into the three-entry highscore array, best first: the first slot with a lower
		// score takes the new item, and lower slots shift down, dropping the old third. E.g. 500,
		// 400, 300 with a new 450 becomes 500, 450, 400. An equal score does not displace an
		// entry.
		for(int i=0; i<3; ++i)
		{
			if(score > m_Profile.highscore[i].score)
			{
				for(int k=2; k>i; --k)
				{
					m_Profile.highscore[k] = m_Profile.highscore[k-1];
				}
				m_Profile.highscore[i] = sItem;
				break;
			}
		}
		
		// The streak counter grows with every daily score; SetDailyPlayed resets it when a day was
		// missed.
		++m_Profile.m_dailyPlayedSteadily;
		m_TrophyMgr.SetTrophyValue("achievementDailyTestsSteadily", m_Profile.m_dailyPlayedSteadily, false);
		m_TrophyMgr.SetTrophyValue("achievementDailyTests", m_Profile.m_DailyScoreList.Count, false);		
		// The fitness rank trophy follows the best daily score, the same value that decides player
		// rank.
		m_TrophyMgr.SetTrophyValue("achievementFitnessRank", m_Profile.highscore[0].score, false);		
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);

		// Submits the best daily score, not this run's score, after the profile is saved.
		WS_ControlCenter cc = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter");
		cc.SubmitGPGScore (m_Profile.highscore[0].score);

	}
	
	public void SetDailyPlayed()
	{
		// we need to reset the daily played steadily ctr, if the test was not played since
		// more than 24hours
		DateTime lastPlayed = new DateTime(m_Profile.m_lastDailyPlayed.Year,
										   m_Profile.m_lastDailyPlayed.Month,
										   m_Profile.m_lastDailyPlayed.Day,
										   23,
										   59,
										   59);
		
		TimeSpan ts = DateTime.Now.Subtract(lastPlayed);
		if(ts.CompareTo(new TimeSpan(1,0,0,0)) > 0)
		{
			m_Profile.m_dailyPlayedSteadily = 0;
		}
		
		m_Profile.m_lastDailyPlayed = DateTime.Now;
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}

	/// <summary>
	/// No range check on index. SetDaily keeps entries 0 to 2 sorted best first.
	/// </summary>
	public ScoreData GetDailyHighscore(int index)
	{
		// return score item to list
		return m_Profile.highscore[index];
	}
	
	public bool DailyTestPlayed()
	{
		bool ret = false;
		// DateTime.MinValue marks a daily test never played; CreateProfile sets it.
		if(m_Profile.m_lastDailyPlayed.CompareTo(DateTime.MinValue) != 0)
		{
			ret = true;
		}
		return ret;
	}
	
	public bool IsDailyAvailable()
	{
		DateTime now = DateTime.Now;
		DateTime lastp = m_Profile.m_lastDailyPlayed;
		
		// Available whenever the calendar date differs from the last daily play, however few hours
		// have passed. A last-played MinValue also counts as available.
		bool ret = !((now.Day == lastp.Day)
				&& (now.Month == lastp.Month)
				&& (now.Year == lastp.Year));
		return ret;
	}

	public int GetDailyTestsPlayed()
	{
		return m_Profile.m_DailyScoreList.Count;	
	}

	/// <summary>
	/// ToArray returns a new array, so callers cannot reorder or resize the stored list.
	/// </summary>
	public ScoreData[] GetDailyScores()
	{	
		// return copy of list
		return m_Profile.m_DailyScoreList.ToArray ();
	}
	
	public void SetGameData(string strIdent, string strAtrib, string strValue)
	{
		// Updates every game whose id matches, and saves even when none matched. Only locked,
		// highscore and cat are writable. locked becomes true for 1 or true and false for any
		// other value.
		foreach(GameInfo gi in m_Profile.m_GameInfo)
		{
			if(strIdent.Equals(gi.id))
			{
				if(strAtrib.Equals("locked"))
				{
					if(strValue.Equals("1") || strValue.Equals("true"))
						gi.locked = true;
					else
						gi.locked = false;
				}
				else if(strAtrib.Equals("highscore"))
				{
					gi.highscore = Convert.ToInt32(strValue);
				}
				else if(strAtrib.Equals("cat"))
				{
					gi.cat = strValue;
				}
			}
		}
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public ScoreData[] GetTopScores(string strIdent)
	{
		// A temporary profile gets three placeholder entries scored 999999 instead of stored data.
		// For a real profile, an unknown game id returns null.
		if(m_Profile.m_isTemporary == true)
		{
			ScoreData [] ret = new ScoreData[3];
			for(int i=0; i<ret.Length; ++i)
			{
				ret[i].score = 999999;	
			}
			return ret;
		}
		foreach(GameInfo gi in m_Profile.m_GameInfo)
		{
			if(gi.id.Equals(strIdent))
			{
				return gi.top3;
			}
		}
		return null;
	}
	
	
#endregion
	
#region profile member management
	
	/*
	 * Creates a new profile and store it to file
	 */
	public bool CreateProfile(string strProfileName)
	{
		// Create profile name and last played lists
		m_strProfileNamesList.Add(strProfileName);
		// The name and last-played lists grow together, and the new entry becomes active.
		m_LastPlayedList.Add(System.DateTime.Now);

		// set active profile
		m_iActiveProfileIndex = m_strProfileNamesList.Count-1;
				
		// temporary profile
		Profile p = new Profile();
		
		//Profile Data
		p.m_name = strProfileName;
		// Default values for a new profile.
		p.m_age = 22;
		p.m_creation = System.DateTime.Now;
		p.m_privacy = 1;
		
		// Games
		List<string> gameIdents = new List<string>();
		// Each configured game gets a GameInfo entry. Temporary profiles pass 0, 0 where this
		// passes 2, 2; GetDifficultyArea and GetHighestDA turn a stored 0 into 2 anyway.
		gameIdents = GameConfigContainer.ReadGameIdents(string.Empty);
		
		


		foreach(string gid in gameIdents)
		{
			string cat = "tmp";
			GameInfo gi = new GameInfo(gid, cat, 0, false, 2, 2, false);
			p.m_GameInfo.Add(gi);
		}
		
		// storing profile data
		m_Profile = p;

		// MinValue marks the daily test as never played for DailyTestPlayed.
		p.m_lastDailyPlayed = DateTime.MinValue;
		
		// store profile in xml file
		WS_ProfileIO.WriteProfileXML(m_strProfileNamesList,m_LastPlayedList);

		// lock first games
		SetGameData("01_calc_simple_calc","locked","1");
		// These calls act on m_Profile, which is p since the assignment above. Each call writes
		// the profile file again, and an ident with no matching game changes nothing.
		SetGameData("03_calc_change","locked","1");
		SetGameData("06_calc_number_order","locked","1");
		SetGameData("02_calc_nearest_neighbour","locked","1");
		SetGameData("04_calc_sc_progression","locked","1");
		SetGameData("05_calc_empty_equations","locked","1");
		SetGameData("02_mem_people_people","locked","1");
		SetGameData("03_mem_picture_sequence","locked","1");
		SetGameData("05_mem_way_home","locked","1");
		SetGameData("01_mem_unit_tracker","locked","1");
		SetGameData("04_mem_catch_me_if_you_can","locked","1");
		SetGameData("06_mem_smallest_tallest","locked","1");
		SetGameData("04_logic_evolution_revolution","locked","1");
		SetGameData("01_logic_rock_paper_scissors","locked","1");
		SetGameData("03_logic_cogwheel_trails","locked","1");
		SetGameData("02_logic_form_counting","locked","1");
		SetGameData("05_logic_rune_riddle","locked","1");
		SetGameData("06_logic_magic_dice","locked","1");
		SetGameData("05_vis_point_of_view","locked","1");
		SetGameData("02_vis_multiples","locked","1");
		SetGameData("04_vis_colordots","locked","1");
		SetGameData("01_vis_car_race","locked","1");
		SetGameData("03_vis_gents_club","locked","1");
		SetGameData("06_vis_gordian_knot","locked","1");
		SetGameData("01_daily_stroop_test","locked","1");
		SetGameData("02_daily_scales","locked","1");
		SetGameData("03_daily_pos_neg_zero","locked","1");
		SetGameData("04_daily_count_cubes","locked","1");
		SetGameData("05_daily_word_memorization","locked","1");
		SetGameData("06_daily_counting_test","locked","1");
		
		// Assigned after the game calls, which works because p and m_Profile are the same object;
		// the final write then includes the questions.
		p.m_awarenessQuestions = AwarenessQuestion.GetDefaultAwarenessQuestions();

		// store profile in xml file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
		return true;
	}

	public void UnlockAllGames()
	{
		// Sets the locked attribute to 1 on a subset of games, and each call saves separately.
		SetGameData("05_logic_rune_riddle","locked","1");
		SetGameData("02_logic_form_counting","locked","1");
		SetGameData("06_logic_magic_dice","locked","1");
		SetGameData("01_vis_car_race","locked","1");
		SetGameData("06_vis_gordian_knot","locked","1");
		SetGameData("03_vis_gents_club","locked","1");
		SetGameData("06_mem_smallest_tallest","locked","1");
		SetGameData("01_mem_unit_tracker","locked","1");
		SetGameData("04_mem_catch_me_if_you_can","locked","1");
		SetGameData("05_calc_empty_equations","locked","1");
		SetGameData("02_calc_nearest_neighbour","locked","1");
		SetGameData("04_calc_sc_progression","locked","1");
	}
	
	/*
	 * Create temporary profile - done without writing to file
	 */
	public bool CreateTemporaryProfile()
	{
		// temporary profile
		Profile p = new Profile();
		// The flag makes GetAchievedTrophy report gold and GetTopScores return placeholders. This
		// method writes nothing and leaves the name lists and active index unchanged.
		p.m_isTemporary = true;
		
		// Games
		List<string> gameIdents = new List<string>();
		gameIdents = GameConfigContainer.ReadGameIdents(string.Empty);
		
		foreach(string gid in gameIdents)
		{
			string cat = "tmp";
			GameInfo gi = new GameInfo(gid, cat, 0, false, 0 , 0, false);
			p.m_GameInfo.Add(gi);
		}
		
		// storing profile data
		m_Profile = p;
		
		return true;
	}
	
	public bool IsTemporaryProfile()
	{
		return m_Profile.m_isTemporary;	
	}
	
	/*
	 * returns count of profiles
	 */
	public int GetProfileQuantity()
	{
		return m_strProfileNamesList.Count;
	}
	
	public int GetBuddyQuantity()
	{
		return 0;
	}
	
	public string GetProfileStringByIdx(int index)
	{
		// Out-of-range indices in either direction return an empty string instead of throwing.
		if( index >= m_strProfileNamesList.Count)
		{
			return String.Empty;
		}
		
		if( index < 0)
		{
			return String.Empty;
		}
		
		return (m_strProfileNamesList[index]);
	}
	
	public bool ProfileExists(string name)
	{
		// Case-sensitive exact match against each stored name.
		foreach(string pName in m_strProfileNamesList)
		{
			if(name.Equals(pName))
			{
				return true;
			}
		}
		
		return false;
	}
	
	/*
	 * Loads profilenames from file
	 */
	public void LoadProfileNames()
	{
		// Both lists are passed by reference for WS_ProfileIO to fill from the stored profile
		// list.
		WS_ProfileIO.LoadProfileNames(ref m_strProfileNamesList, ref m_LastPlayedList);
	}
	
	/*
	 * Delete the current profile
	 */
	public void DeleteProfile()
	{
		// Delete profilefile
		WS_ProfileIO.DeleteProfileFile(m_strProfileNamesList[m_iActiveProfileIndex]);

		// Delete profile from list
		m_strProfileNamesList.RemoveAt(m_iActiveProfileIndex);
		// Removes the same index from both parallel lists. The active index is not changed, so it
		// then points at the next profile or past the end. m_Profile still holds the deleted data
		// until another profile is set.
		m_LastPlayedList.RemoveAt(m_iActiveProfileIndex);
		
		// update profile_list
		WS_ProfileIO.WriteProfileXML(m_strProfileNamesList,m_LastPlayedList);
	}
#endregion
	
#region games info data methods
	
	/*
	 * private method: get gameinfo by ident
	 */
	private GameInfo GameInfoByIdent(string ident)
	{
		// Returns the first game with this id, or null after logging an error.
		GameInfo gi = null;
		
		foreach(GameInfo x in m_Profile.m_GameInfo)
		{
			if(x.id == ident)
			{
				gi = x;
				break;
			}
		}
		
		if(gi == null)
		{
			Debug.LogError("Game with ident \"" + ident + "\" not found");
		}
		return gi;
	}
	
	/*
	 * private method:set score by ident and datetime
	 */
	private void SetScore(string ident, int score, DateTime dt)
	{		
		// set score 
		ScoreData sItem = new ScoreData(dt,score);
		

		// Top-three insertion like SetDaily, with a strict less-than against the stored entry.
		// E.g. 400 into 500, 400, 300 skips slot 1 and lands in slot 2, giving 500, 400, 400.
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			for(int i=0; i<3; ++i)
			{
				if(gi.top3[i].score < score)
				{
					for(int k=2; k>i; --k)
					{
						gi.top3[k] = gi.top3[k-1];
					}
					gi.top3[i] = sItem;
					break;
				}
			}
			
			// Add score data
			gi.scoreList.Insert(0,sItem);
			
			// Write profile item to file
			WS_ProfileIO.WriteSingleProfile(m_Profile);
		}
		// Runs even when the game was not found, so the last-played ident is recorded and the
		// profile written either way.
		StoreLastGamePlayed(ident);
	}
	
	/*
	 * set score without timestamp
	 */
	public void SetScore(string ident, int score)
	{
		// The public overload stamps the score with the current time.
		DateTime now = System.DateTime.Now;		
		SetScore(ident,score,now);
	}
	
	/*
	 * get score data (score & timestamp)
	 */
	public ScoreData[] GetScores(string ident)
	{
		// Null when the game id is unknown; otherwise a copy of the score history, newest first.
		ScoreData[] scoreArray = null;

		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			scoreArray = gi.scoreList.ToArray();
		}
		
		return scoreArray;
	}
	
	public int GetDifficultyArea(string ident)
	{
		int ret = 0;
		
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			ret = gi.dynamicDA;
		}
		
		// A stored 0 and an unknown game both fall back to difficulty area 2.
		if(ret == 0)
		{
			ret = 2;
		}
		
		return ret;
	}
	
	public void SetDifficultyArea(string ident, int dynamicDA)
	{
		GameInfo gi = GameInfoByIdent(ident);
		
		// Saves even if the game was not found.
		if(gi != null)
		{
			gi.dynamicDA = dynamicDA;
		}
		
		// Write profile item to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public int GetHighestDA(string ident)
	{
		int ret = 0;
		
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			ret = gi.highestDA;
		}
		
		// Same fallback to 2 as GetDifficultyArea.
		if(ret == 0)
		{
			ret = 2;
		}
		
		return ret;
	}
	
	public void SetHighestDA(string ident, int highestDA)
	{
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			gi.highestDA = highestDA;
		}
		
		// Write profile item to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);

	}
	
	/*
	 * set gameplayedbit
	 */
	public void SetGamePlayed(string ident)
	{
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			gi.played = true;
		}
		
		// Write profile item to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	/*
	 * gets gameplayedbit
	 */
	public bool GetGamePlayed(string ident)
	{
		bool ret = false;
		
		GameInfo gi = GameInfoByIdent(ident);
		
		if(gi != null)
		{
			ret = gi.played;
		}
		
		return ret;
	}
#endregion
	
#region lastplayed
	
	/*
	 * get lastplayed timestamp
	 * 
	 */
	public DateTime GetLastPlayed()
	{
		// Reads the active profile's entry from the parallel list without a bounds check.
		return m_LastPlayedList[m_iActiveProfileIndex];
	}

	/*
	 * get last played timestamp of a certain profile
	 */	
	public DateTime GetLastPlayed(int index)
	{
		// Out-of-range indices return the current time.
		if(index >= 0 && index < m_LastPlayedList.Count)
		{
			return m_LastPlayedList[index];
		}
		else
		{
			return DateTime.Now;
		}
	}
	
	/*
	 * get very last played timestamp 
	 */	
	public DateTime GetVeryLastPlayed()
	{
		// Starts at now and keeps any earlier entry, so it returns the earliest time in the list,
		// or now when the list is empty.
		DateTime ret = DateTime.Now;
		foreach(DateTime dt in m_LastPlayedList)
		{
			// see http://msdn.microsoft.com/de-de/library/system.datetime.compare.aspx
			if(DateTime.Compare(dt,ret) < 0)
				ret = dt;
		}			
		return ret;
	}
	
#endregion

#region playerrank/brainrank
	
	/*
	 * load playerrank names and icons
	 */
	private void LoadPlayerRankNames()
	{
		// Load Brain names
		m_strPlayerRankNames = new string[16];
		// Keys player_rank0 to player_rank15, one per rank.
		for(int i=0; i<16; ++i)
		{
			m_strPlayerRankNames[i] = HelperFunctions.GetLocalization().GetLocalized("player_rank"+i,string.Empty);
		}
	}
	
	/*
	 * get player rank icon (user)
	 */
	public Texture GetPlayerRankIcon()
	{
		return m_PlayerRankIcons[GetRank()];
	}
	
	/*
	 * get player rank icon (buddy)
	 */
	public Texture GetBuddyRankIcon()
	{
		return m_PlayerRankIcons[GetBuddyRank()];
	}

	/*
	 * get player rank icon (by rank)
	 */
	public Texture GetPlayerRankIconByRank(int rank)
	{
		// Clamps to the rank range 0 to 15.
		if(rank < 0)
			rank = 0;
		else if(rank > 15)
			rank = 15;
		return m_PlayerRankIcons[rank];
	
	}
	
	/*
	 * get player icon (user)
	 */	
	public Texture GetPlayerIcon()
	{
		// Parses the stored icon number and uses it as the array index.
		return m_PlayerIcons[Convert.ToInt32(GetUserData ("icon"))];
	}
	
	public int GetPlayerIconIndex()
	{
		return Convert.ToInt32(GetUserData ("icon"));
	}

	/*
	 * returns players brainrank name
	 */
	public string GetPlayerRankName()
	{
		return m_strPlayerRankNames[GetRank()];
	}
	
	/*
	 * returns player rank name by index
	 */
	public string GetPlayerRankName(int rankIndex)
	{
		// No clamping here, unlike GetPlayerRankIconByRank.
		return m_strPlayerRankNames[rankIndex];
	}
	
	/*
	 * returns buddy brainrank name
	 */
	public string GetBuddyRankName()
	{
		return m_strPlayerRankNames[GetBuddyRank()];
	}
	
	/*
	 * get players brainrank score
	 */
	public int GetRankScore()
	{
		return m_Profile.highscore[0].score;
	}
	
	
	public int GetRank(Profile p)
	{
		// Rank depends only on the best daily score.
		int score = p.highscore[0].score;

		return GetRankByScore(score);
	}
	
	public int GetRankByScore(int score)
	{
		int ret = 0;
		
		// loops to 15 => max rank => 15
		for(int i=0;i<16;++i)
		{
			// Walks the thresholds upward and stops at the first one above the score, keeping the
			// last index passed. E.g. 5000 passes 4800 at index 5 and stops at 5500, giving rank
			// 5. Any score of 9000 or more reaches index 15, and a negative score gives 0.
			if(score<m_BrainRankTable[i])
				break;
			
			ret = i;
		}
		
		if(ret == 16)
			ret = 15;
		
		return ret;
	}
	
	/*
	 * get user brain rank from score
	 */
	public int GetRank()
	{
		return GetRank (m_Profile);
	}
	
	/*
	 * get buddy brain rank from score
	 */
	public int GetBuddyRank()
	{
		return GetRank (m_BuddyProfile);
	}
	
	public int GetScoresToNextRank()
	{
        int rank = GetRank();
        // Distance to the next threshold. At rank 15 this reads the seventeenth entry, e.g. score
        // 9200 gives 10000 - 9200 = 800.
        return m_BrainRankTable[rank + 1] - m_Profile.highscore[0].score;
	}

#endregion

#region awareness question methods
	
	public int[] GetPossibleAwarenessQuestions()
	{
		List<int> ret = new List<int>();
		
		foreach(AwarenessQuestion aq in m_Profile.m_awarenessQuestions)
		{
			// A question is eligible once its next-ask time has passed, unless it was the last one
			// asked or is one of the three excluded indices. The last-asked value is compared with
			// idx + 1 because AwarenessQuestionAsked stores a one-based position (it reads list
			// entry idx - 1).
			if(DateTime.Now.CompareTo(aq.askNextTime) > 0  &&
			   m_Profile.m_lastAwarenessQuestionAskedIdx != aq.idx + 1 &&
			   aq.idx != 0 &&		// exclude special question
                aq.idx != 14 && // exclude special question
                aq.idx != 17)		// exclude special question
			{
				ret.Add (aq.idx);
			}
		}
		
		return ret.ToArray ();
	}
	
	public void AwarenessQuestionAsked(int idx, bool success)
	{	

		// set the registered awareness question as last one
		if(success == true && m_Profile.m_awarenessQuestions.Count >= idx)
		{
			// idx is one-based, so question 1 is list entry 0. A correct answer moves a
			// non-repeating question's next time 30 days past its previous scheduled time, not
			// past now.
			AwarenessQuestion aq = m_Profile.m_awarenessQuestions[(idx-1)];
			
			// incremenet correct count
			++aq.correctAnswers;

			// set next time offset, if question is not repeated
			if(aq.repeatAlways == false)
				aq.askNextTime = aq.askNextTime.Add(new TimeSpan(30,0,0,0)); // 30 days
		}

		
		// The overall correct counter and its trophy update on every success, even when idx was
		// outside the list above.
		if(success == true)
		{
			++m_Profile.m_awarenessQuestionsCorrectCnt;
			m_TrophyMgr.SetTrophyValue("achievementAwarenessQuestions", m_Profile.m_awarenessQuestionsCorrectCnt, false);
		}
		
		// registered last awareness question
		m_Profile.m_lastAwarenessQuestionAskedIdx = idx;
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public int GetAwarenessQuestionsCorrectAnswers()
	{
		// Sums the per-question counts. This can differ from m_awarenessQuestionsCorrectCnt, which
		// also counts successes whose idx was outside the list.
		int ret = 0;
		foreach(AwarenessQuestion aq in m_Profile.m_awarenessQuestions)
		{
			ret += aq.correctAnswers;
		}
		return ret;
	}
	
	public void StoreJacketColor(string color)
	{
		// The first question's addInfo slot holds the jacket color. With no questions nothing is
		// stored, but the profile is still written.
		if(m_Profile.m_awarenessQuestions.Count >= 1)
		{
			m_Profile.m_awarenessQuestions[0].addInfo = color;
		}
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public string GetJacketColor()
	{
		string ret = String.Empty;
		
		if(m_Profile.m_awarenessQuestions.Count >= 1 && 
		   m_Profile.m_awarenessQuestions[0].addInfo != null)
		{
			ret = m_Profile.m_awarenessQuestions[0].addInfo;
		}
		
		return ret;
		
	}
	
	private void StoreLastGamePlayed(string ident)
	{
		// Entry 20, the twenty-first question, holds the last played game ident. Profiles with
		// fewer questions skip storing it but still save.
		if(m_Profile.m_awarenessQuestions.Count >= 21)
		{
			m_Profile.m_awarenessQuestions[20].addInfo = ident;
		}
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public string GetLastGamePlayed()
	{
		string ret = String.Empty;
		
		if(m_Profile.m_awarenessQuestions.Count >= 21 && 
		   m_Profile.m_awarenessQuestions[20].addInfo != null)
		{
			ret = m_Profile.m_awarenessQuestions[20].addInfo;
		}
		
		return ret;
		
	}
#endregion
	
#region reminder
	
	// STORE SECTION ENTERED
	public void SectionEntered(string ident)
	{
		// Overwrites the section's timestamp, so only the latest visit is kept.
		m_Profile.m_sectionLastEntered[ident] = DateTime.Now;
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
		
	}
	
	public void AwarenessQuestionAsked()
	{
		// This parameterless overload records only the time, apart from the per-question state
		// handled by the other overload.
		m_Profile.m_PAQAsked = DateTime.Now;
		
		// write changed profile to file
		WS_ProfileIO.WriteSingleProfile(m_Profile);
		
	}
	
	public DateTime GetAwarenessQuestionAsked()
	{
		return m_Profile.m_PAQAsked;
	}
	
	public bool HasEnteredSection(string ident)
	{
		bool ret = false;
		
		if(m_Profile.m_sectionLastEntered.ContainsKey(ident))
		{
			ret = true;
		}
		
		return ret;
	}
	
	
	public DateTime LastSectionEnterDateTime(string ident)
	{
		// MinValue when the section was never entered.
		DateTime ret = DateTime.MinValue;
		
		if(HasEnteredSection(ident))
		{
			ret = m_Profile.m_sectionLastEntered[ident];
		}
		
		return ret;
	}
	
	
	// socialWonOnlineSessions
	public void IncWonOnlineSessions()
	{
		// Each of these counters increments, hands the new total to TrophyMgr and saves.
		++m_Profile.m_wonOnlineSessions;
		m_TrophyMgr.SetTrophyValue("socialWonOnlineSessions", m_Profile.m_wonOnlineSessions, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	// socialWonHotseatGames
	public void IncWonHotseatSessions()
	{
		++m_Profile.m_wonHotseatSessions;
		m_TrophyMgr.SetTrophyValue("socialWonHotseatGames", m_Profile.m_wonHotseatSessions, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	// socialReceivedPictureMessages
	public void IncReceivedPictureMessages()
	{
		++m_Profile.m_receivedPictureMessages;
		m_TrophyMgr.SetTrophyValue("socialReceivedPicMsg", m_Profile.m_receivedPictureMessages, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}

	public void IncWonDuels()
	{
		++m_Profile.m_wonDuels;
		m_TrophyMgr.SetTrophyValue("socialWonDuels", m_Profile.m_wonDuels, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	
	// achievementExercises
	public void IncExercisesPlayed()
	{
		++m_Profile.m_exercisesPlayed;
		m_TrophyMgr.SetTrophyValue("achievementExercises", m_Profile.m_exercisesPlayed, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public void IncSudokuWonCnt()
	{
		// No trophy is tied to this counter.
		++m_Profile.m_wonSudokoGames;
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public int GetSudokuWonCnt()
	{
		return m_Profile.m_wonSudokoGames;
	}


	public int CheckReminderAvailable()
	{
		int ret = -1;
		DateTime now = DateTime.Now;
		
		// Returns a code for the first section, in this fixed order, that was visited before but
		// not within the last 24 hours: games list 3, trophy room 6, highscores 7, player stats 2,
		// hotseat or multiplayer 5. Never-visited sections do not qualify because
		// HasEnteredSection is false for them.
		if(DateTime.Compare(LastSectionEnterDateTime("GAMESLIST"),now.AddDays(-1)) < 0 && HasEnteredSection("GAMESLIST"))
		{
			ret = 3;
		}
		else if(DateTime.Compare(LastSectionEnterDateTime("TROPHYROOM"),now.AddDays(-1)) < 0  && HasEnteredSection("TROPHYROOM"))
		{
			ret = 6;
		}
		else if(DateTime.Compare(LastSectionEnterDateTime("HIGHSCORES"),now.AddDays(-1)) < 0  && HasEnteredSection("HIGHSCORES"))
		{
			ret = 7;
		}
		else if(DateTime.Compare(LastSectionEnterDateTime("PLAYERSTATS"),now.AddDays(-1)) < 0  && HasEnteredSection("PLAYERSTATS"))
		{
			ret = 2;
		}
		else if(DateTime.Compare(LastSectionEnterDateTime("HOTSEAT"),now.AddDays(-1)) < 0  && HasEnteredSection("HOTSEAT"))
		{
			ret = 5;
		}
		else if(DateTime.Compare(LastSectionEnterDateTime("MULTIPLAYER"),now.AddDays(-1)) < 0  && HasEnteredSection("MULTIPLAYER"))
		{
			ret = 5;
		}
		else
		{
			// When no section applies, a random number above 50 gives 1 unless the rank is 14.
			// Every other case gives -1.
			int rndNumber = HelperFunctions.GetRandomNumber(0,100);
			if(rndNumber > 50)
			{
				ret = 1;
				if(GetRank() == 14)
					ret = -1;
			}
			else
				ret = -1;
		}
		
		return ret;
	}
#endregion
	
#region statistics methods
	
	public void SetGameStats(string gameIdent, int [] alltime, int [] last4Weeks, int [] last7Days)
	{
		// Stores the caller's arrays directly under the game key, replacing earlier stats.
		m_Profile.m_statGameAlltime[gameIdent] = alltime; 
		m_Profile.m_statGameLast4Weeks[gameIdent]  = last4Weeks; 
		m_Profile.m_statGameLast7Days[gameIdent]  = last7Days; 
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public void SetCapacityStats(int [] alltime, int [] current)
	{
		m_Profile.m_statCapAlltime = alltime;
		m_Profile.m_statCapCurrent = current;
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);	
	}
	
	public int [] GetGameStatsAlltime(string gameIdent)
	{
		int [] ret = null;
		
		if(m_Profile.m_statGameAlltime.ContainsKey(gameIdent))
		{
			ret = m_Profile.m_statGameAlltime[gameIdent];
		}
		else
		{
			// Unknown games get a zeroed array of the expected length: 10 for all time, 4 for the
			// last four weeks and 7 for the last seven days.
			ret = new int[10];
		}
		
		return ret;
	}
	
	public int [] GetGameStatsLast4Weeks(string gameIdent)
	{
		int [] ret = null;
		
		if(m_Profile.m_statGameLast4Weeks.ContainsKey(gameIdent))
		{
			ret = m_Profile.m_statGameLast4Weeks[gameIdent];
		}
		else
		{
			ret = new int[4];
		}
		
		return ret;
	}
	
	public int [] GetGameStatsLast7Days(string gameIdent)
	{
		int [] ret = null;
		
		if(m_Profile.m_statGameLast7Days.ContainsKey(gameIdent))
		{
			ret = m_Profile.m_statGameLast7Days[gameIdent];
		}
		else
		{
			ret = new int[7];
		}
		
		return ret;
	}
	
	
	public int [] GetCapacityStatsAlltime()
	{
		// Returns the stored array itself, not a copy.
		return m_Profile.m_statCapAlltime;
	}
	
	public int [] GetCapacityStatsCurrent()
	{
		return m_Profile.m_statCapCurrent;
	}
#endregion

	
#region file io
	
	public static void StoreGeneralSetting(string key, string value)
	{
		// Loads once on first use and falls back to an empty dictionary if loading yields null.
		// The value stays in memory until WriteGeneralSettingsToFile runs.
		if(m_GeneralSettings == null)
		{
			m_GeneralSettings = WS_ProfileIO.LoadGeneralSettings();
			if(m_GeneralSettings == null)
			{
				m_GeneralSettings = new Dictionary<string, string>();
			}
		}
		
		m_GeneralSettings[key] = value;
	}
	
	public static void WriteGeneralSettingsToFile()
	{
		// Passes the cache as is; it is still null if no setting has been read or stored yet.
		WS_ProfileIO.StoreGeneralSettings(m_GeneralSettings);
	}
	
	public static string GetGeneralSetting(string key)
	{
		string ret = String.Empty;
		
		if(m_GeneralSettings == null)
		{
			// A null load leaves the cache null, so the next call tries loading again. Missing
			// keys return an empty string.
			m_GeneralSettings = WS_ProfileIO.LoadGeneralSettings();
		}
		
		if(m_GeneralSettings != null)
		{
			if(m_GeneralSettings.ContainsKey(key))
			{
				ret = m_GeneralSettings[key];
			}
		}
		return ret;
	}
	
	
	
	// for stats
	public void GamePlayed()
	{
		// insert 
		m_Profile.m_GamePlayed.Add(DateTime.Now);
		
		// only store the last 10 games played times
		if(m_Profile.m_GamePlayed.Count>10)
		{
			// Drops the oldest entry so that at most ten timestamps remain, newest last.
			m_Profile.m_GamePlayed.RemoveAt(0);
		}
		
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public DateTime[] GetGamePlayed()
	{	
		// return read only array
		return m_Profile.m_GamePlayed.ToArray();
	}
#endregion


#region icloud
	public bool CopyToICloud(string profileName)
	{		
		return false;
	}
	
	public bool RemoveFromICloud(string profileName)
	{
		// Only removal is delegated to WS_ProfileHandlerICloud; copy and import return false.
		return WS_ProfileHandlerICloud.RemoveProfile(profileName);
	}
	
	public bool ImportFromICloud(string profileName)
	{
		return false;
	}
	
	private bool WriteToICloudFile()
	{
		return false;
	}
	
#endregion

#region server login data
	
	public void GetServerLoginData(ref string username, ref string password)
	{
		// Null stored values come back as empty strings.
		username = m_Profile.m_serverUsername;
		if(username == null)
		{
			username = String.Empty;
		}

		password = m_Profile.m_serverPassword;
		if(password == null)
		{
			password = String.Empty;
		}
	}
	
	public void SetServerLoginData(string username, string password)
	{
		m_Profile.m_serverUsername = username;
		m_Profile.m_serverPassword = password;
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
#endregion

#region online challenge
	public bool isOnlineChallengeAvailable()
	{
		// A null ident means no challenge; any non-null value, even an empty one, counts as
		// available.
		return m_Profile.m_onlineChallengeAvailableIdent != null;
	}
	
	public string getOnlineChallengeAvailableIdent()
	{
		string ret = m_Profile.m_onlineChallengeAvailableIdent;
		return (ret==null?String.Empty:ret);
	}
	
	public void setOnlineChallengeAvailable(string ident)
	{
		m_Profile.m_onlineChallengeAvailableIdent = ident;
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public bool isOnlineChallengeWaitingForResult()
	{
		return m_Profile.m_onlineChallengeResultIdent != null;
	}
	
	// socialParticipatedOnlineChallenges
	public void incOnlineChallengePlayed()
	{
		++m_Profile.m_onlineChallengesPlayed;
		m_TrophyMgr.SetTrophyValue("socialParticipatedOnlineChallenges", m_Profile.m_onlineChallengesPlayed, false);
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public void etOnlineChallengeWaitingForResultOff()
	{
		// Clears the value in memory only; the profile is not written here.
		m_Profile.m_onlineChallengeResultIdent = null;
	}
	
	public void SetOnlineChallengeResultAvailable(bool available)
	{
		// Held in memory only; no profile write follows.
		m_Profile.m_onlineChallengeResultAvailable = available;
	}
	
	public bool GetOnlineChallengeResultAvailable()
	{
		return m_Profile.m_onlineChallengeResultAvailable;
	}
	
	public void storeOnlineChallengeData(string key, string value)
	{
		m_Profile.m_onlineChallengeData[key] = value;
		WS_ProfileIO.WriteSingleProfile(m_Profile);
	}
	
	public string loadOnlineChallengeData(string key)
	{
		string ret = String.Empty;
		if(m_Profile.m_onlineChallengeData.ContainsKey(key))
		{
			ret = m_Profile.m_onlineChallengeData[key];
		}
		
		return ret;
	}
#endregion

#region server
	public bool IsNewOnlineNewsAvailable()
	{
		bool ret = false;
		
		// Reads the news file on each call. A changed hash replaces the cached news and returns
		// true; later calls return false until the hash changes again.
		OnlineNews news = WS_ProfileIO.ReadOnlineNewsFile();
		if(news.hash != m_currentOnlineNews.hash)
		{
			m_currentOnlineNews = news;
			ret = true;
		}
		return ret;
	}
	
	public string GetOnlineNewsHeadline()
	{
		// Comes from the last news accepted by IsNewOnlineNewsAvailable.
		return m_currentOnlineNews.headline;
	}
	
	public string GetOnlineNewsText()
	{
		return m_currentOnlineNews.text;
	}
#endregion
	
}
