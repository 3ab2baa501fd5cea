using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dropdownscript zur Auswahl d. Loginnamen aus d. vorhandenen Benutzernamen
/// </summary>
public class DropdownScript : LANBEVIAInterface
{
    // internal objects
    public LANBEVIAInterface m_ParentScript;
    /// <summary>
    /// Entries in the order they were added. Each entry's callback parameter is its index here, so
    /// this order must not change while the entries exist.
    /// </summary>
    List<ButtonScript> m_ListEntrys = new List<ButtonScript>();
    WS_ControlCenter m_ControlCenter;

    public ButtonScript m_UpButton;
    public ButtonScript m_DownButton;
    public ButtonScript DropdownButton;
    public ButtonScript m_SelectedEntry;
    public Transform m_Root;
    public Transform m_BottomSliderAnchor;
    public Transform m_TopSliderAnchor;
    public Transform m_BottomTextAnchor;
    public Transform m_TopTextAnchor;
    public Transform m_DropDownBG_Mask;
    public ButtonScript m_Sliderbar;
    /// <summary>
    /// Cloned once per AddEntry call; the reference itself is never put in the list.
    /// </summary>
    public ButtonScript m_EntryReference;

    // a "selectable" value of the dropdown menu
    public TextMesh m_SelectedText;
    // alpha mask textures
    public Texture[] m_AlphaMask;

    bool m_bIsSliderDragged;
    bool m_bAnimateScrolling;

    /// <summary>
    /// Starts true so that the MoveDropDown(false) call in Start passes its same-state check and
    /// moves the parts to their hidden position once. Update does nothing while this is false.
    /// </summary>
    bool m_bActive = true;

    int m_iSelectedItemIndex; 
    /// <summary>
    /// Length of one button scroll in seconds. It is the divisor in Update's per-frame move, so one
    /// animation moves the texts about one row in this time, and it must not be zero.
    /// </summary>
    float m_fStartScrollAnimationTime = 0.25f;
    
    // animated scroll help member
    bool m_bMoveUp;
    /// <summary>
    /// One row height: the span between the text anchors divided by 9, so eight rows fit at top -
    /// k*step for k = 1..8. It is set in Start, and AddEntry places entries by it, so entries must
    /// be added after Start has run.
    /// </summary>
    Vector3 m_StepSize;
    // slider drag help member
    Vector3 m_vOldMousePos;

    // state memebers
    float m_fScrollAnimationTime;
    /// <summary>
    /// 1 minus the index of the entry shown in the top row: 1 puts entry 0 at the top, 0 puts entry
    /// 1 there. SnapToGrid places entry i at row (m_TopEntryIndex + i) below the top text anchor,
    /// and the slider (m_TopEntryIndex - 1) slider steps from the top anchor. The lowest value is 9
    /// - count, which puts the last entry in row 8.
    /// </summary>
    int m_TopEntryIndex = 1;

    // system members
    float m_fSliderBarDistance;
    /// <summary>
    /// Slider travel per row: the slider distance divided by the number of entries beyond eight.
    /// For example, a distance of 2.0 with 12 entries gives 0.5. With exactly eight entries the
    /// divisor is 1 to avoid dividing by zero.
    /// </summary>
    float m_fSliderBarStepSize;
    float m_fTextStepSize;

    // animate scroll member
    float MovedDistance;

    #region setup

