using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Scaling animation.<br/>
///<br/>
/// If the scaling is done and you want to run an animation again, just restart the animation
/// (the AnimController will set the object non-active, so Start wont be called).
/// </summary>
public class AnimScaling : MonoBehaviour
{
	// The axis to be scaled
	public enum Axis { X, Y, Z, XY, XZ, YZ, XYZ };
	
	/// <summary>
	/// Duration for the scaling
	/// </summary>
	public float m_fDuration;
	
	/// <summary>
	/// Scaling factor at the end
	/// </summary>
	public float m_fScaleEnd = 5.0f;
	
	/// <summary>
	/// The curve for the animation (x: time, y: scale factor).
	/// </summary>
	public AnimationCurve SCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	/// <summary>
	/// Axis to be scaled
	/// </summary>
	public Axis m_Axis;
	
	/// <summary>
	/// Objects to be scaled.
	/// </summary>
	public Transform[] m_ScalingObjects;
	
	/// <summary>
	/// Played once on start - Animation is disabled.
	/// </summary>
	public bool m_bPlayAnim = false;
	
	/// <summary>
	/// Scaling start factor
	/// </summary>
	public float m_fScaleStart = 0;
	
	/// <summary>
	/// Delay between the objects (each following object starts this much later)
	/// </summary>
	public float m_fDelay = 0;
	
	/// <summary>
	/// The intern used delay (uses the real m_fStartDelay for the following start)
	/// </summary>
	private float m_fInternDelay;
	
	/// <summary>
	/// Starts the scaling with a delay (inside update)
	/// </summary>
	public float m_fStartDelay = 0;

	private List<Transform> m_ScalingObjectsList = new List<Transform>();

	private float m_fScaleFactor;
	
	private float m_fLocalScaleX;
	private float m_fLocalScaleY;
	private float m_fLocalScaleZ;

	private float m_fSteps;	
	private float m_fDurationPassed;
	
	private float m_fSoundTime;
	
	private bool m_bDelay;
	
	/// <summary>
	/// Sound - Starting (does work on ending)
	/// </summary>
	public string m_strStartingSound;
	
	/// <summary>
	/// Is the sound already played?
	/// </summary>
	private bool m_bSoundPlayed;
	
	// Callback function
	public MonoBehaviour m_CallbackScript;
	public string m_strCallbackIdent;
	public string m_strCallbackParam;
	
	/// <summary>
	/// Should the animation repeat itself?
	/// </summary>
	public bool m_bLoop;
	
	private void Start()
	{
		// Create a second dynamic list
		for(int i = 0; i < m_ScalingObjects.Length; i++)
		{
			m_ScalingObjectsList.Add(m_ScalingObjects[i]);
		}
		
		// Play animation if wished
		if(m_bPlayAnim)
		{
			StartAnimation();
		}
		
		// With delay
		if(m_fDelay > 0)
		{
			m_bDelay = true;
		}
		
		// Sound fix
		m_fSoundTime = 0;
	}
	
