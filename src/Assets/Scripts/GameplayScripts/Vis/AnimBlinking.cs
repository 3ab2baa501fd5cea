/*
 * Pulses the material alpha of each object in m_AnimObjectArray along a sine wave between
 * m_fMinAmplitute and m_fMaxAmplitute, one wave per m_fDuration seconds. Start derives speed and
 * range once, and Update writes the alpha each frame while m_bAnimate is set.
 */
using UnityEngine;

public class AnimBlinking : MonoBehaviour
{
	public float m_fMinAmplitute = 0; 
	public float m_fMaxAmplitute = 1.0f;
	public bool m_bLoop = true;
	public float m_fDuration = 1f; // in seconds
	public bool m_bAnimate = true;
	public Transform[] m_AnimObjectArray;
	
	// inner variables
	private float m_fDegPerSec;
	private float m_fActDuration = 0;
	private float m_fAmpRange;
	
	// Use this for initialization
	void Start ()
	{
		// One full 360-degree sine cycle per duration; for example, 2 s gives 180 degrees per
		// second.
		m_fDegPerSec = 360/m_fDuration;
		
		if(m_fMinAmplitute >= m_fMaxAmplitute)
		{
			m_fMinAmplitute = 0;
			m_fMaxAmplitute = 1;
		}
		m_fAmpRange = m_fMaxAmplitute - m_fMinAmplitute;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bAnimate == false)
			return;
			
		m_fActDuration += Time.deltaTime;
		if(m_fActDuration >= m_fDuration)
		{
			if(m_bLoop == false)
			{				
				m_bAnimate = false;
				m_fActDuration = 0;
			}
			else
			{
				m_fActDuration -= m_fDuration;
			}
		}
		
		float fActValue = Mathf.Sin(m_fActDuration*m_fDegPerSec*Mathf.Deg2Rad);
		
		// Maps sin from -1..1 to 0..1 before scaling into the range, so at a quarter period (sin
		// 1) the alpha is m_fMaxAmplitute.
		fActValue+=1;
		fActValue*=0.5f;
		
		fActValue *= m_fAmpRange;
		fActValue += m_fMinAmplitute;
		
		
		for(int i = 0; i < m_AnimObjectArray.Length; i++)
		{
			Color mColor = m_AnimObjectArray[i].renderer.material.color;
			mColor.a = fActValue;
			m_AnimObjectArray[i].renderer.material.color = mColor;
		}
		
	}
	
	#region own_methods
	public void StartAnimation()
	{
		m_bAnimate = true;
	}
	
	public void StopAnimation(bool bReset)
	{
		m_bAnimate = false;
		
		if(bReset)
		{		
			for(int i = 0; i < m_AnimObjectArray.Length; i++)
			{
				Color mColor = m_AnimObjectArray[i].renderer.material.color;
				mColor.a = 1f;
				m_AnimObjectArray[i].renderer.material.color = mColor;
			}
		}
		
	}
	#endregion
}
