/*
 * Drives a step-by-step tutorial overlay by showing and hiding arrow markers and starting their
 * slide and fade-in animations. Each marker has a child named "Number". TutorialStep is the entry
 * point: it marks the characters as occupied, moves the shared counter m_iTutorialStep one step
 * within 0 to 9, and then CheckStepAnimations sets the arrows for the new step. Each step also
 * hides the arrows of the steps next to it, so stepping forward or back leaves only the current
 * step's arrows visible. The step-8 arrow pairs come in three sets, one per screen aspect ratio.
 * Exit hides every arrow and resets the counter to 0, so the next run starts from the beginning.
 */
using UnityEngine;

public class WSTutorialScript : LANBEVIAInterface
{
    /// <summary>
    /// Used through its character manager, both to mark the characters occupied and to clear the
    /// bubbles of the character named "Robo".
    /// </summary>
    public WS_ControlCenter m_ControlCenter = null;

    /// <summary>
    /// Arrow markers for tutorial steps 3, 4 and 5. Every arrow Transform in this list must have a
    /// child named by NUMBER_OBJECT, because if Find returns null the following renderer access
    /// throws.
    /// </summary>
    public Transform m_ArrowStep3 = null;
    public Transform m_ArrowStep4 = null;
    public Transform m_ArrowStep5 = null;
    /// <summary>
    /// Two arrows, 01 and 02, that are shown together, with one pair for each aspect ratio: 5:4,
    /// 16:9 and 4:3. At run time only the pair matching HelperFunctions.GetScreenResolution is
    /// touched.
    /// </summary>
    public Transform m_ArrowStep6_01_5_4 = null;
    public Transform m_ArrowStep6_01_16_9 = null;
    public Transform m_ArrowStep6_01_4_3 = null;
    public Transform m_ArrowStep6_02_5_4 = null;
    public Transform m_ArrowStep6_02_16_9 = null;
    public Transform m_ArrowStep6_02_4_3 = null;

    /// <summary>
    /// Position animations that are started whenever the matching arrow is shown. Each one is
    /// paired with its arrow by name only, so the Inspector assignment must match.
    /// </summary>
    public AnimPosition m_ArrowStep3_PositionScript = null;
    public AnimPosition m_ArrowStep4_PositionScript = null;
    public AnimPosition m_ArrowStep5_PositionScript = null;
    public AnimPosition m_ArrowStep6_01_5_4_PositionScript = null;
    public AnimPosition m_ArrowStep6_01_16_9_PositionScript = null;
    public AnimPosition m_ArrowStep6_01_4_3_PositionScript = null;
    public AnimPosition m_ArrowStep6_02_5_4_PositionScript = null;
    public AnimPosition m_ArrowStep6_02_16_9_PositionScript = null;
    public AnimPosition m_ArrowStep6_02_4_3_PositionScript = null;
    /// <summary>
    /// Shared fade-in animator: arrows are queued with AddAnimObj and then played together by a
    /// single StartAnimation call.
    /// </summary>
    public AnimFading m_ArrowFadingInScript = null;
    public AnimFading m_ArrowFadingOutScript = null;

    private const string NUMBER_OBJECT = "Number";
    /// <summary>
    /// Upper bound for m_iTutorialStep. The counter runs from 0 to 9 inclusive, which gives ten
    /// states for CheckStepAnimations to handle.
    /// </summary>
    private const int TUTORIALSTEPCOUNT = 9;
    /// <summary>
    /// Current step, shared by TutorialStep, CheckStepAnimations and Exit. A value of 0 means the
    /// tutorial has not advanced yet.
    /// </summary>
    private int m_iTutorialStep = 0;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public override void ButtonRelease(string strIdent, string strParam)
    {
    }

    public override void ButtonDown(string strIdent, string strParam)
    {
    }

    /// <summary>
    /// Hides both the mesh and the number of all nine arrows, whatever the current step or screen
    /// ratio, so nothing stays visible after leaving. bRegular is not checked.
    /// </summary>
    public override void Exit(bool bRegular)
    {
        m_ArrowStep3.renderer.enabled = false;
        m_ArrowStep3.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep4.renderer.enabled = false;
        m_ArrowStep4.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep5.renderer.enabled = false;
        m_ArrowStep5.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_01_5_4.renderer.enabled = false;
        m_ArrowStep6_01_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_01_16_9.renderer.enabled = false;
        m_ArrowStep6_01_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_01_4_3.renderer.enabled = false;
        m_ArrowStep6_01_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_02_5_4.renderer.enabled = false;
        m_ArrowStep6_02_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_02_16_9.renderer.enabled = false;
        m_ArrowStep6_02_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
        m_ArrowStep6_02_4_3.renderer.enabled = false;
        m_ArrowStep6_02_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
        // Resetting the counter means a later TutorialStep(true) starts again at step 1.
        m_iTutorialStep = 0;
    }

