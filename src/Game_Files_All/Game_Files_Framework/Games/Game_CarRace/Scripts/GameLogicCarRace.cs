/*
 * Runs a race-ranking challenge: the player car starts at a random grid position among iCarCnt - 1
 * opponents, a configured number of timed slots animate cars passing the player or failing to, and
 * the player then types their final place on a numpad. NextChallenge reads the difficulty
 * parameters and creates the opponents. It calls SetupStart to sort them into an ahead pool and a
 * behind pool, then plans every slot in advance by moving cars between those pools, so the answer
 * is known before the race is shown. Update then drives the states BEFORE_START, RUNNING, FINISHED
 * and WAITING_FOR_INPUT, and calls StartSlot each time a slot's time has run out. Input, timeout
 * and abort all report through the base ChallengeCompleted. Car textures are tracked in a static
 * list that every Car instance shares.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Timer, difficulty, ChallengeCompleted, SetRightAnswer and the alpha mask come from
/// GameLogicBase. The race state is kept in the instance fields below and is set again by
/// NextChallenge.
/// </summary>
public class GameLogicCarRace : GameLogicBase
{
    /// <summary>
    /// Update only acts in BEFORE_START, RUNNING and FINISHED. In WAITING_FOR_INPUT and
    /// STATE_ABORTED it just keeps adding to the state time.
    /// </summary>
    private enum GameState { STATE_NONE, STATE_BEFORE_START, STATE_RUNNING, STATE_FINISHED, STATE_WAITING_FOR_INPUT, STATE_ABORTED };

    #region Private member functions

   

    /// <summary>
    /// Gameplay parameters for one challenge, filled in by NextChallenge. m_fSlotDuration arrives
    /// already divided by m_fAnimFactor, so a larger factor gives both faster car animations and
    /// shorter slots.
    /// </summary>
    private class DifficultyLevel
    {
        public int m_iCarCnt;
        public float m_fSlotDuration;
        public bool m_bRankWinningLosingPossible;
        public int m_iMaxActionsPerSlot;
        public int m_iMinActionsPerSlot;
        public int m_iSlotCnt;
        public float m_fAnimFactor;

        public DifficultyLevel(float fSlotDuration, bool bRankWinningLosingPossible, int iMaxActionsPerSlot,
            int iMinActionsPerSlot, int iCarCnt, int iSlotCnt, float fAnimFactor)
        {
            m_fSlotDuration = fSlotDuration;
            m_bRankWinningLosingPossible = bRankWinningLosingPossible;
            m_iMaxActionsPerSlot = iMaxActionsPerSlot;
            m_iMinActionsPerSlot = iMinActionsPerSlot;
            m_iCarCnt = iCarCnt;
            m_iSlotCnt = iSlotCnt;
            m_fAnimFactor = fAnimFactor;
        }
    }
    /// <summary>
    /// Pairs an opponent with a texture. lUsedTex is static, so every Car constructed, in any
    /// challenge, appends to the same list, and GetTextureList hands out that shared list.
    /// </summary>
    private class Car
    {
        /// <summary>
        /// Shared by all instances. In this class it only shrinks through AssignToRunCars.
        /// </summary>
        private static List<Texture> lUsedTex = new List<Texture>();
        public Texture m_Texture;
        int iTexIdx;

        public int iUsedTexIdx;
        
        
        /// <summary>
        /// Draws a random texture from the given list and removes it there, so cars built from the
        /// same list get distinct textures while the list lasts. Passing lUsedTex itself just moves
        /// one random texture to the end of that list, because it is removed and then appended
        /// again.
        /// </summary>
        public Car(List<Texture> Textures)
        {
            //pick Texture randomly
            iTexIdx = HelperFunctions.GetRandomNumber(0, Textures.Count);
            m_Texture = Textures[iTexIdx];

            //remove texture from list
            Textures.RemoveAt(iTexIdx);

            //add texture to list with used Textures
            lUsedTex.Add(m_Texture);
        }



        /// <summary>
        /// Called once for each grid object an opponent occupies, and again whenever a slot
        /// animation object stands in for this opponent.
        /// </summary>
        public void Assign(GameObject Obj)
        {
            Obj.renderer.material.SetTexture("_MainTex", m_Texture);
        }
        public List<Texture> GetTextureList()
        {
            return lUsedTex;
          
        }
        /// <summary>
        /// Removes the texture it applies, so repeated calls with the same index walk along the
        /// shared list.
        /// </summary>
        public void AssignToRunCars(GameObject Obj, int i)
        {
            Obj.renderer.material.mainTexture =  lUsedTex[i];
            lUsedTex.RemoveAt(i);
        }
    }

    /// <summary>
    /// Opponents acting in one slot, grouped by the animation set that plays them. A null array
    /// means that set is skipped in StartOvertakeAnimations. Slow arrays hold cars taken from the
    /// ahead pool and Overtaker arrays hold cars from the behind pool. Cars in the non-Fail arrays
    /// change side when the slot ends.
    /// </summary>
    private class Slot
    {
        public Car[] m_OvertakersLeft;
        public Car[] m_OvertakersRight;
        public Car[] m_SlowLeft;
        public Car[] m_SlowRight;
        public Car[] m_OvertakerFailLeft;
        public Car[] m_OvertakerFailRight;
        public Car[] m_SlowFailLeft;
        public Car[] m_SlowFailRight;
    }
    #endregion

    #region Member Variables

    public static string s_obj7 = "7mix";

    public GameObject m_Numpad;
    public NumpadScript m_NumpadScript;

    private Vector3 m_BtnAbortPosition;
    public Transform m_BtnAbort;
    private Vector3 m_NumpadPosition;
    public TextMesh m_BtnAbortText;

    public Transform m_GameWindowBG;
    public Transform m_GameWindowFG;

    public Texture2D m_TextureBG1;
    public Texture2D m_TextureBG2;
    public Texture2D m_TextureFG1;
    public Texture2D m_TextureFG2;

    private bool m_bPausedGame;
    private bool m_bEnabledTimer;

    /// <summary>
    /// Seconds since the current state began. It is reset on each state change and compared against
    /// m_fWaitForStart, m_fRaceStartDuration and the one-second finish delay.
    /// </summary>
    private GameState m_State;
    private float m_fCurrentStateTime;
    private float m_fCurrentSlotTime;
    /// <summary>
    /// How long the player car blinks in BEFORE_START before StartRace runs.
    /// </summary>
    private float m_fWaitForStart = 1.3f;

    /// <summary>
    /// Player grid position. Values 1/4, 2/5 and 3/6 select the first, second and third R2 group in
    /// SetupStart, and values above 3 also enable the R1 row.
    /// </summary>
    private int m_iCurrentPosition;
    private int m_iSlotCnt;
    private DifficultyLevel m_CurrentDifficulty;
    private Slot[] m_Slots;
    /// <summary>
    /// -1 means no slot has started since StartRace, so Update starts slot 0 immediately instead of
    /// waiting a full slot duration.
    /// </summary>
    private int m_iCurrentSlot = -1;
    /// <summary>
    /// Seconds of RUNNING spent on the grid start before any slot begins.
    /// </summary>
    private float m_fRaceStartDuration = 3.0f;


    //Cars to be animated
    public GameObject[] m_CarsR1;
    public GameObject[] m_CarsR2_1st;
    public GameObject[] m_CarsR2_2nd;
    public GameObject[] m_CarsR2_3rd;
    public GameObject[] m_CarsR3;
    /// <summary>
    /// The R2 group holding the player's row, chosen in SetupStart. StartRace plays this group and
    /// Update hides it.
    /// </summary>
    private GameObject[] m_CurrentR2;
    /// <summary>
    /// Every slot animation object. Update hides each one whose animation has stopped.
    /// NextChallenge appends all eight sets each time it runs.
    /// </summary>
    private List<GameObject> allCars = new List<GameObject>();


    //Texture
    public Texture[] m_CarTextures;
    /// <summary>
    /// Textures still free for new Car objects. Each Car removes the one it takes.
    /// </summary>
    private List<Texture> lTexCars;
    /// <summary>
    /// After NextChallenge this refers to Car's shared static list, not to a copy.
    /// </summary>
    private List<Texture> lUsedTexCars = new List<Texture>();

    //Player Car
    public Texture m_PlayerCarTexture;
    public Texture m_PlayerCarTextureHl;
    public GameObject m_PlayerCar;
    private bool m_bPlayerCarHighlighted;
    private float m_fPlayerCarHighlightTime;
    /// <summary>
    /// Swaps per second. With 3, the player car texture changes every 1/3 s, about 0.33 s.
    /// </summary>
    private float m_fPlayerCarHighlightFreq = 3.0f;
    public Transform m_tStartPositionPlayerCar;

    //Animated Cars
    public GameObject[] m_OvertakersLeftS;
    public GameObject[] m_OvertakersLeftF;
    public GameObject[] m_OvertakersRightS;
    public GameObject[] m_OvertakersRightF;
    public GameObject[] m_SlowLeftS;
    public GameObject[] m_SlowLeftF;
    public GameObject[] m_SlowRightS;
    public GameObject[] m_SlowRightF;

    //Track textures
    public Texture2D m_TrackStartFinish;
    public Texture2D m_TrackNormal;
    public Texture2D m_TrackStartPosition;


    //Track elements
    public Transform[] m_Sections;
    public Transform[] m_ReTextureSections;
    public Transform[] m_ReTextureSectionsStartPos;
    public Transform[] m_ReTextureSectionsFinish;

    public AnimPosition[] m_TrackAnim;
    public AnimPosition m_PlayerCarAnim;

    public Transform m_StartTrack6;
    public Transform m_StartTrack9;
    private Transform m_StartTrack;

    public Transform m_RaceTrack;
    public Transform m_FinishTrack;
    /// <summary>
    /// The player's final place: the number of cars ahead after the last slot, plus one.
    /// </summary>
    private int m_iCorrectAnswer;

    /// <summary>
    /// Second cars of the current slot, hidden until StartAnimationsAtHalfSlotTime plays them. The
    /// list is replaced with an empty one after each release.
    /// </summary>
    private List<Animation> m_AnimationsAtHalfSlotTime = new List<Animation>();

    /// <summary>
    /// One fewer than the configured car count, because the player car is a separate object.
    /// </summary>
    private Car[] m_Cars;

    //Sound
    private string[] m_strOvertakerSound = new string[5];
    /// <summary>
    /// These flags make Update start each state's sounds only once. Pause and NextChallenge clear
    /// them, so the sounds start again.
    /// </summary>
    private bool m_bSoundBeforeStart = false;
    private bool m_bSoundRunning = false;
    private bool m_bSoundFinish = false;

    /// <summary>
    /// Player car position captured before the first challenge and restored by NextChallenge.
    /// </summary>
    private Vector3 vStart;

    private float fTimerSetSections = 0.0f;

    private Animation aniStartTrack;

    private Animation aniFinishTrack;

    /// <summary>
    /// The start-track animation plays only while this is 0. StartRace raises it, and SetupStart
    /// and CleanupChallenge reset it.
    /// </summary>
    private int m_iStartAni;
    private GameMgr m_GameManager;
    #endregion

    #region Inherited member functions
    /// <summary>
    /// Prepares the scene without starting a race: it fills the texture pool, hides the numpad and
    /// race track, caches the player start position and the GameMgr, and names the overtaker
    /// sounds. Clearing m_bTimerDefaultStartUp leaves the timer to EnableTimer, which runs once the
    /// numpad appears.
    /// </summary>
    public override void PrepareGame()
    {
        base.m_bTimerDefaultStartUp = false;
        lTexCars = new List<Texture>();
        for (int j = 0; j < m_CarTextures.Length; j++)
        {
            lTexCars.Add(m_CarTextures[j]);
        }

        HelperFunctions.ActivateRecursively(m_Numpad, false);
        m_BtnAbort.gameObject.SetActive(true);
        HelperFunctions.ActivateRecursively(m_RaceTrack, false);
        

        vStart = m_PlayerCar.transform.position;

        // Needs a GameObject named GameRoot carrying a GameMgr component. Its m_RightAnswerDisplay
        // is toggled by NextChallenge and AbortCurrentGame.
        m_GameManager = (GameMgr)GameObject.Find("GameRoot").GetComponent("GameMgr");


        m_strOvertakerSound[0] = "bg_sfx_22_tg_motor01";
        m_strOvertakerSound[1] = "bg_sfx_22_tg_motor01_v2";
        m_strOvertakerSound[2] = "bg_sfx_22_tg_motor01_v3";
        m_strOvertakerSound[3] = "bg_sfx_23_tg_motor02";
        m_strOvertakerSound[4] = "bg_sfx_23_tg_motor02_v2";

        
    }

    /// <summary>
    /// Repeats PrepareGame's scene setup with a new texture pool, then builds the first challenge.
    /// NextChallenge appends m_CarTextures to this pool again, so the first challenge starts with
    /// each texture listed twice.
    /// </summary>
    public override void StartGame()
    {
        lTexCars = new List<Texture>();
        for (int j = 0; j < m_CarTextures.Length; j++)
        {
            lTexCars.Add(m_CarTextures[j]);
        }

        HelperFunctions.ActivateRecursively(m_Numpad, false);
        m_BtnAbort.gameObject.SetActive(true);
        HelperFunctions.ActivateRecursively(m_RaceTrack, false);


        vStart = m_PlayerCar.transform.position;

        m_GameManager = (GameMgr)GameObject.Find("GameRoot").GetComponent("GameMgr");

        NextChallenge();

    }

    /// <summary>
    /// Stops the looping engine sounds and clears the sound flags, so the first resumed frame of
    /// Update restarts the sound for the active state. For example, if paused in RUNNING, Update
    /// stops the idle loops and plays bg_sfx_24_tg_motor03 again. The timer is only stopped when
    /// the input phase had enabled it.
    /// </summary>
    public override void Pause()
    {
        SoundManager.StopSound("bg_sfx_25_tg_motoridle");
        SoundManager.StopSound("bg_sfx_24_tg_motor03");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
        
       



        m_bSoundBeforeStart = false;
        m_bSoundRunning = false;
        m_bSoundFinish = false;

        if (m_TimerScript != null && m_bEnabledTimer)
        {
            m_TimerScript.StopTimer();
        }

        // While this is set, Update does no work at all, and state time does not advance either.
        m_bPausedGame = true;
        m_AlphaTex = m_TextureBG1;
    }

    /// <summary>
    /// Resumes the timer only if it was enabled. Sounds come back through Update, not through this
    /// method.
    /// </summary>
    public override void Resume()
    {

        if (m_TimerScript != null && m_bEnabledTimer)
        {
            m_TimerScript.ResumeTimer();
        }
       

        m_bPausedGame = false;

        m_AlphaTex = m_TextureBG1;
        
    }

    /// <summary>
    /// Called from Update when the numpad appears. It fades the timer in if there is one, starts it
    /// through the base class, and clears the pause flag.
    /// </summary>
    private void EnableTimer()
    {
        if (m_TimerScript != null)
        {
            m_TimerScript.FadeTimerIn();
        }
        StartTimer();
        
        m_bPausedGame = false;
    }

    /// <summary>
    /// Builds one full challenge. It reads the difficulty parameters, picks the start grid and the
    /// player position, creates the opponents, and sorts them into ahead and behind pools through
    /// SetupStart. It then plans every slot's actions. It ends in BEFORE_START with the numpad
    /// hidden but already set to the correct place.
    /// </summary>
    public override void NextChallenge()
    {
        HelperFunctions.ActivateRecursively(m_GameManager.m_RightAnswerDisplay, true);

        m_bSoundBeforeStart = false;
        m_bSoundRunning = false;
        m_bSoundFinish = false;

        // The pool is added to, not replaced. CleanupChallenge empties it between challenges.
        if (lTexCars == null) lTexCars = new List<Texture>();
        for (int j = 0; j < m_CarTextures.Length; j++)
        {
            lTexCars.Add(m_CarTextures[j]);
        }

        m_PlayerCar.transform.position = vStart;
        // Hides every slot animation object so none stays visible from an earlier slot or
        // challenge.
        foreach (GameObject[] G in new GameObject[][] {m_OvertakersLeftS, m_OvertakersLeftF, m_OvertakersRightS, m_OvertakersRightF,
        m_SlowLeftS, m_SlowLeftF, m_SlowRightS, m_SlowRightF})
        {
            for (int i = 0; i < G.Length; i++)
            {
                G[i].renderer.enabled = false;
            }
        }
        for (int i = 0; i < m_OvertakersLeftS.Length; i++)
        {
            allCars.Add(m_OvertakersLeftS[i]);
        }
        for (int i = 0; i < m_OvertakersLeftF.Length; i++)
        {
            allCars.Add(m_OvertakersLeftF[i]);
        }
        for (int i = 0; i < m_OvertakersRightS.Length; i++)
        {
            allCars.Add(m_OvertakersRightS[i]);
        }
        for (int i = 0; i < m_OvertakersRightF.Length; i++)
        {
            allCars.Add(m_OvertakersRightF[i]);
        }
        for (int i = 0; i < m_SlowLeftS.Length; i++)
        {
            allCars.Add(m_SlowLeftS[i]);
        }
        for (int i = 0; i < m_SlowLeftF.Length; i++)
        {
            allCars.Add(m_SlowLeftF[i]);
        }
        for (int i = 0; i < m_SlowRightS.Length; i++)
        {
            allCars.Add(m_SlowRightS[i]);
        }
        for (int i = 0; i < m_SlowRightF.Length; i++)
        {
            allCars.Add(m_SlowRightF[i]);
        }
        
  

        m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG1);
        m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG1);
        SetAlphaMask(m_TextureBG1);
        m_bEnabledTimer = false;

        // All values come from the gameplay parameter table for this game and difficulty. The keys
        // must match the table's spelling, including Is_Winning_Loosing and
        // Mininmum_Action_Per_Slot.
        float fSlotDuration = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Slot_Duration"));
        bool bRankWinningLoosing = System.Convert.ToBoolean(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Is_Winning_Loosing"));
        int iMaxActionPerSlot = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Maximum_Action_Per_Slot"));
        int iMinActionPerSlot = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Mininmum_Action_Per_Slot"));
        int iCarCnt = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Cars"));
        int iSlotCnt = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Slots_Per_Challenge"));
        float fAnimFactor = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Animation_Factor"));

        
        //rescale Animation speed to new track:
        fSlotDuration = fSlotDuration / fAnimFactor;

        Debug.Log("Difficult level :"+m_iDifficulty);
        Debug.Log("fSlotduration:" + fSlotDuration + " bRankWinningLoosing: " + bRankWinningLoosing + "     iMaxActionPerSlot: " + iMaxActionPerSlot + "    iMinActionPerSlot:" +iMinActionPerSlot
            + "      iCarCnt: " + iCarCnt + "       iSlotCnt:" + iSlotCnt + "      fAnimFactor: "+fAnimFactor);
        // The stored slot duration is already rescaled. For example, 6 s with factor 1.5 gives 4 s
        // slots, while StartOvertakeAnimations runs the animations 1.5 times faster.
        m_CurrentDifficulty = new DifficultyLevel(fSlotDuration, bRankWinningLoosing, iMaxActionPerSlot,
            iMinActionPerSlot, iCarCnt, iSlotCnt, fAnimFactor);

        // A car count of exactly six uses the six-car start track. Any other count uses the
        // nine-car one.
        if (m_CurrentDifficulty.m_iCarCnt == 6)
        {
            m_StartTrack = m_StartTrack6;
            HelperFunctions.ActivateRecursively(m_StartTrack9, false);
            HelperFunctions.ActivateRecursively(m_StartTrack6, true);
        }
        else
        {
            m_StartTrack = m_StartTrack9;
            HelperFunctions.ActivateRecursively(m_StartTrack6, false);
            HelperFunctions.ActivateRecursively(m_StartTrack9, true);
        }
        // Cached so Update can hide the start track once its animation stops.
        aniStartTrack = (Animation)m_StartTrack.transform.GetComponent("Animation");

        HelperFunctions.ActivateRecursively(m_RaceTrack, false);
        HelperFunctions.ActivateRecursively(m_FinishTrack, false);

        // Fixed counts: these three section arrays need at least 16, 5 and 3 entries.
        for (int i = 0; i < 16; i++) m_ReTextureSections[i].renderer.material.mainTexture = m_TrackNormal;
        for (int i = 0; i < 5; i++) m_ReTextureSectionsStartPos[i].renderer.material.mainTexture = m_TrackStartPosition;
        for (int i = 0; i < 3; i++) m_ReTextureSectionsFinish[i].renderer.material.mainTexture = m_TrackStartFinish;

        m_State = GameState.STATE_BEFORE_START;
        m_fCurrentStateTime = 0.0f;

        // CarsBefore holds the opponents ranked ahead of the player and CarsBehind those behind.
        // Only CarsBefore's final size decides the answer.
        List<Car> CarsBefore = new List<Car>();
        List<Car> CarsBehind = new List<Car>();

        // Where this class uses GetRandomNumber as an index, the upper bound is exclusive. That
        // gives positions 1–3 with six cars and 4–5 otherwise.
        if (m_CurrentDifficulty.m_iCarCnt == 6)
        {
            m_iCurrentPosition = HelperFunctions.GetRandomNumber(1, 4);
        }
        else
        {
            m_iCurrentPosition = HelperFunctions.GetRandomNumber(4, 6);
        }

        //Init cars and textures
        m_Cars = new Car[m_CurrentDifficulty.m_iCarCnt - 1];
        Debug.Log(m_Cars.Length);
        // Each Car takes a distinct texture out of lTexCars, so the pool must hold at least
        // m_Cars.Length textures.
        for (int i = 0; i < m_Cars.Length; i++)
        {
            m_Cars[i] = new Car(lTexCars);
        }
        // Every Car returns the same static list, so element 0 is just a handle to it.
        lUsedTexCars = m_Cars[0].GetTextureList();

        
        // SetupStart ends by calling StartRace, which sets RUNNING and plays the grid animations.
        // The state is set back to BEFORE_START further down.
        SetupStart(m_iCurrentPosition, m_CurrentDifficulty.m_iCarCnt, m_Cars, CarsBefore, CarsBehind);

        // Create all slots
        m_iSlotCnt = m_CurrentDifficulty.m_iSlotCnt;
        
        m_Slots = new Slot[m_iSlotCnt];
        // Slots are planned in order against the running pools, so each slot starts from the
        // ranking the previous slot left.
        for (int i = 0; i < m_Slots.Length; i++)
        {
            m_Slots[i] = new Slot();
            // Determine actions
            int iActions = HelperFunctions.GetRandomNumber(m_CurrentDifficulty.m_iMinActionsPerSlot, m_CurrentDifficulty.m_iMaxActionsPerSlot + 1);
           
            // Cars used in this slot are kept out of the pools until the slot ends, so no car acts
            // twice in one slot. LCarsBefore collects cars that will end up behind the player, and
            // LCarsBehind collects cars that will end up ahead.
            List<Car> LCarsBefore = new List<Car>();
            List<Car> LCarsBehind = new List<Car>();

            for (int j = 0; j < iActions; j++)
            {
                // The first four flags need a car ahead and the last four need a car behind. On
                // each side, a success list (SlowLeft/SlowRight for cars ahead,
                // OvertakersLeft/OvertakersRight for cars behind) rules out the other lists on
                // that side. A success list may take a second car only when m_iMaxActionsPerSlot
                // exceeds 2. Each Fail list takes at most one car.
                bool bOvertake, bSlow, bBefore, bBehind;
                bOvertake = CarsBefore.Count > 0 && m_Slots[i].m_OvertakersLeft == null && 
                    m_Slots[i].m_OvertakerFailLeft == null && m_Slots[i].m_SlowFailLeft == null && 
                    (m_Slots[i].m_SlowLeft == null || (m_Slots[i].m_SlowLeft.Length == 1 && m_CurrentDifficulty.m_iMaxActionsPerSlot > 2));
                bSlow = CarsBefore.Count > 0 && m_Slots[i].m_OvertakersRight == null && 
                    m_Slots[i].m_OvertakerFailRight == null && m_Slots[i].m_SlowFailRight == null && 
                    (m_Slots[i].m_SlowRight == null || (m_Slots[i].m_SlowRight.Length == 1 && m_CurrentDifficulty.m_iMaxActionsPerSlot > 2));
                bBefore = CarsBefore.Count > 0 && m_Slots[i].m_OvertakersLeft == null && m_Slots[i].m_SlowFailLeft == null && m_Slots[i].m_SlowLeft == null;
                bBehind = CarsBefore.Count > 0 && m_Slots[i].m_OvertakersRight == null && m_Slots[i].m_SlowFailRight == null && m_Slots[i].m_SlowRight == null;

                bool bOvertake2 = CarsBehind.Count > 0 &&
                    (m_Slots[i].m_OvertakersLeft == null || (m_Slots[i].m_OvertakersLeft.Length == 1 && m_CurrentDifficulty.m_iMaxActionsPerSlot > 2))
                     && (m_Slots[i].m_OvertakerFailLeft == null && m_Slots[i].m_SlowFailLeft == null) && m_Slots[i].m_SlowLeft == null;
                bool bSlow2 = CarsBehind.Count > 0 
                    && (m_Slots[i].m_OvertakersRight == null || (m_Slots[i].m_OvertakersRight.Length == 1 && m_CurrentDifficulty.m_iMaxActionsPerSlot > 2))
                     && (m_Slots[i].m_OvertakerFailRight == null && m_Slots[i].m_SlowFailRight == null) && m_Slots[i].m_SlowRight == null;
                bool bBefore2 = CarsBehind.Count > 0 && m_Slots[i].m_OvertakersLeft == null && m_Slots[i].m_OvertakerFailLeft == null && m_Slots[i].m_SlowLeft == null;
                bool bBehind2 = CarsBehind.Count > 0 && m_Slots[i].m_OvertakersRight == null && m_Slots[i].m_OvertakerFailRight == null && m_Slots[i].m_SlowRight == null;

                // Each success option appears twice, which doubles its weight. With every flag
                // true, each success option has a 2/12 chance and each fail option 1/12.
                bool[] values = new bool[12] {bOvertake, bOvertake, bSlow, bSlow, bBefore, bBehind, bOvertake2, bOvertake2, bSlow2, bSlow2, bBefore2, bBehind2};
                int iTrueCnt = 0;
                for (int n = 0; n < values.Length; n++)
                {
                    if (values[n]) iTrueCnt++;
                }
                // If no option is possible this action is dropped, so a slot can end up with fewer
                // than iActions actions.
                if (iTrueCnt == 0) continue;

                // Finds the iPick-th true entry. Example: with true entries only at 4, 6 and 7,
                // iTrueCnt is 3. iPick 1 passes index 4, dropping iPick to 0, and the search stops
                // at 6. Because iPick is below iTrueCnt, the search always stops on a true entry.
                int iPick = HelperFunctions.GetRandomNumber(0, iTrueCnt);
                int iChoice = -1;
                iChoice = 0;
                while (iChoice < values.Length)
                {
                    if (values[iChoice] && iPick == 0) break;

                    if (values[iChoice]) iPick--;

                    iChoice++;
                }

                // bAdd means the car comes from CarsBefore, otherwise from CarsBehind. bFollowing
                // means the car changes side at the end of the slot. bOvertakengOrFinish selects
                // the Left arrays, otherwise the Right ones.
                bool bAdd, bFollowing, bOvertakengOrFinish;
                bAdd = false;
                bFollowing = false;
                bOvertakengOrFinish = false;
                // Choices 0–5 come from the ahead-pool flags and 6–11 from the behind-pool flags
                // in the same order. Each duplicated pair gets the same outcome.
                switch (iChoice)
                {
                    case 0:
                    case 1:
                        bAdd = true;
                        bFollowing = true;
                        bOvertakengOrFinish = true;
                        break;
                    case 2:
                    case 3:
                        bAdd = true;
                        bFollowing = true;
                        bOvertakengOrFinish = false;
                        break;
                    case 4:
                        bAdd = true;
                        bFollowing = false;
                        bOvertakengOrFinish = true;
                        break;
                    case 5:
                        bAdd = true;
                        bFollowing = false;
                        bOvertakengOrFinish = false;
                        break;
                    case 6:
                    case 7:
                        bAdd = false;
                        bFollowing = true;
                        bOvertakengOrFinish = true;
                        break;
                    case 8:
                    case 9:
                        bAdd = false;
                        bFollowing = true;
                        bOvertakengOrFinish = false;
                        break;
                    case 10:
                        bAdd = false;
                        bFollowing = false;
                        bOvertakengOrFinish = true;
                        break;
                    case 11:
                        bAdd = false;
                        bFollowing = false;
                        bOvertakengOrFinish = false;
                        break;
                    default:
                        break;

                }      
               
                //Pick car
                Car C = new Car(lUsedTexCars);
                // The C built above is overwritten here, because the four branches cover every
                // bAdd/bFollowing combination. Building it only moved one random texture to the
                // end of the shared list.
                if (bAdd && bFollowing)
                {
                    int iRnd = HelperFunctions.GetRandomNumber(0, CarsBefore.Count);
                    C = CarsBefore[iRnd];
                    CarsBefore.RemoveAt(iRnd);
                    LCarsBefore.Add(C);
                }
                else if(!bAdd && bFollowing)
                {
                    int iRnd = HelperFunctions.GetRandomNumber(0, CarsBehind.Count);
                    C = CarsBehind[iRnd];
                    CarsBehind.RemoveAt(iRnd);
                    LCarsBehind.Add(C);
                }
                else if (bAdd && !bFollowing)
                {
                    int iRnd = HelperFunctions.GetRandomNumber(0, CarsBefore.Count);
                    C = CarsBefore[iRnd];
                    CarsBefore.RemoveAt(iRnd);
                    LCarsBehind.Add(C);
                }
                else if (!bAdd && !bFollowing)
                {
                    int iRnd = HelperFunctions.GetRandomNumber(0, CarsBehind.Count);
                    C = CarsBehind[iRnd];
                    CarsBehind.RemoveAt(iRnd);
                    LCarsBefore.Add(C);
                }

                //Assign result
                if (bAdd && bFollowing && bOvertakengOrFinish)
                {
                    // Example: a car ahead that changes side, using the left set (bAdd,
                    // bFollowing, bOvertakengOrFinish), goes to m_SlowLeft. A car behind that
                    // changes side goes to an Overtakers array.
                    m_Slots[i].m_SlowLeft = AppendToArray(m_Slots[i].m_SlowLeft, C);
                }
                else if (bAdd && bFollowing && !bOvertakengOrFinish)
                {
                    m_Slots[i].m_SlowRight = AppendToArray(m_Slots[i].m_SlowRight, C);
                }
                else if (bAdd && !bFollowing && bOvertakengOrFinish)
                {
                    m_Slots[i].m_SlowFailLeft = AppendToArray(m_Slots[i].m_SlowFailLeft, C);
                }
                else if (bAdd && !bFollowing && !bOvertakengOrFinish)
                {
                    m_Slots[i].m_SlowFailRight = AppendToArray(m_Slots[i].m_SlowFailRight, C);
                }
                else if (!bAdd && bFollowing && bOvertakengOrFinish)
                {
                    m_Slots[i].m_OvertakersLeft = AppendToArray(m_Slots[i].m_OvertakersLeft, C);
                }
                else if (!bAdd && bFollowing && !bOvertakengOrFinish)
                {
                    m_Slots[i].m_OvertakersRight = AppendToArray(m_Slots[i].m_OvertakersRight, C);
                }
                else if (!bAdd && !bFollowing && bOvertakengOrFinish)
                {
                    m_Slots[i].m_OvertakerFailLeft = AppendToArray(m_Slots[i].m_OvertakerFailLeft, C);
                }
                else if (!bAdd && !bFollowing && !bOvertakengOrFinish)
                {
                    m_Slots[i].m_OvertakerFailRight = AppendToArray(m_Slots[i].m_OvertakerFailRight, C);
                }
            }

            // Reinsert Cars that were used
            for (int j = 0; j < LCarsBefore.Count; j++)
            {
                // Cars that changed side swap pools. LCarsBefore, which now holds cars behind the
                // player, rejoins CarsBehind, and LCarsBehind rejoins CarsBefore. Cars in Fail
                // arrays go back to the pool they came from.
                CarsBehind.Add(LCarsBefore[j]);
            }
            for (int j = 0; j < LCarsBehind.Count; j++)
            {
                CarsBefore.Add(LCarsBehind[j]);
            }
        }
        // Example: if two cars are ahead after the last slot, the player is third and the answer
        // is 3.
        m_iCorrectAnswer = CarsBefore.Count + 1; 

        // Overrides the RUNNING state that StartRace set inside SetupStart, so the blink phase
        // runs first. The highlight timer starts at one full period.
        m_State = GameState.STATE_BEFORE_START;
        m_PlayerCar.renderer.material.SetTexture("_MainTex", m_PlayerCarTexture);
        m_fCurrentStateTime = 0.0f;
        m_fPlayerCarHighlightTime = 1.0f / m_fPlayerCarHighlightFreq;

        // The numpad stays hidden until FINISHED but is already reset, unblocked and given the
        // answer.
        m_NumpadScript.ResetInput();
        m_NumpadScript.SetBlock(false, 0);
        m_BtnAbort.gameObject.SetActive(true);
        HelperFunctions.ActivateRecursively(m_Numpad, false);

        m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
        SetRightAnswer(m_iCorrectAnswer.ToString());
    }

    /// <summary>
    /// Returns a new array one element longer with New at the end, treating null as empty. For
    /// example, null gives [New] and [A] gives [A, New]. Callers must store the result.
    /// </summary>
    private Car[] AppendToArray(Car[] Array, Car New)
    {
        Car[] Res = new Car[Array == null?1:Array.Length+1];

        if(Array != null)
        {
            for(int i = 0; i < Array.Length;i++)
            {
                Res[i] = Array[i];
            }
        }

        Res[Res.Length - 1] = New;

        return Res;
    }

    /// <summary>
    /// Lays out the start grid and sorts opponents into the two pools. Opponents are assigned in
    /// order: R1 when the position is above 3, then the R2 group chosen by position, then all of
    /// R3. iCurrentCar counts the opponents used so far, so the enabled grid objects must not
    /// exceed Cars.Length. Every grid object is first reset to the opening frame of its animation,
    /// whether it is shown or not.
    /// </summary>
    private void SetupStart(int iPosition, int iCarCnt,Car[] Cars, List<Car> CarsBefore, List<Car> CarsBehind)
    {
        Debug.Log("Setup Start");
        
        int iCurrentCar = 0;
        
        bool bActive_R1 = false;
        
        // R1 is only used for positions above 3, and its opponents count as ahead of the player.
        if (m_iCurrentPosition <= 3)
            {
                bActive_R1 = false;
            }
        else
           {
            bActive_R1 = true;
           } 
       
        #region R1 (in the back)
        for (int i = 0; i < m_CarsR1.Length; i++)
        {
            Debug.Log("setup car number : " + i);
            m_CarsR1[i].renderer.enabled = bActive_R1;
            ResetAnimation(m_CarsR1[i].animation);
            if (bActive_R1)
            {
                Debug.Log("Car enabled");
                Cars[iCurrentCar].Assign(m_CarsR1[i]);
                // Indexes with i rather than iCurrentCar. R1 is filled first, so the two are equal
                // here.
                CarsBefore.Add(Cars[i]);
                iCurrentCar++;
            }
        }
        #endregion
       
        #region First Car in R2

        // The reused flag now marks the player's R2 group. This group's opponents count as behind
        // the player.
        if (iPosition == 4 || iPosition == 1)
        {
            bActive_R1 = true;
            m_CurrentR2 = m_CarsR2_1st;
        }
        else
        {
            bActive_R1 = false;
        }

        for (int i = 0; i < m_CarsR2_1st.Length; i++)
        {
            
                m_CarsR2_1st[i].renderer.enabled = bActive_R1;
                ResetAnimation(m_CarsR2_1st[i].animation);
                if (bActive_R1)
                {
                    Debug.Log("Car enabled");
                    Cars[iCurrentCar].Assign(m_CarsR2_1st[i]);
                    CarsBehind.Add(Cars[iCurrentCar]);
                    iCurrentCar++;
                }
           
            
        }

         #endregion
      
        #region Second car in R2

        // In the second group, index 1 counts as ahead and index 0 as behind.
        if (iPosition == 5 || iPosition == 2)
        {
            bActive_R1 = true;
            m_CurrentR2 = m_CarsR2_2nd;
        }
        else
        {
            bActive_R1 = false;
        }
        for (int i = 0; i < m_CarsR2_2nd.Length; i++)
        {
            m_CarsR2_2nd[i].renderer.enabled = bActive_R1;
            ResetAnimation(m_CarsR2_2nd[i].animation);
            if (bActive_R1 && i == 1)
            {
                Cars[iCurrentCar].Assign(m_CarsR2_2nd[i]);
                CarsBefore.Add(Cars[iCurrentCar]);
                iCurrentCar++;
            }
            else if (bActive_R1 && i == 0)
            {
                Cars[iCurrentCar].Assign(m_CarsR2_2nd[i]);
                CarsBehind.Add(Cars[iCurrentCar]);
                iCurrentCar++;
            }

        }

        #endregion
        #region Third car in R2

        // The third group's opponents all count as ahead.
        if (iPosition == 6 || iPosition == 3)
        {
            bActive_R1 = true;
            m_CurrentR2 = m_CarsR2_3rd;
        }
        else
        {
            bActive_R1 = false;
        }
        for (int i = 0; i < m_CarsR2_3rd.Length; i++)
        {
            m_CarsR2_3rd[i].renderer.enabled = bActive_R1;
            ResetAnimation(m_CarsR2_3rd[i].animation);
            if (bActive_R1)
            {
                Cars[iCurrentCar].Assign(m_CarsR2_3rd[i]);
                CarsBefore.Add(Cars[iCurrentCar]);
                iCurrentCar++;
            }
        }

        #endregion

        #region R3 (in front)
        // R3 is always shown, and its opponents always count as behind.
        for (int i = 0; i < m_CarsR3.Length; i++)
        {
            m_CarsR3[i].renderer.enabled = true;
            ResetAnimation(m_CarsR3[i].animation);
            Cars[iCurrentCar].Assign(m_CarsR3[i]);
            CarsBehind.Add(Cars[iCurrentCar]);
            iCurrentCar++;
        }
        #endregion

        // Reset so the StartRace call below plays the start-track animation.
        m_iStartAni = 0;
        StartRace();
    }   
    
    /// <summary>
    /// Leaves the object posed at time 0 of its animation and stopped. Rewind and Play set the
    /// time, Sample applies the pose, and Stop halts playback.
    /// </summary>
    private void ResetAnimation(Animation a)
    {
        a.Rewind();
        a.Play();
        a.Sample();
        a.Stop();

    }

    /// <summary>
    /// Advances the state machine on every unpaused frame, with m_fCurrentStateTime measuring time
    /// in the current state.
    /// </summary>
    public void Update()
    {
        if (!m_bPausedGame)
        {
            m_fCurrentStateTime += Time.deltaTime;

            if (m_State == GameState.STATE_BEFORE_START)
            {
                if (!m_bSoundBeforeStart)
                {
                    Debug.Log("play before");
                    SoundManager.Play("bg_sfx_25_tg_motoridle", true);
                    SoundManager.Play("bg_sfx_25_tg_motoridle_v2", true);
                    SoundManager.Play("bg_sfx_25_tg_motoridle_v3", true);
                    
                    
                    m_bSoundBeforeStart = true;
                }
                // Highlight player car
                m_fPlayerCarHighlightTime -= Time.deltaTime;
                // The texture swaps every 1/3 s until m_fWaitForStart of 1.3 s passes, which gives
                // about three swaps.
                if (m_fPlayerCarHighlightTime <= 0.0f)
                {
                    // Switch texture
                    Texture T = null;
                    if (m_bPlayerCarHighlighted) T = m_PlayerCarTexture;
                    else T = m_PlayerCarTextureHl;
                    m_PlayerCar.renderer.material.SetTexture("_MainTex", T);

                    m_fPlayerCarHighlightTime = 1.0f / m_fPlayerCarHighlightFreq;
                    m_bPlayerCarHighlighted = !m_bPlayerCarHighlighted;
                }

                // StartRace switches to RUNNING and resets the state time. m_iStartAni is already
                // 1 here, so the start-track animation is not played again.
                if (m_fCurrentStateTime >= m_fWaitForStart)
                {
                    m_PlayerCar.renderer.material.SetTexture("_MainTex", m_PlayerCarTexture);
                    m_bPlayerCarHighlighted = false;

                    StartRace();

                    for (int i = 0; i < m_TrackAnim.Length; i++)
                    {
                        HelperFunctions.ActivateRecursively(m_TrackAnim[i].gameObject, true);
                        m_TrackAnim[i].StartAnimation();
                    }
                    m_PlayerCarAnim.StartAnimation();
                }
            }
            else if (m_State == GameState.STATE_RUNNING)
            {
                if (!m_bSoundRunning)
                {
                    SoundManager.StopSound("bg_sfx_25_tg_motoridle");
                    SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
                    SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
                    
                    SoundManager.Play("bg_sfx_24_tg_motor03", true);
                    m_bSoundRunning = true;
                }

                fTimerSetSections += Time.deltaTime; 
                
                // The race track is activated on every frame of this state.
                HelperFunctions.ActivateRecursively(m_RaceTrack, true);

                // The start track is hidden once its animation has finished.
                if (!aniStartTrack.isPlaying)
                {
                    HelperFunctions.ActivateRecursively(m_StartTrack, false);
                }

                // The end of the first R3 car's animation is taken as the end of the grid start.
                // At that point all grid cars are hidden, and the slot objects take over.
                Animation anim = (Animation)m_CarsR3[0].transform.GetComponent("Animation");
                if (!anim.isPlaying)
                {
                    for (int i = 0; i < m_CarsR3.Length; i++)
                    {
                        m_CarsR3[i].renderer.enabled = false;
                    }
                    for (int i = 0; i < m_CarsR1.Length; i++)
                    {
                        m_CarsR1[i].renderer.enabled = false;
                    }
                    for (int i = 0; i < m_CurrentR2.Length; i++)
                    {
                        m_CurrentR2[i].renderer.enabled = false;
                    }
                }

                // Slots only run after the 3 s grid start.
                if (m_fCurrentStateTime >= m_fRaceStartDuration)
                {
                    m_fCurrentSlotTime += Time.deltaTime;

                    // From a third of the slot onward, the queued second cars start. The list is
                    // emptied on the first call, so later frames of the same slot do nothing.
                    if (m_fCurrentSlotTime >= m_CurrentDifficulty.m_fSlotDuration * 0.33f)
                    {
                        StartAnimationsAtHalfSlotTime();
                    }

                    // m_iCurrentSlot == -1 starts slot 0 at once, and after that a slot ends when
                    // its timer reaches m_fSlotDuration. Example with 4 slots: indices 0–3 run,
                    // the fifth increment reaches 4, and the finish track is shown.
                    if (m_fCurrentSlotTime >= m_CurrentDifficulty.m_fSlotDuration || m_iCurrentSlot == -1)
                    {
                        m_iCurrentSlot++;
                        if (m_iCurrentSlot < m_iSlotCnt)
                        {
                            StartSlot(m_iCurrentSlot);
                            m_fCurrentSlotTime = 0.0f;
                        }
                        else
                        {
                            HelperFunctions.ActivateRecursively(m_FinishTrack, true);
                            aniFinishTrack = (Animation)m_FinishTrack.transform.GetComponent("Animation");
                            aniFinishTrack.Play();

                            m_State = GameState.STATE_FINISHED;
                            m_fCurrentStateTime = 0.0f;
                        }
                    }

                    // Hides each slot object whose animation has ended.
                    for (int i = 0; i < allCars.Count; i++)
                    {
                        Animation A = (Animation)allCars[i].transform.GetComponent("Animation");
                        if (!A.isPlaying)
                        {
                            allCars[i].renderer.enabled = false;
                        }
                    }
                }
            }
            else if (m_State == GameState.STATE_FINISHED)
            {
                // Stops every overtaker sound and the race loop, then returns to the idle loop.
                if (!m_bSoundFinish)
                {
                    for(int i = 0; i < m_strOvertakerSound.Length; i++)
                    {
                        SoundManager.StopSound(m_strOvertakerSound[i]);

                    }
                    SoundManager.StopSound("bg_sfx_24_tg_motor03");
                    SoundManager.Play("bg_sfx_25_tg_motoridle", true);
                    m_bSoundFinish = true;
                }


                // After one second it switches to the answer screen: second background and mask,
                // abort hidden, numpad shown and unblocked, track animations stopped and timer
                // started.
                if (m_fCurrentStateTime >= 1.0f)
                {
                    m_GameWindowBG.renderer.material.SetTexture("_MainTex", m_TextureBG2);
                    m_GameWindowFG.renderer.material.SetTexture("_MainTex", m_TextureFG2);
                    SetAlphaMask(m_TextureBG2);
                    m_BtnAbort.gameObject.SetActive(false);
                    m_NumpadScript.ResetInput();
                    HelperFunctions.ActivateRecursively(m_Numpad, true);
                    m_NumpadScript.SetBlock(false, 1);

                    m_State = GameState.STATE_WAITING_FOR_INPUT;
                    m_fCurrentStateTime = 0.0f;

                    for (int i = 0; i < m_TrackAnim.Length; i++)
                    {
                        m_TrackAnim[i].StopAnimation();
                    }
                    m_PlayerCarAnim.StopAnimation();
                    m_bEnabledTimer = true;
                    EnableTimer();
                }
            }
        }
    }

    /// <summary>
    /// Shows the start track, switches to RUNNING, and plays the grid cars' start animations,
    /// including R1 only for positions above 3. Setting m_iCurrentSlot to -1 makes Update start the
    /// first slot as soon as the grid start time has passed. This runs twice per challenge: once
    /// from SetupStart and again when the blink phase ends.
    /// </summary>
    private void StartRace()
    {
        HelperFunctions.ActivateRecursively(m_StartTrack, true);
        if (m_iStartAni == 0)
        {
            m_StartTrack.animation.Play();
            m_iStartAni++;
        }
        HelperFunctions.ActivateRecursively(m_RaceTrack, false);
        m_fCurrentStateTime = 0.0f;
        m_State = GameState.STATE_RUNNING;

        //Start initial movement of Cars
        if (m_iCurrentPosition > 3)
        {
            for (int i = 0; i < m_CarsR1.Length; i++)
            {
                m_CarsR1[i].animation.Play();
            }
        }
        for (int i = 0; i < m_CurrentR2.Length; i++)
        {
            m_CurrentR2[i].animation.Play();
        }
        for (int i = 0; i < m_CarsR3.Length; i++)
        {
            m_CarsR3[i].animation.Play();
        }
        m_iCurrentSlot = -1;
    }

    /// <summary>
    /// Starts every animation set of one planned slot. Fail arrays use the F object sets and the
    /// others use the S sets.
    /// </summary>
    private void StartSlot(int iSlot)
    {
        Debug.Log("Start Slot");
        if (iSlot < m_Slots.Length)
        {
            Slot S = m_Slots[iSlot];

            StartOvertakeAnimations(S.m_OvertakersLeft, m_OvertakersLeftS);
            StartOvertakeAnimations(S.m_OvertakersRight, m_OvertakersRightS);
            StartOvertakeAnimations(S.m_SlowLeft, m_SlowLeftS);
            StartOvertakeAnimations(S.m_SlowRight, m_SlowRightS);
            StartOvertakeAnimations(S.m_OvertakerFailLeft, m_OvertakersLeftF);
            StartOvertakeAnimations(S.m_OvertakerFailRight, m_OvertakersRightF);
            StartOvertakeAnimations(S.m_SlowFailLeft, m_SlowLeftF);
            StartOvertakeAnimations(S.m_SlowFailRight, m_SlowRightF);
        }
        
    }

    /// <summary>
    /// Maps a slot array onto scene objects. GetRandomFromArray picks which of the first two
    /// objects to use, and each object receives its opponent's texture. The first car is shown and
    /// played at m_fAnimFactor with a random motor sound. A second car is hidden and queued for
    /// StartAnimationsAtHalfSlotTime.
    /// </summary>
    private void StartOvertakeAnimations(Car[] Array, GameObject[] CarSelection )
    {
        Debug.Log("Start Overtake Animation");
        if (Array != null)
        {
            GameObject[] Cars = GetRandomFromArray(CarSelection, Array.Length);

            for (int i = 0; i < Array.Length; i++)
            {
                Debug.Log(Cars[i].transform.name);
                Array[i].Assign(Cars[i]);
                if (i == 0)
                {
                    Cars[i].renderer.enabled = true;
                    foreach (AnimationState State in Cars[i].animation)
                    {
                        State.speed = m_CurrentDifficulty.m_fAnimFactor;
                    }
                    Cars[i].animation.Play();
                    int iSound = HelperFunctions.GetRandomNumber(0, m_strOvertakerSound.Length);
                    SoundManager.Play(m_strOvertakerSound[iSound]);
                }
                else
                {
                    Debug.Log("Storing animation");
                    m_AnimationsAtHalfSlotTime.Add(Cars[i].animation);
                    Cars[i].renderer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Plays each queued animation at the current speed factor, then replaces the list so that each
    /// one plays only once.
    /// </summary>
    private void StartAnimationsAtHalfSlotTime()
    {
        for (int i = 0; i < m_AnimationsAtHalfSlotTime.Count; i++)
        {
            foreach (AnimationState State in m_AnimationsAtHalfSlotTime[i])
            {
                State.speed = m_CurrentDifficulty.m_fAnimFactor;
            }

            m_AnimationsAtHalfSlotTime[i].Play();
        }
        m_AnimationsAtHalfSlotTime = new List<Animation>();
    }

    /// <summary>
    /// Picks index 0 or 1 first and, for two cars, adds the other one. For example, iFirst 1 with
    /// iCnt 2 gives [Array[1], Array[0]]. Only the first two entries are used, so each object set
    /// needs at least two objects. Any iCnt other than 1 returns two objects, and the slot planner
    /// never puts more than two cars in a list.
    /// </summary>
    private GameObject[] GetRandomFromArray(GameObject[] Array, int iCnt)
    {
        int iFirst = HelperFunctions.GetRandomNumber(0, 2);

        if (iCnt == 1) return new GameObject[] { Array[iFirst] };

        return new GameObject[2] { Array[iFirst], Array[iFirst == 0 ? 1 : 0] };
    }

    /// <summary>
    /// Reports success only when the typed number equals the planned place.
    /// </summary>
    public void InputTyped(int Input)
    {
        bool bRes = false;

        if (Input == m_iCorrectAnswer) bRes = true;

        ChallengeCompleted(bRes, true);
    }

    /// <summary>
    /// Ends the challenge as failed. It hides slot objects and enters STATE_ABORTED, where Update
    /// no longer advances the race. It stops the timer and every engine sound, clears the shown
    /// answer, and restores the start-track view.
    /// </summary>
    public void AbortCurrentGame()
    {
        foreach (GameObject[] G in new GameObject[][] {m_OvertakersLeftS, m_OvertakersLeftF, m_OvertakersRightS, m_OvertakersRightF,
        m_SlowLeftS, m_SlowLeftF, m_SlowRightS, m_SlowRightF})
        {
            for (int i = 0; i < G.Length; i++)
            {
                G[i].renderer.enabled = false;
            }
        }

        m_State = GameState.STATE_ABORTED;
        ChallengeCompleted(false, true);

        if (m_TimerScript != null)
        {
            m_TimerScript.StopTimer();
        }
        m_bEnabledTimer = false;
        SetRightAnswer(string.Empty);
        HelperFunctions.ActivateRecursively(m_StartTrack, true); 
        HelperFunctions.ActivateRecursively(m_RaceTrack, false);
        HelperFunctions.ActivateRecursively(m_GameManager.m_RightAnswerDisplay, false);

        //Stop all sounds
        SoundManager.StopSound("bg_sfx_25_tg_motoridle");
        SoundManager.StopSound("bg_sfx_24_tg_motor03");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
        for (int i = 0; i < m_strOvertakerSound.Length; i++)
        {
            SoundManager.StopSound(m_strOvertakerSound[i]);

        }
    }

    #region Numpad handling

    /// <summary>
    /// On a correct entry it reports success, blocks the numpad with mode 1 and clears the shown
    /// answer. On a wrong entry it reports failure, blocks with mode 2 and shows the correct place.
    /// </summary>
    private void NumpadInputHandling(int iNumberTyped)
    {
        if (iNumberTyped == m_iCorrectAnswer)
        {
            ChallengeCompleted(true, true);
            m_NumpadScript.SetBlock(true, 1);
            SetRightAnswer(string.Empty);
        }
        else
        {
            ChallengeCompleted(false, true);
            m_NumpadScript.SetBlock(true, 2);
            m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
            SetRightAnswer(m_iCorrectAnswer.ToString());
        }
    }

    

    /// <summary>
    /// A timeout counts as a wrong answer, and the correct place is shown.
    /// </summary>
    private void NumpadTimeOutHandling()
    {
        ChallengeCompleted(false, true);
        m_NumpadScript.SetBlock(true, 1);
        m_NumpadScript.SetCorrectResult(m_iCorrectAnswer, 2);
        SetRightAnswer(System.Convert.ToString(m_iCorrectAnswer));
    }

    #endregion

    #endregion

    #region Button handling

    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }
    /// <summary>
    /// Only the abort identifier has an effect here, and button releases are ignored.
    /// </summary>
    public override void ButtonDown(string strIdent, string strCallback)
    {
        if (strIdent == "abort")
        {
            AbortCurrentGame();
        }
    }
    #endregion


    /// <summary>
    /// Stops the looping sounds and the player car animation, and empties the texture pool that
    /// NextChallenge refills. It shows the start track again and resets m_iStartAni so the next
    /// challenge plays the start animation.
    /// </summary>
    public override void CleanupChallenge(float fFadeoutTime)
    {
        SoundManager.StopSound("bg_sfx_25_tg_motoridle");
        SoundManager.StopSound("bg_sfx_24_tg_motor03");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
        m_PlayerCarAnim.StopAnimation();
        lTexCars.Clear();
        HelperFunctions.ActivateRecursively(m_StartTrack, true);
        m_iStartAni = 0;
    }
    /// <summary>
    /// Stops the four engine sounds started with the loop flag set. The one-shot overtaker sounds
    /// are left alone.
    /// </summary>
    public override void StopLoopingSounds()
    {
        SoundManager.StopSound("bg_sfx_25_tg_motoridle");
        SoundManager.StopSound("bg_sfx_24_tg_motor03");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v2");
        SoundManager.StopSound("bg_sfx_25_tg_motoridle_v3");
        
    }
}
