/*
 * Runs a memory round in which pictures are shown on buttons at random anchors, hidden after a
 * countdown, and must then be pressed in ascending order of their size value. NextChallenge
 * rebuilds the round: CleanUp, FillTextureList, reading gameplay params, FillChallengeTextureSet,
 * TakeRandomTextures, PositionButton, then the intro animations. Update counts m_fVanishTime down
 * and starts each icon's fade-out; the fade-out animation calls back "EnableInput", which unlocks
 * ButtonDown and starts the timer. ButtonDown compares the pressed size with every unactivated
 * field and ends the round on the first out-of-order press or once m_iMaxPictures correct presses
 * are counted.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Mem_Smallest_Tallest : GameLogicBase
{
    /// <summary>
    /// The nested Field class keeps buttons in a fixed array of MAX_BUTTONS slots, so
    /// m_iMaxPictures from the gameplay params must not exceed 8.
    /// </summary>
    private const int MAX_GRIDSIZE = 4;
    private const int MAX_BUTTONS = 2 * MAX_GRIDSIZE;
    private const string BACKGROUND_REFERENCE_NAME = "BackgroundGameReference";
    private const float VANISHING_TIME = 20.0f;

    public Texture[] m_TextureSet1;
    public Texture[] m_TextureSet2;
    public Texture[] m_TextureSet3;

    public Texture2D m_TexNormalButton;
    public Texture2D m_TexHoverButton;
    public Texture2D m_TexPressedButton;

    /// <summary>
    /// Seven slots, filled from one of the three public sets; a field's size value is the index its
    /// texture had in this array.
    /// </summary>
    private Texture2D[] m_ChallengeTextureSet;
    /// <summary>
    /// Texture indices still available for the current round; on difficulty above 2 each pick is
    /// removed so no picture repeats.
    /// </summary>
    private List<int> m_iTakenTexture;

    public Transform m_Button = null;
    public Transform[] m_Anchors = null;
    private List<Transform> m_AnchorsForPosition = null;

    /// <summary>
    /// Unused slots stay null, which is why every loop over this array checks for null first.
    /// </summary>
    private Field[] m_Fields;

    private bool m_bIsInputPossible;
    private int m_iOldSize;
    /// <summary>
    /// Size of the last correctly pressed picture; starts at -1 so any size 0 or above is accepted
    /// as the first press.
    /// </summary>
    private int m_iCorrectFields;

    /// <summary>
    /// Seconds left until the icons start fading; it keeps falling below zero after that, but
    /// m_bPicsVanished stops the fade from being triggered twice.
    /// </summary>
    private float m_fVanishTime;
    private bool m_bPicsVanished;

    private int m_iMaxPictures;
    private int m_iMaxAnchors;

    private bool m_isFirstStarted;

    private bool m_bIsPaused;
    private bool m_bIsTimerStarted;

    private bool m_bWrongAnswer;

    /// <summary>
    /// Frame tick that does nothing but drive the vanish countdown; pausing freezes the countdown
    /// by subtracting zero.
    /// </summary>
    void Update()
    {
        m_fVanishTime -= m_bIsPaused ? 0.0f : Time.deltaTime;

        if (!m_bIsPaused && m_fVanishTime <= 0.0f && m_bPicsVanished == false && m_Fields != null)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
                {
                    m_Fields[i].PlayAnimFadeOutIcon();
                }
            }
            m_bPicsVanished = true;
        }
    }

    /// <summary>
    /// Besides stopping the timer, halts any running icon fade-out and has each field remember its
    /// current fade colour so Resume can continue from it.
    /// </summary>
    public override void Pause()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }
        m_bIsPaused = true;

        if (m_Fields != null)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
                {
                    m_Fields[i].PauseAnimationOut();
                }
            }
        }
    }

    /// <summary>
    /// The fade-out is restarted only while the pictures are vanishing and EnableInput has not yet
    /// run (m_bIsTimerStarted false); once input is enabled the fade has finished and must not be
    /// replayed.
    /// </summary>
    public override void Resume()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }
        m_bIsPaused = false;

        if (m_Fields != null && m_bPicsVanished && !m_bIsTimerStarted)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
                {
                    m_Fields[i].ResumeFadeOutIcon();
                }
            }
        }
    }

    /// <summary>
    /// Setting m_bPicsVanished true here keeps Update from fading icons before the first
    /// NextChallenge has created any fields.
    /// </summary>
    public override void PrepareGame()
    {
        m_bTimerDefaultStartUp = false;

        m_Fields = new Field[MAX_BUTTONS];
        m_ChallengeTextureSet = new Texture2D[7];
        m_iTakenTexture = new List<int>();

        m_fVanishTime = 5.0f;
        m_bPicsVanished = true;
    }

    public override void StartGame()
    {
        NextChallenge();
    }

    /// <summary>
    /// Resets all per-round state before CleanUp so that an old fade-out cannot trigger input for
    /// the new round.
    /// </summary>
    public override void NextChallenge()
    {
        int iRandSet = -1;

        m_iMaxAnchors = -1;
        m_iMaxPictures = -1;

        m_bIsInputPossible = false;
        m_iOldSize = -1;
        m_iCorrectFields = 0;
        m_fVanishTime = VANISHING_TIME;
        m_bPicsVanished = false;
        m_bIsTimerStarted = false;
        m_bWrongAnswer = false;

        CleanUp();
        FillTextureList();

        m_iMaxPictures = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Pictures"));
        m_iMaxAnchors = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Max_Anchors"));
        // The Vanish_Time parameter overrides the VANISHING_TIME default assigned above.
        m_fVanishTime = (float)Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Vanish_Time"));

        iRandSet = HelperFunctions.GetRandomNumber(0, 99);
        // Any non-negative draw reduced modulo 3 gives 0, 1 or 2, one value per texture set; for
        // example 47 % 3 = 2 selects m_TextureSet3.
        iRandSet %= 3;
        FillChallengeTextureSet(iRandSet);

        // Must run after FillTextureList and FillChallengeTextureSet, because it reads both the
        // index list and the copied textures.
        TakeRandomTextures(m_iMaxPictures);

        PositionButton();

        for (int i = 0; i < m_Fields.Length; i++)
        {
            if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
            {
                m_Fields[i].PlayAnimationIn();
            }
        }
    }

    /// <summary>
    /// Adds the indices 0 to 6, so right after this call m_iTakenTexture[k] == k.
    /// </summary>
    private void FillTextureList()
    {
        for (int i = 0; i < m_ChallengeTextureSet.Length; i++)
        {
            m_iTakenTexture.Add(i);
        }
    }

    /// <summary>
    /// Array.CopyTo throws if the chosen set has more than seven textures; with fewer, the trailing
    /// slots stay null.
    /// </summary>
    private void FillChallengeTextureSet(int iSet)
    {
        switch (iSet)
        {
            case 0:
                m_TextureSet1.CopyTo(m_ChallengeTextureSet, 0);
                break;
            case 1:
                m_TextureSet2.CopyTo(m_ChallengeTextureSet, 0);
                break;
            case 2:
                m_TextureSet3.CopyTo(m_ChallengeTextureSet, 0);
                break;
        }
    }

    /// <summary>
    /// Instantiates one button per picture and picks its texture; the index list position chosen
    /// here is also the field's size value.
    /// </summary>
    private void TakeRandomTextures(int iMaxPics)
    {
        int i = 0;
        int iIndex = -1;

        Transform btn = null;
        Texture2D tex2d = null;

        int j = 0;

        for (; i < iMaxPics; i++)
        {
            btn = (Transform)Instantiate(m_Button, m_Button.position, m_Button.rotation);
            btn.parent = m_RootObj.transform;

            // Difficulty 1 uses fixed pairs: a draw below 51 gives indices 0 then 4, otherwise 1
            // then 5; every picture after the first gets the second index.
            if (m_iDifficulty == 1)
            {
                iIndex = HelperFunctions.GetRandomNumber(0, 100);
                if (iIndex < 51)
                {
                    if (i == 0)
                    {
                        iIndex = 0;
                    }
                    else
                    {
                        iIndex = 4;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        iIndex = 1;
                    }
                    else
                    {
                        iIndex = 5;
                    }
                }
            }
            else if (m_iDifficulty == 2)
            {
                iIndex = HelperFunctions.GetRandomNumber(0, 100);
                if (iIndex < 51)
                {
                    if (i == 0)
                    {
                        iIndex = 0;
                    }
                    else if (i == 1)
                    {
                        iIndex = 2;
                    }
                    else
                    {
                        iIndex = 4;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        iIndex = 1;
                    }
                    else if (i == 1)
                    {
                        iIndex = 3;
                    }
                    else
                    {
                        iIndex = 5;
                    }
                }
            }
            else
            {
                // Any other difficulty draws freely from the remaining indices; the result is used
                // directly as a position in m_iTakenTexture.
                iIndex = HelperFunctions.GetRandomNumber(0, m_iTakenTexture.Count);
            }

            tex2d = m_ChallengeTextureSet[m_iTakenTexture[iIndex]];

            m_Fields[i] = new Field(btn, tex2d, m_iTakenTexture[iIndex], m_TexNormalButton);
            m_Fields[i].m_script.m_CallbackComponent = this;
            m_Fields[i].m_AnimFadingOutIcon.m_CallbackScript = this;
            m_Fields[i].m_AnimFadingOutIcon.m_strCallbackIdent = "EnableInput";

            if (m_iDifficulty > 2)
            {
                m_iTakenTexture.RemoveAt(iIndex);
            }

            // Caps the loop at 10000 iterations; j counts the same steps as i.
            if (++j > 10000)
            {
                return;
            }
        }
    }

    /// <summary>
    /// Invoked by name through the fade-out animation callback ident set in TakeRandomTextures.
    /// Switching to hover and pressed textures here gives buttons press feedback only after the
    /// pictures are hidden.
    /// </summary>
    private void EnableInput()
    {
        m_bIsInputPossible = true;
        if (m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
        }
        StartTimer();
        m_bIsTimerStarted = true;

        for (int i = 0; i < m_Fields.Length; i++)
        {
            if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
            {
                m_Fields[i].m_script.ChangeTextureSet(m_TexNormalButton, m_TexHoverButton, m_TexPressedButton);
                m_Fields[i].SetIconPlane();
            }
        }
    }

    /// <summary>
    /// Destroys the previous round's button objects before the arrays are replaced, since the fresh
    /// arrays lose all references to them.
    /// </summary>
    private void CleanUp()
    {
        if (m_Fields != null)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                if (m_Fields[i] != null && m_Fields[i].m_FieldButton != null)
                {
                    Destroy(m_Fields[i].m_FieldButton.gameObject);
                }
            }
        }

        if (m_iTakenTexture != null)
        {
            m_iTakenTexture.Clear();
        }

        m_Fields = new Field[MAX_BUTTONS];
        m_iTakenTexture = new List<int>();
        m_ChallengeTextureSet = new Texture2D[7];
    }

    /// <summary>
    /// Assigns each picture a distinct anchor taken from a random permutation; needs m_iMaxPictures
    /// &lt;= m_iMaxAnchors &lt;= m_Anchors.Length.
    /// </summary>
    private void PositionButton()
    {
        int[] array = new int[m_iMaxAnchors];
        array = RandomSequence(array.Length);

        for (int i = 0; i < m_iMaxPictures; i++)
        {
            m_Fields[i].m_FieldButton.position = m_Anchors[array[i]].position;
        }
    }

    /// <summary>
    /// Builds iLength distinct random values by redrawing on any collision. Setting j to -1 makes
    /// the loop increment restart the scan at 0, so the new draw is checked against every slot. The
    /// -1 fill never matches a draw from 0 upward. The draw range must offer at least iLength
    /// distinct values or the retries never end.
    /// </summary>
    private int[] RandomSequence(int iLength)
    {
        int[] xArr = new int[iLength];
        int iRand = -1;

        for (int i = 0; i < xArr.Length; i++)
        {
            xArr[i] = -1;
        }

        for (int i = 0; i < iLength; i++)
        {
            iRand = HelperFunctions.GetRandomNumber(0, m_iMaxAnchors);
            for (int j = 0; j < xArr.Length; j++)
            {
                if (iRand == xArr[j])
                {
                    iRand = HelperFunctions.GetRandomNumber(0, m_iMaxAnchors);
                    j = -1;
                }
            }
            xArr[i] = iRand;
        }
        return xArr;
    }

    /// <summary>
    /// strCallback carries the pressed field's size, set as m_strCallbackParam in the Field
    /// constructor.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallback)
    {
        if (m_bIsInputPossible == false)
        {
            return;
        }

        bool bIsSmaller = true;
        int iSize = Convert.ToInt32(strCallback);

        //check for mistake
        for (int i = 0; i < m_Fields.Length; i++)
        {
            if (m_Fields[i] != null)
            {
                // Any unactivated field with a smaller size means the press was out of order: the
                // round ends as failed, and that smaller picture's icon is shown as a hint.
                // Example: sizes 1, 3, 5 and the player presses 3 while 1 is unactivated.
                if (m_Fields[i].m_bActivated == false && m_Fields[i].m_iSizeOfObject < iSize)
                {
                    bIsSmaller = false;
                    m_bIsInputPossible = false;
                    m_isFirstStarted = true;
                    m_bWrongAnswer = true;
                    ChallengeCompleted(false, true);

                    m_Fields[i].PlayAnimFadeInIcon();
                    return;
                }
                if (m_Fields[i].m_bActivated == false && m_Fields[i].m_iSizeOfObject == iSize && bIsSmaller == false)
                {
                    m_Fields[i].m_script.SetTrueFalseTex(false);
                    m_Fields[i].PlayAnimFadeInIcon();
                    break;
                }
            }
        }

        // A press with the same size as the previous correct one fails iSize > m_iOldSize and is
        // ignored. Example: sizes 1, 3, 5, first press 1; no smaller field, 1 > -1, so the field
        // activates and the count becomes 1.
        if (bIsSmaller && m_iOldSize < iSize)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                // Every field sharing this size is activated together, while the correct count
                // below rises by only one.
                if (m_Fields[i] != null && iSize == m_Fields[i].m_iSizeOfObject)
                {
                    m_Fields[i].m_bActivated = true;
                    m_Fields[i].PlayAnimFadeInIcon();
                }
            }

            if (m_bWrongAnswer == false)
            {
                m_iCorrectFields++;
            }
            m_iOldSize = iSize;
            if (m_iCorrectFields >= m_iMaxPictures)
            {
                m_bIsInputPossible = false;
                m_isFirstStarted = true;
                ChallengeCompleted(true, true);
            }
        }
    }

    public override void ButtonRelease(string strIdent, string strCallback)
    {
        //nothing to do at the moment
    }

    /// <summary>
    /// m_isFirstStarted is set only when ButtonDown ends a round, so buttons play their exit
    /// animation only after a round has been decided there.
    /// </summary>
    public override void CleanupChallenge(float fFadeoutTime)
    {
        if (m_isFirstStarted)
        {
            for (int i = 0; i < m_Fields.Length; i++)
            {
                if (m_Fields[i] != null)
                {
                    m_Fields[i].PlayAnimationOut();
                }
            }
        }
    }

    /// <summary>
    /// Reveals the next expected answer: the unactivated field with the smallest size, marked with
    /// the true texture. Strict &lt; keeps the first field among equal sizes; if all are activated,
    /// nothing is shown.
    /// </summary>
    public override void ShowAnswers()
    {
        int iSmallest = 99999;
        int i = -1;
        int iIndex = -1;

        for (i = 0; i < m_Fields.Length; i++)
        {
            if (m_Fields[i] != null && m_Fields[i].m_bActivated == false && m_Fields[i].m_iSizeOfObject < iSmallest)
            {
                iSmallest = m_Fields[i].m_iSizeOfObject;
                iIndex = i;
            }
        }

        if (iIndex >= 0)
        {
            m_Fields[iIndex].m_script.SetTrueFalseTex(true);
            m_Fields[iIndex].PlayAnimFadeInIcon();
        }
    }

    /// <summary>
    /// Wraps one instantiated button: its picture, size value and the animation components found by
    /// child name on the button prefab.
    /// </summary>
    private class Field
    {
        public Transform m_FieldButton;
        public Texture2D m_Tex;

        public int m_iSizeOfObject;
        public bool m_bActivated;

        public int m_iX;
        public int m_iY;

        public ButtonScript m_script;
        private Texture2D m_ButtonTexNormal;

        private AnimFading m_AnimFadingInButton;
        private AnimFading m_AnimFadingInIcon;
        public AnimFading m_AnimFadingOutIcon;
        private AnimFading m_AnimFadingOutButton;

        private AnimScaling m_AnimScalingInButton;
        private AnimScaling m_AnimScalingInIcon;
        private AnimScaling m_AnimScalingOutButton;

        private AnimRotation m_AnimRotateOutIcon;

        private Color m_cFadingColor;

        /// <summary>
        /// Hides the button and icon renderers until PlayAnimationIn, and gives all three button
        /// states the normal texture so pressing shows no feedback before EnableInput.
        /// </summary>
        public Field(Transform btn, Texture2D tex, int iSize, Texture2D texNormal)
        {
            m_FieldButton = btn;
            m_Tex = tex;
            m_iSizeOfObject = iSize;

            m_bActivated = false;
            m_ButtonTexNormal = texNormal;
            m_script = (ButtonScript)m_FieldButton.GetComponent("ButtonScript");
            // The size travels as a string in the button callback and is parsed back with
            // Convert.ToInt32 in ButtonDown.
            m_script.m_strCallbackParam = Convert.ToString(m_iSizeOfObject);
            m_script.SetButtonIconTex(tex);
            m_script.ChangeTextureSet(m_ButtonTexNormal, m_ButtonTexNormal, m_ButtonTexNormal);

            m_iX = -1;
            m_iY = -1;

            m_AnimFadingOutIcon = (AnimFading)m_FieldButton.Find("AnimFadeOut_Icon").GetComponent("AnimFading");
            m_AnimRotateOutIcon = (AnimRotation)m_FieldButton.Find("AnimRotateOut_Icon").GetComponent("AnimRotation");

            m_AnimFadingInButton = (AnimFading)m_FieldButton.Find("AnimFadeIn_Button").GetComponent("AnimFading");
            m_AnimFadingInIcon = (AnimFading)m_FieldButton.Find("AnimFadeIn_Icon").GetComponent("AnimFading");
            m_AnimScalingInButton = (AnimScaling)m_FieldButton.Find("AnimScaleIn_Button").GetComponent("AnimScaling");
            m_AnimScalingInIcon = (AnimScaling)m_FieldButton.Find("AnimScaleIn_Icon").GetComponent("AnimScaling");

            m_AnimFadingOutButton = (AnimFading)m_FieldButton.Find("AnimFadeOut_Button").GetComponent("AnimFading");
            m_AnimScalingOutButton = (AnimScaling)m_FieldButton.Find("AnimScaleOut_Button").GetComponent("AnimScaling");

            m_FieldButton.GetComponent("MeshRenderer").renderer.enabled = false;
            m_FieldButton.Find("IconPlane").GetComponent("MeshRenderer").renderer.enabled = false;
        }

        /// <summary>
        /// Reassigns the stored picture to the icon plane material's main texture.
        /// </summary>
        public void SetIconPlane()
        {
            m_script.m_IconPlane.renderer.material.SetTexture("_MainTex", m_Tex);
        }

        public void PlayAnimationIn()
        {
            m_FieldButton.GetComponent("MeshRenderer").renderer.enabled = true;
            m_FieldButton.Find("IconPlane").GetComponent("MeshRenderer").renderer.enabled = true;
            m_AnimFadingInButton.StartAnimation();
            m_AnimFadingInIcon.StartAnimation();
            m_AnimScalingInButton.StartAnimation();
            m_AnimScalingInIcon.StartAnimation();
        }

        /// <summary>
        /// Replays only the icon fade-in and scale-in; the button itself is already visible.
        /// </summary>
        public void PlayAnimFadeInIcon()
        {
            m_AnimFadingInIcon.StartAnimation();
            m_AnimScalingInIcon.StartAnimation();
        }

        public void PlayAnimFadeOutIcon()
        {
            m_AnimRotateOutIcon.StartAnimation();
            m_AnimFadingOutIcon.StartAnimation();
        }

        public void PlayAnimationOut()
        {
            m_AnimFadingOutButton.StartAnimation();
            m_AnimScalingOutButton.StartAnimation();
        }

        /// <summary>
        /// Stores the fade colour at the moment of stopping so ResumeFadeOutIcon can continue from
        /// the same transparency.
        /// </summary>
        public void PauseAnimationOut()
        {
            m_AnimRotateOutIcon.StopAnimation();
            m_AnimFadingOutIcon.StopAnimation();
            m_cFadingColor = m_AnimFadingOutIcon.GetFadingColor();
        }

        /// <summary>
        /// Restores the saved colour before restarting, so the fade-out does not begin again from
        /// fully visible.
        /// </summary>
        public void ResumeFadeOutIcon()
        {
            m_AnimFadingOutIcon.SetFadingColor(m_cFadingColor);
            m_AnimRotateOutIcon.StartAnimation();
            m_AnimFadingOutIcon.StartAnimation();
        }

    }
}
