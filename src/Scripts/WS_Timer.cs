/*
 * Counts down a challenge by running an AnimScaling bar for the set duration, and reports the
 * challenge as failed when the bar stops animating. SetTimerDuration must come first: it fixes the
 * duration and the GameLogicBase to notify, and StartTimer does nothing while the duration is zero
 * or less. A separate internal countdown in Update starts a looping tick sound once half the time
 * has passed. Fade and scale animations show and hide the timer, with m_bIsVisible keeping the
 * fade calls from repeating.
 */
using UnityEngine;

public class WS_Timer : MonoBehaviour 
{
	public AnimScaling m_AnimationBarScript;
	
	public AnimFading m_FadeInScript;
	public AnimFading m_FadeOutScript;
	
	public AnimScaling m_ScaleInScript;
	public AnimScaling m_ScaleOutScript;
	
	float		m_AnimationDuration;
	
	public Transform	m_TimerRoot;
	public Transform	m_TimerRootBG;
	public Transform	m_TimerRootBar;
	
	public	Transform	m_Anchor;
	
	bool			m_bTimerRunning = false;
	
	GameLogicBase	m_GameLogic;
	
	bool		m_bIsVisible    = false;
	
	float 		m_fInternTimer;
	float		m_fOrigTime;
	bool 		m_bTicker = false;

	// Use this for initialization
	void Start() 
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		if( m_bTimerRunning)
		{
			// The bar animation ending is what signals time up; the internal counter only drives
			// the tick sound.
			if (!m_AnimationBarScript.IsAnimating())
			{
				if (m_GameLogic != null)
				{
					m_GameLogic.ChallengeCompleted(false, true);
					SoundManager.Play("bg_sfx_20_ui_timeup");
					m_GameLogic.ShowRightWrongTimerClock(true);
				}
				m_bTimerRunning = false;
				m_bTicker = false;
			}
			else
			{
				 m_fInternTimer -= Time.deltaTime;
			}
		}
	  	// With a 10 s duration the tick starts once m_fInternTimer drops to 5 s; m_bTicker keeps
	  	// it from being started again every frame.
	  	if(m_fInternTimer <= m_fOrigTime / 2.0f && !m_bTicker && m_bTimerRunning)
		{
			SoundManager.Play("bg_sfx_19_ui_ticktack",true);
			m_bTicker = true;
		}
	}


	public void StartTimer()
	{
		if( CheckForOnlineSession() )
			return;
	
		if( m_AnimationDuration <= 0.0f )
			return;
	
		m_bIsVisible = true;
		m_bTimerRunning = true;
		m_AnimationBarScript.StartAnimation();
	}

	public void StopTimer()
	{
		m_bTimerRunning = false;
		m_AnimationBarScript.StopAnimation();
		SoundManager.StopSound("bg_sfx_19_ui_ticktack");
		
		m_bTicker = false;
	}
	
	
	public void ResetTimer()
	{
		
	}
	
	
	public void FadeTimerIn()
	{
		if( CheckForOnlineSession() )
			return;
	
		if( m_bIsVisible )
			return;
	
		m_bIsVisible = true;
		
		m_TimerRoot.position = m_Anchor.position;
		
		m_FadeOutScript.StopAnimation();
		m_ScaleOutScript.StopAnimation();
		
		m_FadeInScript.StartAnimation();
		m_ScaleInScript.StartAnimation();
	}
	
	public void FadeTimerOut()
	{
		if (!m_bIsVisible)
			return;
		
		m_bIsVisible = false;
		
		m_FadeInScript.StopAnimation();
		m_ScaleInScript.StopAnimation();
		
		m_FadeOutScript.StartAnimation();
		m_ScaleOutScript.StartAnimation();
		
		StopTimer();
	}
	
	
	public void SetTimerDuration( float duration ,  GameLogicBase gameLogic)
	{
		m_AnimationDuration = duration;
		m_fOrigTime = m_fInternTimer = duration;
		m_AnimationBarScript.m_fDuration = m_AnimationDuration;
		
		m_GameLogic = gameLogic;
	}
	
	
	public void ResumeTimer()
	{
		if( m_bIsVisible )
			return;
		
		// The tick state is rebuilt from the remaining time, so resuming past the halfway point
		// restarts the looping tick sound.
		m_bTimerRunning = true;
		if(m_fInternTimer <= m_fOrigTime / 2.0f)
		{
			SoundManager.Play("bg_sfx_19_ui_ticktack",true);
			m_bTicker = true;
		}
		else
			m_bTicker = false;
		
		FadeTimerIn();
		
		m_AnimationBarScript.ResumeAnimation();
	}
	
	public void PauseTimer()
	{
		FadeTimerOut();
		
		StopTimer();
	}


	/// <summary>
	/// Always returns false, so it never blocks StartTimer or FadeTimerIn.
	/// </summary>
	bool CheckForOnlineSession()
	{
		return false;
	}
	
	public void ShowTimer(bool bShow)
	{
		m_TimerRoot.renderer.enabled = bShow;
		m_TimerRootBG.renderer.enabled = bShow;
		m_TimerRootBar.renderer.enabled = bShow;
	}
}
