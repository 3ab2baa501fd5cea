/*
 * Wraps one game category. At construction it pulls the category's game idents from
 * GameConfigContainer, then reads each ident's list order, availability flag and localized title
 * into lists that share one index, so index i in every list, and in m_GameIcon, names the same
 * game. Lookups by ident scan the ident list to find that index. The unlocked count is recomputed
 * on each request from the profile handler reached through the control center object.
 */
using System;
using System.Collections.Generic;

public class Category
{
	private const string GAMESLIST = "/Assets/Games/GamesList.xml";
	/// <summary>
	/// Set at construction from the order list, which holds one entry per ident, so it equals the
	/// ident count.
	/// </summary>
	private int m_iGameCnt;
	/// <summary>
	/// Written only by ReadUnlockedGames, so it is current only right after GetUnlockedGameCnt.
	/// </summary>
	private int m_iUnlockedIndex;
	
	public string                   m_strCategoryName;
	public List<string>             m_strGameIdentsList;
	public List<string>             m_strGameNamesList;
	public List<int>                m_iGameOrderList;
	public List<int>                m_iAvailableList;
	public UnityEngine.Texture[]    m_GameIcon;
	public UnityEngine.Texture      m_CategoryIcon;
	
	public Category( string strCatName, UnityEngine.Texture[] IconArray, UnityEngine.Texture CategoryIcon)
	{
		m_strGameIdentsList     = new List<string>();
		m_iGameOrderList        = new List<int>();
		m_iAvailableList        = new List<int>();
        m_strGameNamesList      = new List<string>();

		m_strCategoryName       = strCatName;			
		m_GameIcon              = IconArray;
		m_CategoryIcon          = CategoryIcon;

		// ReadGameIdents must run first: it replaces the ident list, and the three reads after it
		// loop over that list, so in another order they would add nothing.
		ReadGameIdents();		
		ReadGameOrder();
		ReadGameAvailable();
		ReadRealNames();
        m_iGameCnt              = m_iGameOrderList.Count;
	}

    private void ReadRealNames()
    {
        for (int i = 0; i < m_strGameIdentsList.Count; i++)
        {
            m_strGameNamesList.Add(HelperFunctions.GetLocalization().GetLocalized("title", m_strGameIdentsList[i]));
        }
    }

	private void ReadGameIdents()
	{
		m_strGameIdentsList = GameConfigContainer.ReadGameIdents(m_strCategoryName);
	}
	
	private void ReadGameOrder()
	{
		for (int i = 0; i < m_strGameIdentsList.Count; i++)
		{
			// Idents come from the same container and category, so each lookup matches; an
			// unmatched one would give an empty string, on which Convert.ToInt32 throws
			// FormatException.
			m_iGameOrderList.Add(Convert.ToInt32(GameConfigContainer.GetAttibute(m_strCategoryName, GetGameIdent(i), "listnumber")));
		}
	}
	
	private void ReadGameAvailable()
	{
		for (int i = 0; i < m_strGameIdentsList.Count; i++)
		{
			m_iAvailableList.Add(Convert.ToInt32(GameConfigContainer.GetAttibute(m_strCategoryName, GetGameIdent(i), "available")));
		}
	}
	
	private void ReadUnlockedGames()
	{
		m_iUnlockedIndex = 0;
		UnityEngine.GameObject csObj = HelperFunctions.GetControlCenterObj();
		WS_ControlCenter cc = null;
		if (csObj != null)
		{
			cc = (WS_ControlCenter) csObj.GetComponent("WS_ControlCenter");
		}

		WS_ProfileHandler handler = null;
		if (cc != null)
		{
			handler = cc.m_ProfileHandler;
		}
			
		if(handler == null)
		{
			UnityEngine.Debug.LogError("readunlockedgames error");
			return;
		}

		// Counts games whose "locked" profile value converts to 1; when the handler is missing,
		// the count stays 0 after the error log.
		for (int i=0; i < m_strGameIdentsList.Count; i++)
		{
			int unlocked = Convert.ToInt32(handler.GetGameData(GetGameIdent(i), "locked"));
			if (unlocked == 1)
			{
				m_iUnlockedIndex++;
			}
		}
	}
	
	public string GetGameIdent(int iGameNumber)
	{
		return m_strGameIdentsList[iGameNumber];
	}
	
	public int GetGameOrder(int iGameNumber)
	{
		return m_iGameOrderList[iGameNumber];
	}

	public string GetGameRealName(int iGameNumber)
	{
		return m_strGameNamesList[iGameNumber];
	}

	public string GetGameRealName(string strGameIdent)
	{
		// Linear scan returning the title of the first matching ident, or null when none matches.
		for (int i=0; i< m_strGameIdentsList.Count; i++)
		{
			if (m_strGameIdentsList[i].Equals(strGameIdent))
			{
                return GetGameRealName(i);
			}
		}
	
		return null;
	}

	public string GetCategoryRealName()
	{
		// Each known category name is also its localization key; any other name logs and yields an
		// empty string.
		switch (m_strCategoryName)
		{
		case "cat_logic":
            return HelperFunctions.GetLocalization().GetLocalized("cat_logic", string.Empty);
		case "cat_calculations":
            return HelperFunctions.GetLocalization().GetLocalized("cat_calculations", string.Empty);
		case "cat_vision":
            return HelperFunctions.GetLocalization().GetLocalized("cat_vision", string.Empty);
		case "cat_memory":
            return HelperFunctions.GetLocalization().GetLocalized("cat_memory", string.Empty);        
		case "cat_daily":
            return HelperFunctions.GetLocalization().GetLocalized("cat_daily", string.Empty);		
		case "cat_casual":
            return HelperFunctions.GetLocalization().GetLocalized("cat_casual", string.Empty);
		default:
			UnityEngine.Debug.Log("category not recognized");
			return "";
		}
	}
	
	public int GetGameDifficulty(string strGameIdent)
	{
        return 0;
	}
	
	public int GetGameQuantity(string strGameIdent)
	{
		String difficultyValue = GameConfigContainer.GetAttibute(m_strCategoryName, strGameIdent, "quant");
		
		return Convert.ToInt32(difficultyValue);
	}

	public int GetGameCnt()
	{
		return m_iGameCnt;
	}

	public int GetUnlockedGameCnt()
	{
		// Read afresh on every call, since the count comes from profile data rather than from the
		// construction-time lists.
		ReadUnlockedGames();

		return m_iUnlockedIndex;
	}
	
	public UnityEngine.Texture GetGameIcon(int iGameNumber)
	{
		// Negative, out-of-range or unassigned entries all log and give null instead of throwing.
		if (m_GameIcon != null && iGameNumber >= 0 && iGameNumber < m_GameIcon.Length && m_GameIcon[iGameNumber] != null)
		{
			return m_GameIcon[iGameNumber];
		}
		else
		{
			UnityEngine.Debug.Log("GetGameIcon error: game icons null!");
			return null;
		}
	}
	
	public UnityEngine.Texture GetGameIcon(string strGameIdent)
	{
		int j = -1;
		// Keeps the last matching index; with no match j stays -1, which the bounds check in
		// GetGameIcon(int) turns into null.
		for (int i = 0; i < m_strGameIdentsList.Count; i++)
		{
			if (strGameIdent.Equals(m_strGameIdentsList[i]))
				j = i;
		}

		return GetGameIcon(j);
	}

	public UnityEngine.Texture GetCategoryIcon()
	{
		if (m_CategoryIcon != null)
		{
			return m_CategoryIcon;
		}
		else
		{
			UnityEngine.Debug.Log("no category icon");
			return null;
		}
	}
}
