/*
 * Plain data record of one player with no methods. It holds personal details, flags for which
 * profile questions were asked, trophies keyed by ident with a DateTime each, and win and play
 * counters. It also holds per-game and per-capacity statistics, scores and daily-test records,
 * awareness question state, online credentials and challenge data, and buddies. Every collection
 * starts empty, and the DateTime fields start at default(DateTime), which is DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

// The save-game record of one player, written and read by WS_ProfileIO, kept by WS_ProfileHandler.
public class Profile
{
	// user data
	public string m_name = string.Empty;
	public int m_age;
	public string m_country = string.Empty;
	public string m_city = string.Empty;
	public string m_color = string.Empty;
	public string m_hobby = string.Empty;
	public string m_food = string.Empty;
	public string m_gender = string.Empty;
	public DateTime m_birthdate;
	public DateTime m_creation;
	public int m_privacy;
	public int m_playericon;
	public int m_playerrank;
	public bool m_iCloudSynced;
	public bool m_isTemporary;
	
	// player data questions
	public bool m_bCountryAsked;
	public bool m_bCityAsked;
	public bool m_bColorAsked;
	public bool m_bHobbyAsked;
	public bool m_bFoodAsked;
	public DateTime m_LastPlayerDataAsked;
	public DateTime m_PAQAsked;
	
	// trophies and the counters they are given for
	public Dictionary<string, DateTime> m_achievedTrophiesBronze = new Dictionary<string, DateTime>();
	public Dictionary<string, DateTime> m_achievedTrophiesSilver = new Dictionary<string, DateTime>();
	public Dictionary<string, DateTime> m_achievedTrophiesGold = new Dictionary<string, DateTime>();
	public bool m_achievedNewTrophy;
	public int m_wonOnlineSessions;
	public int m_wonHotseatSessions;
	public int m_receivedPictureMessages;
	public int m_wonDuels;
	public int m_exercisesPlayed;
	public int m_wonSudokoGames;
	
	// statistics: per game, and per capacity (attention, memory, calculation, logic)
	public Dictionary<string, int[]> m_statGameAlltime = new Dictionary<string, int[]>();
	public Dictionary<string, int[]> m_statGameLast7Days = new Dictionary<string, int[]>();
	public Dictionary<string, int[]> m_statGameLast4Weeks = new Dictionary<string, int[]>();
	public int[] m_statCapAlltime = new int[4];
	public int[] m_statCapCurrent = new int[4];
	
	// games and daily test
	public List<GameInfo> m_GameInfo = new List<GameInfo>();
	public List<GameHighscore> m_GameHighscores = new List<GameHighscore>();
	/// <summary>
	/// Fixed length of three, and its elements stay at their default until something assigns them.
	/// </summary>
	public ScoreData[] highscore = new ScoreData[3];
	public List<ScoreData> m_DailyScoreList = new List<ScoreData>();
	/// <summary>
	/// Set to DateTime.MinValue explicitly, which is the same value default(DateTime) gives the
	/// other DateTime fields here.
	/// </summary>
	public DateTime m_lastDailyPlayed = DateTime.MinValue;
	public int m_dailyPlayedSteadily;
	public List<DateTime> m_GamePlayed = new List<DateTime>();
	public Dictionary<string, DateTime> m_sectionLastEntered = new Dictionary<string, DateTime>();
	
	// awareness questions
	public List<AwarenessQuestion> m_awarenessQuestions = new List<AwarenessQuestion>();
	public int m_lastAwarenessQuestionAskedIdx;
	public int m_awarenessQuestionsCorrectCnt;
	
	// online
	public string m_serverUsername = string.Empty;
	public string m_serverPassword = string.Empty;
	/// <summary>
	/// Unlike the other strings of this record, these two idents have no initializer and start as
	/// null, not as an empty string.
	/// </summary>
	public string m_onlineChallengeAvailableIdent;
	public string m_onlineChallengeResultIdent;
	public bool m_onlineChallengeResultAvailable;
	public int m_onlineChallengesPlayed;
	/// <summary>
	/// Maps string keys to string values, both chosen by the code that fills it.
	/// </summary>
	public Dictionary<string, string> m_onlineChallengeData = new Dictionary<string, string>();
	
	// buddies
	public bool m_bBuddyFeatureOn;
	public List<Buddy> m_buddies = new List<Buddy>();
	public List<BuddyInvitation> m_buddyInvitations = new List<BuddyInvitation>();
}
