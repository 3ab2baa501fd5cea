/*
 * Runs the rules of the picture-sequence round. Each challenge picks distinct picture indices for
 * the input buttons, builds a display sequence from them according to the difficulty, and passes
 * both to PictureRenderer, which shows the sequence and then the buttons. Presses arrive through
 * ButtonDown and are checked in order against the sequence. A full match ends the challenge as a
 * success; any wrong press re-shows the remaining icons and ends it as a failure. The timer starts
 * from Update once the renderer has finished its reveal.
 */
using System.Collections.Generic;
using UnityEngine;

public class vision_picture_sequence : GameLogicBase
{
    public PictureRenderer m_PicRenderScript;

    public static string s_bird9 = "jrtxL";

    /// <summary>
    /// Position in m_iDisplayPictures that the next press must match.
    /// </summary>
    private int m_iCurrentPicture;

    private int[] m_iDisplayPictures;

    private int[] m_iInputPictures;

    private bool m_bInputAllowed;

    /// <summary>
    /// Input pictures not yet placed in the display sequence; the display builders remove entries
    /// as they use them.
    /// </summary>
    private List<int> m_UsedInputPictures;

    /// <summary>
    /// Stops the timer from being started twice in one challenge; NextChallenge clears it.
    /// </summary>
    private bool m_bTimerStartedLocal;

    /// <summary>
    /// Waits until the renderer's reveal and wait phases are over, then fades in and starts the
    /// timer once.
    /// </summary>
    void Update()
    {
        if (!m_bTimerStartedLocal && m_PicRenderScript.InputAllowed() && m_TimerScript != null)
        {
            m_bTimerStartedLocal = true;
            m_TimerScript.FadeTimerIn();
            StartTimer();
        }
    }

    public override void PrepareGame()
    {
    }

    public override void StartGame()
    {
        m_bTimerDefaultStartUp = false;
        NextChallenge();
    }

    public override void Pause()
    {
        m_PicRenderScript.Pause();
    }

    public override void Resume()
    {
        m_PicRenderScript.Resume();
    }

