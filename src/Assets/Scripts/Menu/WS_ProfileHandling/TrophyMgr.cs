// Turns the counters of a profile into bronze (1), silver (2) or gold (3) trophies by the WS_TrophyRoom thresholds.
public class TrophyMgr
{
	/// <summary>
	/// Receives every level computed by SetTrophyValue; set once in the constructor and never
	/// replaced.
	/// </summary>
	private WS_ProfileHandler m_ProfileHandler;
	
	public TrophyMgr(WS_ProfileHandler profileHandler)
	{
		m_ProfileHandler = profileHandler;
	}
	
	/// <summary>
	/// Picks the bronze, silver and gold thresholds that belong to strIdent, turns iValue into a
	/// level from 0 to 3 and hands it to WS_ProfileHandler.SetAchievedTrophy with bSave passed
	/// through. An ident not listed in the switch keeps level 0, and that 0 is still passed on.
	/// </summary>
	public void SetTrophyValue(string strIdent, int iValue, bool bSave)
	{
		int iTrophy = 0;
		switch(strIdent)
		{
		case TrophyRoomScript.ACHIEVEMENT_DAILY_TESTS_STEADILY: iTrophy = GetTrophy(iValue, WS_TrophyRoom.DAILY_BRONZE, WS_TrophyRoom.DAILY_SILVER, WS_TrophyRoom.DAILY_GOLD); break;
		case TrophyRoomScript.ACHIEVEMENT_DAILY_TESTS: iTrophy = GetTrophy(iValue, WS_TrophyRoom.DAILY_TESTS_BRONZE, WS_TrophyRoom.DAILY_TESTS_SILVER, WS_TrophyRoom.DAILY_TESTS_GOLD); break;
		case TrophyRoomScript.ACHIEVEMENT_FITNESS_RANK: iTrophy = GetTrophy(iValue, WS_TrophyRoom.FITNESS_BRONZE, WS_TrophyRoom.FITNESS_SILVER, WS_TrophyRoom.FITNESS_GOLD); break;
		case TrophyRoomScript.ACHIEVEMENT_AWARENESS_QUESTIONS: iTrophy = GetTrophy(iValue, WS_TrophyRoom.AWARENESS_BRONZE, WS_TrophyRoom.AWARENESS_SILVER, WS_TrophyRoom.AWARENESS_GOLD); break;
		case TrophyRoomScript.ACHIEVEMENT_EXERCISES: iTrophy = GetTrophy(iValue, WS_TrophyRoom.BUDDY_EXERCISES_BRONZE, WS_TrophyRoom.BUDDY_EXERCISES_SILVER, WS_TrophyRoom.BUDDY_EXERCISES_GOLD); break;
		case TrophyRoomScript.SOCIAL_WON_HOTSEAT_GAMES: iTrophy = GetTrophy(iValue, WS_TrophyRoom.HOTSEAT_BRONZE, WS_TrophyRoom.HOTSEAT_SILVER, WS_TrophyRoom.HOTSEAT_GOLD); break;
		case TrophyRoomScript.SOCIAL_WON_ONLINE_SESSIONS: iTrophy = GetTrophy(iValue, WS_TrophyRoom.ONLINE_BRONZE, WS_TrophyRoom.ONLINE_SILVER, WS_TrophyRoom.ONLINE_GOLD); break;
		case TrophyRoomScript.SOCIAL_RECEIVED_PIC_MSG: iTrophy = GetTrophy(iValue, WS_TrophyRoom.MESSAGES_BRONZE, WS_TrophyRoom.MESSAGES_SILVER, WS_TrophyRoom.MESSAGES_GOLD); break;
		case TrophyRoomScript.SOCIAL_WON_DUELS: iTrophy = GetTrophy(iValue, WS_TrophyRoom.DUELS_BRONZE, WS_TrophyRoom.DUELS_SILVER, WS_TrophyRoom.DUELS_GOLD); break;
		case TrophyRoomScript.SOCIAL_PARTICIPATED_ONLINE_CHALLENGES: iTrophy = GetTrophy(iValue, WS_TrophyRoom.CHALLENGES_BRONZE, WS_TrophyRoom.CHALLENGES_SILVER, WS_TrophyRoom.CHALLENGES_GOLD); break;
		}
		m_ProfileHandler.SetAchievedTrophy(strIdent, iTrophy, bSave);
	}
	
	/// <summary>
	/// Static, so it works without a profile handler: the count of unlocked trophies is rated
	/// against the TROPHIES thresholds, and the level is returned, not stored.
	/// </summary>
	public static int GetTrophyForUnlockedTrophies(int iTrophyCnt)
	{
		return GetTrophy(iTrophyCnt, WS_TrophyRoom.TROPHIES_BRONZE, WS_TrophyRoom.TROPHIES_SILVER, WS_TrophyRoom.TROPHIES_GOLD);
	}
	
	/// <summary>
	/// A value equal to a threshold reaches it, and gold is tested first. With thresholds 5, 10 and
	/// 20, a value of 4 gives 0, 10 gives 2 and 25 gives 3. If the thresholds do not ascend, the
	/// highest level whose threshold is met wins.
	/// </summary>
	private static int GetTrophy(int iValue, int iBronze, int iSilver, int iGold)
	{
		return iValue >= iGold ? 3 : (iValue >= iSilver ? 2 : (iValue >= iBronze ? 1 : 0));
	}
}
