/*
 * Runs a memory game in which fruits of a few randomly chosen types are thrown into a rotating
 * basket and some later fall out, after which the player types on a numpad how many fruits of one
 * shown type are left. NextChallenge reads the difficulty parameters, builds a DifficultyLevel and
 * precomputes a list of Event objects sorted by time: adding events, dropping events and one
 * finishing event. Update plays that list back against its own clock m_fTime, spawning
 * UnitTrackerApple objects and keeping m_iSearchedFruitCount as the running answer. The finishing
 * event reveals the question and numpad, and the fruit scale-in animation then calls EnableTimer
 * to start the answer timer. StartGame must run before NextChallenge, because it fetches the
 * GameMgr and numpad script that NextChallenge uses.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Mem_Unit_Tracker : GameLogicBase
    , UpdateMgr
{
    public GameObject[] m_FruitFall;
    public GameObject[] m_FruitDrop;

    public GameObject m_NumPad;
    /// <summary>
    /// Indexed by fruit type: every fruit type number in this class is an index into this array,
    /// and its length bounds the types SelectAvailableFruitTypes can pick from.
    /// </summary>
    public Texture[] m_FruitTextures;

    public GameObject m_SearchedFruitTypeObj;
    /// <summary>
    /// Chosen anew in each NextChallenge from the available types; its texture is shown as the
    /// fruit the question asks about.
    /// </summary>
    private int m_iSearchedFruitType = 0;
    /// <summary>
    /// Running tally: plus one for each adding event of the searched type and minus one for each
    /// drop of it, so once the finishing event fires it holds the correct answer.
    /// </summary>
    private int m_iSearchedFruitCount = 0;
    public GameObject m_Question;
    public TextMesh m_InfoL1;
    public TextMesh m_InfoL2;

    public Transform m_Basket;
    private Basket m_BigBasket;
    /// <summary>
    /// Grows with frame time; each time it reaches 2 seconds, Update adds one to the basket's
    /// m_Sequence and sets it back to zero.
    /// </summary>
    private float m_fAniBasketTime = 0;
    /// <summary>
    /// Start rotation, set in StartGame and written back to the basket at the end of each
    /// NextChallenge.
    /// </summary>
    private Quaternion m_qBasket;
    public AnimPosition m_AniTransBasketIn;
    public AnimPosition m_AniTransBasketOut;
    public AnimScaling m_AniScaleQuestionOut;
    public AnimScaling m_AniScaleFruitIn;

    public AnimFading m_AniFadeQuestionOut;
    public AnimFading m_AniFadeFruitIn;
    public AnimFading m_AniFadeFruitOut;
    /// <summary>
    /// Set at the end of NextChallenge; Update plays the basket rotation only while it is true.
    /// </summary>
    private bool m_bIsAniTransformStarted;
    public static string s_bird4 = "<SECRET_PART>";

    public Transform m_StartPos;

    public GameObject m_ButtonRestart;
    private ButtonScript m_ButtonScript;

    public Transform m_GameWindowBG;
    public Transform m_GameWindowFG;

    public Texture2D m_TextureBG1;
    public Texture2D m_TextureBG2;
    public Texture2D m_TextureFG1;
    public Texture2D m_TextureFG2;

    private NumpadScript m_NumpadScript;

    /// <summary>
    /// Clock that event times are compared with; it advances only once the in-animation gate in
    /// Update is open, so event times count from the basket's arrival.
    /// </summary>
    private float m_fTime;
    /// <summary>
    /// Each receiver added through AddUpdateReceiver is ticked with the frame delta on every
    /// running frame.
    /// </summary>
    private List<UpdateReceiver> m_UpdateReceivers = new List<UpdateReceiver>();
    /// <summary>
    /// Kept sorted ascending by m_fTime by InsertEventsSorted; Update consumes it from index 0
    /// only.
    /// </summary>
    private List<Event> m_Events = new List<Event>();
    /// <summary>
    /// Side passed to each new fruit; Update flips it every two swing ticks.
    /// </summary>
    private bool bLeft;
    /// <summary>
    /// Seconds between swing ticks, measured against Time.time.
    /// </summary>
    private float fSwingRate = 1f;
    public override void PrepareGame()
    {
        // Turns off the base class's default timer start-up; the timer is started later through
        // EnableTimer, once the question has appeared.
        m_bTimerDefaultStartUp = false;
    }
    public override void StartGame()
    {
        // Must be set before NextChallenge, which reads m_GameManager.m_RightAnswerDisplay.
        m_GameManager = (GameMgr)GameObject.Find("GameRoot").GetComponent("GameMgr");

        m_NumpadScript = (NumpadScript)m_NumPad.GetComponent("NumpadScript");

        m_qBasket = Quaternion.Euler(16f, 180f, 10f);

        NextChallenge();
    }
    public override void NextChallenge()
    {
		m_ButtonScript = (ButtonScript)m_ButtonRestart.transform.GetComponent("ButtonScript");
		m_ButtonScript.SetNormalTex();

		// A new Basket wrapper re-reads the animation component and the Rotate clip speed that
		// PauseAnimation and ResumeAnimation rely on.
		m_BigBasket = new Basket(m_Basket);

        bIsFinishedEvents = false;
        m_bPausedGame = false;
        m_bShowNumpad = false;

        HelperFunctions.ActivateRecursively(m_GameManager.m_RightAnswerDisplay, true);

		// Starts negative so that Update waits half a second plus the in-animation duration before
		// any events run.
		fTimer = -0.5f;
		iCntSwing = 0;
        m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG1);
        m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG1);

        SetAlphaMask(m_TextureBG1);

        if (m_NumPad != null)
        {
            m_NumpadScript.ResetInput();
            HelperFunctions.ActivateRecursively(m_NumPad, false);

            HelperFunctions.ActivateRecursively(m_Question, false);

            m_ButtonRestart.gameObject.SetActive(true);
        }

        // All values come from the gameplay table for this game and difficulty, and Convert throws
        // if an entry is not numeric.
        int iNumberOfFruitsMax = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Fruits_Max"));
        int iNumberOfFruitsMin = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Fruits_Min"));

        float iAddDurationMin = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Add_Duration_Min"));
        float iAddDurationMax = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Add_Duration_Max"));

        int iDifferentFruits = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Different_Fruits"));

        int iFruitsPerThrowMin = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Throw_Min"));
        int iFruitsPerThrowMax = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Throw_Max"));
        int iChanceOfDrop = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Chance_Per_Drop"));
        int iFruitsPerDropMin = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Drop_Min"));
        int iFruitsPerDropMax = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Fruits_Per_Drop_Max"));

        int iUsedFallSlots = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Used_Fall_Slots"));

        int iSequences= System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Sequences"));

        int MinimumLeaveApples = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Min_Leave_Apples"));

        // The constructor rolls the per-challenge random values, such as fruits per throw and drop
        // chance, so each challenge differs even at the same difficulty.
        m_CurrentDifficulty=new DifficultyLevel(iSequences,iNumberOfFruitsMin, iNumberOfFruitsMax, iAddDurationMin, iAddDurationMax, iDifferentFruits, iFruitsPerThrowMin, iFruitsPerThrowMax, iChanceOfDrop, iFruitsPerDropMin, iFruitsPerDropMax, iUsedFallSlots,MinimumLeaveApples);

        // The fall slots and the update manager are set on the class itself, so they must be set
        // before any UnitTrackerApple is created in Update.
        UnitTrackerApple.SetGameObjects(m_RootObj, m_FruitFall, m_FruitDrop, m_CurrentDifficulty.m_iUsedFallSlots);
        UnitTrackerApple.SetUpdateMgr(this);

        // Must run before GetRandomFruitType, which draws only from m_AvailableFruitTypes.
        SelectAvailableFruitTypes();

        m_iSearchedFruitType = GetRandomFruitType();
        m_iSearchedFruitCount = 0;
        m_SearchedFruitTypeObj.renderer.material.SetTexture("_MainTex", m_FruitTextures[m_iSearchedFruitType]);

        m_InfoL1.renderer.enabled = false;
        m_InfoL2.renderer.enabled = false;
        m_SearchedFruitTypeObj.renderer.enabled = false;

        // Two seconds per sequence, matching the 2-second step of m_Sequence in Update; for
        // example, 3 sequences give 6 seconds, a finishing event at 10 and 9 leave slots.
        int iCompleteBasketRotationDuration = iSequences * 2;

        m_Events = new List<Event>();

        //add end of challenge event
        m_Events.Add(new FinishedEvent(iCompleteBasketRotationDuration + 4f));

        //create apple adding events
        
        int iAppleCount = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iNumberApplesMin, m_CurrentDifficulty.m_iNumberApplesMax+1);

        // Kept in list order, so SelectedAppleCreations indices below can point back into it to
        // learn each apple's time, add duration and type.
        List<Event> NewEvents = new List<Event>();

        //maximal event count
        List<float> EventsTimes = CreateEventTimes(iAppleCount, (int)(iCompleteBasketRotationDuration-m_CurrentDifficulty.m_fAppleAddDurationMax), 0.5f);

        // Only the count from CreateEventTimes is used; times are replaced by an even spacing of 2
        // / fruits-per-throw seconds, for example 2 per throw giving 0, 1, 2, 3.
        for (int i = 0; i < EventsTimes.Count; ++i)
        {
            EventsTimes[i] =  2f/m_CurrentDifficulty.m_ifruitsPerThrow * i;
        }

        // Durations are drawn in hundredths and then divided by 100, so for example a range of 0.5
        // to 1.2 is drawn as 50 to 120.
        for (int i = 0; i < EventsTimes.Count; ++i)
        {
            //get a random adding duration
            int iRandAppleAddDuration = HelperFunctions.GetRandomNumber((int)(m_CurrentDifficulty.m_fAppleAddDurationMin * 100), (int)(m_CurrentDifficulty.m_fAppleAddDurationMax * 100));

            //get a random fruit type
            int iRandFruitType = GetRandomFruitType();

            AddingEvent NewEvent = new AddingEvent(EventsTimes[i], iRandAppleAddDuration / 100f, iRandFruitType);
            NewEvents.Add(NewEvent);
        }
        // The finishing event, with its larger time, stays behind these adding events.
        InsertEventsSorted(NewEvents, m_Events);

        //create apple dropping events
        int iMaxLeaveApples = Mathf.Min(m_CurrentDifficulty.m_iApplesLeaveMax, iAppleCount);
        // The upper bound is capped by the number of apples added, so no more apples can leave
        // than entered.
        int iAppleCountLeave = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iApplesLeaveMin, iMaxLeaveApples + 1);

        //create a leave slot list
        LeaveSlot[] LeaveSlots= new LeaveSlot[(int)(iCompleteBasketRotationDuration+3)];

        //create random apple flights - apple_count must be less or equal to apple_leave_count
        int iApplesLeft = iAppleCountLeave;

        //initialise leave slot list
        for (int i = 0; i < LeaveSlots.Length; ++i)
            LeaveSlots[i] = new LeaveSlot();

        // Each pass draws from 1 to the number of candidates left and selects when the draw is
        // within the number still needed, so once needed equals left every remaining index is
        // taken and exactly iAppleCountLeave indices are chosen, in ascending order.
        List<int> SelectedAppleCreations = new List<int>();

        //select all used apples
        for (int i = 0; i < iAppleCount; ++i)
        {
            //select a random apple, at wich index will the next adding event occur?
            int iRandomSelect = HelperFunctions.GetRandomNumber(1, iAppleCount - i + 1);

            //was this slot selected?
            if (iRandomSelect <= iApplesLeft)
            {
                SelectedAppleCreations.Add(i);
                iApplesLeft--;
            }
        }

        LeaveApple[] LeaveApples = new LeaveApple[iAppleCountLeave];
        for (int i = 0; i < LeaveApples.Length; ++i)
        {
            LeaveApples[i] = new LeaveApple();

            // Links each leaving apple to the adding event it came from.
            int Index = SelectedAppleCreations[i];
            AddingEvent AddEvent = (AddingEvent)NewEvents[Index];

            //when does the earliest dropping occur?
            LeaveApples[i].m_iFirstSlotAvailable = (int)Mathf.Ceil(AddEvent.m_fTime + AddEvent.m_fAddDuration);

            // Whole-second slot: for example, an add at 1.5 s lasting 0.8 s gives ceil(2.3) = 3,
            // so the apple can drop at second 3 at the earliest.
            LeaveApples[i].m_iFruitType = AddEvent.m_iFruitType;
        }

        //create slots for the fruits
        for (int i = LeaveApples.Length - 1; i >= 0; --i)
        {
            // Counts the choices from this apple's first slot on: one for each slot with no drop
            // yet, plus any free removal capacity.
            int iPossibilities = 0;

            for (int j = LeaveApples[i].m_iFirstSlotAvailable; j < LeaveSlots.Length; j++)
            {
                if (LeaveSlots[j].m_iAppleDroppingType == -1)
                    iPossibilities++;

                iPossibilities += LeaveSlots[j].m_iAppleRemovingFree;
            }
            // The random index is walked down over the slots below; the first free drop slot
            // reached when it is at zero or less takes the apple.
            int iRand = HelperFunctions.GetRandomNumber(0, iPossibilities);
            int iRandBack = iRand;
            // Equal to the length means the loop below has no slots to try.
            if (LeaveApples[i].m_iFirstSlotAvailable == LeaveSlots.Length)
                Debug.LogError("Apple cannot leave since the first available slot is after the last possible one");
            bool bDone = false;
            for (int j = LeaveApples[i].m_iFirstSlotAvailable; j < LeaveSlots.Length; j++)
            {
                // Example: first slot 3 with slots 3 to 5 free and iRand 1; at slot 3 the counter
                // is 1 and drops to 0, so slot 4 gets the drop.
                if (iRandBack <= 0 && LeaveSlots[j].m_iAppleDroppingType == -1)
                {
                    //add as dropping
                    bDone = true;
                    LeaveSlots[j].m_iAppleDroppingType = LeaveApples[i].m_iFruitType;
                    break;
                }

                // Consumes one choice for each free drop slot that is passed over.
                if (LeaveSlots[j].m_iAppleDroppingType == -1)
                    iRandBack--;

                iRandBack -= LeaveSlots[j].m_iAppleRemovingFree;
                // Removal path: taken when the removal capacity counted for this slot brings the
                // counter to zero or less.
                if (iRandBack <= 0 && LeaveSlots[j].m_iAppleRemovingFree > 0)
                {
                    //add as removing
                    bDone = true;
                    LeaveSlots[j].m_iAppleRemovingFree--;
                    LeaveSlots[j].m_iApplesRemovingTypes.Add(LeaveApples[i].m_iFruitType);
                    
                    if(LeaveSlots[j].m_iApplesRemovingTypes.Count>3)
                     Debug.LogError("Removing too much apples");

                    break;
                }
            }
            // These checks only log; no event is made for an apple that found no slot.
            if (!bDone)
                Debug.LogError("Apple did not leave");

            if (iRandBack > 0)
                Debug.LogError("No slot found for apple! (possibilities " + iPossibilities + ", taken " + iRand);
        }

        List<Event> NextEvents = new List<Event>();
        // A slot's index is its time in seconds, so each filled drop slot becomes a DropEvent at
        // that second.
        for (int i = 0; i < LeaveSlots.Length; ++i)
        {
            if (LeaveSlots[i].m_iAppleDroppingType != -1)
                NextEvents.Add(new DropEvent(i, LeaveSlots[i].m_iAppleDroppingType));
        }
        InsertEventsSorted(NextEvents, m_Events);

        // Restarted for the new challenge so that the precomputed event times line up with it.
        m_fTime = 0;

        m_NumpadScript.ResetInput();
        m_NumpadScript.SetBlock(false, 0);

        //set number for checking
        m_NumpadScript.SetCorrectResult(m_iSearchedFruitCount, 2);

        // Resets the basket to its start rotation before the in-animation, which also opens the
        // gate timed in Update.
        m_Basket.transform.rotation = m_qBasket;
        m_AniTransBasketIn.StartAnimation();

        m_bIsAniTransformStarted = true;
    }
    /// <summary>
    /// Returns up to iCount times, ascending, on a grid of fMinDelta seconds below iDuration, using
    /// the same draw-within-needed selection as NextChallenge; for example a duration of 4 and a
    /// step of 0.5 give 8 grid points from 0 to 3.5. If iCount exceeds the number of grid points,
    /// every point is returned.
    /// </summary>
    List<float> CreateEventTimes(int iCount, int iDuration, float fMinDelta)
    {
        List<float> Temp = new List<float>();

        // The integer cast floors the count; a duration of zero or less gives no times.
        int iIntervalls = (int)(iDuration / fMinDelta);

        for (int i = 0; i < iIntervalls; ++i)
        {
            int iRand = HelperFunctions.GetRandomNumber(1, iIntervalls - i + 1);
            if (iRand <= iCount)
            {
                Temp.Add(i * fMinDelta);
                iCount--;
            }
        }
        return Temp;
    }
    /// <summary>
    /// Inserts each new event before the first existing event with a strictly later time, so events
    /// with equal times keep their insertion order and the list stays sorted.
    /// </summary>
    void InsertEventsSorted(List<Event> NewEvents, List<Event> EventList)
    {
        for (int TimeEvent = 0; TimeEvent < NewEvents.Count; TimeEvent++)
        {
            int start = 0;
            for (; start < EventList.Count; start++)
            {
                if (NewEvents[TimeEvent].m_fTime < EventList[start].m_fTime)
                    break;
            }

            if (start == EventList.Count)
                EventList.Add(NewEvents[TimeEvent]);
            else
                EventList.Insert(start, NewEvents[TimeEvent]);
        }
    }
    private void InstBasket()
    {
        m_BigBasket = new Basket(m_Basket);
    }
    /// <summary>
    /// Holds one challenge's parameters; the constructor also draws the random per-challenge values
    /// from the ranges given.
    /// </summary>
    private class DifficultyLevel
    {
      public  int m_iNumberApplesMin;
      public  int m_iNumberApplesMax;

      public int m_iApplesAddMin;
      public int m_iApplesAddMax;

      public int m_iApplesLeaveMin;
      public int m_iApplesLeaveMax;

      public float m_fAppleAddDurationMin;
        public float m_fAppleAddDurationMax;

      public int m_iDifferentFruits;

      public  int m_ifruitsPerThrow;
      public int m_iChanceOfDrop;
      public int m_ifruitsPerDrops;

      public  int m_iUsedFallSlots;
      public  int m_iSequences;

      private float fChanceOfDrop=0;
      public DifficultyLevel(int iSequences, int NumberOfApplesMin, int NumberOfApplesMax, float fAppleAddDurationMin, float fAppleAddDurationMax, int iDifferentFruits, int iFruitsPerThrowMin, int iFruitsPerThrowMax, int iChanceOfDrop, int iFruitPerDropMin, int iFruitPerDropMax, int iUsedFallSlots,int iMinLeaveApples)
        {
            m_iSequences = iSequences;
            m_iNumberApplesMin= NumberOfApplesMin;
            m_iNumberApplesMax= NumberOfApplesMax;

            // Totals over all sequences: for example, 3 sequences at 1 to 2 fruits per throw give
            // 3 to 6.
            m_iApplesAddMin = m_iSequences * iFruitsPerThrowMin;
            m_iApplesAddMax = m_iSequences * iFruitsPerThrowMax;

            m_fAppleAddDurationMin = fAppleAddDurationMin;
            m_fAppleAddDurationMax = fAppleAddDurationMax;

            m_iDifferentFruits = iDifferentFruits;

            // Drawn once per challenge; NextChallenge divides 2 seconds by it to space the adding
            // events.
            m_ifruitsPerThrow = HelperFunctions.GetRandomNumber(iFruitsPerThrowMin, iFruitsPerThrowMax);

            // Jitters the configured drop chance (a percentage) by up to 10 points either way.
            m_iChanceOfDrop = HelperFunctions.GetRandomNumber(iChanceOfDrop - 10, iChanceOfDrop + 10);
            m_ifruitsPerDrops = HelperFunctions.GetRandomNumber(iFruitPerDropMin, iFruitPerDropMax);

            m_iUsedFallSlots = iUsedFallSlots;

            fChanceOfDrop = m_iChanceOfDrop * 0.01f;

            m_iApplesLeaveMin = iMinLeaveApples;
            // The cap on apples leaving is the drop chance applied to the most apples added: for
            // example, 6 apples at 45 give 2.7, cut to 2.
            m_iApplesLeaveMax = (int)(m_iApplesAddMax * fChanceOfDrop);
        }
    }
    /// <summary>
    /// Base for all scheduled events; m_fTime is in seconds on the m_fTime clock.
    /// </summary>
    private class Event
    {
        public float m_fTime;

        public Event(float fTime)
        {
            m_fTime = fTime;
        }
    }
    private class AddingEvent : Event
    {
        public float m_fAddDuration;
        public int m_iFruitType;

        public AddingEvent(float fTime, float fAddDuration, int iFruitType)
            : base(fTime)
        {
            m_fAddDuration = fAddDuration;
            m_iFruitType = iFruitType;
        }
    }
    private class DropEvent : Event
    {
        public int m_iFruitType;

        public DropEvent(float fTime, int iFruitType)
            : base(fTime)
        {
            m_iFruitType = iFruitType;
        }
    }
    private class RemoveEvent : Event
    {
        public int[] m_FruitTypes;

        public RemoveEvent(float fTime, int[] FruitTypes)
            : base(fTime)
        {
            m_FruitTypes = FruitTypes;
        }
    }
    /// <summary>
    /// Its time is not fixed: Update moves it later whenever it becomes next in line behind an add
    /// or a drop.
    /// </summary>
    private class FinishedEvent : Event
    {
        public FinishedEvent(float fTime)
            : base(fTime)
        {
        }
    }
    /// <summary>
    /// One per whole second of the challenge; a dropping type of -1 marks the slot as having no
    /// drop yet, and at most one drop is placed in each slot.
    /// </summary>
    private class LeaveSlot
    {
        /// <summary>
        /// How many more apples this slot can take as removals; each removal placed uses one.
        /// </summary>
        public int m_iAppleRemovingFree;
        public List<int> m_iApplesRemovingTypes = new List<int>();
        public int m_iAppleDroppingType = -1;
    }
    /// <summary>
    /// Apple chosen to leave the basket, with the earliest slot it may use and its fruit type.
    /// </summary>
    private class LeaveApple
    {
        public int m_iFirstSlotAvailable;
        public int m_iFruitType;
    }

    /// <summary>
    /// Wraps the basket transform and its Animation component, caching the Rotate clip's speed so
    /// that pausing (speed 0) can be undone by restoring that speed.
    /// </summary>
    private class Basket
    {
        private Transform basket;

        /// <summary>
        /// Counts 2-second steps from Update and is set back to 0 in CleanupChallenge.
        /// </summary>
        public int m_Sequence;
        public Animation m_Ani;
        private float m_fAnimationVelocity;
        public Basket(Transform tbasket)
        {
            basket = tbasket;

            m_Sequence = 0;

            m_Ani = (Animation)((Transform)basket.transform).GetComponent("Animation");

            m_fAnimationVelocity = m_Ani["Rotate"].speed;
        }
        public void PlayAnimation()
        {
            m_Ani.Play();
        }
        public void StopAnimation()
        {
            m_Ani.Stop();
        }

        public void PauseAnimation()
        {
            m_Ani["Rotate"].speed = 0;
        }

        public void ResumeAnimation()
        {
           m_Ani["Rotate"].speed = m_fAnimationVelocity;
        }

        public void ResetBasket(Quaternion r)
        {
            basket.rotation = r;
        }

    }
    private int iCntSwing;
    private float fnextSwing;
    /// <summary>
    /// Per-frame driver: it waits out the in-animation, ticks the receivers and fires every due
    /// event in time order.
    /// </summary>
    public void Update()
    {
        // While paused, nothing advances, so event times do not run on.
        if (m_bPausedGame) //game is paused so nothing has to be done
        {
            m_BigBasket.StopAnimation();

            return;
        }

		if (m_BigBasket == null)
			m_BigBasket = new Basket(m_Basket);

        // Also advances before the gate opens, so the gate opens once it passes the in-animation
        // duration.
        fTimer += Time.deltaTime;
        //timer update stuff
        {
            if (fTimer > m_AniTransBasketIn.m_fDuration)
            {
                dropTime += Time.deltaTime;
                m_fAniBasketTime += Time.deltaTime;

                //-start basket animation
                if (m_BigBasket != null && !bIsFinishedEvents&&m_bIsAniTransformStarted)
                {
                    // Called each frame while running; after the finishing event,
                    // bIsFinishedEvents keeps it from restarting the rotation that was stopped
                    // there.
                    m_BigBasket.PlayAnimation();
                }

                if (m_fAniBasketTime >= 2f)
                {
                    m_BigBasket.m_Sequence++;
                    m_fAniBasketTime = 0f;
                }

                // Ticks on real time, independent of m_fTime.
                if (Time.time > fnextSwing)
                {
                    fnextSwing = Time.time + fSwingRate;
                    iCntSwing ++;
                }
                // Tick counts 1 and 2 give the right side and 3 and 4 give the left, so the side
                // changes every two ticks.
                if (iCntSwing % 4 == 2 || iCntSwing % 4 == 1)
                {
                    bLeft = false;
                }
                else if (iCntSwing % 4 == 0 || iCntSwing % 4 == 3)
                {
                    bLeft = true;
                }

                m_fTime += Time.deltaTime;

                for (int i = 0; i < m_UpdateReceivers.Count; ++i)
                    m_UpdateReceivers[i].Update(Time.deltaTime);

                // Strictly later than the event time; several events can fire in one frame when
                // their times have all passed.
                while (m_Events.Count > 0 && m_fTime > m_Events[0].m_fTime)
                {
                    if (m_Events[0] is AddingEvent)
                    {
                        AddingEvent AddEvent = (AddingEvent)m_Events[0];

                        Texture AppleTex = m_FruitTextures[AddEvent.m_iFruitType];

                        // uta keeps only the most recently spawned fruit, and Pause and Resume act
                        // on that one alone.
                        uta = new UnitTrackerApple(UnitTrackerApple.AppleType.APPLE_ADDING, AddEvent.m_fAddDuration, AppleTex, bLeft);
                        m_UnitTrackerFruits.Add(uta);

                        // The tally counts all adds, including apples that are chosen to leave
                        // later, since their drop events subtract them again.
                        if (AddEvent.m_iFruitType == m_iSearchedFruitType)
                            m_iSearchedFruitCount++;

                        //adapt finish-time
                        if (m_Events.Count > 1 && m_Events[1] is FinishedEvent)
                            ((FinishedEvent)m_Events[1]).m_fTime = m_fTime + AddEvent.m_fAddDuration + 1.0f;
                    }
                    else if (m_Events[0] is DropEvent)
                    {
                        DropEvent AddEvent = (DropEvent)m_Events[0];

                        Texture AppleTex = m_FruitTextures[AddEvent.m_iFruitType];

                        uta = new UnitTrackerApple(UnitTrackerApple.AppleType.APPLE_DROPPING, 0, AppleTex, bLeft);
                        m_UnitTrackerFruits.Add(uta);

                        // Drops undo the count for the searched type only.
                        if (AddEvent.m_iFruitType == m_iSearchedFruitType)
                            m_iSearchedFruitCount--;

                        //adapt finish-time
                        if (m_Events.Count > 1 && m_Events[1] is FinishedEvent)
                            ((FinishedEvent)m_Events[1]).m_fTime = m_fTime + UnitTrackerApple.GetDropDuration() + 1.0f;
                    }
                    else if (m_Events[0] is FinishedEvent)
                    {
                        // Shows the searched-fruit hint and the info lines that were hidden in
                        // NextChallenge.
                        m_InfoL1.renderer.enabled = true;
                        m_InfoL2.renderer.enabled = true;
                        m_SearchedFruitTypeObj.renderer.enabled = true;
                        m_SearchedFruitTypeObj.renderer.material.color = Color.white;

                        // The whole question set-up, and the bIsFinishedEvents flag, depend on a
                        // numpad being present.
                        if (m_NumPad != null)
                        {
                            m_bShowNumpad = true;
                            m_ButtonRestart.gameObject.SetActive(false);


                            HelperFunctions.ActivateRecursively(m_NumPad, true);
                            SoundManager.Play("bg_sfx_15_ui_popup");

                            HelperFunctions.ActivateRecursively(m_Question, true);

                            string strQuestion = HelperFunctions.GetLocalization().GetLocalized("question_fruit", m_strGameIdent);

                            // Splits the localized question at about 60 characters; only the first
                            // two parts are shown, and the second line is hidden when there is
                            // only one.
                            string[] strqs1 = HelperFunctions.SplitBubbleStringArray(strQuestion, 60);

                            Transform l1 = m_Question.transform.Find("Question_Line1");
                            Transform l2 = m_Question.transform.Find("Question_Line2");

                            TextMesh tm1 = (TextMesh)l1.GetComponent(typeof(TextMesh));
                            TextMesh tm2 = (TextMesh)l2.GetComponent(typeof(TextMesh));

                            tm1.text = strqs1[0];

                            if (strqs1.Length > 1)
                            {
                                tm2.renderer.enabled = true;

                                tm2.text = strqs1[1];
                            }
                            else
                            {
                                tm2.renderer.enabled = false;
                            }

                            // Switches to the second background, keeping the alpha mask in step
                            // with it, as Pause and Resume also do.
                            m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG2);
                            m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG2);

                            SetAlphaMask(m_TextureBG2);

                            m_BigBasket.StopAnimation();
                            
                            // The scale-in animation calls EnableTimer when it finishes, so the
                            // answer timer starts only once the fruit is fully shown.
                            m_AniScaleFruitIn.m_CallbackScript = this;
                            m_AniScaleFruitIn.m_strCallbackIdent = "EnableTimer";
                            
                            m_AniFadeFruitIn.StartAnimation();
                            m_AniScaleFruitIn.StartAnimation();

                            // Stops Update from playing the basket rotation again.
                            bIsFinishedEvents = true;
                        }
                    }
                    // Each fired event is removed, so it runs once; the next one in time order is
                    // then at index 0.
                    m_Events.RemoveAt(0);
                }
            }
        }
    }

    /// <summary>
    /// Every fruit spawned this challenge; AbortGame destroys their objects and CleanupChallenge
    /// only empties the list.
    /// </summary>
    private List<UnitTrackerApple> m_UnitTrackerFruits = new List<UnitTrackerApple>();

    private void PauseFruitAnimation()
    {
    }

    float dropTime = 0;
    /// <summary>
    /// Stops the timer only if EnableTimer has run, pauses the basket rotation through its speed
    /// and pauses the last spawned fruit.
    /// </summary>
    public override void Pause()
    {
        if (m_TimerScript != null && m_bEnabledTimer == true)
            m_TimerScript.StopTimer();

        m_bPausedGame = true;
        m_BigBasket.PauseAnimation();

        if (uta != null)
        {
            uta.PauseAnimation();
        }

        // Picks the alpha texture matching whichever background is shown: the numpad phase uses
        // the second one.
        if (m_bShowNumpad)
            m_AlphaTex = m_TextureBG2;
        else
            m_AlphaTex = m_TextureBG1;
    }
    float fTimer;
    /// <summary>
    /// Mirror of Pause: it resumes the timer only if it was enabled, then restores the basket speed
    /// and the last fruit.
    /// </summary>
    public override void Resume()
    {

        if (m_TimerScript != null && m_bEnabledTimer == true)
            m_TimerScript.ResumeTimer();

        m_bPausedGame = false;
        m_BigBasket.ResumeAnimation();
        if (uta != null)
        {
            uta.ResumeAnimation();
        }

        if (m_bShowNumpad)
            m_AlphaTex = m_TextureBG2;
        else
            m_AlphaTex = m_TextureBG1;
    }

    /// <summary>
    /// Its name is the callback ident set on the fruit scale-in animation in Update; it fades the
    /// timer in, starts it and marks it enabled for Pause and Resume.
    /// </summary>
    private void EnableTimer()
    {
        if (m_TimerScript != null)
            m_TimerScript.FadeTimerIn();

        StartTimer();
        m_bPausedGame = false;
        m_bEnabledTimer = true;
    }

    /// <summary>
    /// Adds the receiver only if it is not already in the list, compared with ==, so each receiver
    /// is ticked at most once per frame.
    /// </summary>
    public void AddUpdateReceiver(UpdateReceiver Recv)
    {
        for (int i = 0; i < m_UpdateReceivers.Count; ++i)
        {
            if (m_UpdateReceivers[i] == Recv)
                return;
        }
        m_UpdateReceivers.Add(Recv);
    }

    /// <summary>
    /// Removes only the first match; a receiver that is not in the list is ignored.
    /// </summary>
    public void RemoveUpdateReceiver(UpdateReceiver Recv)
    {
        for (int i = 0; i < m_UpdateReceivers.Count; ++i)
        {
            if (m_UpdateReceivers[i] == Recv)
            {
                m_UpdateReceivers.RemoveAt(i);
                break;
            }
        }
    }

    public void InputTimeout()
    {

    }

    //game code

    private void PlayAnimationOut()
    {
        // Starts the four out-animations together for the basket, the question and the fruit.
        m_AniTransBasketOut.StartAnimation();
        m_AniScaleQuestionOut.StartAnimation();

        m_AniFadeQuestionOut.StartAnimation();
        m_AniFadeFruitOut.StartAnimation();
    }

    List<int> m_AvailableFruitTypes = new List<int>();
    /// <summary>
    /// Draws m_iDifferentFruits distinct texture indices without replacement by removing each
    /// chosen index from the pool.
    /// </summary>
    private void SelectAvailableFruitTypes()
    {
        m_AvailableFruitTypes = new List<int>();

        List<int> FruitIndices = new List<int>();
        for (int i = 0; i < m_FruitTextures.Length; ++i)
            FruitIndices.Add(i);

        for (int i = 0; i < m_CurrentDifficulty.m_iDifferentFruits; ++i)
        {
            int iRand = HelperFunctions.GetRandomNumber(0, FruitIndices.Count);

            int iTemp = FruitIndices[iRand];
            FruitIndices.RemoveAt(iRand);

            m_AvailableFruitTypes.Add(iTemp);
        }
    }
    /// <summary>
    /// Uniform draw from the types selected for this challenge, so the searched type and all added
    /// fruits come from the same set.
    /// </summary>
    private int GetRandomFruitType()
    {
        int iRand = HelperFunctions.GetRandomNumber(0, m_AvailableFruitTypes.Count);
        return m_AvailableFruitTypes[iRand];
    }

    /// <summary>
    /// Judges a complete numpad entry: a right answer blocks the pad in mode 1 with no answer
    /// shown, and a wrong one blocks it in mode 2 and shows the tallied count.
    /// </summary>
    private void NumpadInputHandling(int iNumberTyped)
    {
        if (iNumberTyped == m_iSearchedFruitCount)
        {
            m_bChallengeCompletetedCorrect = true;

            SetRightAnswer(string.Empty);

            m_NumpadScript.SetBlock(true, 1);
            ChallengeCompleted(true, true);
        }
        else
        {
            m_bChallengeCompletetedCorrect = false;

            ChallengeCompleted(false, true);
            m_NumpadScript.SetBlock(true, 2);

            SetRightAnswer(m_iSearchedFruitCount.ToString());
        }
    }

    public void InputTyped(int Input)
    {
        // Compares digit counts: with an answer of 12, typing 1 waits, 13 fails and 12 succeeds;
        // with an answer of 0, any other single digit fails at once.
        if ((string.Empty+Input).Length >= (string.Empty + m_iSearchedFruitCount).Length&& Input != m_iSearchedFruitCount)
        {
            ChallengeCompleted(false, true);
        }
        else if (m_iSearchedFruitCount == Input)
        {
            ChallengeCompleted(true, true);
        }
    }

    /// <summary>
    /// On timeout the challenge counts as failed and the correct count is shown.
    /// </summary>
    private void NumpadTimeOutHandling()
    {
        ChallengeCompleted(false, true);
        m_NumpadScript.SetBlock(true, 2);

        SetRightAnswer(m_iSearchedFruitCount.ToString());
    }
    private void AbortGame()
    {
        fTimer = -100;//return to time= -100, so the game will not go on, it will cause to stop the animation
        // Destroys every fruit spawned this challenge; those spawned after this by Update stay,
        // but the fTimer value set above keeps the gate closed.
        for (int i = 0; i < m_UnitTrackerFruits.Count; i++)
        {
            UnityEngine.Object.Destroy(m_UnitTrackerFruits[i].m_GameObject.gameObject);
        }

        ChallengeCompleted(false, true);

        if (m_TimerScript != null)
            m_TimerScript.StopTimer();

        m_bEnabledTimer = false;
    }

    bool m_bPausedGame = false;
    bool m_bShowNumpad = false;
    bool m_bPauseFruitAni = false;
    bool m_bEnabledTimer = false;
    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }

    bool m_bChallengeCompletetedCorrect = false;
    public override void ButtonDown(string strIdent, string strCallback)
    {
        // Hides the right-answer display before aborting.
        if (strIdent == "abort")
        {
            HelperFunctions.ActivateRecursively(m_GameManager.m_RightAnswerDisplay, false);
            AbortGame();
        }
    }
    /// <summary>
    /// Stops the basket, starts the out-animations and clears the fruit list and sequence count so
    /// the next challenge starts empty; the timer is disabled and faded out.
    /// </summary>
    public override void CleanupChallenge(float fFadeoutTime)
    {
        m_BigBasket.StopAnimation();

        PlayAnimationOut();
        m_UnitTrackerFruits.Clear();
        m_BigBasket.m_Sequence = 0;
        m_bEnabledTimer = false;

        if (m_TimerScript != null)
            m_TimerScript.FadeTimerOut();
    }

    UnitTrackerApple uta;

    /// <summary>
    /// Set when the finishing event has run with a numpad present; NextChallenge sets it back to
    /// false.
    /// </summary>
    bool bIsFinishedEvents;
    /// <summary>
    /// Shows the count only after a wrong or missing answer, blocking the pad in mode 1.
    /// </summary>
    public override void ShowAnswers()
    {
        if (!m_bChallengeCompletetedCorrect)
        {
            m_NumpadScript.SetBlock(true, 1);

            SetRightAnswer(m_iSearchedFruitCount.ToString());
        }
    }
    private DifficultyLevel m_CurrentDifficulty;
    private GameMgr m_GameManager;
}
