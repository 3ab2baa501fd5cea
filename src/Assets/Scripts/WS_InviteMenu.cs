/*
 * Loads, shows and unloads the invite menu scene through its InviteScript, which is found by the
 * object name "InviteMenuRoot" and cached. Update finds the control center, which
 * DisplayInviteMenu needs for the window pop-in. UnloadInviteMenu destroys the root and clears the
 * cache, so a later lookup finds the newly loaded copy.
 */
using UnityEngine;

public class WS_InviteMenu : MonoBehaviour {
	private InviteScript m_InviteScript;

	private WS_ControlCenter m_ControlCenterScript;
	private Transform m_ControlCenter;
	private bool m_bInitialized;

	private Camera m_previousCamera;
	private float m_previousCamOffset;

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
	}

	/// <summary>
	/// Returns null until the invite scene has loaded its root object.
	/// </summary>
	public InviteScript GetInviteScript() {
		if (this.m_InviteScript == null) {
			GameObject go = GameObject.Find("InviteMenuRoot");
			if (go) {
				Debug.Log("InviteMenuRoot found");
				this.m_InviteScript = (InviteScript)go.GetComponent("InviteScript");
			}
		}
		return this.m_InviteScript;
	}

	public void HideScene() {
		Debug.Log("InviteMenu camera off");
		this.m_InviteScript.HideInviteMenu();
	}

	public void DisplayInviteMenu() {
		// m_bInitialized is only ever set to true, so the pop-in runs on the first display of this
		// component's lifetime.
		if (!m_bInitialized) {
			m_ControlCenterScript.GameWindowPopIn();
			m_bInitialized = true;
		}

		// m_bInitialized is always true at this point, so the lookup depends only on the missing
		// cache.
		if (this.m_InviteScript == null && m_bInitialized) {
			GameObject go = GameObject.Find("InviteMenuRoot");
			if (go) {
				this.m_InviteScript = (InviteScript)go.GetComponent("InviteScript");
			}
		}
		this.m_InviteScript.Activate(true);

		this.m_InviteScript.InitInviteMenu(); 
	}

	public void LoadInviteMenu() {
		Application.LoadLevelAdditive("InviteMenu");
	}

	public void UnloadInviteMenu() {
		GameObject go = GameObject.Find("InviteMenuRoot");
		if (go) {
			// The cache is cleared together with the destroy so that no later call uses the
			// destroyed script.
			this.m_InviteScript = null;
			Destroy (go);
		}
	}

}
