using UnityEngine;

/// <summary>
/// Picture animation
///
/// This animates a series of pictures at a defined speed
/// Feature: loop
/// </summary>
public class PictureAnim : MonoBehaviour
{
	/// <summary>
	/// Time for each pictures (but see the total time).
	/// </summary>
	public float m_fTimePerPicture;
	
	/// <summary>
	/// Total time for the animation (optional!) <br/>
	/// If used, the animation will take this amount of time. Otherwise it's calculated by the m_fTimePerPicture!
	/// </summary>
	public float m_fTotalTime;
	
	/// <summary>
	/// Sequence of the animation
	/// </summary>
	public Texture[] m_TexSequence = new Texture[2];
	
	/// <summary>
	/// Picture where the animation happends
	/// </summary>
	public Transform m_Picture;

	/// <summary>
	/// Loop the animation
	/// </summary>
	public bool m_bLoop;
	
	/// <summary>
	/// Start the animation
	/// </summary>
	public bool m_bPlayAnim;
	
	// Intern used counter
	private int m_iSeqCount = 0;
	private float m_fTimeCounter = 0;
	
	private void Start()
	{
		m_Picture.renderer.material.SetTexture("_MainTex", m_TexSequence[0]);
		
		// Total animation time?
		if(m_fTotalTime > 0)
		{
			m_fTimePerPicture = m_fTotalTime / m_TexSequence.Length;
		}
	}
	
	private void Update()
	{
		// Animation running?
		if(m_bPlayAnim)
		{
			m_fTimeCounter += UnityEngine.Time.deltaTime;
			
			// Time reached an update?
			if(m_fTimeCounter >= m_fTimePerPicture )
			{
				m_fTimeCounter = 0;
				m_iSeqCount++;
				
				if(m_iSeqCount >= m_TexSequence.Length)
				{
					// Endless?
					if(m_bLoop)
					{
						m_iSeqCount = 0;
					}
					else
					{
						ResetAnim();
						return;
					}
				}
				
				m_Picture.renderer.material.SetTexture("_MainTex", m_TexSequence[m_iSeqCount]);
			}
		}
	}
	
	/// <summary>
	/// Starts the animation
	/// </summary>
	public void StartAnim()
	{
		m_bPlayAnim = true;
	}
	
	/// <summary>
	/// Stops the animation
	/// </summary>
	public void StopAnim()
	{
		m_bPlayAnim = false;
	}
	
	/// <summary>
	/// Resets the animation.
	/// </summary>
	public void ResetAnim()
	{
		m_bPlayAnim = false;
		m_iSeqCount = 0;
		m_fTimeCounter = 0;
	}
}
