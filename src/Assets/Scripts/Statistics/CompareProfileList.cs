using UnityEngine;
using System.Collections.Generic;

// The other local profiles to compare with, a button each, and a cancel button (opened by EventCompareList from the
// compare buttons of the statistics). The chosen name goes to the screen's SetCompareProfileName, a cancel to its
// CanceledCompare.
public class CompareProfileList : LANBEVIAInterface
{
	private const string PROFILE_BUTTON = "CompareProfile";
	
	public ButtonScript m_ProfileButton;	// the template cloned for each profile
	public ButtonScript m_CancelButton;
	
	private List<ButtonScript> m_Buttons = new List<ButtonScript>();
	private LANBEVIAInterface m_Screen;
	private WS_ProfileHandler m_ProfileHandler;
	
	void Start()
	{
		m_ProfileHandler = (WS_ProfileHandler)GameObject.Find("WS_ProfileHandler").GetComponent("WS_ProfileHandler");
		m_CancelButton.gameObject.SetActive(false);
	}
	
	public void Show(LANBEVIAInterface screen)
	{
		Hide();
		m_Screen = screen;
		for(int i = 0; i < m_ProfileHandler.GetProfileQuantity(); i++)
		{
			string strName = m_ProfileHandler.GetProfileStringByIdx(i);
			if(strName != m_ProfileHandler.GetActiveProfile())
			{
				ButtonScript button = (ButtonScript)Instantiate(m_ProfileButton);
				button.transform.parent = transform;
				button.transform.Translate(0.0f, -10.0f * m_Buttons.Count, 0.0f);
				button.m_strCallbackParam = strName;
				button.SetButtonText(strName);
				m_Buttons.Add(button);
			}
		}
		m_CancelButton.gameObject.SetActive(true);
	}
	
	private void Hide()
	{
		foreach(ButtonScript button in m_Buttons)
		{
			Destroy(button.gameObject);
		}
		m_Buttons.Clear();
		m_CancelButton.gameObject.SetActive(false);
	}
	
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		Hide();
		if(strIdent == PROFILE_BUTTON)
		{
			m_Screen.SetCompareProfileName(strCallbackParam, m_ProfileHandler.GetActiveProfile());
		}
		else
		{
			m_Screen.CanceledCompare();
		}
	}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
	}
	
	public override void Exit(bool bRegular)
	{
		Hide();
	}
}
