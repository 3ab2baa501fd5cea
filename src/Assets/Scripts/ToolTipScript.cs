/*
 * Shows and removes a tooltip through the WS_ControlCenter object when the mouse enters and leaves
 * this object's collider, passing m_strIdent and m_strToolTipParam; SetActive(false) mutes both.
 */
using UnityEngine;

public class ToolTipScript : MonoBehaviour 
{
	bool m_bActive = true;

	public 	string 		m_strIdent;
	public 	string 		m_strToolTipParam;
	public	Collider	m_ToolTipCollider;
	
	private WS_ControlCenter m_ControlCenter;

	// Use this for initialization
	private void Start () 
	{
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// The control center is looked up by name each frame until it is found, so hover events
		// before then do nothing.
		if(!m_ControlCenter)
		{
			GameObject go = GameObject.Find("WS_ControlCenter");
			if(go)
			{
				m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
			}
		}
	}

	public void OnMouseEnter()
	{
		if(m_bActive == false) return;

		if(m_ControlCenter)
		{
			m_ControlCenter.ShowToolTip(m_strIdent, m_strToolTipParam);
		}
	}

	public void OnMouseLeave()
	{
		if(m_bActive == false) return;

		if(m_ControlCenter)
		{
			m_ControlCenter.DestroyToolTip(m_strIdent, m_strToolTipParam);
		}
	}

	public void SetActive(bool active)
	{
		m_bActive = active;
	}
}
