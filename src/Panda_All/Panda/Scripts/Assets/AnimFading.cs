using System.Collections.Generic;

/// <summary>
/// Fading animation
///
/// This fades the color over a curve,
/// For the text, the renderer need a parent!
/// If the fading is done and you want to run an animation again, just restart the animation
/// (the AnimController will set the object non-active, so Start wont be called).
/// </summary>
public class AnimFading : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Duration of the fading (second).
	/// </summary>
	public float m_fDuration;
	
	/// <summary>
	/// The curve for the animation (x: time, y: fading color (0-1)).
	/// </summary>
	public UnityEngine.AnimationCurve SCurve = UnityEngine.AnimationCurve.Linear(0, 0, 1, 1);
	
	/// <summary>
	/// Array of all objects affected by the animation.
	/// </summary>
	public UnityEngine.Transform[] m_FadeObjects;

	/// <summary>
	/// Played once on start - Animation is disabled.
	/// </summary>
	public bool m_bPlayAnim = false;
	
	public bool m_bUseWhiteColor = false;
	
	public float m_fStartTransp;
	public float m_fEndTransp = 1.0f;
	
	public float m_fDelay = 0;

	private float m_fSteps;
	private float m_fDurationPassed;
	private float m_fTranspFactor;
	
	private UnityEngine.Color m_FadeColor;
	public UnityEngine.Color m_TextColor = UnityEngine.Color.black;
	
	private bool m_bDelay;
	
	// Callback function
	public UnityEngine.MonoBehaviour m_CallbackScript;
	public string m_strCallbackIdent;
	public string m_strCallbackParam;
	
	// Create dynamic list from the array (in start)
	private List<UnityEngine.Transform> m_FadeObjectsList = new List<UnityEngine.Transform>();
	
	private void Start()
	{
		for(int i = 0; i < m_FadeObjects.Length; i++)
		{
			m_FadeObjectsList.Add(m_FadeObjects[i]);
		}
		
		m_FadeColor = new UnityEngine.Color(0,0,0,m_fStartTransp);
		
		if(m_bUseWhiteColor)
		{
			m_FadeColor.r = m_FadeObjects[0].renderer.material.color.r;
			m_FadeColor.g = m_FadeObjects[0].renderer.material.color.g;
			m_FadeColor.b = m_FadeObjects[0].renderer.material.color.b;
			
			m_FadeColor.a = m_FadeObjects[0].renderer.material.color.a;
		}
		
		if(m_bPlayAnim)
			StartAnimation();
		
		// With delay
		if(m_fDelay > 0)
		{
			m_bDelay = true;
		}
	}
	
	private void Update()
	{
		// Editor
		if(UnityEngine.Application.isLoadingLevel)
			return;
	
		// Increase the counter
		m_fDurationPassed += UnityEngine.Time.deltaTime;
		
		if(m_bPlayAnim)
		{
			for(int i = 0; i < m_FadeObjectsList.Count; i++)
			{
				float fTimeCalc = m_fDurationPassed;
				
				// With delay
				if(m_bDelay)
				{
					fTimeCalc -= (m_fDelay*i);
					
					if(fTimeCalc < 0)
						fTimeCalc = 0;
				}
			
				// Clamp the value to be only in the duration
				// set it back to the duration, so the fading is really 1
				if(fTimeCalc >= m_fDuration)
				{
					fTimeCalc = m_fDuration;
					
					if(m_bDelay)
					{
						// Finished - time
						if(i == m_FadeObjectsList.Count-1)
						{
							m_bPlayAnim = false;
							
							// Callback
							if(m_CallbackScript)
							{
								m_CallbackScript.SendMessage(m_strCallbackIdent,m_strCallbackParam);
								m_CallbackScript = null;
							}
						}
					}
					else
					{
						m_bPlayAnim = false;
						
						// Callback
						if(m_CallbackScript)
						{
							m_CallbackScript.SendMessage(m_strCallbackIdent,m_strCallbackParam);
							m_CallbackScript = null;
						}
					}
				}
				
				// y value of the curve
				float point = this.SCurve.Evaluate(m_fSteps * fTimeCalc);
				
				// Set the color in relation to the curve
				m_FadeColor.a = m_fStartTransp + (point*m_fTranspFactor);
	
				// Set color of the object
				if(m_FadeObjectsList[i] != null)
				{
					UnityEngine.Component[] systems;
					systems = m_FadeObjectsList[i].GetComponentsInChildren(typeof(UnityEngine.Transform));
        	        
					foreach(UnityEngine.Transform child in systems)
					{
						// Only working with text (not with gui)
						UnityEngine.TextMesh txtM = null;
						txtM = (UnityEngine.TextMesh)child.gameObject.GetComponent(typeof(UnityEngine.TextMesh));
						
						// Remember the fade color
						UnityEngine.Color tmp = m_FadeColor;
		
		                if(txtM != null)
						{
							UnityEngine.Color txt = txtM.renderer.material.color;
							txt.a = m_FadeColor.a;
							
							// Import the text color
							m_FadeColor = txt;
						}
						
						// Any rendering material?
		                if(child.renderer != null)
						{
							child.renderer.material.color = m_FadeColor;
						}
						
						// Reset the fade color
						if(txtM != null)
						{
							m_FadeColor = tmp;
						}
		            }
				}
			}
		}
		
		// No more animation
		if(!m_bPlayAnim)
		{
			// Reset the content of the list
			m_FadeObjectsList.Clear();
			
			for(int i = 0; i < m_FadeObjects.Length; i++)
			{
				m_FadeObjectsList.Add(m_FadeObjects[i]);
			}
		}
	}
	
	/// <summary>
	/// Start the animation.
	/// </summary>
	public void StartAnimation()
	{
		m_fDurationPassed = 0;
		
		m_fTranspFactor = m_fEndTransp - m_fStartTransp;
		
		// Enable animation
		m_bPlayAnim = true;
		
		// 1/X to calc the time steps per second
		m_fSteps = 1.0f/m_fDuration;
		
		UnityEngine.Color fade = new UnityEngine.Color(0,0,0,m_fStartTransp);
		
		for(int i = 0; i < m_FadeObjectsList.Count; i++)
		{
			// Reset the color
			if(m_FadeObjectsList[i] != null)
			{
				UnityEngine.Component[] systems;
				systems = m_FadeObjectsList[i].GetComponentsInChildren(typeof(UnityEngine.Transform));
        
				foreach(UnityEngine.Transform child in systems)
				{
					// Text color
					UnityEngine.TextMesh txtM = null;
					txtM = (UnityEngine.TextMesh)child.gameObject.GetComponent(typeof(UnityEngine.TextMesh));
	                
	                if(child.renderer != null)
					{
						if(txtM == null)
						{
							child.renderer.material.color = fade;
						}
						else
						{
							child.renderer.material.color = txtM.renderer.material.color;
						}
					}
	            }
			}
		}
	}
	
	/// <summary>
	/// Adds an AnimObj and - if wished - memories it as default
	/// This will split the array
	/// </summary>
	/// <param name="t">The object which should be animated.</param>
	/// <param name="bTemporary">If set to <c>true</c> the object wont be added to the array, so after a reset the
	/// object won't be animated - instead it will be removed on the next animation!.</param>
	public void AddAnimObj(UnityEngine.Transform t, bool bTemporary)
	{
		if(!bTemporary)
		{
			int iLen = m_FadeObjects.Length;
			UnityEngine.Transform[] tmp = new UnityEngine.Transform[iLen];
			
			// Save the values
			for(int i = 0; i < iLen; i++)
			{
				tmp[i] = m_FadeObjects[i];
			}
			
			// Create a new list with one element more
			m_FadeObjects = new UnityEngine.Transform[iLen+1];
			
			// Copy the values back
			for(int i = 0; i < iLen; i++)
			{
				m_FadeObjects[i] = tmp[i];
			}
			
			// Add the last entry
			m_FadeObjects[iLen] = t;
		}
		
		// Add the object
		m_FadeObjectsList.Add(t);
	}

	/// <summary>
	/// Sets the color of the fading.
	/// </summary>
	/// <param name="c">The color to be used.</param>
	public void SetFadingColor(UnityEngine.Color c)
	{
		m_FadeColor = c;		// Override the color from the renderer
	}
	
	public UnityEngine.Color GetFadingColor()
	{
		return m_FadeColor;
	}
	
	/// <summary>
	/// Sets the text color - not the fading
	/// </summary>
	/// <param name="c">Color.</param>
	public void SetTextColor(UnityEngine.Color c)
	{
		m_TextColor = c;
	}
	
	/// <summary>
	/// Clears the AnimObj List (this is the local list connected to this script).
	/// </summary>
	public void ClearAnimObj()
	{
		m_FadeObjectsList.Clear();
	}
	
	/// <summary>
	/// Removes one of the objects only from the local list (this is the local list connected to this script).
	/// </summary>
	/// <param name="t">Transform should be deleted.</param>
	public void RemoveAnimObj(UnityEngine.Transform t)
	{
		m_FadeObjectsList.Remove(t);
	}
	
	/// <summary>
	/// Is the animation currently running?
	/// </summary>
	/// <returns><c>true</c>, if animating, <c>false</c> otherwise.</returns>
	public bool IsAnimating()
	{
		return m_bPlayAnim;
	}
	
	/// <summary>
	/// Sets the duration of the animation.
	/// </summary>
	/// <param name="fDuration">New duration.</param>
	public void SetNewDuration(float fDuration)
	{
		m_fDuration = fDuration;
		m_fSteps = 1.0f/m_fDuration;
	}
	
	// Stop
	public void StopAnimation()
	{
		m_bPlayAnim = false;
	}
	
	// Resume
	public void ResumeAnimation()
	{
		m_bPlayAnim = true;
	}
}
