/*
 * Draws one round of a picture-sequence memory game: a row of display icons that appear one by
 * one, and the input buttons the player presses. vision_picture_sequence builds the picture
 * indices and calls SetDA, RenderInputButtons and RenderDisplay in that order. RenderDisplay
 * starts a timer that Update advances to reveal one icon every 0.75 seconds. After the last icon
 * and a further 1.5 seconds, Update fades the row out and shows the buttons. InputAllowed turns
 * true only once both timed phases are over. Picture indices 0 to 5 are looked up in one of four
 * six-picture categories, which ChangeCategory chooses.
 */
using System.Collections.Generic;
using UnityEngine;

public class PictureRenderer : MonoBehaviour
{
    public Transform m_InstanzeButton;

    public Transform m_Icon;

    public Transform m_RootObj;

    public Transform m_GameWndForeground;

    public Transform m_GameWndBackground;

    public Transform m_AncorLeftIcons;

    public Transform m_AncorRightIcons;

    /// <summary>
    /// Four categories of six pictures in order; Start splits them so that category c, picture p is
    /// m_ButtonPictures[c * 6 + p], for example category 1, picture 2 is entry 8.
    /// </summary>
    public Texture[] m_ButtonPictures = new Texture[24];

    /// <summary>
    /// Same c * 6 + p layout; RenderDisplay reads it directly for the textures of each icon's
    /// renderers.
    /// </summary>
    public Texture[] m_IconPictures = new Texture[24];

    /// <summary>
    /// SetDA reads only entries 0 to 3.
    /// </summary>
    public Texture[] m_WindowTextures = new Texture[10];

    public Transform[] m_InstancedIcons = new Transform[6];

    /// <summary>
    /// Horizontal step between display icons, computed by RenderDisplay from the anchor distance
    /// divided by the icon count.
    /// </summary>
    private float m_fTranslateXIcons;

    public Transform m_AncorLeftButtons;

    public Transform m_AncorRightButtons;

    public Transform[] m_AnchorBottom;

    public Transform[] m_AnchorMiddle;

    public Transform[] m_AnchorTop;

    public vision_picture_sequence m_PictureSeqScript;

    /// <summary>
    /// Length of the current display sequence, set by RenderDisplay.
    /// </summary>
    private int m_iCurPictureCount;

    /// <summary>
    /// Index 0 to 3 into m_arTextureLists; it starts at 0 and only ChangeCategory changes it.
    /// </summary>
    private int m_iCurrentCategory;

    /// <summary>
    /// Next display icon Update will reveal; set back to 0 once the last icon is shown.
    /// </summary>
    private int m_iCurBtnShow;

    /// <summary>
    /// Split point of the display row: icons before it are faded by FadeOutSequence, icons from it
    /// onward were re-shown dimmed by ShowSequence. RenderDisplay sets it to the full count.
    /// </summary>
    private int m_iSequenceSeparator;

    private float m_fTranslateXButtons;

    /// <summary>
    /// True while Update is revealing display icons; RenderDisplay sets it.
    /// </summary>
    private bool m_bDisplayTimerEnabled;

    /// <summary>
    /// True during the wait after the last icon and before the input buttons appear.
    /// </summary>
    private bool m_bInputTimerEnabled;

    private float m_fButtonStarting;

    /// <summary>
    /// Seconds counted by whichever phase is running; both phases share this one counter.
    /// </summary>
    private float m_fTimeCounter;

    private float m_fInputBtnDistance = 2f;

    private float m_fDisplayBtnDistance = 2f;

    /// <summary>
    /// Icons of the display row, destroyed and rebuilt by each RenderDisplay call.
    /// </summary>
    private Transform[] m_arDisplayIcons;

    /// <summary>
    /// Input buttons in the same order as the array given to RenderInputButtons.
    /// </summary>
    private Transform[] m_arInputButtons;

    private const int MAX_BUTTONS = 5;

    /// <summary>
    /// Update uses the literal 0.75f, equal to this value, as its reveal interval.
    /// </summary>
    private const float m_fDisplayTimer = 0.75f;

