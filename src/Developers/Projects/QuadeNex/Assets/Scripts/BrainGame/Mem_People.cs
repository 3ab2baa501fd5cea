/*
 * Runs a memory round in which a few randomly dressed, named figures are shown while a countdown
 * runs, then are replaced by silhouettes while one figure's features are shown as icons and the
 * player must pick that figure's name from a row of buttons. PrepareGame builds the name list and
 * the seven answer buttons once. StartGame and NextChallenge call SetupChallenge, which spawns the
 * figures and starts their entry animations. Update drives the phases: it ticks the countdown,
 * waits one second after it ends, then shows silhouettes, the question and the answers. ButtonDown
 * only raises success or failure flags, which the next Update passes to ChallengeCompleted.
 */
using UnityEngine;
using System;

/// <summary>
/// One spawned figure: its scene object plus the pool index picked for each of its parts.
/// </summary>
public class bg_Person
{
    public Transform m_PersonDisplay;
    /// <summary>
    /// Name values index m_strNames; the other parts are indices 0 to 4 within their texture block.
    /// Parts not drawn for the current attribute count stay 0.
    /// </summary>
    public int[] m_iParts = new int[6]; //0 = name, 1 = face, 2 = body, 3 = pants, 4 = item, 5 = hat
    public bool[] m_bUniqueParts = new bool[6];
}

public class Mem_People : GameLogicBase
{
    public static string s_bird7 = "BeRla";
    public Transform[] m_Icons;
    public TextMesh[] m_QuestionText;

    public Texture[] m_TexSilhouette = new Texture[5];
    /// <summary>
    /// Five blocks of five textures, placed at the OFFSET_ constants below: bodies 0-4, hats 5-9,
    /// faces 10-14, items 15-19, pants 20-24.
    /// </summary>
    public Texture[] m_TexDisplay = new Texture[25];
    private const int OFFSET_BODY = 0;
    private const int OFFSET_HAT = 5;
    private const int OFFSET_FACE = 10;
    private const int OFFSET_ITEM = 15;
    private const int OFFSET_PANTS = 20;
    public const int MAX_BUTTONS = 7;
    public const int MAX_TEXTURES = 25;
    public const int NUM_SETS = 5;


    public Transform m_PersonReference;
    public Transform m_ButtonRef;
    public Transform[] m_PersonPositions;

    public Transform[] m_ButtonPos;
    public Transform m_Background;
    public Transform m_Foreground;
    public Texture[] m_WindowTex;
    public TextMesh m_Timer;

    public AnimFading m_FadeInButtons;
    public AnimFading m_FadeOutButtons;
    public AnimScaling m_ScaleInButtons;
    public AnimScaling m_ScaleOutButtons;

    public AnimFading m_FadeInIcons;
    public AnimFading m_FadeOutIcons;
    public AnimScaling m_ScaleInIcons;
    public AnimScaling m_ScaleOutIcons;

    public AnimFading m_FadeInPersons;
    public AnimFading m_FadeOutPersons;
    public AnimPosition[] m_TransInPersons;

    public AnimPosition m_TransInQuestion;

    public AnimScaling m_ScaleInTimer;
    public AnimFading m_FadeInTimer;
    public AnimFading m_FadeOutTimer;

    private string[] m_strNames;
    /// <summary>
    /// Slot i holds the button created at m_ButtonPos[i], and that button reports i as its callback
    /// parameter.
    /// </summary>
    private ButtonScript[] m_Buttons = new ButtonScript[MAX_BUTTONS];
    /// <summary>
    /// Holds a person index when DisplayQuestion picks it, and is remapped to a button index in
    /// DisplayAnswers; ButtonDown and ShowAnswers rely on the button form.
    /// </summary>
    private int m_iPersonWanted;
    private int m_iAttribAsked;
    private int m_iNumAttribs;
    private int m_iNumPersons;
    private bg_Person[] m_People = new bg_Person[0];
    /// <summary>
    /// Set to 0 once the countdown expires, so the countdown block in Update runs only during the
    /// memorize phase.
    /// </summary>
    private int m_iCountDown; //Seconds you get to memorize the scene
    private int m_iQuestionAttribs;//Stores the attrib the question is asking about
    private bool m_bSuccess;
    private bool m_bFailure;
    /// <summary>
    /// Delay between the figures fading out and the question appearing; the question steps run
    /// once, when it drops to zero or below.
    /// </summary>
    private float m_fSilhouetteTime;

