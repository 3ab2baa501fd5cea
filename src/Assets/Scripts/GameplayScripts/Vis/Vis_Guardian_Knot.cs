/*
 * Runs a pick-the-correct-rope challenge: each round shows several rope strings, one textured from
 * a slot's correct set and the rest from false sets, and the player picks the matching numbered
 * button by click, number key or numpad key. PrepareGame builds five Buttons records and five
 * Guardian_Slot texture pools, then starts the first round through NextChallenge, so it must run
 * before anything touches m_aButton or m_Slot. NextChallenge clears the previous round, reads the
 * rope count and texture limits for the difficulty, spawns buttons, lets ProduceKnot place ropes
 * and record the correct button index, and plays the intro. ButtonDown compares the pressed button
 * with that index and reports the result.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Vis_Guardian_Knot : GameLogicBase
{
	public UnityEngine.Texture[] m_Slot1RopesCorrect;
	public UnityEngine.Texture[] m_Slot1RopesFalse;
	
	public UnityEngine.Texture[] m_Slot2RopesCorrect;
	public UnityEngine.Texture[] m_Slot2RopesFalse;
	
	public UnityEngine.Texture[] m_Slot3RopesCorrect;
	public UnityEngine.Texture[] m_Slot3RopesFalse;
	
	public UnityEngine.Texture[] m_Slot4RopesCorrect;
	public UnityEngine.Texture[] m_Slot4RopesFalse;
	
	public UnityEngine.Texture[] m_Slot5RopesCorrect;
	public UnityEngine.Texture[] m_Slot5RopesFalse;
	
	/// <summary>
	/// Spawn positions indexed by button; ProduceButtons uses this array for five buttons,
	/// m_AncorButtonThree for three and m_AncorButtonFour for four.
	/// </summary>
	public UnityEngine.Transform[] m_AncorButton = null;
	public UnityEngine.Transform[] m_AncorButtonThree = null;
	public UnityEngine.Transform[] m_AncorButtonFour = null;
	public UnityEngine.Transform m_ButtonPrefab;
	public Texture[] m_ButtonTex;
	
	Transform[] m_ButtonList;
	
	/// <summary>
	/// One string object per slot, indexed by slot number 0 to 4 rather than by button, which is
	/// why ProduceKnot shifts its result afterwards.
	/// </summary>
	public Transform[] m_aStrings;

	/// <summary>
	/// Only five numpad keys, so Update relies on the rope count being at most five.
	/// </summary>
	KeyCode[] KeyCodesNumpad = {KeyCode.Keypad1, KeyCode.Keypad2, KeyCode.Keypad3, KeyCode.Keypad4, KeyCode.Keypad5};

	// array to store the different types of ropes per slot
	Guardian_Slot[] m_Slot;

	public static string s_bird1 = "N3BUi";
	//intro animations
	public AnimFading m_FadeIn_Strings;
	public AnimScaling m_ScaleIn_Strings;
	
	public AnimFading m_FadeOut_Strings;
	public AnimScaling m_ScaleOut_Strings;

	public AnimFading m_FadeIn_Goal;
	public AnimScaling m_ScaleIn_Goal;
	
	public AnimFading m_FadeOut_Goal;
	public AnimScaling m_ScaleOut_Goal;
	
	
	Buttons[] m_aButton;
	
	bool m_bMyInputPossible;
	
	/// <summary>
	/// Zero-based button index of the correct rope, matching the button idents and the keyboard
	/// mapping, not necessarily the slot index.
	/// </summary>
	int m_iCorrectRope;
	/// <summary>
	/// Together with the upper limit, gives the half-open index range [lower, upper) that each slot
	/// draws rope textures from when its pools are refilled.
	/// </summary>
	int m_iConfigLowerLimit;
	int m_iConfigUpperLimit;

	/// <summary>
	/// Set on the first ButtonDown and never cleared; CleanupChallenge plays fade-outs only once it
	/// is true.
	/// </summary>
	bool m_bIsFirstChallengeStarted;
	int m_iRopeCount;
	
	// Update is called once per frame
	void Update ()
	{
		if(m_bMyInputPossible == true)
		{
			// Top-row digit key i+1 or numpad key i+1 sends ident i, the same zero-based ident
			// that ProduceButtons gives the button labelled i+1, so keyboard and click input share
			// one path.
			for(int i = 0; i < m_iRopeCount; ++i)
			{
				if(Input.GetKeyDown(""+(i+1)) || Input.GetKeyDown(KeyCodesNumpad[i]) )
					ButtonDown("" + i, "");
			}
		}
	}

	public override void Pause()
	{
		if(m_TimerScript != null)
			m_TimerScript.PauseTimer();
		
	}
	
	public override void Resume()
	{
		if(m_TimerScript != null)
		{
			m_TimerScript.StopTimer();
		}
	}
	
	#region state_engine_methods
	public override void PrepareGame()
	{
		// Buttons is a struct, so the array holds the records themselves; later code writes
		// through m_aButton[i] directly so changes land in the array rather than in a copy.
		m_aButton = new Buttons[5];
		m_Slot = new Guardian_Slot[5];
		
		// A null array is only logged here; the Guardian_Slot constructor then reads its Length.
		if(m_Slot1RopesCorrect == null || m_Slot1RopesFalse == null || m_Slot2RopesCorrect == null || m_Slot2RopesFalse == null || m_Slot3RopesCorrect == null || m_Slot3RopesFalse == null || m_Slot4RopesCorrect == null || m_Slot4RopesFalse == null || m_Slot5RopesCorrect == null || m_Slot5RopesFalse == null)
			Debug.Log("Prepare game: texture list null!");
		
		// Each slot gets the same easy, medium and hard counts, which Guardian_Slot only stores.
		m_Slot[0] = new Guardian_Slot(m_Slot1RopesCorrect, m_Slot1RopesFalse, 2, 2, 1);
		m_Slot[1] = new Guardian_Slot(m_Slot2RopesCorrect, m_Slot2RopesFalse, 2, 2, 1);
		m_Slot[2] = new Guardian_Slot(m_Slot3RopesCorrect, m_Slot3RopesFalse, 2, 2, 1);
		m_Slot[3] = new Guardian_Slot(m_Slot4RopesCorrect, m_Slot4RopesFalse, 2, 2, 1);
		m_Slot[4] = new Guardian_Slot(m_Slot5RopesCorrect, m_Slot5RopesFalse, 2, 2, 1);
		
		
		NextChallenge();		// sets missing globals for the very first challenge
	}
	
	public override void StartGame()
	{
	}
	
	public override void NextChallenge()
	{
		// Destroys the previous round's buttons and hides its strings before anything new is
		// placed, so strings from the last knot never stay visible alongside the new one.
		CleanUp();
		m_bMyInputPossible = true;
		
		int iRopeCount = 0;
		
		// Parameters are looked up per difficulty on every challenge, so the rope count and
		// texture limits can change between rounds.
		iRopeCount = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "RopeCnt"));
		m_iConfigLowerLimit = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "LowerLimit"));
		m_iConfigUpperLimit = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "UpperLimit"));
		m_iRopeCount = iRopeCount;		// used for input, to indicate when ends tha gameplay
		
		ProduceButtons(iRopeCount);
		
		// After PrepareGame the array always has five entries, so this check passes; the loop
		// touches only the first iRopeCount buttons, the ones ProduceButtons just created.
		if(m_aButton.Length != 0)
		{
			for(int i = 0; i < iRopeCount; i++)
			{
				ButtonScript script = (ButtonScript) m_aButton[i].m_Button.GetComponent("ButtonScript");
				script.SetNormalTex();
			}
		}

		// Must run after ProduceButtons because the returned index is later used to look up
		// m_aButton entries.
		m_iCorrectRope = ProduceKnot(iRopeCount);
		
		IntroAnimation();
	}
	
	#endregion
	
	#region own_methods
	
	void IntroAnimation()
	{
		m_FadeIn_Strings.StartAnimation();
		m_ScaleIn_Strings.StartAnimation();
		
		m_FadeIn_Goal.StartAnimation();
		m_ScaleIn_Goal.StartAnimation();
		
		// Walks all five records; an entry whose button or animation references were never
		// assigned is skipped.
		for(int i = 0; i < m_aButton.Length; i++)
		{
			//load animation component from button
			if(m_aButton[i].m_ButtonFadeInScript != null && m_aButton[i].m_ButtonScaleInScript != null && m_aButton[i].m_ButtonText != null && m_aButton[i].m_Button != null)
			{
				m_aButton[i].m_ButtonFadeInScript.StartAnimation();
				m_aButton[i].m_ButtonScaleInScript.StartAnimation();	
				
				// Button and label renderers are switched on here, once the intro animations have
				// started.
				m_aButton[i].m_Button.GetComponent("MeshRenderer").renderer.enabled = true;
				m_aButton[i].m_ButtonText.GetComponent("MeshRenderer").renderer.enabled = true;
			}			
		}
		
    }
	
    //		returns index of correct rope!
	int ProduceKnot(int iRopeCnt)
	{
		Texture tRopeTex;
		int iFirstSlot = 0;
		
		// Clears the taken-flags left by the previous round; slot 2 is marked again below for
		// difficulties 3 and 4 so it is skipped there.
		for(int i = 0; i < 5; i++)
		{
			if(m_Slot[i] != null)
				m_Slot[i].m_bIsSet = false;
		}
		
		int iCorrectRope = -1;
		
		switch(m_iDifficulty)
		{
		// No rope textures are drawn in this case and the answer is fixed at index 1, the button
		// labelled 2.
		case 0:		// first challenge, only one rope
			Debug.Log("ProduceKnot 0 difficulty");
			return 1; // index of correctrope is known here, no need to run the other commands anymore
			
		case 1:
				iFirstSlot = 1;
				int iSwitchCaseVar1 = HelperFunctions.GetRandomNumber(0,99);
				
				// Chooses slot 1, 2 or 3 from the random value; ropes for this difficulty occupy
				// slots 1 to iRopeCnt, leaving slot 0 empty.
				if(iSwitchCaseVar1 < 33)
				{
					iCorrectRope = 1;
					
				}
				else if(iSwitchCaseVar1 > 32 && iSwitchCaseVar1 < 66)
				{
					iCorrectRope = 2;
				}
				else
				{
					iCorrectRope = 3;
				}
				
				
				// The correct slot takes a texture from its correct pool and is flagged so the
				// loop below fills only the other slots with false ropes.
				tRopeTex = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
				m_Slot[iCorrectRope].m_bIsSet = true;
				m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", tRopeTex);
				m_aStrings[iCorrectRope].GetComponent("MeshRenderer").renderer.enabled = true;
				m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
				// Inclusive bound starting at slot 1: with a rope count of 3 it fills slots 1, 2
				// and 3.
				for(int i = iFirstSlot; i <= iRopeCnt; ++i)
				{
					if(m_Slot[i].m_bIsSet == false)
					{
					tRopeTex = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
					m_aStrings[i].renderer.material.SetTexture("_MainTex", tRopeTex);
						m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = true;
						m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
					}
				}
				
				// Example: a random value of 50 picks slot 2, slots 1 and 3 get false ropes, and
				// the result 1 selects the button labelled 2.
				iCorrectRope--;		// transform iCorrectRope to display ropes
			break;
		case 2:
				iFirstSlot = 1;
				int iSwitchCaseVar2 = HelperFunctions.GetRandomNumber(0,99);
				
				if(iSwitchCaseVar2 < 33)
				{
					iCorrectRope = 1;
					
				}
				else if(iSwitchCaseVar2 > 32 && iSwitchCaseVar2 < 66)
				{
					iCorrectRope = 2;
				}
				else
				{
					iCorrectRope = 3;
				}
				
				// Same placement as difficulty 1: correct texture first, then false textures for
				// the remaining slots 1 to iRopeCnt.
				tRopeTex = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
				m_Slot[iCorrectRope].m_bIsSet = true;
				m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", tRopeTex);
				m_aStrings[iCorrectRope].GetComponent("MeshRenderer").renderer.enabled = true;
				m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
			for(int i = iFirstSlot; i <= iRopeCnt; ++i)
				{
					if(m_Slot[i].m_bIsSet == false)
					{
					tRopeTex = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
					m_aStrings[i].renderer.material.SetTexture("_MainTex", tRopeTex);
						m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = true;
						m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
					}
				}
				
				iCorrectRope--;
			
			break;
		case 3:	// schwer
			iFirstSlot = 0;
			// The middle slot is flagged as taken, so neither the correct rope nor a false rope is
			// drawn there and its string stays hidden.
			m_Slot[2].m_bIsSet = true;
			int iSwitchCaseVar3 = HelperFunctions.GetRandomNumber(0,100);

			if(iSwitchCaseVar3 < 26)
			{
				iCorrectRope = 0;
			}
			else if(iSwitchCaseVar3 > 25 && iSwitchCaseVar3 < 51)
			{
				iCorrectRope = 1;
			}
			else if(iSwitchCaseVar3 > 50 && iSwitchCaseVar3 < 76)
			{
				iCorrectRope = 3;
			}
			else
			{
				iCorrectRope = 4;
			}
			
				tRopeTex = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
				m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", tRopeTex);
				m_aStrings[iCorrectRope].GetComponent("MeshRenderer").renderer.enabled = true;
				m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
				m_Slot[iCorrectRope].m_bIsSet = true;
				// Starts at slot 0 with an inclusive bound, so a rope count of 4 visits slots 0 to
				// 4 and skips slot 2.
				for(int i = iFirstSlot; i <= iRopeCnt; ++i)
				{
					if(m_Slot[i].m_bIsSet == false)
					{
					tRopeTex = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
					m_aStrings[i].renderer.material.SetTexture("_MainTex", tRopeTex);
						m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = true;
						m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
					}
				}
				
				// Closes the gap left by slot 2: slots 0 and 1 map to buttons 0 and 1, slots 3 and
				// 4 to buttons 2 and 3. Example: 60 picks slot 3 and returns 2, the button
				// labelled 3.
				if(iCorrectRope > 1)
					iCorrectRope--;		// transform iCorrectRope to display ropes

			break;
		case 4:	// überschwe
			iFirstSlot = 0;
			// Same layout as difficulty 3: slot 2 stays empty and four ropes are spread over slots
			// 0, 1, 3 and 4.
			m_Slot[2].m_bIsSet = true;

			
			int iSwitchCaseVar4 = HelperFunctions.GetRandomNumber(0,100);
			
			if(iSwitchCaseVar4 < 26)
			{
				iCorrectRope = 0;
			}
			else if(iSwitchCaseVar4 > 25 && iSwitchCaseVar4 < 51)
			{
				iCorrectRope = 1;
			}
			else if(iSwitchCaseVar4 > 50 && iSwitchCaseVar4 < 76)
			{
				iCorrectRope = 3;
			}
			else
			{
				iCorrectRope = 4;
			}
			
			
				tRopeTex = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
				m_Slot[iCorrectRope].m_bIsSet = true;
				m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", tRopeTex);
				m_aStrings[iCorrectRope].GetComponent("MeshRenderer").renderer.enabled = true;
				m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
				for(int i = iFirstSlot; i <= iRopeCnt; ++i)
				{
					if(m_Slot[i].m_bIsSet == false)
					{
					tRopeTex = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
					m_aStrings[i].renderer.material.SetTexture("_MainTex", tRopeTex);
						m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = true;
						m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
					}
				}
				
				if(iCorrectRope > 1)
					iCorrectRope--;		// transform iCorrectRope to display ropes
			break;
	
		case 5:	// nightmare
			iFirstSlot = 0;

			// All five slots can hold the correct rope; each band of about a fifth of the random
			// range selects one slot.
			int iSwitchCaseVar5 = HelperFunctions.GetRandomNumber(0,100);
			if(iSwitchCaseVar5 < 21)
			{
					iCorrectRope = 0;
				
			}
			else if(iSwitchCaseVar5 > 20 && iSwitchCaseVar5 < 41)
			{
					iCorrectRope = 1;
				
			}
			else if(iSwitchCaseVar5 > 40 && iSwitchCaseVar5 < 61)
			{
					iCorrectRope = 2;
			}
			else if(iSwitchCaseVar5 > 60 && iSwitchCaseVar5 < 81)
			{
					iCorrectRope = 3;
			}
			else
			{
					iCorrectRope = 4;
			}
			
			tRopeTex = m_Slot[iCorrectRope].GetRope(true, m_iConfigLowerLimit, m_iConfigUpperLimit);
			m_aStrings[iCorrectRope].renderer.material.SetTexture("_MainTex", tRopeTex);
			m_aStrings[iCorrectRope].GetComponent("MeshRenderer").renderer.enabled = true;
			m_aStrings[iCorrectRope].parent = m_RootObj.transform.Find("Strings");
			m_Slot[iCorrectRope].m_bIsSet = true;
				// Exclusive bound here, so a rope count of 5 fills slots 0 to 4; no slot is
				// skipped and the slot index is already the button index, so nothing is shifted.
				for(int i = iFirstSlot; i < iRopeCnt; ++i)
			{
					if(m_Slot[i].m_bIsSet == false)
					{
					tRopeTex = m_Slot[i].GetRope(false, m_iConfigLowerLimit, m_iConfigUpperLimit);
					m_aStrings[i].renderer.material.SetTexture("_MainTex", tRopeTex);
						m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = true;
						m_aStrings[i].parent = m_RootObj.transform.Find("Strings");
					}
			}
			
			break;
		default:	//should never occur
			break;
		}
		return iCorrectRope;
	}
	
	void ProduceButtons(int iButtonCnt)
	{	
		for(int i = 0; i < iButtonCnt; i++)
		{
			// The rope count selects the anchor set; counts other than 3, 4 or 5 instantiate
			// nothing.
			switch(iButtonCnt)
			{
				case 3:
				// Each button is a fresh prefab instance placed at its anchor; its child objects
				// supply the label and its four animation scripts.
				m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButtonThree[i].position, m_ButtonPrefab.rotation);
				m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
				
				m_aButton[i].m_Button.parent = m_RootObj.transform;	
				
				//assign button animation scripts
				m_aButton[i].m_ButtonFadeInScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleInScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent("AnimScaling");
				
				m_aButton[i].m_ButtonFadeOutScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleOutScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent("AnimScaling");
				
				TextMesh script2 = (TextMesh) m_aButton[i].m_ButtonText.GetComponent("TextMesh");
				script2.text = "";
				// Labels count from 1 while the ident below counts from 0, matching the keys in
				// Update.
				script2.text = Convert.ToString(i+1);
				
				break;
				
				case 4:
				m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButtonFour[i].position, m_ButtonPrefab.rotation);
				m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
				
				//assign button animation scripts
				m_aButton[i].m_ButtonFadeInScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleInScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent("AnimScaling");
				
				m_aButton[i].m_ButtonFadeOutScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleOutScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent("AnimScaling");
				
				TextMesh script3 = (TextMesh) m_aButton[i].m_ButtonText.GetComponent("TextMesh");
				script3.text = "";
				script3.text= Convert.ToString(i+1);
				
				m_aButton[i].m_Button.parent = m_RootObj.transform;	
				
				break;
				
				case 5:
				m_aButton[i].m_Button = (Transform)Instantiate(m_ButtonPrefab, m_AncorButton[i].position, m_ButtonPrefab.rotation);
				m_aButton[i].m_ButtonText = m_aButton[i].m_Button.Find("TextTransform");
				m_aButton[i].m_Button.parent = m_RootObj.transform;	
				
				//assign button animation scripts
				m_aButton[i].m_ButtonFadeInScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeIn_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleInScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleIn_Button").GetComponent("AnimScaling");
				
				m_aButton[i].m_ButtonFadeOutScript = (AnimFading)m_aButton[i].m_Button.Find("AnimFadeOut_Button").GetComponent("AnimFading");
				m_aButton[i].m_ButtonScaleOutScript = (AnimScaling)m_aButton[i].m_Button.Find("AnimScaleOut_Button").GetComponent("AnimScaling");
				
				TextMesh script5 = (TextMesh) m_aButton[i].m_ButtonText.GetComponent("TextMesh");
				script5.text = "";
				script5.text = Convert.ToString(i+1);
				
				break;
				
				default:
				break;
			}
			ButtonScript script = (ButtonScript) m_aButton[i].m_Button.GetComponent("ButtonScript");
			// The ident is what ButtonScript hands back to ButtonDown, which parses it as the
			// button index.
			script.m_strIdent = Convert.ToString(i);
			script.m_CallbackComponent = this;
			
		}
		
	}

	void CleanUp()
	{
		// Removes the previous buttons' game objects; the records keep their old references until
		// ProduceButtons overwrites them.
		for(int i = 0; i < m_aButton.Length; i++)
		{
			if(m_aButton[i].m_Button != null)
				Destroy(m_aButton[i].m_Button.gameObject);
		
		}
		
		
		for(int i = 0; i < m_aStrings.Length; ++i)
		{
			// Only strings that still carry a texture are hidden, and clearing the texture means
			// the next CleanUp skips them.
			if(m_aStrings[i].renderer.material.GetTexture("_MainTex") != null)
			{
				m_aStrings[i].GetComponent("MeshRenderer").renderer.enabled = false;
				m_aStrings[i].renderer.material.mainTexture = null;
			
			}
		}
	}

	public override void CleanupChallenge(float fTime)
	{	
		//this should fix the transition errors when switching between gamemodes while animation is running

		if(m_bIsFirstChallengeStarted)
		{
			// Fade-outs are skipped until the player has pressed a button once, so leaving before
			// the first answer starts no fade-outs.
			m_FadeOut_Strings.StartAnimation();
			m_ScaleOut_Strings.StartAnimation();
			
			m_FadeOut_Goal.StartAnimation();
			m_ScaleOut_Goal.StartAnimation();
			
			for(int i = 0; i < m_aButton.Length; i++)
			{
				//load animation component from button
				if(m_aButton[i].m_ButtonFadeOutScript != null && m_aButton[i].m_ButtonScaleOutScript != null)
				{
					m_aButton[i].m_ButtonFadeOutScript.StartAnimation();
					m_aButton[i].m_ButtonScaleOutScript.StartAnimation();	
				}
			}
		}
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		// Set before the input check, so any button event, even one that arrives while input is
		// blocked, marks the first challenge as started.
		m_bIsFirstChallengeStarted = true;		// indicate that first challenge is over, only set once
		
		if(m_bMyInputPossible == false)
			return;
		
		// The ident string is the zero-based button index, compared directly with the index
		// ProduceKnot returned.
		if(m_iCorrectRope == Convert.ToInt32(strIdent))
		{
			// Input is blocked on both outcomes, so only the first answer per round counts until
			// NextChallenge enables it again.
			m_bMyInputPossible = false;
			ChallengeCompleted(true, true);
			ButtonScript script = (ButtonScript) m_aButton[Convert.ToInt32(strIdent)].m_Button.GetComponent("ButtonScript");
			script.SetTrueFalseTex(true);
			if(m_TimerScript != null)
			{
				m_TimerScript.StopTimer();
			}
			
		}
		else 
		{
			m_bMyInputPossible = false;
			ChallengeCompleted(false, true);
			ButtonScript script = (ButtonScript) m_aButton[Convert.ToInt32(strIdent)].m_Button.GetComponent("ButtonScript");
			script.SetTrueFalseTex(false);
			
			// show correct answer
			script = (ButtonScript) m_aButton[m_iCorrectRope].m_Button.GetComponent("ButtonScript");
			script.SetTrueFalseTex(true);
			
			if(m_TimerScript != null)
			{
				m_TimerScript.StopTimer();
			}
		}
				
	}
	
	public override void ButtonRelease(string strIdent, string strParam)
	{
		
	}
	
	public override void ShowAnswers()
	{
		// Marks the correct button only; other buttons keep whatever texture they have.
		ButtonScript script = (ButtonScript) m_aButton[m_iCorrectRope].m_Button.GetComponent("ButtonScript");
		script.SetTrueFalseTex(true);
	}
	
	#endregion
	
	/// <summary>
	/// Per-button references gathered from one prefab instance: its label transform and the fade
	/// and scale scripts for intro and outro.
	/// </summary>
	public struct Buttons
	{
		public AnimFading m_ButtonFadeInScript;
		public AnimScaling m_ButtonScaleInScript;
		
		public AnimFading m_ButtonFadeOutScript;
		public AnimScaling m_ButtonScaleOutScript;
		
		public Transform m_ButtonText;
		public Transform m_Button;
	}
	
	/// <summary>
	/// Holds one slot's correct and false rope textures plus pools of still-unused indices into
	/// them, so GetRope draws textures without repeats until a pool runs out.
	/// </summary>
	public class Guardian_Slot
	{
		public UnityEngine.Texture[] m_SlotRopeCorrect;
		public UnityEngine.Texture[] m_SlotRopeFalse;
		
		public List<int> m_SlotRopesCorrectVisited;
		public List<int> m_SlotRopesFalseVisited;
		
		public int m_iEasyRopes;
		public int m_iMediumRopes;
		public int m_iHardRopes;
		
		public bool m_bIsSet;
		
		public Guardian_Slot(UnityEngine.Texture[] correctRopeTex, UnityEngine.Texture[] falseRopeTex, int iEasyRopes, int iMediumRopes, int iHardRopes)
		{
			m_SlotRopeCorrect = new Texture[correctRopeTex.Length];
			// The slot keeps the caller's array itself, not a copy; the array allocated on the
			// line above is replaced at once.
			m_SlotRopeCorrect = correctRopeTex;
			
			m_SlotRopeFalse = new Texture[falseRopeTex.Length];
			m_SlotRopeFalse = falseRopeTex;
			
			m_iEasyRopes = iEasyRopes;
			m_iMediumRopes = iMediumRopes;
			m_iHardRopes = iHardRopes;
			
			m_SlotRopesCorrectVisited = new List<int>();
			m_SlotRopesFalseVisited = new List<int>();
			
			m_bIsSet = false;
			
		}
		
		/// <summary>
		/// Refills one pool with every index from lower up to but not including upper; for example,
		/// limits 0 and 3 give {0, 1, 2}.
		/// </summary>
		public void FillVisitedRopes(bool bCorrectRopes, int iLowerLimit, int iUpperLimit)
		{
			if(bCorrectRopes)
			{
				m_SlotRopesCorrectVisited = new List<int>();
				for(int i = iLowerLimit; i < iUpperLimit; ++i)
				{
					m_SlotRopesCorrectVisited.Add(i);
				}
			}
			else
			{
				m_SlotRopesFalseVisited = new List<int>();
				for(int i = iLowerLimit; i < iUpperLimit; ++i)
				{
					m_SlotRopesFalseVisited.Add(i);
				}
				
			}
		}
		
		/// <summary>
		/// Draws a random entry from the requested pool, returns that texture and removes the
		/// entry. Example: pool {0, 1, 2}, random 1, returns texture 1 and leaves {0, 2}.
		/// </summary>
		public Texture GetRope(bool bCorrectRope, int iLowerLimit, int iUpperLimit)
		{
			Texture tRopeTex = null;
			// Both pools are refilled whenever empty, whichever kind is requested, and limits only
			// take effect on a refill, so changed limits apply after a pool is used up.
			if(m_SlotRopesCorrectVisited.Count <= 0)
			{
				FillVisitedRopes(true, iLowerLimit, iUpperLimit);
			}
			if(m_SlotRopesFalseVisited.Count <= 0)
			{
				FillVisitedRopes(false, iLowerLimit, iUpperLimit);
			}
			
			int iRandomCorrectOrFalseRope;
			if(bCorrectRope)
			{
				
				// The result is used directly as a list index, so it must fall within 0 to Count -
				// 1.
				iRandomCorrectOrFalseRope = HelperFunctions.GetRandomNumber(0, m_SlotRopesCorrectVisited.Count);
				
			}
			else
			{
				
				iRandomCorrectOrFalseRope = HelperFunctions.GetRandomNumber(0, m_SlotRopesFalseVisited.Count);
				
			}
			
			
			if(bCorrectRope)
			{
				
				// The pool entry is an index into the texture array, so the limits must lie within
				// that array's length.
				tRopeTex = m_SlotRopeCorrect[m_SlotRopesCorrectVisited[iRandomCorrectOrFalseRope]];
				
				m_SlotRopesCorrectVisited.RemoveAt(iRandomCorrectOrFalseRope);
			}
			else
			{
				tRopeTex = m_SlotRopeFalse[m_SlotRopesFalseVisited[iRandomCorrectOrFalseRope]];
				
				m_SlotRopesFalseVisited.RemoveAt(iRandomCorrectOrFalseRope);
			}
			
			
			return tRopeTex;
		}
		
	}
}