    /// <summary>
    /// Update uses the literal 1.5f, equal to this value, as the wait before the buttons appear.
    /// </summary>
    private const float m_fInputTimer = 1.5f;

    /// <summary>
    /// Indexed by category; Start fills all four slots.
    /// </summary>
    private List<Texture>[] m_arTextureLists = new List<Texture>[4];

    private List<Texture> m_AnimList = new List<Texture>();

    private List<Texture> m_FruitList = new List<Texture>();

    private List<Texture> m_LeafList = new List<Texture>();

    private List<Texture> m_OfficeList = new List<Texture>();

    private List<Texture>[] m_arIconTextureLists;

    public AnimFading m_FadeOutScript2_Buttons;

    public AnimFading m_FadeOutScript_Buttons;

    public AnimScaling m_ScaleOutScript_Buttons;

    public AnimFading m_FadeOutScript_Icons;

    public AnimScaling m_ScaleOutScript_Icons;

    /// <summary>
    /// While true, Update returns at once, so neither the reveal nor the wait before input
    /// advances.
    /// </summary>
    public bool m_bPause;

    /// <summary>
    /// Must run before any render call, since both render methods look up textures through
    /// m_arTextureLists.
    /// </summary>
    private void Start()
    {
        m_bPause = false;
        m_AnimList.Add(m_ButtonPictures[0]);
        m_AnimList.Add(m_ButtonPictures[1]);
        m_AnimList.Add(m_ButtonPictures[2]);
        m_AnimList.Add(m_ButtonPictures[3]);
        m_AnimList.Add(m_ButtonPictures[4]);
        m_AnimList.Add(m_ButtonPictures[5]);
        m_FruitList.Add(m_ButtonPictures[6]);
        m_FruitList.Add(m_ButtonPictures[7]);
        m_FruitList.Add(m_ButtonPictures[8]);
        m_FruitList.Add(m_ButtonPictures[9]);
        m_FruitList.Add(m_ButtonPictures[10]);
        m_FruitList.Add(m_ButtonPictures[11]);
        m_LeafList.Add(m_ButtonPictures[12]);
        m_LeafList.Add(m_ButtonPictures[13]);
        m_LeafList.Add(m_ButtonPictures[14]);
        m_LeafList.Add(m_ButtonPictures[15]);
        m_LeafList.Add(m_ButtonPictures[16]);
        m_LeafList.Add(m_ButtonPictures[17]);
        m_OfficeList.Add(m_ButtonPictures[18]);
        m_OfficeList.Add(m_ButtonPictures[19]);
        m_OfficeList.Add(m_ButtonPictures[20]);
        m_OfficeList.Add(m_ButtonPictures[21]);
        m_OfficeList.Add(m_ButtonPictures[22]);
        m_OfficeList.Add(m_ButtonPictures[23]);
        m_arTextureLists[0] = m_AnimList;
        m_arTextureLists[1] = m_FruitList;
        m_arTextureLists[2] = m_LeafList;
        m_arTextureLists[3] = m_OfficeList;
    }

    /// <summary>
    /// vision_picture_sequence uses this to gate button presses and the start of its timer.
    /// </summary>
    public bool InputAllowed()
    {
        if (!m_bInputTimerEnabled && !m_bDisplayTimerEnabled)
        {
            return true;
        }

        return false;
    }

    public void Pause()
    {
        m_bPause = true;
    }

    public void Resume()
    {
        m_bPause = false;
    }

