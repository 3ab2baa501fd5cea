/*
 * Swaps the texture of the scene object named "WS_GameWindow": both material slots are cleared,
 * unused assets are unloaded, then both slots get one texture and the control-center object is
 * notified via SendMessage.
 */
using UnityEngine;

public class EventWinChange : EventBase 
{
    #region const strings
    private const string WS_GAME_WINDOW = "WS_GameWindow";
    private const string WS_GAME_WINDOW_REFL = "Gamewindow_Refl";
    private const string BASE = "_MainTex";
    private const string MASK = "_Mask";
    #endregion

    public Texture m_NewTexture;
    public string m_TexName;
    public bool m_bAlpha;
	
    void Start()
    {
        m_EventType = BG_EVENT.EVENT_WINDOWTEXCHANGE;
    }

    public override void StartEvent()
    {		
        // change window texture of WorldChamp window
        GameObject go = GameObject.Find(WS_GAME_WINDOW);
        GameObject goRefl = GameObject.Find(WS_GAME_WINDOW);
		
		
		
        // Clearing _MainTex and _Mask before UnloadUnusedAssets drops this material's reference to
        // the old texture so Unity can unload it.
        go.renderer.material.SetTexture(BASE, null);
        go.renderer.material.SetTexture(MASK, null);
		
		Resources.UnloadUnusedAssets();		
		
        if (m_TexName != string.Empty)
        {
            // A non-empty name is loaded from the localized tutorial folder, e.g. tutorial name
            // "de" and "Step1" give "Tutorial/de/Step1".
            string filePath="Tutorial/" 
                +(string)HelperFunctions.GetLocalization().GetLocaNameTutorial()
                +"/"+m_TexName;
			
            Texture newTex = (Texture)HelperFunctions.GetLocalization().LoadResource(filePath);
            if (go != null && goRefl != null)
            {
                go.renderer.material.SetTexture(BASE, newTex);
                go.renderer.material.SetTexture(MASK, newTex);
            }
        }
        else
        {
            Texture newTex = m_NewTexture;
            if (go != null && goRefl != null)
            {
                go.renderer.material.SetTexture(BASE, newTex);
                go.renderer.material.SetTexture(MASK, newTex);
            }
        }

        // Sent in both branches, with m_bAlpha as the argument.
        HelperFunctions.GetControlCenterObj().SendMessage("WindowTexChanged", m_bAlpha);
    }
}