    #region fix
    private bool m_bPause = false;
    #endregion

    /// <summary>
    /// True while the looping tick sound is playing, so Update starts it only once per countdown.
    /// </summary>
    private bool m_bTicker;

    void Update()
    {
        // Returning here freezes both the countdown display and the silhouette delay while paused.
        if (m_bPause)
            return;

        // The flags come from ButtonDown; each is cleared before ChallengeCompleted so the result
        // is reported once.
        if (m_bSuccess)
        {
            m_bSuccess = false;
            ChallengeCompleted(true, true);
        }
        else if (m_bFailure)
        {
            m_bFailure = false;
            ChallengeCompleted(false, true);
        }

        if (m_iCountDown > 0)
        {
            if (m_bTicker == false)
            {
                m_bTicker = true;
                SoundManager.Play("bg_sfx_19_ui_ticktack", true);
            }
            string oldText = m_Timer.text;

            // Remaining time is m_iCountDown minus the whole seconds elapsed, e.g. countdown 15
            // and m_fChallengeTime 7.3 give 7 seconds elapsed, 8 left, shown as "00:08".
            int seconds = ((int)(m_fChallengeTime) % 60);
            if ((m_iCountDown - seconds) >= 10)
            {
                m_Timer.text = "00:" + (m_iCountDown - seconds);
            }
            else
            {
                m_Timer.text = "00:0" + (m_iCountDown - seconds);
            }

            // The timer pulses only when the shown second changes, not on every frame.
            if (m_Timer.text != oldText && (m_iCountDown - seconds) > 0)
            {
                m_FadeOutTimer.StartAnimation();
                m_ScaleInTimer.StartAnimation();
            }
            // Zeroing m_iCountDown keeps this block from running again; the figures fade out and
            // the one-second silhouette delay begins.
            if ((m_iCountDown - seconds) <= 0)
            {
                SoundManager.StopSound("bg_sfx_19_ui_ticktack");
                SoundManager.Play("bg_sfx_04_ui_success");
                m_iCountDown = 0;
                //Time is up, get rid of the display
                ClearPeople();
                m_fSilhouetteTime = 1.0f;
            }
        }

        if (m_fSilhouetteTime > 0.0f)
        {
            m_fSilhouetteTime -= Time.deltaTime;

            // Order matters: the mask and silhouettes are set up before the question icons and
            // answer buttons appear.
            if (m_fSilhouetteTime <= 0.0f)
            {
                SwitchMask();
                DisplaySilhouette();
                DisplayQuestion(m_iQuestionAttribs);
                DisplayAnswers();
            }
        }
    }

    /// <summary>
    /// Fades and scales out the answer buttons and question icons at the end of a round.
    /// </summary>
    public override void CleanupChallenge(float fTime)
    {
        m_FadeOutButtons.StartAnimation();
        m_ScaleOutButtons.StartAnimation();

        m_FadeOutIcons.StartAnimation();
        m_ScaleOutIcons.StartAnimation();
    }

    /// <summary>
    /// GetPeopleNames must run before any DisplayPeople, which draws from m_strNames. On this first
    /// ClearChallenge m_People is still the empty array, so nothing is destroyed.
    /// </summary>
    public override void PrepareGame()
    {
        GetPeopleNames();

        CreateButtons();
        ClearChallenge();

        m_Timer.renderer.enabled = false;
    }

    public override void StartGame()
    {
        m_bTimerDefaultStartUp = false;

        SetupChallenge();
    }