    // method of unity script, called after added to game object
    void Start()
    {
        // register the buttons in this dropdown menu
        m_UpButton.m_CallbackComponent = this;
        // Up and down share the ident "scroll"; ButtonDown tells them apart by the callback
        // parameter "up" or "down".
        m_UpButton.m_strIdent = "scroll";
        m_UpButton.m_strCallbackParam = "up";

        // register scrollbar buttons
        m_DownButton.m_strIdent = "scroll";
        m_DownButton.m_strCallbackParam = "down";
        m_DownButton.m_CallbackComponent = this;

        // register drop down button
        DropdownButton.m_CallbackComponent = this;
        DropdownButton.m_strIdent = "drop_down";
        DropdownButton.m_strCallbackParam = string.Empty;

        m_Sliderbar.m_CallbackComponent = this;
        m_Sliderbar.m_strIdent = "slider";
        m_Sliderbar.m_strCallbackParam = string.Empty;

        m_SelectedEntry.m_CallbackComponent = this;
        // Clicking the selected text toggles the list just like the drop-down button, since
        // ButtonRelease handles both idents the same way.
        m_SelectedEntry.m_strIdent = "selected";
        m_SelectedEntry.m_strCallbackParam = string.Empty;

        // remember the difference of two entrys
        m_StepSize = (m_TopTextAnchor.transform.position - m_BottomTextAnchor.transform.position) / 9.0f;

        // calculate the distance of the slider bar
        m_fSliderBarDistance = m_TopSliderAnchor.position.y - m_BottomSliderAnchor.position.y;

        // hide all elements
        MoveDropDown(false);
    }

    // method of unity script, called only if this game object is active
    void Update()
    {
        // if this dropdown menu isnt active, dont do anything
        if (!m_bActive) return;

        // Dragging takes priority over the scroll animation; ButtonDown clears m_bAnimateScrolling
        // when a drag starts.
        if (m_bIsSliderDragged)
        {
            // calculate the distance needed to move texts and slider bar
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_Sliderbar.GetTransform().position.z - Camera.main.transform.position.z));
            // The mouse is projected at the slider's depth from the camera, so its world y can be
            // compared with the slider's. A positive value means the mouse moved up.
            float fMouseMove = -(m_vOldMousePos.y - mousePos.y);
			
			// With no movement there is nothing to do. Returning here also keeps y = 0 out of the
			// bottom-limit branch below.
			if(fMouseMove == 0)
				return;
			
            // animate the mouse wise movement of the slider bar
            // ---------------------------------------------------------------------
            m_Sliderbar.GetTransform().position += new Vector3(0.0f, fMouseMove, 0.0f);
            // dont let the slider bar move out of our area
            if (m_Sliderbar.GetTransform().position.y < m_BottomSliderAnchor.position.y)
                m_Sliderbar.GetTransform().position = m_BottomSliderAnchor.position;
            else if (m_Sliderbar.GetTransform().position.y > m_TopSliderAnchor.position.y)
                m_Sliderbar.GetTransform().position = m_TopSliderAnchor.position;
            // update our last mouse position for next update call
            m_vOldMousePos = mousePos;
            // ---------------------------------------------------------------------

            // calculate the new text position
            float y = (m_fTextStepSize * fMouseMove) / m_fSliderBarStepSize;

            // test if there are less than 8 entrys, because if so no calculation needed  
            bool noCalculation = false;

            // if we drag down
            if (y > 0)
            {
                // When y > 0 the slider moved toward the top anchor and the texts move down, so
                // the first entry is the one that can reach its limit, row 1. Positions are
                // compared after truncating y*10, so an entry within about 0.1 of row 1 counts as
                // already there. If the move would carry it past row 1, the list is snapped to the
                // top instead.
                if ((int)(m_ListEntrys[0].GetTransform().position.y * 10.0f) == (int)((m_TopTextAnchor.position.y - m_StepSize.y) * 10.0f))
                    return;
                else if ((m_ListEntrys[0].GetTransform().position.y + y) <= (m_TopTextAnchor.position.y - m_StepSize.y))
                {
                    // no calculation needed
                    noCalculation = true;
                    // Top of the list.
                    m_TopEntryIndex = 1;
                }
            }
            else
            {
                // The mirror case for texts moving up: the last entry must not rise above row 8,
                // one step above the bottom text anchor.
                if ((int)(m_ListEntrys[m_ListEntrys.Count - 1].GetTransform().position.y * 10.0f) == (int)((m_BottomTextAnchor.position.y + m_StepSize.y) * 10.0f))
                    return;
                else if ((m_ListEntrys[m_ListEntrys.Count - 1].GetTransform().position.y + y) >= (m_BottomTextAnchor.position.y + m_StepSize.y))
                {
                    noCalculation = true;
                    // 9 - count, the lowest top index. For example, 12 entries give -3.
                    m_TopEntryIndex = -m_ListEntrys.Count + 1 + 8;
                }
            }

