/*
 * A memory game in which a camera walks a generated route and the player must recall which way it
 * turned. NextChallenge builds m_iMaxWaypoints site waypoints plus one home waypoint. Each site
 * gets a turn direction and a texture, drawn either from the plain obstacle set or as a pair of
 * similar textures. Update waits for each camera clip to finish and then calls PositionReached,
 * which plays the next clip, reveals the next site and hides the previous one. After home is
 * reached, CreateQuestion shows one site's question texture and stores that site's direction as
 * the answer, and ButtonDown grades the pressed button against it.
 */
using System.Collections.Generic;

public class Mem_Way_Home : GameLogicBase 
{
	/// <summary>
	/// Ties one spawned obstacle and its reflection to the direction the camera walks while that
	/// obstacle is shown, and to the texture used for it in the question.
	/// </summary>
	private class Waypoint
	{
		/// <summary>
		/// Direction codes are 0 for straight, 1 for left and 2 for right; CreateWaypoint keeps two
		/// consecutive waypoints from sharing a code.
		/// </summary>
		public int						m_iWPPreviousDirection;
		public int						m_iWPNextDirection;
		public UnityEngine.Transform	m_WPObstacle;
		public UnityEngine.Texture		m_WPSiteTex;
		UnityEngine.Texture				m_WPQuestionTex;
		public UnityEngine.Transform	m_WPReflection;
		public UnityEngine.Vector3		m_vWPPosition;
		AnimFading						m_FadeScript;
		AnimRotation					m_RotationScript;
		AnimRotation					m_RotationScriptReflection;
		public Waypoint(UnityEngine.Vector3 vPosition,
						int iPreviousDirection,
						int iNextDirection,
						UnityEngine.Transform Obstacle,
						UnityEngine.Texture SiteTex,
						UnityEngine.Texture QuestionTex,
						AnimFading FadeScript,
						AnimRotation RotationScript,
						AnimRotation RotationReflection,
						UnityEngine.Transform Reflection)
		{
			m_vWPPosition					= vPosition;
			m_iWPPreviousDirection			= iPreviousDirection;
			m_iWPNextDirection				= iNextDirection;
			m_WPObstacle					= Obstacle;
			m_WPSiteTex						= SiteTex;
			m_WPQuestionTex					= QuestionTex;
			m_FadeScript					= FadeScript;
			m_RotationScript				= RotationScript;
			m_RotationScriptReflection		= RotationReflection;
			m_WPReflection					= Reflection;
		}
		/// <summary>
		/// The site texture goes onto the obstacle's _MainTex and onto the reflection's _MainTex
		/// and _Mask, so the reflection mirrors the same picture; destroyed objects test false and
		/// are skipped.
		/// </summary>
		public void SetTexture()
		{
			//if wayPoint still exists
			if((bool)m_WPObstacle && (bool)m_WPObstacle.renderer)
			{
				m_WPObstacle.renderer.material.SetTexture ("_MainTex", m_WPSiteTex);
				m_WPReflection.renderer.material.SetTexture ("_MainTex", m_WPSiteTex);
				m_WPReflection.renderer.material.SetTexture ("_Mask", m_WPSiteTex);
			}
		}
		public UnityEngine.Texture GetQuestionTexture ()
		{
			return m_WPQuestionTex;
		}
		/// <summary>
		/// Hiding only disables both renderers, while showing also registers both transforms with
		/// the shared fade and rotation scripts and restarts them, so each reveal animates again.
		/// </summary>
		public void SetVisible(bool b)
		{
			//if wayPoint still exists
			if((bool)m_WPObstacle && (m_WPObstacle.renderer != null))
			{				
				m_WPObstacle.renderer.enabled = b;				
				m_WPReflection.renderer.enabled = b;
				
				if(b)
				{
					m_FadeScript.AddAnimObj(m_WPObstacle, true);
					m_FadeScript.AddAnimObj(m_WPReflection, true);
					m_RotationScript.AddAnimObj(m_WPObstacle , true);
					m_RotationScriptReflection.AddAnimObj(m_WPReflection, true);
					m_RotationScript.StartAnimation();
					m_RotationScriptReflection.StartAnimation();
					m_FadeScript.StartAnimation();
					SoundManager.Play ("bg_sfx_16_ui_popout");
				} 
			}
		}
	};
	
	/// <summary>
	/// Clip names looked up in the follow camera's Animation component; PositionReached plays
	/// FOREWARD, LEFT or RIGHT for direction codes 0, 1 and 2, and HOME for the last waypoint.
	/// </summary>
	private const string LEFT		= "left";
	private const string RIGHT		= "right";
	private const string FOREWARD	= "straight";
	private const string HOME		= "home";
	