    public override void Pause()
    {
        // Clearing m_bTicker lets Update restart the tick loop after Resume while the countdown is
        // still running.
        SoundManager.StopSound("bg_sfx_19_ui_ticktack");
        m_bTicker = false;
        m_bPause = true;
    }

    public override void Resume()
    {
        m_bPause = false;
    }

    public override void NextChallenge()
    {
        // Destroys the previous round's figures and resets buttons before building a new round.
        ClearChallenge();

        SetupChallenge();
    }

    private void SetupChallenge()
    {
        DisplayChallenge();

        m_bSuccess = false;
        m_bFailure = false;

        m_bTicker = false;

        // Entry animations are grouped by figure count: slots 0-1 for two, 2-4 for three, 5-8 for
        // four, matching the position offsets used in DisplayPeople. Other counts get no entry
        // animation.
        if (m_iNumPersons == 2)
        {
            m_TransInPersons[0].SetAnimObject(m_People[0].m_PersonDisplay);
            m_TransInPersons[0].StartAnimation();

            m_TransInPersons[1].SetAnimObject(m_People[1].m_PersonDisplay);
            m_TransInPersons[1].StartAnimation();
        }
        else if (m_iNumPersons == 3)
        {
            m_TransInPersons[2].SetAnimObject(m_People[0].m_PersonDisplay);
            m_TransInPersons[2].StartAnimation();

            m_TransInPersons[3].SetAnimObject(m_People[1].m_PersonDisplay);
            m_TransInPersons[3].StartAnimation();

            m_TransInPersons[4].SetAnimObject(m_People[2].m_PersonDisplay);
            m_TransInPersons[4].StartAnimation();
        }
        else if (m_iNumPersons == 4)
        {
            m_TransInPersons[5].SetAnimObject(m_People[0].m_PersonDisplay);
            m_TransInPersons[5].StartAnimation();

            m_TransInPersons[6].SetAnimObject(m_People[1].m_PersonDisplay);
            m_TransInPersons[6].StartAnimation();

            m_TransInPersons[7].SetAnimObject(m_People[2].m_PersonDisplay);
            m_TransInPersons[7].StartAnimation();

            m_TransInPersons[8].SetAnimObject(m_People[3].m_PersonDisplay);
            m_TransInPersons[8].StartAnimation();
        }

        //Set up the stuff that should animate...
        m_FadeInPersons.StartAnimation();

        m_ScaleInTimer.StartAnimation();
        m_FadeOutTimer.StartAnimation();

        m_Timer.renderer.enabled = true;
    }

