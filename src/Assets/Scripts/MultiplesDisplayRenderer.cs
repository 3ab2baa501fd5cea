/*
 * Builds a centred grid of button objects from a prefab and drives their highlighting and fade or
 * scale animations by picture number. RenderButtons must run first, because every other method
 * walks m_arButtonGrid, which stays null until then. Buttons are found by comparing each button's
 * icon texture name with the name of m_arTextures[picture], so both buttons of a pair match the
 * same picture number. m_IsAlreadyFadedList remembers which pictures were queued to fade out as
 * found pairs, so that RemoveObjectsFromScript can later route those buttons to a separate
 * fade-out script.
 */
using UnityEngine;

public class MultiplesDisplayRenderer : MonoBehaviour
{
	//1.Verwaltung von Daten
	public Texture[] m_arTextures = new Texture[30];
	public Texture m_ButtonHighlightTexture;
	
	//2.Game-Objekte
	public GameObject m_InstanzeButton;
	public GameObject m_RootObj;
	public Transform m_Anchor;

	public AnimFading m_FadeOutScript;
	public AnimFading m_FadeInScript;
	public AnimScaling m_ScaleOutScript;
	public AnimScaling m_ScaleInScript;
	public AnimFading m_FadeOutPairButtonScript;
	public AnimFading m_LastFadeOutAlreadyFadeButtonsScript;

	public static string s_robolegleft = "qq=4";

	//3.Logikvariablen
	private int m_iCurrentTexture;
	/// <summary>
	/// Buttons are stored in creation order. A button's slot here is the button index carried in
	/// its callback parameter.
	/// </summary>
	private GameObject[] m_arButtonGrid;
	
    /// <summary>
    /// Spacing between neighbouring buttons, used to offset each column and row from the anchor.
    /// </summary>
    private float m_fBtnDistanceX = 16.0f;
    private float m_fBtnDistanceY = 16.0f;

    /// <summary>
    /// Gets one entry per matching button, so a picture appears more than once; only Contains reads
    /// the list, so the duplicates do not matter.
    /// </summary>
    private System.Collections.Generic.List<int> m_IsAlreadyFadedList = new System.Collections.Generic.List<int>();

	void Update()
	{
		
	}

	//2.Button-Updates
	
	public void DisableButtons( int iTextureNum ) 
	{
	    // Hides every button that shows the given picture, not just one.
	    for (int i = 0; i < m_arButtonGrid.Length; ++i)
	    {
	        GameObject obj = m_arButtonGrid[i];

	        ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
	        if(btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name)
            {
	            btnScript.SetVisible(false, false);
            }
	    }
	}

    /// <summary>
    /// Queues every button showing the picture onto the pair fade-out script and starts that
    /// animation at once. The picture is also recorded so cleanup can tell it was already faded.
    /// </summary>
    public void FadeOutPairButton(int iTextureNum)
    {
        for (int i = 0; i < m_arButtonGrid.Length; ++i)
        {
            GameObject obj = m_arButtonGrid[i];

            ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
            if (btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name)
            {
                m_FadeOutPairButtonScript.AddAnimObj(obj.transform, true);
                m_IsAlreadyFadedList.Add(iTextureNum);
            }
        }

        m_FadeOutPairButtonScript.StartAnimation();
    }

    /// <summary>
    /// Does the same matching as FadeOutPairButton but uses the main fade-out script, and it does
    /// not start the animation itself.
    /// </summary>
    public void FadeCompleteOut(int iTextureNum)
    {
        for (int i = 0; i < m_arButtonGrid.Length; ++i)
        {
            GameObject obj = m_arButtonGrid[i];

            ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
            if (btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name)
            {
                m_FadeOutScript.AddAnimObj(obj.transform, true);
                m_IsAlreadyFadedList.Add(iTextureNum);
            }
        }
    }

    /// <summary>
    /// Applies the true/false texture to each button of the picture. It also starts the pair
    /// fade-out script, which only animates objects already queued there.
    /// </summary>
    public void HighlightPairButton(int iTextureNum)
    {
        for (int i = 0; i < m_arButtonGrid.Length; ++i)
        {
            GameObject obj = m_arButtonGrid[i];

            ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
            if (btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name)
            {
                btnScript.SetTrueFalseTex(true);
            }
        }

        m_FadeOutPairButtonScript.StartAnimation();
    }

