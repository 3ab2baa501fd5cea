/*
 * Drives a clickable textured button from mouse messages: hovering, pressing and releasing swap
 * the main texture of the renderer's material among the hover, pressed and normal textures, play
 * sounds, and pass the button's ident and callback parameter to an optional callback component.
 * Tooltips go through a WS_ControlCenter component, which is looked up by object name when first
 * needed and cached afterwards. Two flags gate the interaction: m_bActive, set by SetVisible and
 * SetBlockTex, and m_bActiveLight, set by SetBlockTexLight. Blocking swaps in the false texture,
 * and the storage fields keep the originals so they can be restored later.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {	
		
	// index of the normal, hover and pressed texture in a button's texture set
	public enum BUTTONSTATES { NONE, HOVER, PRESSED };
	
	private const float FADING_IN_OUT		=	0.1f;
	/// <summary>
	/// Seconds that Update waits after SetTrueFalseTex before showing the result texture;
	/// Time.deltaTime is subtracted each frame, so at 60 frames per second about 18 frames pass.
	/// </summary>
	private const float TRUE_FALSE_DELAY 	=	0.3f;	
	
	/***********************/
	public Texture		m_TexInactiv;
	public Texture		m_TexHover;
	public Texture		m_TexPressed;
	public Texture		m_TexCorrect;
	public Texture 		m_TexFalse;
	public Texture		m_TexIcon;
	/// <summary>
	/// Copies of the normal, hover and pressed textures, filled only while still null by Start,
	/// SetBlockTex or SetBlockTexLight. Blocking and the true/false result overwrite the public
	/// texture fields, and these copies are what unblocking and SetNormalTex put back.
	/// </summary>
	private Texture		m_TexInactivStorage;
	private Texture		m_TexHoverStorage;
	private Texture		m_TexPressedStorage;
					
	public LANBEVIAInterface	m_CallbackComponent;
	
	private WS_ControlCenter m_ControlCenter;
	
	public string	m_strButtonText;	/// normaler button text
	private string	m_strText;		/// wird nicht von aussen gesetzt
	public string	m_strLocalizationTag;
	
	public string	m_strIdent;
	public string	m_strCallbackParam;
	
	public string	m_strToolTipIdent;
	public string	m_strToolTipParam;
	public string	m_strBlockedToolTipIdent;	// wenn blockiert
	public string	m_strBlockedToolTipParam;	// slbe
	
	public string[] m_strSoundDown;
	public string	m_strSoundRelease;
	
	public Transform m_ButtonTransform;
	public Transform m_CollisionPlane;
	public Transform m_IconPlane;
	public Transform m_TextTransform;
	private TextMesh m_ButtonTextMesh;
		
	public bool		m_bOverrideBlock;
	
	/// <summary>
	/// m_bSetTrueFalse marks a request still pending from SetTrueFalseTex; m_bTrueFalseFlag picks
	/// the correct texture when true and the false texture when false.
	/// </summary>
	private bool	m_bSetTrueFalse		=	false;
	private bool	m_bTrueFalseFlag	=	false;

	public	bool	m_bLocked;
	
	// fading In Fading Out
	private	float	m_fFadingValue;
	// true false
	private	float	m_fTrueFalseTimer;
	
	/// <summary>
	/// m_bActive gates hover, leave, press, release and the random down sound, and while it is
	/// false hovering shows the blocked tooltip instead. m_bActiveLight gates only hover and leave.
	/// </summary>
	private bool	m_bActive			=	true;
	private bool	m_bActiveLight		=	true;
	
	/// <summary>
	/// Sets the text mesh text before the icon and storage steps, so the snapshot records the
	/// inspector textures unless a block call has already filled storage.
	/// </summary>
	void Start()
	{
		Material mat = renderer.material;
		if(mat)
		{
			mat.SetTexture("_MainTex", m_TexInactiv);
		}	
					
		if(m_TextTransform != null)
		{
			m_ButtonTextMesh = (TextMesh)m_TextTransform.GetComponent("TextMesh");
			
			if( m_ButtonTextMesh != null && m_strButtonText != string.Empty )
				m_ButtonTextMesh.text = m_strButtonText;
			
		}
		
		if(m_strButtonText != string.Empty)
		{
			m_ButtonTextMesh.text		=	m_strButtonText;

			// A localization tag overrides the plain button text with its localized string.
			if(m_strLocalizationTag!=string.Empty)
			{
				m_ButtonTextMesh.text		=	string.Empty;
				m_ButtonTextMesh.text		=	HelperFunctions.GetLocalization().GetLocalized(m_strLocalizationTag);
			}
		}
		
		// Without an icon texture the icon plane's renderer is hidden so an empty plane is not
		// drawn.
		if(m_TexIcon			!=	null )
		{
			m_IconPlane.renderer.material.SetTexture("_MainTex", m_TexIcon);
		}
		else
		{
			if(m_IconPlane		!=	null &&
			   m_IconPlane.renderer != null)
			{
				m_IconPlane.renderer.enabled = false;
			}
		}
		
		if(m_TexInactivStorage == null)
		{
			m_TexInactivStorage = m_TexInactiv;
		}
		
		if(m_TexHoverStorage == null)
		{
			m_TexHoverStorage = m_TexHover;
		}
		
		if(m_TexPressedStorage == null)
		{
			m_TexPressedStorage = m_TexPressed;
		}
	}
	
	/// <summary>
	/// Counts the delay down only while a request is pending. At zero, all three state textures
	/// become the correct or false texture, so later hover, press and leave keep showing the
	/// result. The request is then cleared, so this happens once for each SetTrueFalseTex call.
	/// </summary>
	void Update()
	{
		if(m_bSetTrueFalse)
		{
			m_fTrueFalseTimer -= Time.deltaTime;
			if(m_fTrueFalseTimer	<=	0.0f)
			{

				if(!m_bTrueFalseFlag)
				{
					m_TexPressed  	= m_TexFalse;
					m_TexInactiv 	= m_TexFalse;
					m_TexHover		= m_TexFalse;
					Material mat 	= renderer.material;
					if(mat)
					{
						mat.SetTexture("_MainTex", m_TexFalse);
					}
				}
				else
				{
					m_TexPressed	= m_TexCorrect;
					m_TexInactiv 	= m_TexCorrect;
					m_TexHover 		= m_TexCorrect;
					Material mat 	= renderer.material;
					if(mat)
					{
						mat.SetTexture("_MainTex", m_TexCorrect);
					}
				}


				m_bSetTrueFalse  = false;
				
				// Finds and caches the control center here too, so the release handler has it for
				// clearing hover and tooltip.
				if( !m_ControlCenter )
				{
					GameObject go = GameObject.Find("WS_ControlCenter");
					if(go)
					{
						m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
					}
				}
			}
		}
	}
	
	public void OnMouseEnter()
	{
		// The hover texture, tooltip and MouseEnter callback need a hover texture and both flags
		// set. With either flag cleared, the blocked tooltip ident and parameter are shown
		// instead. With both flags set but no hover texture, nothing happens.
		if( (m_TexHover != null) && m_bActive && m_bActiveLight ) 
		{
			Material mat 	= renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexHover);
			}
				
			if( m_ControlCenter )
				m_ControlCenter.ShowToolTip( m_strToolTipIdent , m_strToolTipParam );
			else
			{
				// Looks up the object named WS_ControlCenter and caches its component, so later
				// calls skip GameObject.Find.
				GameObject go = GameObject.Find("WS_ControlCenter");
				if(go)
				{
					m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
					m_ControlCenter.ShowToolTip( m_strToolTipIdent , m_strToolTipParam );
				}	
			}
			
			if(m_CallbackComponent)
				m_CallbackComponent.MouseEnter(m_strIdent, m_strCallbackParam);
		}
		else if ( !m_bActive || !m_bActiveLight ) 
		{
			// hier soll wieder ein tooltip erscheinen obwohl der button nicht aktiv ist
			if( m_ControlCenter )
				m_ControlCenter.ShowToolTip( m_strBlockedToolTipIdent , m_strBlockedToolTipParam );
			else
			{
				GameObject go = GameObject.Find("WS_ControlCenter");
				if(go)
				{
					m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
					m_ControlCenter.ShowToolTip( m_strBlockedToolTipIdent , m_strBlockedToolTipParam );
				}	
			}
		}
		
	}
		
	public void OnMouseLeave()
	{
		// Mirrors the enter handler: shows the normal texture, removes the tooltip using the
		// button's ident and parameter, and raises MouseLeave. When the button is blocked, it
		// removes the tooltip with empty ident and parameter.
		if( (m_TexInactiv != null) && m_bActive && m_bActiveLight)
		{
			Material mat 	= renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexInactiv);
			}	
		
			if( m_ControlCenter )
				m_ControlCenter.DestroyToolTip( m_strIdent, m_strCallbackParam );
			else
			{
				GameObject go = GameObject.Find("WS_ControlCenter");
				if(go)
				{
					m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
					m_ControlCenter.DestroyToolTip( m_strIdent, m_strCallbackParam );
				}														
			}


			if(m_CallbackComponent)
				m_CallbackComponent.MouseLeave(m_strIdent, m_strCallbackParam);
		}
		else if ( !m_bActive || !m_bActiveLight ) 
		{
			if( m_ControlCenter )
				m_ControlCenter.DestroyToolTip( string.Empty, string.Empty );
			else
			{
				GameObject go = GameObject.Find("WS_ControlCenter");
				if(go)
				{
					m_ControlCenter = (WS_ControlCenter)go.GetComponent("WS_ControlCenter");
					m_ControlCenter.DestroyToolTip( string.Empty, string.Empty );
				}	
			}
		}

		
	}
	
	/// <summary>
	/// When active with a non-empty down-sound list, plays one entry picked by
	/// HelperFunctions.GetRandomNumber, with the list length as the upper bound.
	/// </summary>
	public void OnMouseDown()
	{
		/// zufals sound
		if( m_strSoundDown != null && m_strSoundDown.Length > 0 && m_bActive)
		{
			int iRandom = HelperFunctions.GetRandomNumber(0, m_strSoundDown.Length );
			SoundManager.Play(m_strSoundDown[iRandom]);
			
		}
		
		/// normaler click
		if(m_bActive)
		{
			// The generic click is added unless the first down sound is the listed burst sound; an
			// inactive button with a non-empty list plays the deny sound instead.
			if( m_strSoundDown != null && m_strSoundDown.Length > 0 )
			{
				if( m_strSoundDown[0] != "bg_sfx_34_tg_ burst" )
					SoundManager.Play("bg_sfx_02_ui_click");
			}
			else
				SoundManager.Play("bg_sfx_02_ui_click");				
		}
		else
		{
			if( m_strSoundDown != null && m_strSoundDown.Length > 0 )
			{
				if( m_strSoundDown[0] != "bg_sfx_34_tg_ burst" )
					SoundManager.Play("bg_sfx_03_ui_deny");
				else
					SoundManager.Play("bg_sfx_03_ui_deny");
			}
		}
		
		// The pressed texture and ButtonWasDown need only m_bActive; m_bActiveLight is not
		// checked, so a light-blocked button can still be pressed.
		if( (m_TexPressed != null) && m_bActive )	
		{
			Material mat = renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexPressed);
			}		
			
			if(m_CallbackComponent)
				m_CallbackComponent.ButtonWasDown(m_strIdent, m_strCallbackParam);
		}
	}
	
	/// <summary>
	/// Plays the release sound if one is set, and when active returns to the hover texture and
	/// raises ButtonWasReleased. Clearing the mouse hover and the tooltip only happens if the
	/// control center was already cached by a hover, leave or Update.
	/// </summary>
	public void OnMouseRelease()
	{
		Debug.Log("OnMouseRelease");
		if( m_strSoundRelease != null && !m_strSoundRelease.Equals(string.Empty) && m_bActive)
		{
			SoundManager.Play(m_strSoundRelease);
		}
		
		if( (m_TexHover != null) && m_bActive )	
		{
			Material mat 	= renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexHover);
			}	
		
			if(m_CallbackComponent)
				m_CallbackComponent.ButtonWasReleased(m_strIdent, m_strCallbackParam);
		}
		
		if(m_ControlCenter != null )
		{
			if( m_ControlCenter.m_MouseScript!=null )
				m_ControlCenter.m_MouseScript.SetHoverToNull();
			m_ControlCenter.DestroyToolTip();
		}
	}
	
	public void SetButtonIconTex(Texture iconTex)
	{
		m_TexIcon			=	iconTex;
		m_IconPlane.renderer.material.SetTexture("_MainTex", m_TexIcon);
		m_IconPlane.renderer.enabled = true;
	}
	
	/// <summary>
	/// Replaces the live state textures but not the storage copies, so unblocking or SetNormalTex
	/// can bring back the earlier set. The OnMouseEnter call shows the hover texture and tooltip
	/// right away and raises MouseEnter when a hover texture is given and both flags are set.
	/// </summary>
	public void ChangeTextureSet(Texture texNormal, Texture texHover, Texture texPressed)
	{
		m_TexInactiv		=	texNormal;
		m_TexHover			=	texHover;
		m_TexPressed		=	texPressed;

		renderer.material.SetTexture("_MainTex", m_TexInactiv);
        OnMouseEnter();
	}

	/// <summary>
	/// Fetches the TextMesh on demand so this also works before Start; setting text hides the icon
	/// plane.
	/// </summary>
	public void SetButtonText(string strNewText)
	{
		if(m_ButtonTextMesh == null)
		{
			m_ButtonTextMesh = (TextMesh)m_TextTransform.GetComponent("TextMesh");
		}
		
		m_strText						=	strNewText;

		m_ButtonTextMesh.text			=	m_strText;

		if(m_IconPlane)
		{
			m_IconPlane.renderer.enabled	=	false;
		}
	}
	
	public string GetButtonText()
	{
		if(m_ButtonTextMesh == null)
		{
			m_ButtonTextMesh = (TextMesh)m_TextTransform.GetComponent("TextMesh");
		}

		return m_ButtonTextMesh.text;
	}
	
	/// <summary>
	/// bFlag toggles the renderers. bCollider true puts the collision plane back at local (0, 0,
	/// 0.002), while both false move it to (99999, 99999), out of reach of the mouse. bCollider
	/// false with bFlag true leaves the plane where it is. m_bActive always follows bCollider.
	/// </summary>
	public void SetVisible(bool bFlag, bool bCollider)
	{
		if(m_ButtonTransform)
		{
			m_ButtonTransform.renderer.enabled 	=	bFlag;
		}
		
		if(m_CollisionPlane)
		{
			if(bCollider == true )
			{
				m_CollisionPlane.localPosition = new Vector3( 0.0f, 0.0f, 0.002f );
			}
			
			// Collider wegbewegen wenn er nicht vorhanden sein soll
			// der var übergibt man bCollider = false und bFlag = false
			if ( bCollider == false && bFlag == false )
			{
				m_CollisionPlane.localPosition = new Vector3( 99999.0f, 99999.0f, 0.002f );
			}
		}
		
		if(m_IconPlane)
		{
			m_IconPlane.renderer.enabled	=	bFlag;
		}
		
		if(m_TextTransform)
		{
			m_TextTransform.renderer.enabled 	=	bFlag;
		}
		
		if(m_ButtonTextMesh)
		{
			m_ButtonTextMesh.renderer.enabled	=	bFlag;
		}
		
		m_bActive	=	bCollider;
	}
	
	public Transform GetTransform()
	{
		return m_ButtonTransform;
	}
	
	/// <summary>
	/// Storage is filled first, only where still null, so the originals are captured before being
	/// overwritten. b true clears m_bActive and puts the false texture on all three states; b false
	/// restores the copies and shows the normal texture.
	/// </summary>
	public void SetBlockTex(bool b)
	{
		m_bActive		=	!b;
		
		if(m_TexPressedStorage		==	null)
		{
			m_TexPressedStorage		=	m_TexPressed;
		}
		
		if(m_TexInactivStorage		==	null)
		{
			m_TexInactivStorage 	= 	m_TexInactiv;
		}
		
		if(m_TexHoverStorage		==	null)
		{
			m_TexHoverStorage		=	m_TexHover;
		}
		
		if(b			==	false)
		{
			m_TexPressed		=	m_TexPressedStorage;
			m_TexInactiv		=	m_TexInactivStorage;
			m_TexHover			=	m_TexHoverStorage;
			Material mat 		= 	renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexInactiv);
			}
		}
		else
		{
			m_TexPressed		=	m_TexFalse;
			m_TexInactiv		=	m_TexFalse;
			m_TexHover			=	m_TexFalse;
			Material mat 		= 	renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexFalse);
			}
		}
	}	
	
	/// <summary>
	/// Same texture swap as SetBlockTex, but it drives m_bActiveLight, which blocks hover and leave
	/// and leaves press and release working.
	/// </summary>
	public void SetBlockTexLight(bool b)
	{
		m_bActiveLight		=	!b;
		
		if(m_TexPressedStorage		==	null)
		{
			m_TexPressedStorage		=	m_TexPressed;
		}
		
		if(m_TexInactivStorage		==	null)
		{
			m_TexInactivStorage 	= 	m_TexInactiv;
		}
		
		if(m_TexHoverStorage		==	null)
		{
			m_TexHoverStorage		=	m_TexHover;
		}
		
		if(b			==	false)
		{
			m_TexPressed		=	m_TexPressedStorage;
			m_TexInactiv		=	m_TexInactivStorage;
			m_TexHover			=	m_TexHoverStorage;
			Material mat 		= 	renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexInactiv);
			}
		}
		else
		{
			m_TexPressed		=	m_TexFalse;
			m_TexInactiv		=	m_TexFalse;
			m_TexHover			=	m_TexFalse;
			Material mat 		= 	renderer.material;
			if(mat)
			{
				mat.SetTexture("_MainTex", m_TexFalse);
			}
		}
	}	
	
	/// <summary>
	/// Only schedules the change; Update applies it after TRUE_FALSE_DELAY. Calling again before
	/// then restarts the timer and replaces the pending result.
	/// </summary>
	public void SetTrueFalseTex(bool bTrueFalse)
	{
		m_bSetTrueFalse			=	true;
		m_bTrueFalseFlag		= 	bTrueFalse;
		m_fTrueFalseTimer		=	TRUE_FALSE_DELAY;
	}
	
	/// <summary>
	/// Restores each state texture only from a copy that exists, then shows the normal texture.
	/// Neither flag changes, so a blocked button looks normal but stays blocked.
	/// </summary>
	public void SetNormalTex()
	{
		if(m_TexPressedStorage != null)
		{
			m_TexPressed		=	m_TexPressedStorage;
		}
		
		if(m_TexInactivStorage != null)
		{
			m_TexInactiv		=	m_TexInactivStorage;
		}
		
		if(m_TexHoverStorage != null)
		{
			m_TexHover			=	m_TexHoverStorage;
		}
		
		Material mat 				= 	renderer.material;
		if(mat)
		{
			mat.SetTexture("_MainTex", m_TexInactiv);
		}
	}
	
	public void SetButtonTextColor(Color c)
	{
		m_TextTransform.renderer.material.SetColor("_Color", c);
	}

	
	public bool GetOverrideBlock()
	{
		return m_bOverrideBlock;
	}
	
	/// <summary>
	/// Applies fSize uniformly on all three axes, replacing any earlier text scale.
	/// </summary>
	public void SetTextScaling(float fSize)
	{
		Vector3 scale = new Vector3(fSize, fSize, fSize);
		m_TextTransform.localScale = scale;
	}
}
