/*
 * Handles taps on the robot character and its bubble buttons, sending each to a menu on the
 * control center: the category list, trophy room, invitations, rating or other apps. Tapping the
 * robot or GAMESLIST opens the category list under the same guard, only outside the empty,
 * sequence and game states, and triggers "RoboKlicked". Head texture changes go to material 1 of
 * the child ch_robo_body01.
 */
using UnityEngine;

public class RoboControl : CharacterControl
{
    public string[] m_AnimationNames = null;
    public Texture[] m_HeadTextures = null;

    public Texture[] m_SkinTextures = null;

    public Transform[] m_CharacterWPs = null;

    private void Start()
    {
        InitShaders();        
        InitCharacterControl(m_AnimationNames);
    }

    public override void ButtonDown(string strIdent, string strCallback)
    {
        switch (strIdent)
        {
            case "Robo":
                if (m_ControlCenter && m_ControlCenter.GetState() != WS_STATE.WS_EMPTY && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState())
                {
                    m_ControlCenter.EnterCategorylist();
                    m_ControlCenter.TriggerEvent("RoboKlicked");
                }
                break;
            // Unlike the guarded cases, these call m_ControlCenter with no null or state check.
            case "TROPHY":
                m_ControlCenter.EnterTrophyRoom();
                break;
            case "INVITE":
                m_ControlCenter.EnterInviteMenu();
                break;
            case "GAMESLIST":
                if (m_ControlCenter && m_ControlCenter.GetState() != WS_STATE.WS_EMPTY && !m_ControlCenter.IsSequenceState() && !m_ControlCenter.IsGameState())
                {
                    m_ControlCenter.EnterCategorylist();
                    m_ControlCenter.TriggerEvent("RoboKlicked");
                }
                
                break;
            case "RATING":
                m_ControlCenter.RateApp();
                break;
            case "OTHER_GAMES":
                m_ControlCenter.ShowOtherApps();
                break;
        }
    }

    public override void ButtonRelease(string strIdent, string strCallback)
    {
        
    }

    public override void Exit(bool bRegular)
    {
        
    }

    /// <summary>
    /// Only "Head" has an effect. The child ch_robo_body01 needs a SkinnedMeshRenderer with at
    /// least two materials, and reading materials gives this renderer its own copies.
    /// </summary>
    public override void ChangeCharacterTexture(string strArea, Texture tTex)
    {
        if (strArea == "Head")
        {
            Transform ch_robo_body01 = transform.Find("ch_robo_body01");
            SkinnedMeshRenderer skinned = ch_robo_body01.GetComponent<SkinnedMeshRenderer>();
            skinned.materials[1].mainTexture = tTex;
        }
        else if (strArea == "Skin")
        {

        }
    }
}
