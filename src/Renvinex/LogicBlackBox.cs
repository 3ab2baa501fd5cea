/*
 * Runs a color-dot puzzle. A 13x13 grid of hidden dots and seven buttons are built once in
 * PrepareGame. Each round, SetDotParameters reads the difficulty values and then DisplayButtons
 * chooses the button slots. DisplayDots then lights cells color by color in grid regions and
 * records which color each button slot shows. The color drawn first gets the starting dot count
 * and is the answer. ButtonDown only raises a success or failure flag, and the next Update turns
 * it into button feedback and a ChallengeCompleted call.
 */
using UnityEngine;
using System;

public class Vision_Colordots: GameLogicBase
{
	/// <summary>
	/// Number of colors; the fallback branch of DisplayDots wraps color indices at this value, and
	/// m_TexButtons holds one icon per color.
	/// </summary>
	const int MAX_COLORS  = 6;
	/// <summary>
	/// Slot layout used by DisplayButtons: 0 to 3 for four colors, 1 to 2 for two, 4 to 6 for
	/// three.
	/// </summary>
	const int MAX_BUTTONS = 7;
	/// <summary>
	/// Cell 6 is the centre that DisplayDots uses to split the grid into four regions.
	/// </summary>
	const int GRID_SIZE   = 13;
	
	/// <summary>
	/// Set in ButtonDown and consumed by the next Update.
	/// </summary>
	bool m_bSuccess;
	bool m_bFailure;

	// object references from editor
	public Transform m_Dot;
	public Transform m_AnchorTop;
	public Transform m_AnchorBottom;
	public Transform m_Button;
	public Transform m_Background;
	public Transform[] m_ButtonPos;
	public Texture[] m_TexWindow = new Texture[3];
	public Texture[] m_TexButtons = new Texture[6];
	/// <summary>
	/// Three shade textures per color: color c uses entries c*3, c*3+1 and c*3+2.
	/// </summary>
	public Texture[] m_TexColorDots = new Texture[18];
	public AnimFading 	m_FadeInDots;
	public AnimFading 	m_FadeOutDots;
	public AnimScaling 	m_ScaleInDots;
	public AnimScaling 	m_ScaleOutDots;

	public AnimFading 	m_FadeInButtons;
	public AnimFading 	m_FadeOutButtons;
	public AnimScaling 	m_ScaleInButtons;
	public AnimScaling 	m_ScaleOutButtons;

	//Temp variables
	ButtonScript[]		m_Buttons = new ButtonScript[MAX_BUTTONS];
	Transform[,]		m_Grid;
	/// <summary>
	/// Marks cells already lit this round so that no two dots share a cell; ClearChallenge resets
	/// it.
	/// </summary>
	bool[,]				m_bPlacement;
	/// <summary>
	/// Color index shown on each button slot, written by DisplayDots.
	/// </summary>
	int[]				m_iInputAssignment = new int[MAX_BUTTONS];
	/// <summary>
	/// Answer color: the first entry of the shuffled color rack.
	/// </summary>
	int					m_iHighestColor;
	/// <summary>
	/// First button slot in use, set by DisplayButtons.
	/// </summary>
	int					m_iButtonOffset;
	int					m_iPressedButton;
	/// <summary>
	/// Bounds read from the difficulty table and used by GetDecreasePercentage.
	/// </summary>
	int					m_iMinDecrease;
	int					m_iMaxDecrease;

	public static string s_obj3 = "etyy";
	public static string s_bird6 = "5iN4o";

	//Game functions
	private void Update()
	{
		// Each flag is cleared before it is handled, so a result is reported once per press.
		if( m_bSuccess == true )
		{
			m_bSuccess = false;
			m_Buttons[m_iPressedButton].SetTrueFalseTex( true );
			ChallengeCompleted( true, true );
			return;
		}

		if( m_bFailure == true )
		{
			m_bFailure = false;
			m_Buttons[m_iPressedButton].SetTrueFalseTex( false );

			// Every slot showing the answer color is marked right next to the wrong pick.
			for( int i=0; i < m_iInputAssignment.Length; i++ )
			{
				if( m_iInputAssignment[i] == m_iHighestColor )
				{
					m_Buttons[i].SetTrueFalseTex( true );
				}
			}
			ChallengeCompleted( false, true );
			return;
		}
	}

	public override void PrepareGame()
	{
		// Must exist before ClearChallenge resets it.
		m_bPlacement = new bool[GRID_SIZE, GRID_SIZE];

		CreateGrid();
		CreateButtons();

		ClearChallenge();
	}

	public override void StartGame()
	{
		SetupChallenge();
	}

	public override void Pause()
	{
	}

	public override void Resume()
	{
	}

