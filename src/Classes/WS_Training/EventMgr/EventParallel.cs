using UnityEngine;

/// <summary>
/// Functionalitaet, um mehrere Events parallel laufen zu lassen
/// </summary>
public class EventParallel : EventBase
{
	// list of events to trigger
	public EventBase[] m_Events;
	
	// member
	private WS_EventMgr m_EventMgr;
	
	public override BG_EVENT GetEventType()
	{
		return BG_EVENT.EVENT_PARALLEL;
	}
	
	// method of unity script, called after added to game object
	void Start()
	{
		m_EventType = BG_EVENT.EVENT_PARALLEL;
	}
	
	// start the event and do what ever you want
	public override void StartEvent()
	{
		for (int i=0; i<m_Events.Length; i++)
			m_EventMgr.TriggerEvent(m_Events[i], false);
	}
	
	// set event manager pointer
	public void SetEvtMgr(WS_EventMgr Mgr)
	{
		m_EventMgr = Mgr;
	}
}
