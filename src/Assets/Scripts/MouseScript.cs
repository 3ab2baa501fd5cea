/*
 * Turns touch and mouse input into hover, press and release calls on scene objects every frame
 * while input is enabled. PerformRaycast casts a ray through the perspective camera, falling back
 * to the orthographic GUI camera. It casts a second ray through the render-texture camera, whose
 * origin is remapped using the screen size and the offsets computed in Start. A render-texture hit
 * takes precedence. Hits go to a ButtonScript on the collider or its parent, a ToolTipScript on
 * the collider and, for perspective hits, a CharacterControl on the parent. m_Hovering and
 * m_bLastMouseDown carry the hovered collider and the previous button state between frames, and
 * portrait-mode horizontal drags become swipes on the control center.
 */
using UnityEngine;

public class MouseScript : MonoBehaviour
{	
	public Camera m_CamPerspective;
	public Camera m_CamOrthogonal;

	public Camera m_RenderTextureCam;
	public Camera m_CamOrthogonalGui;
	public Transform m_RenderTexturePlane;
	public Collider m_Hovering;
	
	/// <summary>
	/// Horizontal pivot for the render-texture ray. PerformRaycast subtracts it before scaling
	/// origin.x and adds it back after, so the scaling is centred on this x.
	/// </summary>
	public float m_fXOffset = 500f;	// <- -- default true pos!
	
	const float RAYCAST_LENGTH = 10000f;
	const string RENDERCAM_NAME = "MouseRaycastCam";
	const float RENDERTEXTURE_TO_SCENE_OFFSET = 3.5f;
	const float GAMEWINDOW_SCALE = 365f;
	/// <summary>
	/// GAMEWINDOW_RATIO_INV is the reciprocal of GAMEWINDOW_RATIO (1 / 0.9125 ≈ 1.0958904).
	/// </summary>
	const float GAMEWINDOW_RATIO = 0.9125f;
	const float GAMEWINDOW_RATIO_INV = 1.0958904f;	
	const string BUTTONSCRIPT = "ButtonScript";	
	const string CHARACTERCONTROL = "CharacterControl";		
	const string TOOLTIP = "ToolTipScript";
	
	/// <summary>
	/// Button state from the previous frame. Comparing it with Input.GetMouseButton(0) separates
	/// the press frame from the release frame.
	/// </summary>
	private bool m_bLastMouseDown = false;
	/// <summary>
	/// When false, a ButtonScript receives calls only if its GetOverrideBlock returns true. On
	/// perspective hits, enter and leave are not gated; only down and release are.
	/// </summary>
	private bool m_bAnswerButtonsActive = true;	
	private bool m_bMouseEnabled = true;	// mouse interaction enabled?
	
	private float m_DisplayWidth = 640;
	private float m_DisplayHeight = 960;
	private float m_RatioScale = 1.0f;
	
	private float m_RendertextureOffset = RENDERTEXTURE_TO_SCENE_OFFSET;
	
	public Collider m_currentCollider;
	
	private ToolTipScript m_TTScript;
	public WS_ControlCenter m_ControlCenter = null;
	
	/// <summary>
	/// Last pointer x while the button is held in portrait mode, or -1 after release, so the first
	/// held frame records a position without swiping.
	/// </summary>
	private float m_LastX = -1f;
	
	public void SetMouseEnabled(bool bEnable) {
		m_bMouseEnabled = bEnable;
	}
	
