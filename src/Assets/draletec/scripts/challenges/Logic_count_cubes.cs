using UnityEngine;
using System.Collections.Generic;

public class Logic_count_cubes : GameLogicBase {

    private const float DISTANCE_OVER_GRID = 100.0f;

	private bool m_bStartAnims = false;
	private float m_fAnimTimeCounter;
	
	private List<Transform> m_AnimCubeList1 = null;
	private List<Transform> m_AnimCubeList2 = null;
	private List<Transform> m_AnimCubeList3 = null;
	private List<Transform> m_AnimCubeList4 = null;
	private List<Transform> m_AnimCubeList5 = null;
	
	public Transform m_Cube;
	public Transform m_Root;
	public NumpadScript m_Numpad;
	public Transform m_AncorDown;
	public Transform m_AncorTop;
	public Transform m_AncorLeft;
	public Transform m_AncorRight;

    private Transform[] m_Row1, m_Row2, m_Row3, m_Row4, m_Row5;
	
	private int m_iCubeCnt = 0;

    // used to make sure the count of stones isn't the same as in the last stage
    private int m_iCountStoneLastGame = 0;

    // this is how the grid looks like and which cells are taken
    // 0 means the cell is empty, all other values define the stone height
    private int[,] m_iGridArray = null;

    // some additional variables for the generator
    private int m_iMaxStones = 0;
    private int m_iMinStones = 0;
    private int m_iMaxStoneHeight = 5;
    private int m_iStoneHeight = 0;
    private int m_iMaxFields = 0;
    private int m_iMaxPercentOfGrouping = 0;
    private int m_iMinPercentOfGrouping = 0;
    private int m_iGridSize = 0;
	
	public static string s_obj4 = "66#c";
	
	public override void Pause() {
		
	}
	
	public override void Resume() {
		
	}
	
	public override void PrepareGame() {
		
		//cube array
        m_Row1 = new Transform[25];
        m_Row2 = new Transform[25];
        m_Row3 = new Transform[25];
        m_Row4 = new Transform[25];
        m_Row5 = new Transform[25];

        //reset cubecnt
		m_iCubeCnt = 0;
		
		// start animations
		m_bStartAnims = false; // start when first Challenge starts
		
		m_AnimCubeList1 = new List<Transform>();
		m_AnimCubeList2 = new List<Transform>();
		m_AnimCubeList3 = new List<Transform>();
		m_AnimCubeList4 = new List<Transform>();
		m_AnimCubeList5 = new List<Transform>();
	}
	
	public override void StartGame() {

        NextChallenge();
	}
	
	void Update () {
		if(m_bStartAnims) {
			
			if( m_AnimCubeList1.Count > 0 || 
				m_AnimCubeList2.Count > 0 || 
				m_AnimCubeList3.Count > 0 || 
				m_AnimCubeList4.Count > 0 ||
				m_AnimCubeList5.Count > 0 )
			{
				// decrease time counter for anims
				m_fAnimTimeCounter -= Time.deltaTime;
				
				// check if we are done
				if( m_fAnimTimeCounter < 0.0f ) 
				{
					if( m_AnimCubeList1.Count > 0 ){
						m_AnimCubeList1[m_AnimCubeList1.Count-1].BroadcastMessage("StartAnimation");
						m_AnimCubeList1.RemoveAt(m_AnimCubeList1.Count-1);
					} else if( m_AnimCubeList2.Count > 0 ){
						m_AnimCubeList2[m_AnimCubeList2.Count-1].BroadcastMessage("StartAnimation");
						m_AnimCubeList2.RemoveAt(m_AnimCubeList2.Count-1);
					} else if( m_AnimCubeList3.Count > 0 ){
						m_AnimCubeList3[m_AnimCubeList3.Count-1].BroadcastMessage("StartAnimation");
						m_AnimCubeList3.RemoveAt(m_AnimCubeList3.Count-1);
					} else if( m_AnimCubeList4.Count > 0 ){
						m_AnimCubeList4[m_AnimCubeList4.Count-1].BroadcastMessage("StartAnimation");
						m_AnimCubeList4.RemoveAt(m_AnimCubeList4.Count-1);
					} else if( m_AnimCubeList5.Count > 0 ){
						m_AnimCubeList5[m_AnimCubeList5.Count-1].BroadcastMessage("StartAnimation");
						m_AnimCubeList5.RemoveAt(m_AnimCubeList5.Count-1);
					} else { m_bStartAnims = false; }
					
					// reset time counter
					m_fAnimTimeCounter = 0.0f;
				}
			}
		}
	}
	