    private void DisplayChallenge()
    {
        // All round settings come from the gameplay parameters for this game and difficulty:
        // memorize seconds, figure count, attributes per figure and icons shown in the question.
        m_iCountDown = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "countdown"));

        int iNumPeople = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "num_people"));
        int iAttribParts = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "people_attribs"));

        DisplayPeople(iNumPeople, iAttribParts);

        m_iQuestionAttribs = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "question_attribs"));

        // Window textures 6 and 7 are the memorize-phase layout; SwitchMask later swaps in the
        // pair that matches the figure count.
        m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[6]);
        m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[7]);

        if (m_GameWindow)
        {
            m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[6]);
        }
    }

    private void SwitchMask()
    {
        // Pairs are 0/1 for two figures, 2/3 for three and 4/5 for four; any other count leaves
        // the memorize textures in place.
        switch (m_iNumPersons)
        {
            case 2:
                m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[0]);
                m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[1]);
                if (m_GameWindow)
                {
                m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[0]);
            }
                break;

            case 3:
                m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[2]);
                m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[3]);
                if (m_GameWindow)
                {
                m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[2]);
            }
                break;

            case 4:
                m_Background.renderer.material.SetTexture("_MainTex", m_WindowTex[4]);
                m_Foreground.renderer.material.SetTexture("_MainTex", m_WindowTex[5]);
                if (m_GameWindow)
                {
                m_GameWindow.renderer.material.SetTexture("_Mask", m_WindowTex[4]);
            }
                break;
        }
    }

    private void DisplayPeople(int iNum, int iAttribs)
    {
        int i = 0;
        int iInd;
        m_iNumAttribs = iAttribs;
        m_iNumPersons = iNum;

        // Each attribute draws from its own pool without putting values back, so no two figures
        // share a face, body, pants, item or hat, and names are unique across up to 24.
        System.Collections.Generic.List<int> AvailableBodies = new System.Collections.Generic.List<int>();
        for (i = 0; i < NUM_SETS; i++)
        {
            AvailableBodies.Add(i);
        }

        System.Collections.Generic.List<int> AvailableHats = new System.Collections.Generic.List<int>();
        for (i = 0; i < NUM_SETS; i++)
        {
            AvailableHats.Add(i);
        }

        System.Collections.Generic.List<int> AvailableFaces = new System.Collections.Generic.List<int>();
        for (i = 0; i < NUM_SETS; i++)
        {
            AvailableFaces.Add(i);
        }

        System.Collections.Generic.List<int> AvailableItems = new System.Collections.Generic.List<int>();
        for (i = 0; i < NUM_SETS; i++)
        {
            AvailableItems.Add(i);
        }

        System.Collections.Generic.List<int> AvailablePants = new System.Collections.Generic.List<int>();
        for (i = 0; i < NUM_SETS; i++)
        {
            AvailablePants.Add(i);
        }

        System.Collections.Generic.List<int> AvailableNames = new System.Collections.Generic.List<int>();
        for (i = 0; i < m_strNames.Length; i++)
        {
            AvailableNames.Add(i);
        }

        m_People = new bg_Person[iNum];

        // Figure i stands at m_PersonPositions[iOffset + i], so two figures use positions 0-1,
        // three use 2-4 and four use 5-8.
        int iOffset = 0;
        if (iNum == 3)
            iOffset = 2;
        else if (iNum == 4)
            iOffset = 5;
        else
            iOffset = 0;

        int iNumber = 0;
        for (i = 0; i < iNum; i++)
        {
            m_People[i] = new bg_Person();
            //Instantiate the thing
            m_People[i].m_PersonDisplay = (Transform)Instantiate(m_PersonReference, m_PersonPositions[iOffset + i].position, m_PersonReference.rotation);
            m_People[i].m_PersonDisplay.parent = m_RootObj.transform;

                //Player Name
            iInd = HelperFunctions.GetRandomNumber(0, AvailableNames.Count);
            // The drawn value is used as an index into the pool and then removed from it, so later
            // figures cannot receive it.
            iNumber = AvailableNames[iInd];
            AvailableNames.RemoveAt(iInd);

            TextMesh namePanel = (TextMesh)m_People[i].m_PersonDisplay.Find("Name").GetComponent("TextMesh");
            namePanel.text = m_strNames[iNumber];
            namePanel.renderer.enabled = true;
            m_People[i].m_iParts[0] = iNumber;

            //Face
            iInd = HelperFunctions.GetRandomNumber(0, AvailableFaces.Count);
            iNumber = AvailableFaces[iInd];
            AvailableFaces.RemoveAt(iInd);
            m_People[i].m_iParts[1] = iNumber;

            Transform head = m_People[i].m_PersonDisplay.Find("Head");
            // Face index 3, for example, selects texture 3 + 10 = 13.
            head.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber + OFFSET_FACE]);
            head.renderer.enabled = true;

            //--------------------------------------
            Transform body = m_People[i].m_PersonDisplay.Find("Body");
            Transform pants = m_People[i].m_PersonDisplay.Find("Pants");
            Transform item = m_People[i].m_PersonDisplay.Find("Item");
            Transform hat = m_People[i].m_PersonDisplay.Find("Hat");
            Transform pants_refl = m_People[i].m_PersonDisplay.Find("Pants_Refl");

            // Attributes are added in a fixed order as iAttribs grows: name and face always, then
            // body at 2, pants at 3, item at 4 and hat at 5; hidden parts keep their m_iParts
            // entry at 0.
            if (iAttribs < 2)
            {
                body.renderer.enabled = false;
                pants.renderer.enabled = false;
                pants_refl.renderer.enabled = false;
                item.renderer.enabled = false;
                hat.renderer.enabled = false;
            }
            else
            {
                    //Body
                iInd = HelperFunctions.GetRandomNumber(0, AvailableBodies.Count);
                iNumber = AvailableBodies[iInd];
                AvailableBodies.RemoveAt(iInd);
                // Bodies sit at offset zero, so the pool index is the texture index.
                body.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber]);
                body.renderer.enabled = true;
                m_People[i].m_iParts[2] = iNumber;

                if (iAttribs < 3)
                {
                    pants.renderer.enabled = false;
                    pants_refl.renderer.enabled = false;
                    item.renderer.enabled = false;
                    hat.renderer.enabled = false;
                }
                else
                {
                        //pants
                    iInd = HelperFunctions.GetRandomNumber(0, AvailablePants.Count);
                    iNumber = AvailablePants[iInd];
                    AvailablePants.RemoveAt(iInd);
                    // The reflection mesh gets the same pants texture so the two stay in step.
                    pants.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber + OFFSET_PANTS]);
                    pants_refl.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber + OFFSET_PANTS]);
                    pants.renderer.enabled = true;
                    m_People[i].m_iParts[3] = iNumber;

                    if (iAttribs < 4)
                    {
                        item.renderer.enabled = false;
                        hat.renderer.enabled = false;
                    }
                    else
                    {
                            //item
                        iInd = HelperFunctions.GetRandomNumber(0, AvailableItems.Count);
                        iNumber = AvailableItems[iInd];
                        AvailableItems.RemoveAt(iInd);
                        item.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber + OFFSET_ITEM]);
                        item.renderer.enabled = true;
                        m_People[i].m_iParts[4] = iNumber;

                        if (iAttribs < 5)
                        {
                            hat.renderer.enabled = false;
                        }
                        else
                        {
                                //Hats
                            iInd = HelperFunctions.GetRandomNumber(0, AvailableHats.Count);
                            iNumber = AvailableHats[iInd];
                            AvailableHats.RemoveAt(iInd);
                            hat.renderer.material.SetTexture("_MainTex", m_TexDisplay[iNumber + OFFSET_HAT]);
                            hat.renderer.enabled = true;
                            m_People[i].m_iParts[5] = iNumber;
                        }
                    }
                }
            }
        }

        //Animate all the fadeins
        for (i = 0; i < iNum; i++)
        {
            // Each figure's own fade-in starts only after every figure has been built.
            Transform shape = m_People[i].m_PersonDisplay.Find("AnimFadeIn_PersonShape");
            ((AnimFading)shape.GetComponent("AnimFading")).StartAnimation();
        }


    }

    private void DisplayQuestion(int iGiven)
    {
        int iAnswerAttrib = 0;
        int i = 0;
        int j = 0;

        // Picks which figure the question is about; the result is used as an index into m_People.
        m_iPersonWanted = HelperFunctions.GetRandomNumber(0, m_People.Length);

        Texture tex = null;
        int iExtra = 0;
        // Starts from a random attribute among those shown (1 to m_iNumAttribs); name (0) is never
        // asked.
        int iAsked = HelperFunctions.GetRandomNumber(1, m_iNumAttribs + 1);
        // Shows up to three icons, stepping through the attributes with wrap-around. With 3
        // attributes, a start at 3 and iGiven 2: icon 0 is pants, iAsked wraps to 1, icon 1 is
        // face, then the loop stops. If iGiven is 0 or above 3, all three passes run.
        for (i = 0; i < 3; i++)
        {
            switch (iAsked)
            {
                case 0:
                    //People has no name so no question about that!
                    break;

                case 1:
                    tex = m_TexDisplay[ m_People[m_iPersonWanted].m_iParts[1] + OFFSET_FACE];
                    break;

                case 2:
                    tex = m_TexDisplay[ m_People[m_iPersonWanted].m_iParts[2]];
                    break;

                case 3:
                    tex = m_TexDisplay[ m_People[m_iPersonWanted].m_iParts[3] + OFFSET_PANTS];
                    break;

                case 4:
                    tex = m_TexDisplay[ m_People[m_iPersonWanted].m_iParts[4] + OFFSET_ITEM];
                    break;

                case 5:
                    tex = m_TexDisplay[ m_People[m_iPersonWanted].m_iParts[5] + OFFSET_HAT];
                    break;
            }

            m_Icons[j + iExtra].renderer.material.SetTexture("_MainTex", tex);
            m_Icons[j + iExtra].renderer.enabled = true;
            j++;

            // The break comes before the increment, so iAsked ends on the last attribute shown,
            // and that attribute picks the question text.
            if (j == iGiven)
                break;

            iAsked++;
            if(iAsked > m_iNumAttribs)
                iAsked = 1;
        }

        // iAnswerAttrib is never changed from 0, so m_iAttribAsked is 0 and DisplayAnswers offers
        // the figures' names as answers.
        m_iAttribAsked = iAnswerAttrib;

        String strQuestionText;

        // Face and item (4) have their own wording; body, pants and hat all use the clothing text.
        if (iAsked == 1)
        {
            strQuestionText = HelperFunctions.GetLocalization().GetLocalized("question_face", "02_mem_people_people");
        }
        else if (iAsked == 4)
        {
            strQuestionText = HelperFunctions.GetLocalization().GetLocalized("question_object", "02_mem_people_people");
        }
        else
        {
            strQuestionText = HelperFunctions.GetLocalization().GetLocalized("question_clothing", "02_mem_people_people");
        }

        // Every line is cleared first, because the split result may fill fewer lines than the
        // previous question did.
        for (int x = 0; x < m_QuestionText.Length; x++)
            m_QuestionText[x].text = string.Empty;

        // Asian text is wrapped at 40 and can fill two text meshes; other languages are wrapped at
        // 24 into the first mesh only.
        if (HelperFunctions.GetLocalization().IsAsian())
        {
            String[] result = HelperFunctions.SplitBubbleStringArrayJap(strQuestionText, 40);
            m_QuestionText[0].text = result[0];

            if (result.Length > 1)
                m_QuestionText[1].text = result[1];
        }
        else
        {
            String result = HelperFunctions.SplitString(strQuestionText, 24);
            m_QuestionText[0].text = result;
        }

        //Fade in the question

        m_FadeInButtons.StartAnimation();
        m_ScaleInButtons.StartAnimation();

        m_FadeInIcons.StartAnimation();
        m_ScaleInIcons.StartAnimation();

        m_TransInQuestion.StartAnimation();
    }

    private void DisplayAnswers()
    {
        // Starts the answer timer only after the question is visible, then fills the button row
        // that matches the figure count.
        if (m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
        }

        StartTimer(); //Start the timer to count until the player wants to progress.

        int i;

        int iOffset;
        // Buttons used are iOffset through iMax: 1-2 for two figures, 4-6 for three, and 0-3 for
        // four (the fallback).
        if (m_People.Length == 2)
            iOffset = 1;
        else if (m_People.Length == 3)
            iOffset = 4;
        else
            iOffset = 0;

        int iMax;
        if (m_People.Length == 2)
            iMax = 2;
        else if (m_People.Length == 3)
            iMax = 6;
        else
            iMax = 3;

        // A random start slot rotates the names across the buttons, so a figure's button does not
        // follow its position.
        int iInd = HelperFunctions.GetRandomNumber(0, m_iNumPersons);
        iInd += iOffset;
        bool bPlaced = false;

        // Each pass in range handles figure i - iOffset and writes it to slot iInd, which then
        // advances and wraps from iMax back to iOffset.
        for (i = 0; i < MAX_BUTTONS; i++)
        {
            if (i < iOffset || i > iMax)
            {
                m_Buttons[i].SetButtonText(string.Empty);
                m_Buttons[i].SetVisible(false, false);
                continue;
            }

            m_Buttons[iInd].SetButtonText(string.Empty);
            m_Buttons[iInd].SetVisible(true, true);

            switch (m_iAttribAsked)
            {
                case 0:
                    m_Buttons[iInd].SetButtonTextColor(Color.black);
                    m_Buttons[iInd].SetButtonText(m_strNames[m_People[i - iOffset].m_iParts[0]]);

                    //People should not be able to have the same name, but we check anyways!
                    if (bPlaced == false && m_iPersonWanted == (i - iOffset))
                    {
                        // Turns the wanted figure's index into its button index. bPlaced is needed
                        // because the new value can equal a later figure index: with four figures
                        // starting at slot 2, figure 1 lands on button 3, and figure 3 would
                        // otherwise move the target to button 1.
                        m_iPersonWanted = iInd;
                        bPlaced = true;
                    }

                    // Wrapping keeps every figure inside the visible button range, e.g. three
                    // figures starting at slot 5 fill 5, 6, then 4.
                    iInd++;
                    if (iInd > iMax)
                        iInd = iOffset;
                    break;

                case 1:
                    m_Buttons[i].SetButtonIconTex(m_TexDisplay[ m_People[i - iOffset].m_iParts[1] * OFFSET_FACE]);
                    break;

                case 2:
                    m_Buttons[i].SetButtonIconTex(m_TexDisplay[ m_People[i - iOffset].m_iParts[2] * OFFSET_BODY]);
                    break;

                case 3:
                    m_Buttons[i].SetButtonIconTex(m_TexDisplay[ m_People[i - iOffset].m_iParts[3] * OFFSET_PANTS]);
                    break;

                case 4:
                    m_Buttons[i].SetButtonIconTex(m_TexDisplay[ m_People[i - iOffset].m_iParts[3] * OFFSET_ITEM]);
                    break;

                case 5:
                    m_Buttons[i].SetButtonIconTex(m_TexDisplay[ m_People[i - iOffset].m_iParts[3] * OFFSET_HAT]);
                    break;
            }
        }
    }

    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }

    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // The callback parameter is the button slot set in CreateButtons, compared with the
        // remapped m_iPersonWanted.
        int iInd = System.Convert.ToInt32(strCallbackParam);

        // A wrong pick also marks the correct button, so the player sees the answer before Update
        // reports the result.
        if (iInd == m_iPersonWanted)
        {
            m_bSuccess = true;
            m_Buttons[iInd].SetTrueFalseTex(true);
        }
        else
        {
            m_Buttons[iInd].SetTrueFalseTex(false);
            m_Buttons[m_iPersonWanted].SetTrueFalseTex(true);
            m_bFailure = true;
        }
    }

    /// <summary>
    /// Only starts each figure's fade-out; the objects stay until ClearChallenge destroys them, so
    /// DisplaySilhouette can reuse them.
    /// </summary>
    private void ClearPeople()
    {
        for (int i = 0; i < m_People.Length; i++)
        {
            Transform shape = m_People[i].m_PersonDisplay.Find("AnimFadeOut_Person");
            ((AnimFading)shape.GetComponent("AnimFading")).StartAnimation();
        }
    }

    /// <summary>
    /// Reuses the faded-out figures as silhouettes: every part gets its silhouette texture, the
    /// name and pants reflection are hidden, and the shape fades back in.
    /// </summary>
    private void DisplaySilhouette()
    {
        for (int i = 0; i < m_People.Length; i++)
        {
            m_People[i].m_PersonDisplay.Find("Head").renderer.material.SetTexture("_MainTex", m_TexSilhouette[0]);
            m_People[i].m_PersonDisplay.Find("Body").renderer.material.SetTexture("_MainTex", m_TexSilhouette[1]);
            m_People[i].m_PersonDisplay.Find("Pants").renderer.material.SetTexture("_MainTex", m_TexSilhouette[2]);
            m_People[i].m_PersonDisplay.Find("Item").renderer.material.SetTexture("_MainTex", m_TexSilhouette[3]);
            m_People[i].m_PersonDisplay.Find("Hat").renderer.material.SetTexture("_MainTex", m_TexSilhouette[4]);
            m_People[i].m_PersonDisplay.Find("Pants_Refl").renderer.enabled = false;
            m_People[i].m_PersonDisplay.Find("Name").renderer.enabled = false;

            Transform shape = m_People[i].m_PersonDisplay.Find("AnimFadeIn_PersonShape");
            ((AnimFading)shape.GetComponent("AnimFading")).StartAnimation();
        }
    }

    /// <summary>
    /// Resets the round: stops the timer, empties question text, hides and resets all seven buttons
    /// and the first icon, and destroys the figure objects.
    /// </summary>
    private void ClearChallenge()
    {
        if(m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }

        for (int i = 0; i < m_QuestionText.Length; i++)
            m_QuestionText[i].text = string.Empty;

        for (int i = 0; i < MAX_BUTTONS; i++)
        {
            m_Buttons[i].SetVisible(false, false);
            m_Buttons[i].SetButtonText(string.Empty);
            m_Buttons[i].SetNormalTex();
        }

        m_Icons[0].renderer.enabled = false;

        // m_People still holds the destroyed figures afterward; DisplayPeople replaces the array
        // before it is used again.
        for (int i = 0; i < m_People.Length; i++)
        {
            Destroy(m_People[i].m_PersonDisplay.gameObject);
        }
    }

    /// <summary>
    /// Creates all seven buttons once, under the root object, and registers each with the shared
    /// button fade and scale animations.
    /// </summary>
    private void CreateButtons()
    {
        //Lets create our buttons
        for (int i = 0; i < MAX_BUTTONS; i++)
        {
            Transform button = (Transform)Instantiate(m_ButtonRef, m_ButtonPos[i].position, m_ButtonPos[i].rotation);
            button.parent = m_RootObj.transform;

            m_Buttons[i] = (ButtonScript)button.GetComponent("ButtonScript");
            m_Buttons[i].m_CallbackComponent = this;
            // The slot index as text is what ButtonDown reads back to know which button was
            // pressed.
            m_Buttons[i].m_strCallbackParam = i.ToString();

            m_FadeInButtons.AddAnimObj(button.transform, false);
            m_FadeOutButtons.AddAnimObj(button.transform, false);

            m_ScaleInButtons.AddAnimObj(button.transform, false);
            m_ScaleOutButtons.AddAnimObj(button.transform, false);
        }
    }

    /// <summary>
    /// Loads 24 localized names with two-digit keys, e.g. i = 7 gives "who_is_who_name_07" and i =
    /// 12 gives "who_is_who_name_12".
    /// </summary>
    public void GetPeopleNames()
    {
        m_strNames = new string[24];
        string strKey;
        for (int i = 1; i <= m_strNames.Length; i++)
        {
            if (i < 10)
                strKey = "who_is_who_name_0" + i;
            else
                strKey = "who_is_who_name_" + i;

            m_strNames[i - 1] = HelperFunctions.GetLocalization().GetLocalized(strKey, m_strGameIdent);
        }
    }

    /// <summary>
    /// Relies on DisplayAnswers having already turned m_iPersonWanted into a button index.
    /// </summary>
    public override void ShowAnswers()
    {
        m_Buttons[m_iPersonWanted].SetTrueFalseTex(true);
    }

    public override void StopLoopingSounds()
    {
        SoundManager.StopSound("bg_sfx_19_ui_ticktack");
    }
}
