/*
 * Manages the trophy room scene and holds the bronze, silver and gold thresholds for each trophy
 * category. LoadTrophyRoom loads the TrophyRoom scene additively. The TrophyRoomScript on its
 * TrophyRoomRoot object is found by name and cached. UnloadTrophyRoom destroys that root and
 * clears the cache, so the next lookup searches again. Update keeps trying to find the control
 * center until it exists, because DisplayTrophyRoom needs it for its one-time window pop-in.
 */
using System;
using UnityEngine;

public class WS_TrophyRoom : MonoBehaviour 
{
	
	/// <summary>
	/// This class reads none of these constants; in each category the bronze value is lowest and
	/// the gold value is highest.
	/// </summary>
	public const int BUDDIES_BRONZE = 2;
	public const int BUDDIES_SILVER = 3;
	public const int BUDDIES_GOLD = 4;
	
	public const int ONLINE_BRONZE = 3;
	public const int ONLINE_SILVER = 10;
	public const int ONLINE_GOLD = 20;
	
	public const int HOTSEAT_BRONZE = 3;
	public const int HOTSEAT_SILVER = 10;
	public const int HOTSEAT_GOLD = 20;
	
	public const int CHALLENGES_BRONZE = 3;
	public const int CHALLENGES_SILVER = 6;
	public const int CHALLENGES_GOLD = 10;
	
	public const int MESSAGES_BRONZE = 5;
	public const int MESSAGES_SILVER = 20;
	public const int MESSAGES_GOLD = 50;
	
	public const int DUELS_BRONZE = 3;
	public const int DUELS_SILVER = 10;
	public const int DUELS_GOLD = 20;
	
	public const int AWARENESS_BRONZE = 3;
	public const int AWARENESS_SILVER = 10;
	public const int AWARENESS_GOLD = 20;
	
	/// <summary>
	/// Fitness, games and brainstorm thresholds run in the thousands, for example 6000, 7200 and
	/// 8000 for fitness, while most other categories use small counts.
	/// </summary>
	public const int FITNESS_BRONZE = 6000;
	public const int FITNESS_SILVER = 7200;
	public const int FITNESS_GOLD = 8000;
	
	public const int DAILY_TESTS_BRONZE = 3;
	public const int DAILY_TESTS_SILVER = 15;
	public const int DAILY_TESTS_GOLD = 30;
	
	public const int TROPHIES_BRONZE = 15;
	public const int TROPHIES_SILVER = 50;
	public const int TROPHIES_GOLD = 95;
	
	public const int BUDDY_EXERCISES_BRONZE = 10;
	public const int BUDDY_EXERCISES_SILVER = 50;
	public const int BUDDY_EXERCISES_GOLD = 100;
	
	public const int DAILY_BRONZE = 3;
	public const int DAILY_SILVER = 7;
	public const int DAILY_GOLD = 14;
	
	public const int GAMES_BRONZE = 1000;
	public const int GAMES_SILVER = 1500;
	public const int GAMES_GOLD = 2000;
	
	public const int SUDOKU_BRONZE = 2;
	public const int SUDOKU_SILVER = 10;
	public const int SUDOKU_GOLD = 20;
	
	public const int BRAINSTORM_BRONZE = 3000;
	public const int BRAINSTORM_SILVER = 6000;
	public const int BRAINSTORM_GOLD = 8500;
	
	private TrophyRoomScript m_TrophyRoomScript ;
	private WS_ControlCenter m_ControlCenterScript;
	private Transform m_ControlCenter;
	
	private bool m_bInitialized = false;
	private Camera m_previousCamera;
	private float m_previousCamOffset;
	
	// Use this for initialization
	void Start() 
	{
		
		

	}
	
	// Update is called once per frame
	void Update() 
	{
		if( !m_ControlCenterScript )
		{
			GameObject ControlCenter = GameObject.Find( "WS_ControlCenter" );
			if( ControlCenter )
			{
				m_ControlCenter = (Transform)ControlCenter.GetComponent( "Transform" );
				m_ControlCenterScript = (WS_ControlCenter)m_ControlCenter.GetComponent( "WS_ControlCenter" );
			}
		}

	}
	
	/// <summary>
	/// Returns the cached script or looks it up by name; it stays null while the trophy scene is
	/// not loaded.
	/// </summary>
	public TrophyRoomScript GetTrophyScript()
	{
		if( m_TrophyRoomScript == null )
		{
			GameObject TrophyRoomRoot = GameObject.Find( "TrophyRoomRoot" );
			if( TrophyRoomRoot )
			{
				Debug.Log("TrophyRoomRoot found");
				m_TrophyRoomScript = (TrophyRoomScript)TrophyRoomRoot.GetComponent( "TrophyRoomScript" );
			}
		}
		
		return m_TrophyRoomScript;
	}
	
	public void HideScene()
	{
		Debug.Log("TrophyRomm camera off");
		m_TrophyRoomScript.HideTrophyRoom();
	}
	
	public void DisplayTrophyRoom()
	{
		// The pop-in runs only once per component lifetime, since nothing in this class resets
		// m_bInitialized.
		if( !m_bInitialized )
		{	
			m_ControlCenterScript.GameWindowPopIn();
			m_bInitialized = true;
		}
	
	// Repeats the name lookup from GetTrophyScript; the room is then activated and its display
	// initialized, in that order.
	if( m_TrophyRoomScript == null && m_bInitialized)
		{
			GameObject TrophyRoomRoot = GameObject.Find( "TrophyRoomRoot" );
			if( TrophyRoomRoot )
			{
				m_TrophyRoomScript = (TrophyRoomScript)TrophyRoomRoot.GetComponent( "TrophyRoomScript" );
			}
		}
		m_TrophyRoomScript.Activate(true);
		
		
		m_TrophyRoomScript.InitTrophyRoomDisplay();
	}
	
	public void LoadTrophyRoom()
	{
		Application.LoadLevelAdditive( "TrophyRoom" );
	}
	
	/// <summary>
	/// The cached script is cleared together with the destroyed root, so GetTrophyScript searches
	/// again after a reload.
	/// </summary>
	public void UnloadTrophyRoom()
	{
		GameObject TrophyRoomRoot = GameObject.Find( "TrophyRoomRoot" );
		if( TrophyRoomRoot )
		{
			m_TrophyRoomScript = null;
			UnityEngine.Object.Destroy( TrophyRoomRoot );
		}
	}
}
