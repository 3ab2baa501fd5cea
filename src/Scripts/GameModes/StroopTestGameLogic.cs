/*
 * Runs one Stroop-style round. The grid has up to five rows of three boxes, and each box shows a
 * colour word in an ink colour; the player presses the button that names the ink of the
 * highlighted box. NextChallenge rebuilds the grid from the "rows" and "colors" gameplay
 * parameters, and each answer moves the highlight from the last box down to box 0. Update holds
 * back the button fade-in and the first highlight pulse until the box fade-in has run, and
 * ButtonDown ignores presses until then. Correct answers add up across challenges and pick one of
 * five final messages once the manager's quantity of challenges is reached.
 */
using UnityEngine;

public class StroopTestGameLogic : GameLogicBase
{
	/// <summary>
	/// Seconds the right/wrong icon stays visible after an answer; Update counts m_fTimer down from
	/// this value.
	/// </summary>
	const float SHOW_RIGHT_WRONG_TIME = 0.3f;
	
	public Transform m_BoxReference;
	public Texture[] m_BGTex;
	public Texture[] m_BoxActiveTex;
	public Texture[] m_BoxInactiveTex;
	public Texture[] m_RightWrongTex;
	public ButtonScript[] m_ButtonArray;
	public Transform m_GameWindowBG;
	public Transform m_Shadow;
	public Transform m_TableRoot;
	/// <summary>
	/// Ink colours by index: 0 red, 1 blue, 2 green, 3 pink, in the same order as m_LocaColorArray.
	/// InitColors assigns from these entries, which lets the exact check in ColorEquals match them
	/// later.
	/// </summary>
	public Color[] m_ColorArray = new Color[4];
	
	/// <summary>
	/// Localized display names, in the same index order as m_LocaColorArray; used for button
	/// captions and box words.
	/// </summary>
	private string[] m_strColorStringArray;
	private	int	m_iNumColors;
	/// <summary>
	/// Localization keys per colour index; they also become button callback params, which
	/// ButtonDown matches after lowercasing.
	/// </summary>
	private string[] m_LocaColorArray = new string[4];
	private	int	m_iNumRows;
	private int m_iActColor;
	private int m_iForbiddenColor;
	/// <summary>
	/// Index in m_GameGrid of the box awaiting an answer; it drops by one per answer and reaches -1
	/// when the challenge is done.
	/// </summary>
	private int m_iSelectedItem;
	private int m_iCorrectAnswers;
	private float m_fTimer;
	/// <summary>
	/// Seconds after FadeInScene before Update starts the button animation.
	/// </summary>
	private float m_fAnimationDelay = 0.4f;
	private float m_fAnimationDelayTimer;
	private bool m_bFadeInAnimationStarted;
	
	private int m_iChallengeCnt;
	public Transform m_ResultBox;
	public TextMesh m_ResultText;
	private bool m_bIsActive;
	
	private bool m_bShowCorrectWrong;
	// Level Objects
	private Transform[] m_GameGrid;
	public Transform m_RightWrongDisplay;

	public AnimFading m_ButtonFadeInScript;
	public AnimFading m_ButtonFadeOutScript;	
	public AnimScaling m_ButtonScaleInScript;
	public AnimScaling m_ButtonScaleOutScript;
	
	public AnimFading m_BoxesFadeInScript;
	public AnimFading m_BoxesFadeOutScript;	
	public AnimScaling m_BoxesScaleInScript;
	public AnimScaling m_BoxesScaleOutScript;
	
	public AnimFading m_ShadowFadeInScript;
	public AnimFading m_ShadowFadeOutScript;
	
	private bool m_FirstPulse;
	private bool m_FirstPulseDone;
	/// <summary>
	/// Boxes in the current challenge (rows × 3); m_iTotalMaxItems sums this over all challenges
	/// for the final message thresholds.
	/// </summary>
	public int m_iMaxItems = 0;
	public int m_iTotalMaxItems = 0;
	/// <summary>
	/// Correct answers over all challenges, unlike m_iCorrectAnswers, which resets each challenge.
	/// </summary>
	private int m_iCorrectAnswerCnt;
	/// <summary>
	/// Saved in PrepareGame so NextChallenge can restore the manager's icon after CorrectAnswer
	/// clears it at the end of a challenge.
	/// </summary>
	private Transform m_TmpRightWrongIcon;
	
	public static string s_obj1 = "7419";
	
	public override void StartGame()
	{
		NextChallenge();
	}
	
