/*
 * Runs a change-making round: a price is drawn for the current difficulty, an amount paid above it
 * is chosen, and the player clicks coin buttons that together make up the difference.
 * SetupChallenge retries CalculateChallenge and BuildResultList until the greedy answer fits its
 * limits, then builds the buttons, shows the paid notes and starts the intro animations.
 * ButtonDown sends each click through DisplayChangeCoin into CheckResult, which removes that coin
 * from the sorted answer list. CheckResult only raises flags; Update turns them into
 * ChallengeCompleted on the next frame, while also sliding placed coins into their slots and
 * counting the shown price up. Coins are identified everywhere by their index into m_aValues,
 * which also indexes m_TexChange.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

public class Calc_Change_Jap : GameLogicBase
{
    /// <summary>
    /// Per-difficulty settings loaded in PrepareGame, indexed by difficulty minus one.
    /// </summary>
    private int[] m_fPriceMin = new int[5];
    private int[] m_fPriceMax = new int[5];
    private int[] m_iMultiplier = new int[5];
    private int[] m_iNumCoins = new int[5];
    private const int MAX_COINS = 6;
    private const int MAX_COINS_OUT = 10;
    private const float VEL_ANIM = 250f;

    /// <summary>
    /// Coin values by index; the indices, not the values, go into m_ResultList, the button callback
    /// params and m_TexChange.
    /// </summary>
    private int[] m_aValues = { 1, 5, 10, 50, 100, 500 };
	private float m_fPrice;
	private float m_fAmountPaid;
	private float m_fChange;
	private int m_iSmallestCoin;
	private int m_iMinCoins;


    /// <summary>
    /// Sorted coin indices the player still has to click; CheckResult relies on the sort for
    /// BinarySearch.
    /// </summary>
    List<int> m_ResultList = new List<int>();
    List<Transform> m_PayButtonList = new List<Transform>();
	private float m_fPreviousPrice;
	/// <summary>
	/// Shared slot cursor: used in turn for pay buttons, given notes and change slots, so it is
	/// reset before each use.
	/// </summary>
	private int m_iPaymentDisplay;
	/// <summary>
	/// Raised by CheckResult and consumed once in Update.
	/// </summary>
	private bool m_bFailure;
	private bool m_bSuccess;
    private bool m_bPriceDisplay;
    private float m_fPriceDisplayTime;
    private float m_fCurrentPriceVal;

    public Texture[] m_TexChange;
    public Texture m_TexEuro5;
   
    public TextMesh m_DisplayPaidText;
    public TextMesh m_DisplayChangeText;
    public TextMesh m_Price;
    public Transform[] m_ChangeSlots;
    public Transform[] m_Given;
    public Transform m_PayButton;
    public Transform[] m_PayButtonAnchor;
    public Transform m_Root;

    public AnimFading m_FadeInButtons;
    public AnimFading m_FadeInGiven;
    public AnimScaling m_ScaleInButtons;
    public AnimScaling m_ScaleInGivenCoins;
    public AnimScaling m_ScaleInGivenNotes;

    

    public AnimFading m_FadeOutButtons;
    public AnimFading m_FadeOutGiven;
    public AnimScaling m_ScaleOutButtons;
    public AnimScaling m_ScaleOutGivenCoins;
    public AnimScaling m_ScaleOutGivenNotes;
    
    public AnimFading m_FadeOutChange;
    public AnimScaling m_ScaleOutChange;
    
    
    /// <summary>
    /// Per change slot: whether the coin is sliding and the slot position it slides to.
    /// </summary>
    private bool[] m_bCoinMoving = new bool[MAX_COINS_OUT];
    private Vector3[] m_VecMoveTo = new Vector3[MAX_COINS_OUT];

    private bool m_bRing = false;

    void Update()
    {
        if (m_bSuccess)
        {
            m_bSuccess = false;
            SetInput(false);
            ChallengeCompleted(true, true);
        }
        else if (m_bFailure)
        {
            m_bFailure = false;
            ChallengeCompleted(false, true);
        }
        
        // Moves at VEL_ANIM units per second and snaps once within one frame's step, so the coin
        // cannot overshoot and jitter around the target.
        for (int i = 0; i < MAX_COINS_OUT; ++i)
        {
            if (m_bCoinMoving[i])
            {
                Vector3 VecDir = m_VecMoveTo[i] - m_ChangeSlots[i].position;
                
                m_ChangeSlots[i].Translate(VecDir.normalized * Time.deltaTime * VEL_ANIM, Space.World);
                
                if ((m_ChangeSlots[i].position - m_VecMoveTo[i]).magnitude <= VEL_ANIM * Time.deltaTime)
                {
                    m_ChangeSlots[i].position = m_VecMoveTo[i];
                    m_bCoinMoving[i] = false;
                }   
            }
        }
        
        // Counts the shown price up toward m_fPrice, one step each time 0.05 of accumulated
        // m_fChallengeTime passes. Each step is the largest of 100, 10 or 1 that still fits, so
        // 230 shows 100, 200, 210, 220, 230; the integer steps make the exact equality test hit.
        if (m_bPriceDisplay)
        {
            m_fPriceDisplayTime += m_fChallengeTime;
            if (m_fPriceDisplayTime >= 0.05f)
            {
                // Plays the new-price sound once per challenge; NextChallenge clears m_bRing.
                if (!m_bRing)
                {
                    SoundManager.Play("bg_sfx_21_tg_newprice");
                    m_bRing = true;
                }
                m_fPriceDisplayTime = 0;
                if (m_fPrice - m_fCurrentPriceVal >= 100)
                {
                    m_fCurrentPriceVal += 100;
                }
                else if (m_fPrice - m_fCurrentPriceVal >= 10)
                {
                    m_fCurrentPriceVal += 10;
                }
                else
                {
                    ++m_fCurrentPriceVal;
                }
                if (m_fCurrentPriceVal == m_fPrice)
                {
                    m_bPriceDisplay = false;
                }
                string strPrice = new string((m_fCurrentPriceVal).ToString("0").ToCharArray());
                m_Price.text = strPrice;
            }
        }
    }
	
	public override void CleanupChallenge(float fTime)
    {
        // Queues every pay button for the fade and scale out before the out animations start.
        for (int i = 0; i < m_PayButtonList.Count; ++i)
        {
            m_FadeOutButtons.AddAnimObj(m_PayButtonList[i], true);
            m_ScaleOutButtons.AddAnimObj(m_PayButtonList[i], true);
        }
        m_FadeOutButtons.StartAnimation();
        m_FadeOutGiven.StartAnimation();
        m_ScaleOutButtons.StartAnimation();
        m_ScaleOutGivenCoins.StartAnimation();
        m_ScaleOutGivenNotes.StartAnimation();
        m_ScaleOutChange.StartAnimation();
        m_FadeOutChange.StartAnimation();
        // Stops the price counter so Update does not write the price during cleanup.
        m_bPriceDisplay = false;
        m_fPriceDisplayTime = 0;
        m_fCurrentPriceVal = 0;
    }

    public override void PrepareGame()
    {
        m_DisplayPaidText.text = string.Empty;
        m_DisplayChangeText.text = string.Empty;
        m_DisplayPaidText.text = HelperFunctions.GetLocalization().GetLocalized("paid", m_strGameIdent);
        m_DisplayChangeText.text = HelperFunctions.GetLocalization().GetLocalized("change", m_strGameIdent);

        ClearChallenge();
        // Loads price range, multiplier and button count for all five difficulties, keyed by level
        // number 1 to 5.
        for (int i = 0; i < 5; ++i)
        {
            m_fPriceMin[i] = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent + "_jap", i + 1, "price_min"));
            m_fPriceMax[i] = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent + "_jap", i + 1, "price_max"));
            m_iMultiplier[i] = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent + "_jap", i + 1, "multiplier"));
            m_iNumCoins[i] = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent + "_jap", i + 1, "num_coins"));
        }
    }

    public override void StartGame()
    {
        SetupChallenge();
    }

    public override void Pause()
    {
        SetInput(false);
    }

    public override void Resume()
    {
        SetInput(true);
    }

    public override void NextChallenge()
    {
        // Buttons and slots must be cleared before SetupChallenge creates the new buttons.
        ClearChallenge();
        SetupChallenge();
        m_bRing = false;
    }

    void SetupChallenge()
    {
    	// Read at the current difficulty on every round, so a difficulty change takes effect on
    	// the next challenge.
    	m_iMinCoins = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent + "_jap", m_iDifficulty, "min_coins_to_click"));
    	
    	// Rerolls until the price differs from the previous round and the answer needs between
    	// m_iMinCoins and 9 coins, which keeps it within the ten change slots.
    	do
    	{
    		CalculateChallenge();
    		BuildResultList();
    	}
    	while (m_fPreviousPrice == m_fPrice || m_ResultList.Count < m_iMinCoins || m_ResultList.Count > 9);

        m_fPreviousPrice = m_fPrice;
    	DisplaySelection();

        DisplayChallenge();
        IntroAnimations();
        // Reset last, after buttons and notes used the cursor, so the player's coins fill change
        // slots from 0.
        m_iPaymentDisplay = 0;

        m_bSuccess = false;
        m_bFailure = false;
    }
    
    void CalculateChallenge()
    {
        int iValue = 0;
        // Level 3 rejects multiples of 20 and levels 4 and 5 reject multiples of 5; iValue starts
        // at 0, which is a multiple, so those loops draw at least once.
        switch (m_iDifficulty)
        {
        case 1:
            iValue = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);
            break;
        case 2:
            iValue = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);
            break;
        case 3:
            while (iValue % 20 == 0)
            {
           	    iValue = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);
            }
            break;
        case 4:
            while (iValue % 5 == 0)
            {
           	    iValue = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);
            }
            break;
        case 5:
            while (iValue % 5 == 0)
            {
           	    iValue = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);
            }
            break;
        }
        
   	   	m_fPrice = iValue * m_iMultiplier[m_iDifficulty-1];
    	CalculatePaidAmount();
    }
    
    void CalculatePaidAmount()
    {
    	switch (m_iDifficulty)
    	{
    	// Level 1 pays with one fixed note: 500 for 100 or more, 100 for 50 to 99, otherwise 50.
    	case 1:
    		if (m_fPrice >= 100)
    		{
    			m_fAmountPaid = 500;
    		}
    		else if (m_fPrice >= 50)
    		{
    			m_fAmountPaid = 100;
    		}
    		else
    		{
    			m_fAmountPaid = 50;
    		}
    		break;
    	default:
            if (m_fPrice < 500)
            {
    		    m_fAmountPaid = GetRandomAmount(false);
            }
            else
            {
                m_fAmountPaid = GetRandomAmount(true);
            }
            // Raises the payment in 50s until it is strictly above the price, so there is always
            // change. Example: price 230 with a drawn 100 becomes 150, 200, then 250.
            while (m_fAmountPaid <= m_fPrice)
            {
                m_fAmountPaid += 50;
            }
    		break;
    	}
    }

    void BuildResultList()
    {
        m_ResultList.Clear();

        // Greedy from index 4 (100) downward: adds a coin while the running total stays at or
        // below the amount paid, else tries the next smaller coin. Price 230, paid 500: 330, 430,
        // then 480 with a 50, then 490 and 500 with 10s, giving indices 2, 2, 3, 4, 4 after
        // sorting. m_fChange ends equal to the amount paid.
        int iDivIndex = 4;
        
        m_fChange = m_fPrice;
        
        while (m_fChange < m_fAmountPaid)
        {
            float fVal = m_fChange + m_aValues[iDivIndex];
            if (fVal > m_fAmountPaid)
            {
                iDivIndex--;
            }
            else
            {
                m_fChange = fVal;
                m_ResultList.Add(iDivIndex);
            }
        }

        m_ResultList.Sort();
        Debug.Log("list contains: " + m_ResultList.Count + " elements.");
    }

    /// <summary>
    /// Any matching index is removed, so duplicate coins can be clicked in any order; emptying the
    /// list flags success, a miss flags failure.
    /// </summary>
    bool CheckResult(int iVal)
    {
        int iFindIndex = m_ResultList.BinarySearch(iVal);
        if (iFindIndex >= 0)
        {
            m_ResultList.RemoveAt(iFindIndex);
            if (m_ResultList.Count == 0)
            {
                m_bSuccess = true;
            }
            return true;
        }
        m_bFailure = true;
        return false;
    }

	int GetRandomAmount(bool bHigh)
	{
        // A roll of 3 gives 500 (or 1000 when high); other rolls give roll times 50 (or 500 plus
        // that). A roll of 2 gives 100, or 600 when high.
        int iRet = HelperFunctions.GetRandomNumber(1, 4);
        if (!bHigh)
        {
            if (iRet == 3)
            {
                return 500;
            }
            else
            {
                return iRet * 50;
            }
        }
        else
        {
            if (iRet == 3)
            {
                return 1000;
            }
            else
            {
                return 500 + iRet * 50;
            }
        }
	}

	void DisplayChallenge()
	{
        m_bPriceDisplay = true;
        
		m_iPaymentDisplay = 0;
		// Splits the payment greedily into 500, 100 and 50 notes; after a 50 the rest must be
		// zero, otherwise it logs and stops.
		float fTmp = m_fAmountPaid;
		while (fTmp != 0)
		{
			if (fTmp >= 500)
			{
				DisplayPayment(500);
				fTmp -= 500;
			}
			else if ( fTmp >= 100)
			{
				DisplayPayment(100);
				fTmp -= 100;
			}
			else if ( fTmp >=50)
			{
				DisplayPayment(50);
				fTmp -= 50;

				if (fTmp != 0)
				{
					Debug.Log("Payment error");
					break;
				}
			}
		}
	}

	void DisplayPayment(int iAmount)
	{
		// two possible displays
		if (m_iPaymentDisplay == 0 && iAmount != 1000)
		{
			m_iPaymentDisplay = 2;
		}
		else if (m_iPaymentDisplay == 1 && iAmount != 1000)
		{
			m_iPaymentDisplay = 4;
		}
		Debug.Log("DisplayPayment: " + m_iPaymentDisplay);

		Material NewMaterial = (Material)Instantiate(m_Given[m_iPaymentDisplay].renderer.material); // so as to make the textures unique calls
		
        if (iAmount == 500)
		{
			// Texture indices match m_aValues: 5 for 500, 4 for 100, 3 for 50.
			NewMaterial.SetTexture("_MainTex", m_TexChange[5]);
		}
		else if (iAmount == 100)
		{
			NewMaterial.SetTexture("_MainTex", m_TexChange[4]);
		}
		else
		{
			NewMaterial.SetTexture("_MainTex", m_TexChange[3]);
		}
		
		m_Given[m_iPaymentDisplay].renderer.material = NewMaterial;
		m_Given[m_iPaymentDisplay].renderer.enabled = true;

		++m_iPaymentDisplay;
	}
	
	void DisplaySelection()
	{
        m_iPaymentDisplay = 0;
        // Button i gets coin index 5 - i, so buttons run from 100 downward; with three buttons
        // they offer indices 4, 3 and 2, and the smallest offered index becomes 2.
        for (int i = 1; i <= m_iNumCoins[m_iDifficulty-1]; ++i)
        {
        	Transform PayButton = (Transform)Instantiate(m_PayButton, m_PayButtonAnchor[m_iPaymentDisplay].position, m_PayButton.rotation);
            PayButton.parent = m_Root;
            ButtonScript ButtonScr = (ButtonScript)PayButton.GetComponent("ButtonScript");
            ButtonScr.m_strIdent = string.Empty;
            ButtonScr.m_strCallbackParam = (5-i).ToString();
            m_PayButtonList.Add(PayButton);
            // Relies on the button just added sitting at the cursor position, which holds because
            // ClearChallenge emptied the list.
            DisplayInputCoin(m_TexChange[5-i]);
            m_FadeInButtons.AddAnimObj(PayButton, true);
            m_ScaleInButtons.AddAnimObj(PayButton, true);
        }
        m_iSmallestCoin = 5 - m_iNumCoins[m_iDifficulty-1];
    }
    
	void DisplayInputCoin(Texture Tex)
	{
	    ButtonScript ButtonScr = (ButtonScript)m_PayButtonList[m_iPaymentDisplay].GetComponent("ButtonScript");
        ButtonScr.SetButtonIconTex(Tex);
        ButtonScr.SetVisible(true, true);
        
        ++m_iPaymentDisplay;
    }
	
    public override void ButtonDown(string strIdent, string strCoin)
    {
        Debug.Log("down on: " + strIdent + " with: " + strCoin);
        
        // strCoin is the coin index set as the button's callback param.
        int iVal = Convert.ToInt32(strCoin);
        DisplayChangeCoin(iVal, true);
    }
    
    public override void ButtonRelease(string strIdent, string strCoin)
    {
    }
    
    void DisplayChangeCoin(int iVal, bool bPlayerInput)
    {
   	    Debug.Log("DisplayChangeCoin() - Instantiate: " + m_iPaymentDisplay);

       	Material NewMaterial = (Material)Instantiate(m_ChangeSlots[m_iPaymentDisplay].renderer.material); // so as to make the textures unique calls
        NewMaterial.SetTexture("_MainTex", m_TexChange[iVal]);
   	    // Indices below the smallest offered button are ignored and leave the cursor unchanged.
   	    if (iVal >= m_iSmallestCoin)
   	    {
       	   	bool bFlash = false;
       	   	bool bContinue = true;
        	if (bPlayerInput)
        	{
        		bContinue = CheckResult(iVal);
        	}
       	    // Player clicks are placed only when CheckResult accepts them; shown answers are
       	    // always placed.
       	    if (bContinue || !bPlayerInput)
            {
                m_ChangeSlots[m_iPaymentDisplay].renderer.material = NewMaterial;
                m_ChangeSlots[m_iPaymentDisplay].renderer.enabled = true;

	           	if (bPlayerInput)
   	         	{
                   	m_VecMoveTo[m_iPaymentDisplay] = m_ChangeSlots[m_iPaymentDisplay].position;
                   	// Starts the coin at the anchor indexed 7 - iVal and lets Update slide it to
                   	// its slot.
                   	m_ChangeSlots[m_iPaymentDisplay].position = m_PayButtonAnchor[7 - iVal].position;
                   	m_bCoinMoving[m_iPaymentDisplay] = true;
                    SoundManager.Play("bg_sfx_01_ui_ok");
                }
                else
                {
                   	bFlash = true;
                }
            }
   	        
   	        Color tmpColor = m_ChangeSlots[m_iPaymentDisplay].renderer.material.color;
   	        // Shown answers are drawn at half alpha to set them apart from coins the player
   	        // placed.
   	        if (bFlash)
   	        {
   	        	tmpColor.a = 0.5f;
   	        }
   	        else
   	        {
   	        	tmpColor.a = 1f;
   	        }
   	        m_ChangeSlots[m_iPaymentDisplay].renderer.material.color = tmpColor;
   	        
   	        // Advances even when the click was wrong, so each accepted click lands in a new slot.
   	        ++m_iPaymentDisplay;
	    }
    }

	void ClearChallenge()
    {
        // Hides the seven given-note slots and all change slots, resets slot scale and destroys
        // last round's buttons.
        for (int i = 0; i < 7; ++i)
        {
            m_Given[i].renderer.enabled = false;
        }

        for (int i = 0; i < MAX_COINS_OUT; ++i)
        {
   	        m_ChangeSlots[i].renderer.enabled = false;
   	        m_ChangeSlots[i].localScale = new Vector3(50, 50, 1);
   	    }

        for (int i = 0; i < m_PayButtonList.Count; ++i)
        {
            Destroy(m_PayButtonList[i].gameObject);
        }
        m_PayButtonList.Clear();
    }

    void IntroAnimations()
    {
        m_FadeInButtons.StartAnimation();
        m_FadeInGiven.StartAnimation();
        m_ScaleInButtons.StartAnimation();
        m_ScaleInGivenCoins.StartAnimation();
        m_ScaleInGivenNotes.StartAnimation();
    }

    public override void ShowAnswers()
    {
        // Places each coin still left in the answer list without checking it.
        for (int i = 0; i < m_ResultList.Count; ++i)
        {
            DisplayChangeCoin(m_ResultList[i], false);
        }
    }
}
