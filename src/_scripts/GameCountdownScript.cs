/// <summary>
/// Drives a three-second countdown overlay shown before a game, with an optional
/// waiting-for-players panel first (WaitingForPlayers, then StartCountdown). The overlay is hidden
/// by moving its transform TRANSLATE_DISTANCE along x and shown by moving it back. The game window
/// object's "_Mask" texture and the active render camera switch to match. Start,
/// ShowCountdownScreen, Exit, Update and KillCountdown each move the transform, so shows and hides
/// must stay paired. m_ControlCenter is looked up only in SetDescription, so SetDescription must
/// run before StartCountdown, Exit or Update's finish block use it. Update steps through the
/// numbers and hides the overlay on the frame after the countdown ends.
/// </summary>
public class GameCountdownScript : LANBEVIAInterface
{
    public string[] NumberTextureNames;
    public UnityEngine.Transform NumberObj;
    /// <summary>
    /// Offset along x between the shown and hidden positions; it also pushes whichever of the two
    /// panels is inactive aside.
    /// </summary>
    private const float TRANSLATE_DISTANCE = 100;
    /// <summary>
    /// Seconds counted down; Update subtracts frame time from m_fStartTime, which starts at this
    /// value.
    /// </summary>
    private const float COUNTDOWN = 3;
    private const string STR_MASK = "_Mask";
    public AnimFading m_FadingScript;
    public AnimScaling m_ScalingScript;
    private float m_fStartTime;
    /// <summary>
    /// Next entry of NumberTextureNames to show; StartCountdown shows entry 0 and Update shows
    /// entries 1 and 2, so at least three names are needed.
    /// </summary>
    private int index;
    private bool m_bIsActive;
    private bool m_bFinished;
    /// <summary>
    /// Set once a finished overlay has been hidden, so Update's hide block runs only once per
    /// finish.
    /// </summary>
    private bool m_bTranslated;
    public UnityEngine.TextMesh m_Title;
    public UnityEngine.TextMesh m_Category;
    public UnityEngine.Transform m_CatIcon;
    public UnityEngine.Transform m_GameIcon;
    public UnityEngine.TextMesh m_Description;
    public UnityEngine.TextMesh m_Description2;
    public UnityEngine.TextMesh m_Description3;

    public string m_BGTextureName;
    private const string STR_WHITESPACE_GAMEWINDOW = "WS_GameWindow";
    public UnityEngine.Transform m_Text1Anchor1;
    public UnityEngine.Transform m_Text1Anchor2;
    public UnityEngine.Transform m_Text2Anchor1;
    public UnityEngine.Transform m_Text2Anchor2;
    public UnityEngine.GameObject m_TransformRoot;
    private UnityEngine.GameObject m_GameWindow;
    public UnityEngine.Transform m_WaitingForPlayers;
    public UnityEngine.Transform m_CountdownWindow;
    public UnityEngine.TextMesh m_WaitingText;
    public UnityEngine.TextMesh m_WaitingHeader;
    public UnityEngine.Camera m_RenderCam;

    private HotseatScript m_HotseatScript;
    private WS_ControlCenter m_ControlCenter;
    /// <summary>
    /// Set by WaitingForPlayers, so the following StartCountdown only swaps panels instead of
    /// showing the overlay a second time.
    /// </summary>
    private bool m_bWaitingForPlayers;

	void Start ()
	{
		// start translated away
		base.transform.Translate(TRANSLATE_DISTANCE,
		                         0,
		                         0);
	
	}

    public void StartCountdown()
    {
        UnityEngine.Resources.UnloadUnusedAssets();

        // WaitingForPlayers already ran ShowCountdownScreen, so repeating it here would move the
        // overlay another TRANSLATE_DISTANCE; instead the two panels trade places and the mask
        // reverts to the window's own main texture.
        if ( m_bWaitingForPlayers )
        {
            m_CountdownWindow.parent.localPosition = new UnityEngine.Vector3(0, 0, -50);
            m_WaitingForPlayers.parent.localPosition = new UnityEngine.Vector3(TRANSLATE_DISTANCE, 0, -50);

            m_GameWindow.renderer.material.SetTexture(STR_MASK, m_GameWindow.renderer.material.mainTexture );

            m_bWaitingForPlayers = false;
        }
        else
        {
            ShowCountdownScreen();
        }

        // The quit menu stays blocked until CountdownFinished, which lifts the block only outside
        // online sessions.
        m_ControlCenter.BlockQuitMenu(true);

        m_bIsActive = true;
        m_fStartTime = COUNTDOWN;

        NumberObj.renderer.material.mainTexture = HelperFunctions.LoadTextureFromResource(NumberTextureNames[0]);
        m_FadingScript.StartAnimation();
        m_ScalingScript.StartAnimation();
        index = 1;

        m_bFinished = false;
        
        SoundManager.Play("bg_sfx_11_ui_countdown");
    }