	/// <summary>
	/// Builds the localized colour names and resets the cross-challenge counters; it must run
	/// before NextChallenge, which reads m_strColorStringArray and m_GameGrid.
	/// </summary>
	public override void PrepareGame()
	{
		m_LocaColorArray[0] = "red";
		m_LocaColorArray[1] = "blue";
		m_LocaColorArray[2] = "green";
		m_LocaColorArray[3] = "BT_Pink";
		
		m_strColorStringArray = new string[4];

		// The first three names are looked up under this game's identifier; pink uses a separate
		// lookup below.
		for	(int i = 0;	i <	3; i++)
		{
			m_strColorStringArray[i] =	HelperFunctions.GetLocalization().GetLocalized(m_LocaColorArray[i],	m_strGameIdent);
		}
		
		// Pink is translated differently
		string sPink = HelperFunctions.GetLocalization().GetLocalized(m_LocaColorArray[3]);
		if (HelperFunctions.GetLocalization().IsAsian())
		{
			// use full string
			m_strColorStringArray[3] = sPink;
		}
		else
		{
			// just first character and capitalize
			m_strColorStringArray[3] = sPink.Substring(0,1).ToUpper();
			// Non-Asian languages get the first character upper-cased, e.g. "pink" becomes "Pink".
			m_strColorStringArray[3] += sPink.Substring(1);
		}
		
		m_TmpRightWrongIcon = m_GameMgr.m_RightWrongIcon;
		
		// Fifteen slots hold the largest grid, five rows of three.
		m_GameGrid = new Transform[15];
		// This class scores each answer itself through CalculateTaskScore.
		m_bDefaultScoreCalculation = false;
		
		m_iMaxItems = 0;
		m_iTotalMaxItems = 0;
		m_iCorrectAnswerCnt = 0;
	}