    /// <summary>
    /// Difficulty areas 1 to 5 pick window texture 0, 1, 2, 2 and 3, which also goes to the
    /// sequence script as its alpha mask. Any other value leaves background and distances
    /// unchanged.
    /// </summary>
    public void SetDA(int iDifficultyArea)
    {
        switch (iDifficultyArea)
        {
            case 1:
                m_GameWndBackground.renderer.material.SetTexture("_MainTex", m_WindowTextures[0]);
                m_PictureSeqScript.SetAlphaMask(m_WindowTextures[0]);
                m_fButtonStarting = 10f;
                m_fInputBtnDistance = 10f;
                m_fDisplayBtnDistance = 10f;
                break;
            case 2:
                m_GameWndBackground.renderer.material.SetTexture("_MainTex", m_WindowTextures[1]);
                m_PictureSeqScript.SetAlphaMask(m_WindowTextures[1]);
                m_fButtonStarting = 15f;
                m_fInputBtnDistance = 10f;
                m_fDisplayBtnDistance = 10f;
                break;
            case 3:
                m_GameWndBackground.renderer.material.SetTexture("_MainTex", m_WindowTextures[2]);
                m_PictureSeqScript.SetAlphaMask(m_WindowTextures[2]);
                m_fButtonStarting = 20f;
                m_fInputBtnDistance = 10f;
                m_fDisplayBtnDistance = 10f;
                break;
            case 4:
                m_GameWndBackground.renderer.material.SetTexture("_MainTex", m_WindowTextures[2]);
                m_PictureSeqScript.SetAlphaMask(m_WindowTextures[2]);
                m_fButtonStarting = 20f;
                m_fInputBtnDistance = 10f;
                m_fDisplayBtnDistance = 10f;
                break;
            case 5:
                m_GameWndBackground.renderer.material.SetTexture("_MainTex", m_WindowTextures[3]);
                m_PictureSeqScript.SetAlphaMask(m_WindowTextures[3]);
                m_fButtonStarting = 25f;
                m_fInputBtnDistance = 10f;
                m_fDisplayBtnDistance = 10f;
                break;
        }
    }

    /// <summary>
    /// Draws again until the result differs from the old category, so two rounds in a row never
    /// share a category.
    /// </summary>
    public void ChangeCategory()
    {
        int iOldCategory = m_iCurrentCategory;
        while (m_iCurrentCategory == iOldCategory)
        {
            m_iCurrentCategory = HelperFunctions.GetRandomNumber(0, 4);
        }
    }

