/*
 * Builds and runs a rune puzzle. A grid of random runes (ids 0–5) has a number beside each row.
 * Each row also has several answer rows, and only the correct one can be built column by column
 * from grid runes, with row i supplying m_iNumbers[i]+1 of them. PrepareGame instantiates all rune
 * objects once at their largest sizes. Each NextChallenge clears them, reads the rows, columns and
 * answer count for the difficulty, fills the grid, numbers and answers, lays everything out and
 * starts the fade and scale animations. ButtonDown grades one press per challenge, using the index
 * stored in each button's callback parameter.
 */
using UnityEngine;
using System;

public class RuneRiddleGameLogic : GameLogicBase
{
	/// <summary>
	/// Component name used to look up each answer button's ButtonScript.
	/// </summary>
	private const string BUTTONSCRIPT = "ButtonScript";
	
	public Transform m_Anchor_Map_BR;
	public Transform m_Anchor_Map_UL;
	public Transform m_Anchor_Answer_BR;
	public Transform m_Anchor_Answer_UL;
	public Transform m_AnchorNumbers;
	public Transform m_Root;
	public Transform[] m_ButtonSlots;
	public Transform[] m_NumberSlots;
	public Transform m_GameWindow_BG;
	public GameObject m_GameGrid;
	public GameObject m_RuneReference;
	public GameObject[] m_AnswerBackground;
	public Material[] m_matArray;
	public Material[] m_matNumbers;
	public Texture[] m_GridTextureArray;
	public Texture[] m_AlphaMaskArray;
	
	private GameObject[,] m_goGameGrid;
	private GameObject[] m_goNumbers;
	private GameObject[,] m_goAnswerGrid;
	private GameObject[] m_goAnswerButton;
	
	
	/// <summary>
	/// Rune ids per row and column, 0–5 while in use and -1 after clearing; each id indexes
	/// m_matArray.
	/// </summary>
	private int[,] m_iGameGrid;
	/// <summary>
	/// One rune id per answer button and column, using the same ids as the grid.
	/// </summary>
	private int[,] m_iAnswerGrid;
	/// <summary>
	/// Per-row extra count: row i must supply m_iNumbers[i]+1 runes of a solvable answer, and
	/// m_matNumbers[m_iNumbers[i]] is the material shown beside that row.
	/// </summary>
	private int[] m_iNumbers;
	private int m_iRows;
	private int m_iColumns;
	private int m_iNumAnswerButtons;
	private int m_iAnswerButtonSize;
	/// <summary>
	/// Index of the solvable answer button, compared with the parsed callback parameter in
	/// ButtonDown.
	/// </summary>
	private int m_iCorrectAnswer;
	/// <summary>
	/// Set by NextChallenge and cleared on the first accepted press, so only one press per
	/// challenge is graded.
	/// </summary>
	private bool m_bIsActive;
	
	private int iGameGridMaxColumns = 5;
	
	public AnimFading FadeInScript;
	public AnimFading FadeOutScript;
	public AnimScaling ScaleInScript;
	public AnimScaling ScaleOutScript;
	
	public static string s_roboarmright = "#bht";
	
