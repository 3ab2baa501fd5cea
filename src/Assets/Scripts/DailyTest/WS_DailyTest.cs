using UnityEngine;

public 	class WS_DailyTest : MonoBehaviour
{
	// the GamesChainScript object in the GamesList Scene in the menu
	private const string	WS_RUNTIME_SCRIP = "WS_GamesChainScript";
	private WS_GamesChainScript		m_RuntimeScript;
	public int				m_iGameIdent		=	-1;
	// the logic in order to load the games
	private GameSetupDisplay m_GameSetupDisplay;
	// here the first 6 games are stored because of the sort by category following categories
	private	int[]		Categories 			= new int[4];
	// in here the random numbers for the games out of the upper logic are stored
	private	int[]		Games				= new int[4];
	// icons of the games
	public 	Texture[]	m_GameIcons;
	public	Texture		m_CatIcon;
	// here the score gets stored at the end of each game
	private int[]		Score 				= new int[4];	
	// old trophy status	
	private int[]		m_oldTrophies		= new int[4];	
	// mode handling the result screen
	private bool		m_IsInResultScreenMode;
	private bool		m_bDailyTestActive		= false;
	private int 		m_PlayerRankWhenTestStarted	= 0;
	// profilehandler used for profile queries
	private const string	WS_PROFILE_HANDLER = "WS_ProfileHandler";
	
	// no of available games in the random generator
	private const	int		AVAILABLEGAMECNT = 6;
	private const 	string	CAT_DAILY = "cat_daily";
	private const	int		GAMESTOPLAY = 4;							
	
	
	
	public	void	AbortDailyTest()
	{
		m_bDailyTestActive = false;
	}
	
	private void CallResultScreen()
	{
		ResultScreenScript resultScreen = null;
		
		GameObject resultScreenRoot = GameObject.Find("ResultScreenRoot");
		if(resultScreenRoot != null)
		{
			resultScreen = (ResultScreenScript)(resultScreenRoot.GetComponent("ResultScreenScript"));
		}
		resultScreen.DisplayDailyTestResults(CreateGameChainResults(),m_PlayerRankWhenTestStarted);
	}

	
	
	private GamesChainResults CreateGameChainResults()
	{		
		GamesChainResults result = new GamesChainResults();
		for(int i=0;i<GAMESTOPLAY;i++)
		{
			result.m_GameIdent[i] = m_GameSetupDisplay.m_Categories[ Categories[i] ].GetGameIdent(Games[i]);
			result.m_GameIcons[i] = m_GameSetupDisplay.m_Categories[ Categories[i] ].GetGameIcon(Games[i]);
			result.m_GameScores[i] = Score[i];
			result.m_oldTrophyStatus[i] = m_oldTrophies[i];
		}
		return result;
	}
	
	
	
	public void Get4RandomGames()
	{		
		// get reference to runtime script
		if(m_RuntimeScript==null)
		{
			m_RuntimeScript = (WS_GamesChainScript)(GameObject.Find(WS_RUNTIME_SCRIP).GetComponent(WS_RUNTIME_SCRIP));
		}
		// get reference to game setup display
		if(m_GameSetupDisplay == null)
			m_GameSetupDisplay = (GameSetupDisplay) GameObject.Find("GamesListLogic").GetComponent("GameSetupDisplay");
		
		// reset variable
		m_IsInResultScreenMode = false;
		// clear the current session
		m_RuntimeScript.ClearSession();
		
		
		// categories of first six games because of sortation
		int[] cats = new int[] {  3 , 0 , 2 , 3 , 1 , 2} ;

			
		// get unique index for the first two games

		for(int i = 0 ; i <2; i++ )
		{
			bool	getAnotherValue;
			
			do
			{				
				// reset flag
				getAnotherValue = false ;
				
				int gameNr = HelperFunctions.GetRandomNumber( 0 , 11 );				
				gameNr>>=1;
				Categories	[ i ] = cats[ gameNr ] ;
				Games		[ i ] = gameNr;
												
				// word cloud cannot be translated to japanese!
				if ( ( gameNr == 4 ) && ( HelperFunctions.GetLocalization( ).GetLocaID()==10 ) )
					getAnotherValue = true;
								                                                    
				// Check if the two games are not the same
				else if( i == 1 && Categories[ 1 ] == Categories[ 0 ] )
				{
					getAnotherValue = true;					
				}
				
			}while( getAnotherValue == true );			
		}

		// get 2 more random games from main categories
		for(int i = 2 ; i <4; i++ )
		{
			// get category until it's unique
			int category;
			do
			{
				category = HelperFunctions.GetRandomNumber(0,AVAILABLEGAMECNT-2);
			}
			while(!CatIsUnique(i,category));
	
			// get game
			int game = HelperFunctions.GetRandomNumber(0,AVAILABLEGAMECNT);
			
			// set game
			Categories[ i ] = category ;
			Games[ i ] = game;
		}
		
		// the first two games always use category 4
		Categories[  0 ] = 4;
		Categories[  1 ] = 4;
		
		
		// make random
		for( int i = 0 ; i < ( 4 * GAMESTOPLAY ); i++ ) // swap repeatedly to randomize the order
		{
			int 	k = HelperFunctions.GetRandomNumber( 0 , 4 ) ;
			int 	l;
			
			do
			{			
				l = HelperFunctions.GetRandomNumber( 0 , 4 );
			}
			while ( k == l );
				
			int tmp2 = Games[ l ];
			Games[ l ] = Games[ k ] ;
			Games[ k ] = tmp2;
					
			tmp2 = Categories[ l ];				
			Categories[ l ] = Categories[ k ];
			Categories[ k ] = tmp2 ;	
			
		}
		
		
		// set up chosen games in runtime script
		for(int i=0; i<GAMESTOPLAY; i++)
		{
			string GameIdent = m_GameSetupDisplay.m_Categories[Categories[i]].GetGameIdent(Games[i]);
			string strCat = m_GameSetupDisplay.m_Categories[Categories[i]].m_strCategoryName;
			int iQuantity = m_GameSetupDisplay.m_Categories[Categories[i]].GetGameQuantity(
			                                                     m_GameSetupDisplay.m_Categories[Categories[i]].GetGameIdent(Games[i]));
			int iDifficulty = m_GameSetupDisplay.m_Categories[Categories[i]].GetGameDifficulty(
			                                                     m_GameSetupDisplay.m_Categories[Categories[i]].GetGameIdent(Games[i]));
			
			m_RuntimeScript.AddGameToSession(GameIdent,strCat,iDifficulty,iQuantity);
		}
	}
	
