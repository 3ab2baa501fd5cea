using UnityEngine;

/// <summary>
/// fahre Charakter zu einem Wegpunkt
/// </summary>
public class EventWaypoint : EventBase
{
    public enum ANIMSCRIPT
    {
        ANIM_NORMAL,
        ANIM_ACCEL
    }
	
    // player identifier of the character
    public string m_strCharIdent;
    // route start position (optional)
    public Transform m_Opt_StartPoint;
    // route end endposition
    public Transform m_EndPoint;
    // route end endposition rot angle
    public float m_fEndRotationAngle;
    // sliding or rolling motion?
    public bool m_bSlide = true;
    // animation name
    public string m_strAnim;
    public ANIMSCRIPT m_AnimationScriptUsed;
	
    void Start()
	{
        m_EventType = BG_EVENT.EVENT_WAYPOINT;
    }
	
    public override void StartEvent()
	{
        /// get the character
        CharacterControl chControl = null;
        m_CharacterManager.GetCharacterControl(m_strCharIdent, ref chControl);

        // do we have to do a 3D Rainbow
        if (m_Opt_StartPoint != null)
        {
            chControl.MoveCharacter(m_Opt_StartPoint, m_EndPoint, m_fDuration, m_bSlide, m_fEndRotationAngle, (int)m_AnimationScriptUsed);
        }
        // move character from head position to end position
        else
            chControl.MoveCharacter(m_EndPoint, m_fDuration, m_bSlide, m_fEndRotationAngle, (int)m_AnimationScriptUsed);

        if (m_strAnim != string.Empty)
            chControl.PlayAnimation(m_strAnim, ANIM_FLAG.ANIMFLAG_LOOP);
    }
}
