using UnityEngine;

// Start of the app: loads the games list and statistics scenes, then starts the WhiteSpace
public class WS_AppStart : MonoBehaviour {
	public WS_ControlCenter m_ControlCenter;

	void Start() {
		m_ControlCenter.LoadSceneOrData("GameSetup");
		m_ControlCenter.LoadSceneOrData("Statistics");
	}

	void Update() {
		if (Application.isLoadingLevel)
			return;

		m_ControlCenter.m_bLoadingApp = false;
		m_ControlCenter.InitWS();
		enabled = false;
	}
}