	public override void NextChallenge() {
		
		// delete all cubes
        CleanGrid();
		
		// get difficulty
		int DA = GetDifficulty();

		m_iCubeCnt = 0;
		m_bStartAnims = true;

        // start generator
        InitGridGenerator(DA);

		// reset numpad
		m_Numpad.ResetInput();
		m_Numpad.SetBlock(false, 0);
		m_fAnimTimeCounter = 0.5f/m_iCubeCnt;

        // give the right result to the numpad
        m_Numpad.SetCorrectResult(m_iCubeCnt, m_iCubeCnt.ToString().Length);
		SetRightAnswer(m_iCubeCnt.ToString());
	}
	
	public override void ButtonRelease(string strIdent, string strCallbackParam) {
		
	}
	
	public override void ButtonDown(string strIdent, string strCallbackParam) {
		
	}
	
	private void NumpadInputHandling(int iInput) {
		Debug.Log(" iInput is " + iInput);
						
		if(iInput == m_iCubeCnt) {
			
			// right answer
			ChallengeCompleted(true, true);
			m_Numpad.SetBlock(true, 1);
			SetRightAnswer("");
		}
		// wrong answer if the number of digits for both numbers are equal (because then there's nothing more to add)
		else if (m_iCubeCnt.ToString().Length == iInput.ToString().Length) { 
			NumpadTimeOutHandling(); 
		}
	}
	
	private void NumpadTimeOutHandling() {
		
		// wrong answer
		ChallengeCompleted(false, true);
		m_Numpad.SetBlock(true, 2);
		SetRightAnswer(System.Convert.ToString(m_iCubeCnt));
	}

	//  Generator for the cubes

