/*
 * Runs a number-sequence exercise. A row of boxes starts with a random start value, and the player
 * types each next value on a numpad. Normally that value is the previous one plus a fixed step; on
 * boxes marked "!" the step is first combined with a per-box operand by add, subtract, multiply or
 * divide. NextChallenge builds each round in a fixed order: DestroyGrid, CreateGrid (boxes and
 * marks), RandomStartValues (start and step), then FillModifiers (operations), all sharing
 * m_aGridField, m_iGameValue and the headroom m_iThreshhold. Update reveals the boxes one by one,
 * CheckInput accepts correct input and advances m_iProgression, and ChangeGamingField moves the
 * highlight and updates the step display.
 */
using System;
using UnityEngine;

public class Calc_SC_Progression : GameLogicBase {

    /// <summary>
    /// Prefab cloned once per box by CreateGrid; each clone must have children named Number,
    /// AnimFadeIn_Boxes and AnimScaleIn_Boxes, which CreateGrid looks up by name.
    /// </summary>
    public Transform m_gridField;
    /// <summary>
    /// Text mesh showing the step, or the step with operator and operand when the next box to fill
    /// is marked.
    /// </summary>
    public Transform m_GamingValueField;
    public Transform m_Numpad;
    public Transform m_FieldBackground;
    /// <summary>
    /// Anchor positions for the boxes: difficulty 1 uses the first four of m_AncorEvenMiddle,
    /// difficulties 2 and 3 use the first six of m_AncorDifficulty2, and difficulties 4 and 5 use
    /// the first eight of m_AncorEven.
    /// </summary>
    public Transform[] m_AncorEvenMiddle;
    public Transform[] m_AncorEven;
    public Transform[] m_AncorOdd;
    public Transform[] m_AncorDifficulty2;
    /// <summary>
    /// Box textures: solved for filled boxes, active for the box awaiting input, special for boxes
    /// that carry an operand.
    /// </summary>
    public Texture m_txActiveField;
    public Texture m_txEmptyField;
    public Texture m_txSolvedField;
    public Texture m_txSpecialField;
    /// <summary>
    /// Fade and scale pairs are always started together: the In pair at each round start, and the
    /// Out pairs from CleanupChallenge, where the box animators first receive every box.
    /// </summary>
    public AnimFading m_FadeInAdd;
    public AnimFading m_FadeOutAdd;
    public AnimFading m_FadeOutBoxes;
    public AnimScaling m_ScaleInAdd;
    public AnimScaling m_ScaleOutAdd;
    public AnimScaling m_ScaleOutBoxes;

    /// <summary>
    /// One entry per box; index 0 holds the start value, and CheckInput always works on index
    /// m_iProgression + 1.
    /// </summary>
    private GridField[] m_aGridField;
    /// <summary>
    /// Index of the last filled box; it starts at 0 because box 0 is pre-filled with the start
    /// value.
    /// </summary>
    private int        m_iProgression;
    private int        m_iStartValue;
    /// <summary>
    /// The step used for every box, chosen by RandomStartValues; NextChallenge zeroes it so that
    /// the retry loops there run at least once.
    /// </summary>
    private int        m_iGameValue;
    /// <summary>
    /// Value in the last filled box; the next expected value is computed from it.
    /// </summary>
    private int        m_iCurrentValue;
    /// <summary>
    /// Headroom below 500 left after the planned steps; FillModifiers charges each modified step
    /// against it and reads it to decide whether an add or a multiply still fits.
    /// </summary>
    private int        m_iThreshhold;
    /// <summary>
    /// Number of correct entries that ends the round, read from the gameplay config each round.
    /// </summary>
    private int        m_iMaxExcercises;
    private int        m_iCorrect;
    private int        m_iMinStartValue;
    private int        m_iMaxStartValue;
    private int        m_iMinGameValue;
    private int        m_iMaxGameValue;
    /// <summary>
    /// Box count from the gameplay config; also the bound of the reveal loop in Update.
    /// </summary>
    private int        m_iGridFieldNumber;
    /// <summary>
    /// Index of the next box Update will reveal; NextChallenge resets it to 0.
    /// </summary>
    private int        Counter;
    /// <summary>
    /// Static, so all instances share it; PrepareGame replaces it.
    /// </summary>
    private static System.Random random;
    /// <summary>
    /// Cleared once the round is completed, so CheckInput ignores any further numpad input.
    /// </summary>
    private bool       m_bMyInputPossible;
    /// <summary>
    /// Seconds left until Update reveals the next box; boxes appear 0.1 s apart.
    /// </summary>
    private float      m_fAnimCounter = 0.1f;

    /// <summary>
    /// Per-box data: the cloned box, its number text and intro animators, and, for marked boxes,
    /// the operation code m_iMod and its operand m_iModifier.
    /// </summary>
    public class GridField
    {
        public AnimFading m_FadeScript;
        public AnimScaling m_ScaleScript;
        public Transform   m_FieldText;
        public Transform   m_Field;
        public int         m_iModifier;
        public bool        m_bHasModifier;
        public int         m_iMod; //1 = add, 2 = sub, 3 = multiplication, 4 = div
    }

