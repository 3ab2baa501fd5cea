using UnityEngine;
using System.Collections.Generic;

// Class for the Robo object.
public class CatchMeIfYouCanRobo{
	
	// position of the robo inside the root content
	private Vector3 m_RootPosition;
	// a duplicate of the root content
	private GameObject m_RoboGameObj; 
	// seconds between movements
	private float m_fWaitTillNextMove;
	// time in seconds we wait before next move
	private float m_fWaitTime = 0.5f;
	// field on which robo leaves the board
	private CatchMeIfYouCanPathfinder.Field m_End;
	// path for the robo
	private List<CatchMeIfYouCanPathfinder.Field> m_Path;
	// next index in our path
	private int m_iNextPathIdx;
	// is robo active
	public bool m_bRunning;
	// all tiles of the tile gameobject
	private GameObject[][] m_Tiles;
	// robo path completed
	private bool m_bCompleted;
	
	// start position x for all tiles
	private float fStartPosX;
	// start position y for all tiles
	private float fStartPosY;

	private Transform tEndPos;

	// factor for the gap between the tiles (image size / board size)
	private float m_fGap = 7.392f;
	
	// all sounds robo has
	public string[] 	m_strSounds = new string[3];
	// flag being set when robo is moving
	public bool			m_bWalking;
	
	private AnimPosition AnimMoveRobo;

	// pass all needed param
	public CatchMeIfYouCanRobo(GameObject RootTile, float fWaitTime, GameObject[][] Tiles, CatchMeIfYouCanPathfinder.Field Start, CatchMeIfYouCanPathfinder.Field End, List<CatchMeIfYouCanPathfinder.Field> Path, float fStartX, float fStartY, Transform MoveEndPos, float fRoboAniDuration)
	{
		// store important parameters
		m_fWaitTime = fWaitTime;
		m_End = End;
		m_Path = Path;
		m_Tiles = Tiles;
		
		// store start pos
		fStartPosX = fStartX;
		fStartPosY = fStartY;
		
		// store position of root content
		m_RootPosition = RootTile.transform.Find("Robo").transform.position;
		
		// store end position
		tEndPos = MoveEndPos;

		// calculate new robo position (start position x, y + offset * tile - board size / 2)
		Vector3 position = m_RootPosition;
		position.x += fStartPosX;
		position.y -= fStartPosY;
		position.x -= m_fGap * Start.m_X;
		position.y += m_fGap * Start.m_Y;
		
		// instantiate new content.
		m_RoboGameObj = (GameObject)Object.Instantiate(RootTile, position, RootTile.transform.rotation);
		
		// activate recursively
		HelperFunctions.ActivateRecursively(m_RoboGameObj.transform, true);
		// assign it to same parent as root one
		m_RoboGameObj.transform.parent = RootTile.transform.parent;
		// deactivate the end marker on this robo game object
		HelperFunctions.ActivateRecursively(m_RoboGameObj.transform.Find("EndMarker"), false);
		// deactivate tile of the robo content
		HelperFunctions.ActivateRecursively(m_RoboGameObj.transform.Find("Tile"), false);
	
		// get our move animation and store it for our use
		AnimMoveRobo = (AnimPosition)m_RoboGameObj.transform.Find("Robo/AnimMove_Robo").GetComponent("AnimPosition");
		// set duration according to sync with bgm
		AnimMoveRobo.m_fDuration = fRoboAniDuration;
		
		// get the tile script and set the state to robo
		Component roboState = m_RoboGameObj.GetComponent("TileScript");
		roboState.SendMessage("SetState", "robo");

		// deactivate root content
		HelperFunctions.ActivateRecursively(RootTile.transform, false);
	}
	
	// start robo
	public void Start()
	{
		// init sounds
		m_strSounds[0] = "bg_sfx_42_prof_footstep01";
        m_strSounds[1] = "bg_sfx_43_prof_footstep02";
        m_strSounds[2] = "bg_sfx_44_prof_footstep03";

		// initial robo index
		m_iNextPathIdx = 0;
		// timer to start robo
		m_fWaitTillNextMove = m_fWaitTime;
		// robo is now active
		m_bRunning = true;
	}

	// update robo for game frame
	public bool Update(float fDeltaTime, bool bIsPaused)
	{
		bool bRunning = true;
		// if robo is running we move our robo character and highlight fields
		if(m_bRunning)
		{
			// decrement time till next move
			m_fWaitTillNextMove -= fDeltaTime;
			// if time is up
			if(m_fWaitTillNextMove <= 0.0f)
			{
				// calculate the new position of the robo game object
				Vector3 position = m_RootPosition;
				position.x += fStartPosX;
				position.y -= fStartPosY;
				
				// if robo thinks he is not completed and there still positions in the path
				if(!m_bCompleted && m_iNextPathIdx < m_Path.Count)
				{
					// move to the next path tile (position x, y + offset * tile - board size / 2)
					position.x -= m_fGap * m_Path[m_iNextPathIdx].m_X;
					position.y += m_fGap * m_Path[m_iNextPathIdx].m_Y;
					
					tEndPos.localPosition = position;
					
					Vector3 newposition = position;
					newposition.z = -1.0f;
					// set the new tile position above the other tiles so we can see the move
					m_Tiles[m_Path[m_iNextPathIdx].m_Y][m_Path[m_iNextPathIdx].m_X].transform.position = newposition;
					
					// get state of the next current tile state
					Component nextField = m_Tiles[m_Path[m_iNextPathIdx].m_Y][m_Path[m_iNextPathIdx].m_X].GetComponent("TileScript");
					
				    AnimMoveRobo.m_StartPos = m_RoboGameObj.transform;
					AnimMoveRobo.m_EndPos.position = tEndPos.localPosition;
					
					// if not paused, play animation and set the current state to highlighted
					if( !bIsPaused )
					{
						// start walking sound and play only if not running
						if(!m_bWalking)
						{
							// get random walking sound
							int idx = HelperFunctions.GetRandomNumber(0, m_strSounds.Length);
							// play sound
							SoundManager.Play(m_strSounds[idx], true);
							// set flag that we are walking
							m_bWalking = true;	
						}

						AnimMoveRobo.StartAnimation();
						nextField.SendMessage("SetState",  "highlighted100");
					
						// increment path
						++m_iNextPathIdx;
											
						// set next timer to 'wait till next move'
						m_fWaitTillNextMove = m_fWaitTime;
					}
				}
				// path finished, but end not reached yet
				else if(!m_bCompleted)
				{
					// move to end position
					position.x -= m_fGap * m_End.m_X;
					position.y += m_fGap * m_End.m_Y;
					
					tEndPos.localPosition = position;
					
					AnimMoveRobo.m_StartPos = m_RoboGameObj.transform;
					AnimMoveRobo.m_EndPos.position = tEndPos.localPosition;
					
					AnimMoveRobo.StartAnimation();
					// set end flag
					m_bCompleted = true;
					// set new timer
					m_fWaitTillNextMove = m_fWaitTime;
				}
				// end reached and delay over
				else
				{
					// robo finished
					m_bRunning = false;
					bRunning = false;
					
					// remove game object from game
					Object.Destroy(m_RoboGameObj);
					
					// stop all sounds
					for(int i = 0; i < m_strSounds.Length; ++i)
					{
						SoundManager.StopSound(m_strSounds[i]);
					}
					// reset walking flag
					m_bWalking = false;
				}
			}
		}
		return bRunning;	
	}
}