    void BuildCube(int iX, int iY, int iCnt) {
	
		Vector3 ancorDown = m_AncorDown.position;
		Vector3 ancorRight = m_AncorRight.position;
		
		float dx = (ancorDown.x-ancorRight.x)/4.0f;
		float dy = (ancorDown.y-ancorRight.y)/4.0f;
		float dz = (ancorDown.z-ancorRight.z)/4.0f;

		switch(iCnt) {
		case 1:
			m_Row1[iX-1+(iY-1)*5] = (Transform)Instantiate(m_Cube,ancorDown,m_Cube.rotation);
            m_Row1[iX - 1 + (iY - 1) * 5].parent = m_Root;
			m_iCubeCnt++;
			m_Row1[iX-1+(iY-1)*5].Translate(-1.0f*dx*(iX-1),-1.0f*dy*(iX-1),-1.0f*dz*(iX-1-(iCnt - 1))+DISTANCE_OVER_GRID,0);
			m_Row1[iX-1+(iY-1)*5].Translate(dx*(iY-1),-1.0f*dy*(iY-1+(iCnt-1)),-1.0f*dz*(iY-1-(iCnt - 1)),0);
			m_Row1[iX-1+(iY-1)*5].Translate(0,0,(1-iCnt)*dz);
			
			m_AnimCubeList1.Add(m_Row1[iX-1+(iY-1)*5]);
			
			break;
		case 2:
			m_Row2[iX-1+(iY-1)*5] = (Transform)Instantiate(m_Cube,ancorDown,m_Cube.rotation);
            m_Row2[iX - 1 + (iY - 1) * 5].parent = m_Root;
			m_iCubeCnt++;
			m_Row2[iX-1+(iY-1)*5].Translate(-1.0f*dx*(iX-1),-1.0f*dy*(iX-1+(iCnt - 1)),-1.0f*dz*(iX-1-(iCnt - 1))+DISTANCE_OVER_GRID,0);
			m_Row2[iX-1+(iY-1)*5].Translate(dx*(iY-1),-1.0f*dy*(iY-1+(iCnt-1)),-1.0f*dz*(iY-1-(iCnt - 1)),0);
			m_Row2[iX-1+(iY-1)*5].Translate(0,0,(1-iCnt)*dz);
			
			m_AnimCubeList2.Add(m_Row2[iX-1+(iY-1)*5]);
				
			BuildCube(iX,iY,iCnt-1);
			break;
		case 3:
			m_Row3[iX-1+(iY-1)*5] = (Transform)Instantiate(m_Cube,ancorDown,m_Cube.rotation);
            m_Row3[iX - 1 + (iY - 1) * 5].parent = m_Root;
			m_iCubeCnt++;
			m_Row3[iX-1+(iY-1)*5].Translate(-1.0f*dx*(iX-1),-1.0f*dy*(iX-1+(iCnt - 1)),-1.0f*dz*(iX-1-(iCnt - 1))+DISTANCE_OVER_GRID,0);
			m_Row3[iX-1+(iY-1)*5].Translate(dx*(iY-1),-1.0f*dy*(iY-1+(iCnt-1)),-1.0f*dz*(iY-1-(iCnt - 1)),0);
			m_Row3[iX-1+(iY-1)*5].Translate(0,0,(1-iCnt)*dz);
			
			m_AnimCubeList3.Add(m_Row3[iX-1+(iY-1)*5]);
			
			BuildCube(iX,iY,iCnt-1);
			break;
		case 4:
			m_Row4[iX-1+(iY-1)*5] = (Transform)Instantiate(m_Cube,ancorDown,m_Cube.rotation);
            m_Row4[iX - 1 + (iY - 1) * 5].parent = m_Root;
			m_iCubeCnt++;
			m_Row4[iX-1+(iY-1)*5].Translate(-1.0f*dx*(iX-1),-1.0f*dy*(iX-1+(iCnt - 1)),-1.0f*dz*(iX-1-(iCnt - 1))+DISTANCE_OVER_GRID,0);
			m_Row4[iX-1+(iY-1)*5].Translate(dx*(iY-1),-1.0f*dy*(iY-1+(iCnt-1)),-1.0f*dz*(iY-1-(iCnt - 1)),0);
			m_Row4[iX-1+(iY-1)*5].Translate(0,0,(1-iCnt)*dz);
			
			m_AnimCubeList4.Add(m_Row4[iX-1+(iY-1)*5]);
			
			BuildCube(iX,iY,iCnt-1);
			break;
		case 5:
			m_Row5[iX-1+(iY-1)*5] = (Transform)Instantiate(m_Cube,ancorDown,m_Cube.rotation);
            m_Row5[iX - 1 + (iY - 1) * 5].parent = m_Root;
			m_iCubeCnt++;
			m_Row5[iX-1+(iY-1)*5].Translate(-1.0f*dx*(iX-1),-1.0f*dy*(iX-1+(iCnt - 1)),-1.0f*dz*(iX-1-(iCnt - 1))+DISTANCE_OVER_GRID,0);
			m_Row5[iX-1+(iY-1)*5].Translate(dx*(iY-1),-1.0f*dy*(iY-1+(iCnt-1)),-1.0f*dz*(iY-1-(iCnt - 1)),0);
			m_Row5[iX-1+(iY-1)*5].Translate(0,0,(1-iCnt)*dz);
			
			m_AnimCubeList5.Add(m_Row5[iX-1+(iY-1)*5]);
			
			BuildCube(iX,iY,iCnt-1);
			break;
			
		default:
			break;
		}
	}

    // Method deletes all Cubes and stuff for a better generator behavior

    void CleanGrid() {
        for (int iI = 0; iI < 25; iI++) {
            if (m_Row1[iI]) { Destroy(m_Row1[iI].gameObject); }
            if (m_Row2[iI]) { Destroy(m_Row2[iI].gameObject); }
            if (m_Row3[iI]) { Destroy(m_Row3[iI].gameObject); }
            if (m_Row4[iI]) { Destroy(m_Row4[iI].gameObject); }
            if (m_Row5[iI]) { Destroy(m_Row5[iI].gameObject); }
        }
    }

    // Init Method for the Grid Generator. Reads all the needed Parameters for action