    public override void CleanupChallenge(float fDelay)
    {
        m_PicRenderScript.ClearDisplay();
    }

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }

    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        OnInputPicture(strCallbackParam);
    }

    public void OnInputPicture(string strParam)
    {
        // Rejects a press that arrives after the index has run past the sequence.
        if (m_iCurrentPicture >= m_iDisplayPictures.Length)
        {
            Debug.LogError("picture index out of range: " + m_iCurrentPicture);
            return;
        }

        if (m_PicRenderScript.InputAllowed() && m_bInputAllowed)
        {
            // Callback parameters are picture indices written with ToString by RenderInputButtons,
            // so the string comparison matches equal indices.
            if (strParam == m_iDisplayPictures[m_iCurrentPicture].ToString())
            {
                m_PicRenderScript.ShowDisplayButton(m_iCurrentPicture);
                // Example: with a sequence of length 4, a correct press at index 3 completes the
                // challenge; correct presses at 0 to 2 only advance the index.
                if (m_iCurrentPicture + 1 == m_iDisplayPictures.Length)
                {
                    Debug.Log("challenge completed");
                    m_iCurrentPicture = 0;
                    m_bInputAllowed = false;
                    ChallengeCompleted(true, true);
                }
                else
                {
                    m_iCurrentPicture++;
                }
            }
            else
            {
                // Keeps the last display position that holds the pressed picture, or 0 if the
                // picture is not in the sequence.
                int _iInputNr = System.Convert.ToInt32(strParam);
                int iArrayPosition = 0;
                for (int i = 0; i < m_iDisplayPictures.Length; i++)
                {
                    if (m_iDisplayPictures[i] == _iInputNr)
                    {
                        iArrayPosition = i;
                    }
                }

                m_PicRenderScript.ShowFalseButton(iArrayPosition);
                m_PicRenderScript.ShowCorrectButton(iArrayPosition);
                // Shows the icons the player had not yet reached, dimmed.
                m_PicRenderScript.ShowSequence(m_iCurrentPicture);
                m_iCurrentPicture = 0;
                m_bInputAllowed = false;
                ChallengeCompleted(false, true);
            }
        }
    }

    /// <summary>
    /// Draws iInputButtonCount different pictures from 0 to 5 without replacement. NextChallenge
    /// caps the count at 6, so the pool of six is never overdrawn.
    /// </summary>
    private void CreateInputButtons(int iInputButtonCount)
    {
        List<int> iPool = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            iPool.Add(i);
        }

        m_UsedInputPictures = new List<int>();
        m_iInputPictures = new int[iInputButtonCount];
        for (int i = 0; i < iInputButtonCount; i++)
        {
            int index = HelperFunctions.GetRandomNumber(0, iPool.Count);
            int _Pic = iPool[index];
            iPool.RemoveAt(index);
            m_iInputPictures[i] = _Pic;
            m_UsedInputPictures.Add(_Pic);
        }
    }

    /// <summary>
    /// Fills m_iDisplayPictures from iIndex onward. It adds iThirdCount pictures three times each,
    /// then iTwiceCount pictures twice each, each kind only if all its groups fit. Then it adds
    /// single copies of the unused pictures and shuffles. No picture is used by more than one
    /// group.
    /// </summary>
    private void CreateDisplayButtons(ref int iIndex, int iTwiceCount, int iThirdCount)
    {
        if (iThirdCount > 0 && m_iDisplayPictures.Length - iIndex >= iThirdCount * 3)
        {
            for (int i = 0; i < iThirdCount; i++)
            {
                FillWithRepeatingPicture(3, ref iIndex);
            }
        }

        if (iTwiceCount > 0 && m_iDisplayPictures.Length - iIndex >= iTwiceCount * 2)
        {
            for (int i = 0; i < iTwiceCount; i++)
            {
                FillWithRepeatingPicture(2, ref iIndex);
            }
        }

        int _Debug = 0;
        // Example: length 6, four input pictures and one pair: the pair fills 2 slots and uses one
        // picture, the other three pictures fill 3 slots, and the last slot keeps the 0 it had
        // when the array was created.
        while (iIndex < m_iDisplayPictures.Length && m_UsedInputPictures.Count > 0)
        {
            int rand = HelperFunctions.GetRandomNumber(0, m_UsedInputPictures.Count);
            m_iDisplayPictures[iIndex] = m_UsedInputPictures[rand];
            m_UsedInputPictures.RemoveAt(rand);
            iIndex++;
            _Debug++;
        }

        HelperFunctions.ShuffleArray(ref m_iDisplayPictures);
    }

    /// <summary>
    /// Difficulty 1: three buttons, each shown exactly once in random order. This replaces the
    /// buttons and sequence that NextChallenge built before its switch.
    /// </summary>
    private void CreateLowestDifficulty()
    {
        CreateInputButtons(3);
        m_iDisplayPictures = new int[3];
        for (int i = 0; i < m_iInputPictures.Length; i++)
        {
            m_iDisplayPictures[i] = m_iInputPictures[i];
        }

        HelperFunctions.ShuffleArray(ref m_iDisplayPictures);
    }

    /// <summary>
    /// Writes one randomly chosen remaining picture iRepeatingPictureCount times and removes it
    /// from the pool. If the repeats would not fit, nothing is written or removed.
    /// </summary>
    private void FillWithRepeatingPicture(int iRepeatingPictureCount, ref int iIndex)
    {
        int rand = HelperFunctions.GetRandomNumber(0, m_UsedInputPictures.Count);
        if (iRepeatingPictureCount > 0 && iRepeatingPictureCount <= m_iDisplayPictures.Length - iIndex)
        {
            for (int i = 0; i < iRepeatingPictureCount; i++)
            {
                m_iDisplayPictures[iIndex] = m_UsedInputPictures[rand];
                iIndex++;
            }

            m_UsedInputPictures.RemoveAt(rand);
        }
    }

    public override void NextChallenge()
    {
        m_PicRenderScript.ChangeCategory();
        m_bTimerStartedLocal = false;
        // Values are read per difficulty from the gameplay parameters; the display length and the
        // button count are capped at 6, the number of pictures per category.
        int iDoubleCount = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "double_count"));
        int iTripleCount = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "triple_count"));
        int iDisplaySeqLength = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "disp_seq_length"));
        int iInputButtonments = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "btn_seq_length"));
        if (iDisplaySeqLength > 6)
        {
            iDisplaySeqLength = 6;
        }

        if (iInputButtonments > 6)
        {
            iInputButtonments = 6;
        }

        CreateInputButtons(iInputButtonments);
        m_iDisplayPictures = new int[iDisplaySeqLength];
        int _Debug = 0;
        // Random numbers of pairs and triples, each with the configured count plus one as upper
        // bound; triples are used only at difficulty 4.
        int iDoubTemp = HelperFunctions.GetRandomNumber(0, iDoubleCount + 1);
        int iTripTemp = HelperFunctions.GetRandomNumber(0, iTripleCount + 1);
        switch (m_iDifficulty)
        {
            case 1:
                CreateLowestDifficulty();
                break;
            case 2:
                CreateDisplayButtons(ref _Debug, iDoubTemp, 0);
                break;
            case 3:
                CreateDisplayButtons(ref _Debug, iDoubTemp, 0);
                break;
            case 4:
                CreateDisplayButtons(ref _Debug, iDoubTemp, iTripTemp);
                break;
            case 5:
                CreateDisplayButtons(ref _Debug, iDoubTemp, 0);
                break;
        }

        // SetDA runs first so that this difficulty's background is in place before the new buttons
        // and icons are built.
        m_PicRenderScript.SetDA(m_iDifficulty);
        m_PicRenderScript.RenderInputButtons(m_iInputPictures);
        m_PicRenderScript.RenderDisplay(m_iDisplayPictures);
        m_bInputAllowed = true;
    }

    /// <summary>
    /// Re-shows, dimmed, the icons from the current position to the end.
    /// </summary>
    public override void ShowAnswers()
    {
        m_PicRenderScript.ShowSequence(m_iCurrentPicture);
    }
}
