/*
 * Base for timed events that wait out an optional start delay, call StartEvent, then add up frame
 * time until a duration passes. UpdateEvent is polled each frame and reports completion, and
 * ResetEvent deactivates the event. CheckForTBubble searches parallel and auto-sequence composites
 * recursively.
 */
using UnityEngine;

public abstract class EventBase : MonoBehaviour
{
	public string			m_strEventName;
	public float			m_fDelayBeforeStart;
	public float			m_fCountdown;
	public EventBase		m_FollowUpEvent;
	
	/// <summary>
	/// UpdateEvent and CheckForTBubble cast this object to the subclass matching this value, so it
	/// must agree with the real type.
	/// </summary>
	protected	BG_EVENT 	m_EventType = BG_EVENT.EVENT_NONE;
	public		float		m_fDuration;
	protected	float		m_fCurrentTime;	
	protected	bool		m_bActive;
	protected	WS_CharacterManager m_CharacterManager;
	protected	LANBEVIAInterface 	m_CallbackComp;

	public	string		m_strCallbackFunction = string.Empty;	
	public abstract void StartEvent();
	
	
	
	public	virtual void UpdateEventDirect()
	{
	}
	
	public float  GetCurrentTime()
	{
		return m_fDuration;
	}
	
	public void SetActive(bool bActive)
	{
		m_bActive = bActive;
	}
	
	public virtual BG_EVENT GetEventType()
	{
		return m_EventType;
	}
	
	public void SetCharMgr(WS_CharacterManager Mgr)
	{
		m_CharacterManager = Mgr;
	}
	
	public void SetCallbackComp(LANBEVIAInterface Comp)
	{
		m_CallbackComp = Comp;
	}
	
	public void SetCallbackFunction( string strFunc )
	{
		m_strCallbackFunction = strFunc;
	}
	
	public LANBEVIAInterface GetCallbackComp()
	{
		return m_CallbackComp;
	}
	
	public	string	GetCallbackFunction()
	{
		return m_strCallbackFunction;
	}
	
	/// <summary>
	/// Returns true once the event counts as done; auto sequences skip countdown and timing and are
	/// done when their sequence stops.
	/// </summary>
	public bool UpdateEvent(bool bFinish)
	{
		if(m_EventType == BG_EVENT.EVENT_SEQUENCE_AUTO)
		{
			if(!((EventSequenceAuto)this).IsSequenceRunning())
			{
				return true;
			}
			return false;
		}
		
		if(!m_bActive)
		{
			return true;
		}		
		
		if(m_fCountdown > 0.0f)
		{
			m_fCountdown -= Time.deltaTime;
			
			// StartEvent fires on the frame the countdown crosses zero, and that frame still
			// returns false; a 0.5 s delay at 60 fps ends about 30 frames later.
			if(m_fCountdown <= 0.0f)
			{
				StartEvent();
			}
			return false;
		}
		
		
		
		m_fCurrentTime += Time.deltaTime;
		
		// With bFinish false, time keeps growing and the event never completes here.
		if (bFinish == true && m_fCurrentTime >= m_fDuration)
		{
			ResetEvent();
			return true;
		}
		
		return false;
	}
	
	public void ResetEvent()
	{
		
		m_fCurrentTime = 0;
		m_fCountdown =0.0f;
		m_bActive = false;
	}
	
	public void StartEventDelayed()
	{		
		// Only arms the countdown; a delay of zero or less skips the countdown branch, so
		// UpdateEvent never calls StartEvent.
		m_fCountdown = m_fDelayBeforeStart;
		
	}		
	
	/// <summary>
	/// Depth-first search that stops at the first child that is, or contains, an SBUBBLE event.
	/// </summary>
	public bool CheckForTBubble()
	{
		if (this.m_EventType == BG_EVENT.EVENT_SBUBBLE)
		{
			return true;
		}
		
		bool sbubbleFound = false;
		
		if(m_EventType == BG_EVENT.EVENT_PARALLEL)
		{
			EventParallel pEvent = (EventParallel)this;
			for(int i = 0; i < pEvent.m_Events.Length; i++)
			{
				sbubbleFound = pEvent.m_Events[i].CheckForTBubble();
				if(sbubbleFound)
				{
					return true;
				}
			}
		}
		
		if(m_EventType == BG_EVENT.EVENT_SEQUENCE_AUTO)
		{
			EventSequenceAuto sEvent = (EventSequenceAuto)this;
			for(int i = 0; i < sEvent.m_Events.Length; i++)
			{
				sbubbleFound = sEvent.m_Events[i].CheckForTBubble();
				if(sbubbleFound)
				{
					return true;
				}
			}
		}
		
		return false;
	}
	
}