	public override void NextChallenge()
	{
		// The previous grid is destroyed and all boxes are rebuilt before the round is configured.
		ClearOut();
		
		CreateBoxes();
		
		m_GameMgr.m_RightWrongIcon = m_TmpRightWrongIcon;
		
		SetInput(true);
		m_iNumRows = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "rows"));
		m_iNumColors = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "colors"));
		
		// With three colours, one random colour index is excluded from buttons, ink and words for
		// this challenge; with four colours, -1 excludes nothing.
		if (m_iNumColors == 3)
		{
			m_iForbiddenColor = HelperFunctions.GetRandomNumber(0, 4);
		}
		else
		{
			m_iForbiddenColor = -1;
		}

		// -1 gives NextColor no previous colour to avoid for the first box.
		m_iActColor = -1;
		m_iCorrectAnswers = 0;

		// The forbidden colour must be set before these calls, since SetButtonDescription,
		// InitColors and NextColor all read it.
		SetButtonDescription();
		SetBoxPosition();
		InitColors();
		AddBoxesToAnimation();
	

		// Answering starts at the last box; e.g. 4 rows gives boxes 0–11 and the highlight starts
		// at 11.
		m_iSelectedItem = m_iNumRows*3 - 1;

		m_iMaxItems = m_iNumRows*3;
		m_iTotalMaxItems += m_iMaxItems;

		// SetBoxActive toggles, so this switches that box from its inactive to its active texture.
		SetBoxActive(m_iSelectedItem);

		FadeInScene();

		m_RightWrongDisplay.renderer.enabled = false;
		m_bShowCorrectWrong = false;
		
		m_bIsActive = true;
		
		m_FirstPulse = false;
		
		// Buttons stay hidden until SetButtons shows them when Update starts the button animation.
		for (int i=0; i<m_ButtonArray.Length; i++)
		{
			m_ButtonArray[i].SetVisible(false, false);
			m_ButtonArray[i].SetNormalTex();
		}
		
		m_FirstPulseDone = false;
	}

	public override void Pause()
	{
	}

	public override void Resume()
	{
	}

	public void Update()
	{
		// Timer to remove right/wrong icon
		if (m_bShowCorrectWrong)
		{
			// Counts down the icon display started by CorrectAnswer.
			m_fTimer -= Time.deltaTime;
			
			if (m_fTimer <= 0.0f)
			{
				m_bShowCorrectWrong = false;
				m_RightWrongDisplay.renderer.enabled = false;
			}
		}
		
		// Update first whole container scaling up animation delay		
		if (!m_FirstPulseDone)
		{
			// start the animation after fade in finished
			if (m_fAnimationDelayTimer + m_fAnimationDelay <= Time.time && m_bFadeInAnimationStarted)
			{
				// Fires once, m_fAnimationDelay seconds after FadeInScene recorded Time.time;
				// clearing m_bFadeInAnimationStarted stops it from repeating.
				StartButtonAnimation();
				m_bFadeInAnimationStarted = false;			
				m_FirstPulse = true;
			}
			
			if (m_FirstPulse)
			{
				// Returns each frame until the box fade-in ends, so the first pulse, and with it
				// ButtonDown's input, waits for that animation.
				if (m_BoxesFadeInScript.IsAnimating())
					return;
				
				m_FirstPulse = false;
				m_FirstPulseDone = true;
				
				if (m_GameGrid[m_iSelectedItem] != null)
				{
					// Moves the highlighted box 0.1 along z; CorrectAnswer moves it back by -0.1
					// once it is answered.
					m_GameGrid[m_iSelectedItem].Translate(0, 0, 0.1f);
				}
					
				Transform temp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
				AnimScaling script = (AnimScaling)temp.GetComponent(typeof(AnimScaling));
				if (script != null)
				{
					script.StartAnimation();
				}
			}
		}
	}

	
	// Animate Scene
	private void FadeInScene() 
	{
		m_BoxesFadeInScript.StartAnimation();
		m_BoxesScaleInScript.StartAnimation();
		m_ShadowFadeInScript.StartAnimation();
		
		// The start time Update compares against m_fAnimationDelay.
		m_fAnimationDelayTimer = Time.time;
		m_bFadeInAnimationStarted = true;
	}
	
	// Animate Buttons
	private void StartButtonAnimation()
	{
		SetButtons();
		m_ButtonFadeInScript.StartAnimation();
		m_ButtonScaleInScript.StartAnimation();
	}
	
	// Animate Scene
	private void FadeOutScene() 
	{
		m_ButtonFadeOutScript.StartAnimation();
		m_ButtonScaleOutScript.StartAnimation();
		
		m_BoxesFadeOutScript.StartAnimation();
		m_BoxesScaleOutScript.StartAnimation();
		
		m_ShadowFadeOutScript.StartAnimation();
	}
	
	public override void CleanupChallenge(float fTime)
	{
		FadeOutScene();
		// Blocks ButtonDown until the next challenge's first pulse completes.
		m_FirstPulseDone = false;
	}
	
	/// <summary>
	/// Handles one answer, where flag says whether it was right. It retires the highlighted box,
	/// shows the icon, moves the highlight to the previous box and scores; after box 0 it ends the
	/// challenge.
	/// </summary>
	private void CorrectAnswer(bool flag)
	{
		Transform temp = null;
		AnimScaling script = null;
		
		// Toggles the answered box back to its inactive texture and undoes its 0.1 z offset.
		SetBoxActive(m_iSelectedItem);
		
		m_GameGrid[m_iSelectedItem].Translate(0, 0, -0.1f);
		temp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
		script = (AnimScaling)temp.GetComponent(typeof(AnimScaling));
		if (script.IsAnimating())
		{
			script.StopAnimation();
		}
		
		temp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseDown");
		script = (AnimScaling)temp.GetComponent(typeof(AnimScaling));
		if (script != null)
		{
			script.StartAnimation();
		}
		
		temp = m_GameGrid[m_iSelectedItem].Find("Word");
		temp.renderer.material.color = Color.grey;
			
		// The icon sits at a fixed offset from the answered box; texture 0 marks right, 1 marks
		// wrong.
		m_RightWrongDisplay.position = m_GameGrid[m_iSelectedItem].transform.position + new Vector3(8.40f, 2.40f, -0.1f);
		m_fTimer = SHOW_RIGHT_WRONG_TIME;
		m_bShowCorrectWrong = true;
		
		m_RightWrongDisplay.renderer.enabled = true;
		if (flag)
			m_RightWrongDisplay.renderer.material.mainTexture = m_RightWrongTex[0];
		else
			m_RightWrongDisplay.renderer.material.mainTexture = m_RightWrongTex[1];
		
		
		
		
		
		// -1 here means every box in this challenge has been answered.
		m_iSelectedItem--;

		if (m_iSelectedItem >= 0)
		{
			m_GameGrid[m_iSelectedItem].Translate(0, 0, 0.1f);
			
			temp = m_GameGrid[m_iSelectedItem].Find("AnimScale_PulseUp");
			script = (AnimScaling)temp.GetComponent(typeof(AnimScaling));
			if (script != null)
			{
				script.StartAnimation();
			}
		}		
		
		
		if (m_iSelectedItem >= 0) 
		{
			SetBoxActive(m_iSelectedItem);
		}
		
		if (flag)
		{
			m_iCorrectAnswers++;
			m_iCorrectAnswerCnt++;
		}
		
		if (m_iSelectedItem < 0) 
		{
			// NextChallenge restores this icon from m_TmpRightWrongIcon.
			m_GameMgr.m_RightWrongIcon = null;
			SetInput(false);
			
			m_iChallengeCnt++;
			if (m_iChallengeCnt == m_GameMgr.GetQuantity())
			{
				m_ResultBox.renderer.enabled = true;
				m_ResultText.renderer.enabled = true;
				
				// Parameterize resulting message according to correct answers
				float fRange = (float)m_iTotalMaxItems / 10.0f;
				// Thresholds scale with the total number of items. E.g. 30 items gives fRange 3:
				// more than 24 correct picks final_msg_0, more than 18 final_msg_1, more than 9
				// final_msg_2, more than 3 final_msg_3, otherwise final_msg_4.
				if (m_iCorrectAnswerCnt > m_iTotalMaxItems - (2.0f * fRange))
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_0", m_strGameIdent);
				else if (m_iCorrectAnswerCnt > m_iTotalMaxItems - (4.0f * fRange))
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_1", m_strGameIdent);
				else if (m_iCorrectAnswerCnt > m_iTotalMaxItems - (7.0f * fRange))
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_2", m_strGameIdent);
				else if (m_iCorrectAnswerCnt > m_iTotalMaxItems - (9.0f * fRange))
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_3", m_strGameIdent);
				else
					m_ResultText.text = HelperFunctions.GetLocalization().GetLocalized("final_msg_4", m_strGameIdent);
				
			}
			// The last answer is scored before ChallengeCompleted; clearing m_bIsActive then makes
			// ButtonDown ignore further presses.
			CalculateTaskScore(flag);
			ChallengeCompleted(true, true);
			m_bIsActive = false;
		}
		else
		{
			CalculateTaskScore(flag);
		}
	}

	/// <summary>
	/// Compares the pressed colour with the ink of the highlighted box, which is its TextMesh
	/// material colour, not the word it spells.
	/// </summary>
	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		if (!m_bIsActive)
			return;
		
		if (!m_FirstPulseDone)
			return;
		
		if (m_iSelectedItem < 0)
			return;
		
		// Lowercasing lets the "BT_Pink" key match "bt_pink"; any other param is ignored.
		strCallbackParam = strCallbackParam.ToLower();
		
		if (strCallbackParam.Equals("red"))
		{
			if (ColorEquals(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)).renderer.material.color, m_ColorArray[0]))
			{
				CorrectAnswer(true);
			}
			else
			{
				CorrectAnswer(false);
			}
		}
		else if (strCallbackParam.Equals("blue"))
		{
			if (ColorEquals(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)).renderer.material.color, m_ColorArray[1]))
			{
				CorrectAnswer(true);
			}
			else
			{
				CorrectAnswer(false);
			}
		}
		else if (strCallbackParam.Equals("green"))
		{
			if (ColorEquals(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)).renderer.material.color, m_ColorArray[2]))
			{
				CorrectAnswer(true);
			}
			else
			{
				CorrectAnswer(false);
			}
		}
		else if (strCallbackParam.Equals("bt_pink"))
		{
			if (ColorEquals(m_GameGrid[m_iSelectedItem].GetComponentInChildren(typeof(TextMesh)).renderer.material.color, m_ColorArray[3]))
			{
				CorrectAnswer(true);
			}
			else
			{
				CorrectAnswer(false);
			}
		}
	}

	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
	}
	
	/// <summary>
	/// Buttons 0–3 form the four-colour layout and 4–6 the three-colour one. Because flag flips at
	/// index 4, three colours hide 0–3 and show 4–6, and four colours do the reverse; at least
	/// seven buttons are needed.
	/// </summary>
	private void SetButtons()
	{
		bool flag = true;
		
		if (m_iNumColors == 3)
			flag = false;
		
		for (int i=0; i<7; i++)
		{
			if (i == 4)
				flag = !flag;
			
			m_ButtonArray[i].SetVisible(flag, flag);
		}
	}

	private void SetButtonDescription()
	{
		int iJ = -1;

		// Three colours use background 0 and buttons 4–6; four colours use background 1 and
		// buttons 0–3.
		if (m_iNumColors == 3)
		{
			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[0];
			SetAlphaMask(m_BGTex[0]);
			
			for (int i = 0; i < 3; i++)
			{
				iJ++;
				// Skips the forbidden index; e.g. forbidden 1 gives iJ 0, 2, 3, so the buttons
				// read red, green, pink.
				if (iJ == m_iForbiddenColor)
					iJ++;
				
				m_ButtonArray[i + 4].SetButtonText(m_strColorStringArray[iJ]);
				m_ButtonArray[i + 4].m_strCallbackParam = m_LocaColorArray[iJ];
			}
			
		}
		else
		{
			for (int i = 0; i < 4; i++)
			{
				m_ButtonArray[i].SetButtonText(m_strColorStringArray[i]);
				m_ButtonArray[i].m_strCallbackParam = m_LocaColorArray[i];
			}
			m_GameWindowBG.renderer.material.mainTexture = m_BGTex[1];
			SetAlphaMask(m_BGTex[1]);
		}
	}
	
	/// <summary>
	/// All 15 boxes are created each challenge; SetBoxPosition then places and enables only those
	/// in the rows in use.
	/// </summary>
	private void CreateBoxes()
	{
		for (int i=0; i<15; i++)
		{
			m_GameGrid[i] = (Transform)Instantiate(m_BoxReference);
			m_GameGrid[i].parent = m_RootObj.transform;
		}
		
		// need to add boxes in reverse order due to the animation delay of the last one.
		for (int i=14; i>=0; i--)
		{
			m_BoxesFadeInScript.AddAnimObj(m_GameGrid[i], true);
			m_BoxesFadeOutScript.AddAnimObj(m_GameGrid[i], true);
			
			m_BoxesScaleInScript.AddAnimObj(m_GameGrid[i], true);
			m_BoxesScaleOutScript.AddAnimObj(m_GameGrid[i], true);
		}
	}

	private void SetBoxPosition()
	{
		// Columns sit at x = 19.68, 0 and -19.68, because column 0 negates fX; rows are fY apart.
		float fX = -19.68f;
		float fY = 7.44f;
		
		float fOffsetY = m_TableRoot.localPosition.y;
		// (rows & 1) ^ 1 is 1 for an even row count and lowers the grid by half a row. With 4
		// rows, integer (4-1)/2 = 1 gives offsets -7.44, 0, 7.44, 14.88, and the 3.72 shift makes
		// them -11.16, -3.72, 3.72, 11.16.
		fOffsetY -= ((m_iNumRows & 1) ^ 1) * fY * 0.5F;
		
		for(int i = 0; i < m_iNumRows; i++)
		{
			// Outer boxes of row 0 and of the last row get corner textures; other rows keep the
			// prefab texture.
			if (i == 0)
			{
				m_GameGrid[(i*3)].renderer.material.mainTexture = m_BoxInactiveTex[1];
				m_GameGrid[(i*3)+2].renderer.material.mainTexture = m_BoxInactiveTex[0];
			}
			else if (i == m_iNumRows -1)
			{
				m_GameGrid[(i*3)].renderer.material.mainTexture = m_BoxInactiveTex[3];
				m_GameGrid[(i*3)+2].renderer.material.mainTexture = m_BoxInactiveTex[2];
			}
			
			m_GameGrid[(i*3)].localPosition = new Vector3(-1*fX, (i-(m_iNumRows-1)/2)*fY + fOffsetY, -1);
			m_GameGrid[(i*3)+1].localPosition = new Vector3(0, (i-(m_iNumRows-1)/2)*fY + fOffsetY, -1);
			m_GameGrid[(i*3)+2].localPosition = new Vector3(1*fX, (i-(m_iNumRows-1)/2)*fY + fOffsetY, -1);
			
			SetBoxTextVisible(i*3, true);
			SetBoxTextVisible(i*3+1, true);
			SetBoxTextVisible(i*3+2, true);
			SetBoxVisible(i*3, true);
			SetBoxVisible(i*3+1, true);
			SetBoxVisible(i*3+2, true);
		}
		Vector3 tempPos = m_Shadow.localPosition;
		// E.g. 4 rows gives y = -5 × 3.72 = -18.6; fOffsetY is not applied here.
		tempPos.y = (-2 - (m_iNumRows-1)) * 0.5F*fY;
		m_Shadow.localPosition = tempPos;
	}
	
	/// <summary>
	/// Registers only the boxes of the rows in use, last index first, with the four box animation
	/// scripts.
	/// </summary>
	public void AddBoxesToAnimation()
	{
		for (int i=m_iNumRows - 1; i>=0; i--)
		{
			for (int j=2; j>=0; j--)
			{				
				m_BoxesFadeInScript.AddAnimObj(m_GameGrid[(i*3)+j], true);
				m_BoxesFadeOutScript.AddAnimObj(m_GameGrid[(i*3)+j], true);
				
				m_BoxesScaleInScript.AddAnimObj(m_GameGrid[(i*3)+j], true);
				m_BoxesScaleOutScript.AddAnimObj(m_GameGrid[(i*3)+j], true);
			}
		}
	}
	
	private void SetBoxTextVisible(int index, bool flag)
	{
		// Out-of-range indices are ignored.
		if (index < 0 || index > m_GameGrid.Length-1)
			return;
			
		m_GameGrid[index].GetComponentInChildren(typeof(TextMesh)).renderer.enabled = flag;
	}
	
	private void SetBoxVisible(int index, bool flag)
	{
		if (index < 0 || index > m_GameGrid.Length-1)
			return;
			
		m_GameGrid[index].renderer.enabled = flag;
	}
	
	/// <summary>
	/// Swaps a box between paired textures by name, so m_BoxActiveTex[i] and m_BoxInactiveTex[i]
	/// must correspond and a second call restores the original; a texture matching neither is left
	/// unchanged.
	/// </summary>
	private void SetBoxActive(int index)
	{
		for (int i=0; i<m_BoxActiveTex.Length; i++)
		{
			if (m_GameGrid[index].renderer.material.mainTexture.name.Equals(m_BoxActiveTex[i].name))
			{
					m_GameGrid[index].renderer.material.mainTexture = m_BoxInactiveTex[i];
			}
			else if (m_GameGrid[index].renderer.material.mainTexture.name.Equals(m_BoxInactiveTex[i].name))
			{
					m_GameGrid[index].renderer.material.mainTexture = m_BoxActiveTex[i];
			}
		}
	}
	
	/// <summary>
	/// Ink comes from NextColor, so boxes next to each other in index order never share an ink. The
	/// word is drawn on its own, skipping only the forbidden colour, so it may match its ink or
	/// not.
	/// </summary>
	private void InitColors()
	{
		int iJ = -1;
		
		for(int i=0; i<m_iNumRows; i++)
		{
			for (int j=0; j<3; j++)
			{
				NextColor();
				
				m_GameGrid[i*3+j].GetComponentInChildren(typeof(TextMesh)).renderer.material.color = m_ColorArray[m_iActColor];
				
				do
				{
					iJ = HelperFunctions.GetRandomNumber(0, 4);
				}while(iJ == m_iForbiddenColor);
				
				((TextMesh)m_GameGrid[i*3+j].GetComponentInChildren(typeof(TextMesh))).text = m_strColorStringArray[iJ];
			}
		}
	}
	
	private void SetColorText(TextMesh textMesh, int iColor)
	{
		if (textMesh == null)
			return;
		
		switch(iColor)
		{
			case 0:
				break;
			case 1:
				break;
			case 2:
				break;
			case 3:
				break;
		}
	}
	
	/// <summary>
	/// Redraws until the colour differs from both the previous box's and the forbidden one; with
	/// three colours allowed, that leaves two choices.
	/// </summary>
	private void NextColor()
	{
		int iLast = m_iActColor;
		
		do
		{
			m_iActColor = HelperFunctions.GetRandomNumber(0, 4);
			
		}while(m_iActColor == m_iForbiddenColor || m_iActColor == iLast);
	}

	/// <summary>
	/// Exact per-channel comparison.
	/// </summary>
	private bool ColorEquals(Color c1, Color c2)
	{
		if (c1.r != c2.r)
			return false;
		
		if (c1.g != c2.g)
			return false;
		
		if (c1.b != c2.b)
			return false;
		
		if (c1.a != c2.a)
			return false;
		
		return true;
	}

	public void ClearOut()
	{
		// Entries are null before the first challenge and are skipped.
		for(int i=0; i<m_GameGrid.Length; i++)
		{
			if(m_GameGrid[i] != null)
			{
				Destroy(m_GameGrid[i].gameObject);
			}
		}
	}
}