    public void RemoveObjectsFromScript(int iTextureNum)
    {
        for (int i = 0; i < m_arButtonGrid.Length; ++i)
        {
            GameObject obj = m_arButtonGrid[i];

            ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
            // Only buttons that were pressed correctly and were recorded as faded are moved out of
            // the shared fade and scale scripts. This keeps them from being animated twice when
            // cleanup starts them on the separate script.
            if (btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name && btnScript.m_TexPressed.name == btnScript.m_TexCorrect.name && m_IsAlreadyFadedList.Contains(iTextureNum))
            {
                m_FadeOutScript.RemoveAnimObj(obj.transform);
                m_ScaleOutScript.RemoveAnimObj(obj.transform);

                m_LastFadeOutAlreadyFadeButtonsScript.AddAnimObj(obj.transform, true);
            }
        }
    }

    /// <summary>
    /// These buttons stay queued in the main fade-out script, so they fade without shrinking.
    /// </summary>
    public void RemoveObjectsFromScaleScript(int iTextureNum)
    {
        for (int i = 0; i < m_arButtonGrid.Length; ++i)
        {
            GameObject obj = m_arButtonGrid[i];

            ButtonScript btnScript = (ButtonScript)obj.GetComponent("ButtonScript");
            if (btnScript.m_TexIcon.name == m_arTextures[iTextureNum].name && btnScript.m_TexPressed.name == btnScript.m_TexCorrect.name)
            {
                m_ScaleOutScript.RemoveAnimObj(obj.transform);
            }
        }
    }

    public void FadeOutPressedButtons()
    {
        m_LastFadeOutAlreadyFadeButtonsScript.StartAnimation();
    }

    public void RenderButtons(int iRows, int iCols, int[] iPictures)
	{
        //Vorhandene Buttons erst löschen
        if (m_arButtonGrid == null)
        {
            // The array is sized from iPictures, but the loops below fill iRows*iCols slots.
            // iPictures therefore needs at least that many entries.
            m_arButtonGrid = new GameObject[iPictures.Length];
        }
        else
        {
            if (m_arButtonGrid.Length > 0)
            {
                for (int i = 0; i < m_arButtonGrid.Length; ++i)
                {
                    Destroy( m_arButtonGrid[i] );
                }
            }

            m_arButtonGrid = new GameObject[iPictures.Length];
        }
        // Faded-pair records belong to the previous grid and are cleared together with its
        // buttons.
        m_IsAlreadyFadedList.Clear();

        // m_iCurrentTexture serves both as the running button index and as the position in
        // iPictures.
        m_iCurrentTexture = 0;
		//Buttons erstellen für alle Bilder
		for (int i = 0; i < iRows; i++)
		{
			for (int j = 0; j < iCols; j++)
			{
				GameObject newButton	= (GameObject)Instantiate(m_InstanzeButton, m_Anchor.position, m_InstanzeButton.transform.rotation);
				
				newButton.transform.parent = m_RootObj.transform;
				
				newButton.transform.position = m_Anchor.position;
                // The offsets centre the grid on the anchor. For example, with iCols = 4 and a
                // spacing of 16, column 0 gets (-1.5 + 0) * 16 = -24 and column 3 gets 24.
                // Translate also moves each button 1 unit along z.
                float fMoveX = ((-((float)iCols - 1) / 2.0f) + j) * m_fBtnDistanceX;
                float fMoveY = ((-((float)iRows - 1) / 2.0f) + i) * m_fBtnDistanceY;
                newButton.transform.Translate(fMoveX, fMoveY, 1);

				ButtonScript scrButton = (ButtonScript)newButton.GetComponent("ButtonScript");
				// The parameter has the form "buttonIndex#pictureNumber", for example "5#17".
				// OnButtonPressed splits it on '#'.
				scrButton.m_strCallbackParam = m_iCurrentTexture.ToString() + "#" + iPictures[m_iCurrentTexture].ToString();
				scrButton.SetButtonIconTex(m_arTextures[iPictures[m_iCurrentTexture]]);

				m_arButtonGrid[m_iCurrentTexture] = newButton;
				m_iCurrentTexture++;							
			}
		}
	}

	public void AddGameObjectsToScript()
	{
		// Every button is registered with all four animation scripts. This runs for each new round
		// and again during cleanup, which then removes some buttons again.
		foreach(GameObject obj in m_arButtonGrid)
		{
			m_FadeInScript.AddAnimObj(obj.transform, true);
			m_FadeOutScript.AddAnimObj(obj.transform, true);
			m_ScaleInScript.AddAnimObj(obj.transform, true);
			m_ScaleOutScript.AddAnimObj(obj.transform, true);
		}
	}

	//3.Logieupdates

	public void HighlightButton(int iButtonIdx, bool flag)
    {
		// Sets the true/false texture for a single button by grid index and makes that button
		// visible.
		GameObject newButton	= m_arButtonGrid[iButtonIdx];
		ButtonScript scrButton	= (ButtonScript)newButton.GetComponent("ButtonScript");

        scrButton.SetTrueFalseTex(flag);
        scrButton.SetVisible(true, false);
    }
	
}
