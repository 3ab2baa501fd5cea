using UnityEngine;

/// <summary>
/// Klasse fuer automatische Abfolgen von Events
/// </summary>
public class EventSequenceAuto : EventBase
{
    // list of events to trigger
    public EventBase[] m_Events;
    // duration of a single event (time until next event gets triggered)
    public float[] m_Durations;
    // if wizzard talks the sequence gets controlled by event buttons from WizzTalk for example
    public bool m_bTalkSequence;
    // member
    private WS_EventMgr m_EventMgr;
    // member
    private bool m_bSequenceRunning;
    // member
    private float m_fCurrentDuration;
    // member
    private int m_iCurrentEvent;
    
    // is this sequence currently running?
    public bool IsSequenceRunning()
    {
        return m_bSequenceRunning;
    }

    // is this sequence a wizzard talk sequence that gets controlled by event buttons?
    public bool IsTalkSequence()
    {
        return m_bTalkSequence;
    }

    public override BG_EVENT GetEventType()
    {
        return BG_EVENT.EVENT_SEQUENCE_AUTO;
    }

    // method of unity script, called after added to game object
    void Start()
    {
        // The base field is set as well as GetEventType.
        m_EventType = BG_EVENT.EVENT_SEQUENCE_AUTO;
    }
    // method of unity script, called only if this game object is active
    void Update()
    {
        // is the sequence already running?
        if (m_bSequenceRunning)
        {
            // estimate the current duration
            m_fCurrentDuration -= Time.deltaTime;
            // Index 0 is triggered by StartEvent, and Update triggers the rest. A duration of zero
            // or less advances on the next frame, so at most one event fires per frame here.
            if (m_fCurrentDuration <= 0.0f)
            {
                // increment schritt
                m_iCurrentEvent++;
                // end of sequence?
                if (m_iCurrentEvent >= m_Events.Length)
                {
                    // The flag is cleared before the callback, so the callback can restart the
                    // sequence through StartEvent.
                    m_bSequenceRunning = false;
                    // notify callback component (call method)
                    if (m_CallbackComp != null)
                        m_CallbackComp.EventFinished(m_strEventName);
                }
                // continue
                else
                {
                    m_EventMgr.TriggerEvent(m_Events[m_iCurrentEvent], false);
                    // The duration counts from the moment this event fires; m_Durations must be at
                    // least as long as m_Events.
                    m_fCurrentDuration = m_Durations[m_iCurrentEvent];
                }
            }
        }
    }

    // mit dem schaltbutton kann man diese sequenz skippn
    public int SkipStep()
    {
        // only useful while sequence is running
        if (m_bSequenceRunning)
        {
            m_fCurrentDuration = 0.0f;
            
            // end of sequence?
            m_iCurrentEvent++;
            if (m_iCurrentEvent >= m_Events.Length)
            {
                m_bSequenceRunning = false;
                // notify callback component (call method)
                if (m_CallbackComp != null)
                    m_CallbackComp.EventFinished(m_strEventName);
                // -1 means the sequence has ended.
                return -1;
            }
            // continue
            m_EventMgr.TriggerEvent(m_Events[m_iCurrentEvent], false);
            m_fCurrentDuration = m_Durations[m_iCurrentEvent];
            
            // Zero-duration steps are passed over: the recursion triggers each one and moves on
            // until a timed step or the end. For example, durations {2,0,0,3} skipped from step 0
            // trigger events 1, 2 and 3 and return 3.
            if (m_fCurrentDuration == 0.0f)
                return SkipStep();
            
            return m_iCurrentEvent;
        }
        return -1;
    }

    // current schritt
    public int CurrentStep()
    {
        // only if sequence is running
        if (m_bSequenceRunning)
            return m_iCurrentEvent;
        // -1 when no sequence is running.
        return -1;
    }

    // current schritt is final step?
    public bool IsFinalStep()
    {
        // only if sequence is running
        if (m_bSequenceRunning)
            return (m_iCurrentEvent == m_Events.Length - 1);
        return false;
    }

    // mit dem schaltbutton kann man diese sequenz backwarts skippn
    public int PrevStep(bool rollback)
    {
        // only useful while sequence is running
        if (m_bSequenceRunning)
        {
            // beginning of sequence?
            if (m_iCurrentEvent == 0)
                return -1;
            
            // Stepping back re-triggers the earlier event. The recursion stops at index 0, which
            // is triggered without recursing; from index 0 itself the method returns -1 without
            // triggering anything.
            m_fCurrentDuration = 0.0f;
            
            // decrement step
            m_iCurrentEvent--;
            
            // get duration of current step?
            m_fCurrentDuration = m_Durations[m_iCurrentEvent];
            
            // do sequence step?
            if (m_iCurrentEvent > 0)
            {
                // no sequence rollback
                if (!rollback)
                {
                    // if duration eq 0.0f skip to previous step
                    if (m_fCurrentDuration == 0.0f)
                        return PrevStep(false);
                    
                    //trigger event
                    m_EventMgr.TriggerEvent(m_Events[m_iCurrentEvent], false);
                    Debug.Log("Calling event " + m_iCurrentEvent + " with duration " + m_fCurrentDuration);
                    
                    // skip to next prev step
                    if (m_Durations[m_iCurrentEvent - 1] == 0.0f)
                        return PrevStep(true);
                }
                // do all steps until first step with duration non zero is found
                else
                {
                    // trigger event
                    m_EventMgr.TriggerEvent(m_Events[m_iCurrentEvent], false);
                    Debug.Log("Calling event " + m_iCurrentEvent + " with duration " + m_fCurrentDuration);

                    // there is no next step anymore - break
                    if (m_fCurrentDuration == 0.0f && m_Durations[m_iCurrentEvent - 1] == 0.0f)
                        return PrevStep(true);
                }
            }
            else
            {
                // trigger event
                m_EventMgr.TriggerEvent(m_Events[m_iCurrentEvent], false);
            }
            // The step that is current now.
            return m_iCurrentEvent;
        }
        return -1;
    }
    
    // end the running sequence immediately
    public bool FinalStep()
    {
        // only if sequence is running
        if (m_bSequenceRunning)
        {
            m_bSequenceRunning = false;
            // notify callback component (call method)
            if (m_CallbackComp != null)
                m_CallbackComp.EventFinished(m_strEventName);
        }
        // Always true, whether or not a sequence was running.
        return true;
    }

    // start the event and do what ever you want
    public override void StartEvent()
    {
        // Resetting first makes a restart begin at step 0, even while the sequence is running.
        ResetSequence();

        // check if the event is valid -> invalid if there are no subevents
        if (m_Events.Length == 0)
        {
            // The flag stays false, so Update does nothing.
            Debug.LogError("EVENTS: Auto sequence has no event queue");
            return;
        }

        m_bSequenceRunning = true;

        // handle the first event
        if (m_EventMgr == null)
            Debug.Log("EvtMgr null");

        // SetEvtMgr must have been called before; the null check above only logs.
        m_EventMgr.TriggerEvent(m_Events[0], false);
        // m_Durations[0] must exist.
        m_fCurrentDuration = m_Durations[0];
    }
    // reset the internal members
    public void ResetSequence()
    {
        m_bSequenceRunning = false;
        m_iCurrentEvent = 0;
        m_fCurrentDuration = 0.0f;
        m_iCurrentEvent = 0;
    }
    // set event manager pointer
    public void SetEvtMgr(WS_EventMgr Mgr)
    {
        m_EventMgr = Mgr;
    }
}
