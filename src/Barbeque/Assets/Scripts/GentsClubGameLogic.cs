/*
 * Runs a shell-game challenge in which gentlemen, as clickable buttons, are placed on numbered
 * slots, some of them shown holding an egg, then hidden and swapped around by animations before
 * the player must pick the egg holders. NextChallenge reads the difficulty parameters, builds the
 * gentlemen through InitGents and starts their intro animations. Update then steps a state machine
 * from reveal, to hide, to a series of random swaps, to waiting for clicks. ButtonDown judges each
 * click against the egg flags that were swapped along with the gentlemen. PrepareGame must run
 * before the first NextChallenge because it creates the lists that NextChallenge clears and fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GentsClubGameLogic : GameLogicBase
{
    public Transform Container;
    const string GENTS_TOOL_TIP = "vis_gents_club_buttons";    
    /// <summary>
    /// Holds one planned move from a start slot to a target slot, as filled in by
    /// AnimationPositions.
    /// </summary>
    private struct Anim
    {
        public int iNewPosition;
        public int iOldPosition;
    }

    /// <summary>
    /// Wraps one spawned gentleman object together with its ButtonScript; the constructor stores
    /// the slot number the gentleman starts on.
    /// </summary>
    public class Gentleman
    {
        public Gentleman(GameObject goGentleman, int iLastPosition)
        {
            m_goGentleman   = goGentleman;
            m_iLastPosition = iLastPosition;
        }

        public int          m_iLastPosition;
        public int          m_iNewPosition;
        public GameObject   m_goGentleman;
        public ButtonScript script;
    }
    
    /// <summary>
    /// Update moves through these states by incrementing the stored int, so the order here matters:
    /// start is 0, introduction 1, Switch 2, request 3, end 4 and nothing 5.
    /// </summary>
    private enum GameStates
    {
        start, introduction, Switch, request, end, nothing
    }

    /// <summary>
    /// The start and introduction states each wait this many seconds, measured from m_fTimer.
    /// </summary>
    private float m_fStartUpTimeDelay       = 1.5f;
    /// <summary>
    /// Pause in seconds between two swaps, counted down only while no gentleman animation is
    /// playing.
    /// </summary>
    private float m_fNewAnimationTimeOffset = 1f;
    /// <summary>
    /// Seconds the end state waits after SwitchToEndState before it moves on to the nothing state.
    /// </summary>
    private float m_fShowTextTime           = 2f;
    private const int m_iMaxGents         = 6;
    /// <summary>
    /// Index i of this array always belongs to the slot m_PositionList[i]; swaps exchange the
    /// entries rather than the slots.
    /// </summary>
    public Gentleman[] m_Gentleman;
    private Anim[] m_aPosition;

    private List<Anim> m_PositonSaferList;

    /// <summary>
    /// Spawn anchors, one set for each possible gentleman count; the set for N gentlemen needs at
    /// least N entries, indexed like m_Gentleman.
    /// </summary>
    public Transform[] m_AncorGents2;
    public Transform[] m_AncorGents3;
    public Transform[] m_AncorGents4;
    public Transform[] m_AncorGents5;
    public Transform[] m_AncorGents6;

    public Texture m_TexStandard;
    public Texture m_TexEgg;
    public Texture m_TexEmpty;
    public Texture m_TexHover;
    public GameObject m_goReference;

    /// <summary>
    /// Slot numbers from 1 to 6 that are in use for the current gentleman count, in index order;
    /// animation names and the intro and outro arrays are looked up by these numbers.
    /// </summary>
    private List<int> m_PositionList;

    public AnimFading m_FadeInText;
    public AnimScaling m_ScaleInText;
    public AnimFading m_FadeOutText;
    public AnimScaling m_ScaleOutText;

    /// <summary>
    /// Set by the first button press, and checked by CleanupChallenge before it plays the outro.
    /// </summary>
    private bool        m_bIsFirstChallengeStarted;
    private int         m_iNumGents;
    private int         m_iMinSwitch;
    private int         m_iMaxSwitch;
    private int         m_iNumSwitch;
    /// <summary>
    /// Starts as the configured egg count and is decremented by ButtonDown for each egg found; the
    /// end state is reached when it hits zero.
    /// </summary>
    private int         m_iNumEgg;
    /// <summary>
    /// True where the gentleman at that index holds an egg; it is swapped in step with m_Gentleman.
    /// </summary>
    private bool[]      m_bGentsWithMoneyArray;
    /// <summary>
    /// Starts as a copy of the egg flags; ButtonDown clears an entry once that egg has been found,
    /// so a second click on it is ignored.
    /// </summary>
    private bool[]      m_bGentsWithMoneyArrayChange;
    private bool        m_bIsAnimating;
    private bool        m_bDoubleSwitch;
    private bool        m_bActive;
    private int         m_iDoubleSwitchConfig;

    private int         m_iActGameState;
    private float       m_fWaitingTime;
    private float       m_fTimer;
    private float       m_fCurrentAnimationOffset;
    private double      m_fAnimationSpeed;
    private string      m_strMessage;
    public TextMesh     m_Text;

    public AnimPosition[] AnimationInArray;
    public AnimPosition[] AnimationOutArray;

    private bool        m_bTimerShown;

    public static string s_obj5 = "s!9h";
    
   
    
    /// <summary>
    /// Nothing advances while the game is paused or inactive, because Pause clears m_bActive.
    /// </summary>
    public void Update () 
    {
        if(m_bActive == false)
        {
            return;
        }

        switch(m_iActGameState)
        {
            // After the start delay, reveals the eggs and plays the chicken sound, then restarts
            // the timer for the introduction state.
            case (int)GameStates.start:
                if(m_fTimer + m_fStartUpTimeDelay <= Time.time)
                {
                    m_iActGameState++;
                    
                    SwitchToShowState(true);
                    m_fTimer = Time.time;
                }
            break;

            // After a second delay, hides the eggs behind the standard textures and begins the
            // swapping phase.
            case (int)GameStates.introduction:
                if(m_fTimer + m_fStartUpTimeDelay <= Time.time)
                {
                    m_iActGameState++;

                    SwitchToSwitchState();
                    m_fTimer = Time.time;
                }
            break;

            case (int)GameStates.Switch:
                int iNewPosition, iNewPos3;
                bool shouldGo = true;
                // A new swap is only considered once every gentleman has stopped animating, so
                // each swap finishes before the pause before the next one begins.
                for (int nGent = 0; nGent < m_Gentleman.Length; ++nGent) {
                    if (m_Gentleman[nGent].m_goGentleman.animation.isPlaying)
                        shouldGo = false;
                }

                if (shouldGo) {
                    m_fCurrentAnimationOffset -= Time.deltaTime;

                    // Do nothing till the next animation fires
                    if(m_fCurrentAnimationOffset <= 0f)
                    {
                        // Decrementing before the test yields exactly the starting number of
                        // swaps: with 3 it swaps at 2, 1 and 0, and at -1 it moves to the question
                        // state.
                        m_iNumSwitch--;

                        if(m_iNumSwitch < 0)
                        {                       
                            SwitchToQuestionState();
                        }

                        else //perform animation
                        {
                            // Picks two different indices; the do-while loop redraws until the
                            // second one differs from the first.
                            iNewPosition = HelperFunctions.GetRandomNumber(0, m_PositionList.Count);
                            do {
                                iNewPos3 = HelperFunctions.GetRandomNumber(0, m_PositionList.Count);
                            } while (iNewPosition == iNewPos3);

                            // Each animation name encodes the move from the gentleman's own slot
                            // to the other slot. With three gentlemen on slots 2, 4 and 6,
                            // swapping indices 0 and 2 plays Pos02_06 and Pos06_02.
                            m_Gentleman[iNewPosition].m_goGentleman.animation.Play(("Pos0" + (m_PositionList[iNewPosition]) + "_0" + (m_PositionList[iNewPos3])));
                            m_Gentleman[iNewPos3    ].m_goGentleman.animation.Play(("Pos0" + (m_PositionList[iNewPos3]) + "_0" + (m_PositionList[iNewPosition])));
                            Gentleman tempGent;
                            bool tempBool;
                            // The gentleman, both egg flags and the button callback parameter are
                            // all exchanged between the two indices. As a result, every button's
                            // callback parameter still equals its current array index, which is
                            // what ButtonDown depends on.
                            tempGent = m_Gentleman[iNewPosition];
                            m_Gentleman[iNewPosition] = m_Gentleman[iNewPos3];
                            m_Gentleman[iNewPos3] = tempGent;
                            tempBool = m_bGentsWithMoneyArray[iNewPosition];
                            m_bGentsWithMoneyArray[iNewPosition] = m_bGentsWithMoneyArray[iNewPos3];
                            m_bGentsWithMoneyArray[iNewPos3] = tempBool;
                            tempBool = m_bGentsWithMoneyArrayChange[iNewPosition];
                            m_bGentsWithMoneyArrayChange[iNewPosition] = m_bGentsWithMoneyArrayChange[iNewPos3];
                            m_bGentsWithMoneyArrayChange[iNewPos3] = tempBool;

                            //swap ccs message

                            string ouch = m_Gentleman[iNewPosition].script.m_strCallbackParam;
                            m_Gentleman[iNewPosition].script.m_strCallbackParam = m_Gentleman[iNewPos3].script.m_strCallbackParam;
                            m_Gentleman[iNewPos3].script.m_strCallbackParam = ouch;

                            // A double switch swaps a second pair at the same time. Its two
                            // indices are redrawn until they differ from each other and from the
                            // first pair, so four distinct indices are used.
                            if (m_bDoubleSwitch) {
                                int iNewPosition2, iNewPosition4;
                                do {
                                    iNewPosition2 = HelperFunctions.GetRandomNumber(0, m_PositionList.Count);
                                } while (iNewPosition2 == iNewPosition || iNewPosition2 == iNewPos3);
                                do {
                                    iNewPosition4 = HelperFunctions.GetRandomNumber(0, m_PositionList.Count);
                                } while (iNewPosition4 == iNewPosition || iNewPosition4 == iNewPos3 || iNewPosition4 == iNewPosition2);

                                m_Gentleman[iNewPosition2].m_goGentleman.animation.Play(("Pos0" + (m_PositionList[iNewPosition2]) + "_0" + (m_PositionList[iNewPosition4])));
                                m_Gentleman[iNewPosition4    ].m_goGentleman.animation.Play(("Pos0" + (m_PositionList[iNewPosition4]) + "_0" + (m_PositionList[iNewPosition2])));
                                Gentleman tempGent3;
                                bool tempBool2;
                                tempGent3 = m_Gentleman[iNewPosition2];
                                m_Gentleman[iNewPosition2] = m_Gentleman[iNewPosition4];
                                m_Gentleman[iNewPosition4] = tempGent3;
                                tempBool2 = m_bGentsWithMoneyArray[iNewPosition2];
                                m_bGentsWithMoneyArray[iNewPosition2] = m_bGentsWithMoneyArray[iNewPosition4];
                                m_bGentsWithMoneyArray[iNewPosition4] = tempBool2;
                                tempBool2 = m_bGentsWithMoneyArrayChange[iNewPosition2];
                                m_bGentsWithMoneyArrayChange[iNewPosition2] = m_bGentsWithMoneyArrayChange[iNewPosition4];
                                m_bGentsWithMoneyArrayChange[iNewPosition4] = tempBool2;
                                string owww = m_Gentleman[iNewPosition2].script.m_strCallbackParam;
                                m_Gentleman[iNewPosition2].script.m_strCallbackParam = m_Gentleman[iNewPosition4].script.m_strCallbackParam;
                                m_Gentleman[iNewPosition4].script.m_strCallbackParam = owww;
                            }
                        }

                        // Rearms the pause; this is also reached on the frame that enters the
                        // question state.
                        m_fCurrentAnimationOffset = m_fNewAnimationTimeOffset;
                    }
                }
            break;

            case (int)GameStates.request:
            break;
            // Waits for the result text time to pass, then goes to nothing, where Update does no
            // further work.
            case (int)GameStates.end:
                if(m_fTimer + m_fShowTextTime <= Time.time)
                {
                    m_iActGameState++;
                }
            break;       
            case (int)GameStates.nothing:
            break;
        }
    }

    public override void StartGame()
    {
        NextChallenge();
    }

    public override void PrepareGame()
    {
        // Creates the lists that ClearOutArrays and InitGents rely on, then sets the localized
        // prompt text once for all challenges.
        m_PositionList = new List<int>();
        m_PositonSaferList = new List<Anim>();
        LoadStrings();
        m_Text.text = m_strMessage;
    }

    public override void NextChallenge()
    {
        m_bTimerShown = false;
        // Destroys the previous round's gentlemen and empties the slot lists before the new count
        // is read.
        ClearOutArrays();
        
        m_Text.renderer.enabled = false;
        m_iActGameState = 0;
        // The base-class timer is not started automatically; SwitchToQuestionState starts it once
        // the swaps are done.
        m_bTimerDefaultStartUp = false;

        m_iNumGents = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "NumGents"));
        m_iMinSwitch = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MinSwitch"));
        m_iMaxSwitch = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "MaxSwitch"));
        m_iNumEgg = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "NumEgg"));
        m_fAnimationSpeed = Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "AnimationSpeed"));
        m_iDoubleSwitchConfig = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "DoubleSwitch"));
        
        // Draws the swap count for this round within the configured minimum and maximum; the +1 is
        // added to the upper argument passed to the random helper.
        m_iNumSwitch = HelperFunctions.GetRandomNumber(m_iMinSwitch, m_iMaxSwitch + 1);
        
        m_Gentleman = new Gentleman[m_iNumGents];
        m_aPosition = new Anim[m_iNumSwitch];

        // A DoubleSwitch value of 1 or 0 sets the flag; any other value leaves the setting from
        // the previous round.
        if(m_iDoubleSwitchConfig == 1)
        {
            m_bDoubleSwitch = true;
        }

        else if(m_iDoubleSwitchConfig == 0)
        {
            m_bDoubleSwitch = false;
        }

        
        m_bActive = true;

        // InitGents must run before AnimationPositions and IntroAnimation, because both read the
        // slot list it fills.
        InitGents();

        m_fTimer = Time.time;
        AnimationPositions();

        IntroAnimation();
        

    }

    /// <summary>
    /// Slots are numbered from 1, so slot s uses AnimationInArray[s - 1]. For two gentlemen on
    /// slots 2 and 5, entries 1 and 4 are given the gentlemen's transforms and started.
    /// </summary>
    private void IntroAnimation()
    {
        for (int i = 0; i <= m_PositionList.Count - 1; ++i )
        {
            AnimationInArray[m_PositionList[i] -1].m_AnimationObject = m_Gentleman[i].m_goGentleman.transform;
            AnimationInArray[m_PositionList[i] -1].StartAnimation();
        }
    }

    /// <summary>
    /// Freezes play by stopping the walk loop, blocking Update and setting every animation state's
    /// speed to zero. The timer is paused only if it has been shown.
    /// </summary>
    public override void Pause()
    {
        SoundManager.StopSound("bg_sfx_30_tg_walk");
        m_bActive = false;
        if (m_Gentleman != null)
        {
            for (int i = 0; i < m_Gentleman.Length; ++i)
            {
                if (m_Gentleman[i] != null)
                {
                    foreach (AnimationState s in m_Gentleman[i].m_goGentleman.animation)
                    {
                        s.speed = 0;
                    }
                }
            }
        }
        if (m_bTimerShown && m_TimerScript != null)
        {
            m_TimerScript.PauseTimer();
        }
    }

    public override void Resume()
    {
        // The walk loop is only restarted when it was playing, which is during the Switch state.
        if(m_iActGameState == (int)GameStates.Switch)
        {
            SoundManager.Play("bg_sfx_30_tg_walk", true);
        }
        if (m_Gentleman != null)
        {
            for (int i = 0; i < m_Gentleman.Length; ++i)
            {
                if (m_Gentleman[i] != null)
                {
                    foreach (AnimationState s in m_Gentleman[i].m_goGentleman.animation)
                    {
                        // Restores the configured speed rather than 1, matching the speed that
                        // InitGents set.
                        s.speed = (float)m_fAnimationSpeed;
                    }
                }
            }
        }
        m_bActive = true;
        if (m_bTimerShown && m_TimerScript != null)
        {
            m_TimerScript.ResumeTimer();
        }
    }

    /// <summary>
    /// Reveals what each gentleman holds by using the egg or empty texture for all three button
    /// states and for the material. bStart is true only for the opening reveal, which also plays
    /// the chicken sound; the end reveal stays silent.
    /// </summary>
    private void SwitchToShowState(bool bStart)
    {
        if(m_TimerScript != null)
        {
            m_TimerScript.PauseTimer();
        }

        for(int i = 0; i < m_iNumGents; ++ i)
        {
            if(m_bGentsWithMoneyArray[i] == true)
            {
                ButtonScript script = (ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript");
                script.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
                m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEgg);
            }

            else
            {
                m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEmpty);
                ButtonScript script = (ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript");
                script.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            }
        }

        //play sound
        if(bStart)
        {
            SoundManager.Play("bg_sfx_28_tg_chicken");
        }
    }
    
    /// <summary>
    /// Hides the contents behind the standard texture and gives the buttons their hover texture,
    /// then starts the looping walk sound for the swaps.
    /// </summary>
    private void SwitchToSwitchState()
    {
        for(int i = 0; i < m_iNumGents; ++ i)
        {
            ButtonScript script = (ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript");
            script.ChangeTextureSet(m_TexStandard, m_TexHover, m_TexStandard);
            m_Gentleman[i].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexStandard);
        }

        //play sound
        SoundManager.Play("bg_sfx_30_tg_walk", true);
    }
    
    /// <summary>
    /// Sets the state directly instead of incrementing it, shows and animates the prompt text, and
    /// turns on tooltips, which InitGents left empty during the earlier phases.
    /// </summary>
    private void SwitchToQuestionState()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
            StartTimer();
            m_bTimerShown = true;
        }
        m_iActGameState = (int)GameStates.request;
        m_Text.renderer.enabled = true;
        m_FadeInText.StartAnimation();
        m_ScaleInText.StartAnimation();
        for(int i = 0; i < m_Gentleman.Length; ++ i)
        {
            m_Gentleman[i].script.m_strToolTipIdent = GENTS_TOOL_TIP;
        }

        //stop sound
        SoundManager.StopSound("bg_sfx_30_tg_walk");
    }

    /// <summary>
    /// Reveals every gentleman and stamps m_fTimer so the end state can time its wait, then reports
    /// the result to the base class.
    /// </summary>
    private void SwitchToEndState(bool bTaskCorrect)
    {
        m_bTimerShown = false;
        SwitchToShowState(false);
        m_fTimer = Time.time;
        m_iActGameState = (int)GameStates.end;
        ChallengeCompleted(bTaskCorrect, true);
        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }

    }

    /// <summary>
    /// Records m_iNumSwitch random moves between two different occupied slots into m_aPosition and
    /// m_PositonSaferList. It reads m_PositionList, so it must run after InitGents.
    /// </summary>
    private void AnimationPositions()
    {
        int iFirst,
        iSecont;

        for(int i = 0; i < m_iNumSwitch; ++ i)
        {
            iFirst = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            do
            {
                iSecont = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            }while(iSecont == iFirst);

            m_aPosition[i].iOldPosition = m_PositionList[iFirst];
            m_aPosition[i].iNewPosition = m_PositionList[iSecont];
            m_PositonSaferList.Add(m_aPosition[i]);
        }
    }

    /// <summary>
    /// Places m_iNumEgg eggs on distinct random indices by redrawing until a free index is found,
    /// so it needs no more eggs than gentlemen. Both flag arrays are marked for each egg.
    /// </summary>
    private void InitGents()
    {
        m_bGentsWithMoneyArray = new bool[m_iNumGents];
        m_bGentsWithMoneyArrayChange = new bool[m_iNumGents];
        int iPos;

        for(int i = 0; i < m_iNumEgg; ++ i)
        {
            do
            {
                iPos = HelperFunctions.GetRandomNumber(0, m_iNumGents);
            }while(m_bGentsWithMoneyArray[iPos] == true);
            m_bGentsWithMoneyArray[iPos] = true;
            m_bGentsWithMoneyArrayChange[iPos] = true;
        }

        //build list
        switch (m_iNumGents)
        {
            case 2:
            m_PositionList.Add(2);
            m_PositionList.Add(5);
            break;

            case 3:
            m_PositionList.Add(2);
            m_PositionList.Add(4);
            m_PositionList.Add(6);    
            break;

            case 4: 
            m_PositionList.Add(1);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(6);
            break;

            case 5:
            m_PositionList.Add(1);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(5);
            m_PositionList.Add(6);
            break;

            case 6:
            m_PositionList.Add(1);
            m_PositionList.Add(2);
            m_PositionList.Add(3);
            m_PositionList.Add(4);
            m_PositionList.Add(5);
            m_PositionList.Add(6);
            break;

            default:
            break;
        }

        //instantiate gents
        for(int i = 0; i < m_iNumGents; ++i)
        {
            // Clones the reference gentleman at the anchor for this index from the anchor set
            // matching the count, and parents it under Container.
            switch (m_iNumGents)
            {
                case 2:
                GameObject NewGent2 = (GameObject)Instantiate(m_goReference, m_AncorGents2[i].position, m_goReference.transform.rotation);
                        NewGent2.transform.parent = Container;
                    m_Gentleman[i]      = new Gentleman(NewGent2, m_PositionList[i]);
                break;

                case 3:
                GameObject NewGent3 = (GameObject)Instantiate(m_goReference, m_AncorGents3[i].position, m_goReference.transform.rotation);
                        NewGent3.transform.parent= Container;
                    m_Gentleman[i]      = new Gentleman(NewGent3, m_PositionList[i]);
                break;

                case 4:
                GameObject NewGent4 = (GameObject)Instantiate(m_goReference, m_AncorGents4[i].position, m_goReference.transform.rotation);
                        NewGent4.transform.parent = Container;
                    m_Gentleman[i]      = new Gentleman(NewGent4, m_PositionList[i] );
                break;

                case 5:
                GameObject NewGent5 = (GameObject)Instantiate(m_goReference, m_AncorGents5[i].position, m_goReference.transform.rotation);
                        NewGent5.transform.parent =Container;
                    m_Gentleman[i]      = new Gentleman(NewGent5, m_PositionList[i]);
                break;

                case 6:
                GameObject NewGent6 = (GameObject)Instantiate(m_goReference, m_AncorGents6[i].position, m_goReference.transform.rotation);
                NewGent6.transform.parent = Container;
                    
                    m_Gentleman[i]      = new Gentleman(NewGent6, m_PositionList[i]);
                break;

                default:
                break;
            }
            
            m_Gentleman[i].script                   = (ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript");
            // The callback parameter starts out as the array index as a string, and ButtonDown
            // parses it back into an index. The tooltip stays empty until the question state.
            m_Gentleman[i].script.m_strCallbackParam= Convert.ToString(i);
            m_Gentleman[i].script.m_CallbackComponent= this;
            m_Gentleman[i].script.m_strToolTipIdent = string.Empty;
            foreach (AnimationState s in m_Gentleman[i].m_goGentleman.animation)
            {
                s.speed = (float)m_fAnimationSpeed;
            }
        }
    } 

    private void LoadStrings()
    {
        m_strMessage = HelperFunctions.GetLocalization().GetLocalized("message", m_strGameIdent);
    }

    /// <summary>
    /// Resets the egg flags and destroys every gentleman object from the previous round. The arrays
    /// themselves are reallocated in NextChallenge and InitGents.
    /// </summary>
    private void ClearOutArrays()
    {
        m_PositionList.Clear();
        m_PositonSaferList.Clear();
        if (m_bGentsWithMoneyArray != null)
        {
            for (int i = 0; i < m_bGentsWithMoneyArray.Length; ++i)
            {
                if (m_bGentsWithMoneyArray != null)
                {
                    m_bGentsWithMoneyArray[i] = false;
                    m_bGentsWithMoneyArrayChange[i] = false;
                }
            }
        }

        if (m_Gentleman != null)
        {
        if (m_Gentleman.Length > 0)
        {
            for (int i = 0; i < m_Gentleman.Length; ++i)
            {
                Destroy(m_Gentleman[i].m_goGentleman);
            }
        }
    }
}
    
    public override void ButtonDown(string strIdent, string strCallbackParam)
    {
        // Any press marks the challenge as started, even one made outside the question state,
        // where the press is otherwise ignored.
        m_bIsFirstChallengeStarted = true;
        if(m_iActGameState != (int)GameStates.request)
        {
            return;
        }
        Debug.Log("Pressed: " + strCallbackParam);
        // The callback parameter is the gentleman's current index, because it is swapped along
        // with the array entries during the switches.
        int item = Convert.ToInt32(strCallbackParam);
        if(m_bGentsWithMoneyArray[item] == true)
        {
            // An egg that has already been found is ignored, so clicking it twice cannot count
            // twice.
            if(m_bGentsWithMoneyArrayChange[item] == false)
            {
                return;
            }
            m_Gentleman[item].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEgg);
            ButtonScript script = (ButtonScript)m_Gentleman[item].m_goGentleman.GetComponent("ButtonScript");
            script.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
            m_bGentsWithMoneyArrayChange[item] = false;

            m_iNumEgg--;
            //play sound
            SoundManager.Play("bg_sfx_28_tg_chicken");

            // Once every egg has been found, the challenge ends as correct.
            if(m_iNumEgg <= 0)
            {
                SwitchToEndState(true);
            }

        }

        else
        {
            // A click on a gentleman without an egg reveals him as empty and ends the challenge as
            // failed straight away.
            m_Gentleman[item].m_goGentleman.renderer.material.SetTexture("_MainTex", m_TexEmpty);
            ButtonScript script = (ButtonScript)m_Gentleman[item].m_goGentleman.GetComponent("ButtonScript");
            script.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            
            if (m_TimerScript != null)
            {
                m_TimerScript.StopTimer();
            }

            SwitchToEndState(false);
        }
    }
    
    public override void ButtonRelease(string strIdent, string strCallbackParam)
    {
    }
    
    public override void CleanupChallenge(float fTime)
    {
        //stop sound
        SoundManager.StopSound("bg_sfx_30_tg_walk");

        // The outro only plays once a button has been pressed; it moves each gentleman using the
        // outro entry for his slot, found through the same slot-minus-one lookup as
        // IntroAnimation.
        if(m_bIsFirstChallengeStarted)
        {
            m_FadeOutText.StartAnimation();
            m_ScaleOutText.StartAnimation();
            m_Text.renderer.enabled = false;

            for (int i = 0; i <= m_PositionList.Count - 1; ++i)
            {
                AnimationOutArray[m_PositionList[i] - 1].m_AnimationObject = m_Gentleman[i].m_goGentleman.transform;
                AnimationOutArray[m_PositionList[i] - 1].StartAnimation();
            }
        }
    }
    
    /// <summary>
    /// Marks every gentleman's button textures as egg or empty according to the current flags; the
    /// material's main texture is left unchanged.
    /// </summary>
    public override void ShowAnswers()
    {
        for (int i = 0; i < m_Gentleman.Length; ++i)
        {
            ButtonScript script = (ButtonScript)m_Gentleman[i].m_goGentleman.GetComponent("ButtonScript");
            if (m_bGentsWithMoneyArray[i] == true)
            {
                script.ChangeTextureSet(m_TexEgg, m_TexEgg, m_TexEgg);
            }

            else
            {
                script.ChangeTextureSet(m_TexEmpty, m_TexEmpty, m_TexEmpty);
            }
        }
    }

	/// <summary>
	/// The walk sound is the only sound this class starts as a loop.
	/// </summary>
	public override void StopLoopingSounds()
	{
        SoundManager.StopSound("bg_sfx_30_tg_walk");
	}
    
}
