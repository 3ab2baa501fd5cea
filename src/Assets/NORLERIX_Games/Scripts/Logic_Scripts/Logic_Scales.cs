using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class reflects the logic of the game.
/// It covers the visuals produced by the challenges as well as the decision making details(as in whether or not a player is right).
/// All functions are automatically called from outside scripts on runtime.
/// </summary>

public class Logic_Scales : GameLogicBase
{
    //logical values
    private int m_iNumObjects;
    private int m_iNumScales;
    private int m_iHeaviestObjIdx;

    private int m_iSuccessCounter;
    
    /// <summary>
    /// Each entry from the third on is the sum of the two before it (1+2=3, 2+3=5, 3+5=8, 5+8=13).
    /// This lets three objects balance a scale. The only doubled pair in the table is 1 and 2.
    /// </summary>
    private int[] m_aWeights = new int[] { 1, 2, 3, 5, 8, 13 };
    private bool m_bFailure;
    private bool m_bSuccess;
    private bool m_bAllowInput;
    private bool m_bForceDoubles;

    public int m_iNumTextures;
    public Texture m_TexObj1;
    public Texture m_TexObj2;
    public Texture m_TexObj3;
    public Texture m_TexObj4;
    public Texture m_TexObj5;

    public Texture m_ButtonTexObj1;
    public Texture m_ButtonTexObj2;
    public Texture m_ButtonTexObj3;
    public Texture m_ButtonTexObj4;
    public Texture m_ButtonTexObj5;

    public Texture m_TexScaleRightDown;
    public Texture m_TexScaleLeftDown;
    public Texture m_TexScaleBalanced;

    public GameObject m_ScaleObj;
    //the array which holds all scale objects
    private bg_WeightObj[] m_aObjects;
    private bg_WeightObj[] m_aObjectsButton;
    private ArrayList m_aTextures = new ArrayList();
    private ArrayList m_aTexturesButton = new ArrayList();
    private bg_Scale[] m_Scales = new bg_Scale[4];

    public Transform[] m_AnchorScales;
    public Transform[] m_AnchorScalesMiddle;
    public Transform m_AnchorScalesCenter;
    public Transform m_ButtonPrefab;
    private Transform m_Button;
    private Transform[] m_arrButtons;
    private ButtonScript m_ButtonScript;
    public Transform m_AnchorButtonLeft;
    public Transform m_AnchorButtonRight;
    public Transform m_ParentOfButton;
    private Vector3 m_PositionsOfBtns;
    public AnimFading m_AnimFadingIn;
    public AnimFading m_AnimFadingOut;
    public AnimScaling m_AnimScalingIn;
    public AnimScaling m_AnimScalingOut;

    private bool m_bIsFirstChallengeStarted;

    private Vector3 m_AnchorButtonLeftStartPos;


    private Scale_Object[] m_arrScaleObjects;


  /// <summary>
  /// function called every frame
  /// </summary>
  void Update()
  {
    // The flags are read in ButtonDown in the same call that sets them. Clearing them here also
    // blocks input until SetupChallenge allows it again, so at most one answer counts per
    // challenge.
    if (m_bSuccess)
    {
      m_iSuccessCounter++;

      m_bSuccess = false;
      m_bAllowInput = false;
    }
	else if (m_bFailure)
    {
      m_bFailure = false;
      m_bAllowInput = false;
    }

  }

  /// <summary>
  /// Function will be called before game starts but after all values are propagated to logic script
  /// This is the right place to prepare the GameLogicBase for first challenge
  /// </summary>
	public override void PrepareGame()
  {
    m_iSuccessCounter = 0;
    m_bAllowInput = false;
	for (int i = 0; i < 4; i++)
    {
        // The scales must exist before ClearChallenge, which dereferences all four. m_Scales has
        // room for at most 4 scales.
        m_Scales[i] = new bg_Scale();
    }
    

    ClearChallenge();//if we set everything to null there isn't should not be dead childs in the scene

    if (m_Scales[0] == null)
        Debug.Log("Prepared as null");
  }

  /// <summary>
  /// function will be called after game is fully prepared and user presses the "Ready-button"
  /// to start the game.
  /// Basically the same as startchallenge, here you could start a timer or something
  /// </summary>
	public override void StartGame()
  {
    m_AnchorButtonLeftStartPos = m_AnchorButtonLeft.position;
    m_bIsFirstChallengeStarted = false;
    SetupChallenge();
  }

  /// <summary>
  /// Used to pause the timer as some content is displayed, list selection etc...
  /// </summary>
  public override void Pause()
  {
  }

  /// <summary>
  /// function will be called after the pause was active and the player continues the game with the "Play again"-button
  /// Use it to unpause a timer you paused up above.
  /// </summary>
  public override void Resume()
  {
  }


  /// <summary>
  /// This function shall cleanup any nodes left from the last challenge and start setup of the next one
  /// The function will be called by one of the playerstats when player has successfully completed a challenge and will
  /// FIRST false the succeed-signal and then start cleanup and new setup routines
	/// Tipp: You may consider the function as both Cleanup and StartChallenge as it will be called be PlayerChallengeSucceeded
	/// after AnimatedCleanup as already finished!
  /// </summary>
  public override void NextChallenge()
  {
    ClearChallenge();//clean whole game board

    SetupChallenge();//prepare the challenge regarding difficulty

    m_bIsFirstChallengeStarted = true;
  }



  private void SetupChallenge()
  {
    m_bSuccess = false;
    m_bFailure = false;
    m_bForceDoubles = false;
    // The left anchor is shifted during button layout, so it is reset to the position saved in
    // StartGame. Otherwise the buttons would drift further each challenge, and CalcGapBtn would
    // measure from the shifted position.
    m_AnchorButtonLeft.position = m_AnchorButtonLeftStartPos;
    SelectObjects();
    AssignWeights();

    {
      //if we have 2 or three scales and at least one representtation is identical, restart dividing
      //because you can ask for one scale balance better than for 2 balances
      //but never ask for the same balance twice
      bool bResetRequested;
      do
      {
        bResetRequested = false;
        DivideObjects();
        // Identical scales give the player no extra information, so DivideObjects is repeated
        // until every pair of shown scales differs. Each call overwrites the scales it uses.
        if (m_iNumScales == 2 || m_iNumScales == 3)
        {
          if (m_Scales[0].IsIdentical(m_Scales[1]))
          {
            bResetRequested = true;
          }
        }
        if (m_iNumScales == 3)
        {
          if (m_Scales[0].IsIdentical(m_Scales[2]))
          {
            bResetRequested = true;
          }
          if (m_Scales[1].IsIdentical(m_Scales[2]))
          {
            bResetRequested = true;
          }
        }
      }
      while (bResetRequested);
    } 

    DisplayScales();

    DisplayInputObjects();

    IntroAnimation();
    m_bAllowInput = true;
  }