	// method to store the score for a game
	
	public	void 	SetScore(int iScore)
	{	
		if (m_RuntimeScript!=null)
			Score[m_RuntimeScript.GetIndex()] = iScore;
	}
	
	public	int GetAvgScore()
	{
		int result = 0;
		for(int i=0; i < Score.Length; i++)
			result += Score[ i ];
		return result;
	}
	
	// method to initialise the daily test procedure

	public 	void 	StartDailyTest()
	{
		Debug.LogError("dailytest started");
		if(m_bDailyTestActive)
		{
			Debug.LogError("WARNING: daily test already active, starting next game");
			NextDailyTest();
			return;
		}
		// get the random games
		Get4RandomGames();
		
		
		// get profile handler and get player rank before dt
		GameObject temp = GameObject.Find(WS_PROFILE_HANDLER);
		WS_ProfileHandler m_ProfileHandler=null;
		if(temp != null)
		{
			m_ProfileHandler = (WS_ProfileHandler)temp.GetComponent(WS_PROFILE_HANDLER);
		}
	 	if(m_ProfileHandler)
	 	{
	 		m_PlayerRankWhenTestStarted = m_ProfileHandler.GetRank();
			for( int i=0; i < GAMESTOPLAY; i++ )
			{
				m_oldTrophies[ i ] = m_ProfileHandler.getAchievedGameTrophy(m_RuntimeScript.GetGameIdent(i));
			}
		}
		
		// start the gameschaintyp
		m_RuntimeScript.StartSession(WS_STATE.WS_DAILY_TEST);
		
   		
	}
	
	// switches the games via GamesChainScript

	public void NextDailyTest()
	{
		//if the next game is the result screen
		
		//first call result screen
		if(m_IsInResultScreenMode)
		{
			CallResultScreen();
		}
		else
		{
			// switch the games!
			m_RuntimeScript.NextGame(WS_STATE.WS_DAILY_TEST);
		} 
		
		//then check for next game (set m_bDailyTestActive if it's false / this
		//method eases the duck interface logic when the dailytest is playing)
		if(!m_RuntimeScript.IsNextGame())
		{
			m_bDailyTestActive = false;
		}
	}

	public bool IsNextGame()
	{
		// see the other comments in the other scripts (eg GamesChainScript)
		bool retVal = m_RuntimeScript.IsNextGame();
		if(!retVal)
		{
			if(m_IsInResultScreenMode)
			{
				m_IsInResultScreenMode = false;
				return false;
			}
			m_IsInResultScreenMode = true;
			return true;
		}
		return retVal; 
	}
	
	// method to determine if the random number generated is already in the result array
	
	private bool NumberIsUnique(int compareTill, int number)
	{
		for(int i=0;i<compareTill;i++)
		{
			if(number == Games[i])
			{
				return false;
			}
		}
		return true;
	}
	
	private bool CatIsUnique(int compareTill, int number)
	{
		for(int i=0;i<compareTill;i++)
		{
			if(number == Categories[i])
			{
				return false;
			}
		}
		
		return true;
	}
}
