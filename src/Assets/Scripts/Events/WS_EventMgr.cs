/*
 * Runs scripted events: events are looked up by name (ignoring case) in the configured list, wired
 * to this manager and the character manager, started, and kept in an active list that Update polls
 * each frame. When an active event finishes, its follow-up event is started or its callback is
 * notified. Input-driven sequences are stepped by hand, and their step index and count label
 * tutorial speech bubbles. A callback component or function name is held as a pending value that
 * only the next started event receives.
 */
using UnityEngine;

public class WS_EventMgr : MonoBehaviour
{
	// private members
	private bool	m_bSequenceRunning = false;
	/// <summary>
	/// Index of the current sub-event of the running input sequence, kept between 0 and m_iMaxSteps
	/// - 1 by SequenceStep.
	/// </summary>
	private int		m_iSequenceStep = 0;
	/// <summary>
	/// Number of sub-events in the current input sequence, taken from its m_Events array in
	/// StartSequence.
	/// </summary>
	private int		m_iMaxSteps = 0;
	
	// public members
	public WS_CharacterManager m_CharacterManager;
	public EventBase[] m_EventList;
	EventBase		m_CurrentSequence;
	
	
	// private members
	private System.Collections.Generic.List<EventBase> m_ActiveEvents = new System.Collections.Generic.List<EventBase>();
	/// <summary>
	/// Pending callback component; TriggerEvent(EventBase, bool) hands it to the event it starts
	/// and then clears it.
	/// </summary>
	private	LANBEVIAInterface 	m_CallbackComp;
	private string 			m_strCallbackFunction = string.Empty;
	/// <summary>
	/// Latest talk sequence started, so that a new talk sequence can reset it if it is still
	/// running.
	/// </summary>
	private EventSequenceAuto	m_LastTalkSequence;
	
	
	public int	GetTotalSteps()
	{
		return m_iMaxSteps;
	}
	
	public int GetCurrentStep()
	{
		// -1 means no input sequence is running; TriggerEvent uses this to skip tutorial step
		// labels.
		if (!m_bSequenceRunning)
			return -1;
		else
			return m_iSequenceStep;
	}
	
