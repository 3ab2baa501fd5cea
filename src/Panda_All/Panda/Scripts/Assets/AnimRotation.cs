using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Rotation animation
///
/// If the animation is done and you want to run an animation again, just restart the animation
/// (the AnimController will set the object non-active, so Start wont be called).
/// </summary>
public class AnimRotation : MonoBehaviour
{
	public enum Axis { X, Y, Z, XY };
	
	/// <summary>
	/// Duration
	/// </summary>
	public float m_fDuration;
	
	/// <summary>
	/// Object to be rotated
	/// </summary>
	public Transform[] m_RotationObject;
	
	/// <summary>
	/// Axis en which the object should be rotated
	/// </summary>
	public Axis m_Axis;
	
	/// <summary>
	/// Rotation Start
	/// </summary>
	public float m_fStartAngle = 0;
	
	/// <summary>
	/// Rotation End
	/// </summary>
	public float m_fEndAngle = 360;

	/// <summary>
	/// Played once on start - Animation is disabled.
	/// </summary>
	public bool m_bPlayAnim = false;
	
	/// <summary>
	/// Starts the rotation with a delay (inside update)
	/// </summary>
	public float m_fDelay = 0; // Delay for Start

	/// <summary>
	/// The curve for the animation (x: time, y: rotation factor).<br/>
	/// </summary>
	public AnimationCurve SCurve = AnimationCurve.Linear(0, 0, 1, 1);

	private List<Transform> m_RotationObjectsList = new List<Transform>();

	private float m_fSteps;
	private float m_fDurationPassed;
	private float m_fCurrentRotation;

	// Callback function
	public MonoBehaviour m_CallbackScript;
	public string m_strCallbackIdent;
	public string m_strCallbackParam;
	
	private void Start()
	{
		for(int i = 0; i < m_RotationObject.Length; i++)
		{
			m_RotationObjectsList.Add(m_RotationObject[i]);
		}

		if(m_bPlayAnim)
		{
			StartAnimation();
		}
	}
	
	private void Update()
	{
		// Editor
		if(Application.isLoadingLevel)
			return;
	
		// Delay for the start
		if(m_fDelay > 0)
		{
			m_fDelay -= UnityEngine.Time.deltaTime;
			return;
		}
		
		// Increase the counter
		m_fDurationPassed += UnityEngine.Time.deltaTime;
		
		if(m_bPlayAnim)
		{
			// Clamp the value to be only in the duration
			// set it back to the duration, so the rotation is really complete
			if(m_fDurationPassed >= m_fDuration)
			{
				m_fDurationPassed = m_fDuration;
				m_bPlayAnim = false;
				
				// Callback
				if(m_CallbackScript)
				{
					m_CallbackScript.SendMessage(m_strCallbackIdent,m_strCallbackParam);
					m_CallbackScript = null;
				}
			}
			
			// y value of the curve
			float point = this.SCurve.Evaluate(m_fSteps * m_fDurationPassed);
			
			// Set the angle in relation to the curve
			point = point * (m_fEndAngle - m_fStartAngle) + m_fStartAngle;
			
			for(int i = 0; i < m_RotationObjectsList.Count; i++)
			{
					switch(m_Axis)
					{
						case Axis.X:
							m_RotationObjectsList[i].Rotate(point-m_fCurrentRotation, 0, 0);
							break;
						case Axis.Y:
							m_RotationObjectsList[i].Rotate(0, point-m_fCurrentRotation, 0);
							break;
						case Axis.Z:
							m_RotationObjectsList[i].Rotate(0, 0, point-m_fCurrentRotation);
							break;
						case Axis.XY:
							m_RotationObjectsList[i].Rotate(point-m_fCurrentRotation, point-m_fCurrentRotation, 0);
							break;
					}
			}
			
			m_fCurrentRotation = point;
		}
		
		// No more animation
		if(!m_bPlayAnim)
		{
			// Reset the content of the list
			m_RotationObjectsList.Clear();
			
			for(int i = 0; i < m_RotationObject.Length; i++)
			{
				m_RotationObjectsList.Add(m_RotationObject[i]);
			}
		}
	}
	
	/// <summary>
	/// Start the animation
	/// </summary>
	public void StartAnimation()
	{
		// Reset rotation
		m_fCurrentRotation = 0;
		
		m_fDurationPassed = 0;
		
		// Enable animation
		m_bPlayAnim = true;
		
		// 1/X to calc the time steps per second
		m_fSteps = 1.0f/m_fDuration;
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
			int iLen = m_RotationObject.Length;
			Transform[] tmp = new Transform[iLen];
			
			// Save the values
			for(int i = 0; i < iLen; i++)
			{
				tmp[i] = m_RotationObject[i];
			}
			
			// Create a new list with one element more
			m_RotationObject = new Transform[iLen+1];
			
			// Copy the values back
			for(int i = 0; i < iLen; i++)
			{
				m_RotationObject[i] = tmp[i];
			}
			
			// Add the last entry
			m_RotationObject[iLen] = t;
		}
		
		// Add the object
		m_RotationObjectsList.Add(t);
	}
	
	/// <summary>
	/// Clears the list.
	/// </summary>
	public void ClearList()
	{
		m_RotationObjectsList.Clear();
		
		for(int i = 0; i < m_RotationObject.Length; i++)
		{
			m_RotationObjectsList.Add(m_RotationObject[i]);
		}
	}

	/// <summary>
	/// Is the animation currently running?
	/// </summary>
	/// <returns><c>true</c>, if animating, <c>false</c> otherwise.</returns>
	public bool IsAnimating()
	{
		return m_bPlayAnim;
	}
	
	// Stop
	public void StopAnimation()
	{
		m_bPlayAnim = false;
	}
	
	/// <summary>
	/// Set the callback function.
	/// </summary>
	/// <param name="Script">Script containing the callback function.</param>
	/// <param name="strIdent">Function ident.</param>
	/// <param name="strParam">Function parameter.</param>
	public void SetCallback(MonoBehaviour Script, string strIdent, string strParam)
	{
		m_CallbackScript = Script;
		
		m_strCallbackIdent = strIdent;
		m_strCallbackParam = strParam;
	}
}