  /// <summary>
  /// This function shall 
  /// choose items for the current challenge from the large
  /// pool of items in m_aTextures
	/// if difficultly is 1 - less than 3 objects can be chosen differnt every time
	/// otherwise 3 unique objects for the scale
  /// </summary>
  void SelectObjects()
  {
    //add textures to the texture list

    m_aTextures.Add(m_TexObj1);
    // The lists are cleared in ClearChallenge, so each challenge starts again from all 5 textures.
    // The object and button lists are filled and removed from in the same order, so index k refers
    // to the same item in both.
    m_aTextures.Add(m_TexObj2);
    m_aTextures.Add(m_TexObj3);
    m_aTextures.Add(m_TexObj4);
    m_aTextures.Add(m_TexObj5);

    m_aTexturesButton.Add(m_ButtonTexObj1);
    m_aTexturesButton.Add(m_ButtonTexObj2);
    m_aTexturesButton.Add(m_ButtonTexObj3);
    m_aTexturesButton.Add(m_ButtonTexObj4);
    m_aTexturesButton.Add(m_ButtonTexObj5);

    //local variable for sorting textures as we want to choose without repetition
    int iNumTexTillPool = m_iNumTextures;

    if (m_iDifficulty == 1)
    {
      int iMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,
                                                                        "Number_Of_Scales_Min"));
      int iMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,
                                                                        "Number_Of_Scales_Max"));

      // As in the index draws below, the upper bound is exclusive, so the +1 lets iMax itself be
      // chosen.
      m_iNumObjects = HelperFunctions.GetRandomNumber(iMin, iMax + 1);
    }
    else
    {
      m_iNumObjects = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty,
                                                                        "Number_Of_Scales"));
    }
    

    //create arrays for scale objects
    m_aObjects = new bg_WeightObj[m_iNumObjects];
    m_aObjectsButton = new bg_WeightObj[m_iNumObjects];
    for (int i = 0; i < m_iNumObjects; i++)
    {
      m_aObjects[i] = new bg_WeightObj();
      m_aObjectsButton[i] = new bg_WeightObj();
    }

    //now pass the textures to the items
    //we decrease the poolsize (local variable)
    for (int i = 0; i < m_iNumObjects; i++)
    {
      int ithNew = HelperFunctions.GetRandomNumber(0, iNumTexTillPool);

      bg_WeightObj NewScaleObject = new bg_WeightObj();
      bg_WeightObj NewScaleObjectButton = new bg_WeightObj();

      //assing texture from pool into our scale object
      NewScaleObject.m_Tex = (Texture)m_aTextures[ithNew];
      NewScaleObjectButton.m_Tex = (Texture)m_aTexturesButton[ithNew];

      //pass the scale  object into our array
      m_aObjects[i] = NewScaleObject;
      m_aObjectsButton[i] = NewScaleObjectButton;


      //next time we haven't to be sure the item was already in our array
      m_aTextures.RemoveAt(ithNew);
      m_aTexturesButton.RemoveAt(ithNew);

      iNumTexTillPool--;
    }
  }

  /// <summary>
  /// assigns weights to scale items
  /// </summary>
    void AssignWeights()
  {
    //to give every scale object an unique weight we increase the weights every time by one
    int iIncrease = 0;
    for (int i = 0; i < m_iNumObjects; i++)
    {
      // Object i always gets m_aWeights[i], so a lower index always means a lighter object. Later
      // code relies on this: sorting indices also sorts by weight, and a weight maps back to
      // exactly one index. m_iNumObjects must not exceed the 6 table entries.
      m_aObjects[i].m_iWeight = m_aWeights[i + iIncrease];
      m_aObjectsButton[i].m_iWeight = m_aWeights[i + iIncrease];
    }

    // Weights rise with the object index, so the last index is the heaviest object.
    // DisplayInputObjects later remaps this value to the button that shows that object.
    m_iHeaviestObjIdx = m_iNumObjects - 1;
  }

    void DivideObjects()
  {
    int iRnd;

    // Difficulty selects how many scales there are and how they are chained. 2: two scales, 60/40
    // between the two layouts. 3: 30% two scales, 40/30 between two three-scale layouts. 4: 30/40
    // three scales, 30% four scales. 5: always the hardest four-scale layout.
    switch (m_iDifficulty)
    {
      case 1:
        m_iNumScales = 1;
        // Divide all
        int[] iObjects = new int[m_iNumObjects];
        for (int i = 0; i < iObjects.Length; i++)
        {
          iObjects[i] = i;
        }
        PlaceObjectsOnScale(0, iObjects, true, null);
        break;
      case 2:
        iRnd = HelperFunctions.GetRandomNumber(0, 100);
        if (iRnd < 60)
        {
          CalculateTwoScales(1);
        }
        else
        {
          CalculateTwoScales(2);
        }
        break;
      case 3:
        iRnd = HelperFunctions.GetRandomNumber(0, 100);
        if (iRnd < 30)
        {
          CalculateTwoScales(3);
        }
        else if (iRnd < 70)
        {
          CalculateThreeScales(1);
        }
        else
        {
          CalculateThreeScales(2);
        }
        break;
      case 4:
        iRnd = HelperFunctions.GetRandomNumber(0, 100);
        if (iRnd < 30)
        {
          CalculateThreeScales(3);
        }
        else if (iRnd < 70)
        {
          CalculateThreeScales(4);
        }
        else
        {
          CalculateFourScales(1);
        }
        break;
      case 5:
        CalculateFourScales(3);
        break;
    }
  }

  void CalculateTwoScales(int iCase)
  {
    m_iNumScales = 2;
    List<int> aPool = new List<int>();
    for (int i = 0; i < m_iNumObjects; i++)
    {
      aPool.Add(i);
    }
    int[] aPoolIdx;
    int[] aReuseIdx;
    bool bUseTwice = false;
    bool bBalanced = false;

    Debug.Log("iCase: " + iCase);
    switch (iCase)
    {
        
      case 1:
        {
          do
          {
            // The first scale gets two new objects. The second gets one new object plus the object
            // reused from the first, which links the two scales. The draws repeat until both
            // scales are allowed.
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
            aPoolIdx = TakeFromPool(1, aPool, false, false);
            PlaceObjectsOnScale(1, aPoolIdx, false, aReuseIdx);
          } while (!m_Scales[0].AllowCombination() || !m_Scales[1].AllowCombination());
        }
        break;
      case 2:
        {
          do
          {
            // The pool is refilled on each retry so that the doubled draw again sees every weight.
            aPool.Clear();
            for (int i = 0; i < m_iNumObjects; i++)
            {
              aPool.Add(i);
            }
            bBalanced = (HelperFunctions.GetRandomNumber(0, 2) ==  1);//50% probability of balanced scale
            if (bBalanced)
            {
              bUseTwice = true;
            }
            Debug.Log("bUseTwice: " + bUseTwice);
            aPoolIdx = TakeFromPool(3, aPool, bBalanced, bUseTwice);
            Debug.Log("aObj_0: " + aPoolIdx[0]);
            Debug.Log("aObj_1: " + aPoolIdx[1]);
            Debug.Log("aObj_2: " + aPoolIdx[2]);
            aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, bBalanced, null);
            Debug.Log("aReuseObj.Length: " + aReuseIdx.Length);
            // When scale 0 reports two reuse objects, scale 1 weighs exactly those two against
            // each other. Otherwise it weighs one new object against the single reused one.
            if (aReuseIdx.Length > 1)
            {
                aPoolIdx = aReuseIdx;
                PlaceObjectsOnScale(1, aPoolIdx, false, null);
            }
            else
            {
                aPoolIdx = TakeFromPool(1, aPool, false, false);
                Debug.Log("aObj_0: " + aPoolIdx[0]);
                Debug.Log("aReuseObj: " + aReuseIdx[0]);
                PlaceObjectsOnScale(1, aPoolIdx, false, aReuseIdx);
            }
          }
          while (!m_Scales[1].AllowCombination());
        }
        break;
      case 3:
        {
          int Number = 3;
          bBalanced = false;
          if (bBalanced || Number == 4)
          {
            bUseTwice = true;
          }
          aPoolIdx = TakeFromPool(Number, aPool, bBalanced, bUseTwice);
          aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, bBalanced, null);
          // The second scale takes only as many new objects as are needed to reach 3 with the
          // reused ones, and it excludes the reused indices from the draw.
          aPoolIdx = TakeFromPool(3 - aReuseIdx.Length, aPool, bBalanced, bUseTwice, aReuseIdx);
          PlaceObjectsOnScale(1, aPoolIdx, false, aReuseIdx);
        }
        break;
    }
    }

     void CalculateThreeScales(int iCase)
  {
    m_iNumScales = 3;
    List<int> aPool = new List<int>();
    for (int i = 0; i < m_iNumObjects; i++)
    {
      aPool.Add(i);
    }
    int[] aPoolIdx;
    int[] aReuseIdx;
    int[] aReuseIdx2;
    bool bUseTwice = false;
    bool bBalanced = false;

    switch (iCase)
    {
      case 1:
        {
          do
          {
            // This builds a chain: each scale reuses an object reported by the one before it, so
            // all three scales can be compared.
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
            aPoolIdx = TakeFromPool(1, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, false, aReuseIdx);
            aPoolIdx = TakeFromPool(1, aPool, false, false);
            PlaceObjectsOnScale(2, aPoolIdx, false, aReuseIdx);
          } while (!m_Scales[0].AllowCombination() || !m_Scales[1].AllowCombination() ||
                   !m_Scales[2].AllowCombination());
        }
        break;
      case 2:
        {
          do
          {
            aPoolIdx = TakeFromPool(3, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
            aPoolIdx = TakeFromPool(3, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, false, null);
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(2, aPoolIdx, false, null);
          } while (!m_Scales[2].AllowCombination());
        }
        break;
      case 3:
        bBalanced = (HelperFunctions.GetRandomNumber(0, 2) == 1);
        bUseTwice = bBalanced;
        aPoolIdx = TakeFromPool(3, aPool, bUseTwice, bBalanced);
        aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, bUseTwice, null);
        // The third scale weighs one new object against one reuse object from each of the two
        // earlier scales.
        aReuseIdx2 = new int[2];
        aReuseIdx2[0] = aReuseIdx[0];
        aPoolIdx = TakeFromPool(3, aPool, false, false, aReuseIdx);
        aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, bUseTwice, null);
        aReuseIdx2[1] = aReuseIdx[0];
        aPoolIdx = TakeFromPool(1, aPool, false, false, aReuseIdx2);
        PlaceObjectsOnScale(2, aPoolIdx, false, aReuseIdx2);
        break;
      case 4:
        aPoolIdx = TakeFromPool(3, aPool, false, false);
        aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
        aReuseIdx2 = new int[2];
        aReuseIdx2[0] = aReuseIdx[0];
        aPoolIdx = TakeFromPool(3, aPool, false, true);
        aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, false, aReuseIdx);
        // A single reuse index is paired with one new object. Two reuse indices are weighed
        // directly against each other.
        if (aReuseIdx.Length == 1)
        {
          aPoolIdx = TakeFromPool(1, aPool, false, false);
          PlaceObjectsOnScale(2, aPoolIdx, false, aReuseIdx);
        }
        else
        {
          PlaceObjectsOnScale(2, aReuseIdx, false, null);
        }
        break;
    }
    }

    void CalculateFourScales(int iCase)
  {
    m_iNumScales = 4;
    List<int> aPool = new List<int>();
    for (int i = 0; i < m_iNumObjects; i++)
    {
      aPool.Add(i);
    }
    int[] aPoolIdx;
    int[] aReuseIdx;
    int[] aReuseIdx2;
    bool bUseTwice = false;
    bool bBalanced = false;

    switch (iCase)
    {
      case 1:
        {
          do
          {
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
            // Scales 0 to 2 each weigh two new objects. Their first reuse objects together fill
            // the fourth scale.
            aReuseIdx2 = new int[3];
            aReuseIdx2[0] = aReuseIdx[0];
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, false, null);
            aReuseIdx2[1] = aReuseIdx[0];
            aPoolIdx = TakeFromPool(2, aPool, false, false);
            aReuseIdx = PlaceObjectsOnScale(2, aPoolIdx, false, null);
            aReuseIdx2[2] = aReuseIdx[0];
            PlaceObjectsOnScale(3, aReuseIdx2, false, null);
          } while (!m_Scales[3].AllowCombination());
        }
        break;
      case 2:
        bUseTwice = (HelperFunctions.GetRandomNumber(0, 2) == 1);//50% probability of balanced scale
        bBalanced = bUseTwice;
        aPoolIdx = TakeFromPool(3, aPool, bUseTwice, bUseTwice);
        PlaceObjectsOnScale(0, aPoolIdx, bUseTwice, null);
        aPoolIdx = TakeFromPool(2, aPool, false, false);
        PlaceObjectsOnScale(1, aPoolIdx, false, null);
        aPoolIdx = TakeFromPool(3, aPool, false, false);
        PlaceObjectsOnScale(2, aPoolIdx, false, null);
        aPoolIdx = TakeFromPool(3, aPool, false, false);
        PlaceObjectsOnScale(3, aPoolIdx, bUseTwice, null);
        break;
      case 3:
        {
          m_bForceDoubles = false;
          bool bSucceed;
          do
          {
            bSucceed = true;
            bBalanced = false;
            bUseTwice = bBalanced;
            int[] aTestIdx = null;
            aReuseIdx = null;
            aReuseIdx2 = null;
            do
            {
              if (!bSucceed)
              {
                aPool.Clear();
                for (int i = 0; i < m_iNumObjects; i++)
                {
                  aPool.Add(i);
                }
              }
              // m_bForceDoubles is only switched on around the calls whose first object must
              // appear twice, and it is switched off again before the ordinary draw.
              m_bForceDoubles = true;
              aPoolIdx = TakeFromPool(4, aPool, false, true);
              aTestIdx = PlaceObjectsOnScale(0, aPoolIdx, false, null);
              m_bForceDoubles = false;
              aPoolIdx = TakeFromPool(3, aPool, false, false);
              aReuseIdx = PlaceObjectsOnScale(1, aPoolIdx, false, null);
              bSucceed = false;
            } while (!m_Scales[1].AllowCombination());
            bSucceed = true;
            m_bForceDoubles = true;
            bBalanced = (HelperFunctions.GetRandomNumber(0, 2) == 1);//50% probability of balanced scale
            bUseTwice = bBalanced;
            aPoolIdx = TakeFromPool(4, aPool, false, true);
            PlaceObjectsOnScale(2, aPoolIdx, false, null);
            if (aReuseIdx.Length > 1)
            {
              aPoolIdx = TakeFromPool(3, aPool, false, false, null);
              PlaceObjectsOnScale(3, aPoolIdx, false, null);
            }
            else
            {
              // This combines every reuse index of scale 0 with the single reuse index of scale 1.
              // After the copy loop, i equals aTestIdx.Length, which is the last free slot. With 2
              // or 3 entries, new objects are added only up to 3 before scale 3 is placed.
              aReuseIdx2 = new int[aTestIdx.Length + aReuseIdx.Length];
              int i = 0;
              for (i = 0; i < aTestIdx.Length; i++)
              {
                aReuseIdx2[i] = aTestIdx[i];
              }
              aReuseIdx2[i] = aReuseIdx[0];
              if (aReuseIdx2.Length < 3)
              {
                aPoolIdx = TakeFromPool(3 - aReuseIdx2.Length, aPool, false, false);
                PlaceObjectsOnScale(3, aPoolIdx, false, aReuseIdx2);
              }
              else
              {
                PlaceObjectsOnScale(3, aReuseIdx2, false, null);
              }
            }
            // The whole four-scale layout is drawn again when scale 3 is not allowed, when an
            // unbalanced scale 0 and scale 2 share the heavier side, or when a balanced layout
            // shows scale 1 and scale 3 identically. The pool is refilled for the retry.
            if (!m_Scales[3].AllowCombination())
            {
              bSucceed = false;
            }
            else if (!bBalanced && m_Scales[0].CompareHeavierSide(m_Scales[2]))
            {
              bSucceed = false;
            }
            else if (bBalanced && m_Scales[1].IsIdentical(m_Scales[3]))
            {
              bSucceed = false;
            }

            if (!bSucceed)
            {
              aPool.Clear();
              for (int i = 0; i < m_iNumObjects; i++)
              {
                aPool.Add(i);
              }
            }
          } while (!bSucceed);
        }
        break;
    }
    }

    int[] TakeFromPool(int iNumber, List<int> aPool, bool bBalanced, bool bUseTwice)
    {
        return TakeFromPool(iNumber, aPool, bBalanced, bUseTwice, null);
    }

    int[] TakeFromPool(int iNumber, List<int> aPool, bool bBalanced, bool bUseTwice, int[] iRuleOutIdx)
    {
        int iRnd = 0;
        int[] aIdx = new int[iNumber];
        if (bBalanced && bUseTwice)
        {
            // The doubled-weight path is needed for a balanced three-object scale, where one
            // object is counted twice against another of twice its weight. The loop only ends once
            // it draws an index whose doubled weight is still in the pool. With this table that
            // means weight 1 with weight 2 still present.
            if (aPool.Count < 3 || iNumber < 3)
                Debug.LogError("Not enough items in pool for requirement");


            bool bSucceed = false;
            while (!bSucceed)
            {
                iRnd = HelperFunctions.GetRandomNumber(0, aPool.Count);
                aIdx[0] = aPool[iRnd];
                aIdx[1] = aPool[iRnd];
                int iFind = m_aObjects[aPool[iRnd]].m_iWeight * 2;
                for (int i = 0; i < aPool.Count; i++)
                {
                    if (iFind == m_aObjects[aPool[i]].m_iWeight)
                    {
                        aIdx[2] = aPool[i];
                        aPool.RemoveAt(i);
                        bSucceed = true;
                        break;
                    }
                }
            }
            aPool.RemoveAt(iRnd);

        }
        else
        {
            bool bOnlyOwn = false;
            bool bOutOfPool = false;
            if (iRuleOutIdx != null)
            {
                // Indices in iRuleOutIdx are redrawn rather than taken. When the rule-out list is
                // at least as long as the pool, the pool is refilled with all indices so a
                // permitted index can still come up.
                Array.Sort(iRuleOutIdx);
                bOnlyOwn = true;
            }
            int i = 0;
            while (i < iNumber)
            {
                iRnd = HelperFunctions.GetRandomNumber(0, aPool.Count);
                // Test against iRuleOutIdx

                int iFoundRuleOutIdx = -1;
                int j = 0;
                if (bOnlyOwn)
                {
                    while (iFoundRuleOutIdx < 0 && j < iRuleOutIdx.Length)
                    {
                        if (iRuleOutIdx[j] == aPool[iRnd])
                        {
                            iFoundRuleOutIdx = j;
                            // Setting j past any array length, together with the found index, ends
                            // the search at the first match.
                            j = 100;
                        }
                        j++;
                    }
                }
                if (bOnlyOwn && iFoundRuleOutIdx >= 0)
                {
                    if (iRuleOutIdx.Length >= aPool.Count)
                    {
                        aPool.Clear();
                        for (int iIdx = 0; iIdx < m_iNumObjects; iIdx++)
                        {
                            aPool.Add(iIdx);
                        }
                    }
                    // Don't use this one now
                }
                else
                {
                    // Once the pool has been refilled inside this call, an index already picked in
                    // this result is redrawn, so the result stays free of repeats unless a double
                    // was asked for.
                    if (!bUseTwice && bOutOfPool)
                    {
                        bool bTestForDouble = false;
                        for (int j2 = 0; j2 < i; j2++)
                        {
                            if (aIdx[j2] == aPool[iRnd])
                            {
                                bTestForDouble = true;
                                break;
                            }
                        }

                        if (bTestForDouble)
                        {
                            continue;
                        }

                    }
                    aIdx[i] = aPool[iRnd];
                    // With bUseTwice the first pick stays in the pool and may be drawn again.
                    // bUseTwice is cleared after the first accepted pick, so this applies to that
                    // pick only.
                    if (!bUseTwice || i >= 2)
                    {
                        aPool.RemoveAt(iRnd);
                    }
                    // An empty pool is refilled with every index, so the pool passed in can be
                    // shared across several calls and scales. Objects are then reused only after
                    // all of them have been handed out.
                    if (aPool.Count == 0)
                    {
                        for (int iIdx = 0; iIdx < m_iNumObjects; iIdx++)
                        {
                            aPool.Add(iIdx);
                        }
                        bOutOfPool = true;
                    }
                    i++;
                    // m_bForceDoubles writes the first pick twice in a row, so iNumber must be at
                    // least 2 in that case. For example, a 4-slot request yields x, x, y, z.
                    if (bUseTwice && m_bForceDoubles)
                    {
                        aIdx[i] = aIdx[i - 1];
                        i++;
                    }
                    bUseTwice = false;
                }

            }

        }
        return aIdx;
    }

    int[] PlaceObjectsOnScale(int iScaleIdx, int[] aPoolIdx, bool bBalanced, int[] aPriorityObj)
  {
    int[] aObj;
    if (aPriorityObj == null)
      aObj = aPoolIdx;
    else
    {
        Debug.Log("l1: " + aPoolIdx.Length);
        Debug.Log("l2: " + aPriorityObj.Length);
        aObj = new int[aPoolIdx.Length + aPriorityObj.Length];
        Debug.Log("l3: " + aObj.Length);
      for (int i = 0; i < aPoolIdx.Length; i++)
      {
        aObj[i] = aPoolIdx[i];
      }
      for (int i = 0; i < aPriorityObj.Length; i++)
      {
        aObj[i + aPoolIdx.Length] = aPriorityObj[i];
      }
    }

    // Sorting indices sorts by weight, because weights rise with the index. The balance checks and
    // the side assignment below depend on this order.
    Array.Sort(aObj);

    //do not set to balanced in case the weights do not add up
    if (bBalanced && aObj.Length > 2)
    {
      if (aObj.Length == 3)
      {
        // A sorted triple balances only if the two lighter weights sum to the heaviest, e.g. 2+3 =
        // 5. If they don't, the scale is built unbalanced instead.
        int iObj01Weight = m_aObjects[aObj[0]].m_iWeight + m_aObjects[aObj[1]].m_iWeight;
        if (iObj01Weight != m_aObjects[aObj[2]].m_iWeight)
        {
          bBalanced = false;
        }
      }
      else if (aObj.Length == 4)
      {
        // Four sorted weights balance only as the two middle ones against the outer ones, e.g. 2+3
        // against 1+4. No other pairing is checked.
        int iObj12Weight = m_aObjects[aObj[1]].m_iWeight + m_aObjects[aObj[2]].m_iWeight;
        if (iObj12Weight != m_aObjects[aObj[0]].m_iWeight + m_aObjects[aObj[3]].m_iWeight)
        {
          bBalanced = false;
        }
      }
      
    }

    if (aObj.Length == 2)
    {
      // With two objects the lighter one goes right and the heavier one goes left.
      m_Scales[iScaleIdx].m_Right1 = m_aObjects[aObj[0]];
      m_Scales[iScaleIdx].m_Left1 = m_aObjects[aObj[1]];
    } 
    else if (!bBalanced) 
    {
        // This way seems to un unbalanced
        // There are a lot of possibilities now,
        // but as we need unbalanced, there are only a few now
        if (aObj.Length == 3)
        {
            // Only three
            m_Scales[iScaleIdx].m_Right1 = m_aObjects[aObj[0]];
            m_Scales[iScaleIdx].m_Right2 = m_aObjects[aObj[1]];
            m_Scales[iScaleIdx].m_Left1 = m_aObjects[aObj[2]];
        }
        else
        {
            // We have 4

            //swap index of the two middle weights, that the algorithm fits better
            int temp = aObj[1];
            aObj[1] = aObj[2];
            aObj[2] = temp;

            int iRnd = HelperFunctions.GetRandomNumber(0, 4);
            m_Scales[iScaleIdx].m_Right1 = m_aObjects[aObj[iRnd]];
            if (++iRnd > 3) iRnd = 0;
            m_Scales[iScaleIdx].m_Right2 = m_aObjects[aObj[iRnd]];
            if (++iRnd > 3) iRnd = 0;
            m_Scales[iScaleIdx].m_Left1 = m_aObjects[aObj[iRnd]];
            if (++iRnd > 3) iRnd = 0;
            m_Scales[iScaleIdx].m_Left2 = m_aObjects[aObj[iRnd]];
        }
    } 
    else 
    {
        // This is the only alternative to get the balance
        if (aObj.Length == 3)
        {
            // Only three
            m_Scales[iScaleIdx].m_Right1 = m_aObjects[aObj[0]];
            m_Scales[iScaleIdx].m_Right2 = m_aObjects[aObj[1]];
            m_Scales[iScaleIdx].m_Left1 = m_aObjects[aObj[2]];
        }
        else
        {
            // We have 4
            m_Scales[iScaleIdx].m_Right1 = m_aObjects[aObj[0]];
            m_Scales[iScaleIdx].m_Right2 = m_aObjects[aObj[3]];
            m_Scales[iScaleIdx].m_Left1 = m_aObjects[aObj[1]];
            m_Scales[iScaleIdx].m_Left2 = m_aObjects[aObj[2]];
        }
        if (m_Scales[iScaleIdx].GetHeavierSide() != 0)
        {
            Debug.LogError("Error on balanced scale");
        }
    }
    int iObj1Weight = -1;
    // The weights returned here are mapped back to object indices by the first index with an equal
    // weight. This works because every index has its own weight. If no index matches, the index
    // stays -1.
    int iObj0Weight = m_Scales[iScaleIdx].GetReuseObjWeights(ref iObj1Weight);
    int iObjIdx = -1;
    int[] aReuseIdx;
    for (int i = 0; i < m_iNumObjects; i++)
    {
      if (iObj0Weight == m_aObjects[i].m_iWeight)
      {
        iObjIdx = i;
        break;
      }
    }
    // A single reuse index comes back when only one weight is reported, or when both weights are
    // equal, as with a doubled object. Callers branch on whether the result has one or two
    // entries.
    if (iObj1Weight == -1 || iObj1Weight == iObj0Weight)
    {
      aReuseIdx = new int[1];
      aReuseIdx[0] = iObjIdx;
    }
    else
    {
      aReuseIdx = new int[2];
      aReuseIdx[0] = iObjIdx;
      for (int i = 0; i < m_iNumObjects; i++)
      {
        if (iObj1Weight == m_aObjects[i].m_iWeight)
        {
          iObjIdx = i;
          break;
        }
      }
      aReuseIdx[1] = iObjIdx;
    }

    return aReuseIdx;

  }


  /// <summary>
  /// renders 1 to 4 scales to the screen
  /// </summary>
    void DisplayScales()
  {
    // The template's renderer is hidden so that only the instantiated copies are seen. Each copy's
    // renderer is enabled again below.
    if (m_ScaleObj.GetComponent(typeof(Renderer)))//check if this is the scale object + disable tjhe renderer
    {
      m_ScaleObj.renderer.enabled = false;
    }

    int iNumScalesDisplayed = 0;   
    //for some fun we translate the positionto left or right and also rotate the scales
    //as we display them we decide the target side of each scale

    //now we will render the object
    int[] aIdx = new int[m_iNumScales];
    for (int i = 0; i < m_iNumScales; i++)
    {
      aIdx[i] = i;
    }
    // Mix the anchor order
    for (int i = 0; i < 8 * m_iNumScales; i++)
    {
      int iRnd1 = HelperFunctions.GetRandomNumber(0, m_iNumScales);
      int iRnd2 = HelperFunctions.GetRandomNumber(0, m_iNumScales);
      int temp = aIdx[iRnd1];
      aIdx[iRnd1] = aIdx[iRnd2];
      aIdx[iRnd2] = temp;
    }

    while (m_iNumScales > iNumScalesDisplayed)
    {        
      //instantiate the prefab
      if (m_iNumScales == 1)
      {
        m_Scales[iNumScalesDisplayed].m_ScaleObj = (GameObject)Instantiate(m_ScaleObj, m_AnchorScalesCenter.position, m_AnchorScalesCenter.rotation);
      }
      else if (m_iNumScales == 2)
      {
        m_Scales[iNumScalesDisplayed].m_ScaleObj =
            (GameObject) Instantiate(m_ScaleObj, 
            m_AnchorScalesMiddle[aIdx[iNumScalesDisplayed]].position, 
            m_AnchorScalesMiddle[aIdx[iNumScalesDisplayed]].rotation);
      }
      else 
      {
          m_Scales[iNumScalesDisplayed].m_ScaleObj =
              (GameObject)Instantiate(m_ScaleObj, 
              m_AnchorScales[aIdx[iNumScalesDisplayed]].position, 
              m_AnchorScales[aIdx[iNumScalesDisplayed]].rotation);
      }

      //add it to the root object so it will destroyed in scene transitions
      m_Scales[iNumScalesDisplayed].m_ScaleObj.transform.parent = m_RootObj.transform;

      //activate object and all children
      HelperFunctions.ActivateRecursively(m_Scales[iNumScalesDisplayed].m_ScaleObj.transform, true);

      //show the whole game object with it's renderers
      if (m_ScaleObj.GetComponent(typeof(Renderer)))//check if this is the scale object + enable the renderer
      {
        m_Scales[iNumScalesDisplayed].m_ScaleObj.renderer.enabled = true;
      }

      iNumScalesDisplayed++;
    }

    m_arrScaleObjects = new Scale_Object[m_iNumScales];

    for (int i = 0; i < m_iNumScales; i++)
    {
      //decide on which side the objects are shown
      bool bTransDown = (HelperFunctions.GetRandomNumber(0, 2) == 1);

      Scale_Object Scale = (Scale_Object)m_Scales[i].m_ScaleObj.GetComponent("Scale_Object");
      m_arrScaleObjects[i] = Scale;
      Scale.PlayIntroAnimation();
      switch(m_Scales[i].GetHeavierSide())
      {
        // Only a balanced scale plays the middle animation, and it is triggered from the left
        // object's animation alone.
        case 0 :
            Scale.m_AnimTransInFruitLeft.m_CallbackScript = Scale;
            Scale.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayMiddleAnimation";
            break;
        case 1:
            if (!bTransDown)
            {
                Scale.m_AnimTransInFruitLeft.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitRight.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayLeftAnimation";
                Scale.m_AnimTransInFruitRight.m_strCallbackIdent = "PlayLeftAnimation";
            }
            else
            {
                Scale.m_AnimTransInFruitLeft.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitRight.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayRightAnimation";
                Scale.m_AnimTransInFruitRight.m_strCallbackIdent = "PlayRightAnimation";
            }
            break;
        case 2:
            if (!bTransDown)
            {
                Scale.m_AnimTransInFruitLeft.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitRight.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayRightAnimation";
                Scale.m_AnimTransInFruitRight.m_strCallbackIdent = "PlayRightAnimation";
            }
            else
            {
                Scale.m_AnimTransInFruitLeft.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitRight.m_CallbackScript = Scale;
                Scale.m_AnimTransInFruitLeft.m_strCallbackIdent = "PlayLeftAnimation";
                Scale.m_AnimTransInFruitRight.m_strCallbackIdent = "PlayLeftAnimation";
            }
            break;
      }


      if (!bTransDown)
      {
        // A side holding two objects uses slots 0 and 2 (or 3 and 5). A side holding one object
        // uses slot 1 (or 4).
        if (m_Scales[i].m_Left2 != null)
        {
          Scale.SetObjectTexture(0, m_Scales[i].m_Left1.m_Tex);
        }
        else
        {
          Scale.SetObjectTexture(1, m_Scales[i].m_Left1.m_Tex);
        }
        if (m_Scales[i].m_Right2 != null)
        {
            Scale.SetObjectTexture(3, m_Scales[i].m_Right1.m_Tex);
        }
        else
        {
            Scale.SetObjectTexture(4, m_Scales[i].m_Right1.m_Tex);
        }
      }
      else
      {
        if (m_Scales[i].m_Left2 != null)
        {
            Scale.SetObjectTexture(3, m_Scales[i].m_Left1.m_Tex);
        }
        else
        {
            Scale.SetObjectTexture(4, m_Scales[i].m_Left1.m_Tex);
        }
        if (m_Scales[i].m_Right2 != null)
        {
          Scale.SetObjectTexture(0, m_Scales[i].m_Right1.m_Tex);
        }
        else
        {
            Scale.SetObjectTexture(1, m_Scales[i].m_Right1.m_Tex);
        }
      }
      if (m_Scales[i].m_Left2 != null)
      {
        if (!bTransDown)
        {
          Scale.SetObjectTexture(2, m_Scales[i].m_Left2.m_Tex);
          Scale.RemoveObjLeft();
        }
        else
        {
            Scale.SetObjectTexture(5, m_Scales[i].m_Left2.m_Tex);
            Scale.RemoveObjRight();
        }
      }
      if (m_Scales[i].m_Right2 != null)
      {
        if (!bTransDown)
        {
            Scale.SetObjectTexture(5, m_Scales[i].m_Right2.m_Tex);
            Scale.RemoveObjRight();
        }
        else
        {
            Scale.SetObjectTexture(2, m_Scales[i].m_Right2.m_Tex);
            Scale.RemoveObjLeft();
        }
      }
    }

  }


  /// <summary>
  /// prepares user input widget,
  /// as we have multiple scales of different weights
  /// we now take all unique items of all scales and display
  /// them in the lower half of the screen to select from
  /// 
  /// ATTENTION
  /// all items in the widget are structs of type BG_WeightObj 
  /// As this is a widget showing GUITextures 
  /// the struct has an additional member m_Texture type GUITexture for displaying images
  /// </summary>
    void DisplayInputObjects()
    {
      // Get start Object in the middle
      int i = 0;
      // A random start object puts the heaviest object on a different button each challenge.
      int StartObjNr = HelperFunctions.GetRandomNumber(0, m_iNumObjects);

      float AnchorsDistance;
      float GapBtn = CalcGapBtn();//we need a method as the gap will increase and also the anchors are not at same height (older scripts can only deal with height)
      AnchorsDistance = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position)/2;//also we need half distance for finding middle
      Vector3 ButtonPos = Vector3.zero; //this is the buton position so we have mixed middle of button center btw the anchors
      // The buttons are centred between the anchors. With distance 8 the gap is 2 and the half
      // distance is 4. Three buttons start at 4-2=2, giving 2, 4, 6. Four buttons start at
      // 4-1.5*2=1, giving 1, 3, 5, 7.
      if (m_iNumObjects % 2 != 0)
        {
        //for odd anchors we want the middle image in middle and the others round it in pairs on both sides
          ButtonPos = m_AnchorButtonLeft.localPosition + Vector3.right * (AnchorsDistance - (GapBtn * ((m_iNumObjects - 1) / 2)));
        }
      else
      {
        //for even number of buttons we need a gap in the middle
        float AddMiddleGap = GapBtn * 0.5f;//local middle gap, 50% gap btn , not original gap!
        AddMiddleGap *= m_iNumObjects - 1;
        ButtonPos = m_AnchorButtonLeft.localPosition + Vector3.right*(AnchorsDistance - AddMiddleGap);
        }
      m_AnchorButtonLeft.localPosition = ButtonPos;
      m_arrButtons = new Transform[m_iNumObjects];
       for (i = 0; i < m_iNumObjects; i++)
       {
           m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AnchorButtonLeft.position, m_AnchorButtonLeft.rotation);
           m_Button.parent = m_ParentOfButton;//reloacte it to right parent

           m_ButtonScript = (ButtonScript)m_Button.GetComponent("ButtonScript");//get script of button
           m_ButtonScript.m_CallbackComponent = this;//where are callbacks generated?
           m_ButtonScript.m_strCallbackParam = Convert.ToString(i);//callback param will be passed into returning okrelease-function, in this case it is the button index
           m_ButtonScript.m_strIdent = Convert.ToString(i);//each button needs an ident for identification in callbacks
           m_ButtonScript.m_TexIcon = m_aObjectsButton[StartObjNr].m_Tex;
           m_ButtonScript.m_IconPlane.renderer.enabled = true;
           if (++StartObjNr >= m_iNumObjects)
           {
               StartObjNr = 0;
               // From here on m_iHeaviestObjIdx holds a button index, not an object index. Buttons
               // show objects cyclically from StartObjNr, so the wrap happens right after the
               // button that shows the last, heaviest object. For example, with 4 objects and
               // StartObjNr = 2, buttons 0..3 show objects 2, 3, 0, 1, and the value becomes 1.
               // OnObjectSelected, ButtonDown and ShowAnswers all compare against or index by this
               // button index.
               m_iHeaviestObjIdx = i;//hack: input Objects are from lighter to heavier as each SCALE OBJECT IS unqiue and our increasing weights
           }   
           m_AnchorButtonLeft.localPosition += Vector3.right*GapBtn;

           m_arrButtons[i] = m_Button;
           m_AnimFadingIn.AddAnimObj(m_arrButtons[i], true);
           m_AnimScalingIn.AddAnimObj(m_arrButtons[i], true);

        }
    }

  void IntroAnimation()
  {
      {
          m_AnimFadingIn.StartAnimation();
      }
    // The scale parts are launched from their definition

          m_AnimScalingIn.StartAnimation();
  }

  float CalcGapBtn()//calc gap between buttons on input anchors
  {
    float AnchorsDistance = Vector3.Distance(m_AnchorButtonLeft.position, m_AnchorButtonRight.position);//gap between btn anchors
    // A quarter of the anchor distance fits up to 5 buttons between the anchors at equal spacing.
    float GapBtn = AnchorsDistance / 4.0f; //we use a quarter of the distance between the anchors
    return GapBtn;
  }

  /// <summary>
  /// As we want to use only few types of scripts and callback we make some unusual use of this script here
  /// The (input)Buttons can "call back" on complete by calling "ButtonRelease", here the actual
  /// logic behind the widget, so which items are right and which wrong shall be handled.
  /// The value passed is "ButtonScript.m_strCallBack" which is the callback param we set when creating the button 
  /// so we know which button was pressed
  /// </summary>
  /// <param name="strIdent">
  /// The ident of the widget that is sending the callback
  /// we don't use it here, but it is useful when multiple widgets share this same callback script
  /// </param>
  /// <param name="strCallback">
  /// The CallbackParam of the button that was released
  /// hence ,we should find out if the pressed button has the right solution or not?
  /// </param>


  public override void ButtonRelease(string strIdent, string strCallback)
  {

  }

  /// <param name="strIdent">
  /// The ident of the widget that is sending the callback
  /// we don't use it here, but it is useful when multiple widgets share this same callback script
  /// </param>
  /// <param name="strCallback">
  /// The CallbackParam of the button that was pressed down
  /// for (de)activation of screen we use it
  /// </param>

  public override void ButtonDown(string strIdent, string strCallback)
  {
      ButtonScript btn = (ButtonScript)m_arrButtons[0].GetComponent("ButtonScript");
      OnObjectSelected(strCallback);
    if (m_bSuccess)
    {
      // On a wrong answer, the pressed button is marked false and the heaviest object's button is
      // marked true before the result is reported.
      ChallengeCompleted(true, true);
        btn = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript"); //unique objects (at least different weights)
        btn.SetTrueFalseTex(true);
    }
    else if (m_bFailure)
    {
        btn = (ButtonScript)m_arrButtons[Convert.ToInt32(strCallback)].GetComponent("ButtonScript");
        btn.SetTrueFalseTex(false);
        btn = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript"); //unique objects (at least different weights)
        btn.SetTrueFalseTex(true);
      ChallengeCompleted(false, true);
    }

  }

  void OnObjectSelected(string strObj)
  {
    // Presses made while input is blocked set neither flag, so ButtonDown then reports nothing.
    if (!m_bAllowInput)
    {
      return;
    }

    int iObjIdx = Convert.ToInt32(strObj);
    if (iObjIdx == m_iHeaviestObjIdx)
    {
      m_bSuccess = true;
    }
    else
    {
      m_bFailure = true;
    }
  }

    void ClearChallenge()
  {

    m_aTextures.Clear();
    m_aTexturesButton.Clear();

    for (int i = 0; i < m_Scales.Length; i++)
    {
      if (m_Scales[i].m_ScaleObj != null)
      {
        Destroy(m_Scales[i].m_ScaleObj);
      }
      m_Scales[i].ClearObjects();
    }

    // The buttons are null before the first challenge has been set up.
    if (m_arrButtons != null)
    {
      for (int i = 0; i < m_arrButtons.Length; i++)
      {
        Destroy(m_arrButtons[i].gameObject);
      }
    }

  }
  
  /// <summary>
  /// Cleanup function is called when Playerstats says current Challenge completed and next one shall be prepared.
	/// A "nice fadeout" should be implemented overthere, but as this game has not so much to cleanup
	/// we just fade out the input buttons and destroy a few resources used.
	/// As a matter of the stats script uses a queued ienumerator for sequent cleanup (first) and restart(second) of the game
	/// we call the setup routines for next challenge from another function, which in turn is called by stats script
	/// after this routine has finished
  /// </summary>
  /// <param name="fFadeoutTime">
  /// The stats script currently uses 0.1f but this may be changed
  /// </param>
  public override void CleanupChallenge(float fFadeoutTime)
  {
    for (int i = 0; i < m_arrButtons.Length; i++)
    {
        if (m_arrButtons[i] != null)
        {
            m_AnimFadingOut.AddAnimObj(m_arrButtons[i], true);
            m_AnimScalingOut.AddAnimObj(m_arrButtons[i], true);
        }

    }
    // The outro animations start only after NextChallenge has run at least once. The buttons are
    // queued either way.
    if (m_bIsFirstChallengeStarted)
    {
        m_AnimFadingOut.StartAnimation();
        m_AnimScalingOut.StartAnimation();
        for (int i = 0; i < m_arrScaleObjects.Length; i++)
        {
            m_arrScaleObjects[i].PlayOutroAnimation();
        }
    }    
  }

  public override void ShowAnswers()
  {
    ButtonScript btn = (ButtonScript)m_arrButtons[m_iHeaviestObjIdx].GetComponent("ButtonScript"); //unique objects (at least different weights)
	btn.SetTrueFalseTex(true);
  }


}
