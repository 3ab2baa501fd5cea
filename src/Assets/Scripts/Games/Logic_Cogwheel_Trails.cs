/*
 * Runs a matching puzzle. Each challenge spawns a number of cogwheel buttons set by gameplay
 * parameters, each showing three profile textures chosen by index. One wheel is picked as the
 * target, and a twelve-part trail is built from the trail textures for that wheel's three indices.
 * NextChallenge drives setup through CleanUp, CreateWheels (which fills m_Wheels via
 * CreateCogWheel and shuffles positions) and CreateBigTrail. ButtonDown parses the pressed wheel's
 * index from its callback string and compares its slot numbers with the target's. PrepareGame must
 * allocate m_Wheels before the first NextChallenge, because CleanUp reads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Logic_Cogwheel_Trails : GameLogicBase
{

    
    private const int SLOTCNT = 3;
    /// <summary>
    /// Capacity of m_Wheels, so the wheel-button count read from the gameplay parameters must not
    /// exceed six.
    /// </summary>
    private const int MAX_COGWHEELS = 6;
    private const int MAX_COGCNT = 6;
    private const int TRAIL_SIZE = 10;
    private const int TRAIL_WIDTH = 64;
    private const int TRAIL_HEIGHT = 128;

    /// <summary>
    /// Wheels of the current challenge, indexed by creation order; that index is also each button's
    /// callback parameter, and on-screen placement does not change it.
    /// </summary>
    private Cogwheel[] m_Wheels;

    /// <summary>
    /// Number of wheels created so far in this challenge, and the m_Wheels slot that CreateCogWheel
    /// fills next.
    /// </summary>
    private int m_iProducedWheels;

    public Texture[] m_Slot1Tex;

    public Texture[] m_Slot2Tex;

    public Texture[] m_Slot3Tex;

    public Transform m_Wheel;

    private int m_WheelCnt;

    /// <summary>
    /// Indexed by a wheel's slot numbers, so it needs an entry for every index the slot texture
    /// arrays can produce.
    /// </summary>
    public Texture2D[] m_TrailTex;

    public Transform[] m_TrailDisplayTex; 

    public Transform m_TrailDisplay;

    public Transform m_AncorLeft1;

    public Transform m_AncorLeft2;

    public Transform m_AncorRight;

    public Transform m_Trail;

    public Transform[] m_AnchorBottom;

    public Transform[] m_AnchorMiddle;

    public Transform[] m_AnchorTop;

    public AnimFading m_AnimFadingIn;

    public AnimScaling m_AnimScalingIn;

    public AnimFading m_AnimFadingOut;

    public AnimScaling m_AnimScalingOut;

    static public string s_robobody = "rm88"; 

    /// <summary>
    /// The twelve textures for the target trail's parts, in display order.
    /// </summary>
    private Texture2D[] m_aTrailTex;

    private Trail m_BigTrail;

    /// <summary>
    /// Index into m_Wheels of the wheel whose slot numbers the big trail shows.
    /// </summary>
    private int m_iCorrectTrail;

    /// <summary>
    /// Cleared on the first press so each challenge accepts exactly one answer.
    /// </summary>
    private bool m_bIsInputPossible;



    /// <summary>
    /// Set by any button press and never reset here; it gates the fade-out in CleanupChallenge.
    /// </summary>
    private bool m_bIsFirstChallengeStarted;

    private int m_iNextChallenge;

    /// <summary>
    /// Index of a wrongly pressed wheel, or -1 when none was pressed this challenge.
    /// </summary>
    private int m_iFalseButtonIndex;

    /// <summary>
    /// Holds a wheel's three slot numbers and applies the matching textures to the child renderers
    /// ProfileSlot01 to ProfileSlot03.
    /// </summary>
    private class Cogwheel
    {
        public int m_iSlot1Number;

        public int m_iSlot2Number;

        public int m_iSlot3Number;

        public Transform m_WheelObject;

        public ButtonScript m_script;

        private Transform m_Slot1Trans;

        private Transform m_Slot2Trans;

        private Transform m_Slot3Trans;

        public Cogwheel(int iSlot1, Texture Slot1Tex, int iSlot2, Texture Slot2Tex, int iSlot3, Texture Slot3Tex, Transform Wheel, int BtnCnt )
        {
            m_iSlot1Number = iSlot1;
            m_iSlot2Number = iSlot2;
            m_iSlot3Number = iSlot3;
            
            m_WheelObject = Wheel;

            m_Slot1Trans = m_WheelObject.Find("Cogwheel/ProfileSlot01");
            m_Slot1Trans.renderer.material.SetTexture("_MainTex", Slot1Tex);

            m_Slot2Trans = m_WheelObject.Find("Cogwheel/ProfileSlot02");
            m_Slot2Trans.renderer.material.SetTexture("_MainTex", Slot2Tex);

            m_Slot3Trans = m_WheelObject.Find("Cogwheel/ProfileSlot03");
            m_Slot3Trans.renderer.material.SetTexture("_MainTex", Slot3Tex);

            m_script = (ButtonScript)m_WheelObject.GetComponent("ButtonScript");
            // The creation index is stored as a string; ButtonDown converts it back and uses it to
            // index m_Wheels.
            m_script.m_strCallbackParam = Convert.ToString(BtnCnt);

        }
        

    }

    
    /// <summary>
    /// An instantiated copy of the trail template, with twelve textured parts and its own in and
    /// out animations.
    /// </summary>
    private class Trail
    {
        public Transform tTrail;
        private Transform[] tTrailParts;
        private int iAnz;

        public AnimFading aAnimFadingIn;
        public AnimFading aAnimFadingOut;
        public AnimScaling aAnimScalingIn;
        public AnimScaling aAnimScalingOut; 

        public Trail(Transform trail, Texture2D[] tex)
        {
            tTrail = (Transform)Instantiate(trail, trail.position, trail.rotation);


            // Matches the twelve textures CreateBigTrail supplies; tex must hold at least this
            // many entries.
            iAnz = 12;

            tTrailParts = new Transform[iAnz];

            aAnimFadingIn = (AnimFading)tTrail.Find("AnimFadeIn_Trails").GetComponent("AnimFading");
            aAnimFadingOut = (AnimFading)tTrail.Find("AnimFadeOut_Trails").GetComponent("AnimFading");
            aAnimScalingIn = (AnimScaling)tTrail.Find("AnimScaleIn_Trails").GetComponent("AnimScaling");
            aAnimScalingOut = (AnimScaling)tTrail.Find("AnimScaleOut_Trails").GetComponent("AnimScaling"); 

            for (int i = 0; i < tTrailParts.Length; i++)
            {
                // Parts are looked up by the child names Trail1 to Trail12, so part i shows
                // tex[i].
                tTrailParts[i] = tTrail.Find("Trail" + (i + 1)).transform;
                tTrailParts[i].GetComponent("MeshRenderer").renderer.material.mainTexture = tex[i];

            }

        }




        public void PlayAnimationIn()
        {
            aAnimFadingIn.StartAnimation();
            aAnimScalingIn.StartAnimation();
        }

        public void PlayAnimationOut()
        {
            aAnimFadingOut.StartAnimation();
            aAnimScalingOut.StartAnimation();
        }


    }

    void Update()
    {
    }

    public override void Pause()
    {
    }

    public override void Resume()
    {
    }
    
    /// <summary>
    /// Allocates m_Wheels, which CleanUp iterates and so requires to exist.
    /// </summary>
    public override void PrepareGame()
    {
        m_Wheels = new Cogwheel[MAX_COGWHEELS];  

    }

    public override void StartGame()
    {
        NextChallenge();
    }

    public override void NextChallenge()
    {
        // Resets per-challenge state before anything is spawned, so a stale wrong-answer index or
        // produced-wheel count cannot leak into the new round.
        m_bIsInputPossible = true;

        int iProfiles = -1;
        int iProfileDifficulties = -1;
        int iBtns = -1;

        m_iProducedWheels = 0;

        m_iFalseButtonIndex = -1;

        //destroy old Wheels and instantiate new
        CleanUp();
        iProfiles = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Profiles"));
        iProfileDifficulties = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Profile_Difficulties"));
        iBtns = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Wheel_Buttons"));

        m_WheelCnt = iBtns;

        // The returned index is the target; CreateBigTrail reads its slot numbers, so it needs the
        // wheels to exist first.
        m_iCorrectTrail = CreateWheels(iProfiles, iProfileDifficulties, iBtns);
        
        //create Big Trail 
        CreateBigTrail(m_iCorrectTrail);
        m_BigTrail.PlayAnimationIn();
        SoundManager.Play("bg_sfx_37_tg_ supercombo_v2");

        m_AnimFadingIn.StartAnimation();
        m_AnimScalingIn.StartAnimation();

    }

    //creates the Trail that has to be solved
    private void CreateBigTrail(int iCorrectWheel)
    {
        int iBigTrail = 0;
        m_aTrailTex = new Texture2D[12]; 
        int iTrailSlot1 = m_Wheels[iCorrectWheel].m_iSlot1Number;
        int iTrailSlot2 = m_Wheels[iCorrectWheel].m_iSlot2Number;
        int iTrailSlot3 = m_Wheels[iCorrectWheel].m_iSlot3Number;

        //set correct order
        int iRand = HelperFunctions.GetRandomNumber(0, 99);
        // Rolls 0 to 33 start at slot 1, 34 to 66 at slot 2, and anything higher at slot 3.
        if (iRand < 34)
        {
            iBigTrail = 0;
        }
        else if (iRand > 33 && iRand < 67)
        {
            iBigTrail = 1;
        }
        else
        {
            iBigTrail = 2;
        }

        for (int i = 0; i < 12; i++)
        {
            if (iBigTrail == 0)
            {
                m_aTrailTex[i] = m_TrailTex[iTrailSlot1];
            }
            if (iBigTrail == 1)
            {
                m_aTrailTex[i] = m_TrailTex[iTrailSlot2];
            }
            if (iBigTrail == 2)
            {
                m_aTrailTex[i] = m_TrailTex[iTrailSlot3];
            }
            // Stepping down and wrapping from 0 back to 2 gives a repeating order. Starting at 1
            // yields slot 2, slot 1, slot 3, slot 2 and so on, so the twelve parts hold four full
            // cycles.
            iBigTrail--;
            if (iBigTrail < 0)
            {
                iBigTrail = 2;
            }
        }

        m_BigTrail = new Trail(m_Trail, m_aTrailTex);
        m_BigTrail.tTrail.parent = m_RootObj.transform;
        Vector3 vPos = m_Trail.position; 
        // The copy is placed 100 units left of the template on x.
        vPos.x -= 100; 
        m_BigTrail.tTrail.position = vPos; 
    }

    /// <summary>
    /// Creates each wheel in turn, shuffles their on-screen positions, then returns a random index
    /// that is used as the target index into m_Wheels.
    /// </summary>
    private int CreateWheels(int iProfiles, int iProfileDifficulties, int iWheels)
    {
        for (int i = iWheels; i > 0; i--)
        {
            CreateCogWheel(iProfileDifficulties, iProfiles);
            m_iProducedWheels++;
        }
        RandomizeButtonPosition(iWheels);
        return HelperFunctions.GetRandomNumber(0, iWheels);
    }

    /// <summary>
    /// Spawns one wheel and rerolls its slot numbers until no earlier wheel has the same three
    /// numbers, so the target can only be matched by its own button.
    /// </summary>
    private void CreateCogWheel(int iCogwheelDifficulty, int iProfiles)
    {
        int iRand1 = -1;
        int iRand2 = -1;
        int iRand3 = -1;

        Texture Tex1 = null;
        Texture Tex2 = null;
        Texture Tex3 = null;

        bool bGood = false;

        int count = 0; 

        //needed to pass the correct Params to the Cogwheel
        Transform cogWheel = (Transform)Instantiate(m_Wheel, m_Wheel.position, m_Wheel.rotation);

        cogWheel.parent = m_RootObj.transform;

        //set it at random to 2 or 3 for LEET mode
        if (m_iDifficulty == 4)
        {
            int iRand = HelperFunctions.GetRandomNumber(0, 100);
            if (iRand < 51)
            {
                iProfiles = 2;
            }
            else
            {
                iProfiles = 3;
            }
        }
        while (!bGood)
        {
            // One profile: all three slots share a single index, so the wheel shows one profile
            // three times.
            if (iProfiles == 1)
            {
                iRand1 = HelperFunctions.GetRandomNumber(0, iCogwheelDifficulty * 6);
                iRand2 = iRand3 = iRand1;

                Tex1 = m_Slot1Tex[iRand1];
                Tex2 = m_Slot2Tex[iRand2];
                Tex3 = m_Slot3Tex[iRand3];
            }
            else if (iProfiles == 2)
            {
                int iRand = HelperFunctions.GetRandomNumber(0, 100);
                if (iRand < 51)
                {
                    if (iCogwheelDifficulty < 3)
                    {
                        iRand1 = HelperFunctions.GetRandomNumber(6, 6 * iCogwheelDifficulty);
                    }
                    else
                    {
                        iRand1 = HelperFunctions.GetRandomNumber(6 * (iCogwheelDifficulty - 1), 6 * iCogwheelDifficulty);
                    }

                    if (iCogwheelDifficulty < 3)
                    {
                        iRand2 = HelperFunctions.GetRandomNumber(0, 6);
                    }
                    else
                    {
                        iRand2 = HelperFunctions.GetRandomNumber(0, 6 * (iCogwheelDifficulty - 1));
                    }

                }
                else
                {
                    if (iCogwheelDifficulty < 3)
                    {
                        iRand1 = HelperFunctions.GetRandomNumber(0, 6);

                    }
                    else
                    {
                        iRand1 = HelperFunctions.GetRandomNumber(6 * (iCogwheelDifficulty - 1), 6 * iCogwheelDifficulty);
                    }

                    if (iCogwheelDifficulty < 3)
                    {
                        iRand2 = HelperFunctions.GetRandomNumber(0, 6);

                    }
                    else
                    {
                        iRand2 = HelperFunctions.GetRandomNumber(0, 6 * (iCogwheelDifficulty - 1));
                    }
                }
                iRand3 = iRand2;

                Tex1 = m_Slot1Tex[iRand1];
                Tex2 = m_Slot2Tex[iRand2];
                Tex3 = m_Slot3Tex[iRand3];
            }
            else if (iProfiles == 3)
            {
                iRand1 = HelperFunctions.GetRandomNumber(0, iCogwheelDifficulty * 6);
                iRand2 = HelperFunctions.GetRandomNumber(0, iCogwheelDifficulty * 6);
                iRand3 = HelperFunctions.GetRandomNumber(0, iCogwheelDifficulty * 6);
                Tex1 = m_Slot1Tex[iRand1];
                Tex2 = m_Slot2Tex[iRand2];
                Tex3 = m_Slot3Tex[iRand3];
            }

            // A retry overwrites the same m_Wheels slot, reusing the single instantiated wheel
            // object.
            m_Wheels[m_iProducedWheels] = new Cogwheel(iRand1, Tex1, iRand2, Tex2, iRand3, Tex3, cogWheel, m_iProducedWheels);

            m_Wheels[m_iProducedWheels].m_script.m_CallbackComponent = this;


            m_AnimFadingIn.AddAnimObj(m_Wheels[m_iProducedWheels].m_WheelObject, true);
            m_AnimScalingIn.AddAnimObj(m_Wheels[m_iProducedWheels].m_WheelObject, true); 

            bool bSuccess = true;

            // Compares the candidate with every earlier wheel; i equal to the current index is
            // skipped so the candidate is not compared with itself.
            for (int i = 0; i <= m_iProducedWheels; i++)
            {
                if ((i != m_iProducedWheels) &&
                    (m_Wheels[m_iProducedWheels].m_iSlot1Number == m_Wheels[i].m_iSlot1Number) &&
                    (m_Wheels[m_iProducedWheels].m_iSlot2Number == m_Wheels[i].m_iSlot2Number) &&
                    (m_Wheels[m_iProducedWheels].m_iSlot3Number == m_Wheels[i].m_iSlot3Number))
                {
                    bSuccess = false;
                }
            }

            bGood = bSuccess;
            count++;
            // After more than 10000 attempts the method returns, keeping the last candidate in its
            // slot.
            if (count > 10000)
            {
                return; 
            }
           
        }
    }

    /// <summary>
    /// Spacing is the distance between the left and right anchors split into five parts; a 500-unit
    /// span gives 100.
    /// </summary>
    private float CalcGapBtn()
    {
        float dx = Vector3.Distance(m_AncorLeft1.position, m_AncorRight.position);
        float iGap = dx / 5;
        return iGap;
    }

    //needed to handle up to six wheels
    private void RandomizeButtonPosition(int iButtonCnt)
    {
        int i = 0;
        int iPosCount = 0;

        List<int> PosButton = new List<int>();
        for (int j = 0; j < iButtonCnt; j++)
        {
            PosButton.Add(j);
        }
        for (; i < iButtonCnt; i++)
        {
            int iRandWheel = HelperFunctions.GetRandomNumber(0, PosButton.Count);
            
            if (iButtonCnt == 3)
            {
                m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorMiddle[iPosCount].position;
                iPosCount++;
            }
            else if(iButtonCnt == 4)
            {
                // With four wheels the positions are top anchors 3 and 4, then bottom anchors 3
                // and 4.
                if(iPosCount < 2)
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorTop[iPosCount +3].position;
                }
                else
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorBottom[iPosCount+1].position;
                }
                iPosCount++;
            }
            else if (iButtonCnt == 5)
            {
                // With five wheels the positions are bottom anchors 0 to 2, then top anchors 3 and
                // 4.
                if (iPosCount < 3)
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorBottom[iPosCount].position;
                }
                else
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorTop[iPosCount].position;
                    
                }
                iPosCount++; 
            }
            else
            {
                // Any other count uses top anchors 0 to 2, then bottom anchors 0 to 2, which
                // covers six wheels.
                if (iPosCount < 3)
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorTop[iPosCount].position;
                }
                else
                {
                    m_Wheels[PosButton[iRandWheel]].m_WheelObject.position = m_AnchorBottom[iPosCount - 3].position;
                }
                iPosCount++; 
            }
           

           
            // Removing the drawn index keeps a wheel from being placed twice.
            PosButton.RemoveAt(iRandWheel);


        }
    }

    //destroy all Wheels and new List (needed for next Challenge)
    private void CleanUp()
    {
        // Only slots that were filled are destroyed; the array is then replaced so old references
        // are dropped.
        for (int i = 0; i < MAX_COGWHEELS; i++)
        {
            if (m_Wheels[i] != null)
            {
                Destroy(m_Wheels[i].m_WheelObject.gameObject);
            }
        }

        if ((m_BigTrail != null) && (m_BigTrail.tTrail != null))
        {
            Destroy(m_BigTrail.tTrail.gameObject); 
        }
        m_Wheels = new Cogwheel[MAX_COGWHEELS];
    }

    public override void ButtonRelease(string strIdent, string strCallback)
    {
    }


    //check for right solution
    public override void ButtonDown(string strIdent, string strCallback)
    {
        // Set before the input check, so even an ignored press marks the game as started.
        m_bIsFirstChallengeStarted = true;

        if (!m_bIsInputPossible)
        {
            return;
        }

        int iReturnBtn = Convert.ToInt32(strCallback);

        // Compares slot numbers, not indices, so any wheel whose three numbers equal the target's
        // counts as correct.
        if (m_Wheels[iReturnBtn].m_iSlot1Number == m_Wheels[m_iCorrectTrail].m_iSlot1Number &&
            m_Wheels[iReturnBtn].m_iSlot2Number == m_Wheels[m_iCorrectTrail].m_iSlot2Number &&
            m_Wheels[iReturnBtn].m_iSlot3Number == m_Wheels[m_iCorrectTrail].m_iSlot3Number)
        {
            m_bIsInputPossible = false;
            ChallengeCompleted(true, true); 
        }
        else
        {
            m_iFalseButtonIndex = iReturnBtn;
            m_bIsInputPossible = false;
            ChallengeCompleted(false, true);

            
        }

        // The trail animates out after either outcome.
        m_BigTrail.PlayAnimationOut();

    }

    public override void CleanupChallenge(float fFadeoutTime)
    {
        // Uses the count of wheel buttons read in NextChallenge, so every wheel of the round joins
        // the fade and scale out.
        for (int i = 0; i < m_WheelCnt; i++)
        {
            m_AnimFadingOut.AddAnimObj(m_Wheels[i].m_WheelObject, true);
            m_AnimScalingOut.AddAnimObj(m_Wheels[i].m_WheelObject, true); 
        }

        // The out animations start only after a button press has occurred in some challenge.
        if (m_bIsFirstChallengeStarted)
        {

            m_AnimFadingOut.StartAnimation();
            m_AnimScalingOut.StartAnimation();


        }

    }

    public override void ShowAnswers()
    {
        // The target wheel is always marked; a wrong wheel is marked only if one was pressed this
        // round.
        m_Wheels[m_iCorrectTrail].m_script.SetTrueFalseTex(true);

        if (m_iFalseButtonIndex >= 0)
        {
            m_Wheels[m_iFalseButtonIndex].m_script.SetTrueFalseTex(false);
        }


    }

   

}
