/*
 * Runs a four-button quiz that asks the player about their own profile, their surroundings and the
 * games they have played. SetAwarenessQuestionIndex stores the question index, has
 * FillQuestionTextures load the candidate answers and the correct one, and starts an event
 * sequence at that step. AskQuestion then slides the window into view, puts the correct answer on
 * a random button and fills the other three. ButtonDown checks the pressed button against that
 * choice, marks the buttons, reports to WS_ControlCenter and locks the buttons; Exit clears and
 * unlocks them and moves the window off again. playerScore is a name, id and score record that
 * sorts ascending by score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Score entry for one player; the explicit CompareTo lets arrays of these be sorted by score
/// alone, lowest first.
/// </summary>
public class playerScore : System.IComparable
{
	public string playerName;
	public int playerId;
	public int score;

	public playerScore(string playerName, int playerId, int score)
	{
		this.playerName = playerName;
		this.score = score;
		this.playerId = playerId;
	}

	// The Array.Sort method works only if the items in the array implement IComparable interface
	int System.IComparable.CompareTo (object obj) 
	{
		// Passing anything other than a playerScore makes this cast throw InvalidCastException.
		playerScore other = (playerScore) obj;

		if (this.score < other.score) return -1;
		if (this.score > other.score) return 1;
		// Equal scores compare as 0, so name and id play no part in ordering.
		return 0;
	}
}

public class PlayerAwarenessScript : LANBEVIAInterface
{
	// FIXED CONST INIT ///////////////////////////////////
	private const float TRANSLATION_DISTANCE = 1000f;
	/// <summary>
	/// Question indices: FillQuestionTextures switches on them, the Is...Question helpers classify
	/// them, and SetAwarenessQuestionIndex also passes the same number to JumpToStep as the event
	/// step.
	/// </summary>
	private const int QST_JAKET = 0;
	private const int QST_BOOKS_CNT = 1;
	private const int QST_BOOKS_CORRECT = 2;
	private const int QST_BOOKS_FALSE = 3;
	private const int QST_LAMP = 4;
	private const int QST_ARMCHAIR = 5;
	private const int QST_ROBO_TOY_CNT = 6;
	private const int QST_TOYBLOCKS_CORRECT = 7;
	private const int QST_TOYBLOCKS_FALSE = 8;
	private const int QST_TOYBALL = 9;
	private const int QST_ROBO_COLOR = 10;
	private const int QST_COMPLETED_DAILY_TESTS = 11;
	private const int QST_CAT_STRONGEST = 12;
	private const int QST_TROPHY_CNT = 13;
	private const int QST_BUDDY_CNT = 14;
	private const int QST_CURRENT_RANK = 15;
	private const int QST_GAMECAT = 16;
	private const int QST_GAME_CORRECT = 17;
	private const int QST_GAME_FALSE = 18;
	private const int QST_LAST_GAME = 19;
	private const string STR_MASK = "_Mask";
	private const string STR_WHITESPACE_GAMEWINDOW = "a_whitespace_gamewindow";
	private const string WS_CONTROL_CENTER = "WS_ControlCenter";
	private const string STR_ANSWER = "answer";
	//////////////////////////////////////////////////////

	// FLEXIBLE MEMBER INIT //////////////////////////////
	public ButtonScript[] m_AnswerButtons;
	
	/// <summary>
	/// Meaning depends on the question type: for texture and rank questions it is a slot in
	/// m_QuestionTextures, while for number questions it is the numeric answer itself. It stays -1
	/// until a question is filled.
	/// </summary>
	private int m_iCorrectAnswer = -1;
	/// <summary>
	/// Which of the four buttons carries the right answer; AskQuestion picks it at random and
	/// ButtonDown compares the callback parameter against it.
	/// </summary>
	private int correctAnswerIdOfButton;
	public string m_TextureNameBG;
	public Transform m_WindowBG;
	public Texture m_AlphaMask;

	// General Set/Get
	public Transform m_Root;
	private int m_iQuestionIndex;
	/// <summary>
	/// Set only by the game-type questions; other questions leave the previous value in place.
	/// </summary>
	private string m_strPlayerAwarenessGameIdent;
	private string m_strPlayerAwarenessCatIdent;

	// Textures
	private Texture[] m_QuestionTextures = new Texture[4];
	
	/// <summary>
	/// Each four-entry array holds answer images in the order that the hard-coded m_iCorrectAnswer
	/// values in FillQuestionTextures refer to.
	/// </summary>
	public Texture[] m_TexturesJacketCollar = new Texture[4];
		 
	public Texture[] m_TexturesNumbers = new Texture[4];
		 
	public Texture[] m_TexturesProfBooksCorrect = new Texture[4];
	public Texture[] m_TexturesProfBooksFalse = new Texture[4];
	public Texture[] m_TexturesLampShades = new Texture[4];
	public Texture[] m_TexturesArmchair = new Texture[4];
		 
	public Texture[] m_TexturesToyBlocksCorrect = new Texture[4];
	public Texture[] m_TexturesToyBlocksFalse = new Texture[4];
	public Texture[] m_TexturesToyBallCorrect = new Texture[4];
		 
	public Texture[] m_TexturesFavoriteColor = new Texture[4];

	public Texture[] m_TexturesCategories = new Texture[4];

	/// <summary>
	/// Indexed by rank value; its length also bounds the random distractor ranks.
	/// </summary>
	public Texture[] m_TexturesPlayerRanks = new Texture[16];
		 
	/// <summary>
	/// Slots follow GetGameIconByIdent: logic games 0-5, memory games 6-11, calc games 12-17, vis
	/// games 18-23.
	/// </summary>
	public Texture[] m_TexturesGameIcons = new Texture[24];

	// UI ELEMENTS
	public TextMesh m_TextHeader;

	//////////////////////////////////////////////////////

	// REFERENCES ////////////////////////////////////////
	private WS_ControlCenter m_ControlCenter;
	//////////////////////////////////////////////////////

	// Use this for initialization
	void Start () 
	{
		if(m_ControlCenter == null)
		{
			// Looked up once and then reused by every later call that needs the control center.
			m_ControlCenter = (WS_ControlCenter)HelperFunctions.GetControlCenterObj().GetComponent(WS_CONTROL_CENTER);
		}

		// init general
		m_Root.Translate(TRANSLATION_DISTANCE,0,0);

		// reset texture 
		m_WindowBG.renderer.material.mainTexture = null;

		m_TextHeader.text = HelperFunctions.GetLocalization().GetLocalized("awareness_question_header", string.Empty);
	}

	// Update is called once per frame
	void Update () 
	{
	}

	public string GetPAQGameIdent()
	{
		return m_strPlayerAwarenessGameIdent;
	}

	public string GetPAQCatIdent()
	{
		return m_strPlayerAwarenessCatIdent;
	}

	// FUNCTIONS ///////////////////////////////////////////
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
		
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		// handle button click
		if(strIdent.Equals(STR_ANSWER))
		{
			// The callback parameter carries the pressed button's index as text, so button 2
			// matches only when correctAnswerIdOfButton is 2.
			if(strCallbackParam.Equals(correctAnswerIdOfButton.ToString()))
			{
				// highlight correct
				m_AnswerButtons[correctAnswerIdOfButton].SetTrueFalseTex(true);

				// Both branches mark the correct button and switch answering off; only the wrong
				// branch also marks the pressed button.
				m_ControlCenter.GiveFeedbackAnswer(true);

				// switch off answerbuttons
				m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(false);
			}
			else
			{
				// highlight correct answer
				m_AnswerButtons[correctAnswerIdOfButton].SetTrueFalseTex(true);
				
				// highlight wrong answer button
				m_AnswerButtons[Convert.ToInt32(strCallbackParam)].SetTrueFalseTex(false);
				
				m_ControlCenter.GiveFeedbackAnswer(false);

				// switch off answerbuttons
				m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(false);
			}
		}
	}

	/// <summary>
	/// Undoes AskQuestion: clears the buttons, lets them take input again and moves the window back
	/// off-screen.
	/// </summary>
	public override void Exit(bool bRegular)
	{
		CleanUp();
		m_ControlCenter.m_MouseScript.SetAnswerButtonsActive(true);

		m_Root.Translate(TRANSLATION_DISTANCE,0,0);
		m_WindowBG.renderer.material.mainTexture = null;
	}
	
	private void CleanUp()
	{
		// Assumes exactly four answer buttons, matching the four answers AskQuestion fills.
		for(int i = 0; i < 4; ++i)
		{
			m_AnswerButtons[i].SetButtonText(string.Empty);
			m_AnswerButtons[i].SetNormalTex();
		}
	}

	/// <summary>
	/// Must run before AskQuestion, which reads m_iCorrectAnswer and m_QuestionTextures as set
	/// here.
	/// </summary>
	public void SetAwarenessQuestionIndex(int iIndex)
	{
		m_iQuestionIndex = iIndex;

		FillQuestionTextures(iIndex);

		m_ControlCenter.m_EventMgr.StartSequence("Chars_PlayerAwarenessQuestion", string.Empty, false);
		m_ControlCenter.m_EventMgr.JumpToStep(m_iQuestionIndex);
	}

	public int GetAwarenessQuestionIndex()
	{
		return m_iQuestionIndex;
	}

	private void FillQuestionTextures(int iIndex)
	{
		// A fresh array for the cases that write single slots (rank and game questions). Cases
		// that assign one of the inspector arrays use that array directly instead of a copy.
		m_QuestionTextures = new Texture[4];
		switch(iIndex)
		{
		case QST_JAKET:
			m_QuestionTextures = m_TexturesJacketCollar;
			
			string jacketColor = m_ControlCenter.m_ProfileHandler.GetJacketColor();
			// Maps the profile's jacket colour to a slot in m_TexturesJacketCollar; any other
			// value falls back to slot 0.
			if (jacketColor.Equals("BROWN"))
				m_iCorrectAnswer = 0;
			else if (jacketColor.Equals("BLUE"))
				m_iCorrectAnswer = 1;
			else if (jacketColor.Equals("GREEN"))
				m_iCorrectAnswer = 2;
			else if (jacketColor.Equals("WHITE"))
				m_iCorrectAnswer = 3;
			else
				m_iCorrectAnswer = 0;
			
			break;
		case QST_BOOKS_CNT:
			// Number questions need no textures; the value 6 is the answer shown on a button.
			m_QuestionTextures = null;
			m_iCorrectAnswer = 6;
			break;
		case QST_BOOKS_CORRECT:
			m_QuestionTextures = m_TexturesProfBooksCorrect;
			m_iCorrectAnswer = 2;
			break;
		case QST_BOOKS_FALSE:
			m_QuestionTextures = m_TexturesProfBooksFalse;
			m_iCorrectAnswer = 1;
			break;
		case QST_LAMP:
			m_QuestionTextures = m_TexturesLampShades;
			m_iCorrectAnswer = 3;
			break;
		case QST_ARMCHAIR:
			m_QuestionTextures = m_TexturesArmchair;
			m_iCorrectAnswer = 1;
			break;
		case QST_ROBO_TOY_CNT:
			m_QuestionTextures = null;
			m_iCorrectAnswer = 6;
			break;
		case QST_TOYBLOCKS_CORRECT:
			m_QuestionTextures = m_TexturesToyBlocksCorrect;
			m_iCorrectAnswer = 3;
			break;
		case QST_TOYBLOCKS_FALSE:
			m_QuestionTextures = m_TexturesToyBlocksFalse;
			m_iCorrectAnswer = 0;
			break;
		case QST_TOYBALL:
			m_QuestionTextures = m_TexturesToyBallCorrect;
			m_iCorrectAnswer = 3;
			break;
		case QST_ROBO_COLOR:
			m_QuestionTextures = m_TexturesFavoriteColor;
			m_iCorrectAnswer = 2;
			break;
		case QST_COMPLETED_DAILY_TESTS:
			m_QuestionTextures = null;
			// Live profile values, so the answer changes with the player's progress.
			m_iCorrectAnswer = m_ControlCenter.m_ProfileHandler.GetDailyTestsPlayed();
			break;
		case QST_CAT_STRONGEST:
			m_QuestionTextures = m_TexturesCategories;
			
			int[] capacityStats = m_ControlCenter.m_ProfileHandler.GetCapacityStatsAlltime();
			
			int iAttention = capacityStats[0];
			int iMemory = capacityStats[1];
			int iCalc = capacityStats[2];
			int iLogic = capacityStats[3];
			
			// Picks the highest of the four all-time stats. Ties go to the earlier stat in the
			// order attention, memory, calc; logic wins only when strictly highest.
			if(iAttention >= iMemory && iAttention >= iCalc && iAttention >= iLogic) 
			{
				m_iCorrectAnswer = 0;
			}
			else if(iMemory >= iAttention && iMemory >= iCalc && iMemory >= iLogic) 
			{
				m_iCorrectAnswer = 1;
			}
			else if(iCalc >= iMemory && iCalc >= iAttention && iCalc >= iLogic)
			{
				m_iCorrectAnswer = 2;
			}
			else if(iLogic > iMemory && iLogic > iCalc && iLogic > iAttention) 
			{
				m_iCorrectAnswer = 3;
			}
			break;
		case QST_TROPHY_CNT:
			m_QuestionTextures = null;
			m_iCorrectAnswer = m_ControlCenter.m_ProfileHandler.GetTrophyCount();
			break;
		case QST_CURRENT_RANK:
			// Slot 0 is the player's real rank. Slots 1-3 start at 0 and are redrawn until each
			// differs from all earlier slots, so the four rank icons are distinct. A rank of 0
			// forces at least one redraw for slot 1.
			int[] iRanks = new int[4];
			iRanks[0] = m_ControlCenter.m_ProfileHandler.GetRank();
			
			while(iRanks[1] == iRanks[0])
			{
				iRanks[1] = HelperFunctions.GetRandomNumber(0,m_TexturesPlayerRanks.Length);
			}
			while(iRanks[2] == iRanks[0] || iRanks[2] == iRanks[1])
			{
				iRanks[2] = HelperFunctions.GetRandomNumber(0,m_TexturesPlayerRanks.Length);
			}
			while(iRanks[3] == iRanks[0] || iRanks[3] == iRanks[1] || iRanks[3] == iRanks[2])
			{
				iRanks[3] = HelperFunctions.GetRandomNumber(0,m_TexturesPlayerRanks.Length);
			}
			
			m_QuestionTextures[0] = m_TexturesPlayerRanks[iRanks[0]];
			m_QuestionTextures[1] = m_TexturesPlayerRanks[iRanks[1]];
			m_QuestionTextures[2] = m_TexturesPlayerRanks[iRanks[2]];
			m_QuestionTextures[3] = m_TexturesPlayerRanks[iRanks[3]];
			
			// The real rank sits in slot 0; AskQuestion moves it to a random button.
			m_iCorrectAnswer = 0;
			break;
		case QST_GAMECAT:
			m_QuestionTextures = m_TexturesCategories;
			
			// Pick a random category
			int iRandomCat = HelperFunctions.GetRandomNumber(0,4);
			// Pick random game
			int iRandomIndex = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat].GetUnlockedGameCnt());
			string strGameIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat].GetGameIdent(iRandomIndex);
			
			m_strPlayerAwarenessGameIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat].GetGameRealName(strGameIdent);
			m_strPlayerAwarenessCatIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat].GetCategoryRealName();
			
			// Store correct category needed for feedback
			m_iCorrectAnswer = iRandomCat;
			
			break;
		case QST_GAME_CORRECT:
			// Pick a random category
			int iRandomCat2 = HelperFunctions.GetRandomNumber(0,4);
			// Pick random game
			int iRandomIndex2 = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat2].GetUnlockedGameCnt());
			string strGameIdent2 = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat2].GetGameIdent(iRandomIndex2);
			
			// Slot 0 is the game from the chosen category; slots 1-3 take one game from each of
			// the other three categories.
			m_QuestionTextures[0] = GetGameIconByIdent(strGameIdent2);
			
			int[] gameRandHelper = new int[3] {-1, -1, -1};
			int iOtherCat = 0;
			for(int i = 0; i < 3; ++i)
			{
				// Skips the chosen category by moving the pointer ahead once. For example, with
				// iRandomCat2 = 1, passes use categories 0, 2 and 3; with iRandomCat2 = 3 no skip
				// happens and 0, 1 and 2 are used.
				if(i == iRandomCat2)
				{
					++iOtherCat;
				}
				
				int iOtherCatIndex = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat].GetUnlockedGameCnt());

				bool bLoopCriteria = false;
				int iLoopCounter = 0;
				// Redraws the game index while it matches one of the first two stored indices,
				// giving up after 10000 tries.
				while(!bLoopCriteria)
				{
					bLoopCriteria = true;
					iOtherCatIndex = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat].GetUnlockedGameCnt());
					
					if(iOtherCatIndex == gameRandHelper[0] || iOtherCatIndex == gameRandHelper[1])
					{
						bLoopCriteria = false;
					}
					
					++iLoopCounter;
					if(iLoopCounter > 10000)
					{
						// Returning here leaves later slots null and keeps m_iCorrectAnswer from
						// the previous question.
						return;
					}
				}
				
				gameRandHelper[i] = iOtherCatIndex;
				string strOtherGameIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat].GetGameIdent(iOtherCatIndex);
				m_QuestionTextures[i+1] = GetGameIconByIdent(strOtherGameIdent);
				
				++iOtherCat;
			}
			
			m_strPlayerAwarenessGameIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat2].GetGameRealName(strGameIdent2);
			m_strPlayerAwarenessCatIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat2].GetCategoryRealName();
			
			// Upper Texture is correct answer
			m_iCorrectAnswer = 0;
			
			break;
		case QST_GAME_FALSE:
			// Pick a random category
			int iRandomCat3 = HelperFunctions.GetRandomNumber(0,4);
			// Pick random game
			int iRandomIndex3 = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat3].GetUnlockedGameCnt());
			string strGameIdent3 = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat3].GetGameIdent(iRandomIndex3);
			
			m_QuestionTextures[0] = GetGameIconByIdent(strGameIdent3);
			
			int[] gameRandHelper2 = new int[3] {-1, -1, -1};
			
			// All three distractor games come from one category other than the chosen game's, with
			// distinct indices inside that category.
			int iOtherCat2 = HelperFunctions.GetRandomNumber(0,4);
			while(iOtherCat2 == iRandomCat3)
			{
				iOtherCat2 = HelperFunctions.GetRandomNumber(0,4);
			}
			for(int i = 0; i < 3; ++i)
			{
				int iOtherCatIndex2 = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat2].GetUnlockedGameCnt());
				
				bool bLoopCriteria = false;
				int iLoopCounter = 0;
				while(!bLoopCriteria)
				{
					bLoopCriteria = true;
					iOtherCatIndex2 = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat2].GetUnlockedGameCnt());
					
					if(iOtherCatIndex2 == gameRandHelper2[0] || iOtherCatIndex2 == gameRandHelper2[1])
					{
						bLoopCriteria = false;
					}
					
					++iLoopCounter;
					if(iLoopCounter > 10000)
					{
						return;
					}
				}
				
				gameRandHelper2[i] = iOtherCatIndex2;
				string strOtherGameIdent2 = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat2].GetGameIdent(iOtherCatIndex2);
				m_QuestionTextures[i+1] = GetGameIconByIdent(strOtherGameIdent2);
			}
			
			m_strPlayerAwarenessGameIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iRandomCat3].GetGameRealName(strGameIdent3);
			// The category name stored is the distractors' category, so the correct game in slot 0
			// is the one that does not belong to it.
			m_strPlayerAwarenessCatIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iOtherCat2].GetCategoryRealName();
			
			// Upper Texture is correct answer
			m_iCorrectAnswer = 0;
			
			break;
		case QST_LAST_GAME:
			// Slot 0 is the last game played; an ident with no icon ends the fill at once, without
			// setting the answer or the names.
			string strLastGame = m_ControlCenter.m_ProfileHandler.GetLastGamePlayed();
			
			m_QuestionTextures[0] = GetGameIconByIdent(strLastGame);
			if(m_QuestionTextures[0] == null)
			{
				return;
			}
			
			int iCat = -1;
			string[] strOtherGames = new string[3];
			
			// Categories not yet used; removing the one picked each pass makes the three
			// distractors come from three different categories.
			List<int> catHelper = new List<int>();
			for(int i = 0; i < 4; ++i)
			{
				catHelper.Add(i);
			}
			
			for(int i = 0; i < 3; ++i)
			{
				iCat = HelperFunctions.GetRandomNumber(0,catHelper.Count);
				int iOtherCatIndex = HelperFunctions.GetRandomNumber(0,3);
				
				string strOtherGame = string.Empty;
				// Redraws until the picked game differs from the last game played.
				do
				{
					iCat = HelperFunctions.GetRandomNumber(0,catHelper.Count);
					iOtherCatIndex = HelperFunctions.GetRandomNumber(0,m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[catHelper[iCat]].GetUnlockedGameCnt());
					strOtherGame = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[catHelper[iCat]].GetGameIdent(iOtherCatIndex);
				} while(strOtherGame.Equals(strLastGame));
				
				strOtherGames[i] = strOtherGame;
				
				catHelper.RemoveAt(iCat);
			}
			
			m_QuestionTextures[1] = GetGameIconByIdent(strOtherGames[0]);
			m_QuestionTextures[2] = GetGameIconByIdent(strOtherGames[1]);
			m_QuestionTextures[3] = GetGameIconByIdent(strOtherGames[2]);
			
			m_strPlayerAwarenessGameIdent = strLastGame;
			m_strPlayerAwarenessCatIdent = m_ControlCenter.m_GameSetup.m_GameSetupDisplayScript.m_Categories[iCat].GetCategoryRealName();
			
			m_iCorrectAnswer = 0;
			
			break;
		default:
			Debug.Log("FillQuestionTextures error: iIndex!");
			break;
		}
	}

	/// <summary>
	/// Maps a game ident to its icon slot; an unknown ident is logged and gives null.
	/// </summary>
	private Texture GetGameIconByIdent(string strIdent)
	{
		switch(strIdent)
		{
			// logic
		case "01_logic_rock_paper_scissors":
			return m_TexturesGameIcons[0];
		case "02_logic_form_counting":
			return m_TexturesGameIcons[1];
		case "03_logic_cogwheel_trails":
			return m_TexturesGameIcons[2];
		case "04_logic_evolution_revolution":
			return m_TexturesGameIcons[3];
		case "05_logic_rune_riddle":
			return m_TexturesGameIcons[4];
		case "06_logic_magic_dice":
			return m_TexturesGameIcons[5];
			// calc
		case "01_calc_simple_calc":
			return m_TexturesGameIcons[12];
		case "02_calc_nearest_neighbour":
			return m_TexturesGameIcons[13];
		case "03_calc_change":
			return m_TexturesGameIcons[14];
		case "04_calc_sc_progression":
			return m_TexturesGameIcons[15];
		case "05_calc_empty_equations":
			return m_TexturesGameIcons[16];
		case "06_calc_number_order":
			return m_TexturesGameIcons[17];
			// vis
		case "01_vis_car_race":
			return m_TexturesGameIcons[18];
		case "02_vis_multiples":
			return m_TexturesGameIcons[19];
		case "03_vis_gents_club":
			return m_TexturesGameIcons[20];
		case "04_vis_colordots":
			return m_TexturesGameIcons[21];
		case "05_vis_point_of_view":
			return m_TexturesGameIcons[22];
		case "06_vis_gordian_knot":
			return m_TexturesGameIcons[23];
			// memory
		case "01_mem_unit_tracker":
			return m_TexturesGameIcons[6];
		case "02_mem_people_people":
			return m_TexturesGameIcons[7];
		case "03_mem_picture_sequence":
			return m_TexturesGameIcons[8];
		case "04_mem_catch_me_if_you_can":
			return m_TexturesGameIcons[9];
		case "05_mem_way_home":
			return m_TexturesGameIcons[10];
		case "06_mem_smallest_tallest":
			return m_TexturesGameIcons[11];
			// default
		default:
			Debug.Log("GetGameIconByIdent error: strIdent:" + strIdent);
			return null;
	 	}
	}
	
	/// <summary>
	/// AskQuestion uses these helpers to choose between icon buttons, number buttons and rank
	/// icons.
	/// </summary>
	private bool IsNormalQuestion()
	{
		if(m_iQuestionIndex == QST_JAKET ||
		   m_iQuestionIndex == QST_BOOKS_CORRECT ||
		   m_iQuestionIndex == QST_BOOKS_FALSE ||
		   m_iQuestionIndex == QST_LAMP ||
		   m_iQuestionIndex == QST_ARMCHAIR ||
		   m_iQuestionIndex == QST_TOYBLOCKS_CORRECT ||
		   m_iQuestionIndex == QST_TOYBLOCKS_FALSE ||
		   m_iQuestionIndex == QST_TOYBALL ||
		   m_iQuestionIndex == QST_ROBO_COLOR ||
		   m_iQuestionIndex == QST_CAT_STRONGEST ||
		   m_iQuestionIndex == QST_GAMECAT)
		{
			return true;
		}
		return false;
	}
	
	private bool IsNumberQuestion()
	{
		if(m_iQuestionIndex == QST_BOOKS_CNT ||
		   m_iQuestionIndex == QST_ROBO_TOY_CNT ||
		   m_iQuestionIndex == QST_COMPLETED_DAILY_TESTS ||
		   m_iQuestionIndex == QST_TROPHY_CNT ||
		   m_iQuestionIndex == QST_BUDDY_CNT)
		{
			return true;
		}
		return false;
	}
	
	private bool IsStringQuestion()
	{
		return false;
	}
	
	private bool IsGameQuestion()
	{
		if(m_iQuestionIndex == QST_GAME_CORRECT ||
		   m_iQuestionIndex == QST_GAME_FALSE ||
		   m_iQuestionIndex == QST_LAST_GAME)
		{
			return true;
		}
		return false;
	}
	
	private bool IsRankQuestion()
	{
		if(m_iQuestionIndex == QST_CURRENT_RANK)
			return true;
		return false;
	}
		
	// PLAYER AWARENESS QUESTION ////////////////////////////
	public void AskQuestion()
	{
		// translate back into original position
		    m_Root.Translate(-TRANSLATION_DISTANCE,0,0);

		// set mask
		Texture helper = HelperFunctions.LoadTextureFromResource(m_TextureNameBG);
		// The same loaded background texture is shown in the window and passed on as the alpha
		// mask.
		m_WindowBG.renderer.material.mainTexture = helper;
		m_ControlCenter.SetAlphaMask(helper);

		// set to asked
		m_ControlCenter.m_FeedbackAsked = true;

		// Check Question Type
		if(IsNormalQuestion() || IsGameQuestion())
		{
			// set the correct answer
			int iCorrectIndex = m_iCorrectAnswer;
			// init random button
			correctAnswerIdOfButton = HelperFunctions.GetRandomNumber(0,4);
			// The correct texture goes onto a randomly chosen button, so its place on screen does
			// not follow its slot in m_QuestionTextures.
			m_AnswerButtons[correctAnswerIdOfButton].SetButtonIconTex(m_QuestionTextures[iCorrectIndex]);
			
			// Fill textures array (shuffel)
			Texture[] answerTextures = new Texture[3];
			int ii = 0;
			// Gathers the three slots other than the correct one, then shuffles them so the
			// distractors' order changes each time.
			for(int i = 0; i < 4; ++i)
			{
				if(i != iCorrectIndex)
				{
					answerTextures[ii] = m_QuestionTextures[i];
					++ii;
				}
			}
			HelperFunctions.ShuffleArray(ref answerTextures);
			
			// Fill textures into buttons
			ii = 0;
			// Fills every button except the correct one, taking the shuffled textures in order.
			for(int i = 0; i < 4; ++i)
			{
				if(i != correctAnswerIdOfButton)
				{
					m_AnswerButtons[i].SetButtonIconTex(answerTextures[ii]);
					++ii;
				}
			}
		}
		// init number version
		else if(IsNumberQuestion())
		{			
			// set the correct answer
			int iCorrectIndex = m_iCorrectAnswer;
			// init random button
			correctAnswerIdOfButton = HelperFunctions.GetRandomNumber(0,4);
			// For number questions, m_iCorrectAnswer is the value itself and is shown as text.
			m_AnswerButtons[correctAnswerIdOfButton].SetButtonText(iCorrectIndex.ToString());
			
			// Fill numbers array
			int[] randomNumbers = new int[3];
			// Answers above 3 get three distractors built from random offsets. Each offset is
			// redrawn while the sum matches one of the first two distractors, which start at 0.
			if(iCorrectIndex > 3)
			{
				for(int i = 0; i < 3; ++i)
				{
					int iRandomOffset = 0;
					
					int iOffsetCriteria = HelperFunctions.GetRandomNumber(0,100);
					// About half the time the offset is positive (drawn with bounds 1 and 10);
					// otherwise it is negative, and the answer itself serves as its bound.
					if(iOffsetCriteria > 50)
					{
						iRandomOffset = HelperFunctions.GetRandomNumber(1,10);
						while(iCorrectIndex+iRandomOffset == randomNumbers[0] || iCorrectIndex+iRandomOffset == randomNumbers[1])
						{
							iRandomOffset = HelperFunctions.GetRandomNumber(1,10);
						}
					}
					else
					{
						iRandomOffset = HelperFunctions.GetRandomNumber(1,iCorrectIndex) * -1;
						while(iCorrectIndex+iRandomOffset == randomNumbers[0] || iCorrectIndex+iRandomOffset == randomNumbers[1])
						{
							iRandomOffset = HelperFunctions.GetRandomNumber(1,iCorrectIndex) * -1;
						}
					}
					
					randomNumbers[i] = iCorrectIndex + iRandomOffset;
				}
			}
			else
			{
				// Small answers use fixed neighbours plus one larger value. For example, 0 gives
				// 2, 1 and 0 plus a draw between 3 and 5, and 2 gives 1, 3 and 2 plus such a draw.
				if(iCorrectIndex == 0)
				{
					randomNumbers[0] = iCorrectIndex + 2;
				}
				else
				{
					randomNumbers[0] = iCorrectIndex - 1;
				}
				randomNumbers[1] = iCorrectIndex + 1;
				randomNumbers[2] = iCorrectIndex + HelperFunctions.GetRandomNumber(3,5);
			}
			
			// Fill numbers into buttons
			int ii = 0;
			for(int i = 0; i < 4; ++i)
			{
				if(i != correctAnswerIdOfButton)
				{
					m_AnswerButtons[i].SetButtonText(randomNumbers[ii].ToString());
					++ii;
				}
			}
		}
		// init string version
		else if(IsStringQuestion())
		{
		}
		else if(IsRankQuestion())
		{
			// set the correct answer
			int iCorrectIndex = m_iCorrectAnswer;
			// init random button
			correctAnswerIdOfButton = HelperFunctions.GetRandomNumber(0,4);
			// Rank questions fill the buttons the same way as texture questions, with the real
			// rank from slot 0 placed on a random button.
			m_AnswerButtons[correctAnswerIdOfButton].SetButtonIconTex(m_QuestionTextures[iCorrectIndex]);
			
			// Fill textures array (shuffel)
			Texture[] answerTextures = new Texture[3];
			int ii = 0;
			for(int i = 0; i < 4; ++i)
			{
				if(i != iCorrectIndex)
				{
					answerTextures[ii] = m_QuestionTextures[i];
					++ii;
				}
			}
			HelperFunctions.ShuffleArray(ref answerTextures);
			
			// Fill textures into buttons
			ii = 0;
			for(int i = 0; i < 4; ++i)
			{
				if(i != correctAnswerIdOfButton)
				{
					m_AnswerButtons[i].SetButtonIconTex(answerTextures[ii]);
					++ii;
				}
			}
		}
	}
}
