/*
 * Base for Unity screens whose buttons report presses and releases by identifier and parameter.
 * ButtonWasDown records the pressed pair, and ButtonWasReleased forwards to the subclass only a
 * release matching it. A BG_Quit press calls Exit(false) instead of ButtonDown, and Activate
 * switches the whole scene root on or off.
 */
using UnityEngine;

public abstract class LANBEVIAInterface : MonoBehaviour {
	private string	m_strDownIdent;
	private string	m_strDownParam;
	private bool	m_bMouseDown;
	public	GameObject			m_SceneRoot;
	
    /// <summary>
    /// When false, presses and releases are still recorded but not forwarded to subclasses; a
    /// BG_Quit press still exits.
    /// </summary>
    private bool m_bInputPossible   = true;
	
    public abstract void ButtonRelease(string strIdent, string strCallbackParam);
    public abstract void ButtonDown(string strIdent, string strCallbackParam);
		
	public abstract void Exit( bool bRegular );
		
	public void Activate(bool bActive)
	{
		HelperFunctions.ActivateRecursively(m_SceneRoot,bActive);
	}
	
	public void ButtonWasReleased(string strIdent, string strCallbackParam)
	{
		/// nur releasen wenn auch gleich gedrückt wurde
		if(!m_bMouseDown)
		{
			return;
		}
		
		// Cleared before the match check, so a mismatched release still ends the press and a
		// second release is ignored.
		m_bMouseDown = false;
		
		if(!(strIdent == m_strDownIdent && strCallbackParam == m_strDownParam))
		{
			return;	
		}

		// Quit was already handled on press by Exit, so its release does nothing.
		if(strIdent == "BG_Quit")
		{
			return;
		}

		if(m_bInputPossible)
		{
			ButtonRelease(strIdent, strCallbackParam);
		}
	}
	
	public void ButtonWasDown(string strIdent, string strCallbackParam)
	{
		// übergeben für sicheres up
		m_strDownIdent	=	strIdent;
		m_strDownParam 	=	strCallbackParam;
		
		m_bMouseDown	=	true;
		
		if(strIdent == "BG_Quit")
		{
			Exit(false);
		}
		else if(m_bInputPossible)
		{
			ButtonDown(strIdent, strCallbackParam);
		}		
	}
	
	public virtual void MouseEnter(string strIdent, string strParam)
	{
	}
	
	public virtual void MouseLeave(string strIdent, string strParam)
	{
	}	
	
	public void SetInput(bool b)
	{
		m_bInputPossible = b;
	}
	
	public bool GetInput()
	{
		return m_bInputPossible;
	}
	
	public virtual void SetCompareProfileName(string strProfile, string strOriginalProfile)
	{
	}
	
	public virtual void CanceledCompare()
	{
	}
	
	public virtual void EventFinished(string strIdent)
	{
	}
	
	public virtual void DeactivateAllDropDowns()
	{
	}
	
	public virtual void CheckForCorrectDate()
	{
	}
	
	public virtual void GetCompareGameIdent(ref string strIdent)
	{
	}

	public virtual bool IsGameInterface()
	{
	    return false;
	}
		
}
