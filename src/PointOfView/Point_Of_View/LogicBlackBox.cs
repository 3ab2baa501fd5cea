/*
 * Runs a viewpoint puzzle. Each round spawns random textured landmark objects on a 4x4 grid around
 * a field, moves a panorama camera to one of up to eight compass positions facing inward, and
 * shows the matching direction buttons so the player can pick where the view is taken from.
 * PrepareGame must run first: it allocates the pools and arrays and measures the camera's distance
 * to the field, which every later camera move reuses. NextChallenge drives each round in this
 * order: CleanUp, CreateObstacle per object, RandomObjectPosition, then CreateQuestion, whose
 * answer MovePanoramaCam turns into a camera pose. ButtonDown compares the pressed button's
 * callback index with that answer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class Point_Of_View : GameLogicBase
{
	/// <summary>
	/// Holds one spawned landmark together with its child "Landmark" and its mirrored child
	/// "Landmark_Refl", so both get the same texture.
	/// </summary>
	private class Obstacle
	{
		public Transform m_RootObject;
		public Transform m_ObstacleObj;
		public Transform m_ReflectionObj;
		public Texture m_Tex;
		
		/// <summary>
		/// Transform.Find returns null when a child with that name is missing, so SetTex would then
		/// fail on a prefab without both children.
		/// </summary>
		public Obstacle( Transform Object, Texture Tex ){
			m_RootObject = Object;
			m_ObstacleObj = m_RootObject.Find("Landmark");
			m_ReflectionObj = m_RootObject.Find("Landmark_Refl");
			m_Tex = Tex;
		}
		
		/// <summary>
		/// Renderers are switched on here, so a landmark becomes visible only once its color is
		/// assigned.
		/// </summary>
		public void SetTex(){
			m_ObstacleObj.renderer.enabled = true;
			m_ReflectionObj.renderer.enabled = true;
			// Renderer.material gives this renderer its own material instance, so the texture does
			// not spread to other objects built from the same prefab.
			m_ObstacleObj.renderer.material.SetTexture("_MainTex", m_Tex);
			m_ReflectionObj.renderer.material.SetTexture("_MainTex", m_Tex);
		}
		
		public void SetObj(Transform t){}
	}
	
	/// <summary>
	/// One cell of the placement grid; RandomObjectPosition draws each coordinate from 0 to 3.
	/// </summary>
	private class GridField{
		public int	m_iX;
		public int	m_iY;
		
		public GridField( int iX, int iY){
			m_iX = iX;
			m_iY = iY;
		}
	}
	
	/// <summary>
	/// Sizes m_Obstacles and m_GridField, so the difficulty value "objects" must not exceed 6.
	/// </summary>
	const int MAX_OBJECTS = 6;
	const int GRIDSIZE = 4;
	const float SCALING_FACTOR = 10.0f;
	const float PANORAMA_DISTANCE = 15.0f;
	/// <summary>
	/// Fraction of the full camera distance applied on both axes for diagonal views: 0.7 x 15 =
	/// 10.5 per axis puts the camera about 14.8 from the centre, close to the 15 used for straight
	/// views.
	/// </summary>
	const float CAMERA_EDGE_MOVING_DISTANCE = 0.7f;
	
	// game object variables
	// object references from editor
	public Transform[] m_Objects;
	public Texture[]   m_ColorTex;
	public Transform  m_Field;
	public Camera	  m_PanoramaCam;
	private Transform m_PanoramaCamTransform;
	private Transform m_BirdCamTransform;
	/// <summary>
	/// Radius used for all eight camera positions, taken once from the camera's z offset to the
	/// field.
	/// </summary>
	private float m_fTranslatePanoramaCam;
	/// <summary>
	/// Pools of model and texture indices not yet used this round; CreateObstacle removes each
	/// index it draws.
	/// </summary>
	private List<int> m_ObjectList;
	private List<int> m_ColorList;
	private Obstacle[] m_Obstacles;
	public Transform  m_Obstacle;
	public Transform  m_DummyObstacle;
	/// <summary>
	/// Layer copied from the dummy obstacle onto every spawned landmark.
	/// </summary>
	private int       m_iLayer;
	/// <summary>
	/// Direction index 0 to 7 that is also the index of the correct button; -1 while no question is
	/// set.
	/// </summary>
	private int		  m_iCorrectAnswer;
	private int       m_iObjectCnt;
	/// <summary>
	/// Indexed by direction, so the array needs at least eight entries (CreateQuestion touches
	/// indices 0 to 7).
	/// </summary>
	public  Transform[] m_Buttons;
	private GridField[] m_GridField;
	public  Transform	m_AncorLeft;
	public  Transform 	m_AncorRight;
	public  Transform	m_Root;
	public	Transform	m_GameScene;
	public AnimFading 	m_FadingInScript_Buttons;
	public AnimFading 	m_FadingOutScript_Buttons;
	public AnimScaling 	m_ScalingInScript_Buttons;
	public AnimScaling 	m_ScalingOutScript_Buttons;
	public AnimScaling 	m_ScalingOutScript_Obstacle;
	
	
	private void Update() 
	{
	}
	
	// game flow functions
	public override void Pause() 
	{
	}

	public override void Resume() 
	{
	}
	
	/// <summary>
	/// Must run before NextChallenge, because CleanUp walks m_Obstacles and clears both lists.
	/// </summary>
	public override void PrepareGame()
	{
		// fill object list
		m_Obstacles     = new Obstacle[MAX_OBJECTS];
		m_GridField     = new GridField[MAX_OBJECTS];
		m_ObjectList    = new List<int>();
		m_ColorList     = new List<int>();
		
		// get panorama cam transform
		m_PanoramaCamTransform = m_PanoramaCam.GetComponent("Transform") as Transform;
		// Example: field z = 0 and camera z = -15 give 15, so a north view puts the camera at
		// field z + 15.
		m_fTranslatePanoramaCam = m_Field.position.z - m_PanoramaCamTransform.position.z;
		
		//get the desired layer of the DummyObstacle
		m_iLayer = m_DummyObstacle.gameObject.layer;

	}
	
	// level flow functions
	public override void StartGame()
	{
		// choose the first challenge
		NextChallenge();
	}
	
	public override void NextChallenge()
	{
		// clear old challenge
		int iMaxDirections = -1;
		// CleanUp leaves both pools empty and the arrays fresh, so the pools are refilled right
		// after.
		CleanUp();
		
		m_iCorrectAnswer = -1;
		
		FillColors();
		FillObjects();
		
		// Both values come from the gameplay table for the current game and difficulty; the object
		// count must be read before the spawn loop uses it.
		m_iObjectCnt = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "objects" ) );
		iMaxDirections = Convert.ToInt32( HelperFunctions.GetGameplayParam( m_strGameIdent, m_iDifficulty, "angles" ) );
		
		for( int i = 0; i < m_iObjectCnt; i++ )
		{
			CreateObstacle( i );
		}
				
		// Runs only after all obstacles exist, because it moves m_Obstacles[0..count-1] directly.
		RandomObjectPosition( m_iObjectCnt );
		
		// show started look direction
		m_iCorrectAnswer = CreateQuestion( iMaxDirections );
		// An unknown direction count leaves the answer at -1; MovePanoramaCam then logs an error
		// and leaves the camera where it is.
		MovePanoramaCam( m_iCorrectAnswer );
	}
	
	private void FillColors()
	{
		// create color array
		for( int i = 0; i < m_ColorTex.Length; i++ )
		{
			m_ColorList.Add( i );
		}
	}
	
	private void FillObjects()
	{
		// create object array
		for( int i = 0; i < m_Objects.Length; i++ )
		{
			m_ObjectList.Add( i );
		}
	}
	
	private void CleanUp()
	{
		// clear all obstacles
		for( int i = 0; i < m_Obstacles.Length; i++ )
		{
			if( m_Obstacles[i] != null )
			{
				// Destroying the root also removes the landmark and reflection children.
				Destroy( m_Obstacles[i].m_RootObject.gameObject );
			}
		}

		ButtonScript xButtonScript = (ButtonScript) m_Buttons[0].GetComponent("ButtonScript");
		for( int i = 0; i < m_Buttons.Length; i++ )
		{
			xButtonScript = (ButtonScript) m_Buttons[i].GetComponent("ButtonScript");
			xButtonScript.SetVisible( false, false );
			xButtonScript.SetNormalTex();
		}
		
		m_ObjectList.Clear();
		m_ColorList.Clear();
		// Fresh arrays drop references to the destroyed obstacles, so the occupancy check in
		// RandomObjectPosition and the loop in CleanupChallenge see only this round's objects.
		m_Obstacles     = new Obstacle[MAX_OBJECTS];
		m_GridField     = new GridField[MAX_OBJECTS];
		m_ObjectList    = new List<int>();
		m_ColorList     = new List<int>();
	}
	
	/// <summary>
	/// Picks the correct direction and shows the buttons that fit the difficulty's number of
	/// directions. Only even (cardinal) buttons are offered for 2 or 4 directions; all buttons are
	/// offered for 8.
	/// </summary>
	private int CreateQuestion( int iMaxDirections )
	{
		int iRandNum = -1;
		int iRandDirectionRight = -1;
		ButtonScript xButtonScript = (ButtonScript) m_Buttons[0].GetComponent("ButtonScript");

		// With two directions, the first roll picks an axis (north/south or east/west) and the
		// second picks which end. Both ends of that axis are shown, so the choice is between the
		// answer and its opposite.
		if( iMaxDirections == 2 )
		{
			iRandNum = HelperFunctions.GetRandomNumber( 0, 100 );
			if( iRandNum < 51 )
			{
				iRandNum = HelperFunctions.GetRandomNumber( 0, 100 );
				if( iRandNum < 51 )
				{
					iRandDirectionRight = 0;
				}else{
					iRandDirectionRight = 4;
				}

				xButtonScript = (ButtonScript) m_Buttons[0].GetComponent("ButtonScript");
				xButtonScript.SetVisible( true, true );
				m_Buttons[0].BroadcastMessage( "StartAnimation" );

				xButtonScript = (ButtonScript) m_Buttons[4].GetComponent("ButtonScript");
				xButtonScript.SetVisible( true, true );
				m_Buttons[4].BroadcastMessage( "StartAnimation" );
				
				m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[0], true );
				m_FadingInScript_Buttons.AddAnimObj( m_Buttons[0], true );
				m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[4], true );
				m_FadingInScript_Buttons.AddAnimObj( m_Buttons[4], true );
			}else{
				iRandNum = HelperFunctions.GetRandomNumber( 0, 100 );
				if( iRandNum < 51 )
				{
					iRandDirectionRight = 2;
				}else{
					iRandDirectionRight = 6;
				}

				xButtonScript = (ButtonScript) m_Buttons[2].GetComponent("ButtonScript");
				xButtonScript.SetVisible( true, true );
				m_Buttons[2].BroadcastMessage( "StartAnimation" );

				xButtonScript = (ButtonScript) m_Buttons[6].GetComponent("ButtonScript");
				xButtonScript.SetVisible( true, true );
				m_Buttons[6].BroadcastMessage( "StartAnimation" );
				
				m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[2], true );
				m_FadingInScript_Buttons.AddAnimObj( m_Buttons[2], true );
				m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[6], true );
				m_FadingInScript_Buttons.AddAnimObj( m_Buttons[6], true );
			}
			
		}else if( iMaxDirections == 4 ){
			
			// Quarter bands of the roll: for example, 60 falls in 51 to 75 and gives 4 (south).
			iRandNum = HelperFunctions.GetRandomNumber( 0, 100 );
			if( iRandNum < 26 )
			{
				iRandDirectionRight = 0;
			}else if( iRandNum > 25 && iRandNum < 51 )
			{
				iRandDirectionRight = 2;
			}else if( iRandNum > 50 && iRandNum < 76 )
			{
				iRandDirectionRight = 4;
			}else{
				iRandDirectionRight = 6;
			}
			for( int i = 0; i < m_Buttons.Length; i++ )
			{
				// Even indices are the four cardinal buttons.
				if( i%2 == 0 )
				{
					xButtonScript = (ButtonScript) m_Buttons[i].GetComponent("ButtonScript");
					xButtonScript.SetVisible( true, true );
					m_Buttons[i].BroadcastMessage( "StartAnimation" );
					
					m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[i], true );
					m_FadingInScript_Buttons.AddAnimObj( m_Buttons[i], true );
				}
			}
		}else if( iMaxDirections == 8 ){
			
			// Bands of 50: for example, a roll of 120 gives 2, and anything above 350 gives 7.
			iRandNum = HelperFunctions.GetRandomNumber( 0, 400 );
			if( iRandNum < 51 )
			{
				iRandDirectionRight = 0;
			}else if( iRandNum > 50 && iRandNum < 101 )
			{
				iRandDirectionRight = 1;
			}else if( iRandNum > 100 && iRandNum < 151 )
			{
				iRandDirectionRight = 2;
			}else if( iRandNum > 150 && iRandNum < 201 )
			{
				iRandDirectionRight = 3;
			}else if( iRandNum > 200 && iRandNum < 251 )
			{
				iRandDirectionRight = 4;
			}else if( iRandNum > 250 && iRandNum < 301 )
			{
				iRandDirectionRight = 5;
			}else if( iRandNum > 300 && iRandNum < 351 )
			{
				iRandDirectionRight = 6;
			}else{
				iRandDirectionRight = 7;
			}
			
			for( int i = 0; i < m_Buttons.Length; i++ )
			{
				xButtonScript = (ButtonScript) m_Buttons[i].GetComponent("ButtonScript");
				xButtonScript.SetVisible( true, true );
				m_Buttons[i].BroadcastMessage( "StartAnimation" );
				
				// In this mode the buttons are queued only for the scale-in animation.
				m_ScalingInScript_Buttons.AddAnimObj( m_Buttons[i], true );
			}
				
		}else{
			Debug.Log("CreateQuestion error: iMaxDirections.");
		}
		
		// Starts the scale-in for every button queued above in one go.
		m_ScalingInScript_Buttons.StartAnimation();
		
		return iRandDirectionRight;
	}
	
	/// <summary>
	/// Spawns the landmark for slot iObstacleCnt with a model and texture drawn from the pools
	/// without repeats. When a pool runs dry it is refilled: with 4 models and 6 objects, the fifth
	/// draw starts over from all 4 models.
	/// </summary>
	private void CreateObstacle( int iObstacleCnt )
	{
		if( m_ObjectList.Count <= 0 )
		{
			FillObjects();
		}
		if( m_ColorList.Count <= 0 )
		{
			FillColors();
		}
			
		int iObj = HelperFunctions.GetRandomNumber(0, m_ObjectList.Count);
		int iTex = HelperFunctions.GetRandomNumber(0, m_ColorList.Count);
		
		Transform obj = null;
		Texture tex  = null;

		Vector3 vec;
		vec.x = 5000.0f;
		vec.y = 0.0f;
		vec.z = 0.0f;
		// The object spawns at m_Obstacle's pose; RandomObjectPosition sets its real position
		// later.
		obj        = (Transform)Instantiate( m_Objects[m_ObjectList[iObj]], m_Obstacle.position, m_Obstacle.rotation );
		// Random yaw around the vertical axis, so the same model looks different in each round.
		float ang = HelperFunctions.GetRandomNumber(0, 360);
		obj.Rotate(0,ang,0);
		obj.BroadcastMessage("StartAnimation");
		
		obj.parent = m_Root;
		
		//set the layer of the GameObject to be processed by the game camera
		obj.gameObject.layer = m_iLayer;
		tex = m_ColorTex[ m_ColorList[iTex] ];

		m_Obstacles[iObstacleCnt] = new Obstacle( obj, tex );
		m_Obstacles[iObstacleCnt].SetTex();
		
		// Indices are removed only after use, so iObj and iTex stay valid while the obstacle is
		// built.
		m_ObjectList.RemoveAt(iObj);
		m_ColorList.RemoveAt(iTex);
	}

	// buttons
	public override void ButtonDown(string strIdent, string strCallback)
	{
		ButtonScript xButtonScript = (ButtonScript) m_Buttons[0].GetComponent("ButtonScript");
		
		// strCallback is the pressed button's direction index as text; Convert.ToInt32 throws on
		// text that is not a number.
		if( Convert.ToInt32( strCallback ) == m_iCorrectAnswer )
		{
			ChallengeCompleted(true, true);
			xButtonScript = (ButtonScript) m_Buttons[m_iCorrectAnswer].GetComponent("ButtonScript");
			xButtonScript.SetTrueFalseTex( true );			
		}else{
			// On a miss the pressed button is marked wrong and the correct one is marked right, so
			// the player sees both.
			xButtonScript = (ButtonScript) m_Buttons[Convert.ToInt32( strCallback )].GetComponent("ButtonScript");
			xButtonScript.SetTrueFalseTex( false );
			
			xButtonScript = (ButtonScript) m_Buttons[m_iCorrectAnswer].GetComponent("ButtonScript");
			xButtonScript.SetTrueFalseTex( true );
		
			ChallengeCompleted(false, true);
		}
	}
	
	public override void ButtonRelease(string strIdent, string strCallback) 
	{	
	}
	
	/// <summary>
	/// Places the camera on a circle of radius m_fTranslatePanoramaCam around the field, at the
	/// camera's own height and x/z tilt, and sets its yaw to face the centre. With a radius of 15,
	/// direction 2 moves to x + 15 with yaw 270; direction 1 moves to x + 10.5 and z + 10.5 with
	/// yaw 225.
	/// </summary>
	private void MovePanoramaCam( int iDirection )
	{
		bool bValid = true;
		float fRotateY = 0.0f;
		
		Vector3 vecGoPosition = m_Field.position;
		Vector3 vecRotateAngle	= m_PanoramaCamTransform.eulerAngles;
		vecGoPosition.y = m_PanoramaCamTransform.position.y;
		
		switch( iDirection )
		{
			case 0: //Look north
				vecGoPosition.z += m_fTranslatePanoramaCam;
				fRotateY = 180.0f;
			break;
			
			case 1: //Look northeast
				vecGoPosition.z += CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				vecGoPosition.x += CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				fRotateY = 225;
			break;
			
			case 2: //Look east
				vecGoPosition.x += m_fTranslatePanoramaCam;
				fRotateY = 270.0f;
			break;

			case 3: //Look southeast
				vecGoPosition.z -= CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				vecGoPosition.x += CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				fRotateY = 315.0f;
			break;

			case 4:	//Look south
				vecGoPosition.z -= m_fTranslatePanoramaCam;
				fRotateY = 0.0f;
			break;

			case 5: //Look southwest
				vecGoPosition.z -= CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				vecGoPosition.x -= CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				fRotateY = 45;
			break;

			case 6: //Look west
				vecGoPosition.x -= m_fTranslatePanoramaCam;
				fRotateY = 90.0f;
			break;

			case 7: //Look northwest
				vecGoPosition.z += CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				vecGoPosition.x -= CAMERA_EDGE_MOVING_DISTANCE * m_fTranslatePanoramaCam;
				fRotateY = 135.0f;
			break;
			
			default:
				Debug.Log("MovePanoramaCam error: iDirection");	
				bValid = false;
			break;
		}
		
		// Invalid directions leave the camera untouched.
		if( bValid == true ){
			m_PanoramaCamTransform.position = vecGoPosition;
			vecRotateAngle.y = fRotateY;
			m_PanoramaCamTransform.eulerAngles = vecRotateAngle;
		}
	}
	
	/// <summary>
	/// Moves each obstacle to a random free grid cell, offset from the dummy obstacle. Column and
	/// row 0 to 3 map to offsets of -2 to +1 spacings. Drawing stops after 10000 tries; any
	/// obstacle not yet placed keeps its spawn position.
	/// </summary>
	private void RandomObjectPosition( int iObjectCnt )
	{
		int iNoUnusedGroundArea = 0;
		int iObstacleCnt = 0;

		bool bDecide = false;

		Vector3 vec = m_Field.position;
		// Spacing is a quarter of the distance between the anchors: anchors at local x = 4 and -4
		// give a spacing of 2.
		float fObsDistWidth = ( m_AncorLeft.localPosition.x - m_AncorRight.localPosition.x )/4.0f;

			while( iObstacleCnt < iObjectCnt ){
				int iRandPosX = HelperFunctions.GetRandomNumber(0, 4);
				int iRandPosY = HelperFunctions.GetRandomNumber(0, 4);

				m_GridField[iObstacleCnt] = new GridField( iRandPosX, iRandPosY );
				bDecide = true;
				// Rejects the draw if any other filled slot already holds the same cell; the slot
				// is then drawn again on the next pass.
				for(int i=0; i<MAX_OBJECTS; i++){
					if( m_GridField[i] != null && i != iObstacleCnt ){
						if( iRandPosX == m_GridField[i].m_iX && iRandPosY == m_GridField[i].m_iY ){
							bDecide = false; //wäre eig nur notwendig im debug modus, wir lassen dies aber aus Sicherheitsgründen drinnen
						}
					}
				}
				if( bDecide == true ){						
					vec = m_DummyObstacle.position;
					// x grows with the column and z shrinks with the row: with spacing 2, cell
					// (3,0) lands at x + 2, z + 4.
					vec.x = vec.x + ((iRandPosX - 2) * fObsDistWidth ); 
					vec.z = vec.z - ((iRandPosY - 2) * fObsDistWidth ); 
					
					m_Obstacles[iObstacleCnt++].m_RootObject.position = vec;
				}
					
				// With exactly two objects, a second obstacle is placed in the same pass, in the
				// other half of the columns and on a different row. Its offset is measured from
				// m_Field instead of the dummy obstacle.
				if( iObjectCnt == 2 ){
					if( iRandPosX < 2 ){
						iRandPosX = HelperFunctions.GetRandomNumber(2, GRIDSIZE);
					}else{
						iRandPosX = HelperFunctions.GetRandomNumber(0, 2);
					}
					int iOldPosY = iRandPosY;
					do{
						iRandPosY = HelperFunctions.GetRandomNumber(0, GRIDSIZE);
					}while( iOldPosY == iRandPosY );

					vec = m_Field.position;
					vec.x = vec.x + ((iRandPosX - 2) * fObsDistWidth ); 
					vec.z = vec.z - ((iRandPosY - 2) * fObsDistWidth ); 
					m_Obstacles[iObstacleCnt++].m_RootObject.position = vec;
				}	

				iNoUnusedGroundArea++;
				if( iNoUnusedGroundArea > 10000 ){
					return;
				}
			}
			return;
	}

	// level flow functions
	public override void CleanupChallenge(float f)
	{
		for(int i=0; i<m_Buttons.Length; i++)
		{
			if( m_Buttons[i] != null ){
				m_FadingOutScript_Buttons.AddAnimObj( m_Buttons[i], true );
				m_ScalingOutScript_Buttons.AddAnimObj( m_Buttons[i], true );
			}
		}
		
		m_FadingOutScript_Buttons.m_fDuration = f;
		m_ScalingOutScript_Buttons.m_fDuration = f;
		m_FadingOutScript_Buttons.StartAnimation();
		m_ScalingOutScript_Buttons.StartAnimation();


		// Obstacles are only scaled out here; they are destroyed in the next CleanUp.
		for(int i=0; i<m_Obstacles.Length; i++)
		{
			if( m_Obstacles[i] != null ){
				m_ScalingOutScript_Obstacle.AddAnimObj( m_Obstacles[i].m_RootObject, true );	
			}
		}
		m_ScalingOutScript_Obstacle.m_fDuration = f;
		m_ScalingOutScript_Obstacle.StartAnimation();
	}
	
	public override void ShowAnswers()
	{
		// Relies on m_iCorrectAnswer being a valid button index, so CreateQuestion must have
		// succeeded.
		ButtonScript xButtonScript = (ButtonScript) m_Buttons[m_iCorrectAnswer].GetComponent("ButtonScript");
		xButtonScript.SetTrueFalseTex( true );	
	}
}