	/// <summary>
	/// Creates every grid rune, number and answer rune once for the largest layout (4 rows,
	/// iGameGridMaxColumns columns, 3 answers) and registers each with all four animation scripts.
	/// Later challenges only toggle renderers and move these objects, so this must run before
	/// ClearOutArrays or any challenge, and the per-difficulty "rows", "columns" and "answers" must
	/// stay within these capacities.
	/// </summary>
	public override void PrepareGame()
	{
		m_iGameGrid = new int[4, iGameGridMaxColumns];
		m_goGameGrid = new GameObject[4, iGameGridMaxColumns];
		m_iAnswerGrid = new int[3, iGameGridMaxColumns];
		m_goAnswerGrid = new GameObject[3, iGameGridMaxColumns];
		m_goAnswerButton = new GameObject[3];
		m_goNumbers = new GameObject[4];
		m_iNumbers = new int[4];
		
		for(int i = 0; i < 4; i++)
		{
			for(int j = 0; j < iGameGridMaxColumns; j++)
			{
				m_goGameGrid[i,j] = (GameObject)Instantiate(m_RuneReference);
				m_goGameGrid[i,j].transform.parent = m_Root;
				
				FadeInScript.AddAnimObj(m_goGameGrid[i,j].transform, false);
				FadeOutScript.AddAnimObj(m_goGameGrid[i,j].transform, false);
				
				ScaleInScript.AddAnimObj(m_goGameGrid[i,j].transform, false);
				ScaleOutScript.AddAnimObj(m_goGameGrid[i,j].transform, false);
			}
			m_goNumbers[i] = (GameObject)Instantiate(m_RuneReference);
			m_goNumbers[i].transform.parent = m_Root;
		
			FadeInScript.AddAnimObj(m_goNumbers[i].transform, false);
			FadeOutScript.AddAnimObj(m_goNumbers[i].transform, false);
			
			ScaleInScript.AddAnimObj(m_goNumbers[i].transform, false);
			ScaleOutScript.AddAnimObj(m_goNumbers[i].transform, false);	
		}
			
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < iGameGridMaxColumns; j++)
			{
				m_goAnswerGrid[i,j] = (GameObject)Instantiate(m_RuneReference);
				m_goAnswerGrid[i,j].transform.parent = m_Root;
			
				FadeInScript.AddAnimObj(m_goAnswerGrid[i,j].transform, false);
				FadeOutScript.AddAnimObj(m_goAnswerGrid[i,j].transform, false);
			
				ScaleInScript.AddAnimObj(m_goAnswerGrid[i,j].transform, false);
				ScaleOutScript.AddAnimObj(m_goAnswerGrid[i,j].transform, false);
			}
		}
	}
	
	public override void Resume()
	{
	}
	
	public override void Pause()
	{
	}
	
	public override void StartGame()
	{
		m_GameGrid.renderer.enabled = true;
		
		NextChallenge();
	}
	
	public override void NextChallenge()
	{
		// Hides everything from the previous challenge and destroys its answer buttons before new
		// ones are made.
		ClearOutArrays();
		
		m_bIsActive = true;
		
		// m_iDifficulty is 1-based, as the -1 indexing into the per-difficulty arrays below shows.
		m_iRows = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "rows"));
		m_iColumns = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "columns"));
		m_iNumAnswerButtons = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "answers"));
		// Each answer holds one rune per grid column.
		m_iAnswerButtonSize = m_iColumns;
	
		SetAlphaMask(m_AlphaMaskArray[m_iDifficulty-1]);
		m_GameWindow_BG.renderer.material.SetTexture("_MainTex", m_AlphaMaskArray[m_iDifficulty-1]);			//Setzt den Hintergrund entsprechend des Schwierigkeitsgrades

		// The buttons must exist before SetAnswerGridPosition places them. GenerateNumbers needs
		// m_iRows, and GenerateAnswers reads the filled grid and numbers, so these steps keep this
		// order.
		CreateAnswerButtons();
		
		InitGameGridValues();
		GenerateNumbers();
		GenerateAnswers();
		SetGameGridPosition();
		SetAnswerGridPosition();
		
		ScaleInScript.StartAnimation();
		FadeInScript.StartAnimation();
	}
	
	/// <summary>
	/// Registers the current answer buttons with the outgoing animations again before starting
	/// them; fTime is not used.
	/// </summary>
	public override void CleanupChallenge(float fTime)
	{
		for(int i = 0; i < m_iNumAnswerButtons; i++)
		{
			ScaleOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			FadeOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
		}
		
		ScaleOutScript.StartAnimation();
		FadeOutScript.StartAnimation();
	}
	
	/// <summary>
	/// Instantiates the difficulty's button prefab for each answer and stores the button index as
	/// text; ButtonDown parses that text back.
	/// </summary>
	private void CreateAnswerButtons()
	{
		for(int i = 0; i < m_iNumAnswerButtons; i++)
		{
			m_goAnswerButton[i] = (GameObject)Instantiate(m_AnswerBackground[m_iDifficulty-1]);
			m_goAnswerButton[i].transform.parent = m_Root;
			
			FadeInScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			FadeOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			ScaleInScript.AddAnimObj(m_goAnswerButton[i].transform, true);
			ScaleOutScript.AddAnimObj(m_goAnswerButton[i].transform, true);
		
			ButtonScript tmpButtonScript = (ButtonScript)m_goAnswerButton[i].GetComponent(BUTTONSCRIPT);
			tmpButtonScript.m_strCallbackParam = i.ToString();	
		}
	}
	
	
	/// <summary>
	/// Fills the used part of the grid with rune ids 0–5. Whenever one id fills more than half of a
	/// row, that row is drawn again (i-- repeats the index). While any two rows are identical, the
	/// whole grid is drawn again recursively.
	/// </summary>
	private void InitGameGridValues()
	{
		for(int i = 0; i < m_iRows; i++)
		{
			for(int j = 0; j < m_iColumns; j++)
			{
				m_iGameGrid[i,j] = HelperFunctions.GetRandomNumber(0,6);
			}
			if(CheckMultiValues(i))
				i--;
		}
		
		if(RowsAreEqual())
		{
			InitGameGridValues();
		}
	}
	
	/// <summary>
	/// Counts each of the six ids in the row, with the limit set by integer division. With 5
	/// columns, 5/2 = 2, so three equal runes reject the row; with 3 columns, 3/2 = 1, so any pair
	/// rejects it.
	/// </summary>
	private bool CheckMultiValues(int row)
	{
		int[] temp = new int[6];
		
		//init
		for(int i = 0; i < 6; i++)
		{
			temp[i] = 0;
		}
		
		for(int column = 0; column < m_iColumns; column++)
		{
			temp[m_iGameGrid[row,column]]++;
		}
		
		for(int i = 0; i < 6; i++)
		{
			if(temp[i] > m_iColumns/2)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Compares every pair of used rows column by column and returns true once a pair matches in
	/// all columns; the breaks only end the nested loops early.
	/// </summary>
	private bool RowsAreEqual()
	{
		
		bool bRet = false;
		
		for(int i = 0; i < m_iRows; i++)
		{	
			for(int layer = i+1; layer < m_iRows; layer++)
			{
				int iEqual = 0;
				
				for(int j = 0; j < m_iColumns; j++)
				{
					if(m_iGameGrid[i,j]==m_iGameGrid[layer,j])
					{
						iEqual++;
					}
					if(iEqual==m_iColumns)
					{
						bRet = true;
						break;
					}	
				}
				if(bRet == true)
				{
					break;
				}
			}
			if(bRet == true)
			{
				break;
			}
		}
		
		return bRet;
	}
	
	/// <summary>
	/// Spreads columns - rows increments over random rows, so the counts plus one per row sum to
	/// the column count. Example: 3 rows and 5 columns give 2 increments, perhaps [1,0,1], so the
	/// rows supply 2, 1 and 2 runes. If rows exceed columns, the loop does not run and every count
	/// stays 0.
	/// </summary>
	private void GenerateNumbers()
	{
		int iNumberSum = m_iAnswerButtonSize-m_iRows;
		for(int i=0; i < m_iRows; i++)
			m_iNumbers[i] = 0;
		
		for(int i = iNumberSum; i > 0; i--)
		{
			int numRow = HelperFunctions.GetRandomNumber(0,m_iRows);
			m_iNumbers[numRow]++;
		}
	}
	
	/// <summary>
	/// For each column, picks a random row that still has uses left and copies that row's rune in
	/// the column. The counters sum to m_iColumns, so all of them end at zero. Example: counters
	/// [2,1] over 3 columns give two runes from row 0 and one from row 1, in random columns.
	/// </summary>
	private void GenerateCorrectAnswer(int buttonIndex)
	{
		int[] OccurrenceCounter = new int[m_iRows];
		for(int i = 0; i < m_iRows; i++)
			OccurrenceCounter[i] = m_iNumbers[i]+1;
		
		for(int column = 0; column < m_iColumns; column++)
		{
			int numRow;
			do
			{ 
				numRow = HelperFunctions.GetRandomNumber(0,m_iRows);
			}while(OccurrenceCounter[numRow] <= 0);
			
			OccurrenceCounter[numRow]--;
			
			m_iAnswerGrid[buttonIndex,column] = m_iGameGrid[numRow,column];
		}
	}
	
	/// <summary>
	/// Starts from a valid answer and overwrites 1 to m_iColumns random positions, where a column
	/// may be hit more than once. Each new rune differs from one randomly picked row's rune in that
	/// column, but it may still match another row, so GenerateAnswers checks the result again.
	/// </summary>
	private void GenerateFalseAnswer(int buttonIndex)
	{
		GenerateCorrectAnswer(buttonIndex);
		int falseNumbers = HelperFunctions.GetRandomNumber(1, m_iColumns+1);//max number of wrong numbers
		do
		{
			int falseRow = HelperFunctions.GetRandomNumber(0, m_iRows);
			int falseColumn = HelperFunctions.GetRandomNumber(0, m_iColumns);
			int falseValue;
			do
			{
				falseValue = HelperFunctions.GetRandomNumber(0, 6);
			} while (m_iGameGrid[falseRow,falseColumn] == falseValue);
			
			m_iAnswerGrid[buttonIndex, falseColumn] = falseValue;
			
			falseNumbers--;
		} while (falseNumbers > 0);
		
	}
	
	/// <summary>
	/// Each answer is drawn again until IsCorrectAnswer returns false, at most 1000 times. For the
	/// correct index this rejects only copies of a whole grid row; for the others it also rejects
	/// answers that turn out to be solvable.
	/// </summary>
	private void GenerateAnswers()
	{
		bool shouldRestart = false;
		
		m_iCorrectAnswer = HelperFunctions.GetRandomNumber(0, m_iNumAnswerButtons);
		for (int answer = 0; answer < m_iNumAnswerButtons; answer++)
		{
			int count = 0;
			do
			{
				if (m_iCorrectAnswer == answer)
				{
					GenerateCorrectAnswer(answer);
				}
				else
				{
					GenerateFalseAnswer(answer);
				}
				count++;
			} while (count < 1000 && IsCorrectAnswer(answer));
			if (count >= 1000)
			{
				shouldRestart = true;
			}
		} 
		
		// If some answer could not be made acceptable, the whole challenge is rebuilt with new
		// parameters, grid and buttons.
		if (shouldRestart) 
		{
			NextChallenge();
		}
	}
	
	/// <summary>
	/// Returns true when the answer equals a whole grid row, or, for a false answer, when it can be
	/// built within the row counts. The correct answer returns false as long as it differs from
	/// every row.
	/// </summary>
	bool IsCorrectAnswer(int answer)
	{
		if (!QuestionDiffersAnswer(answer))  
		{ 
			return true;
		}
		if (answer == m_iCorrectAnswer)
		{
			return false;
		}
		// Depth-first search: solutionStack[c] holds the row now used for column c (-1 means none
		// tried yet), and OccurrenceCounter tracks how many uses each row has left.
		int[] OccurrenceCounter = new int[m_iRows];
		for (int i = 0; i < m_iRows; i++)
		{
			OccurrenceCounter[i] = m_iNumbers[i]+1;
		}
		int[] solutionStack = new int[m_iColumns];
		for (int i = 0; i < m_iColumns; i++)
		{
			solutionStack[i] = -1;
		}
		int stackPos = 0;
		while (stackPos < m_iColumns)
		{
			// Moves to the next row after the current one whose rune in this column matches;
			// IsRuneInRow returns m_iRows when none is left.
			solutionStack[stackPos] = IsRuneInRow(solutionStack[stackPos]+1, m_iRows, stackPos, answer);
			if (solutionStack[stackPos] >= m_iRows)
			{
				// No row fits this column, so the search resets it, steps back one column and
				// returns that column's row use. The next pass then resumes there from the
				// following row. Stepping back past column 0 means no solution exists.
				while (solutionStack[stackPos] >= m_iRows)
				{
					solutionStack[stackPos] = -1;
					stackPos--;
					if (stackPos < 0)
					{
						return false;
					}
					OccurrenceCounter[solutionStack[stackPos]] += 1;
				}
			} else 
			{
				// Uses up one of the row's counts. If any count goes negative, the use is returned
				// and the same column tries its next matching row.
				OccurrenceCounter[solutionStack[stackPos]] -= 1;
				bool Validity = true;
				for (int i = 0; i < m_iRows; i++) 
				{
					if (OccurrenceCounter[i] < 0)
					{
						Validity = false;
					}
				}
				if (Validity)
				{
					stackPos++;
					// Every column is placed without overusing a row, so the answer is solvable.
					// Example: rows [1,2,3] and [4,2,5] with counts [2,1]; answer [1,2,5] takes
					// row 0, row 0, then row 1, and the method returns true.
					if (stackPos >= m_iColumns)
					{
						return true;
					}
				} else
				{
					OccurrenceCounter[solutionStack[stackPos]] += 1;
				}
			}	
		}
		return false;
	}
	
	
		
	/// <summary>
	/// Returns false when the answer matches some used grid row in every column, true otherwise.
	/// </summary>
	private bool QuestionDiffersAnswer(int buttonIndex)
	{
		for(int row = 0; row < m_iRows; row++)
		{
			int val = 0;
			for(int column = 0; column < m_iColumns; column++)
			{
				if(m_iAnswerGrid[buttonIndex,column] == m_iGameGrid[row,column])
				{
					val++;
				}
			}
			if(val == m_iColumns)
			{
				return false;
			}
		}
		return true;
	}
	
	/// <summary>
	/// Returns the first row in [start, end) whose rune in the given column equals the answer's, or
	/// end when none does.
	/// </summary>
	private int IsRuneInRow(int start, int end, int column, int answerIndex)
	{
		for(int i = start; i < end; i++)
		{
			if(m_iAnswerGrid[answerIndex, column] == m_iGameGrid[i,column])
			{
				return i;
			}
		}
		return end;
	}
	
	/// <summary>
	/// Spaces the grid evenly between the two map anchors, then shifts specific rows and columns by
	/// per-difficulty offsets.
	/// </summary>
	private void SetGameGridPosition()
	{
		m_GameGrid.renderer.material.SetTexture("_MainTex", m_GridTextureArray[m_iDifficulty-1]);
		
		// Step size per column and per row, subtracted from the upper-left anchor. Example:
		// anchors 4 units apart in x with 5 columns give 1 unit between columns.
		float fPos = (m_Anchor_Map_UL.position.x-m_Anchor_Map_BR.position.x)/(m_iColumns-1);
		float fVert = (m_Anchor_Map_UL.position.y-m_Anchor_Map_BR.position.y)/(m_iRows-1);		
		
		for(int i = 0; i < m_iColumns; i++)
		{
			for(int j = 0; j < m_iRows; j++)
			{	
				m_goGameGrid[j, i].renderer.material = m_matArray[m_iGameGrid[j,i]];	
				m_goGameGrid[j, i].renderer.enabled = true;
				m_goGameGrid[j, i].transform.position = m_Anchor_Map_UL.position - new Vector3(i*fPos, j*fVert, 0.0f);
				
			
			
				// Number markers take their row's y but the x of the difficulty's number slot;
				// they are set again with the same values on every column pass.
				m_goNumbers[j].renderer.enabled = true;
				m_goNumbers[j].renderer.material = m_matNumbers[m_iNumbers[j]];
				Vector3 temp = m_Anchor_Map_UL.position - new Vector3(0.0f, j*fVert, 0.0f);
				temp.x = m_NumberSlots[m_iDifficulty-1].position.x;
				m_goNumbers[j].transform.position = temp;
			}			
		}
		// Transform.Translate with three floats moves in the object's local space by default.
		if(m_iDifficulty == 1)
		{
			m_goNumbers[0].transform.Translate(0, -fVert/2.9f, 0);
			m_goNumbers[1].transform.Translate(0, fVert/3.2f, 0);
			
			for(int i=0;i<m_iRows;i++)
			{
				for(int j = 0; j < m_iAnswerButtonSize; j++)
				{
					if(i==0)
						m_goGameGrid[i,j].transform.Translate(0, -fVert/2.9f, 0);
					else if(i==1)
						m_goGameGrid[i,j].transform.Translate(0, fVert/3.2f, 0);
					
					if(j==0)
						m_goGameGrid[i,j].transform.Translate(fPos/2.75f, 0, 0);
					else if(j==1)
						m_goGameGrid[i,j].transform.Translate(-fPos/2.75f, 0, 0);
				}
			}
		}
		else if(m_iDifficulty == 2)
		{
			m_goNumbers[0].transform.Translate(0, -fVert/3f, 0);
			m_goNumbers[1].transform.Translate(0,fVert/3f, 0);
			
			for(int i=0;i<m_iRows;i++)
			{
				for(int j = 0; j < m_iAnswerButtonSize;j++)
				{
					if(i==0)
						m_goGameGrid[i,j].transform.Translate(0, -fVert/3f, 0);
					else if(i==1)
						m_goGameGrid[i,j].transform.Translate(0, fVert/3.2f, 0);
					
					if(j==0)
						m_goGameGrid[i,j].transform.Translate(fPos/1.9f, 0, 0);
					else if(j==1)
						m_goGameGrid[i,j].transform.Translate(fPos/36, 0, 0);
					else if(j==2)
						m_goGameGrid[i,j].transform.Translate(-fPos/2.1f, 0, 0);
				}
			}	
		}
		else if(m_iDifficulty == 3)
		{
			m_goNumbers[0].transform.Translate(0, -fVert/3f, 0);
			m_goNumbers[2].transform.Translate(0, fVert/3f, 0);
			
			for(int i=0;i<m_iRows;i++)
			{
				for(int j = 0; j < m_iAnswerButtonSize;j++)
				{
					if(i==0)
						m_goGameGrid[i,j].transform.Translate(0, -fVert/3.3f, 0);
					else if(i==2)
						m_goGameGrid[i,j].transform.Translate(0, fVert/4, 0);
					
					if(j==0)
						m_goGameGrid[i,j].transform.Translate(fPos/1.9f, 0, 0);
					else if(j==1)
						m_goGameGrid[i,j].transform.Translate(fPos/36, 0, 0);
					else if(j==2)
						m_goGameGrid[i,j].transform.Translate(-fPos/2.1f, 0, 0);
				}
			}	
		}
		else if(m_iDifficulty == 4)
		{
			m_goNumbers[0].transform.Translate(0, -fVert/3f, 0);
			m_goNumbers[2].transform.Translate(0, fVert/3f, 0);
			
			for(int i=0;i<m_iRows;i++)
			{
				for(int j = 0; j < m_iAnswerButtonSize;j++)
				{
					if(i==0)
						m_goGameGrid[i,j].transform.Translate(0, -fVert/2.8f, 0);
					else if(i==2)
						m_goGameGrid[i,j].transform.Translate(0, fVert/3f, 0);
					
					if(j==0)
						m_goGameGrid[i,j].transform.Translate(fPos/2.3f, 0, 0);
					else if(j==1)
						m_goGameGrid[i,j].transform.Translate(fPos/6, 0, 0);
					else if(j==2)
						m_goGameGrid[i,j].transform.Translate(-fPos/10f, 0, 0);
					else if(j==3)
						m_goGameGrid[i,j].transform.Translate(-fPos/2.6f, 0, 0);
				}
			}	
		}
	}
	
	/// <summary>
	/// Places each answer button at its slot and its runes at the same y. Each rune takes the x of
	/// the game grid's row-0 rune in that column, after the offsets, so answer runes line up with
	/// the grid columns.
	/// </summary>
	private void SetAnswerGridPosition()
	{
		float fVert = (m_Anchor_Answer_UL.position.y-m_Anchor_Answer_BR.position.y)/(m_iNumAnswerButtons-1);
		float fPos = (m_Anchor_Answer_UL.position.x-m_Anchor_Answer_BR.position.x)/(m_iAnswerButtonSize-1);
		
		for(int i = 0; i < m_iNumAnswerButtons; i++)
		{
			ButtonScript tmpButtonScript = (ButtonScript)m_goAnswerButton[i].GetComponent(BUTTONSCRIPT);
			tmpButtonScript.SetVisible(true, true);
			
			// The y computed from fVert is replaced below, so only the slot positions decide it.
			Vector3 vPos = new Vector3(m_ButtonSlots[i].position.x, m_Anchor_Answer_UL.position.y - i * fVert, -3.0f);
			if(m_iNumAnswerButtons == 2)
			{
				// With two answers, slots from index 3 on are used, so m_ButtonSlots then needs at
				// least five entries.
				vPos.y = m_ButtonSlots[i+3].position.y;
			}
			else
			{
				vPos.y = m_ButtonSlots[i].position.y;
			}
			m_goAnswerButton[i].transform.position = vPos;
			
			for(int j = 0; j < m_iAnswerButtonSize; j++)
			{
				m_goAnswerGrid[i, j].renderer.material = m_matArray[m_iAnswerGrid[i,j]];
				m_goAnswerGrid[i, j].renderer.enabled = true;
				
				// The x from the answer anchor is overwritten with the grid column's x.
				Vector3 vPos2 = new Vector3(m_Anchor_Answer_UL.position.x - j * fPos, vPos.y, -3.5f);
				vPos2.x = m_goGameGrid[0,j].transform.position.x;
				m_goAnswerGrid[i, j].transform.position = vPos2;
			}
		}
	}
	
	/// <summary>
	/// Sets the start and end transparency on the AnimFading under each used grid rune, answer
	/// rune, answer button and the grid, then starts it. Only the buttons and the grid are checked
	/// for a missing component.
	/// </summary>
	public void InitFading(float start, float end)
	{
		for(int i = 0; i < m_iRows; i++)
		{
			for(int j = 0; j < m_iColumns; j++)
			{
				AnimFading tmpAnimFading = (AnimFading)m_goGameGrid[i,j].GetComponentInChildren(typeof(AnimFading));
				tmpAnimFading.m_fStartTransp = start;
				tmpAnimFading.m_fEndTransp = end;
				tmpAnimFading.StartAnimation();
			}
		}
		for(int i = 0; i < m_iNumAnswerButtons; i++)
		{
			for(int j = 0; j < m_iColumns; j++)
			{
				AnimFading tmpAnimFading = (AnimFading)m_goAnswerGrid[i,j].GetComponentInChildren(typeof(AnimFading));
				tmpAnimFading.m_fStartTransp = start;
				tmpAnimFading.m_fEndTransp = end;
				tmpAnimFading.StartAnimation();
			}
			
			AnimFading tmpAnimFading2 = (AnimFading)m_goAnswerButton[i].GetComponentInChildren(typeof(AnimFading));
			if(tmpAnimFading2)
			{
				tmpAnimFading2.m_fStartTransp = start;
				tmpAnimFading2.m_fEndTransp = end;
				tmpAnimFading2.StartAnimation();
			}
		}
		
		AnimFading tmpAnimFading3 = (AnimFading)m_GameGrid.GetComponentInChildren(typeof(AnimFading));
		if(tmpAnimFading3)
		{
			tmpAnimFading3.m_fStartTransp = start;
			tmpAnimFading3.m_fEndTransp = end;
			tmpAnimFading3.StartAnimation();
		}
	}
	
	public override void ButtonDown(string strIdent, string strArg)
	{	
		// Ignores presses after the first accepted one and presses without a callback parameter.
		if(!m_bIsActive || strArg == string.Empty || strArg == null)
			return;
		
		// The argument is the button index written in CreateAnswerButtons.
		int iArg = Convert.ToInt32(strArg);
		m_bIsActive = false;

		if(iArg == m_iCorrectAnswer)
		{
			ButtonScript tmpButtonScript = (ButtonScript)m_goAnswerButton[iArg].GetComponent(BUTTONSCRIPT);
			tmpButtonScript.SetTrueFalseTex(true);
		}
		else
		{
			// On a wrong pick, the chosen button is marked false and the correct one is revealed.
			ButtonScript tmpButtonScript = (ButtonScript)m_goAnswerButton[iArg].GetComponent(BUTTONSCRIPT);
			tmpButtonScript.SetTrueFalseTex(false);
			tmpButtonScript = (ButtonScript)m_goAnswerButton[m_iCorrectAnswer].GetComponent(BUTTONSCRIPT);
			tmpButtonScript.SetTrueFalseTex(true);
		}
		ChallengeCompleted(iArg == m_iCorrectAnswer, true);
	}

	public override void ButtonRelease(string strIdent, string strArg) 
	{
		
	}

	/// <summary>
	/// Stops only the fade animations, resets every slot of the full-size arrays to -1, hides all
	/// rune and number renderers and destroys the previous answer buttons. It relies on the arrays
	/// created by PrepareGame.
	/// </summary>
	private void ClearOutArrays()
	{
		FadeInScript.StopAnimation();
		FadeOutScript.StopAnimation();
		
		for(int i = 0; i < 4; i++)
		{
			for(int j = 0; j < iGameGridMaxColumns; j++)
			{
				m_iGameGrid[i,j] = -1;
				m_goGameGrid[i,j].renderer.enabled = false;
			}
			m_goNumbers[i].renderer.enabled = false;
			m_iNumbers[i] = -1;
		}
		for(int i = 0; i < 3; i++)
		{
			for(int j = 0; j < iGameGridMaxColumns; j++)
			{
				m_iAnswerGrid[i,j] = -1;
				m_goAnswerGrid[i,j].renderer.enabled = false;
			}
			if(m_goAnswerButton[i] != null)
			{
				Destroy(m_goAnswerButton[i]);
			}
		}
	}
	
	/// <summary>
	/// Marks the correct button as true without grading a press.
	/// </summary>
	public override void ShowAnswers()
	{
		ButtonScript tmpButtonScript = (ButtonScript)m_goAnswerButton[m_iCorrectAnswer].GetComponent(BUTTONSCRIPT);
		tmpButtonScript.SetTrueFalseTex(true);
	}
}