	public UnityEngine.Camera m_FollowCam;
	public UnityEngine.Transform m_BG;
	public UnityEngine.Texture[] m_AlphaTexturesBG = new UnityEngine.Texture[2];
	public UnityEngine.Transform m_FG;
	public UnityEngine.Texture[] m_AlphaTexturesFG = new UnityEngine.Texture[2];
	/// <summary>
	/// List position drawn for the previous plain-texture waypoint; the next plain draw retries
	/// while it hits the same position.
	/// </summary>
	int m_iOldRandTexture = -1;
	/// <summary>
	/// Counts SpawnObstacle calls and is reset to 0 by NextChallenge.
	/// </summary>
	int m_iObstacleCnt;

	public UnityEngine.Transform m_Obstacle;
	public UnityEngine.Transform m_Reflection;
	public UnityEngine.Transform m_LeftSitePosition;
	public UnityEngine.Transform m_RightSitePosition;
	public UnityEngine.Transform m_HousePosition;

	/// <summary>
	/// Candidate indices into m_ObstacleTex and m_SimilarObstacle1Tex, refilled by FillTextures
	/// each round; an index is removed once it is used, so a texture appears at most once per
	/// route.
	/// </summary>
	List<int> m_ObstacleTexList;
	List<int> m_SimilarObstacle1TexList;
	public UnityEngine.Texture[] m_ObstacleTex;
	public UnityEngine.Texture[] m_SimilarObstacle1Tex;
	public UnityEngine.Texture[] m_SimilarObstacle2Tex;
	public UnityEngine.Texture[] m_QuestionTex;
	public UnityEngine.Texture[] m_QuestionSimilar1Tex;
	public UnityEngine.Texture[] m_QuestionSimilar2Tex;

	/// <summary>
	/// A queue of the second halves of started similar pairs, with the matching question textures
	/// in m_SimilarQuestionTextureList; both lists are always added to and removed from at the same
	/// index.
	/// </summary>
	List<UnityEngine.Texture>	m_SimilarTextureList;
	List<UnityEngine.Texture>	m_SimilarQuestionTextureList;
	List<Waypoint> m_Waypoint;
	/// <summary>
	/// The index of the waypoint PositionReached handles next. Values 0 to m_iMaxWaypoints-1 are
	/// sites, m_iMaxWaypoints is home, and m_iMaxWaypoints+1 starts the question.
	/// </summary>
	int m_iWaypoint;
	int m_iMaxWaypoints;
	int m_iNextDirection;
	int m_iPreviousDirection;

	public UnityEngine.Transform m_ButtonLeft;
	public UnityEngine.Transform m_ButtonMiddle;
	public UnityEngine.Transform m_ButtonRight;
	/// <summary>
	/// Direction code of the asked waypoint, which matches the callback of the correct button: "0"
	/// middle, "1" left, "2" right.
	/// </summary>
	int m_iCorrectAnswer;
	/// <summary>
	/// The number of similar pairs the route should contain, read from the "similarity" gameplay
	/// parameter; 0 or less uses plain textures only.
	/// </summary>
	int m_iSimilarObstalces;
	
	public UnityEngine.Transform m_TextField;
	public UnityEngine.TextMesh m_QuestionText;
	public UnityEngine.Transform m_AncorAnswer;
	public UnityEngine.Transform m_QuestionObject;
	private bool m_bMoving;
	private bool m_bTimerRunning;
	private float m_fAnimationVelocity;

	public AnimFading m_AnimFadeInScript;
	public AnimRotation m_AnimRotationScript;
	public AnimRotation m_AnimRotationReflScript;
	
	// public variables
	public AnimFading m_AnimFadeOutScript_Qst;
	public AnimScaling m_AnimScaleOutScript_Qst;
	public AnimScaling m_AnimFadeOutScript_QstText;
	public AnimFading m_AnimFadeInScript_Btn;
	public AnimFading m_AnimFadeOutScript_Btn;
	public AnimScaling m_AnimScaleInScript_Btn;
	public AnimScaling m_AnimScaleOutScript_Btn;

	public UnityEngine.Transform m_Root;
	public static string s_bird8 = "5BYfu";
	bool m_bWalkSound;
	/// <summary>
	/// Pause stores m_bMoving here and Resume restores it, so the walk continues only if it was
	/// running when paused.
	/// </summary>
	private bool m_bMovingBeforePause;
	
	
	/// <summary>
	/// Polls the follow camera. When a clip has finished while the walk is active, it advances to
	/// the next waypoint. Clearing m_bMoving stops this polling.
	/// </summary>
	void Update()
	{
		if(m_bMoving && m_FollowCam.animation.isPlaying == false)
		{
			PositionReached();
		}
	}