    /// <summary>
    /// Replaces all input buttons with one per entry of iPictures. Each button carries its picture
    /// index as a string callback parameter, which vision_picture_sequence compares with the
    /// expected picture. Buttons start hidden until ShowInputButtons.
    /// </summary>
    public void RenderInputButtons(int[] iPictures)
    {
        float fTempHeight = m_fButtonStarting;
        if (m_arInputButtons == null)
        {
            m_arInputButtons = new Transform[iPictures.Length];
        }
        else
        {
            // The old buttons are destroyed before the array is replaced, so none from the
            // previous round stay in the scene.
            if (m_arInputButtons.Length > 0)
            {
                for (int i = 0; i < m_arInputButtons.Length; i++)
                {
                    Destroy(m_arInputButtons[i].gameObject);
                }
            }

            m_arInputButtons = new Transform[iPictures.Length];
        }

        for (int i = 0; i < iPictures.Length; i++)
        {
            Transform _Inst = (Transform)Instantiate(m_InstanzeButton, m_RootObj.transform.position, m_InstanzeButton.transform.rotation);
            ButtonScript _Script = null;
            _Script = (ButtonScript)_Inst.GetComponent("ButtonScript");
            _Inst.transform.parent = m_RootObj.transform;
            _Script.m_strCallbackParam = iPictures[i].ToString();
            _Script.SetNormalTex();
            // The picture index selects a texture within the current category, so ChangeCategory
            // must run before this call for a new category to appear.
            _Script.SetButtonIconTex(m_arTextureLists[m_iCurrentCategory][iPictures[i]]);
            _Script.SetVisible(false, false);
            m_arInputButtons[i] = _Inst;
            fTempHeight -= m_fInputBtnDistance;
        }

        // Buttons go on fixed anchors by count: 3 use middle 0 to 2; 4 use top 3 and 4, then
        // bottom 3 and 4; 5 use bottom 0 to 2, then top 3 and 4; 6 use top 0 to 2, then bottom 0
        // to 2. The top and bottom arrays need at least five entries for 4 or 5 buttons.
        int iSize = m_arInputButtons.Length;
        for (int i = 0; i < iSize; i++)
        {
            if (iSize == 3)
            {
                m_arInputButtons[i].position = m_AnchorMiddle[i].position;
            }
            else
            {
                if (iSize == 4)
                {
                    if (i < 2)
                    {
                        m_arInputButtons[i].position = m_AnchorTop[i + 3].position;
                    }
                    else
                    {
                        m_arInputButtons[i].position = m_AnchorBottom[i + 1].position;
                    }
                }
                else
                {
                    if (iSize == 5)
                    {
                        if (i < 3)
                        {
                            m_arInputButtons[i].position = m_AnchorBottom[i].position;
                        }
                        else
                        {
                            m_arInputButtons[i].position = m_AnchorTop[i].position;
                        }
                    }
                    else if (i < 3)
                    {
                        m_arInputButtons[i].position = m_AnchorTop[i].position;
                    }
                    else
                    {
                        m_arInputButtons[i].position = m_AnchorBottom[i - 3].position;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the display row with one hidden icon per picture and starts the reveal phase,
    /// during which Update shows the icons one at a time.
    /// </summary>
    public void RenderDisplay(int[] iPictures)
    {
        m_iCurPictureCount = iPictures.Length;
        m_iSequenceSeparator = m_iCurPictureCount;
        // Step between icons: for example, an x distance of 6 between the anchors and 4 pictures
        // give 6 / 4 = 1.5.
        m_fTranslateXIcons = (m_AncorLeftIcons.position.x - m_AncorRightIcons.position.x) / (float)m_iCurPictureCount;
        float fTempHeight = m_fButtonStarting;
        if (m_arDisplayIcons == null)
        {
            m_arDisplayIcons = new Transform[m_iCurPictureCount];
        }
        else
        {
            if (m_arDisplayIcons.Length > 0)
            {
                for (int i = 0; i < m_arDisplayIcons.Length; i++)
                {
                    Destroy(m_arDisplayIcons[i].gameObject);
                }
            }

            m_arDisplayIcons = new Transform[m_iCurPictureCount];
        }

        for (int i = 0; i < m_iCurPictureCount; i++)
        {
            Transform _Inst = (Transform)Instantiate(m_Icon, m_RootObj.transform.position, m_Icon.transform.rotation);
            _Inst.transform.parent = m_RootObj.transform;
            // Offsets are centred on the root. A count of 4 gives i - 2 + 0.5, that is -1.5, -0.5,
            // 0.5 and 1.5 steps. A count of 3 uses integer division and gives i - 1, that is -1, 0
            // and 1 steps.
            if (m_iCurPictureCount % 2 == 0)
            {
                _Inst.transform.Translate(m_fTranslateXIcons * (i - (int)((float)m_iCurPictureCount / 2f) + 0.5f), m_AncorLeftIcons.localPosition.y, -1f * m_AncorLeftIcons.localPosition.z);
            }
            else if (m_iCurPictureCount % 2 == 1)
            {
                _Inst.transform.Translate(m_fTranslateXIcons * (float)(i - m_iCurPictureCount / 2), m_AncorLeftIcons.localPosition.y, -1f * m_AncorLeftIcons.localPosition.z);
            }

            // Each icon gets its own material copy, so the texture set next applies only to this
            // icon.
            Material _Mat = (Material)Instantiate(_Inst.renderer.material);
            _Mat.SetTexture("_MainTex", m_arTextureLists[m_iCurrentCategory][iPictures[i]]);
            _Inst.renderer.material = _Mat;
            _Inst.renderer.enabled = false;
            m_arDisplayIcons[i] = _Inst;
            // GetComponentsInChildren also returns the icon's own Transform, so the loop covers
            // the root renderer too: it gets the m_IconPictures texture and is hidden.
            Component[] componentArray = m_arDisplayIcons[i].GetComponentsInChildren(typeof(Transform));
            Component[] array = componentArray;
            for (int j = 0; j < array.Length; j++)
            {
                Transform _TransformChild = (Transform)array[j];
                if (_TransformChild.renderer != null)
                {
                    // Example: category 2, picture 4 reads m_IconPictures[2 * 6 + 4] =
                    // m_IconPictures[16].
                    _TransformChild.renderer.material.SetTexture("_MainTex", m_IconPictures[m_iCurrentCategory * 6 + iPictures[i]]);
                    _TransformChild.renderer.enabled = false;
                }
            }

            fTempHeight -= m_fDisplayBtnDistance;
        }

        // Neither m_fTimeCounter nor m_iCurBtnShow is reset here; a completed reveal and wait
        // leaves both at 0 for the next round.
        m_bDisplayTimerEnabled = true;
    }

    /// <summary>
    /// Fades and scales out the icons before m_iSequenceSeparator. Update calls this when the
    /// buttons appear, while the separator still equals the full count.
    /// </summary>
    public void FadeOutSequence()
    {
        for (int i = 0; i < m_iSequenceSeparator; i++)
        {
            m_FadeOutScript_Icons.AddAnimObj(m_arDisplayIcons[i], true);
            m_ScaleOutScript_Icons.AddAnimObj(m_arDisplayIcons[i], true);
        }

        m_FadeOutScript_Icons.StartAnimation();
        m_ScaleOutScript_Icons.StartAnimation();
    }

    /// <summary>
    /// Removes the whole round. Icons before the separator use the icon fade script, and icons
    /// re-shown by ShowSequence use m_FadeOutScript2_Buttons. Every input button uses the button
    /// fade and scale scripts. All five animations start only after everything is queued.
    /// </summary>
    public void ClearDisplay()
    {
        for (int i = 0; i < m_iSequenceSeparator; i++)
        {
            m_FadeOutScript_Icons.AddAnimObj(m_arDisplayIcons[i], true);
            m_ScaleOutScript_Icons.AddAnimObj(m_arDisplayIcons[i], true);
        }

        for (int i = m_iSequenceSeparator; i < m_iCurPictureCount; i++)
        {
            m_FadeOutScript2_Buttons.AddAnimObj(m_arDisplayIcons[i], true);
            m_ScaleOutScript_Icons.AddAnimObj(m_arDisplayIcons[i], true);
        }

        for (int i = 0; i < m_arInputButtons.Length; i++)
        {
            m_FadeOutScript_Buttons.AddAnimObj(m_arInputButtons[i], true);
            m_ScaleOutScript_Buttons.AddAnimObj(m_arInputButtons[i], true);
        }

        m_FadeOutScript_Buttons.StartAnimation();
        m_FadeOutScript2_Buttons.StartAnimation();
        m_ScaleOutScript_Buttons.StartAnimation();
        m_FadeOutScript_Icons.StartAnimation();
        m_ScaleOutScript_Icons.StartAnimation();
    }

    /// <summary>
    /// Makes every input button visible and broadcasts StartAnimation to each button and its
    /// children.
    /// </summary>
    public void ShowInputButtons()
    {
        for (int i = 0; i < m_arInputButtons.Length; i++)
        {
            ButtonScript _Btn = (ButtonScript)m_arInputButtons[i].GetComponent("ButtonScript");
            _Btn.SetVisible(true, true);
            m_arInputButtons[i].BroadcastMessage("StartAnimation");
        }
    }

    /// <summary>
    /// Reveals one display icon and its child renderers; the game logic calls this when the player
    /// presses the matching picture.
    /// </summary>
    public void ShowDisplayButton(int iDisplayButtonNr)
    {
        m_arDisplayIcons[iDisplayButtonNr].renderer.enabled = true;
        m_arDisplayIcons[iDisplayButtonNr].BroadcastMessage("StartAnimation");
        Component[] componentArray = m_arDisplayIcons[iDisplayButtonNr].GetComponentsInChildren(typeof(Transform));
        Component[] array = componentArray;
        for (int i = 0; i < array.Length; i++)
        {
            Transform _TransformChild = (Transform)array[i];
            if (_TransformChild.renderer != null)
            {
                _TransformChild.renderer.enabled = true;
            }
        }
    }

    private void Update()
    {
        if (m_bPause)
        {
            return;
        }

        // Reveal phase: icon k appears once the counter exceeds k * 0.75 s, so icon 0 shows on the
        // first unpaused frame and icon 2 after 1.5 s. At most one icon appears per frame, even if
        // a slow frame passes several thresholds.
        if (m_bDisplayTimerEnabled)
        {
            m_fTimeCounter += Time.deltaTime;
            if (m_fTimeCounter > (float)m_iCurBtnShow * 0.75f)
            {
                m_arDisplayIcons[m_iCurBtnShow].renderer.enabled = true;
                Component[] componentArray = m_arDisplayIcons[m_iCurBtnShow].GetComponentsInChildren(typeof(Transform));
                Component[] array = componentArray;
                for (int i = 0; i < array.Length; i++)
                {
                    Transform _TransformChild = (Transform)array[i];
                    if (_TransformChild.renderer != null)
                    {
                        _TransformChild.renderer.enabled = true;
                    }
                }

                m_arDisplayIcons[m_iCurBtnShow].BroadcastMessage("StartAnimation");
                // After the last icon, control passes to the wait phase with the counter and icon
                // index reset.
                if (m_iCurBtnShow == m_arDisplayIcons.Length - 1)
                {
                    m_bDisplayTimerEnabled = false;
                    m_bInputTimerEnabled = true;
                    m_fTimeCounter = 0f;
                    m_iCurBtnShow = 0;
                }
                else
                {
                    m_iCurBtnShow++;
                }
            }
        }

        if (m_bInputTimerEnabled)
        {
            m_fTimeCounter += Time.deltaTime;
            // After 1.5 s of waiting, the row fades out and the buttons appear. Both flags are
            // then false, so InputAllowed returns true.
            if (m_fTimeCounter > 1.5f)
            {
                m_fTimeCounter = 0f;
                FadeOutSequence();
                ShowInputButtons();
                m_bInputTimerEnabled = false;
            }
        }
    }

    /// <summary>
    /// Re-shows the icons from iSequenceStart to the end at scale 100 and alpha 0.5, which are the
    /// pictures the player had not yet entered. The start is kept in m_iSequenceSeparator so that
    /// ClearDisplay fades these icons with their own script.
    /// </summary>
    public void ShowSequence(int iSequenceStart)
    {
        m_iSequenceSeparator = iSequenceStart;
        for (int i = iSequenceStart; i < m_arDisplayIcons.Length; i++)
        {
            m_arDisplayIcons[i].renderer.enabled = true;
            m_arDisplayIcons[i].localScale = new Vector3(100f, 100f, 100f);
            Color _Col = m_arDisplayIcons[i].renderer.material.color;
            _Col.a = 0.5f;
            m_arDisplayIcons[i].renderer.material.color = _Col;
            Component[] componentArray = m_arDisplayIcons[i].GetComponentsInChildren(typeof(Transform));
            Component[] array = componentArray;
            for (int j = 0; j < array.Length; j++)
            {
                Transform _TransformChild = (Transform)array[j];
                if (_TransformChild.renderer != null)
                {
                    _TransformChild.renderer.enabled = true;
                    Color _ColChild = array[j].renderer.material.color;
                    _ColChild.a = 0.5f;
                    _TransformChild.renderer.material.color = _ColChild;
                }
            }
        }
    }

    /// <summary>
    /// Gives input button i its "true" texture through its ButtonScript.
    /// </summary>
    public void ShowCorrectButton(int i)
    {
        ButtonScript _Btn = (ButtonScript)m_arInputButtons[i].GetComponent("ButtonScript");
        _Btn.SetTrueFalseTex(true);
    }

    /// <summary>
    /// Gives input button i its "false" texture through its ButtonScript.
    /// </summary>
    public void ShowFalseButton(int i)
    {
        ButtonScript _Btn = (ButtonScript)m_arInputButtons[i].GetComponent("ButtonScript");
        _Btn.SetTrueFalseTex(false);
    }
}