            // Snapping places the slider and the texts exactly at the limit instead of moving them
            // past it.
            if (noCalculation)
            {
                // snap to grid
                SnapToGrid();
            }
            else
            {
                // move the texts in dependence to the slider bars movement
                for (int i = 0; i < m_ListEntrys.Count; i++)
                    m_ListEntrys[i].GetTransform().position -= new Vector3(0.0f, y, 0.0f);
            }

            SetEntrysVisible();
        }
        // if we are not dragging the slider bar
        else if (m_bAnimateScrolling)
        {
            // update animated scroll step
            float fDeltaTime = Time.deltaTime;
            // update scroll animation duration
            m_fScrollAnimationTime -= fDeltaTime;
            // if end has been reached
            if (m_fScrollAnimationTime < 0)
            {
                fDeltaTime -= m_fScrollAnimationTime;
                m_fScrollAnimationTime = 0;
            }
            // animation finished?
            if (m_fScrollAnimationTime <= 0)
            {
                // On completion this frame's move is still applied below. SnapToGrid then aligns
                // everything to the m_TopEntryIndex set when the scroll started, which absorbs
                // accumulated float drift.
                m_bAnimateScrolling = false;

                // enable scroll buttons
                m_UpButton.SetBlockTex(false);
                m_DownButton.SetBlockTex(false);
            }

            MovedDistance += (m_fSliderBarStepSize * fDeltaTime) / m_fStartScrollAnimationTime;

            float fMoveDist = (m_fSliderBarStepSize * fDeltaTime) / m_fStartScrollAnimationTime;
            if (m_fSliderBarStepSize < MovedDistance)
            {
                fMoveDist = MovedDistance - m_fSliderBarStepSize;
                MovedDistance -= (m_fSliderBarStepSize * fDeltaTime) / m_fStartScrollAnimationTime + fMoveDist;
            }

            // animate the slider bar
            if (m_bMoveUp)
                m_Sliderbar.GetTransform().position += new Vector3(0, fMoveDist, 0);
            else
                m_Sliderbar.GetTransform().position -= new Vector3(0, fMoveDist, 0);

            // dont let the slider bar move out of our area
            if (m_Sliderbar.GetTransform().position.y < m_BottomSliderAnchor.position.y)
                m_Sliderbar.GetTransform().position = m_BottomSliderAnchor.position;
            else if (m_Sliderbar.GetTransform().position.y > m_TopSliderAnchor.position.y)
                m_Sliderbar.GetTransform().position = m_TopSliderAnchor.position;

            // move each text
            for (int i = 0; i < m_ListEntrys.Count; i++)
            {
                // Moving up shifts the texts down, matching m_TopEntryIndex++ in ButtonDown. Over
                // the whole animation the texts travel about one row.
                if (m_bMoveUp)
                    m_ListEntrys[i].GetTransform().position -= new Vector3(0, (m_fTextStepSize * fDeltaTime) / m_fStartScrollAnimationTime, 0);
                else
                    m_ListEntrys[i].GetTransform().position += new Vector3(0, (m_fTextStepSize * fDeltaTime) / m_fStartScrollAnimationTime, 0);
            }

            // snap to grid
            if (!m_bAnimateScrolling)
                SnapToGrid();

            // visibility check for all entrys
            SetEntrysVisible();
        }
    }

    #endregion

    #region lanbevia interface member

    /// <summary>
    /// button release event (if mouse button is up)
    /// </summary>
    /// <param name="strIdent">button identifier</param>
    /// <param name="strCallbackComp">class identifier</param>
    public override void ButtonRelease(string strIdent, string strCallbackComp)
    {
        // Releasing after a drag settles the list on the nearest row. OnGUI does the same for a
        // mouse-up anywhere, and clearing the flag ensures this runs only once.
        if (m_bIsSliderDragged)
        {
            CalculateNearestElement();
            SnapToGrid();
            SetEntrysVisible();

            m_bIsSliderDragged = false;
        }

        // if drop down button has been released
        if (strIdent.Equals("drop_down") || strIdent.Equals("selected"))
        {
            if (!m_bActive)
                ActivateDropDown();
            else
                DeactivateDropDown();
        }
    }
    
    /// <summary>
    /// button pressed event (if mouse button is still down after OnMouseDown())
    /// </summary>
    /// <param name="strIdent">button identifier</param>
    /// <param name="strCallbackParam">callback parameter</param>
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        if (strIdent.Equals("slider"))
        {
            // While this is true, Update follows the mouse instead of animating.
            m_bIsSliderDragged = true;

            // disable drag drop animation
            m_bAnimateScrolling = false;

            // save our mouse move
            m_vOldMousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, m_Sliderbar.GetTransform().position.z - Camera.main.transform.position.z));
        }
        else if (strIdent.Equals("entrys"))
        {
            // The parameter is the list index stored by AddEntry; it must be numeric and inside
            // the list.
            int index = System.Convert.ToInt32(strCallbackParam);

            m_iSelectedItemIndex = index;
            // adjust selected text
            m_SelectedText.text = m_ListEntrys[index].GetButtonText();
            // hide list of items
            DeactivateDropDown();

            // check the selected date for correct day in month value
            m_ParentScript.CheckForCorrectDate();
        }
        else if (strIdent.Equals("scroll"))
        {
            // Both directions share this path, with down as the default.
            m_bMoveUp = false;

            // up scroll?
            if (strCallbackParam.Equals("up"))
            {
                m_bMoveUp = true;
                // reached the top of the drop down list?
                if (m_Sliderbar.GetTransform().position.y >= m_TopSliderAnchor.position.y) return;
                // Scrolling up raises m_TopEntryIndex toward 1. The check above stops it once the
                // slider already sits at the top anchor.
                m_TopEntryIndex++;
            }
            else
            {
                // reached the bottom of the drop down list?
                if (m_Sliderbar.GetTransform().position.y <= m_BottomSliderAnchor.position.y) return;
                // Scrolling down lowers the index, stopping once the slider sits at the bottom
                // anchor.
                m_TopEntryIndex--;
            }
			
            // diable both scroll buttons
            m_UpButton.SetBlockTex(true);
            // Both scroll buttons show the blocked texture until Update ends the animation.
            m_DownButton.SetBlockTex(true);
			
            m_bAnimateScrolling = true;
            // The countdown restarts at the full duration, and Update reduces it by the frame
            // time.
            m_fScrollAnimationTime = m_fStartScrollAnimationTime;
        }
    }

    public override void Exit(bool bRegular) { }

    #endregion

    // get the selected item as a item index
    public int GetSelectedItemIndex() 
    { 
        return m_iSelectedItemIndex; 
    }

    // OnGUI if active (user drag slider bar)
    public void OnGUI()
    {
        // This is only needed during a drag, to catch a left mouse-up that happens off the slider
        // button.
        if (!m_bIsSliderDragged) return;

        // get current event
        Event cEvent = Event.current;

        // if we release the left mouse button while dragging the slider bar
        if (cEvent.type == EventType.mouseUp && cEvent.button == 0 && m_bIsSliderDragged)
        {
            CalculateNearestElement();
            SnapToGrid();
            SetEntrysVisible();

            m_bIsSliderDragged = false;
        }
    }
    
    // get the selected item
    public string GetSelectedItem() 
    { 
        return m_SelectedText.text; 
    }

    #region setup after instantiate (properties of the dropdown like entries and scale)

    // add entry to the dropdown menu list
    public int AddEntry(string strEntryName)
    {
        // create new instance
        Transform newInstance = (Transform)Object.Instantiate(m_EntryReference.GetTransform());
        ButtonScript EntryButtonScript = (ButtonScript)newInstance.GetComponent(typeof(ButtonScript));

        // set button member
        EntryButtonScript.SetButtonText(strEntryName);
        EntryButtonScript.m_CallbackComponent = this;
        EntryButtonScript.m_strIdent = "entrys";
        // The index of the new entry; ButtonDown takes it back as the selected index.
        EntryButtonScript.m_strCallbackParam = m_ListEntrys.Count.ToString();

        // set parent to be the drop down list
        EntryButtonScript.GetTransform().parent = m_Root;

        // set position
        EntryButtonScript.GetTransform().position = m_TopTextAnchor.position - (m_StepSize * (m_ListEntrys.Count + 1));

        // rotate mesh
        EntryButtonScript.GetTransform().Rotate(0, 180, 0);

        // initial scalling
        EntryButtonScript.GetTransform().localScale = new Vector3(1,1,1);

        // deactivate by default
        EntryButtonScript.SetVisible(false, false);

        // add to list
        m_ListEntrys.Add(EntryButtonScript);

        // disable visibility
        m_ListEntrys[m_ListEntrys.Count - 1].SetVisible(false, false);

        // calculate new slider bar step size
        m_fSliderBarStepSize = (m_fSliderBarDistance / (m_ListEntrys.Count == 8 ? 1 : m_ListEntrys.Count - 8));
        // set the new text step size
        m_fTextStepSize = m_StepSize.y;
        
        // return our index
        return m_ListEntrys.Count - 1;
    }

    // set scale of the components of this dropdown
    public void SetScale(Vector3 newScale)
    {
        // scale all texts
        for (int i = 0; i < m_ListEntrys.Count; i++)
            m_ListEntrys[i].GetTransform().localScale = newScale;
    }
    
    // clear all entrys of the list
    public void ClearEntryList()
    {
        // destroy all children
        for (int i = 0; i < m_ListEntrys.Count; i++)
            Destroy(m_ListEntrys[i].GetTransform().gameObject);
		
        // clear list
        m_ListEntrys.Clear();
    }

    #endregion

    #region visibility

    // set the dropdown menu visible
    public void ActivateDropDown()
    {
        // If the list is already shown, other drop-downs are not hidden again and the parts are
        // not moved twice.
        if (m_bActive) return;

        // deactivate all drop down menus first
        m_ParentScript.DeactivateAllDropDowns();

        // set alpha mask
        m_ControlCenter.SetAlphaMask(m_AlphaMask[0]);

        // move drop down menu from 3D background eyecandy to gui eyecandy
        MoveDropDown(true);
        
        // resort the text strings
        SnapToGrid();
        // hide all texts that are no more visible
        SetEntrysVisible();
        
        // this drop down menu is active
        m_bActive = true;
    }

    // make the dropdown menu with all texts hidden (still active)
    public void DeactivateDropDown()
    {
        if (!m_bActive) return;

        // Without a control center only the flag is cleared; the mask and part positions stay as
        // they are. Index 1 is used here and index 0 on show, so m_AlphaMask needs at least two
        // textures.
        if (m_ControlCenter != null)
        {
            // set alpha mask
            m_ControlCenter.SetAlphaMask(m_AlphaMask[1]);

            // move gui members back to drop down menu members
            MoveDropDown(false);
        }
		
        // deactivate the drop down menu
        m_bActive = false;
    }

    // set the controll center script
    public void SetControlCenterScript(WS_ControlCenter script)
    {
        m_ControlCenter = script;
    }

    // move drop down menu from 3D eyecandy to gui eyecandy front
    private void MoveDropDown(bool bVisible)
    {
        // This guard keeps the ±1000 shifts in pairs; a repeated call with the same state would
        // otherwise shift the parts twice.
        if (m_bActive == bVisible) return;

        // Hiding moves the parts 1000 units along x, and showing moves them back by the same
        // amount. Translate works in local space by default.
        Vector3 vMoveOffset = new Vector3(1000.0f, 0.0f, 0.0f);
        if (!bVisible) vMoveOffset *= -1.0f;

        // The flag is set here as well, which both Start and DeactivateDropDown rely on.
        m_bActive = bVisible;

        // set text entry visibility
        for (int i = 0; i < m_ListEntrys.Count; i++)
            m_ListEntrys[i].SetVisible(bVisible, bVisible);

        m_UpButton.GetTransform().Translate(vMoveOffset);
        m_DownButton.GetTransform().Translate(vMoveOffset);
        m_Sliderbar.GetTransform().Translate(vMoveOffset);
        m_DropDownBG_Mask.Translate(vMoveOffset);
        m_Root.renderer.enabled = bVisible;
    }

    // check all entrys for visibility on visible drop down window
    private void SetEntrysVisible()
    {
        // Entries strictly below the top anchor and above the bottom anchor are shown. Rows 1 to 8
        // lie between the anchors, so anything scrolled past them is hidden.
        for (int i = 0; i < m_ListEntrys.Count; i++)
        {
            // entry is above drop down window boundary, because it cant be seen, its safe to disable the shader
            if (m_ListEntrys[i].GetTransform().position.y > m_TopTextAnchor.position.y)
                m_ListEntrys[i].SetVisible(false, false);
            else if (m_ListEntrys[i].GetTransform().position.y > m_BottomTextAnchor.position.y)
                m_ListEntrys[i].SetVisible(true, true);
            // entry is below drop down window boundary, because it cant be seen, its safe to disable the shader
            else
                m_ListEntrys[i].SetVisible(false, false);
        }
    }

    // set the selection index manually
    public void SetSelectedItem(int index)
    {
        // Puts the selected entry in the top row (index 3 gives -2). Positions only change at the
        // next SnapToGrid, for example in ActivateDropDown.
        m_TopEntryIndex = 1-index;
        m_iSelectedItemIndex = index;
        m_SelectedText.text = m_ListEntrys[index].GetButtonText();
    }
    
    #endregion

    #region help methods

    // calculate the entry, that is currently "the nearest one" (after scrolling wiht the slider bar)
    private void CalculateNearestElement()
    {
        // The slider offset below the top anchor in steps, plus 1. For example, a slider 0.7 below
        // with step 0.5 gives -0.4. Subtracting 0.5 and truncating toward zero rounds negative
        // values to the nearest row: -1.4 becomes -1 and -1.6 becomes -2. The exact top value 1 is
        // left unchanged.
        float fTopIndex = (m_Sliderbar.GetTransform().position.y - m_TopSliderAnchor.position.y) / m_fSliderBarStepSize + 1.0f;

        // the last element sould have an offset (is it "nearer" to the top or to the bottom)
        if ((int)fTopIndex != 1)
            fTopIndex -= 0.5f;

        // safe the top index
        m_TopEntryIndex = (int)fTopIndex;
    }

    // align the entrys with the slider bar step size
    private void SnapToGrid()
    {
        // snap to grid - slider bar
        m_Sliderbar.GetTransform().position = m_TopSliderAnchor.position + new Vector3(0, (m_TopEntryIndex - 1) * m_fSliderBarStepSize, 0);

        // snap to grid - text
        for (int i = 0; i < m_ListEntrys.Count; i++)
        {
            // first element of list
            if (m_TopEntryIndex == 1 && i == 0)
                m_ListEntrys[i].GetTransform().position = m_TopTextAnchor.position - new Vector3(0, m_fTextStepSize, 0);
            else if (m_TopEntryIndex == -m_ListEntrys.Count + 1 + 8 && i == m_ListEntrys.Count - 1)
                m_ListEntrys[i].GetTransform().position = m_BottomTextAnchor.position + new Vector3(0, m_fTextStepSize, 0);
            else
                m_ListEntrys[i].GetTransform().position = m_TopTextAnchor.position - new Vector3(0, (m_TopEntryIndex + i) * m_fTextStepSize, 0);
        }
    }

    #endregion
}
