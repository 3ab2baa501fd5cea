using UnityEngine;

/// <summary>
/// Klasse fuer Abfolgen von Events, die von Benutzereingabe gesteuert wird
/// </summary>
public class EventSequenceInput : EventBase
{
    // liste der events, die m_Events getriggert wird
    public EventBase[] m_Events;
	
	public override BG_EVENT GetEventType()
	{
		return BG_EVENT.EVENT_SEQUENCE_INPUT;
	}
	
	// method of unity script, called after added to game object
	void Start()
	{
		m_EventType = BG_EVENT.EVENT_SEQUENCE_INPUT;
	}
	
	// start the event and do what ever you want
	public override void StartEvent()
	{
	}
}