    public void WaitingForPlayers()
    {
        m_bWaitingForPlayers = true;

        if ( m_WaitingHeader != null )
        {
            m_WaitingHeader.text = HelperFunctions.GetLocalization().GetLocalized("waiting_screen_section_name");
        }

        ShowCountdownScreen();

        // Puts the countdown panel aside and the waiting panel at the origin, the reverse of
        // StartCountdown's waiting branch.
        m_CountdownWindow.parent.localPosition = new UnityEngine.Vector3(TRANSLATE_DISTANCE, 0, -50);
        m_WaitingForPlayers.parent.localPosition = new UnityEngine.Vector3(0, 0, -50);

        m_GameWindow.renderer.material.SetTexture(STR_MASK, m_WaitingForPlayers.renderer.material.mainTexture );

        m_WaitingText.text = HelperFunctions.GetLocalization().GetLocalized("waiting_screen_text");
    }

    private void ShowCountdownScreen()
    {
        // Found by name once and cached; Exit and StartCountdown's waiting branch read this field,
        // so ShowCountdownScreen must have run at least once before them.
        if ( m_GameWindow == null )
        {
            m_GameWindow = UnityEngine.GameObject.Find(STR_WHITESPACE_GAMEWINDOW);
        }

        base.transform.Translate(-TRANSLATE_DISTANCE, 0, 0);
        HelperFunctions.ActivateRecursively(m_TransformRoot, true);

        UnityEngine.Texture bg = HelperFunctions.LoadTextureFromResource(m_BGTextureName);
        m_CountdownWindow.renderer.material.mainTexture = bg;
        m_GameWindow.renderer.material.SetTexture(STR_MASK, bg);

        // Hands rendering from the game setup display's camera to this overlay's camera; Exit and
        // Update's finish block hand it back.
        m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_RenderCam.enabled = false;
        m_RenderCam.enabled = true;
    }

    public void PauseCountdown(bool bPause)
    {
        // Unpausing only lets Update tick again; the stopped animations restart with the next
        // number.
        m_bIsActive = !bPause;
        if (bPause)
        {
            m_FadingScript.StopAnimation();
            m_ScalingScript.StopAnimation();
        }
    }


    //interface
    public override void ButtonRelease(string param, string ident)
    {

    }

    //interface
    public override void ButtonDown(string ident, string param)
    {

    }

    public override void Exit(bool bRegular)
    {
        // Restores the default layout, with the countdown panel in place and the waiting panel
        // aside, and clears the background texture.
        m_CountdownWindow.parent.localPosition = new UnityEngine.Vector3(0, 0, -50);
        m_WaitingForPlayers.parent.localPosition = new UnityEngine.Vector3(TRANSLATE_DISTANCE, 0, -50);

        m_CountdownWindow.renderer.material.mainTexture = null;
        m_GameWindow.renderer.material.SetTexture(STR_MASK, m_GameWindow.renderer.material.mainTexture );

        m_bWaitingForPlayers = false;

        HelperFunctions.ActivateRecursively(m_TransformRoot, false);
        base.transform.Translate(TRANSLATE_DISTANCE, 0, 0);
        m_bTranslated = true;

        m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_RenderCam.enabled = true;
        m_RenderCam.enabled = false;
    }

    void Update()
    {
        
        // Runs on the frame after CountdownFinished; it sits before the m_bIsActive check because
        // CountdownFinished has already cleared that flag.
        if ((m_bFinished) && (!m_bTranslated))
        {
            HelperFunctions.ActivateRecursively(m_TransformRoot, false);
            base.transform.Translate(TRANSLATE_DISTANCE, 0, 0);
            m_bTranslated = true;

            NumberObj.renderer.material.mainTexture = null;
            m_CountdownWindow.renderer.material.mainTexture = null;

            m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_RenderCam.enabled = true;
            m_RenderCam.enabled = false;
        }
		
		if (!m_bIsActive)
			return;

        // While a level loads the timer is frozen, because the deltaTime subtraction below is
        // skipped.
        if ( UnityEngine.Application.isLoadingLevel )
        {
            return;
        }
       
        // Starting from 3, time below 2 shows entry 1 (index becomes 2), time below 1 shows entry
        // 2 (index becomes 3), and 0 or less ends the countdown. The below-1 branch is tested
        // first: if one long frame drops time from 2.5 to 0.8, entry 1 shows that frame and entry
        // 2 on the next frame still above 0.
        if (m_fStartTime <= 0)
        {
            CountdownFinished();
            SoundManager.Play("bg_sfx_12_ui_countdownend");
        }
        else if (m_fStartTime > 0 && m_fStartTime < 1 && index < 3)
        {
            NumberObj.renderer.material.mainTexture = HelperFunctions.LoadTextureFromResource(NumberTextureNames[index]);
            m_FadingScript.StartAnimation();
            m_ScalingScript.StartAnimation();
            SoundManager.Play("bg_sfx_11_ui_countdown");
            index++;
        }
        else if (m_fStartTime > 0 && m_fStartTime < 2 && index < 2)
        {
            NumberObj.renderer.material.mainTexture = HelperFunctions.LoadTextureFromResource(NumberTextureNames[index]);
            m_FadingScript.StartAnimation();
            m_ScalingScript.StartAnimation();
            SoundManager.Play("bg_sfx_11_ui_countdown");
            index++;
        }

        m_fStartTime -= UnityEngine.Time.deltaTime;
    }

