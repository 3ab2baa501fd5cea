/*
 * Shows a localized thought bubble for a character when the event starts, passing true to
 * CreateThoughtBubble for the identifier "prof" and false for "robo", compared after ToLower so
 * case does not matter; any other identifier shows nothing.
 */
using UnityEngine;

/// <summary>
/// Funktionalitaet, um eine Denkblase (localisierungsfaehig) einzublenden
/// </summary>
public class EventThoughtBubble : EventBase
{
	public string m_strCharIdent;
	public string m_strBubbleLocaIdent;
	public string m_strCallbackIdent;
	public string m_strCallbackParam;
	public Texture m_TBubbleIcon;
	
	void Start()
	{
		m_EventType = BG_EVENT.EVENT_TBUBBLE;
	}
	
    public override void StartEvent()
	{
		/// get the chracter
		CharacterControl chControl = null;
		m_CharacterManager.GetCharacterControl(m_strCharIdent, ref chControl);

		/// create the thought bubble
        if (m_strCharIdent.ToLower() == "prof")
        {
            // For prof, a callback identifier of exactly "HELP_STAT_DAT" skips the bubble
            // altogether.
            if (m_strCallbackIdent != "HELP_STAT_DAT")
            {
			    // The key "TBubble_Stats" is looked up as "Tbubble_Statistic" instead; every other
			    // key is localized as given.
			    if (m_strBubbleLocaIdent != "TBubble_Stats")
				    m_CharacterManager.CreateThoughtBubble(m_strCharIdent, HelperFunctions.GetLocalization().GetLocalized(m_strBubbleLocaIdent), true, m_strCallbackIdent, m_strCallbackParam, m_TBubbleIcon);
			    else
				    m_CharacterManager.CreateThoughtBubble(m_strCharIdent, HelperFunctions.GetLocalization().GetLocalized("Tbubble_Statistic"), true, m_strCallbackIdent, m_strCallbackParam, m_TBubbleIcon);
            }
        }
        else if (m_strCharIdent.ToLower() == "robo")
        {
		    m_CharacterManager.CreateThoughtBubble(m_strCharIdent, HelperFunctions.GetLocalization().GetLocalized(m_strBubbleLocaIdent), false, m_strCallbackIdent, m_strCallbackParam, m_TBubbleIcon);
        }
	}
}