    public static string s_obj6 = "1v88";

    public override void Pause() {
        if(m_TimerScript != null) {
            m_TimerScript.PauseTimer();
        }
    }

    public override void Resume() {
        if(m_TimerScript != null) {
            m_TimerScript.StopTimer();
        }
    }

    /// <summary>
    /// Reveals the boxes one at a time. Each time the countdown passes zero, it starts the fade and
    /// scale of box Counter, makes the box and its number visible and moves Counter on; e.g. with 8
    /// boxes, the last appears about 0.8 s after the round starts.
    /// </summary>
    void Update()
    {
        m_fAnimCounter -= Time.deltaTime;
        if (m_fAnimCounter < 0.0f)
        {
            if (Counter < m_iGridFieldNumber)
            {
                // Before the first grid exists the count is 0, so nothing runs; once it does, the
                // box at Counter must already have been created.
                if (m_aGridField.Length > 0)
                {
                    if (m_aGridField[Counter].m_FadeScript != null && m_aGridField[Counter].m_ScaleScript != null)
                    {
                        m_aGridField[Counter].m_FadeScript.StartAnimation();
                        m_aGridField[Counter].m_ScaleScript.StartAnimation();
                        m_aGridField[Counter].m_Field.GetComponent("MeshRenderer").renderer.enabled = true;
                        m_aGridField[Counter].m_FieldText.GetComponent("MeshRenderer").renderer.enabled = true;
                        ++Counter;
                        m_fAnimCounter = 0.1f;
                    }
                    else
                    {
                        // The countdown stays negative here, so the block below restarts it and
                        // this same box is tried again 0.1 s later.
                        Debug.Log("Anim Script Error");
                    }
                }
            }
        }
        // Also runs once all boxes are shown, so the countdown keeps cycling instead of running
        // down without bound.
        if (m_fAnimCounter < 0.0f)
        {
            m_fAnimCounter = 0.1f;
        }

    }

    public override void StartGame() {

    }

    /// <summary>
    /// Creates the random source and allocates a config-sized box array with empty slots.
    /// DestroyGrid, which NextChallenge runs first, then has an array to walk, and CreateGrid
    /// replaces the array afterwards.
    /// </summary>
    public override void PrepareGame() {
        random               = new System.Random();
        m_iProgression       = 0;
        m_iStartValue        = 0;
        m_iGameValue         = 0;
        m_iCurrentValue      = 0;
        m_iMaxExcercises     = 0;
        m_iGridFieldNumber   = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber")); 
        m_aGridField         = new GridField[m_iGridFieldNumber];
        NextChallenge();
    }

