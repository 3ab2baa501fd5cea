/*
 * Loads the hotseat scene additively and then works through its HotseatScript. That script is
 * found by object name in Update only after LoadScene, and the session starts on the first frame
 * it is found. The remaining public methods mostly forward to that script and need it to be found
 * first.
 */
using UnityEngine;

public class WS_HotSeat : MonoBehaviour {
	private const string LEAVE_HOTSEAT_MSG = "LeaveHotseat";
	private const string HOTSEAT = "hotseat";
	private bool m_bSceneLoaded;

	private HotseatScript m_HotseatScript;
	private bool m_bStartSession;

	private WS_ControlCenter m_ControlCenterScript;
	private Transform m_ControlCenter;

	private Camera m_previousCamera;
	private float m_previousCamOffset;

	public HotseatScript GetHSScript() {
		return m_HotseatScript;
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		if (!m_ControlCenterScript) {
			GameObject root = GameObject.Find("WS_ControlCenter");
			if (root) {
				this.m_ControlCenter = (Transform)root.GetComponent("Transform");
				this.m_ControlCenterScript = (WS_ControlCenter)this.m_ControlCenter.GetComponent("WS_ControlCenter");
			}
		}
		// The root object may appear only on a later frame after the additive load, so the lookup
		// repeats each frame until it succeeds.
		if (this.m_HotseatScript == null)
		{
			if (m_bSceneLoaded) 
			{
				GameObject go = GameObject.Find("HotseatRoot");
				if (go != null) 
				{
					this.m_HotseatScript = (HotseatScript)go.GetComponent("HotseatScript");
				}
			}
		}
		if (this.m_HotseatScript != null)
		{
			// m_bStartSession is set only by LoadScene and cleared here, so each load starts one
			// session.
			if (m_bStartSession) 
			{
				StartSession ();
				m_bStartSession = false;
			}
		}
	}

	/// <summary>
	/// LeaveHotseat is sent to the control center object only if HelperFunctions returns one.
	/// </summary>
	public void Quit() {
		GameObject go = HelperFunctions.GetControlCenterObj();
		if (go) {
			go.SendMessage(LEAVE_HOTSEAT_MSG);
		}
	}

	public void EndScene() {
		this.m_HotseatScript.EndSession();

		this.m_HotseatScript.Activate(false);
	}

	/// <summary>
	/// Only marks the scene as requested; Update finds the script and starts the session.
	/// </summary>
	public void LoadScene() {
		Application.LoadLevelAdditive(HOTSEAT);
		this.m_bSceneLoaded = true;
		this.m_bStartSession = true;
	}

	public void ResumeSession() {
	}

	public void StartSession()
	{
		this.m_HotseatScript.Activate(true);

		if (this.m_HotseatScript != null)
		{
			this.m_HotseatScript.StartSession();
		}
		
	}

	public void EnableHotSeatCam() {
		if (this.m_HotseatScript.m_RenderCam.enabled) {
			return;
		}
	}

	public void DisableHotSeatCam() {
		if (!this.m_HotseatScript.m_RenderCam.enabled) {
			return;
		}
	}

	public bool IsNextGame() {
		return this.m_HotseatScript.IsNextGame();
	}

	public void NextGame() {
		this.m_HotseatScript.NextGame();	
	}

	public void SetScore(int iScore) {
		this.m_HotseatScript.SetScore(iScore);
	}
}