	/// <summary>
	/// Setting every clip's speed to 0 freezes the camera, and clearing m_bMoving keeps Update from
	/// treating the frozen clip as finished.
	/// </summary>
	public override void Pause()
	{
		foreach(UnityEngine.AnimationState state in m_FollowCam.animation)
		{
			state.speed = 0.0f;
		}
		m_bMovingBeforePause = m_bMoving;
		m_bMoving = false;
		SoundManager.StopSound ("bg_sfx_30_tg_walk");
		m_bWalkSound = false;
		if(m_TimerScript != null)
		{m_TimerScript.PauseTimer();}
	}

	/// <summary>
	/// Every clip is set to the round's velocity, not to its own earlier speed; the timer resumes
	/// only if a question had started it.
	/// </summary>
	public override void Resume()
	{
		foreach(UnityEngine.AnimationState state in m_FollowCam.animation)
		{
			state.speed = m_fAnimationVelocity;
		}
		m_bMoving = m_bMovingBeforePause;
		if(m_TimerScript != null && m_bTimerRunning)
		m_TimerScript.ResumeTimer ();
	}

	/// <summary>
	/// The lists must exist before NextChallenge, because CleanUp and FillTextures use them without
	/// null checks.
	/// </summary>
	public override void PrepareGame()
	{
		m_Waypoint				= new List<Waypoint>();
		m_ObstacleTexList		= new List<int>();
		m_SimilarTextureList	= new List<UnityEngine.Texture>();
		m_SimilarQuestionTextureList = new List<UnityEngine.Texture>();
		m_SimilarObstacle1TexList = new List<int>();
		SetInput(false);
	}

	public override void StartGame()
	{
		NextChallenge ();
	}
	
	/// <summary>
	/// An index is valid from 0 to m_ObstacleTex.Length-1; an empty slot is logged and returns
	/// null.
	/// </summary>
	public UnityEngine.Texture GetTex (int iRandomTex)
	{
		if (m_ObstacleTex [iRandomTex] != null)
		{
			return m_ObstacleTex [iRandomTex];
		} 
		else 
		{
			Debug.Log ("GetTex error: iRandomColor");
			return null;
		}
	}

	/// <summary>
	/// Appends rather than replaces, so CleanUp must clear the lists first or indices would repeat
	/// across rounds.
	/// </summary>
	private void FillTextures()
	{
		for (int i = 0; i < m_ObstacleTex.Length; i++)
		{
			m_ObstacleTexList.Add (i);
		}
		for (int i = 0; i < m_SimilarObstacle1Tex.Length; i++)
		{
			m_SimilarObstacle1TexList.Add (i);
		}
	}

