/*
 * Runs a change-making exercise in which a price and a larger paid amount are generated, the paid
 * notes and coins are shown, and the player clicks coin buttons to hand back the change. The
 * expected change is computed greedily as a list of coin indices. Each click removes a match from
 * that list and sets a success flag when the list empties or a failure flag on a miss, and Update
 * then reports the flag. Setup must run in a fixed order because m_iPaymentDisplay is one cursor
 * reused first for buttons, then for paid slots, then for change slots. Meanwhile the displayed
 * price counts up to the real price each frame, and placed coins glide into their slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class Calc_Change : GameLogicBase 
{
	/// <summary>
	/// Also the starting index for the greedy change search, so the largest coin given as change is
	/// m_aValues[7], which is 200.
	/// </summary>
	private const int MAX_COINS = 8;
	/// <summary>
	/// Coin slide speed in world units per second, and also the per-frame snap distance in
	/// MoveChangeCoins.
	/// </summary>
	private const float VEL_ANIM = 250f;
	
	//String	
	public static string s_robotail = "14z5";
	
	/// <summary>
	/// Prices and amounts are whole numbers of cents held in floats, so the exact equality tests
	/// below hold.
	/// </summary>
	private float m_fPrice;
	private float m_fAmountPaid;
	private float m_fChange;
	/// <summary>
	/// Lowest coin index offered as a button; clicks on smaller indices are ignored.
	/// </summary>
	private int m_iSmallestCoin;
	private int m_iMinCoins;
	private float m_fPreviousPrice;
	/// <summary>
	/// Shared slot cursor, reset and reused in turn by DisplaySelection for button anchors,
	/// DisplayChallenge for m_Given slots and DisplayChangeCoin for m_ChangeSlots.
	/// </summary>
	private int m_iPaymentDisplay;
	/// <summary>
	/// Set by CheckResult and consumed once by the next Update.
	/// </summary>
	private bool m_bFailure;
	private bool m_bSuccess;
	//Pricedisplay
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
	//General anims
	public AnimFading 	m_FadeInButtons;
	public AnimFading	m_FadeInGiven;
	public AnimScaling 	m_ScaleInButtons;
	public AnimScaling 	m_ScaleInGivenCoins;
	public AnimScaling 	m_ScaleInGivenNotes;
	
	public AnimFading 	m_FadeOutButtons;
	public AnimFading	m_FadeOutGiven;
	public AnimScaling 	m_ScaleOutButtons;
	public AnimScaling 	m_ScaleOutGivenCoins;
	public AnimScaling 	m_ScaleOutGivenNotes;
	
	public AnimFading 	m_FadeOutChange;
	public AnimScaling 	m_ScaleOutChange;
	
	/// <summary>
	/// Makes the new-price sound play once per challenge; it is cleared in NextChallenge.
	/// </summary>
	private bool m_bRing;
	/// <summary>
	/// Per-level tables filled in PrepareGame, indexed by difficulty minus one.
	/// </summary>
	private int[] m_fPriceMin = new int[5];
	private int[] m_fPriceMax = new int[5];
	private int[] m_iMultiplier = new int[5];
	private int[] m_iNumCoins = new int[5];
	
	/// <summary>
	/// Coin values in cents; buttons, textures and m_ResultList all use the index, not the value.
	/// </summary>
	int[] m_aValues = { 1, 2, 5, 10, 20, 50, 100, 200, 500 };
	/// <summary>
	/// Expected change as sorted coin indices, one entry per coin.
	/// </summary>
	List<int> m_ResultList = new List<int>();
	List<Transform> m_PayButtonList = new List<Transform>();
	
	// Update is called once per frame
	void Update () 
	{
		// Success turns input off before reporting; failure reports without changing input.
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
		
		MoveChangeCoins();
		PriceDisplay();	
	}
	
	public override void CleanupChallenge( float fTime ) 
	{
		for( int i=0; i<m_PayButtonList.Count; i++)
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
			
		// Stops PriceDisplay from counting once the challenge ends, and makes the next count start
		// from zero.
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
		
		// Parameters are read for levels 1 to 5, so any difficulty in that range can index the
		// tables.
		for(int i=0; i<5; i++)
		{
			m_fPriceMin[i] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i + 1, "price_min"));
			m_fPriceMax[i] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i + 1, "price_max"));
			m_iMultiplier[i] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i + 1, "multiplier"));
			m_iNumCoins[i] = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, i + 1, "num_coins"));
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
		ClearChallenge();
		SetupChallenge();
		m_bRing = false;
	}
		
	private void SetupChallenge()
	{
		m_iMinCoins = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "min_coins_to_click"));
		
		// Rerolls until the price differs from the previous challenge and the change needs at
		// least m_iMinCoins coins.
		do
		{
			CalculateChallenge();
			BuildResultList();
		}
		while ((m_fPreviousPrice == m_fPrice) || (m_ResultList.Count < m_iMinCoins));
		
		m_fPreviousPrice = m_fPrice;
		// DisplaySelection must run before DisplayChallenge, which resets the shared cursor; the
		// cursor is zeroed again below so the first clicked coin lands in change slot 0.
		DisplaySelection();
		DisplayChallenge();
		IntroAnimations();
		
		m_iPaymentDisplay = 0;
		m_bSuccess = false;
		m_bFailure = false;
	}
	
	private void CalculateChallenge()
	{
		int randomPrice = 0;
				
		switch (m_iDifficulty)
		{
			case 1:
				randomPrice = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);				
				break;
			case 2:
				randomPrice = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);				
				break;
			// randomPrice starts at 0, which is a multiple of 20, so the loop draws at least once
			// and rejects multiples of 20; levels 4 and 5 likewise reject multiples of 5.
			case 3:
				while(randomPrice%20 == 0)
				{
					randomPrice = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);	
				}
				break;
			case 4:
				while(randomPrice%5 == 0)
				{
					randomPrice = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);	
				}
				break;
			case 5:
				while(randomPrice%5 == 0)
				{
					randomPrice = HelperFunctions.GetRandomNumber(m_fPriceMin[m_iDifficulty-1], m_fPriceMax[m_iDifficulty-1]);	
				}
				break;
		}
		
		// For example, a draw of 37 with multiplier 10 gives a price of 370 cents.
		m_fPrice = randomPrice*m_iMultiplier[m_iDifficulty-1];
		
		CalculatePaidAmount();
	}
	
	private void CalculatePaidAmount()
	{
		switch (m_iDifficulty)
		{
			case 1:
				// Level 1 pays with 100, 200 or 500 by price threshold; for example, a price of
				// 150 gets 200.
				if (m_fPrice >= 200)
				{
					m_fAmountPaid = 500;
				}
				else if (m_fPrice >= 100)
				{
					m_fAmountPaid = 200;
				}
				else
				{
					m_fAmountPaid = 100;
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
				
				// Raising by 100 pushes the amount above the price: a price of 370 with a drawn
				// 200 becomes 300, then 400.
				while(m_fAmountPaid <= m_fPrice)
				{
					m_fAmountPaid += 100f;
				}
				
				break;
		}	
	}
	
	private void BuildResultList()
	{
		m_ResultList.Clear();
		
		int id = MAX_COINS-1;
		m_fChange = m_fPrice;
		
		// Greedy fill from the price up to the amount paid, taking the current coin while it does
		// not overshoot and otherwise stepping down. For price 370 and paid 400, 200, 100 and 50
		// overshoot, 20 (index 4) gives 390, then 10 (index 3) gives 400, so the list is [3, 4].
		// m_fChange ends equal to the amount paid, not the change.
		while (m_fChange < m_fAmountPaid)
		{
			float value = m_fChange + m_aValues[id];
			
			if (value > m_fAmountPaid)
			{
				id--;
			}
			else
			{
				m_fChange  = value;
				m_ResultList.Add(id);
			}
		}
		
		// Sorted ascending, so ShowAnswers places the smallest coins first.
		m_ResultList.Sort();	
	}
	
	private bool CheckResult(int iVal)
	{
		int index = -1;
		bool bContinue = true;
		
		// Only the first matching entry is removed, so a duplicate coin such as two 20s must be
		// clicked twice.
		for (int i = 0; (bContinue) && (i < m_ResultList.Count); i++)
		{
			if (m_ResultList[i] == iVal)
			{
				index = i;
				bContinue = false;
			}
		}
		
		if (index >= 0)
		{		 
			m_ResultList.RemoveAt(index);
		
			if (m_ResultList.Count == 0)
			{
				m_bSuccess = true;
			}
			return true;
		}
		else
		{
			// Any coin not still in the list, including one coin too many, fails the challenge.
			m_bFailure = true;
			return false;
		}	
	}
	
	private int GetRandomAmount(bool bHigh)
	{
		// A draw of 3 maps to 500, or to 1000 when high; other draws give that many hundreds,
		// offset by 500 when high.
		int randomAmount = HelperFunctions.GetRandomNumber(1, 4);

		if (!bHigh)
		{
			if (randomAmount == 3)
			{
				return 500;
			}
			else
			{
				return randomAmount*100;
			}
		}
		else
		{
			if (randomAmount == 3)
			{
				return 1000;
			}
			else
			{
				return (500 + (randomAmount*100));
			}
		}
	}
	
	private void DisplayChallenge()
	{	
		m_bPriceDisplay = true;
		m_iPaymentDisplay = 0;
		float paid = m_fAmountPaid;
		
		// Splits the paid amount into 500, 200 and 100 pieces, largest first; for example, 700
		// becomes 500 then 200. A 100 piece is expected only last, so anything left after it is
		// logged and abandoned.
		while(paid != 0)
		{
			if (paid >= 500)
			{
				DisplayPayment(500);
				paid -= 500;
			}
			else if (paid >= 200)
			{
				DisplayPayment(200);
				paid -= 200;
			}
			else if (paid >= 100)
			{ 
				DisplayPayment(100);
				paid -= 100;
			
				if (paid != 0)
				{
					Debug.Log("Payment error");
					break;
				}
			}
		}
	}
	
	private void DisplayPayment(int iAmount)
	{
		// m_Given slots 0 and 1 hold 500 notes, and coins go to slots 2 and 3 when no note came
		// first, or to 4 and 5 after one note. For 700, the note fills slot 0 and the 200 coin
		// moves the cursor from 1 to 4.
		if ((m_iPaymentDisplay == 0) && (iAmount != 500))
		{ 
			m_iPaymentDisplay = 2;
		}
		else if ((m_iPaymentDisplay == 1) && (iAmount != 500))
		{	
			m_iPaymentDisplay = 4;
		}
		
		// Copying the material lets each slot show its own texture.
		Material actualMaterial = (Material)Instantiate(m_Given[m_iPaymentDisplay].renderer.material);
		
		if (iAmount == 500)
		{ 
			actualMaterial.SetTexture("_MainTex", m_TexEuro5);
		}
		else if (iAmount == 200)
		{		
			// Texture indices 7 and 6 match the coin indices of 200 and 100 in m_aValues.
			actualMaterial.SetTexture("_MainTex", m_TexChange[7]);
		}
		else
		{
			actualMaterial.SetTexture("_MainTex", m_TexChange[6]);
		}
		
		m_Given[m_iPaymentDisplay].renderer.material = actualMaterial;
		
		m_Given[m_iPaymentDisplay].renderer.enabled = true;
		m_iPaymentDisplay++;
	}
	
	private void DisplaySelection()
	{
		m_iPaymentDisplay = 0;
		Transform actualButton;
		ButtonScript scriptBehavior;
		
		// Buttons run from the largest coin down: button k, counting from 0, gets coin index 7-k
		// as both callback and icon, which DisplayChangeCoin relies on when it starts a coin at
		// anchor 7-iVal.
		for (int i = 1 ; i <= m_iNumCoins[m_iDifficulty-1] ; i++)
		{
			//Duplicate button
			actualButton = (Transform)Instantiate(m_PayButton, m_PayButtonAnchor[m_iPaymentDisplay].position, m_PayButton.rotation);
			actualButton.parent = m_Root;
			scriptBehavior = (ButtonScript)actualButton.GetComponent("ButtonScript");
			scriptBehavior.m_strIdent = string.Empty;
			scriptBehavior.m_strCallbackParam = (8-i).ToString();
			//Add to list		
			m_PayButtonList.Add(actualButton);
			
			DisplayInputCoin(m_TexChange[8-i]);
			//Anims
			m_FadeInButtons.AddAnimObj(actualButton, true);
			m_ScaleInButtons.AddAnimObj(actualButton, true);
		}
		
		// For example, six buttons offer indices 7 down to 2, so the smallest is 2, the 5-cent
		// coin.
		m_iSmallestCoin = (8 - m_iNumCoins[m_iDifficulty-1]);
	}
	
	private void DisplayInputCoin(Texture Tex)
	{
		ButtonScript scriptBehavior = (ButtonScript)m_PayButtonList[m_iPaymentDisplay].GetComponent("ButtonScript");
		scriptBehavior.SetButtonIconTex(Tex);
		scriptBehavior.SetVisible(true, true);		
		m_iPaymentDisplay++;
	}
	
	public override void ButtonDown(string strIdent , string strCoin)
	{
		Debug.Log("down on: " + strIdent + " with: " + strCoin);
		// strCoin is the coin index set as the callback parameter in DisplaySelection.
		int val = System.Convert.ToInt32(strCoin);
		DisplayChangeCoin(val, true);
	}
	
	public override void ButtonRelease(string strIdent , string strCoin)
	{
	}
	
	private void DisplayChangeCoin(int iVal, bool bPlayerInput)
	{
		Material actualMaterial = (Material)Instantiate(m_ChangeSlots[m_iPaymentDisplay].renderer.material);
		actualMaterial.SetTexture("_MainTex", m_TexChange[iVal]);
		
		//Avoid coins below the lowest
		if(iVal >= m_iSmallestCoin)
		{			
			bool bTrans = false;
			bool bContinue = true;
		
			// Player picks are checked against the expected list; ShowAnswers passes false and
			// skips the check.
			if (bPlayerInput)
			{
				bContinue = CheckResult(iVal);
			}
			
			if (bContinue || (!bPlayerInput))
			{
				m_ChangeSlots[m_iPaymentDisplay].renderer.material = actualMaterial;
				m_ChangeSlots[m_iPaymentDisplay].renderer.enabled = true;
				
				if (bPlayerInput)
				{
					// The slot's own position becomes the target and the slot jumps onto the
					// clicked button's anchor, so MoveChangeCoins slides it back into place.
					m_VecMoveTo[m_iPaymentDisplay] = m_ChangeSlots[m_iPaymentDisplay].position;
					m_ChangeSlots[m_iPaymentDisplay].position = m_PayButtonAnchor[7-iVal].position;
					m_bCoinMoving[m_iPaymentDisplay] = true;
					SoundManager.Play("bg_sfx_01_ui_ok");
				}
				else
				{
					// Revealed answers are drawn at half opacity.
					bTrans = true;	
				}
			}
			
			Color color = m_ChangeSlots[m_iPaymentDisplay].renderer.material.color;
			
			if (bTrans)
			{
				color.a = 0.5f;
			}
			else
			{
				color.a = 1;
			}
				
			m_ChangeSlots[m_iPaymentDisplay].renderer.material.color = color;
			
			// Each coin at or above the smallest index advances the cursor, so the next coin takes
			// the next change slot.
			m_iPaymentDisplay++;
		}
	}
	
	private bool[] m_bCoinMoving = new bool[MAX_COINS];
	private Vector3[] m_VecMoveTo = new Vector3[MAX_COINS];
	/// <summary>
	/// Each moving slot steps VEL_ANIM units per second toward its target and snaps onto it once
	/// within one frame's step, so it does not overshoot.
	/// </summary>
	private void MoveChangeCoins()
	{
		for (int i = 0; i < MAX_COINS; i++)
		{
			if (m_bCoinMoving[i])
			{
				Vector3 direction = (m_VecMoveTo[i]-m_ChangeSlots[i].position);
				m_ChangeSlots[i].Translate(direction.normalized * Time.deltaTime * VEL_ANIM, Space.World);
				
				if ((m_ChangeSlots[i].position - m_VecMoveTo[i]).magnitude <= (VEL_ANIM*Time.deltaTime))
				{
					m_ChangeSlots[i].position = m_VecMoveTo[i];
					m_bCoinMoving[i] = false;	
				}
			}	
		}
	}
	
	private void ClearChallenge()
	{
		// Hides six paid slots and nine change slots, resets the change slots' scale, then
		// destroys every cloned button.
		for(int i = 0 ; i < 6 ; i++)
		{
			m_Given[i].renderer.enabled = false;
		}
		
		for(int i = 0 ; i <= 8 ; i++)
		{
			m_ChangeSlots[i].renderer.enabled = false;
			m_ChangeSlots[i].localScale = new Vector3(50, 50, 1);
		}
	
		for(int i = 0; i < m_PayButtonList.Count; i++)
		{
			Destroy(m_PayButtonList[i].gameObject);
		}
		
		m_PayButtonList.Clear();
	}
	
	private void IntroAnimations()
	{
		m_FadeInButtons.StartAnimation();
		m_FadeInGiven.StartAnimation();
		m_ScaleInButtons.StartAnimation();
		m_ScaleInGivenCoins.StartAnimation();
		m_ScaleInGivenNotes.StartAnimation();
	}
	
	public override void ShowAnswers()
	{
		// Uses the coins still left in m_ResultList, so only coins the player has not placed are
		// revealed.
		for (int i = 0 ; i < m_ResultList.Count ; i++)
			DisplayChangeCoin(m_ResultList[i], false);
	}
	
	private void PriceDisplay()
	{
		if (m_bPriceDisplay)
		{
			m_fPriceDisplayTime = m_fPriceDisplayTime + m_fChallengeTime;
			
			if (!m_bRing)
			{
				SoundManager.Play("bg_sfx_21_tg_newprice");
				m_bRing = true;
			}
			
			m_fPriceDisplayTime = 0;
			
			// The shown price counts up each frame by 100, 10 or 1 depending on the remaining gap;
			// 234 shows 100, 200, 210, 220, 230, 231 and so on up to 234, landing exactly on the
			// whole-number price.
			if ((m_fPrice - m_fCurrentPriceVal) >= 100)
			{
				m_fCurrentPriceVal+= 100;
			}
			else if ((m_fPrice - m_fCurrentPriceVal) >= 10)
			{
				m_fCurrentPriceVal+= 10;
			}
			else
			{
				m_fCurrentPriceVal+= 1;
			}
			
			if (m_fCurrentPriceVal == m_fPrice)
			{
				m_bPriceDisplay = false;
			}
			
			//Actualize display
			int displayVal = (int)m_fCurrentPriceVal;

			//Split in units
			int euro = displayVal / 100;
			// Cents are split into euros and two-digit cents, so 1205 becomes 12.05.
			int cent = displayVal % 100;
		
			//Display every part
			string sLabel = string.Empty;
			sLabel = sLabel + euro;
			if (cent < 10) 
			{
				sLabel = sLabel + ".0" + cent;
			}
			else 
			{
				sLabel = sLabel + "." + cent;
			}
			m_Price.text = sLabel;
		}	
	}
}