	public override void NextChallenge()
	{
		// Frees assets that nothing references any more before the next round is built.
		Resources.UnloadUnusedAssets();

		ClearChallenge();
		SetupChallenge();

		// Clears the right/wrong marks left from the previous round.
		for( int i=0; i < MAX_BUTTONS; i++ )
		{
			m_Buttons[i].SetNormalTex();
		}
	}

	public override void CleanupChallenge(float fTime)
	{
		// These animations already hold every dot and button from setup, lit or not.
		m_FadeOutDots.StartAnimation();
		m_ScaleOutDots.StartAnimation();
		
		m_FadeOutButtons.StartAnimation();
		m_ScaleOutButtons.StartAnimation();
	}

	//Private functions
	void SetupChallenge()
	{
		//Set dots
		SetDotParameters();
		
		//Set animations
		m_FadeInDots.StartAnimation();
		m_ScaleInDots.StartAnimation();

		m_FadeInButtons.StartAnimation();
		m_ScaleInButtons.StartAnimation();

		// Flags are reset after setup, so a result still pending from the last round is dropped.
		m_bSuccess = false;
		m_bFailure = false;
	}

	float GetDecreasePercentage()
	{
		// A random integer between the difficulty bounds, scaled by the inherited TRESHOLD_LOW.
		return HelperFunctions.GetRandomNumber( m_iMinDecrease, m_iMaxDecrease ) * TRESHOLD_LOW;
	}

