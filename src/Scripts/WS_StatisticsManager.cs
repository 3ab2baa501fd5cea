/*
 * Drives the player statistics screen, a scene that LoadStatistics loads additively. The
 * PlayerStatistics component on the PlayerStatisticsLogic object is found by name when it is
 * needed, and Update caches the control center once that object exists. DisplayStatistics shows
 * the screen and plays the control center's fade-in and scale-in window animations only on the
 * first show after a hide. HideStatistics clears that flag, so the next show animates again.
 */
using UnityEngine;

public class WS_StatisticsManager : MonoBehaviour 
{
	private const string PLAYER_STATISTICS = "PlayerStatistics";
	private const string STATISTICS_PLANE = "PlayerStatisticsLogic";
	
	private PlayerStatistics m_PlayerStatisticsScript ;
	private WS_ControlCenter m_ControlCenterScript;
	private Transform m_ControlCenter;
	private bool m_bInitialized = false;
	private Camera m_previousCamera;
	private float m_previousCamOffset;
	
	/// <summary>
	/// Returns the cached script and looks it up by object name on first use; it stays null while
	/// the statistics scene is not loaded.
	/// </summary>
	public PlayerStatistics GetStatisticsScript()
	{
		if( m_PlayerStatisticsScript == null )
		{
			GameObject StatisticsPlane = GameObject.Find( STATISTICS_PLANE );
			if( StatisticsPlane != null )
			{
				m_PlayerStatisticsScript = (PlayerStatistics)StatisticsPlane.GetComponent( PLAYER_STATISTICS );
			}
		}
		return m_PlayerStatisticsScript;
	}
	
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
	
	public void DisplayStatistics()
	{
		GameObject StatisticsPlane = GameObject.Find( STATISTICS_PLANE );
		if (StatisticsPlane != null)
		{
			m_PlayerStatisticsScript = (PlayerStatistics)StatisticsPlane.GetComponent( PLAYER_STATISTICS );

			m_PlayerStatisticsScript.ShowPlayerStatistics();
			
			// While m_bInitialized is set, repeated DisplayStatistics calls only call
			// ShowPlayerStatistics again, without replaying the window animations.
			if( !m_bInitialized )
			{
				// Relies on Update having already found the control center script.
				m_ControlCenterScript.m_FadeInWindow.StartAnimation();
				m_ControlCenterScript.m_ScaleInWindow.StartAnimation();
				m_bInitialized = true;
			}
		}
	}
	
	public void HideStatistics()
	{
		if( m_PlayerStatisticsScript == null )
		{
			GameObject StatisticsPlane = GameObject.Find( STATISTICS_PLANE );
			m_PlayerStatisticsScript = (PlayerStatistics)StatisticsPlane.GetComponent( PLAYER_STATISTICS );
		}
		m_PlayerStatisticsScript.HidePlayerStatistics();
		
		m_bInitialized = false;
	}
	
	public void LoadStatistics()
	{
		Application.LoadLevelAdditive( PLAYER_STATISTICS );
	}
		
}