	/// <summary>
	/// Resets the round, builds a new route and sets m_bMoving. The first PositionReached then runs
	/// on the next Update, because the camera is not playing at that point.
	/// </summary>
	public override void NextChallenge()
	{
		m_bTimerRunning = false;
		m_bTimerDefaultStartUp = false;
		m_bWalkSound = false;
		// Resets camera clip speeds and the timer state left over from a pause. Its restoring of
		// m_bMoving is overridden further down.
		Resume ();
		m_bTimerDefaultStartUp = false;
		SetAlphaMask (m_AlphaTexturesBG[0]);
		m_BG.renderer.material.mainTexture = m_AlphaTexturesBG [0];
		m_FG.renderer.material.mainTexture = m_AlphaTexturesFG [0];
		m_QuestionText.renderer.enabled = false;
		m_TextField.renderer.enabled = true;
		UnityEngine.TextMesh txt = (UnityEngine.TextMesh)m_TextField.GetComponent ("TextMesh");
		txt.text = HelperFunctions.GetLocalization ().GetLocalized ("welcomeMsg", m_strGameIdent);
		// The previous round's obstacles and reflections are destroyed before new ones are
		// spawned, and the index lists are emptied before FillTextures refills them.
		CleanUp();
		FillTextures();
		m_TextField.BroadcastMessage("StartAnimation");

		m_QuestionObject.renderer.enabled = false;
		ButtonScript btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
		btnScript.SetVisible(false, false);
		btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
		btnScript.SetVisible(false, false);
		btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
		btnScript.SetVisible(false, false);

		m_iNextDirection		= -1;
		m_iPreviousDirection	= -1;
		m_iWaypoint				= 0;
		m_iObstacleCnt			= 0;
		m_iCorrectAnswer		= -1;
		m_bMoving				= true;
		SetInput (false);
		// Route length, similar pair count and camera clip speed come from the gameplay table for
		// the current game and difficulty.
		m_iMaxWaypoints			= System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "waypoints"));
		m_iSimilarObstalces		= System.Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "similarity"));
		m_fAnimationVelocity	= (float)System.Convert.ToDouble(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "velocity"));

		// Creates sites 0 to m_iMaxWaypoints-1 in order, so each list position equals its waypoint
		// index; the extra call afterwards adds home at index m_iMaxWaypoints.
		for(int i = 0; i < m_iMaxWaypoints; i++)
		{
			CreateWaypoint(i);
		}

		CreateWaypoint (m_iMaxWaypoints);
	}
	
	/// <summary>
	/// Swaps to the second background and foreground textures, then shows the question, one site's
	/// question texture and the three answer buttons with fade and scale-in animations.
	/// </summary>
	void CreateQuestion()
	{
		SoundManager.StopSound ("bg_sfx_30_tg_walk");
		m_TextField.renderer.enabled = false;
		SetAlphaMask (m_AlphaTexturesBG[1]);
		m_BG.renderer.material.mainTexture = m_AlphaTexturesBG [1];
		m_FG.renderer.material.mainTexture = m_AlphaTexturesFG [1];
		
		// Draws a waypoint index from 0 up to the route length; the same index gives both the
		// picture shown and the stored answer.
		int		iRandomOption = HelperFunctions.GetRandomNumber (0, m_iMaxWaypoints);
		string	strQuestion = HelperFunctions.GetLocalization ().GetLocalized ("question", m_strGameIdent);
		strQuestion = HelperFunctions.SplitString (strQuestion, 30);
		m_QuestionText.renderer.enabled = true;
		m_QuestionText.text = string.Empty;
		m_QuestionText.text = strQuestion;
		m_QuestionObject.renderer.material.SetTexture ("_MainTex", m_Waypoint [iRandomOption].GetQuestionTexture());
		m_QuestionObject.renderer.enabled = true;
		m_QuestionObject.BroadcastMessage ("StartAnimation");
		m_TextField.BroadcastMessage("StartAnimation");

		ButtonScript btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
		btnScript.SetVisible(true, true);
		btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
		btnScript.SetVisible(true, true);
		btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
		btnScript.SetVisible(true, true);

		m_AnimFadeInScript_Btn.AddAnimObj (m_ButtonLeft,true);
		m_AnimFadeInScript_Btn.AddAnimObj (m_ButtonMiddle,true);
		m_AnimFadeInScript_Btn.AddAnimObj (m_ButtonRight,true);
		m_AnimScaleInScript_Btn.AddAnimObj (m_ButtonLeft,true);
		m_AnimScaleInScript_Btn.AddAnimObj (m_ButtonMiddle,true);
		m_AnimScaleInScript_Btn.AddAnimObj (m_ButtonRight,true);
		m_AnimFadeInScript_Btn.StartAnimation ();
		m_AnimScaleInScript_Btn.StartAnimation ();

		// The correct answer is the direction of the clip that was played while that site was
		// revealed, because PositionReached picks the clip from the same waypoint's
		// m_iWPNextDirection.
		m_iCorrectAnswer = m_Waypoint [iRandomOption].m_iWPNextDirection;
	}

	/// <summary>
	/// Spawns the obstacle and reflection for one waypoint, picks its direction and textures, and
	/// stores it hidden. It must be called with indices 0, 1, 2 and so on in order, because
	/// m_iPreviousDirection and the pair bookkeeping depend on m_Waypoint.Count.
	/// </summary>
	void CreateWaypoint(int iWaypoint)
	{		
		int		iRandom				= -1;
		int		iRandomColorTex		= -1;
		UnityEngine.Transform obstacleObj				= null;
		UnityEngine.Transform reflectionObj				= null;
		UnityEngine.Texture		obstacleTex				= null;
		UnityEngine.Texture		QuestionTex				= null;

		//set next direction
		do
		{
			// Below 34 picks straight, 34 to 66 picks left and above 66 picks right. A pick equal
			// to the previous direction leaves m_iNextDirection unchanged and equal to
			// m_iPreviousDirection, so the loop redraws. Example: previous 1 and draw 50 repeat,
			// then draw 10 gives 0. On the first waypoint the previous value is -1, so any draw
			// ends the loop.
			iRandom = HelperFunctions.GetRandomNumber (0, 99);
			if (iRandom < 34)
				{m_iNextDirection = 0;}
			else if (iRandom > 33 && iRandom < 67 && m_iPreviousDirection != 1)
				{m_iNextDirection = 1;}
			else if (iRandom > 66 && m_iPreviousDirection != 2)
				{m_iNextDirection = 2;}
		}while(m_iNextDirection == m_iPreviousDirection);

		//Spawn Prefab
		obstacleObj = (UnityEngine.Transform)UnityEngine.Object.Instantiate( m_Obstacle, m_Obstacle.position, m_Obstacle.rotation );
		reflectionObj = (UnityEngine.Transform)UnityEngine.Object.Instantiate( m_Reflection, m_Reflection.position, m_Reflection.rotation );
		obstacleObj.parent = m_Root;
		reflectionObj.parent = m_Root;


		// Draws start at position 1, so the entry at position 0 is never taken here and stays free
		// for the home waypoint; the question texture index is shifted by one to match.
		if(m_iSimilarObstalces <= 0 && iWaypoint < m_iMaxWaypoints)
		{
			//just take a tex from obstacle list
			iRandomColorTex = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
			int iSaveGuard = 0;
			while(iRandomColorTex == m_iOldRandTexture)
			{
				iRandomColorTex = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
				iSaveGuard++;
				if(iSaveGuard > 1000) //save guard
				{
					break;
				}
			}
			m_iOldRandTexture = iRandomColorTex;
			obstacleTex = GetTex(m_ObstacleTexList[iRandomColorTex]); 
			QuestionTex = m_QuestionTex[m_ObstacleTexList[iRandomColorTex]-1]; //-1 because first entry in m_Obstacle is dummy!!!
			m_ObstacleTexList.RemoveAt(iRandomColorTex);
		}
		else if(m_iSimilarObstalces > 0 && iWaypoint < m_iMaxWaypoints)
		{
			// Counts slots that are not yet reserved for completing pairs. Example with 4
			// waypoints and 1 pair: waypoints 0 and 1 give 2 and 1, so they may be plain. Waypoint
			// 2 gives 0, and an empty queue forces a pair start. Waypoint 3 gives 4-0-3-1=0, and
			// with 0 left slots it takes the queued half.
			int iTmpRest = m_iMaxWaypoints - 2*(m_iSimilarObstalces - m_SimilarTextureList.Count) - m_Waypoint.Count - m_SimilarTextureList.Count;
			//restriction because of guarenteed number of similiar sites
			if(iTmpRest > 0)
			{
				int iChance = HelperFunctions.GetRandomNumber(0, 100);
				//get random tex from obstacle list
				if(iChance < 50 || m_SimilarTextureList.Count >= m_iSimilarObstalces)
				{
					iRandomColorTex = HelperFunctions.GetRandomNumber(1, m_ObstacleTexList.Count);
					obstacleTex = GetTex(m_ObstacleTexList[iRandomColorTex]); 
					QuestionTex = m_QuestionTex[m_ObstacleTexList[iRandomColorTex]-1]; //-1 because first entry in m_Obstacle is dummy!!!
					m_ObstacleTexList.RemoveAt(iRandomColorTex);
				}
				//add a pair of similar pics
				else
				{
					iRandomColorTex = HelperFunctions.GetRandomNumber(0, m_SimilarObstacle1TexList.Count);
					obstacleTex   = m_SimilarObstacle1Tex[m_SimilarObstacle1TexList[iRandomColorTex]];
					QuestionTex   = m_QuestionSimilar1Tex[m_SimilarObstacle1TexList[iRandomColorTex]];
					m_SimilarTextureList.Add(m_SimilarObstacle2Tex[m_SimilarObstacle1TexList[iRandomColorTex]]);
					m_SimilarQuestionTextureList.Add(m_QuestionSimilar2Tex[m_SimilarObstacle1TexList[iRandomColorTex]]);
					m_SimilarObstacle1TexList.RemoveAt(iRandomColorTex);
				}
			}
			else
			{
				//check if there is some points left to place similar pics in queue
				int iTmpLeft = m_iMaxWaypoints - m_Waypoint.Count - m_SimilarTextureList.Count;
				// Once no free slots remain, a new pair may still start only while more slots are
				// left than the pair count, or when the queue is empty. Otherwise the queued
				// halves fill the remaining waypoints.
				if(iTmpLeft > m_iSimilarObstalces || m_SimilarTextureList.Count == 0)
				{
					int iChance = HelperFunctions.GetRandomNumber(0, 100);
					//get random tex from obstacle list
					if(iChance < 50 || m_SimilarTextureList.Count == 0)
					{
						iRandomColorTex = HelperFunctions.GetRandomNumber(0, m_SimilarObstacle1TexList.Count);
						obstacleTex   = m_SimilarObstacle1Tex[m_SimilarObstacle1TexList[iRandomColorTex]];
						QuestionTex   = m_QuestionSimilar1Tex[m_SimilarObstacle1TexList[iRandomColorTex]];
						m_SimilarTextureList.Add(m_SimilarObstacle2Tex[m_SimilarObstacle1TexList[iRandomColorTex]]);
						m_SimilarQuestionTextureList.Add(m_QuestionSimilar2Tex[m_SimilarObstacle1TexList[iRandomColorTex]]);
						m_SimilarObstacle1TexList.RemoveAt(iRandomColorTex);
					}
					//get out of queue
					else
					{
						iRandomColorTex = HelperFunctions.GetRandomNumber(0, m_SimilarTextureList.Count);
						obstacleTex = m_SimilarTextureList[iRandomColorTex];
						QuestionTex = m_SimilarQuestionTextureList[iRandomColorTex];
						m_SimilarTextureList.RemoveAt(iRandomColorTex);
						m_SimilarQuestionTextureList.RemoveAt(iRandomColorTex);
					}
				}
				else
				{
					iRandomColorTex = HelperFunctions.GetRandomNumber(0, m_SimilarTextureList.Count);
					obstacleTex = m_SimilarTextureList[iRandomColorTex];
					QuestionTex = m_SimilarQuestionTextureList[iRandomColorTex];
					m_SimilarTextureList.RemoveAt(iRandomColorTex);
					m_SimilarQuestionTextureList.RemoveAt(iRandomColorTex);
				}
			}
		}
		// Home always shows the entry at position 0 of the obstacle list; its question texture
		// stays null.
		if(iWaypoint == m_iMaxWaypoints)
		{
			//get first tex
			obstacleTex = GetTex(m_ObstacleTexList[0]);
		}

		//assign obstacles to waypoints
		if(iWaypoint == m_iMaxWaypoints)
		{
			// The position and reflection passed here are the template's; SpawnObstacle moves the
			// pair to a side or to the house when it is revealed.
			m_Waypoint.Add (new Waypoint (m_Obstacle.position, 
			                              m_iPreviousDirection, 
			                              m_iNextDirection,
			                              obstacleObj,
			                              obstacleTex,
			                              QuestionTex,
			                              m_AnimFadeInScript,
			                              m_AnimRotationScript,
			                              m_AnimRotationReflScript, 
			                              reflectionObj
			                              ));
		}
		else
		{
			m_Waypoint.Add (new Waypoint (m_Obstacle.position, 
			                              m_iPreviousDirection, 
			                              m_iNextDirection,
			                              obstacleObj,
			                              obstacleTex,
			                              QuestionTex,
			                              m_AnimFadeInScript,
			                              m_AnimRotationScript,
			                              m_AnimRotationReflScript,
			                              reflectionObj));
		}
		
		//reset memory
		m_iPreviousDirection = m_iNextDirection;
		
		//never show
		m_Waypoint[iWaypoint].SetVisible(false);
	}
	
	/// <summary>
	/// Advances one waypoint per finished clip: it plays the clip toward the current waypoint,
	/// places and reveals its obstacle, and hides the one before. The walk sound starts once per
	/// round.
	/// </summary>
	void PositionReached()
	{
		if(m_Waypoint.Count > 0)
		{
			if(!m_bWalkSound)
			{
				SoundManager.Play ("bg_sfx_30_tg_walk",true);
				m_bWalkSound = true;
			}
			m_bMoving = true;

			// This is reached one step after home. It opens the question, enables input and starts
			// the timer once, then clears m_bMoving and returns without advancing, which ends the
			// walk.
			if(m_iWaypoint >= m_iMaxWaypoints +1)
			{
				CreateQuestion();
				SetInput(true);
				if(m_TimerScript != null)
				{m_TimerScript.FadeTimerIn();}
				if(!m_bTimerRunning)
				{
					StartTimer();
					m_bTimerRunning = true;
				}
				m_bMoving = false;
				return;
			}

			// Home uses the HOME clip and the house position, and hides the last site.
			if(m_iWaypoint == m_iMaxWaypoints)
			{
				m_FollowCam.animation[HOME].speed = m_fAnimationVelocity;
				m_FollowCam.animation.Rewind(HOME);
				m_FollowCam.animation.Sample();
				m_FollowCam.animation.Play (HOME);
				SpawnObstacle(m_Waypoint[m_iWaypoint].m_WPObstacle);
				m_Waypoint[m_iWaypoint].SetTexture();
				m_Waypoint[m_iWaypoint-1].SetVisible(false);
			}
			else if(m_iWaypoint > 0)
			{m_Waypoint[m_iWaypoint-1].SetVisible(false);}

			//new site
			if(m_iWaypoint < m_iMaxWaypoints)
			{
				// Each clip is rewound and sampled at its first frame before playing, so the
				// camera starts the leg from the clip's start pose.
				switch(m_Waypoint[m_iWaypoint].m_iWPNextDirection)
				{
				case 0:
					m_FollowCam.animation[FOREWARD].speed = m_fAnimationVelocity;
					m_FollowCam.animation.Rewind(FOREWARD);
					m_FollowCam.animation.Sample();
					m_FollowCam.animation.Play (FOREWARD);
					break;
				case 1:
					m_FollowCam.animation[LEFT].speed = m_fAnimationVelocity;
					m_FollowCam.animation.Rewind(LEFT);
					m_FollowCam.animation.Sample();
					m_FollowCam.animation.Play (LEFT);
					break;
				case 2:
					m_FollowCam.animation[RIGHT].speed = m_fAnimationVelocity;
					m_FollowCam.animation.Rewind(RIGHT);
					m_FollowCam.animation.Sample();
					m_FollowCam.animation.Play (RIGHT);
					break;
				default:
					Debug.Log ("PositionReached error: m_iNextDirection");
					return;
				}
				SpawnObstacle(m_Waypoint[m_iWaypoint].m_WPObstacle);
				m_Waypoint[m_iWaypoint].SetTexture();
			}
			// Incremented only after the clip has started; the question branch and an unknown
			// direction return before this.
			m_iWaypoint++;
		}
	}

	/// <summary>
	/// Maps the callback to a direction code, stops the timer and marks the correct button true. On
	/// a wrong answer, it also marks the pressed button false before reporting the result and
	/// disabling input.
	/// </summary>
	public override void ButtonDown( string strIdent, string strCallback )
	{ 
		Debug.Log ("ButtonDown: " + strIdent);
		int iAnswer = -1;
		// Any other callback leaves iAnswer at -1, which never equals a direction code set by
		// CreateQuestion.
		if(string.Compare(strCallback, "1") == 0)
			{iAnswer = 1;}
		else if(string.Compare (strCallback, "0") == 0)
			{iAnswer = 0;}
		else if(string.Compare (strCallback, "2") == 0)
			{iAnswer = 2;}

		if(m_TimerScript != null)
		{
			m_TimerScript.StopTimer();
		}
		m_bTimerRunning= false;
		// The button for the correct code is chosen with the same mapping as ShowAnswers: 0
		// middle, 1 left, 2 right.
		if (iAnswer == m_iCorrectAnswer)
		{
			//figure out objects where TrueFalseQuestionTex::TrueFalseTex has to be called
			ButtonScript btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
			if (m_iCorrectAnswer == 0)
			{
				btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
			}
			else if(m_iCorrectAnswer == 1)
			{
				btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
			}
			else if(m_iCorrectAnswer == 2)
			{
				btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
			}

			//call TrueFalseQuestionTex::TrueFalseTex
			btnScript.SetTrueFalseTex(true);

			//give user information that he has answered right
			ChallengeCompleted( true, true );
			SetInput(false);
			
		}
		else
		{
			//figure out objects where TrueFalseQuestionTex::TrueFalseTex has to be called
			ButtonScript btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
			if (m_iCorrectAnswer == 0)
			{
				btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
			}
			else if(m_iCorrectAnswer == 1)
			{
				btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
			}
			else if(m_iCorrectAnswer == 2)
			{
				btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
			}
			
			//call TrueFalseQuestionTex::TrueFalseTex
			btnScript.SetTrueFalseTex(true);
			
			// The variable is reused for the pressed button, so the correct button keeps its true
			// texture and the pressed one gets false.
			if(iAnswer == 0)
			{
				btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
			}
			else if(iAnswer == 1)
			{
				btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
			}
			else if(iAnswer == 2)
			{
				btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
			}
			
			btnScript.SetTrueFalseTex(false);
			
			//give user information that he has answered wrong
			ChallengeCompleted( false, true );
			SetInput(false);
		}
	}
	
	public override void ButtonRelease( string strIdent, string strCallback )
	{
		
	}

	/// <summary>
	/// Destroys every spawned obstacle and reflection, empties the texture and pair lists, and
	/// resets all three button textures. Waypoint objects must still be live, because each
	/// m_WPObstacle is dereferenced.
	/// </summary>
	void CleanUp()
	{
		for(int i = 0; i < m_Waypoint.Count; i++)
		{
			Destroy(m_Waypoint[i].m_WPObstacle.gameObject);
			Destroy(m_Waypoint[i].m_WPReflection.gameObject);
		}
		m_ObstacleTexList.Clear();
		m_Waypoint.Clear ();
		m_SimilarTextureList.Clear();
		m_SimilarObstacle1TexList.Clear();
		m_SimilarQuestionTextureList.Clear();

		ButtonScript btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
		btnScript.SetNormalTex();

			btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
			btnScript.SetNormalTex();

			btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
			btnScript.SetNormalTex();
		
		m_bTimerRunning = false;
	}

	/// <summary>
	/// Works on m_Waypoint[m_iWaypoint], so PositionReached must call it before incrementing.
	/// Obstacle and reflection always move together so the mirror stays aligned.
	/// </summary>
	void SpawnObstacle(UnityEngine.Transform Object)
	{
		int iRandom = HelperFunctions.GetRandomNumber(0, 100);
		// Home always goes to the house. Otherwise a draw of 0 to 50 places the site left and a
		// higher draw places it right.
		if(m_iWaypoint == m_iMaxWaypoints)
		{
			m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_HousePosition.position;
			m_Waypoint[m_iWaypoint].m_WPReflection.position = m_HousePosition.position;
		}
		//left
		else if(iRandom < 51)
		{
			m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_LeftSitePosition.position;
			m_Waypoint[m_iWaypoint].m_WPReflection.position = m_LeftSitePosition.position;
		}
		//right
		else
		{
			m_Waypoint[m_iWaypoint].m_WPObstacle.position = m_RightSitePosition.position;
			m_Waypoint[m_iWaypoint].m_WPReflection.position = m_RightSitePosition.position;
		}

		m_Waypoint[m_iWaypoint].SetVisible(true);
		m_iObstacleCnt++;
	}

	/// <summary>
	/// Fades and scales out the question picture, its text and the three buttons over duration f,
	/// and stops the walk loop.
	/// </summary>
	public override void CleanupChallenge( float f )
	{
		m_AnimFadeOutScript_Qst.m_fDuration = f;
		m_AnimFadeOutScript_Qst.StartAnimation();

		m_AnimScaleOutScript_Qst.m_fDuration = f;
		m_AnimScaleOutScript_Qst.StartAnimation();

		m_AnimFadeOutScript_QstText.m_fDuration = f;
		m_AnimFadeOutScript_QstText.StartAnimation();

		m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonLeft, true);
		m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonMiddle, true);
		m_AnimFadeOutScript_Btn.AddAnimObj(m_ButtonRight, true);
		
		m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonLeft, true);
		m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonMiddle, true);
		m_AnimScaleOutScript_Btn.AddAnimObj(m_ButtonRight, true);
		
		m_AnimFadeOutScript_Btn.m_fDuration = f;
		m_AnimScaleOutScript_Btn.m_fDuration = f;
		
		m_AnimFadeOutScript_Btn.StartAnimation();
		m_AnimScaleOutScript_Btn.StartAnimation();
		
		SoundManager.StopSound ("bg_sfx_30_tg_walk");
		
	}

	/// <summary>
	/// Marks only the correct button, with the same code-to-button mapping as ButtonDown.
	/// </summary>
	public override void ShowAnswers()
	{
		//figure out objects where TrueFalseQuestionTex::TrueFalseTex has to be called
		ButtonScript btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
		if (m_iCorrectAnswer == 0)
		{
			btnScript = (ButtonScript) m_ButtonMiddle.GetComponent("ButtonScript");
		}
		else if(m_iCorrectAnswer == 1)
		{
			btnScript = (ButtonScript) m_ButtonLeft.GetComponent("ButtonScript");
		}
		else if(m_iCorrectAnswer == 2)
		{
			btnScript = (ButtonScript) m_ButtonRight.GetComponent("ButtonScript");
		}
		
		//call TrueFalseQuestionTex::TrueFalseTex
		btnScript.SetTrueFalseTex(true);
	}

	/// <summary>
	/// The walk sound is the only looping sound this game starts, in PositionReached.
	/// </summary>
	public override void StopLoopingSounds()
	{
		SoundManager.StopSound ("bg_sfx_30_tg_walk");
	}
};