	void SetDotParameters()
	{
		int iNumColors = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "colors" ) );
		int iBleeding  = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "bleeding" ) );
		int iMaxNum    = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "highest_num" ) );

		// Stored before DisplayDots, which calls GetDecreasePercentage once per color.
		m_iMinDecrease = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "min_decrease" ) );
		m_iMaxDecrease = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "max_decrease" ) );

		// Must run before DisplayDots, which reads the m_iButtonOffset set here.
		DisplayButtons( iNumColors );
		DisplayDots( iNumColors, iBleeding, iMaxNum );
	}

	void DisplayButtons( int iNumber )
	{
		// Counts other than 2, 3 or 4 show no buttons and leave the offset and textures as they
		// were.
		switch( iNumber )
		{
		case 2:
			m_Buttons[1].SetVisible( true, true );
			m_Buttons[2].SetVisible( true, true );

			m_iButtonOffset = 1;

			m_Background.renderer.material.SetTexture("_MainTex", m_TexWindow[0]);
				if(m_GameWindow){ 
					m_GameWindow.renderer.material.SetTexture("_Mask", m_TexWindow[0]);
				}
			break;
		
		case 3:
			m_Buttons[4].SetVisible( true, true );
			m_Buttons[5].SetVisible( true, true );
			m_Buttons[6].SetVisible( true, true );
			
			m_iButtonOffset = 4;

			m_Background.renderer.material.SetTexture("_MainTex", m_TexWindow[1]);
			if(m_GameWindow){ 
				m_GameWindow.renderer.material.SetTexture("_Mask", m_TexWindow[1]);
			}
			break;
		
		case 4:
			m_Buttons[0].SetVisible( true, true );
			m_Buttons[1].SetVisible( true, true );
			m_Buttons[2].SetVisible( true, true );
			m_Buttons[3].SetVisible( true, true );
			
			m_iButtonOffset = 0;

			m_Background.renderer.material.SetTexture("_MainTex", m_TexWindow[2]);
			if(m_GameWindow){ 
				m_GameWindow.renderer.material.SetTexture("_Mask", m_TexWindow[2]);
			}
			break;
		}
	}

	void DisplayDots( int iNumColors, int iBleeding, int iMaxNum )
	{
		int iNum = 0;
		int iCX = 0;
		int iCY = 0;
		// Each row is a preset color combination; one row is drawn at random per round.
		int[,]	aiNumColors_List_2 = new int[,]{ {0,2}, {0,3}, {0,4}, {0,5}, {1,3}, {1,4}, {2,3}, {3,5}, {4,5} };
		int[,]  aiNumColors_List_3 = new int[,]{ {0,2,3}, {0,3,5}, {1,3,5}, {1,4,5} };
		int[,]  aiNumColors_List_4 = new int[,]{ {0,2,3,4}, {0,3,4,5}, {0,3,4,5}, {1,3,4,5} };



		int[] aiColorRack = new int[iNumColors];
		int iRandColor = HelperFunctions.GetRandomNumber( 0, 6 );
		
		if (iNumColors == 2){
			Debug.Log(""+aiNumColors_List_2.GetLength(1));
			int col = HelperFunctions.GetRandomNumber (0, aiNumColors_List_2.GetLength(0) );
			Debug.Log("2: "+col);
			for( int i=0; i < iNumColors; i++){
				aiColorRack[i] = aiNumColors_List_2[col,i];
			}
		}
		else if (iNumColors == 3){
			Debug.Log(""+aiNumColors_List_3.GetLength(1));
			int col = HelperFunctions.GetRandomNumber (0, aiNumColors_List_3.GetLength(0) );
			Debug.Log("3: "+col);
			for( int i=0; i < iNumColors; i++){
				aiColorRack[i] = aiNumColors_List_3[col,i];
			}	
		}
		else if (iNumColors == 4){
			Debug.Log(""+aiNumColors_List_4.GetLength(1));
			int col = HelperFunctions.GetRandomNumber (0, aiNumColors_List_4.GetLength(0) );
			Debug.Log("4: "+col);
			for( int i=0; i < iNumColors; i++){
				aiColorRack[i] = aiNumColors_List_4[col,i];
			}
		}
		else{				
			for( int i=0; i < iNumColors; i++ )
			{
				// Consecutive colors with wrap-around: a start of 5 with three colors gives 5, 0,
				// 1.
				aiColorRack[i] = iRandColor + i;
				if( aiColorRack[i] >= MAX_COLORS )
				{
					aiColorRack[i] = aiColorRack[i] - MAX_COLORS;
				}
			}
		}

		// Shuffling makes the answer color, taken from entry 0, random within the rack.
		HelperFunctions.ShuffleArray( ref aiColorRack );
		m_iHighestColor = aiColorRack[0];

		// Region for the first color and button slot for the first color; both advance with
		// wrap-around for each later color.
		int iRandX0fromLeft = HelperFunctions.GetRandomNumber( 0, iNumColors );
		int iRandY0fromTop  = HelperFunctions.GetRandomNumber( 0, iNumColors ) + m_iButtonOffset;

		for( int i=0; i < iNumColors; i++ )
		{
			iNum      = iMaxNum;
			iRandColor = aiColorRack[i];

			for( int j=0; j < iNum; j++ )
			{
				//Get non used position
				do
				{
					// Regions split at cell 6 on both axes; iBleeding widens each region toward
					// the centre so neighbouring colors overlap. With bleeding 1, region 0 draws
					// from 0 up to 7 and region 1 from 5 up to 13.
					switch( iRandX0fromLeft )
					{
					case 0:
						iCX = HelperFunctions.GetRandomNumber( 0, 6 + iBleeding );
						iCY = HelperFunctions.GetRandomNumber( 0, 6 + iBleeding );
						break;
					case 1:
						iCX = HelperFunctions.GetRandomNumber( ( 6  - iBleeding ), GRID_SIZE );
						iCY = HelperFunctions.GetRandomNumber( ( 6  - iBleeding ), GRID_SIZE );
						break;
					case 2:
						iCX = HelperFunctions.GetRandomNumber( ( 6  - iBleeding ), GRID_SIZE );
						iCY = HelperFunctions.GetRandomNumber( 0, 6 + iBleeding );
						break;
					case 3:
						iCX = HelperFunctions.GetRandomNumber( 0, 6 + iBleeding );
						iCY = HelperFunctions.GetRandomNumber( ( 6 - iBleeding ), GRID_SIZE ) ;
						break;
					}
				}while( m_bPlacement[iCX, iCY] == true );
				
				m_bPlacement[iCX, iCY] = true;
				// The dots of a color are split into thirds by shade: with 9 dots, j = 0 to 2 use
				// the first texture, 3 to 5 the second and 6 to 8 the third.
				if( j < iNum/3 )
				{
					m_Grid[iCX, iCY].renderer.material.SetTexture( "_MainTex", m_TexColorDots[iRandColor*3] );
				}else if( j < iNum/3*2 )
				{
					m_Grid[iCX, iCY].renderer.material.SetTexture( "_MainTex", m_TexColorDots[iRandColor*3+1] );
				}else{
					m_Grid[iCX, iCY].renderer.material.SetTexture( "_MainTex", m_TexColorDots[iRandColor*3+2] );
				}
				m_Grid[iCX, iCY].renderer.enabled = true;
			}

			iRandX0fromLeft++;
			if( iRandX0fromLeft >= iNumColors )
			{
				iRandX0fromLeft = 0;
			}

			// Slots wrap within the active range: an offset of 4, three colors and a start at 5
			// give slots 5, 6, 4.
			m_iInputAssignment[iRandY0fromTop] = iRandColor;
			m_Buttons[iRandY0fromTop].SetButtonIconTex( m_TexButtons[iRandColor] );

			iRandY0fromTop++;
			if( iRandY0fromTop >= ( iNumColors + m_iButtonOffset ) )
			{
				iRandY0fromTop = m_iButtonOffset;
			}

			// The next color's count is this count times the factor, truncated to an integer.
			iMaxNum = (int)( (float)iMaxNum * GetDecreasePercentage() );
		}
	}

	//Callback for events
	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		// The parameter is the slot index that CreateButtons stored as text.
		int iRelPos = Convert.ToInt32( strCallbackParam );
		m_iPressedButton = iRelPos;

		if( m_iInputAssignment[iRelPos] == m_iHighestColor )
		{
			m_bSuccess = true;
		}else{
			m_bFailure = true;
		}
	}
	
	//Setup
	void CreateGrid()
	{
		// The distance between the anchors is divided into 12 gaps for 13 dots per row and column.
		float fWidthPerDot  = ( m_AnchorBottom.position.x - m_AnchorTop.position.x ) / ( GRID_SIZE - 1 );
		float fHeightPerDot = ( m_AnchorBottom.position.y - m_AnchorTop.position.y ) / ( GRID_SIZE - 1 );
		
		m_Grid = new Transform[GRID_SIZE, GRID_SIZE];

		for( int i=0; i < GRID_SIZE; i++ )
		{
			Vector3 WidthPos;
			Vector3 HeigthPos = new Vector3( 0.0f, fHeightPerDot * i, 0.0f );

			for( int j=0; j < GRID_SIZE; j++ )
			{
				// i moves along y and j moves along x from the top anchor.
				WidthPos = new Vector3( fWidthPerDot * j, 0.0f, 0.0f ) + HeigthPos;

				m_Grid[i, j] = (Transform) Instantiate( m_Dot, m_AnchorTop.position + WidthPos, m_Dot.rotation );
				m_Grid[i, j].parent = m_RootObj.transform;
				m_Grid[i, j].renderer.enabled = false;

				//Create randomness in grid
				int iRandX = Math.Abs( (int)( fWidthPerDot*100.0f ) );
				float fX = ( m_Grid[i, j].position.x + ( HelperFunctions.GetRandomNumber( 0, iRandX ) - iRandX/2) / 300.0f );
				int iRandY = Math.Abs( (int)( fHeightPerDot*100.0f ) );
				float fY = ( m_Grid[i, j].position.y + ( HelperFunctions.GetRandomNumber( 0, iRandY ) - iRandY/2 ) / 300.0f );
				Vector3 position = new Vector3( fX, fY, -1 );
				m_Grid[i, j].position = position;

				// Every cell is registered once here, so the round's animations never need to be
				// refilled.
				m_FadeInDots.AddAnimObj(   m_Grid[i, j], false );
				m_FadeOutDots.AddAnimObj(  m_Grid[i, j], false );
				m_ScaleInDots.AddAnimObj(  m_Grid[i, j], false );
				m_ScaleOutDots.AddAnimObj( m_Grid[i, j], false );
			}
		}

		// Hides the template dot that the grid was cloned from.
		m_Dot.renderer.enabled = false;
	}

	void CreateButtons()
	{
		Transform ButtonIns;

		for( int i=0; i < MAX_BUTTONS; i++ )
		{
			ButtonIns = (Transform) Instantiate( m_Button, m_ButtonPos[i].position, m_ButtonPos[i].rotation );
			ButtonIns.parent = m_RootObj.transform;
			m_Buttons[i] = (ButtonScript) ButtonIns.GetComponent("ButtonScript");
			m_Buttons[i].m_CallbackComponent = this;
			// This index comes back as the callback parameter in ButtonDown.
			m_Buttons[i].m_strCallbackParam  = i.ToString();

			m_FadeInButtons.AddAnimObj(ButtonIns.transform, false);
			m_FadeOutButtons.AddAnimObj(ButtonIns.transform, false);

			m_ScaleInButtons.AddAnimObj(ButtonIns.transform, false);
			m_ScaleOutButtons.AddAnimObj(ButtonIns.transform, false);
		}
	}

	void ClearChallenge()
	{
		for( int i=0; i < GRID_SIZE; i++ )
		{
			for( int j=0; j < GRID_SIZE; j++ )
			{
				m_bPlacement[i, j] = false;
				// Hides every dot; DisplayDots turns on only the ones it places.
				m_Grid[i, j].renderer.enabled = false;
			}
		}

		for( int i=0; i < MAX_BUTTONS; i++ )
		{
			m_Buttons[i].SetVisible( false, false );
		}
	}
	
	public override void ShowAnswers()
	{
		// Marks every slot whose stored color equals the answer.
		for( int i=0; i < m_iInputAssignment.Length; i++ )
		{
			if( m_iInputAssignment[i] == m_iHighestColor )
			{
				m_Buttons[i].SetTrueFalseTex( true );
			}
		}
	}
}