    void InitGridGenerator(int m_iDA) 
    {

        // read in some variables from the XML Files

        m_iMaxFields = 4;  //maximum fields per group (32 groups will be too many :D )
        m_iMinStones = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "min_stones"));
        m_iMaxStones = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "max_stones"));
        m_iStoneHeight = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "height"));
        m_iMinPercentOfGrouping = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "min_group"));
        m_iMaxPercentOfGrouping = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "max_group"));
        m_iGridSize = System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDA, "grid_size"));

        //get a new number of stone which definetly hasn't been used in the last stage

        int iNumStones;
        do
        {
            iNumStones = HelperFunctions.GetRandomNumber(m_iMinStones, m_iMaxStones + 1);
        } while (iNumStones == m_iCountStoneLastGame);
        m_iCountStoneLastGame = iNumStones;

        // calculate the number of stone in a group
        int iGrouping = HelperFunctions.GetRandomNumber(m_iMinPercentOfGrouping, m_iMaxPercentOfGrouping + 1);
        int iNumStonesInGroup = (int)((iNumStones * iGrouping) / 100.0f + 0.5f);

        // generate grid. if not successful, try it with the same variables again and again while cleaning the grid after every attempt
        while(!GenerateGrid(iNumStones, iNumStonesInGroup, m_iStoneHeight, m_iGridSize, m_iMaxFields))
        {
            CleanGrid();
        }

    }

    // Generator for a new grid. We build a new array, which will match the actual grid 
    // and which will be scanned afterwards to create this grid

    bool GenerateGrid(int iNumStones, int iNumStonesInGroup, int iStoneHeight, int iGridSize, int iMaxFields) 
    {
        // helping variables
        int iLoopCounter = 0;

        // first we clear the grid
        m_iGridArray = new int[5, 5];

        // next up, we prepare a vector list for the group we are about to create. It will save the position of every stone
        // we must not yet add the values to the grid, because it doesn't cover all needed cases in some rare scenarios

        List<Vector3> v3GroupList = new List<Vector3>();

        // start generating group
        // first we set the starting point in the first corner of the grid
        Vector3 v3StartingPoint = new Vector3(0, 0, iStoneHeight);

        // check boundaries
        if ((int)v3StartingPoint.z > iNumStonesInGroup) { v3StartingPoint.z = iNumStonesInGroup; }
        if ((int)v3StartingPoint.z < 0) { v3StartingPoint.z = 0; }

    	// build group
        do
        {
            // place a stone into the grid and the stone into the group
            if( m_iGridArray[(int)v3StartingPoint.x, (int)v3StartingPoint.y] == 0 &&
                !IsStoneHidden((int)v3StartingPoint.x, (int)v3StartingPoint.y, (int)v3StartingPoint.z))
            {
                v3GroupList.Add(v3StartingPoint);
                m_iGridArray[(int)v3StartingPoint.x, (int)v3StartingPoint.y] = (int)v3StartingPoint.z;
                // decrease stone counter
                iNumStonesInGroup -= (int) v3StartingPoint.z;
                iNumStones -= (int)v3StartingPoint.z;
            }

            // move the Starting point a number one a directing axis
            if(HelperFunctions.GetRandomNumber(0, 2) == 0) // x Achse
            {
                if (HelperFunctions.GetRandomNumber(0, 2) == 0) { v3StartingPoint.x++; }
                else { v3StartingPoint.x--; }
                if (v3StartingPoint.x >= iGridSize) { v3StartingPoint.x = iGridSize - 1;}
                else if (v3StartingPoint.x < 0) { v3StartingPoint.x = 0; }
            }
            else // y Achse
            {
                if (HelperFunctions.GetRandomNumber(0, 2) == 0) { v3StartingPoint.y++; }
                else { v3StartingPoint.y--; }
                if (v3StartingPoint.y >= iGridSize) { v3StartingPoint.y = iGridSize - 1; }
                if (v3StartingPoint.y < 0) { v3StartingPoint.y = 0; }
            }

            // change the stone height in a tolerance of two, but not below zero or above maximum 
            int iLoopCounter2 = 0;
            do 
            {
                int iNewStoneHeight = HelperFunctions.GetRandomNumber(0, 5) - 2;
                v3StartingPoint.z += iNewStoneHeight;
                ++iLoopCounter2;
            } while (v3StartingPoint.z <= 0 && iLoopCounter2 < 1000);
            if (iLoopCounter2 >= 1000) { v3StartingPoint.z = m_iMaxStoneHeight; } // set at least some average value

            if ((int)v3StartingPoint.z > iStoneHeight) { v3StartingPoint.z = iStoneHeight; }
            if ((int)v3StartingPoint.z < 0) { v3StartingPoint.z = 0; }
            if ((int)v3StartingPoint.z > iNumStonesInGroup) { v3StartingPoint.z = iNumStonesInGroup; }

            ++iLoopCounter;

        } while (iNumStonesInGroup > 0 && iLoopCounter <= 1000);

        // if we had to many loops, the array most likely won't return a valid result afterwards. so we return with bad result
        if(iLoopCounter >= 1000) { return false; }

        // now we fill up the rest of the group with random positions and random heights

        iLoopCounter = 0;
        int iX, iY, iZ;
        do 
        {
            iX = HelperFunctions.GetRandomNumber(0, iGridSize);
            iY = HelperFunctions.GetRandomNumber(0, iGridSize);

            // get a random height between one and the amount of stones left
            int tempStoneNumber = iNumStones;

            // check boundaries
            if (tempStoneNumber > iStoneHeight) { tempStoneNumber = iStoneHeight; }
            iZ = HelperFunctions.GetRandomNumber(1, tempStoneNumber + 1);

            if ((m_iGridArray[iX, iY] == 0) &&
                !IsStoneHidden(iX, iY, iZ))
            {
                m_iGridArray[iX, iY] = iZ;
                iNumStones -= iZ;
            }

            ++iLoopCounter;
        } while (iNumStones > 0 && iLoopCounter <= 1000);

        // If we needed too many loops, try it again

        if (iLoopCounter >= 1000) { return false; }

        // we need an offset for the X and the Y axis in case we don't fill the complete grid. 
        // we have to spread them random, so this random errect will change every round slightly

        int iOffsetX = HelperFunctions.GetRandomNumber(0, 5-GetGridSizeX());
        int iOffsetY = HelperFunctions.GetRandomNumber(0, 5-GetGridSizeY());
    
    	//after all the values are generated, we can send them to BuildCube for placement in the grid

        for (int iRow = 0; iRow < iGridSize; iRow++) 
        {
            for (int iColumn = 0; iColumn < iGridSize; iColumn++) 
            {
                if(m_iGridArray[iRow, iColumn] > 0) { BuildCube(5 - iRow - iOffsetX, 5 - iColumn - iOffsetY, m_iGridArray[iRow, iColumn]); }
            }
        }
        return true;
    }


    // function to know is a certain stone is completely invisible for the player
    // when we check on a solid stone, we need to check if the two stones on top of it are higher than it 
    // when we check on a rim stone, we need to check if those two stones laying on it are higher. Keep in mind that the other cube on top could also be lower as stoneheight - index,
    // for this scenario we need to check the 3rd stone layering

    bool IsStoneHidden(int x, int y, int stoneHeight)
    {

        // if my position can be #at max a minus one and if they're higher than my current stone, i'm not visible for the salesman
        if (x + 1 < 5 && y+ 1 < 5 && m_iGridArray[x + 1, y] > stoneHeight && m_iGridArray[x, y + 1] > stoneHeight) { return true; }

        // in the worse case, we got a pyramid shape and need to check on stones even further behind. While we step back one 
        // step, we need to decrease the stone height by one as well

        for (int iIndexX = x - 1, iIndexY = y - 1, iIndexZ = stoneHeight - 1; iIndexX >= 0 && iIndexY >= 0 && iIndexZ >= 0; iIndexX--, iIndexY--, iIndexZ--)
        {
            // if the actual stone is lower or equal Index Z, we don't need to check at all. 
            if (m_iGridArray[iIndexX, iIndexY] <= iIndexZ) { return true; }

            // now, we need to check both fields behind. If they are lying under the field with the same height or higher, this stone will not be visible
            if (m_iGridArray[iIndexX + 1, iIndexY] >= iIndexZ && m_iGridArray[iIndexX, iIndexY + 1] >= iIndexZ) { return true; }
        }

        // if not already (most likely the case), return false, this stone will be visible
        return false;
    }

    // reads the maximum position on the X axis
    private int GetGridSizeX() {
        int iResult = 0;
        for (int iRow = 0; iRow < 5; iRow++) {
            for (int iColumn = 0; iColumn < 5; iColumn++) {
                if (m_iGridArray[iRow, iColumn] > 0) {
                    if(iRow > iResult) {
                        iResult = iRow;
                    }
                }
            }
        }
        return iResult;
    }

    //reads the maximum position on the Y axis
    private int GetGridSizeY() {
        int iResult = 0;
        for (int iRow = 0; iRow < 5; iRow++) {
            for (int iColumn = 0; iColumn < 5; iColumn++) {
                if (m_iGridArray[iRow, iColumn] > 0) {
                    if (iColumn > iResult) {
                        iResult = iColumn;
                    }
                }
            }
        }
        return iResult;
    }
}
