/*
 * Loads the profile display scene additively and answers profile queries from the
 * ProfileDisplayScript found in that scene. InitScene runs once and picks the wide or normal scene
 * from the control center's landscape flag. Update keeps looking for the ScriptObject every frame
 * until the display script is found, so the getters only work after that lookup has succeeded.
 * ReleaseScene hands control back to the control center by message.
 */
using UnityEngine;


public class WS_ProfileManager : MonoBehaviour 
{
	private const string PROFILE_DISPLAY_WIDE = "profile_display_wide";
	private const string PROFILE_DISPLAY = "profile_display";
	private const string LEAVE_PROFILE_SELECTION = "LeaveProfileSelection";
	private const string START_DAILY_TEST = "EnterDailyTest";
	

	private bool m_bInitialized;
	public WS_ControlCenter m_ControlScript;
	
	public ProfileDisplayScript m_ProfileDisplayScript;
	
	
	// Use this for initialization
	void Start() 
	{
		
		

	}
	
	// Update is called once per frame
	void Update() 
	{
		// The additively loaded scene may not exist yet, so the search repeats each frame until
		// the component is present.
		if( !m_ProfileDisplayScript )
		{
			GameObject scriptObject = GameObject.Find("ScriptObject");	
			if( scriptObject )
			{
				m_ProfileDisplayScript = (ProfileDisplayScript)scriptObject.GetComponent( "ProfileDisplayScript" );
			}
		}
	}
	
	
	public void SetCurrentPlayerName( string strNewName )
	{
	}
	
	public void SetCurrentPlayerGender( string strNewGender )
	{
	}
	
	public void SetCurrentPlayerBirthday( string strNewBirthday )
	{
	}
	
	public string GetCurrentPlayerName()
	{
		return m_ProfileDisplayScript.m_strPlayerName;
	}
	
	public string GetCurrentPlayerGender()
	{
		return m_ProfileDisplayScript.m_strGender;
	}
	
	public string GetCurrentPlayerBirthday()
	{
		return m_ProfileDisplayScript.m_strBirthday;
	}
	
	public void InitScene()
	{
		if(m_bInitialized)
			return;
		// If another level is loading, nothing is loaded and the flag stays false, so a later call
		// can try again.
		if( Application.isLoadingLevel )
		{
			Debug.LogError("warning: level is allready loading");
			return;
		}
			
		m_ControlScript = (WS_ControlCenter) HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter");
		if( m_ControlScript.LandscapeMode() )
			Application.LoadLevelAdditive( PROFILE_DISPLAY_WIDE );
		else
			Application.LoadLevelAdditive( PROFILE_DISPLAY );
		m_bInitialized = true;
	}	
	
	public void SetNewProfile(bool flag)
	{
	}
	
	public void ReleaseScene(GameObject RootObj,bool bNewProfile)
	{
		
		
		GameObject CCObj = HelperFunctions.GetControlCenterObj();
		if( CCObj != null )
		{
			// SendMessage calls the named method on the control center object; false leaves
			// profile selection, true starts the daily test for the new profile.
			if(!bNewProfile) 
			{
				
				CCObj.SendMessage(LEAVE_PROFILE_SELECTION);
			}
			else 
			{
				
				CCObj.SendMessage(START_DAILY_TEST);
				Debug.Log("New Profile created, starting daily test");
			}
			
		}
		
		
	}
}