	private void Update()
	{
		// Editor
		if(Application.isLoadingLevel)
			return;
	
		if(m_bPlayAnim)
		{
			m_fSoundTime += UnityEngine.Time.deltaTime;

			// Delay for the start
			if(m_fInternDelay > 0)
			{
				m_fInternDelay -= UnityEngine.Time.deltaTime;
				return;
			}

			// Increase the counter
			m_fDurationPassed += UnityEngine.Time.deltaTime;

			// Starting sound
			if(!m_bSoundPlayed && m_strStartingSound != null && m_strStartingSound != string.Empty)
			{
				SoundManager.Play(m_strStartingSound);
				m_bSoundPlayed = true;
			}
			
			for(int i = 0; i < m_ScalingObjectsList.Count; i++)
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
				// set it back to the duration, so the scaling is really 1
				if(fTimeCalc >= m_fDuration)
				{
					fTimeCalc = m_fDuration;
					
					if(m_bDelay)
					{
						// Finished - time
						if(i == m_ScalingObjectsList.Count-1)
						{
							m_bPlayAnim = false;
							
							// Callback
							if(m_CallbackScript)
							{
								m_CallbackScript.SendMessage(m_strCallbackIdent,m_strCallbackParam);
								m_CallbackScript = null;
								m_strCallbackIdent = null;
								m_strCallbackParam = null;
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
							m_strCallbackIdent = null;
							m_strCallbackParam = null;
						}
					}
				}
				
				// y value of the curve
				float point = this.SCurve.Evaluate(m_fSteps * fTimeCalc);
				
				// Calculate the current scale factor by the given curve
				point *= m_fScaleFactor;
				
				// Make scale never 0
				if(point == 0)
					point = 1.0e-6f;
				
				// Set the scale according to the selected axis (and start value)
				if(m_ScalingObjectsList[i] != null)
				{
					switch(m_Axis)
					{
						case Axis.X:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fScaleStart + point,
																			m_fLocalScaleY,
																			m_fLocalScaleZ);
							break;
						case Axis.Y:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fLocalScaleX,
																			m_fScaleStart + point, 
																			m_fLocalScaleZ);
							break;
						case Axis.Z:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fLocalScaleX,
																			m_fLocalScaleY, 
																			m_fScaleStart + point);
							break;
						case Axis.XY:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fScaleStart + point, 
																			m_fScaleStart + point, 
																			m_fLocalScaleZ);
							break;
						case Axis.XZ:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fScaleStart + point,
																			m_fLocalScaleY, 
																			m_fScaleStart + point);
							break;
						case Axis.YZ:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fLocalScaleX,
																			m_fScaleStart + point, 
																			m_fScaleStart + point);
							break;
						case Axis.XYZ:
							m_ScalingObjectsList[i].localScale = new Vector3(m_fScaleStart + point,
																			m_fScaleStart + point, 
																			m_fScaleStart + point);
							break;
					}
				}
			}
		}
		
		// No more animation
		if(!m_bPlayAnim)
		{
			// Reset the content of the list
			m_ScalingObjectsList.Clear();
			
			for(int i = 0; i < m_ScalingObjects.Length; i++)
			{
				m_ScalingObjectsList.Add(m_ScalingObjects[i]);
			}
			
			if(m_bLoop)
			{
				StartAnimation();
			}
		}
	}
	
	/// <summary>
	/// Start the animation
	/// </summary>
	public void StartAnimation()
	{
		m_fSoundTime = 0;
		
		m_fDurationPassed = 0;
		
		// Enable animation
		m_bPlayAnim = true;
		
		if(m_ScalingObjectsList.Count > 0)
		{
			m_fLocalScaleX = m_ScalingObjectsList[0].localScale.x;
			m_fLocalScaleY = m_ScalingObjectsList[0].localScale.y;
			m_fLocalScaleZ = m_ScalingObjectsList[0].localScale.z;
		}
		else
		{
			m_fLocalScaleX = 1;
			m_fLocalScaleY = 1;
			m_fLocalScaleZ = 1;
		}
		
		// 1/X to calc the time steps per second
		m_fSteps = 1.0f/m_fDuration;
		
		// Calc the scale factor
		m_fScaleFactor = m_fScaleEnd - m_fScaleStart;
		
		// Reset the delay
		m_fInternDelay = m_fStartDelay;
		
		// Sound fix
		m_bSoundPlayed = false;
	}
	
	/// <summary>
	/// Adds an AnimObj and - if wished - memories it as default<br.>
	/// This will split the array
	/// </summary>
	/// <param name="t">The object which should be animated.</param>
	/// <param name="bTemporary">If set to <c>true</c> the object wont be added to the array, so after a reset the
	/// object won't be animated - instead it will be removed on the next animation!.</param>
	public void AddAnimObj(Transform t, bool bTemporary)
	{
		if(!bTemporary)
		{
			int iLen = m_ScalingObjects.Length;
			Transform[] tmp = new Transform[iLen];
			
			// Save the values
			for(int i = 0; i < iLen; i++)
			{
				tmp[i] = m_ScalingObjects[i];
			}
			
			// Create a new list with one element more
			m_ScalingObjects = new Transform[iLen+1];
			
			// Copy the values back
			for(int i = 0; i < iLen; i++)
			{
				m_ScalingObjects[i] = tmp[i];
			}
			
			// Add the last entry
			m_ScalingObjects[iLen] = t;
		}
		
		// Add the object
		m_ScalingObjectsList.Add(t);
	}
	
	/// <summary>
	/// Clears the AnimObj List (this is the local list connected to this script).
	/// </summary>
	public void ClearAnimObj()
	{
		m_ScalingObjectsList.Clear();		
	}
	
	/// <summary>
	/// Removes one of the objects only from the local list (this is the local list connected to this script).
	/// </summary>
	/// <param name="t">Transform should be deleted.</param>
	public void RemoveAnimObj(Transform t)
	{
		m_ScalingObjectsList.Remove(t);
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
	/// Stops the animation.
	/// </summary>
	public void StopAnimation()
	{
		m_bPlayAnim = false;
		
		// Reset the content of the list
		m_ScalingObjectsList.Clear();
		
		for(int i = 0; i < m_ScalingObjects.Length; i++)
		{
			m_ScalingObjectsList.Add(m_ScalingObjects[i]);
		}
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
	
	/// <summary>
	/// Resumes the animation.
	/// </summary>
	public void ResumeAnimation()
	{
		m_bPlayAnim = true;
	}
}