    private void CountdownFinished()
    {
        m_bTranslated = false;
        m_bFinished = true;
        m_bIsActive = false;
        if (m_ControlCenter.GetState() != WS_STATE.WS_ONLINE_SESSION)
        {
            m_ControlCenter.BlockQuitMenu(false); // online session COUNTDOWN MENU
        }
    }

    public void KillCountdown(bool bTranslate)
    {
        // Unlike Exit, this leaves the panels, mask and cameras as they are, and moves the overlay
        // only when bTranslate is true.
        if (bTranslate)
            base.transform.Translate(TRANSLATE_DISTANCE, 0, 0);

        m_CountdownWindow.renderer.material.mainTexture = null;
        HelperFunctions.ActivateRecursively(m_TransformRoot, false);
        // IsFinished then reports true even though the timer never reached 0.
        m_bFinished = true;
        m_bIsActive = false;
    }

    public bool IsFinished()
    {
        return m_bFinished;
    }

    public void SetCountdownTitle(string strTitle)
    {
        // Unity's implicit bool check on the component skips references left unassigned.
        if (m_Title)
            m_Title.text = strTitle;
    }

    public void SetCountdownCategory(string strCat)
    {
        if (m_Category)
            m_Category.text = strCat;
    }
   
    public void SetCategoryIcon(UnityEngine.Texture tex)
    {
        if (m_CatIcon)
            m_CatIcon.renderer.material.mainTexture = tex;
    }

    public void SetGameIcon(UnityEngine.Texture tex)
    {
        if (m_GameIcon)
            m_GameIcon.renderer.material.mainTexture = tex;
    }

    public void SetDescription(string strText)
    {
        if (m_ControlCenter == null)
        {
            UnityEngine.GameObject csObj = HelperFunctions.GetControlCenterObj();
            if (csObj)
            { m_ControlCenter = (WS_ControlCenter)csObj.GetComponent("WS_ControlCenter"); }
        }

        if (m_ControlCenter != null)
        {
            // In hotseat mode the passed text is ignored; the middle line shows the localized
            // get-ready text, a space and the current player's name from HotseatScript.
            if (m_ControlCenter.GetState() == WS_STATE.WS_HOTSEAT)
            {
                if (m_HotseatScript == null)
                {
                    // Looked up once by object name and cached for later calls.
                    m_HotseatScript = (HotseatScript)UnityEngine.GameObject.Find("HotseatRoot").GetComponent("HotseatScript");
                }
                
                string startMessage = HelperFunctions.GetLocalization().GetLocalized("get_ready_02");

                startMessage += " ";

                startMessage += m_HotseatScript.m_strPlayerNames[m_HotseatScript.m_iCurrentPlayer];

                m_Description2.text = startMessage;
                m_Description2.transform.position = m_Text2Anchor1.position;

                m_Description.renderer.enabled = false;
                m_Description2.renderer.enabled = true;
                m_Description3.renderer.enabled = false;
            }
            else
            {
                string[] strArr;
                // The "jap" locale uses a separate splitter with 75 as its limit; every other
                // locale splits with 45.
                if (HelperFunctions.GetLocalization().GetLocaName() == "jap")
                {
                    strArr = HelperFunctions.SplitBubbleStringArrayJap(strText, 75);
                }
                else
                {
                    strArr = HelperFunctions.SplitStringArray(strText, 45);
                }


                // strArr[0] is read, so the splitter must return at least one element; a single
                // line sits alone at the first anchor of the middle text.
                if (strArr.Length <= 1)
                {
                    m_Description2.text = strArr[0];
                    m_Description2.transform.position = m_Text2Anchor1.position;

                    m_Description.renderer.enabled = false;
                    m_Description2.renderer.enabled = true;
                    m_Description3.renderer.enabled = false;

                }
                else if (strArr.Length == 2)
                {
                    // Two lines use the second anchor pair; three or more use the first pair with
                    // all three text meshes, and elements past the third are not shown.
                    m_Description.transform.position = m_Text1Anchor2.position;
                    m_Description2.transform.position = m_Text2Anchor2.position;

                    m_Description.renderer.enabled = true;
                    m_Description2.renderer.enabled = true;
                    m_Description3.renderer.enabled = false;

                    m_Description.text = strArr[0];
                    m_Description2.text = strArr[1];
                }
                else if (strArr.Length > 2)
                {
                    m_Description.transform.position = m_Text1Anchor1.position;
                    m_Description2.transform.position = m_Text2Anchor1.position;

                    m_Description.renderer.enabled = true;
                    m_Description2.renderer.enabled = true;
                    m_Description3.renderer.enabled = true;

                    m_Description.text = strArr[0];
                    m_Description2.text = strArr[1];
                    m_Description3.text = strArr[2];
                }
            }
        }
        else
        {
            UnityEngine.Debug.Log("m_ControlCenter is null");
        }
    }
}
