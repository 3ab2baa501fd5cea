using UnityEngine;

/// <summary>
/// zufaelliges Ausloesen eines Events
/// </summary>
public class EventRandomSelect : EventBase
{
	// list of events to trigger
	public EventBase[] m_Events;

	// member
	private WS_EventMgr m_EventMgr;	
	
	// method of unity script, called after added to game object
	void Start()
	{
		m_EventType = BG_EVENT.EVENT_RANDOM_SELECT;
	}
	
	// start the event and do what ever you want
	public override void StartEvent()
	{
		// generate random number
		int iEvent = HelperFunctions.GetRandomNumber(0, m_Events.Length);
		// trigger the event
		m_EventMgr.TriggerEvent(m_Events[iEvent], false);
	}
	
	// set event manager pointer
	public void SetEvtMgr(WS_EventMgr Mgr)
	{
		m_EventMgr = Mgr;
	}	
}
