/*
 * Runs a grid path puzzle. NextChallenge reads the difficulty's parameters, lays out the tile
 * grid, asks the pathfinder for a path with a random number of turns, places start and end markers
 * and obstacles, and creates the robo; Update then ticks the robo until its Update returns false,
 * after which input is enabled and the timer starts. Mouse callbacks carry two-character tile
 * coordinates and grow or cut m_UserPath, redrawing arrow, straight and curve states on the tiles.
 * Reaching the generated path's last field ends the challenge, judged by comparing both paths.
 * CleanupChallenge restores the layout anchors and destroys the tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLogicCatchMeIfYouCan : GameLogicBase
{
	/// <summary>
	/// Also used as loop counters by CreateGrid and CleanupChallenge. GetCurrentTileX/Y therefore
	/// return the indices of the tile being built during CreateGrid, and the grid size once a loop
	/// has finished.
	/// </summary>
	private int m_iCurrentTileX;
	private int m_iCurrentTileY;
	private GameObject m_RootTile;
	/// <summary>
	/// Jagged array built with the outer index advancing one row upward. The input code indexes it
	/// as [field Y][field X].
	/// </summary>
	private GameObject[][] m_Tiles;
	private GameObject m_StartTile;
	private GameObject m_EndTile;
	private CatchMeIfYouCanPathfinder m_Pathfinder;
	private CatchMeIfYouCanObstaclePlacer m_ObstaclePlacer;
	private CatchMeIfYouCanRobo m_Robo;
	private bool m_bRunning;
	private List<CatchMeIfYouCanPathfinder.Field> m_Path;
	/// <summary>
	/// Always starts with the pathfinder's start field, so entry i + 1 corresponds to m_Path entry
	/// i.
	/// </summary>
	private List<CatchMeIfYouCanPathfinder.Field> m_UserPath;
	private List<CatchMeIfYouCanObstaclePlacer.Obstacle> m_Obstacles;
	private CatchMeIfYouCanPathfinder.Field m_End;
	/// <summary>
	/// Tiles registered through RequestUpdate, each ticked with the frame time in Update.
	/// </summary>
	private List<TileScript> m_UpdateComponents = new List<TileScript>();
	private bool m_MousePressed;
	private int m_iGridSize;
	/// <summary>
	/// Tile spacing in world units, shared by the grid layout and the start/end marker placement so
	/// the markers line up with the tiles.
	/// </summary>
	private float m_fGap = 7.392f;
	private DifficultyLevel m_CurrentDifficultyLevel;
	private bool m_bMouseLocked;
	/// <summary>
	/// False while a robo exists, true after its run ends, and false again once the user path
	/// reaches the goal.
	/// </summary>
	private bool m_bInputEnabled;
	
	public GameObject m_tTile;
	public Transform m_tField;
	public Transform m_tRoboMoveStartPos;
	public Transform m_tRoboMoveEndPos;
	
	private Transform m_Field;
	private Transform[] m_Fields;
	public Transform[] m_AnchorsOdd;
	public Transform[] m_AnchorsEven;
	
	/// <summary>
	/// Anchor positions saved at each NextChallenge (odd set first, then even) and restored in the
	/// same order by CleanupChallenge, because CreateGrid moves the real anchor transforms.
	/// </summary>
	private List<Vector3> m_StartPosition;
	private Vector3 fStartPosX;
	private bool m_bIsFirstGameStarted;
	private bool m_bIsTimerStarted;
	
	private bool m_bIsPaused;
	
	/// <summary>
	/// Holds "xx" when no tile is current. It always has two characters, so TileMouseEnter can
	/// index [0] and [1].
	/// </summary>
	private string currentMouseCoords;
	
	void Update()
	{
		if(m_bRunning)
		{
			// A false return ends the robo's run. The reference is dropped so this block runs once
			// per challenge, and the timer is started only if it has not been started yet.
			if(m_Robo != null && m_Robo.Update(Time.deltaTime, m_bIsPaused) == false)
			{			
				m_bInputEnabled = true;
				m_Robo = null;
				if(!m_bIsTimerStarted)
					EnableTimer();
			}
			
			if(m_Robo != null)
				m_bInputEnabled = false;
			
			for(int j = 0; j < m_UpdateComponents.Count; j++)
			{
				m_UpdateComponents[j].UpdateTile(Time.deltaTime);
			}
		}
	}
	
	public override void PrepareGame()
	{
		// The timer is started later from EnableTimer, after the robo's run, so this flag is
		// cleared here.
		m_bTimerDefaultStartUp = false;
		m_RootTile = GameObject.Find("TileRoot");
		
		m_StartPosition = new List<Vector3>();
	}
	
	public override void NextChallenge()
	{
		m_bTimerDefaultStartUp = false;
		m_bIsTimerStarted = false;
		
		// Saved before CreateGrid moves anchors[0]. Each call appends, so every NextChallenge must
		// be paired with one CleanupChallenge or the saved list grows.
		for(int i = 0; i < m_AnchorsOdd.Length; i++)
			m_StartPosition.Add(m_AnchorsOdd[i].position);
		
		for(int i = 0; i < m_AnchorsEven.Length; i++)
			m_StartPosition.Add(m_AnchorsEven[i].position);		
		
		int iGridSize = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Grid_Size"));
		int iTurnsMin = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Turns_Min"));
		int iTurnsMax = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Turns_Max"));
		int iObstacles = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Number_Of_Obstacles"));
		
		float fRoboMoveTime = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Move_Time"));
		float fTileHighlightTime = (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "Tile_HighLight_Time"));

		float fRoboStartX;
		float fRoboStartY;
		float fRoboMoveEndPos;
		
		// Per-difficulty offsets of the marker origin from the root tile, plus a value handed to
		// the robo. A difficulty outside 1–5 returns here, before anything is built, after the
		// anchors have already been saved.
		switch(m_iDifficulty)
		{
			case 1:
				fRoboStartX = 0.224f;
				fRoboStartY = 1.344f;
				fRoboMoveEndPos = 0.5f;
				break;
			case 2:
				fRoboStartX = 3.92f;
				fRoboStartY = 5.04f;
				fRoboMoveEndPos = 0.5f;
				break;
			case 3:
				fRoboStartX = 7.616f;
				fRoboStartY = 6.944f;
				fRoboMoveEndPos = 0.5f;
				break;
			case 4:
				fRoboStartX = 11.312f;
				fRoboStartY = 10.64f;
				fRoboMoveEndPos = 0.4f;
				break;
			case 5:
				fRoboStartX = 15.008f;
				fRoboStartY = 14.168f;
				fRoboMoveEndPos = 0.3f;
				break;
			default:
				return;
		}
		
		m_CurrentDifficultyLevel = new DifficultyLevel(iGridSize, iTurnsMin, iTurnsMax, iObstacles, fRoboMoveTime, fTileHighlightTime, fRoboStartX, fRoboStartY);
		
		// The previous challenge's tiles, except [0][0], are destroyed before the new grid
		// replaces m_Tiles.
		if(m_Tiles != null)
		{
			for(int i = 0; i < m_Tiles.Length; i++)
			{
				for(int j = 0; j < m_Tiles[i].Length; j++)
				{
					if(i == 0 && j == 0)
						continue;
					GameObject.Destroy(m_Tiles[i][j]);
				}
			}
		}
		
		if(m_StartTile != null)
			GameObject.Destroy(m_StartTile);
		
		if(m_EndTile != null)
			GameObject.Destroy(m_EndTile);
		
		m_iGridSize = m_CurrentDifficultyLevel.m_iGridSize;
		
		// One slot per tile of the square grid; for example, size 5 gives 25.
		m_Fields = new Transform[m_iGridSize * m_iGridSize];
		
		CreateGrid();
		
		m_Pathfinder = new CatchMeIfYouCanPathfinder(m_iGridSize);
		
		int iTurns = HelperFunctions.GetRandomNumber(m_CurrentDifficultyLevel.m_iTurnsMin, m_CurrentDifficultyLevel.m_iTurnsMax + 1);
		m_Pathfinder.MakePath(iTurns);
		
		m_Path = m_Pathfinder.GetPath();
		m_End = m_Pathfinder.GetEnd();
		
		// The start and end may lie one step outside the grid (a coordinate of -1 or the grid
		// size); that side picks the marker state.
		SetStartPosition(m_Pathfinder.GetStart().m_X, m_Pathfinder.GetStart().m_Y);
		SetEndPosition(m_End.m_X, m_End.m_Y);
		
		m_ObstaclePlacer = new CatchMeIfYouCanObstaclePlacer(m_iGridSize);
		
		m_Obstacles = m_ObstaclePlacer.PlaceObstacles(m_Path, m_CurrentDifficultyLevel.m_iObstacles);
		
		m_UserPath = new List<CatchMeIfYouCanPathfinder.Field>();
		// The seed is the start field, so the first accepted click must neighbour it.
		m_UserPath.Add(m_Pathfinder.GetStart());
		
		for(int i = 0; i < m_Obstacles.Count; i++)
		{
			// Arguments are passed as (Y, X) because MakeFieldObstacle uses its first argument as
			// the m_Tiles row.
			MakeFieldObstacle(m_Obstacles[i].m_Y, m_Obstacles[i].m_X);
		}
		
		m_Robo = new CatchMeIfYouCanRobo(m_RootTile, m_CurrentDifficultyLevel.m_fRoboMoveTime, m_Tiles, m_Pathfinder.GetStart(), m_Pathfinder.GetEnd(), m_Path, m_CurrentDifficultyLevel.m_fRoboStartX, m_CurrentDifficultyLevel.m_fRoboStartY, m_tRoboMoveEndPos, fRoboMoveEndPos);
		m_Robo.m_bWalking = false;
		// Update only ticks the robo and the tiles while this is set. Input stays off until the
		// robo's Update returns false.
		m_bRunning = true;
		m_Robo.Start();
		m_bMouseLocked = false;
		
		// Resets drag tracking so that the first tile entered always counts as new.
		currentMouseCoords = "xx";
		
		
	}
	
	private void CreateGrid()
	{
		int iGridSize = m_CurrentDifficultyLevel.m_iGridSize;
		
		// Vertical offset of the grid. Example: anchors 24 apart with grid size 5 give 24/4/2 = 3,
		// then the integer 5/2 = 2 is added, giving 5.
		float fCenter = CalcCenter(m_AnchorsOdd[2], m_AnchorsOdd[3]) / 2;
		
		if(iGridSize == 5 || iGridSize == 3 || iGridSize == 6)
		{
			fCenter += iGridSize/2;
		}
		
		if(iGridSize == 7)
			fCenter -= iGridSize/2;
		
		if(iGridSize == 4)
			fCenter += iGridSize+1;
		
		Transform[] anchors = new Transform[m_AnchorsOdd.Length];
		
		// Even sizes use the odd anchor set and odd sizes the even set. Only references are
		// copied, so moving anchors[0] moves a scene anchor.
		if(iGridSize % 2 == 0)
		
		for(int i = 0; i < anchors.Length; i++)
			anchors[i] = m_AnchorsOdd[i];
		
		else
		for(int i = 0; i < anchors.Length; i++)
			anchors[i] = m_AnchorsEven[i];
		
		float fGap = m_fGap;
		// Half the distance between the two anchors: the horizontal midpoint that the rows are
		// centred on.
		float fCenterOfrot = Vector3.Distance(anchors[0].position, anchors[1].position)/2;
		
		Vector3 LocalPosition = Vector3.zero;
		
		if((iGridSize *2)%2 != 0)
		{	
			LocalPosition = anchors[0].localPosition + Vector3.right * (fCenterOfrot - (fGap * ((iGridSize - 1) / 2))) + Vector3.up * fCenter;
		}
		else
		{
			// Shifts the row start left by half the row width. Example: size 5 gives 7.392 / 2 × 4
			// = 14.784, so the first and last tiles sit 14.784 either side of the midpoint.
			float _fGap = fGap/2;
			
			_fGap = _fGap * ((iGridSize) - 1);
			
			LocalPosition = anchors[0].localPosition + Vector3.right * (fCenterOfrot - (_fGap)) + Vector3.up * fCenter;
		}
		// anchors[0] serves as a placement cursor: it moves right one gap per tile and returns to
		// the row start, one gap higher, per row.
		anchors[0].localPosition = LocalPosition;
		
		int iFieldNumber = 0;
		
		// The root tile is the template that SetStartPosition and SetEndPosition clone, so it gets
		// an owner and state too.
		TileScript Comp = (TileScript)m_RootTile.GetComponent("TileScript");
		
		if(Comp)
		{
			Comp.SetOwner(this);
			Comp.OfferCoords();
			Comp.SetState("default");
		}
		
		// Row 0 is allocated up front and later rows inside the loop.
		m_Tiles = new GameObject[m_iGridSize][];
		m_Tiles[0] = new GameObject[m_iGridSize];
		
		for(m_iCurrentTileX = 0; m_iCurrentTileX < iGridSize; m_iCurrentTileX++)
		{
			if(m_iCurrentTileX != 0)
				m_Tiles[m_iCurrentTileX] = new GameObject[m_iGridSize];
			
			for(m_iCurrentTileY = 0; m_iCurrentTileY < iGridSize; m_iCurrentTileY++)
			{	
				GameObject Tile = (GameObject)GameObject.Instantiate(m_tTile, anchors[0].position, anchors[0].rotation);
				
				HelperFunctions.ActivateRecursively(Tile.transform, true);
				
				Tile.transform.parent = m_RootObj.transform;
				
				// Grid tiles hide their Robo and EndMarker children.
				HelperFunctions.ActivateRecursively(Tile.transform.Find("Robo"), false);
				HelperFunctions.ActivateRecursively(Tile.transform.Find("EndMarker"), false);

				Tile.transform.Find("Tile").transform.position = anchors[0].position;
				
				Tile.name = "TileRoot" + m_iCurrentTileY;
				
				// Moves the cursor to the next tile position in the row.
				anchors[0].localPosition += Vector3.right * fGap;
				
				iFieldNumber = m_iCurrentTileX + iGridSize * m_iCurrentTileX;
				
				m_Fields[iFieldNumber] = Tile.transform;
				
				TileScript Comp2 = (TileScript)Tile.GetComponent("TileScript");
				Comp2.SetOwner(this);
				Comp2.SetHighlightTime(m_CurrentDifficultyLevel.m_fTileHighlightTime);
				Comp2.OfferCoords();
				Comp2.SetState("default");
				Comp2.StartAnimationInField();
				
				m_Tiles[m_iCurrentTileX][m_iCurrentTileY] = Tile;
			}
			
			// The template is deactivated after each row. Clones of an inactive object start
			// inactive, which is why every new tile is activated right after instantiation.
			HelperFunctions.ActivateRecursively(m_tTile.transform, false);
			
			// Example: after row 0 the cursor goes back to the row start and 1 × 7.392 up.
			anchors[0].localPosition = LocalPosition;
			anchors[0].localPosition += Vector3.up * ((m_iCurrentTileX + 1) * fGap);
		}
	}
	
	private float CalcCenter(Transform tFrom, Transform tTo)
	{
		// Distance split into gridSize − 1 intervals, i.e. the spacing of gridSize points spread
		// between the two anchors.
		float fdistance = Vector3.Distance(tFrom.position, tTo.position) / (m_iGridSize - 1);
		
		return fdistance;
	}
	
	private float CalcGapBtn(Transform from, Transform to)
	{
		float distance = Vector3.Distance(from.position , to.position);
		float distana = distance / m_CurrentDifficultyLevel.m_iGridSize;
		return distana;
		
	}
	
	public override void StartGame()
	{
		// Builds the first challenge, then fades the timer out; EnableTimer fades it back in once
		// the robo finishes.
		NextChallenge();
		
		if(m_TimerScript != null)
		{
			m_TimerScript.FadeTimerOut();
		}
	}
	
	private void MakeFieldObstacle(int x, int y)
	{
		// Out-of-range coordinates are ignored. x selects the m_Tiles row.
		if(x >= 0 && x < m_iGridSize && y >= 0 && y < m_iGridSize)
		{
			TileScript Comp = (TileScript)m_Tiles[x][y].GetComponent("TileScript");
			Comp.SetState("obstacle");
		}
	}
	
	private void SetStartPosition(int x, int y)
	{
		// Offsets from the root tile plus the difficulty origin. Each step in x moves left by one
		// gap and each step in y moves up; for example, x = -1 shifts the marker 7.392 right.
		Vector3 position = m_RootTile.transform.position;

		position.x += m_CurrentDifficultyLevel.m_fRoboStartX;
		position.y -= m_CurrentDifficultyLevel.m_fRoboStartY;
		position.x -= m_fGap * x;
		position.y += m_fGap * y;
		
		string state = string.Empty;
		
		// x is checked before y, and a field inside the grid leaves the state empty.
		if(x == -1)
			state = "start_left";
		else if(x == m_iGridSize)
			state = "start_right";
		else if(y == -1)
			state = "start_top";
		else if(y == m_iGridSize)
			state = "start_bottom";
		
		// A clone of the root tile with its Tile and Robo children hidden. The root tile itself is
		// deactivated afterwards because it serves only as a template.
		m_StartTile = (GameObject)GameObject.Instantiate(m_RootTile, position, Quaternion.identity);
		
		HelperFunctions.ActivateRecursively(m_StartTile.transform, true);
		
		m_StartTile.transform.parent = m_RootObj.transform;
		
		HelperFunctions.ActivateRecursively(m_StartTile.transform.Find("Tile"), false);
		HelperFunctions.ActivateRecursively(m_StartTile.transform.Find("Robo"), false);
		
		TileScript Comp = (TileScript)m_StartTile.GetComponent("TileScript");
		
		Comp.SetOwner(this);
		Comp.SetState(state);
		
		HelperFunctions.ActivateRecursively(m_RootTile.transform, false);
	}
	
	private void SetEndPosition(int x, int y)
	{
		// Same placement as SetStartPosition, so the start and end markers share one coordinate
		// mapping.
		Vector3 position = m_RootTile.transform.position;
		
		position.x += m_CurrentDifficultyLevel.m_fRoboStartX;
		position.y -= m_CurrentDifficultyLevel.m_fRoboStartY;
		position.x -= m_fGap * x;
		position.y += m_fGap * y;
		
		string state = string.Empty;
		
		if(x == -1)
			state = "end_left";
		else if(x == m_iGridSize)
			state = "end_right";
		else if(y == -1)
			state = "end_top";
		else if(y == m_iGridSize)
			state = "end_bottom";
		
		m_EndTile = (GameObject)GameObject.Instantiate(m_RootTile, position, Quaternion.identity);
		
		HelperFunctions.ActivateRecursively(m_EndTile.transform, true);
		
		m_EndTile.transform.parent = m_RootObj.transform;
		
		HelperFunctions.ActivateRecursively(m_EndTile.transform.Find("Tile"), false);
		HelperFunctions.ActivateRecursively(m_EndTile.transform.Find("Robo"), false);
		
		TileScript Comp = (TileScript)m_EndTile.GetComponent("TileScript");
		
		Comp.SetOwner(this);
		Comp.SetState(state);
		
		HelperFunctions.ActivateRecursively(m_RootTile.transform, false);
	}
	
	public override void Pause()
	{
		// Stops the robo and its sounds. m_bIsPaused is also passed to the robo's Update each
		// frame.
		if(m_Robo != null)
		{
			m_Robo.m_bWalking = false;
			
			for(int i = 0; i < m_Robo.m_strSounds.Length; i++)
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
		}
		
		if(m_TimerScript != null)
		{
			m_TimerScript.StopTimer();
		}
		
		m_bIsPaused = true;
	}
	
	public override void Resume()
	{
		if(m_TimerScript != null)
		{
			m_TimerScript.StopTimer();
		}
		
		m_bIsPaused = false;
	}
	
	public int GetCurrentTileX()
	{
		return m_iCurrentTileX;
	}
	
	public int GetCurrentTileY()
	{
		return m_iCurrentTileY;
	}
	
	public void RequestUpdate(TileScript Comp)
	{
		// Duplicates are allowed, so a tile added twice is ticked twice per frame. CancelUpdate
		// removes one occurrence.
		m_UpdateComponents.Add(Comp);
	}
	
	public void CancelUpdate(TileScript Comp)
	{
		m_UpdateComponents.Remove(Comp);
	}
	
	/// <summary>
	/// Parameters for the current challenge, rebuilt on every NextChallenge.
	/// </summary>
	private class DifficultyLevel
	{
		public int m_iGridSize;
		public int m_iTurnsMin;
		public int m_iTurnsMax;
		public int m_iObstacles;
		
		public float m_fRoboMoveTime;
		public float m_fTileHighlightTime;
		public float m_fRoboStartX;
		public float m_fRoboStartY;
		
		public DifficultyLevel(int iGridSize, int iTurnsMin, int iTurnsMax, int iObstacles, float fRoboMoveTime, float fTileHighlightTime, float fRoboStartX, float fRoboStartY)
		{
			m_iGridSize = iGridSize;
			m_iTurnsMin = iTurnsMin;
			m_iTurnsMax = iTurnsMax;
			m_iObstacles = iObstacles;
			
			m_fRoboMoveTime = fRoboMoveTime;
			m_fTileHighlightTime = fTileHighlightTime;
			m_fRoboStartX = fRoboStartX;
			m_fRoboStartY = fRoboStartY;
		}
	}
	
	public void TileMouseDown(string TileCoords)
	{
		if(m_bInputEnabled && m_bMouseLocked == false)
		{
			// The first character is the row (Y) and the second the column (X), each a single
			// digit. Example: "34" gives y = 3, x = 4.
			int iTileY = System.Convert.ToInt32("" + TileCoords.Substring(0,1));
			int iTileX = System.Convert.ToInt32("" + TileCoords.Substring(1,1));
			
			// A rejected tile (not adjacent, an obstacle, or already on the path) cuts the path at
			// that tile instead. Only an accepted tile starts a drag.
			if(TryToAddToUserPath(iTileX,iTileY) == false)
			{
				CutUserPathAtField(iTileX, iTileY);
			}
			else
				m_MousePressed = true;
			
			currentMouseCoords = TileCoords;
		}
	}
	
	public void TileMouseEnter(string TileCoords)
	{
		if(m_bInputEnabled && m_MousePressed)
		{
			// Re-entering the current tile is ignored, so a tile is not retried on every enter
			// event.
			if(currentMouseCoords[0] != TileCoords[0] || currentMouseCoords[1] != TileCoords[1])
			{
				int iTileY = System.Convert.ToInt32("" + TileCoords.Substring(0,1));
				int iTileX = System.Convert.ToInt32("" + TileCoords.Substring(1,1));
				
				TryToAddToUserPath(iTileX,iTileY);
				
				currentMouseCoords = TileCoords;
			}			
		}
	}
	
	public void TileMouseRelease(string TileCoords)
	{
		m_bMouseLocked = false;
		// Clears the current tile so that entering the same tile again counts.
		currentMouseCoords = "xx";
	}
	
	/// <summary>
	/// Accepts only an orthogonal neighbour of the last field that is neither an obstacle nor
	/// already on the path. It returns whether the field was added.
	/// </summary>
	public bool TryToAddToUserPath(int x, int y)
	{
		((TileScript)m_Tiles[x][y].GetComponent("TileScript")).ResetAlpha();
		
		CatchMeIfYouCanPathfinder.Field LastField = m_UserPath[m_UserPath.Count - 1];
		
		bool bIsNeighbor = IsNeighbor(x, y, LastField.m_X, LastField.m_Y);
		
		if(bIsNeighbor)
		{
			for(int i = 0; i < m_Obstacles.Count; i++)
			{
				if(x == m_Obstacles[i].m_X && y == m_Obstacles[i].m_Y)
				{
					bIsNeighbor = false;
					break;
				}
			}
		}
		
		if(bIsNeighbor)
		{
			for(int i = 0; i < m_UserPath.Count; i++)
			{
				if(x == m_UserPath[i].m_X && y == m_UserPath[i].m_Y)
				{
					bIsNeighbor = false;
					break;
				}
			}
		}
		
		if(bIsNeighbor)
		{
			m_UserPath.Add(new CatchMeIfYouCanPathfinder.Field(x, y));
		
			// The arrow is set on the new tile and points in the direction of travel. Only one
			// coordinate differs for a neighbour, so exactly one branch matches.
			if(x == LastField.m_X - 1)
			{
				((TileScript)m_Tiles[LastField.m_Y][LastField.m_X - 1].GetComponent("TileScript")).SetState("user_path_arrow_left");
			}
			else if(x == LastField.m_X + 1)
			{
				((TileScript)m_Tiles[LastField.m_Y][LastField.m_X + 1].GetComponent("TileScript")).SetState("user_path_arrow_right");
			}
			else if(y == LastField.m_Y - 1)
			{
				((TileScript)m_Tiles[LastField.m_Y - 1][LastField.m_X].GetComponent("TileScript")).SetState("user_path_arrow_up");
			}
			else if(y == LastField.m_Y + 1)
			{
				((TileScript)m_Tiles[LastField.m_Y + 1][LastField.m_X].GetComponent("TileScript")).SetState("user_path_arrow_down");
			}
			
			// With at least three fields, the previous tile becomes a straight or curve piece,
			// chosen from the new tile and the one two steps back. Example: (2,2) → (2,3) → (3,3)
			// matches y = prevY + 1, x = prevX + 1 and LastY = y, giving curve_bl.
			if(m_UserPath.Count > 2)
			{
				int iTileXprev = m_UserPath[m_UserPath.Count - 3].m_X;
				int iTileYprev = m_UserPath[m_UserPath.Count - 3].m_Y;
				
				string strState = string.Empty;
				
				if(y == iTileYprev)
				{
					strState = "user_path_horizontal";
				}
				else if(x == iTileXprev)
				{
					strState = "user_path_vertical";
				}
				else if(y == iTileYprev + 1 && x == iTileXprev - 1 && LastField.m_Y == y)
				{
					strState = "user_path_curve_tl";
				}
				else if(y == iTileYprev - 1 && x == iTileXprev + 1 && LastField.m_Y == iTileYprev)
				{
					strState = "user_path_curve_tl";
				}
				else if(y == iTileYprev - 1 && x == iTileXprev - 1 && LastField.m_Y == y)
				{
					strState = "user_path_curve_tr";
				}
				else if(y == iTileYprev + 1 && x == iTileXprev + 1 && LastField.m_Y == iTileYprev)
				{
					strState = "user_path_curve_tr";
				}
				else if(y == iTileYprev + 1 && x == iTileXprev + 1 && LastField.m_Y == y)
				{
					strState = "user_path_curve_bl";
				}
				else if(y == iTileYprev - 1 && x == iTileXprev - 1 && LastField.m_Y == iTileYprev)
				{
					strState = "user_path_curve_bl";
				}
				else if(y == iTileYprev - 1 && x == iTileXprev + 1 && LastField.m_Y == y)
				{
					strState = "user_path_curve_br";
				}
				else if(y == iTileYprev + 1 && x == iTileXprev - 1 && LastField.m_Y == iTileYprev)
				{
					strState = "user_path_curve_br";
				}
				
				((TileScript)m_Tiles[LastField.m_Y][LastField.m_X].GetComponent("TileScript")).SetState(strState);
				((TileScript)m_Tiles[LastField.m_Y][LastField.m_X].GetComponent("TileScript")).ResetAlpha();
			}
			
			((TileScript)m_Tiles[m_UserPath[m_UserPath.Count - 1].m_Y][m_UserPath[m_UserPath.Count - 1].m_X].GetComponent("TileScript")).StartFadeInIcon();
			
			// Runs after every accepted step.
			TryToComplete();
		}
		
		return bIsNeighbor;	
	}
	
	private void TryToComplete()
	{
		CatchMeIfYouCanPathfinder.Field LastField = m_UserPath[m_UserPath.Count - 1];
		CatchMeIfYouCanPathfinder.Field LastPathField = m_Path[m_Path.Count - 1];
		
		// Any route that reaches the path's last field ends the challenge, whether it is right or
		// wrong. Input is then disabled so the path cannot change.
		if(LastField.m_X == LastPathField.m_X && LastField.m_Y == LastPathField.m_Y)
		{
			bool correct = CheckIfPathCorrect();
			
			m_bInputEnabled = false;
			ChallengeCompleted(correct, true);
			
			m_bIsFirstGameStarted = true;
			
			if(m_TimerScript != null)
			{
				m_TimerScript.FadeTimerOut();
			}
		}
	}
	
	private bool CheckIfPathCorrect()
	{
		bool correct = true;
		
		// The user path holds one extra leading start field. Example: a 6-field generated path
		// needs 7 user fields, compared with an offset of one.
		if(m_Path.Count + 1 == m_UserPath.Count)
		{
			for(int i = 0; i < m_Path.Count; i++)
			{
				if(m_Path[i].m_X != m_UserPath[i + 1].m_X || m_Path[i].m_Y != m_UserPath[i + 1].m_Y)
				{
					correct = false;
					break;
				}
			}
		}
		else
			correct = false;
		
		return correct;
	}
	
	public void CutUserPathAtField(int x, int y)
	{
		int iIndex = -1;
		
		// No break, so the last match wins; the add rules keep fields unique anyway.
		for(int i = 0; i < m_UserPath.Count; i++)
		{
			if(m_UserPath[i].m_Y == y && m_UserPath[i].m_X == x)
			{
				iIndex = i;
			}
		}
		
		if(iIndex > -1)
		{
			// Removes from the end down to and including the cut field, resetting each tile to
			// default. Example: cutting at index 3 of 6 leaves 3 fields.
			for(int i = m_UserPath.Count-1; i >= iIndex; i--)
			{
				CatchMeIfYouCanPathfinder.Field CurrentField = m_UserPath[i];
			
				((TileScript)m_Tiles[CurrentField.m_Y][CurrentField.m_X].GetComponent("TileScript")).SetState("default");
				
				m_UserPath.RemoveAt(m_UserPath.Count - 1);
			}
		}
		
		// The new last tile is redrawn as an arrow from its predecessor. If only the start field
		// remains, nothing is redrawn.
		if(m_UserPath.Count > 1)
		{
			CatchMeIfYouCanPathfinder.Field LastField = m_UserPath[m_UserPath.Count - 1];
			CatchMeIfYouCanPathfinder.Field SecondLastField = m_UserPath[m_UserPath.Count - 2];
		
			string state = string.Empty;
			
			if(LastField.m_X == SecondLastField.m_X - 1)
			{
				state = "user_path_arrow_left";
			}
			else if(LastField.m_X == SecondLastField.m_X + 1)
			{
				state = "user_path_arrow_right";
			}
			else if(LastField.m_Y == SecondLastField.m_Y - 1)
			{
				state = "user_path_arrow_up";
			}
			else if(LastField.m_Y == SecondLastField.m_Y + 1)
			{
				state = "user_path_arrow_down";
			}
			
			((TileScript)m_Tiles[LastField.m_Y][LastField.m_X].GetComponent("TileScript")).SetState(state);
		}
	}
	
	public bool IsNeighbor(int x1, int y1, int x2, int y2)
	{
		bool success = false;
		
		// True only for orthogonal neighbours. (2,3) and (3,3) pass; (2,2) and (3,3), or identical
		// fields, fail.
		if(x1 == x2 + 1 || x1 == x2 - 1)
		{
			if(y1 == y2)
			{
				success = true;
			}
		}
		
		if(y1 == y2 + 1 || y1 == y2 - 1)
		{
			if(x1 == x2)
			{
				success = true;
			}
		}
		
		return success;
	}
	
	public void EnableTimer()
	{
		if(m_TimerScript != null)
		{
			m_TimerScript.FadeTimerIn();
		}
		
		StartTimer();
		// Stops Update from starting the timer again; NextChallenge clears this flag.
		m_bIsTimerStarted = true;
	}
	
	public override void ButtonRelease(string strIdent, string strCallback)
	{
		// Any release ends the drag, even one without a tile callback.
		m_MousePressed = false;

		if (strCallback == string.Empty)
			return;

		TileMouseRelease(strCallback);
	}
	
	public override void ButtonDown(string strIdent, string strCallback)
	{
		if (strCallback == string.Empty)
			return;
		
		TileMouseDown(strCallback);
	}
	
	public override void MouseEnter(string strIdent, string strCallback)
	{
		if (strCallback == string.Empty)
			return;
		
		if (m_bInputEnabled && m_bMouseLocked == false)
			TileMouseEnter(strCallback);
	}
	
	public override void MouseLeave(string strIdent, string strCallback)
	{		
		// The drag state is re-read from the left button, so a release outside the tiles stops the
		// drag.
		m_MousePressed = Input.GetMouseButton(0);

		if (strCallback == string.Empty)
			return;

		if (m_bInputEnabled)
			TileMouseRelease(strCallback);
	}
	
	public override void CleanupChallenge(float fFadeoutTime)
	{
		// Out-animations run only after a challenge has been completed at least once.
		if(m_bIsFirstGameStarted)
		{
			for(m_iCurrentTileX = 0; m_iCurrentTileX < m_iGridSize; m_iCurrentTileX++)
			{
				for(m_iCurrentTileY = 0; m_iCurrentTileY < m_iGridSize; m_iCurrentTileY++)
				{
					((TileScript)m_Tiles[m_iCurrentTileX][m_iCurrentTileY].GetComponent("TileScript")).StartAnimationOut();
				}
			}
		}
		
		// Restores the anchors in the order NextChallenge saved them, so the positions moved by
		// CreateGrid are undone.
		for(int i = 0; i < m_AnchorsOdd.Length; i++)
		{
			m_AnchorsOdd[i].position = m_StartPosition[0];
			m_StartPosition.RemoveAt(0);			
		}
		
		for(int i = 0; i < m_AnchorsEven.Length; i++)
		{
			m_AnchorsEven[i].position = m_StartPosition[0];
			m_StartPosition.RemoveAt(0);			
		}
		
		m_StartPosition.Clear();
		
		for(m_iCurrentTileX = 0; m_iCurrentTileX < m_iGridSize; m_iCurrentTileX++)
		{
			for(m_iCurrentTileY = 0; m_iCurrentTileY < m_iGridSize; m_iCurrentTileY++)
			{
				GameObject.Destroy(m_Tiles[m_iCurrentTileX][m_iCurrentTileY].gameObject);
			}
		}
		
		// m_Robo is nulled when its run ends, so these stops only matter if cleanup happens while
		// the robo is still running.
		if(m_Robo != null)
		{
			for(int i = 0; i < m_Robo.m_strSounds.Length; i++)
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
		}
	}
	
	public override void StopLoopingSounds()
	{
		if(m_Robo != null)
		{
			for(int i = 0; i < m_Robo.m_strSounds.Length; i++)
				SoundManager.StopSound(m_Robo.m_strSounds[i]);
		}
	}
}