	public void Start() {
		m_hitPersp = new RaycastHit();
		WS_ControlCenter cc = (WS_ControlCenter)(HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter"));
		
		m_DisplayWidth = Screen.width;
		m_DisplayHeight = Screen.height;		
				
		// m_RatioScale is height/width divided by a fixed reference ratio, clamped to at least 1.
		// Example: a 640x1136 portrait screen gives 1.775 / 1.5 ≈ 1.18, and a 640x960 screen gives
		// exactly 1.
		if (!cc.LandscapeMode()) {							
			float RatioDisplay = (m_DisplayHeight / m_DisplayWidth);
			m_RatioScale = (RatioDisplay / 1.5f);
			
			if (m_RatioScale < 1f) {
				m_RatioScale = 1.0f;
			}			
		} else {			
			float RatioDisplay = (m_DisplayHeight / m_DisplayWidth);
			m_RatioScale = (RatioDisplay / 1.3333334f);
			
			if (m_RatioScale < 1f) {
				m_RatioScale = 1.0f;
			}	
		}
		
		// Scales the 3.5 base offset by screen height relative to 960 and divides it by the ratio
		// scale; at 640x960 portrait it stays 3.5.
		m_RendertextureOffset = (RENDERTEXTURE_TO_SCENE_OFFSET * ((float)m_DisplayHeight / 960f)) / (m_RatioScale);
	}
	
	public void SetXOffset(float xo) {
		m_fXOffset = xo;
	}
	
	public float GetXOffset() {
		return m_fXOffset;
	}
	
	private void Update() {
		if(!m_bMouseEnabled) {
			return;
		}
		
		PerformRaycast();
	}
	
	/// <summary>
	/// b marks a hit from the perspective or GUI camera, and b2 a hit from the render-texture
	/// camera. Both are recomputed each frame.
	/// </summary>
	private bool b, b2;		
	
	private RaycastHit m_hitPersp;
	
	private RaycastHit m_PrevRaycast;
	private RaycastHit m_CurrentRaycast;
	
	private void PerformRaycast() {		
		b = false;
				
		ButtonScript buttonScript;
		
		Vector3 mPos = Input.mousePosition;
		
		float xOffset = m_CamPerspective.transform.localPosition.x;
		
		// Scaled by GAMEWINDOW_RATIO here so that the later multiplication by its reciprocal
		// cancels that factor for the camera's x shift.
		xOffset *= GAMEWINDOW_RATIO;
		
		// Rays are cast only while Input.touchCount is above zero; otherwise b and b2 stay false
		// this frame.
		if(Input.touchCount > 0) {
			b = (Physics.Raycast(m_CamPerspective.ScreenPointToRay(mPos), out m_hitPersp, RAYCAST_LENGTH));
			
			if(m_CamOrthogonalGui != null) {
				if(!b) {
					b = (Physics.Raycast(m_CamOrthogonalGui.ScreenPointToRay(mPos), out m_hitPersp, RAYCAST_LENGTH));
				}
			}
		}
		
		float xAdd = 0f;
		float yAdd = 0f;
		
		m_CurrentRaycast = m_hitPersp;
		
		RaycastHit hit2 = new RaycastHit();
		
		b2 = false;
		
		if(Input.touchCount > 0) {
			if(m_RenderTextureCam!=null) {			
				Ray rr = m_RenderTextureCam.ScreenPointToRay(Input.mousePosition);
				
				Vector3 origin = rr.origin;
				
				origin.x += xOffset;
				
				// xAdd and yAdd are one tenth of the gap between 512 and half the screen size; at
				// 640x960 they are 19.2 and 3.2.
				xAdd = (51.2f*(512.0f-(m_DisplayWidth*0.5f))) / 512f;
				yAdd = (51.2f*(512.0f-(m_DisplayHeight*0.5f))) / 512f;
				
				origin.x -= m_fXOffset;
				origin.x += xAdd;
				origin.y += (yAdd-m_RendertextureOffset);
				
				// Both coordinates are scaled by 1024 / screen height, undo the window ratio and
				// apply the ratio scale. x is scaled around m_fXOffset, which is added back
				// afterwards.
				origin.x *= (1024.0f / m_DisplayHeight);
				origin.x *= GAMEWINDOW_RATIO_INV;
				origin.x *= m_RatioScale;
				
				origin.y *= (1024.0f / m_DisplayHeight);
				origin.y *= GAMEWINDOW_RATIO_INV;
				origin.y *= m_RatioScale;
				
				origin.x += m_fXOffset;			
				
				Ray rr2 = new Ray(origin, rr.direction);						
				
				b2 = (Physics.Raycast(rr2, out hit2, RAYCAST_LENGTH));
			}
		}
		
		
		// When the button is held neither now nor last frame, any hits are discarded and the
		// hovered object gets leave calls, so nothing stays hovered without a press.
		if(!Input.GetMouseButton(0) && !m_bLastMouseDown) {
			m_bLastMouseDown = false;						
			
			// doesnt hurt, disable on mouse stuck
			b = false;
			b2 = false;
																														
			if(m_Hovering!=null) {
				CharacterControl cc = null;						
				
				if (((Component)m_Hovering).collider.transform.parent != null) {
					cc = (CharacterControl)(((Component)((Component)m_Hovering).collider.transform.parent).GetComponent(CHARACTERCONTROL));
				}
				
				if(cc!=null) {
					cc.OnMouseLeave();
					cc = null;
				}
												
				buttonScript = (ButtonScript)(m_Hovering.GetComponent(BUTTONSCRIPT));
				
				if(buttonScript!=null) {
					buttonScript.OnMouseLeave();
				} else { 
					// check if parent has buttonscript!
					Transform t = m_Hovering.transform.parent;
				
					if(t!=null) {
						buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
					}
					
					if(buttonScript!=null) {
						buttonScript.OnMouseLeave();
					}
				}
																
				m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
				
				if(m_TTScript!=null) {
					m_TTScript.OnMouseLeave();
					m_TTScript = null;
				}
				
				SetHoverToNull();
			}
		}
		
		// Portrait only: a move of more than 32 pixels between two held frames triggers a swipe.
		// Leftward motion calls SwishLeft and rightward motion calls SwishRight.
		if ((m_ControlCenter != null) && (!m_ControlCenter.LandscapeMode())) {						
			if (Input.GetMouseButton(0)) {
				float thisX = ((float)Input.mousePosition.x);										
				if (m_LastX >= 0) {
					float delta = m_LastX - thisX;					
					if (delta > 32f) {
						m_ControlCenter.SwishLeft();
					} else if (delta < -32f) {
						m_ControlCenter.SwishRight();						
					}					
				}												
				m_LastX = thisX;
			} else {
				m_LastX = -1f;
			}			
		}		
		
		if(b || b2) {
			if(b2) {					
				// In these states render-texture hits are ignored, and the method returns before
				// m_bLastMouseDown is updated.
				if(m_ControlCenter.GetState() == WS_STATE.WS_TUTORIAL || m_ControlCenter.GetState() == WS_STATE.WS_SCI_BG) {
					return;
				}
				
				// When the hover changes, the old collider gets leave calls, the new one gets
				// enter calls, and it becomes m_Hovering. A blocked ButtonScript on the collider
				// falls through to checking the parent.
				if(hit2.collider != m_Hovering) {
					if(m_Hovering!=null) {						
						buttonScript = (ButtonScript)(m_Hovering.GetComponent(BUTTONSCRIPT));
																	
						if(buttonScript != null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
							buttonScript.OnMouseLeave();
						} else {
							// check if parent has buttonscript!
							Transform t = m_Hovering.transform.parent;
							
							if(t!=null) {
								buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
							}
							
							if(buttonScript!=null) {
								if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
									buttonScript.OnMouseLeave();
								}
							}					
						}					
						
						m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
						
						if(m_TTScript!=null) {
							m_TTScript.OnMouseLeave();
							m_TTScript = null;								
						}
						
						SetHoverToNull();
					}
					
					buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					
					if(buttonScript != null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
						buttonScript.OnMouseEnter();
					} else {
						// check if parent has buttonscript!
						Transform t = hit2.transform.parent;
						
						if(t!=null) {
							buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
						}
						
						if(buttonScript!=null) {
							if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
								buttonScript.OnMouseEnter();
							}
						}					
					}	
					
					m_Hovering = hit2.collider;
					
					m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
					
					if(m_TTScript!=null) {
						m_TTScript.OnMouseEnter();
					}
				}								
				
				// Press edge: the button went down this frame.
				if(!m_bLastMouseDown && Input.GetMouseButton(0)) {					
					// save!
					buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					
					if(buttonScript!=null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
						buttonScript.OnMouseDown();
					} else {
						// check if parent has buttonscript!
						Transform t = hit2.transform.parent;
						
						if(t!=null) {										
							buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
						}
						
						if(buttonScript!=null) {
							if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
								buttonScript.OnMouseDown();
							}
						}					
					}		
				}
				else if(m_bLastMouseDown && !Input.GetMouseButton(0)) {											
					// Release edge: the button was held last frame and is up now.
					buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					
					if(buttonScript!=null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
						buttonScript.OnMouseRelease();
					} else {
						// check if parent has buttonscript!
						Transform t = hit2.transform.parent;
						
						if(t!=null) {
							buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));									
						}
						
						if(buttonScript!=null) {
							if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
								buttonScript.OnMouseRelease();
							}
						}					
					}
				}
				
				// Updated only after the edge checks, so the next frame compares against this
				// frame's state.
				m_bLastMouseDown = Input.GetMouseButton(0);
			} else {
				CharacterControl cc = null;
				
				// Perspective hit on a new collider. Unlike the render-texture branch, enter and
				// leave reach ButtonScripts even while answer buttons are inactive, and a
				// CharacterControl on the parent also gets leave and enter.
				if(m_CurrentRaycast.collider!=m_Hovering) {	
					m_currentCollider = m_CurrentRaycast.collider;										
											
					if(m_Hovering!=null) {	
											
						if (((Component)m_Hovering).collider.transform.parent != null) {
							cc = (CharacterControl)(((Component)((Component)m_Hovering).collider.transform.parent).GetComponent(CHARACTERCONTROL));
						}
						
						if(cc!=null) {
							cc.OnMouseLeave();
							cc = null;
						}
																										
						buttonScript = (ButtonScript)(m_Hovering.GetComponent(BUTTONSCRIPT));
						
						if(buttonScript!=null) {							
							buttonScript.OnMouseLeave();							
						} else {
							// check if parent has buttonscript!					
							Transform t = m_Hovering.transform.parent;
							
							if(t!=null) {
								buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));							
							}

							if(buttonScript!=null) {
								buttonScript.OnMouseLeave();
							}					
						}
						
						m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
						
						if(m_TTScript!=null) {
							m_TTScript.OnMouseLeave();
							m_TTScript = null;								
						}
						
						SetHoverToNull();
					}
										
					if (m_CurrentRaycast.collider == null) {
						buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					} else {
						buttonScript = (ButtonScript)(m_CurrentRaycast.collider.GetComponent(BUTTONSCRIPT));
						
						if (m_CurrentRaycast.collider.transform.parent != null) {
							cc = (CharacterControl)(((Component)m_CurrentRaycast.collider.transform.parent).GetComponent(CHARACTERCONTROL));
						}
						
						if(cc!=null) {
							cc.OnMouseEnter();
							cc = null;
						}						
					}
					
					if(buttonScript != null) {
						buttonScript.OnMouseEnter();
					} else {
						// check if parent has buttonscript!
						Transform t = null;
						
						if(m_CurrentRaycast.collider!=null) {
							t = m_CurrentRaycast.transform.parent;
						} else {
							t = hit2.transform.parent;
						}
						
						if(t!=null) {
							buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
						}
						
						if(buttonScript!=null) {
							buttonScript.OnMouseEnter();
						}					
					}
																		
					if(m_CurrentRaycast.collider != null) {						
						m_Hovering = m_CurrentRaycast.collider;
					} else {						
						m_Hovering = hit2.collider;
					}
										
					Debug.Log(m_Hovering.name);
					m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
					
					if(m_TTScript!=null) {						
						m_TTScript.OnMouseEnter();
					}
				}							

				if(!m_bLastMouseDown && Input.GetMouseButton(0)) {
					// save!
					
					if(m_CurrentRaycast.collider != null) {
						buttonScript = (ButtonScript)(m_CurrentRaycast.collider.GetComponent(BUTTONSCRIPT));
						
						if (m_CurrentRaycast.collider.transform.parent != null) {
							cc = (CharacterControl)(((Component)m_CurrentRaycast.collider.transform.parent).GetComponent(CHARACTERCONTROL));
						}
					} else  {
						buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					}
	
					// A ButtonScript on the collider that passes the gate wins. Otherwise a
					// CharacterControl on the parent gets the press, and the parent's ButtonScript
					// is tried only when there is none.
					if(buttonScript!=null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
						buttonScript.OnMouseDown();
					} else {
						if (cc!=null) {
							cc.OnMouseDown();
						} else {
						
							// check if parent has buttonscript!
							Transform t = null;
							
							if(m_CurrentRaycast.collider!=null) {
								t = m_CurrentRaycast.transform.parent;
							} else {
								t = hit2.transform.parent;
							}
							
							if(t!=null) {
								buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
							}
							
							if(buttonScript!=null) {
								if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
									buttonScript.OnMouseDown();
								}
							}	
						}
					}		
				}
				else if(m_bLastMouseDown && !Input.GetMouseButton(0)) {

					if(m_CurrentRaycast.collider != null) {
						buttonScript = (ButtonScript)(m_CurrentRaycast.collider.GetComponent(BUTTONSCRIPT));
						
						if (m_CurrentRaycast.collider.transform.parent != null) {
							cc = (CharacterControl)(((Component)m_CurrentRaycast.collider.transform.parent).GetComponent(CHARACTERCONTROL));
						}
					} else  {					
						buttonScript = (ButtonScript)(hit2.collider.GetComponent(BUTTONSCRIPT));
					}					
					
					if(buttonScript!=null && (m_bAnswerButtonsActive || buttonScript.GetOverrideBlock())) {
						buttonScript.OnMouseRelease();
					} else {
						if (cc != null) {
							cc.OnMouseRelease();
						} else {
							// check if parent has buttonscript!
							Transform t = null;				
							
							if(m_CurrentRaycast.collider!=null) {
								t = m_CurrentRaycast.transform.parent;
							} else {
								t = hit2.transform.parent;
							}

							if(t!=null) {
								buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
							}
							
							if(buttonScript!=null) {
								if(m_bAnswerButtonsActive || buttonScript.GetOverrideBlock()) {
									buttonScript.OnMouseRelease();
								}
							}					
						}
					}
				}
				
				m_bLastMouseDown = Input.GetMouseButton(0);
			}
		}
		else if(m_Hovering != null) {
																		
			// Nothing was hit but something was hovered, so it gets leave calls and the hover is
			// cleared.
			buttonScript = (ButtonScript)(m_Hovering.GetComponent(BUTTONSCRIPT));
			
			if(buttonScript!=null) {
				buttonScript.OnMouseLeave();
			} else {
				// check if parent has buttonscript!
				Transform t = m_Hovering.transform.parent;
			
				if(t!=null) {
					buttonScript = (ButtonScript)(t.GetComponent(BUTTONSCRIPT));
				}
								
				if(buttonScript!=null) {
					buttonScript.OnMouseLeave();
				}				
			}
			
			m_TTScript = (ToolTipScript)(m_Hovering.GetComponent(TOOLTIP));
			
			if(m_TTScript!=null) {
				m_TTScript.OnMouseLeave();
				m_TTScript = null;
			}
			
			SetHoverToNull();
				
			m_bLastMouseDown = Input.GetMouseButton(0);
		}
		else {
			// Nothing was hit and nothing is hovered, so any open tooltip is removed through the
			// control center.
			if (m_ControlCenter!=null) {
				m_ControlCenter.DestroyToolTip();		
			}
			
			m_bLastMouseDown = Input.GetMouseButton(0);
		}
	}
			
	public void SetAnswerButtonsActive(bool b) {
		m_bAnswerButtonsActive = b;
	}
	
	public void SetHoverToNull() {
		m_Hovering = null;
	}
}
