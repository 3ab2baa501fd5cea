using UnityEngine;

// Opens the list of profiles to compare with for the statistics (an event of the compare buttons' events).
public class EventCompareList : EventBase
{
	public CompareProfileList m_List;
	
	public override void StartEvent()
	{
		WS_ControlCenter cc = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent("WS_ControlCenter");
		m_List.Show(cc.m_StatisticsManager.GetStatisticsScript());
	}
}