    /// <summary>
    /// Moves the tutorial one step forward or back and refreshes the arrows. The counter is
    /// clamped: at 9 a forward call keeps 9, and at 0 a backward call keeps 0, but
    /// CheckStepAnimations still runs, so that step's arrows and animations are set up again.
    /// Example: at step 4, TutorialStep(false) gives 3, which shows arrow 3 and hides arrow 4.
    /// </summary>
    public void TutorialStep(bool bForward)
    {
        // Runs on every call, before the counter changes, including calls where the counter is
        // clamped.
        m_ControlCenter.m_CharacterManager.SetCharactersOccupied();
        Debug.Log("tutorial step:" + bForward);
        if (bForward && m_iTutorialStep < TUTORIALSTEPCOUNT)
        {
            m_iTutorialStep++;
        }
        else if (!bForward && m_iTutorialStep > 0)
        {
            m_iTutorialStep--;
        }

        CheckStepAnimations(m_iTutorialStep, bForward);
    }

    /// <summary>
    /// Sets the arrows for iStep. Each case enables what its step shows and disables what the
    /// neighbouring steps show, so the result is the same whether the step was reached from below
    /// or from above. bForward is passed in but not read.
    /// </summary>
    private void CheckStepAnimations(int iStep, bool bForward)
    {
        switch (iStep)
        {
            // Steps 0 and 1 have no arrows and change nothing, so arrows left from other steps are
            // not hidden here.
            case 0:
                break;
            case 1:
                break;
            // Going back from step 3 to step 2 removes arrow 3.
            case 2: //Step 3
                m_ArrowStep3.renderer.enabled = false;
                m_ArrowStep3.Find(NUMBER_OBJECT).renderer.enabled = false;
                break;
            // Shows arrow 3 with its slide and fade-in, and hides arrow 4 in case this step was
            // reached by going back from step 4.
            case 3: //Step 3
                m_ArrowStep3.renderer.enabled = true;
                m_ArrowStep3.Find(NUMBER_OBJECT).renderer.enabled = true;
                m_ArrowStep3_PositionScript.StartAnimation();
                m_ArrowFadingInScript.AddAnimObj(m_ArrowStep3, true);
                m_ArrowFadingInScript.StartAnimation();

                m_ArrowStep4.renderer.enabled = false;
                m_ArrowStep4.Find(NUMBER_OBJECT).renderer.enabled = false;
                break;
            case 4: //Step 4
                // Clears the speech bubbles of the character named "Robo" before arrow 4 appears.
                m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");
                m_ArrowStep4.renderer.enabled = true;
                m_ArrowStep4.Find(NUMBER_OBJECT).renderer.enabled = true;
                m_ArrowStep4_PositionScript.StartAnimation();
                m_ArrowFadingInScript.AddAnimObj(m_ArrowStep4, true);
                m_ArrowFadingInScript.StartAnimation();

                // Hides both neighbours: arrow 5 for when this step is reached by going back from
                // step 5, and arrow 3 for when it is reached by going forward from step 3.
                m_ArrowStep5.renderer.enabled = false;
                m_ArrowStep5.Find(NUMBER_OBJECT).renderer.enabled = false;

                m_ArrowStep3.renderer.enabled = false;
                m_ArrowStep3.Find(NUMBER_OBJECT).renderer.enabled = false;
                break;
            case 5: //Step 5
                // Hides arrow 4 from the previous step before showing arrow 5.
                m_ArrowStep4.renderer.enabled = false;
                m_ArrowStep4.Find(NUMBER_OBJECT).renderer.enabled = false;
                m_ArrowStep5.renderer.enabled = true;
                m_ArrowStep5.Find(NUMBER_OBJECT).renderer.enabled = true;
                m_ArrowStep5_PositionScript.StartAnimation();
                m_ArrowFadingInScript.AddAnimObj(m_ArrowStep5, true);
                m_ArrowFadingInScript.StartAnimation();
                break;
            // Hides arrow 5 and the step-8 pair, so this step shows no arrow whether it was
            // reached from step 5 or from step 7.
            case 6: //Step 6
                m_ControlCenter.m_CharacterManager.CleanUpBubbles("Robo");
                m_ArrowStep5.renderer.enabled = false;
                m_ArrowStep5.Find(NUMBER_OBJECT).renderer.enabled = false;
                // Only the pair for the current aspect ratio is hidden; any ratio other than 5:4
                // or 4:3 falls through to the 16:9 set. The ratio is queried again in each else-if
                // rather than being stored.
                if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_5_4)
                {
                    m_ArrowStep6_01_5_4.renderer.enabled = false;
                    m_ArrowStep6_01_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_5_4.renderer.enabled = false;
                    m_ArrowStep6_02_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_4_3)
                {
                    m_ArrowStep6_01_4_3.renderer.enabled = false;
                    m_ArrowStep6_01_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_4_3.renderer.enabled = false;
                    m_ArrowStep6_02_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else
                {
                    m_ArrowStep6_01_16_9.renderer.enabled = false;
                    m_ArrowStep6_01_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_16_9.renderer.enabled = false;
                    m_ArrowStep6_02_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                break;
            // Hides the pair shown in step 8, so going back from step 8 removes it.
            case 7: //Step 7
                if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_5_4)
                {
                    m_ArrowStep6_01_5_4.renderer.enabled = false;
                    m_ArrowStep6_01_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_5_4.renderer.enabled = false;
                    m_ArrowStep6_02_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_4_3)
                {
                    m_ArrowStep6_01_4_3.renderer.enabled = false;
                    m_ArrowStep6_01_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_4_3.renderer.enabled = false;
                    m_ArrowStep6_02_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else
                {
                    m_ArrowStep6_01_16_9.renderer.enabled = false;
                    m_ArrowStep6_01_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;

                    m_ArrowStep6_02_16_9.renderer.enabled = false;
                    m_ArrowStep6_02_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                break;
            // Shows both arrows for the current ratio. Both are added to the fade-in animator
            // before the single StartAnimation call, so they fade in together.
            case 8: //Step 8
                if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_5_4)
                {
                    m_ArrowStep6_01_5_4.renderer.enabled = true;
                    m_ArrowStep6_01_5_4.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_01_5_4_PositionScript.StartAnimation();

                    m_ArrowStep6_02_5_4.renderer.enabled = true;
                    m_ArrowStep6_02_5_4.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_02_5_4_PositionScript.StartAnimation();
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_01_5_4, true);
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_02_5_4, true);
                    m_ArrowFadingInScript.StartAnimation();
                }
                else if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_4_3)
                {
                    m_ArrowStep6_01_4_3.renderer.enabled = true;
                    m_ArrowStep6_01_4_3.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_01_4_3_PositionScript.StartAnimation();

                    m_ArrowStep6_02_4_3.renderer.enabled = true;
                    m_ArrowStep6_02_4_3.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_02_4_3_PositionScript.StartAnimation();
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_01_4_3, true);
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_02_4_3, true);
                    m_ArrowFadingInScript.StartAnimation();
                }
                else
                {
                    m_ArrowStep6_01_16_9.renderer.enabled = true;
                    m_ArrowStep6_01_16_9.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_01_16_9_PositionScript.StartAnimation();

                    m_ArrowStep6_02_16_9.renderer.enabled = true;
                    m_ArrowStep6_02_16_9.Find(NUMBER_OBJECT).renderer.enabled = true;
                    m_ArrowStep6_02_16_9_PositionScript.StartAnimation();
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_01_16_9, true);
                    m_ArrowFadingInScript.AddAnimObj(m_ArrowStep6_02_16_9, true);
                    m_ArrowFadingInScript.StartAnimation();
                }
                break;
            // Final step, which hides the pair shown in step 8. Repeated forward calls stay at
            // this step and hide the pair again.
            case 9: //Step 9
                if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_5_4)
                {
                    m_ArrowStep6_01_5_4.renderer.enabled = false;
                    m_ArrowStep6_01_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
                    m_ArrowStep6_02_5_4.renderer.enabled = false;
                    m_ArrowStep6_02_5_4.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else if (HelperFunctions.GetScreenResolution() == HelperFunctions.SCREEN_RESOLUTION.SR_4_3)
                {
                    m_ArrowStep6_01_4_3.renderer.enabled = false;
                    m_ArrowStep6_01_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
                    m_ArrowStep6_02_4_3.renderer.enabled = false;
                    m_ArrowStep6_02_4_3.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                else
                {
                    m_ArrowStep6_01_16_9.renderer.enabled = false;
                    m_ArrowStep6_01_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
                    m_ArrowStep6_02_16_9.renderer.enabled = false;
                    m_ArrowStep6_02_16_9.Find(NUMBER_OBJECT).renderer.enabled = false;
                }
                break;
            // Reached only for a step outside 0 to 9, which the clamping in TutorialStep does not
            // produce.
            default:
                Debug.Log("CheckStepAnimations error: iStep");
                break;
        }
    }
}