	void Update () {		
		
		bool bFinish = true;
		// Only one finished event is removed per frame: the last one in the list whose UpdateEvent
		// returned true.
		int iRemoveEvt=-1;
		
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].UpdateEvent(bFinish))
			{
				// Events after the first finished one get false for bFinish.
				bFinish = false;
				iRemoveEvt = i;
			}
		}
		
		if(iRemoveEvt >= 0)
		{			
			EventBase Evt = m_ActiveEvents[iRemoveEvt];
			m_ActiveEvents.RemoveAt(iRemoveEvt);
			if(Evt.m_FollowUpEvent)
			{
				TriggerEvent(Evt.m_FollowUpEvent,false);
				// This is set after TriggerEvent has cleared the pending callback, so the finished
				// event's callback stays pending for the next event that is triggered.
				m_CallbackComp = Evt.GetCallbackComp();
			}
			else if (Evt.GetCallbackComp() != null && Evt.GetEventType() != BG_EVENT.EVENT_SEQUENCE_AUTO)
			{
				// Auto sequences are left out here.
				Evt.GetCallbackComp().EventFinished(Evt.m_strEventName);
			}
			else if(Evt.GetCallbackFunction()!=string.Empty && Evt.GetCallbackFunction()!= null)
			{
				Debug.Log("Calling Function: " + Evt.GetCallbackFunction());				
				// Without a component callback, the stored function name is sent as a message to
				// the control-center object.
				HelperFunctions.GetControlCenterObj().SendMessage(Evt.GetCallbackFunction());
			}
		}		
	}
	
	
	// TRIGGER EVENT for inheriting class instances ---------------------
	public bool TriggerEvent(string strEvent, float fDelay)
	{
		// The delay value is not passed on; whether a delay applies depends on the event's own
		// m_fDelayBeforeStart.
		return TriggerEvent(strEvent);
	}
	
	public int	SkipEventStep(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{				
				// The matching active event is cast to EventSequenceAuto. -1 means no active event
				// has this name.
				return ((EventSequenceAuto)m_ActiveEvents[i]).SkipStep();
			}
		}		
		return -1;
	}
	
	public int	PrevEventStep(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{				
				return ((EventSequenceAuto)m_ActiveEvents[i]).PrevStep(false);
			}
		}		
		return -1;
	}
	public bool	FinalEventStep(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{
				return ((EventSequenceAuto)m_ActiveEvents[i]).FinalStep();
			}
		}		
		return false;
	}
	
	
	public int	CurrentEventStep(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{
				return ((EventSequenceAuto)m_ActiveEvents[i]).CurrentStep();
			}
		}
		return -1;
	}
	
	public bool	IsFinalEventStep(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{
				return ((EventSequenceAuto)m_ActiveEvents[i]).IsFinalStep();
			}
		}
	return false;
	}
	
	public bool TriggerEvent(string strEvent)
	{
		for(int i = 0; i < m_ActiveEvents.Count;i++)
		{
			if(m_ActiveEvents[i].m_strEventName.ToLower()==strEvent.ToLower())
			{
				// An event with this name is already active, so it is not started a second time.
				return false;
			}
		}
		
		return TriggerEvent(strEvent,(LANBEVIAInterface)null);
	}
	
	// TRIGGER EVENT for inheriting class instances ---------------------
	public bool TriggerEvent(string strEvent, LANBEVIAInterface callbackComp)
	{
		// This is stored before the lookup, so it stays pending even when the name is not found.
		m_CallbackComp = callbackComp;
		EventBase CurrentEvent = null;
		bool found = false;
		for(int i =0; i < m_EventList.Length;i++)
		{
			if(m_EventList[i] != null)
			{
				if( m_EventList[i].m_strEventName.ToLower()==strEvent.ToLower())
				{
					CurrentEvent = m_EventList[i];
					found=true;
					break;
				}
			}
		}
		if(found)
		{
			
			// The first match in m_EventList is used, and its configured start delay is allowed.
			return TriggerEvent(CurrentEvent,true);
		}
		else
		{
			Debug.Log("Event not found in Event List:" + strEvent);	
		}
		
		return false;
	}
	
	public bool TriggerEvent(EventBase CurrentEvt,bool bDelayPossible)
	{
		if(CurrentEvt.GetEventType()==BG_EVENT.EVENT_PARALLEL)
		{
			((EventParallel)CurrentEvt).SetEvtMgr(this);
		}
		else if(CurrentEvt.GetEventType()==BG_EVENT.EVENT_SEQUENCE_AUTO)
		{
			((EventSequenceAuto)CurrentEvt).SetEvtMgr(this);
			if(((EventSequenceAuto)CurrentEvt).IsTalkSequence())
			{
				// At most one talk sequence runs: an earlier one that is still running is reset
				// first.
				if(m_LastTalkSequence != null && m_LastTalkSequence.IsSequenceRunning())
				{
					m_LastTalkSequence.ResetSequence();
				}
				m_LastTalkSequence = (EventSequenceAuto)CurrentEvt;
				
			}
		}
		else if(CurrentEvt.GetEventType() == BG_EVENT.EVENT_RANDOM_SELECT)
		{
			((EventRandomSelect)CurrentEvt).SetEvtMgr(this);
		}
		CurrentEvt.SetCharMgr(m_CharacterManager);
		CurrentEvt.SetCallbackComp(m_CallbackComp);
		
		if(m_strCallbackFunction != string.Empty)
		{
			CurrentEvt.SetCallbackFunction(m_strCallbackFunction); 
		}
		
		// The pending values are cleared so that each is used by only one event.
		m_CallbackComp = null;
		m_strCallbackFunction = string.Empty;
		
		if (CurrentEvt.GetEventType() == BG_EVENT.EVENT_SBUBBLE && GetCurrentStep() >= 0)
		{
			EventSpeechBubble m_Event = (EventSpeechBubble)CurrentEvt.GetComponent("EventSpeechBubble");
			if (m_Event.m_bTutorialBubble)
			{
				// A bubble shown during step 0 of a 5-step sequence gets "1" and "5".
				m_Event.m_strTutorialStepX = (GetCurrentStep()+1).ToString();
				m_Event.m_strTutorialStepY = GetTotalSteps().ToString();
			}
		}
		
		
		// The delay applies only when the event has a positive m_fDelayBeforeStart and the caller
		// allows it. Follow-ups and sequence steps pass false, so they start at once.
		if(CurrentEvt.m_fDelayBeforeStart > 0.0f && bDelayPossible)
		{
			CurrentEvt.StartEventDelayed();
		}
		else
		{
			CurrentEvt.StartEvent();
		}
		
		CurrentEvt.SetActive(true);
		// The result is always true once the event is started.
		m_ActiveEvents.Add(CurrentEvt);
		return true;
	}
	
	public void ClearTBubbleEvents()
	{
		System.Collections.Generic.List<int> eventList = new System.Collections.Generic.List<int>();
		
		for(int i = 0;i < m_ActiveEvents.Count; i++)
		{
			if(m_ActiveEvents[i].CheckForTBubble())
			{
				// Inserting at the front keeps the indices in descending order, so each RemoveAt
				// leaves the indices still to be removed valid. For example, matches at 1 and 3
				// give [3, 1].
				eventList.Insert(0,i);
			}
		}
		
		for(int i = 0;i < eventList.Count; i++)
		{
			m_ActiveEvents.RemoveAt(eventList[i]);
		}
	}
	
	public void RemoveAllEvents()
	{
		for(int i = 0;i < m_ActiveEvents.Count; i++)
		{
			m_ActiveEvents[i].ResetEvent();
			// Auto sequences also need their step state reset.
			if(m_ActiveEvents[i].GetEventType() == BG_EVENT.EVENT_SEQUENCE_AUTO)
			{
				((EventSequenceAuto)m_ActiveEvents[i]).ResetSequence();
			}
		}
		
		m_ActiveEvents.Clear();
		
	}
	
	public void StartSequence(string strEvent, string strCallbackFunction)
	{
	   StartSequence(strEvent, null, true);	
	}	
	
	public void StartSequence(string strEvent)
	{
		StartSequence(strEvent, null, true);
	}
	
	public void StartSequence(string strEvent, string strCallbackFunction, bool bAutoStart)
	{
		EventBase CurrentEvent = null;
		
		for(int i =0; i < m_EventList.Length;i++)
		{
			if(m_EventList[i] != null)
			{
				if( strEvent.ToLower()==m_EventList[i].m_strEventName.ToLower())
				{
					// A running input sequence is stopped first, which also starts its follow-up
					// event.
					if(m_EventList[i].GetEventType()==BG_EVENT.EVENT_SEQUENCE_INPUT)
					{
						if(m_bSequenceRunning)
						{
							StopSequence();
						}
						m_iMaxSteps = ((EventSequenceInput)m_EventList[i]).m_Events.Length;
						m_CurrentSequence = m_EventList[i];
						CurrentEvent = ((EventSequenceInput)m_EventList[i]).m_Events[0];
					}
					else if(m_EventList[i].GetEventType()==BG_EVENT.EVENT_SEQUENCE_AUTO)
					{
						// Auto sequences run themselves and are not tracked as the current input
						// sequence.
						TriggerEvent(m_EventList[i],true);						
						return;											
					}
					break;
				}
			}
		}
		
		// With bAutoStart false, the sequence and step count are set but m_bSequenceRunning stays
		// false, so SequenceStep refuses to step.
		if(bAutoStart)
		{
			Debug.Log("Autostartevent: " + strEvent);
			// CurrentEvent stays null for other event types or unknown names, and that case logs
			// the error.
			if(CurrentEvent != null && TriggerEvent(CurrentEvent,true))
			{
				m_bSequenceRunning = true;
				m_iSequenceStep = 0;
			}
			else
			{
				Debug.LogError("EVENTS: Sequence not found in Event List");
			}
		}
		else
		{
			Debug.Log("Sequence enabled but not automatically started");
		}
	}
	
	
	public int SkipStep(bool bForward)
	{
		
		
		// Only the counter is advanced. No event is triggered, and no upper bound is checked.
		m_iSequenceStep++;
		
		return m_iSequenceStep;	
	}
	
	public void JumpToStep(int iStep)
	{
		if(iStep>=m_iMaxSteps)
		{
			Debug.LogError("SEQUENCE ERROR: step invalid");
			return;
		}
		m_iSequenceStep = iStep;
		// Requires m_CurrentSequence to be an input sequence set up by StartSequence.
		TriggerEvent(((EventSequenceInput)m_CurrentSequence).m_Events[m_iSequenceStep],false);
	}

	public int SequenceStep(bool bForward)
	{
		return SequenceStep(bForward, null);
	}
	
	public int SequenceStep(bool bForward, string strCallbackFunction)
	{
		if(m_bSequenceRunning)
		{
			bool bStep = true;
			// Steps stop at the ends. A forward step at the last index, or a backward step at
			// index 0, does nothing.
			if(bForward && m_iSequenceStep < m_iMaxSteps - 1)
			{
				m_iSequenceStep++;
			}
			else if(!bForward && m_iSequenceStep > 0)
			{
				m_iSequenceStep--;
			}
			else
			{
				bStep = false;
			}
			
			if(bStep)
			{
				
				if(m_iSequenceStep != m_iMaxSteps)
				{
					m_strCallbackFunction = strCallbackFunction;
					
				}
				TriggerEvent(((EventSequenceInput)m_CurrentSequence).m_Events[m_iSequenceStep],false);
			}
			else
			{
				Debug.Log("Step not possible");				
			}
		}
		else
		{
			Debug.Log("Sequence not running, cannot execute step");	
		}
		
		
		// With 3 steps, index 0 returns -1, index 1 returns 0 and index 2 returns 1. With a single
		// step, index 0 returns -1.
		if(m_iSequenceStep == 0)
			return -1;
		else if(m_iSequenceStep == m_iMaxSteps-1)
			return 1;
		else return 0;
	}
	
	/// <summary>
	/// Requires a current sequence: m_CurrentSequence is read without a null check.
	/// </summary>
	public void StopSequence()
	{
		// call followup event
		if(m_CurrentSequence.m_FollowUpEvent)
		{
			TriggerEvent(m_CurrentSequence.m_FollowUpEvent,false);
		}
		
		m_bSequenceRunning = false;
		m_CurrentSequence = null;
		m_iSequenceStep = 0;
	}
	
	public GameObject LoadResource(string strRes)
	{
		// Loads a GameObject asset from a Resources folder by path.
		return (GameObject)Resources.Load(strRes,typeof(GameObject));
	}
	
}
