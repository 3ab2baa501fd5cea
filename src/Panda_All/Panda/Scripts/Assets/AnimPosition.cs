using UnityEngine;

/// <summary>
/// Position animation
///
/// For the intern status variable, check IsAnimating!
/// And you can set a new duration only without stopping the
/// current animation with SetNewDuration!
///
/// </summary>
public class AnimPosition : MonoBehaviour
{
	/// <summary>
	/// Duration
	/// </summary>
	public float m_fDuration;
	
	/// <summary>
	/// Delay before the animation will be played.
	/// </summary>
	public float m_fDelay = 0;
	
	public bool m_bPlayAnim = false;
	public bool m_bLoop = false;
	public Transform m_AnimationObject;
	public Transform m_StartPos;
	public Transform m_EndPos;

	/// <summary>
	/// The curve for the animation (x: time, y: vector).
	/// </summary>
	public AnimationCurve SCurve = AnimationCurve.Linear(0, 0, 1, 1);
	
	/// <summary>
	/// Play a sound on ending the animation (can be set to multiple sounds (random)).
	/// </summary>
	public string[] m_strEndSound;
	
	/// <summary>
	/// Sound played once when the animation starts
	/// </summary>
	public string m_strStartSound;
	
	/// <summary>
	/// Start sound played?
	/// </summary>
	private bool m_bStartSoundPlayed;
	
	/// <summary>
	/// Delay the ending sound a little bit
	/// This plays a sound in relation to the percentage of the duration.
	/// </summary>
	public bool m_bSoundTimer = false;
	
	/// <summary>
	/// Sound timer played?
	/// </summary>
	private bool m_bSoundTimerSoundPlayed;
	
	/// <summary>
	/// Play end sound after XXX Percent of the duration
	/// </summary>
	public float m_fSoundTimerPercentage = 0; // In Percentage
	
	/// <summary>
	/// Intern use - for calculating the seconds
	/// </summary>
	private float m_fSoundTimer = 0;
	
	// Callback function
	public MonoBehaviour m_CallbackScript;
	public string m_strCallbackIdent;
	public string m_strCallbackParam;
	
	/// <summary>
	/// Executes the initial step inside start in update!
	/// </summary>
	public bool m_bInitialStep = false;
	
	private Vector3 m_vecStartPos;
	private Vector3 m_vecDist;
	
	private float m_fSteps;
	private float m_fDurationPassed;
	private float m_fInternDelay = 0;
	
	private void Start()
	{
		// Play animation if wished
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
			
		Step();
	}
	
	/// <summary>
	/// Do one step of the animation (this is the part of the update function).
	/// </summary>
	private void Step()
	{
		if(!m_AnimationObject)
		{
			StopAnimation();
		}
		
		if(m_bPlayAnim)
		{
			// First delay and then animation
			if(m_fInternDelay > 0)
			{
				m_fInternDelay -= UnityEngine.Time.deltaTime;
				return;
			}

			// Start sound?
			if(m_strStartSound != null && m_strStartSound != string.Empty && !m_bStartSoundPlayed)
			{
				SoundManager.Play(m_strStartSound);
				m_bStartSoundPlayed = true;
			}
			
			m_fDurationPassed += UnityEngine.Time.deltaTime;
			
			// Always play this
			if(m_fDurationPassed >= m_fSoundTimer && !m_bSoundTimerSoundPlayed)
			{
				if(m_strEndSound != null && m_strEndSound.Length > 0)
				{
					if(m_bSoundTimer)
					{
						SoundManager.Play(m_strEndSound[0]);
						m_bSoundTimerSoundPlayed = true;
					}
				}
			}
			
			// y value of the curve
			float y = this.SCurve.Evaluate(m_fSteps * m_fDurationPassed);
			
			// Move the object to the new place in relation to the curve
			this.m_AnimationObject.position = m_vecStartPos + (y * m_vecDist);
			
			if(m_fDuration <= m_fDurationPassed)
			{
				m_bPlayAnim = false;
				
				// Sound between delay? - Other check
				if(m_strEndSound != null && m_strEndSound.Length > 0 && !m_bSoundTimer)
				{
					// Random number
					int rnd = HelperFunctions.GetRandomNumber(0,m_strEndSound.Length);
					
					if(m_strEndSound[rnd] != null && m_strEndSound[rnd] != string.Empty)
					{
						SoundManager.Play(m_strEndSound[rnd]);
					}
				}
				
				// Callback
				if(m_CallbackScript)
				{
					m_CallbackScript.SendMessage(m_strCallbackIdent, m_strCallbackParam);
					m_CallbackScript = null;
				}
				
				if(m_bLoop)
				{
					m_fDurationPassed = 0.0f;
					m_bPlayAnim = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the animation object which should be animated.
	/// </summary>
	/// <param name="Obj">The Object to be animated.</param>
	public void SetAnimObject(Transform Obj)
	{
		m_AnimationObject = Obj;
	}
	
	/// <summary>
	/// Start the animation
	/// </summary>
	public void StartAnimation()
	{
		m_vecStartPos = m_StartPos.position;
		m_vecDist = m_EndPos.position - m_StartPos.position;
		
		m_bPlayAnim = true;
		
		m_bStartSoundPlayed = false;
		m_bSoundTimerSoundPlayed = false;
		
		m_fDurationPassed = 0;
		
		m_fSteps = 1.0f/m_fDuration;
		
		m_fInternDelay = m_fDelay;
		
		m_fSoundTimer = m_fDuration*(m_fSoundTimerPercentage/100);
		
		if(m_bInitialStep)
		{
			Step();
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
	
	/// <summary>
	/// Sets the duration of the animation.
	/// </summary>
	/// <param name="fNewTime">New duration.</param>
	public void SetNewDuration(float fNewTime)
	{
		m_fDuration = fNewTime;
		
		m_fSteps = 1.0f/m_fDuration;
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

	// Stop
	public void StopAnimation()
	{
		m_bPlayAnim = false;
	}
}