    /// <summary>
    /// Gives each box marked by InsertModifier the special texture, an operation and an operand,
    /// and charges the resulting step against m_iThreshhold so later choices can check what still
    /// fits under 500. It must run after RandomStartValues because it reads m_iGameValue and the
    /// headroom. Difficulties 1 and 2 mark no boxes, so nothing changes for them.
    /// </summary>
    private void FillModifiers()
    {
        // Retry counter shared by every branch; once it passes 10000 the method returns, leaving
        // this and every later marked box without an operation.
        int iErrorCounter = 0;

        for (int i = 0; i < m_aGridField.Length; ++i)
        {
            if (m_aGridField[i].m_bHasModifier == true)
            {
                m_aGridField[i].m_Field.renderer.material.SetTexture("_MainTex", m_txSpecialField);
                int iMyDifficult = GetMyDifficulty();
                int iModifier = 0;
                if (iMyDifficult == 3)
                {
                    // random.Next(1, 100) yields 1 to 99, so draws from 1 to 50 choose add and
                    // draws from 51 to 99 choose subtract.
                    int iRandom = random.Next(1, 100);
                    if (iRandom < 51)
                    {
                        // Operand 1 to 18; the box's step becomes m_iGameValue + operand, e.g.
                        // step 7 with operand 5 gives 12.
                        iModifier = random.Next(1, 19);
                        m_aGridField[i].m_iModifier = iModifier;
                        m_aGridField[i].m_iMod = 1;
                        m_iThreshhold -= m_iGameValue + iModifier;
                    }
                    else
                    {
                        // The upper bound is exclusive, so the operand is drawn from 1 to
                        // m_iGameValue - 1, and the loop redraws until the step m_iGameValue -
                        // operand is at least 1; e.g. step 7 allows operands 1 to 6 and steps 6
                        // down to 1.
                        iModifier = random.Next(1, m_iGameValue);
                        while (m_iGameValue - iModifier < 1)
                        {
                            iModifier = random.Next(1, m_iGameValue);
                            if (iErrorCounter > 10000)
                            {
                                return;
                            }
                            ++iErrorCounter;
                        }

                        iErrorCounter = 0;
                        m_aGridField[i].m_iModifier = iModifier;
                        m_aGridField[i].m_iMod = 2;
                        m_iThreshhold += iModifier;
                    }
                }
                else if (iMyDifficult == 4)
                {
                    // The draw is mapped to an operation code by the bands below; the loop that
                    // follows retries until the chosen operation, or its fallback, fits.
                    int iRandomMod = random.Next(10, 50);
                    int iModValue;
                    if (iRandomMod < 26)
                    {
                        iModValue = 1;//add
                    }
                    else if (iRandomMod > 25 && iRandomMod < 51)
                    {
                        iModValue = 2;//sub
                    }
                    else if (iRandomMod > 50 && iRandomMod < 76)
                    {
                        iModValue = 3;//mult
                    }
                    else
                    {
                        iModValue = 4;//div
                    }
                    bool bForLoop = false;

                    // Each pass draws an operand for the chosen operation and checks it against
                    // the headroom. If it doesn't fit, the code falls back to another operation; a
                    // fallback to subtract whose operand exceeds the step is rejected and drawn
                    // again.
                    while (bForLoop == false)
                    {
                        if (iModValue == 1)
                        {
                            // Operand ranges: add 1 to 49, subtract 1 to m_iGameValue - 1, and
                            // multiply and divide 2 to 5.
                            iModifier = random.Next(1, 50);
                        }
                        else if (iModValue == 2)
                        {
                            iModifier = random.Next(1, m_iGameValue);
                        }
                        else
                        {
                            iModifier = random.Next(2, 6);
                        }
                        if (iModValue == 1)
                        {
                            // Add is kept only while the headroom stays above 1 after this step;
                            // otherwise the same operand is used to subtract.
                            if ((m_iThreshhold - (m_iGameValue + iModifier)) > 1)
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        else if (iModValue == 2)
                        {
                            if ((m_iGameValue * i - iModifier) > 1)
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                        }
                        else if (iModValue == 3)
                        {
                            // Multiply is kept when step × operand still leaves headroom above 1;
                            // e.g. step 7 with operand 3 uses 21 of the headroom.
                            if ((m_iThreshhold - (iModifier * m_iGameValue)) > 1)
                            {
                                m_iThreshhold -= (iModifier * m_iGameValue);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 3;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        else
                        {
                            // Divide needs an exact quotient. Step 12 with operand 4 gives 3; step
                            // 12 with operand 5 switches to operand 2 (quotient 6) because 12 is
                            // even. An odd step such as 9 with operand 2 falls through to add if
                            // more than 100 headroom would remain, and otherwise to subtract.
                            if (m_iGameValue % iModifier == 0)
                            {
                                m_iThreshhold -= (m_iGameValue / iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 4;
                                bForLoop = true;
                            }
                            else if (m_iGameValue % 2 == 0)
                            {
                                iModifier = 2;
                                m_iThreshhold -= (m_iGameValue / iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 4;
                                bForLoop = true;
                            }
                            else if ((m_iThreshhold - (m_iGameValue + iModifier)) > 100)
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        if (iErrorCounter > 10000)
                        {
                            return;
                        }
                        ++iErrorCounter;
                    }
                    // Each marked box gets a fresh retry budget.
                    iErrorCounter = 0;
                }
                else if (iMyDifficult == 5)
                {
                    // Same scheme as difficulty 4, but the draw is 10 to 98, so any of the four
                    // bands can come up, and add operands reach 98.
                    int iRandomMod = random.Next(10, 99);
                    int iModValue;
                    if (iRandomMod < 26)
                    {
                        iModValue = 1; //add
                    }
                    else if (iRandomMod > 25 && iRandomMod < 51)
                    {
                        iModValue = 2;//sub
                    }
                    else if (iRandomMod > 50 && iRandomMod < 76)
                    {
                        iModValue = 3;//mult
                    }
                    else
                    {
                        iModValue = 4;//div
                    }
                    bool bForLoop = false;

                    while (bForLoop == false)
                    {
                        if (iModValue == 1)
                        {
                            iModifier = random.Next(1, 99);
                        }
                        else if (iModValue == 2)
                        {
                            iModifier = random.Next(1, m_iGameValue);
                        }
                        else
                        {
                            iModifier = random.Next(2, 6);
                        }
                        if (iModValue == 1)
                        {
                            if ((m_iThreshhold - (m_iGameValue + iModifier)) > 1)
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        else if (iModValue == 2)
                        {
                            if ((m_iGameValue * i - iModifier) > 1)
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                        }
                        else if (iModValue == 3)
                        {
                            if ((m_iThreshhold - (iModifier * m_iGameValue)) > 1)
                            {
                                m_iThreshhold -= (iModifier * m_iGameValue);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 3;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        else
                        {
                            if (m_iGameValue % iModifier == 0)
                            {
                                m_iThreshhold -= (m_iGameValue / iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 4;
                                bForLoop = true;
                            }
                            else if (m_iGameValue % 2 == 0)
                            {
                                iModifier = 2;
                                m_iThreshhold -= (m_iGameValue / iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 4;
                                bForLoop = true;
                            }
                            else if ((m_iThreshhold - (m_iGameValue + iModifier)) > 100)
                            {
                                m_iThreshhold -= (m_iGameValue + iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 1;
                                bForLoop = true;
                            }
                            else
                            {
                                m_iThreshhold -= (m_iGameValue - iModifier);
                                m_aGridField[i].m_iModifier = iModifier;
                                m_aGridField[i].m_iMod = 2;
                                bForLoop = true;
                                if (iModifier > m_iGameValue)
                                {
                                    bForLoop = false;
                                }
                            }
                        }
                        if (iErrorCounter > 10000)
                        {
                            return;
                        }
                        ++iErrorCounter;
                    }
                    iErrorCounter = 0;
                }
            }
        }
    }

    /// <summary>
    /// Computes the value expected in box m_iProgression + 1 from the current value and that box's
    /// operation. Only an exact match writes the value into the box and advances; it then either
    /// finishes the round or clears the numpad. Wrong input changes nothing. Example: current 20,
    /// step 7, next box add with operand 5 gives 20 + (7 + 5) = 32.
    /// </summary>
    private void CheckInput(int iInput)
    {
        if (m_bMyInputPossible == false)
        {
            return;
        }
        NumpadScript numpad = (NumpadScript)m_Numpad.GetComponent("NumpadScript");

        int iNextValue = 0;
        // The operator applies only to the step, never to the running value: the expected value is
        // the current value plus m_iGameValue combined with the box's operand.
        if (m_aGridField[m_iProgression + 1].m_bHasModifier == true)
        {
            int iMod = m_aGridField[m_iProgression + 1].m_iMod;
            if (iMod == 1)
            {
                iNextValue = m_iCurrentValue + (m_iGameValue + m_aGridField[m_iProgression + 1].m_iModifier);
            }
            else if (iMod == 2)
            {
                iNextValue = m_iCurrentValue + (m_iGameValue - m_aGridField[m_iProgression + 1].m_iModifier);
            }
            else if (iMod == 3)
            {
                iNextValue = m_iCurrentValue + (m_iGameValue * m_aGridField[m_iProgression + 1].m_iModifier);
            }
            else if (iMod == 4)
            {
                // Integer division; FillModifiers picks a divide operand only when it splits the
                // step evenly, e.g. current 20, step 12, divide by 4 gives 23.
                iNextValue = m_iCurrentValue + (m_iGameValue / m_aGridField[m_iProgression + 1].m_iModifier);
            }
            else
            {
                Debug.Log("error on correct answer!");
            }
        }
        else
        {
            // Plain box: current 20 with step 7 expects 27.
            iNextValue = m_iCurrentValue + m_iGameValue;
        }
        if (iInput == iNextValue)
        {
            SoundManager.Play("bg_sfx_41_prof_scribble");
            TextMesh Text = (TextMesh)m_aGridField[m_iProgression + 1].m_FieldText.GetComponent("TextMesh");
            Text.text = Convert.ToString(iNextValue);
            m_iProgression++;
            m_iCurrentValue = iNextValue;
            m_iCorrect      = iNextValue;
            // Completion depends on the configured exercise count, not on the box count, so that
            // count must be at most the number of boxes minus one, or the next input would index
            // past the last box.
            if (m_iProgression >= m_iMaxExcercises)
            {
                m_iCurrentValue = 0;
                ChallengeCompleted(true, true);
                numpad.SetBlock(true, 1);
                if(m_TimerScript != null) {
                    m_TimerScript.StopTimer();
                }
                m_bMyInputPossible = false;
                numpad.ResetInput(); //reset inputs to 0
            }
            else
            {
                numpad.ResetInput(); //reset inputs to 0
            }
            // Runs after m_iProgression is advanced, so it marks the box just filled as solved and
            // highlights the next one.
            ChangeGamingField(m_iProgression);
        }
    }

    /// <summary>
    /// Reads the value ranges for the difficulty and redraws start value and step until the step is
    /// non-zero, is not one of the excluded values, and the headroom 500 - (start + k × step)
    /// reaches the difficulty's minimum, where k is 4, 8 or 12. It then writes the start into box
    /// 0, marks box 0 solved and box 1 active, and shows the step.
    /// </summary>
    private void RandomStartValues()
    {
        int iDifficultLevel    = GetMyDifficulty();
        int iErrorCounter      = 0;
        m_iMaxExcercises       = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxExcercises"));
        m_iGridFieldNumber     = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
        if (iDifficultLevel == 1)
        {
            while (m_iGameValue == 0 || m_iThreshhold < 10)
            {
                m_iMinStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinStartValue"));
                m_iMaxStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxStartValue"));
                m_iMinGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameValue")); 
                m_iMaxGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameValue")); 
                m_iStartValue    = HelperFunctions.GetRandomNumber(m_iMinStartValue, m_iMaxStartValue);
                m_iGameValue     = HelperFunctions.GetRandomNumber(m_iMinGameValue, m_iMaxGameValue);
                ++iErrorCounter;
                // After 1000 draws the method returns with the last values drawn and skips the
                // display of start and step below.
                if (iErrorCounter > 1000)
                {
                    return;
                }
                // For example, start 20 with step 7 gives 500 - (20 + 28) = 452, which passes the
                // at-least-10 test.
                m_iThreshhold = 500 - (m_iStartValue + (4 * m_iGameValue));
            }
        }
        else if (iDifficultLevel == 2)
        {
            // Difficulty 2 also rejects a step of 10.
            while (m_iGameValue == 0 || m_iGameValue == 10 || m_iThreshhold < 10)
            {
                m_iMinStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinStartValue"));
                m_iMaxStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxStartValue"));
                m_iMinGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameValue")); 
                m_iMaxGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameValue")); 
                m_iStartValue    = HelperFunctions.GetRandomNumber(m_iMinStartValue, m_iMaxStartValue);
                m_iGameValue     = HelperFunctions.GetRandomNumber(m_iMinGameValue, m_iMaxGameValue);
                ++iErrorCounter;
                if (iErrorCounter > 1000)
                {
                    return;
                }
                m_iThreshhold = 500 - (m_iStartValue + (4 * m_iGameValue));
            }
        }
        else if (iDifficultLevel == 3)
        {
            while (m_iGameValue == 0 || m_iGameValue == 10 || m_iThreshhold < 20)
            {
                m_iMinStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinStartValue"));
                m_iMaxStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxStartValue"));
                m_iMinGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameValue")); 
                m_iMaxGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameValue")); 
                m_iStartValue    = HelperFunctions.GetRandomNumber(m_iMinStartValue, m_iMaxStartValue);
                m_iGameValue     = HelperFunctions.GetRandomNumber(m_iMinGameValue, m_iMaxGameValue);
                ++iErrorCounter;
                if (iErrorCounter > 1000)
                {
                    return;
                }
                // Difficulties 3 and 4 reserve eight steps; e.g. start 30 with step 40 gives 500 -
                // (30 + 320) = 150.
                m_iThreshhold = 500 - (m_iStartValue + (8 * m_iGameValue));
            }
        }
        else if (iDifficultLevel == 4)
        {
            while (m_iGameValue == 0 || m_iGameValue == 10 || m_iThreshhold < 50)
            {
                m_iMinStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinStartValue"));
                m_iMaxStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxStartValue"));
                m_iMinGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameValue")); 
                m_iMaxGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameValue")); 
                m_iStartValue    = HelperFunctions.GetRandomNumber(m_iMinStartValue, m_iMaxStartValue);
                m_iGameValue     = HelperFunctions.GetRandomNumber(m_iMinGameValue, m_iMaxGameValue);
                ++iErrorCounter;
                if (iErrorCounter > 1000)
                {
                    return;
                }
                m_iThreshhold = 500 - (m_iStartValue + (8 * m_iGameValue));
            }
        }
        else if (iDifficultLevel == 5)
        {
            while (m_iGameValue == 0 || m_iGameValue == 10 || m_iGameValue == 50 || m_iThreshhold < 50)
            {
                m_iMinStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinStartValue"));
                m_iMaxStartValue = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxStartValue"));
                m_iMinGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinGameValue")); 
                m_iMaxGameValue  = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxGameValue")); 
                m_iStartValue    = HelperFunctions.GetRandomNumber(m_iMinStartValue, m_iMaxStartValue);
                m_iGameValue     = HelperFunctions.GetRandomNumber(m_iMinGameValue, m_iMaxGameValue);
                ++iErrorCounter;
                if (iErrorCounter > 1000)
                {
                    return;
                }
                // Difficulty 5 reserves twelve steps; e.g. start 50 with step 30 gives 500 - (50 +
                // 360) = 90, above the minimum of 50.
                m_iThreshhold = 500 - (m_iStartValue + (12 * m_iGameValue));
            }
        }
        else
        {
            Debug.Log("RandomStartValue error: iDifficultLevel!");
        }

        // The running value begins at the start value, so the first expected entry is start +
        // step.
        m_iCurrentValue = m_iStartValue;

        m_aGridField[0].m_Field.renderer.material.SetTexture("_MainTex", m_txSolvedField);
        // Box 1 is never marked, since InsertModifier picks from index 2 up, so the first entry is
        // always plain.
        m_aGridField[1].m_Field.renderer.material.SetTexture("_MainTex", m_txActiveField);

        TextMesh Text = (TextMesh)m_aGridField[0].m_FieldText.GetComponent("TextMesh");
        Text.text = Convert.ToString(m_iStartValue);

        // The step is shown plain at first for the same reason.
        Text = (TextMesh)m_GamingValueField.GetComponent("TextMesh");
        Text.text = Convert.ToString(m_iGameValue);
    }

    /// <summary>
    /// Marks box iProgression solved, highlights the next box if there is one, and sets the step
    /// display. It shows the plain step, or, for a marked next box, the step followed by the
    /// localized operator text and the operand, e.g. "7", then the add text, then "5".
    /// </summary>
    public void ChangeGamingField(int iProgression)
    {
        m_aGridField[iProgression].m_Field.renderer.material.SetTexture("_MainTex", m_txSolvedField);
        // Past the last box there is nothing left to highlight.
        if ((iProgression + 1) < m_aGridField.Length)
        {
            m_aGridField[iProgression + 1].m_Field.renderer.material.SetTexture("_MainTex", m_txActiveField);
        }

        if (((iProgression + 1) < m_aGridField.Length) && (m_aGridField[iProgression + 1].m_bHasModifier == true))
        {
            TextMesh Text = (TextMesh)m_GamingValueField.GetComponent("TextMesh");

            String strTxt = Convert.ToString(m_iGameValue);
            switch (m_aGridField[iProgression + 1].m_iMod)
            {
                case 1: // 1 = add, 2 = sub, 3 = multiplication, 4 = div
                    strTxt += HelperFunctions.GetLocalization().GetLocalized("gs_op_add");
                    break;
                case 2:
                    strTxt += HelperFunctions.GetLocalization().GetLocalized("gs_op_sub");
                    break;
                case 3:
                    strTxt += HelperFunctions.GetLocalization().GetLocalized("gs_op_multi");
                    break;
                case 4:
                    strTxt += HelperFunctions.GetLocalization().GetLocalized("gs_op_div");
                    break;
                default:
                    Debug.Log("change gaming field error: m_aGridField[iProgression+1].m_iMod. value: " + m_aGridField[iProgression + 1].m_iMod);
                    // An unknown operation code, such as the 0 left when FillModifiers gave up,
                    // leaves the step display unchanged.
                    return;
            }
            strTxt += Convert.ToString(m_aGridField[m_iProgression + 1].m_iModifier);
            Text.text = strTxt;
        }
        else
        {
            TextMesh Text = (TextMesh)m_GamingValueField.GetComponent("TextMesh");
            Text.text = Convert.ToString(m_iGameValue);
        }
    }
        
    /// <summary>
    /// Resets per-round state and the numpad, then rebuilds the round. The call order matters:
    /// CreateGrid sets the box count and the marks, RandomStartValues needs the boxes to show the
    /// start, FillModifiers needs the step and headroom, and Counter = 0 lets Update reveal the new
    /// boxes.
    /// </summary>
    public override void NextChallenge() {
        Counter = 0;
        DestroyGrid();
        m_iProgression            = 0;
        m_bMyInputPossible        = true;
        m_iStartValue             = 0;
        m_iGameValue              = 0;
        m_iMaxExcercises          = 0;
        m_iGridFieldNumber        = 0;
        NumpadScript numpad       = (NumpadScript)m_Numpad.GetComponent("NumpadScript");
        m_iCorrect                = 0;
        // The correct-result slot is set to 0 at the start of every round; CheckInput then keeps
        // m_iCorrect at the last accepted value.
        numpad.SetCorrectResult(m_iCorrect, 4);
        numpad.ResetInput();
        numpad.SetBlock(false, 0);
        CreateGrid(m_iDifficulty);
        RandomStartValues();
        FillModifiers();
        IntroAnimation();
    }

    private void IntroAnimation()
    {
        m_FadeInAdd.StartAnimation();
        m_ScaleInAdd.StartAnimation();
    }
    
    /// <summary>
    /// Destroys the previous round's box objects; slots can be empty, as they are right after
    /// PrepareGame, so each one is checked first.
    /// </summary>
    private void DestroyGrid()
    {
        for (int i = 0; i < m_aGridField.Length; ++i)
        {
            if (m_aGridField[i] != null && m_aGridField[i].m_Field != null && m_aGridField[i].m_Field.gameObject != null)
            {
                Destroy(m_aGridField[i].m_Field.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Builds the boxes for the difficulty: it clones the prefab at each anchor under m_RootObj,
    /// caches the number text and intro animators, clears the text and modifier data, and then
    /// marks the modifier boxes. Difficulties 1 to 5 create 4, 6, 6, 8 and 8 boxes, so the
    /// configured GridFieldNumber must be at least that; any further slots stay empty.
    /// </summary>
    private void CreateGrid(int iDifficultLevel)
    {
        TextMesh Text;
        if (iDifficultLevel == 1)
        {
            m_iGridFieldNumber = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
            m_aGridField = new GridField[m_iGridFieldNumber];
            for (int i = 0; i < 4; ++i)
            {
                m_aGridField[i] = new GridField();
                m_aGridField[i].m_Field = (Transform)Instantiate(m_gridField, m_AncorEvenMiddle[i].position, m_gridField.rotation);
                m_aGridField[i].m_FieldText = m_aGridField[i].m_Field.Find("Number");
                m_aGridField[i].m_Field.parent = m_RootObj.transform;
                m_aGridField[i].m_FadeScript = (AnimFading)m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading");
                m_aGridField[i].m_ScaleScript = (AnimScaling)m_aGridField[i].m_Field.Find("AnimScaleIn_Boxes").GetComponent("AnimScaling");
                if (m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading") == null)
                {
                    Debug.Log("null");
                }
                m_aGridField[i].m_FieldText.GetComponent("MeshRenderer").renderer.enabled = true;

                Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
                Text.text = string.Empty;
                m_aGridField[i].m_bHasModifier = false;
                m_aGridField[i].m_iModifier = 0;
            }
        }
        else if (iDifficultLevel == 2)
        {
            m_iGridFieldNumber = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
            m_aGridField = new GridField[m_iGridFieldNumber];
            for (int i = 0; i < 6; ++i)
            {
                m_aGridField[i] = new GridField();
                m_aGridField[i].m_Field = (Transform)Instantiate(m_gridField, m_AncorDifficulty2[i].position, m_gridField.rotation);
                m_aGridField[i].m_FieldText = m_aGridField[i].m_Field.Find("Number");
                m_aGridField[i].m_Field.parent = m_RootObj.transform;
                m_aGridField[i].m_FadeScript = (AnimFading)m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading");
                m_aGridField[i].m_ScaleScript = (AnimScaling)m_aGridField[i].m_Field.Find("AnimScaleIn_Boxes").GetComponent("AnimScaling");
                m_aGridField[i].m_FieldText.GetComponent("MeshRenderer").renderer.enabled = true;

                Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
                Text.text = string.Empty;
                m_aGridField[i].m_bHasModifier = false;
                m_aGridField[i].m_iModifier = 0;
            }
        }
        else if (iDifficultLevel == 3)
        {
            m_iGridFieldNumber = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
            m_aGridField = new GridField[m_iGridFieldNumber];
            for (int i = 0; i < 6; ++i)
            {
                m_aGridField[i] = new GridField();
                m_aGridField[i].m_Field = (Transform)Instantiate(m_gridField, m_AncorDifficulty2[i].position, m_gridField.rotation);
                m_aGridField[i].m_FieldText = m_aGridField[i].m_Field.Find("Number");
                m_aGridField[i].m_Field.parent = m_RootObj.transform;
                m_aGridField[i].m_FadeScript = (AnimFading)m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading");
                m_aGridField[i].m_ScaleScript = (AnimScaling)m_aGridField[i].m_Field.Find("AnimScaleIn_Boxes").GetComponent("AnimScaling");
                m_aGridField[i].m_FieldText.GetComponent("MeshRenderer").renderer.enabled = true;

                Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
                Text.text = string.Empty;
                m_aGridField[i].m_bHasModifier = false;
                m_aGridField[i].m_iModifier = 0;
            }
            // Marks one box among indices 2 to 5.
            InsertModifier(2, 6, 1);
        }
        else if (iDifficultLevel == 4)
        {
            m_iGridFieldNumber = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
            m_aGridField = new GridField[m_iGridFieldNumber];
            for (int i = 0; i < 8; ++i)
            {
                m_aGridField[i] = new GridField();
                m_aGridField[i].m_Field = (Transform)Instantiate(m_gridField, m_AncorEven[i].position, m_gridField.rotation);
                m_aGridField[i].m_FieldText = m_aGridField[i].m_Field.Find("Number");
                m_aGridField[i].m_Field.parent = m_RootObj.transform;
                m_aGridField[i].m_FadeScript = (AnimFading)m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading");
                m_aGridField[i].m_ScaleScript = (AnimScaling)m_aGridField[i].m_Field.Find("AnimScaleIn_Boxes").GetComponent("AnimScaling");
                m_aGridField[i].m_FieldText.GetComponent("MeshRenderer").renderer.enabled = true;

                Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
                Text.text = string.Empty;
                m_aGridField[i].m_bHasModifier = false;
                m_aGridField[i].m_iModifier = 0;
            }
            // Marks one box from 2 to 3 and one from 5 to 7.
            InsertModifier(2, 4, 1);
            InsertModifier(5, 8, 1);
        }
        else if (iDifficultLevel == 5)
        {
            m_iGridFieldNumber = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "GridFieldNumber"));
            m_aGridField = new GridField[m_iGridFieldNumber];
            for (int i = 0; i < 8; ++i)
            {
                m_aGridField[i] = new GridField();
                m_aGridField[i].m_Field = (Transform)Instantiate(m_gridField, m_AncorEven[i].position, m_gridField.rotation);
                m_aGridField[i].m_FieldText = m_aGridField[i].m_Field.Find("Number");
                m_aGridField[i].m_Field.parent = m_RootObj.transform;
                m_aGridField[i].m_FadeScript = (AnimFading)m_aGridField[i].m_Field.Find("AnimFadeIn_Boxes").GetComponent("AnimFading");
                m_aGridField[i].m_ScaleScript = (AnimScaling)m_aGridField[i].m_Field.Find("AnimScaleIn_Boxes").GetComponent("AnimScaling");

                Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
                Text.text = string.Empty;
                m_aGridField[i].m_bHasModifier = false;
                m_aGridField[i].m_iModifier = 0;
            }
            // With two marks per two-index range, these calls mark boxes 2, 3, 6 and 7.
            InsertModifier(2, 4, 2);
            InsertModifier(6, 8, 2);
        }
        else
        {
            Debug.Log("CreateGrid error: iDifficultLevel");
        }
    }

    /// <summary>
    /// Draws two different indices from iFirstField up to iLastField - 1 and marks the first with
    /// "!" and the flag that FillModifiers reads; the second is marked only when iModifierCounter
    /// is 2. The range must hold at least two indices, or the loop that keeps the two draws
    /// distinct never ends.
    /// </summary>
    private void InsertModifier(int iFirstField, int iLastField, int iModifierCounter)
    {
        TextMesh Text;
        int iRandom1 = random.Next(iFirstField, iLastField);
        int i = random.Next(iFirstField, iLastField);
        while (i == iRandom1)
        {
            i = random.Next(iFirstField, iLastField);
        }
        m_aGridField[iRandom1].m_bHasModifier = true;
        Text = (TextMesh)m_aGridField[iRandom1].m_FieldText.GetComponent("TextMesh");
        Text.text = "!";
        if (iModifierCounter == 2)
        {
            m_aGridField[i].m_bHasModifier = true;
            Text = (TextMesh)m_aGridField[i].m_FieldText.GetComponent("TextMesh");
            Text.text = "!";
        }
    }

    private int GetMyDifficulty() 
    {   
        return m_iDifficulty;
    }

    public override void CleanupChallenge(float fTime)
    {
        // Every box that still exists is handed to the shared fade-out and scale-out animators
        // before they start, together with the outro pair.
        for (int i = 0; i < m_aGridField.Length; ++i)
        {
            if (m_aGridField[i].m_Field != null)
            {
                m_FadeOutBoxes.AddAnimObj(m_aGridField[i].m_Field, true);
                m_ScaleOutBoxes.AddAnimObj(m_aGridField[i].m_Field, true);
            }
        }
        m_FadeOutBoxes.StartAnimation();
        m_ScaleOutBoxes.StartAnimation();
        m_FadeOutAdd.StartAnimation();
        m_ScaleOutAdd.StartAnimation();
    }

    public override void ButtonRelease(string strIdent, string strParam)
    {
       
    }

    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
       
    }

    // implement function from Numpad ChallengeCompleted
    private void NumpadTimeOutHandling() 
    {
        // Ends the round with false as the first argument, where a solved round in CheckInput
        // passes true, then blocks the numpad and stops the timer.
        NumpadScript numpad       = (NumpadScript)m_Numpad.GetComponent("NumpadScript");
        ChallengeCompleted(false, true);
        numpad.SetBlock(true, 2);
        if(m_TimerScript != null) {
            m_TimerScript.StopTimer();
        }
    }

    // implement function from Numpad SetNumberPadInput
    private void NumpadInputHandling(int iInputValue)
    {
        // All matching, advancing and completion happen in CheckInput.
        CheckInput(iInputValue);
    }

    /// <summary>
    /// Fills every box after m_iProgression with its value by the same rule as CheckInput,
    /// advancing m_iProgression and m_iCurrentValue up to the last box. The box count bounds it,
    /// not m_iMaxExcercises; e.g. start 20, step 7 and plain boxes give 27, 34, 41.
    /// </summary>
    public override void ShowAnswers() {
        int iNextValue = 0;

        while (m_iProgression < (m_aGridField.Length - 1))
        {
            if (m_aGridField[m_iProgression + 1].m_bHasModifier == true)
            {
                int iMod = m_aGridField[m_iProgression + 1].m_iMod;
                if (iMod == 1)
                {
                    iNextValue = m_iCurrentValue + (m_iGameValue + m_aGridField[m_iProgression + 1].m_iModifier);
                }
                else if (iMod == 2)
                {
                    iNextValue = m_iCurrentValue + (m_iGameValue - m_aGridField[m_iProgression + 1].m_iModifier);
                }
                else if (iMod == 3)
                {
                    iNextValue = m_iCurrentValue + (m_iGameValue * m_aGridField[m_iProgression + 1].m_iModifier);
                }
                else if (iMod == 4)
                {
                    iNextValue = m_iCurrentValue + (m_iGameValue / m_aGridField[m_iProgression + 1].m_iModifier);
                }
                else
                {
                    Debug.Log("error on correct answer!");
                }
            }
            else
            {
                iNextValue = m_iCurrentValue + m_iGameValue;
            }
            TextMesh Text = (TextMesh)m_aGridField[m_iProgression + 1].m_FieldText.GetComponent("TextMesh");
            Text.text = Convert.ToString(iNextValue);
            m_iCurrentValue = iNextValue;
            m_iProgression++;
        }
    }

}
