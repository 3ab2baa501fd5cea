using System;
using UnityEngine;

	public class form_counting_game_logic : GameLogicBase 
	{
		public  Transform m_AnchorUpperLeft;
		public Transform m_AnchorBottomRight;
		public TextMesh m_Text;
		public TextMesh m_DoubleText1;
		public TextMesh m_DoubleText2;
		public Transform m_TextPoint1;
		public Transform m_TextPoint2;
		public NumpadScript numpad_script;
		public GameObject[] m_ObjectReference;
		public Texture[] m_TextureArray;
		
		
		private GameObject[,] m_GameObjectArray;
		private ObjectAttributes[] m_ObjectAttrib;
		private int[] m_iQuestCat;
		private int[] m_iQuestItem;
		private int m_iNumQuestions;
		private int m_iNumObjects;
		private int m_iNumBehaviours;
		private int m_iNumColors;
		private int m_iNumShapes;
		private string m_strMainQuestion;
		private string[] m_strQuestAttrib;
		
		
		private int m_iMaxNumQuestions = 2;
		private int m_GridStepSizeX = 5;
		private int m_GridStepSizeZ = 3;
		private int m_iMaxObjects = 15;
		
		bool[] m_bGridControl;

		bool m_XorQuestion;
		bool m_bIsActive;
		
		//script references for animaitons
		public AnimFading m_FadeInScriptObject;
		public AnimFading m_FadeOutScriptObject;
		public AnimScaling m_ScaleInScriptObject; 
		public AnimScaling m_ScaleOutScriptObject;
		public AnimPosition m_JumpScriptObject;
		public AnimPosition m_JumpScriptReflection;
		public AnimFading m_JumpScriptFadeObject;
		public AnimScaling m_PulsationScript;
		public AnimRotation m_RotationScript;
		public AnimPosition m_TextMoveInScript; 
		public AnimPosition m_TextMoveOutScript;
		
		public static string s_Stamp = "7@8y";
		
		//our datatypes for storing the objects attributes
		struct ObjectAttributes
		{
			public int m_iColor;
			public int m_iShape;
			public int m_iBehaviour1;
			public int m_iBehaviour2;
		}
		
		//some update stuff for groups
		void Update()
		{
			if( m_bIsActive == false) 
				return;
			
			//position behaviours
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				if(m_ObjectAttrib[i].m_iBehaviour1 == 1 || m_ObjectAttrib[i].m_iBehaviour2 == 1) 
				{
					AnimPosition tempObj = null;
					tempObj = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren(typeof(AnimPosition));
					if(tempObj) 
					{
						if(tempObj.IsAnimating() == false) 
						{
							tempObj.StartAnimation();
						}
					}
					tempObj = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren(typeof(AnimPosition));
					if(tempObj) 
					{
						if(tempObj.IsAnimating() == false) 
						{
							tempObj.StartAnimation();
						}
					}
					tempObj = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren(typeof(AnimPosition));
					if(tempObj) 
					{
						if(tempObj.IsAnimating() == false) 
						{
							tempObj.StartAnimation();
						}
					}
					tempObj = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren(typeof(AnimPosition));
					if(tempObj) 
					{
						if(tempObj.IsAnimating() == false) 
						{
							tempObj.StartAnimation();
						}
					}
				}
			}			
			//fading jump behaviour
			if(m_JumpScriptFadeObject.IsAnimating() == false) 
			{
				for(int i = 0; i < m_iNumObjects; i++) 
				{
					if(m_ObjectAttrib[i].m_iBehaviour1 == 1 || m_ObjectAttrib[i].m_iBehaviour2 == 1) 
					{
						m_JumpScriptFadeObject.AddAnimObj(m_GameObjectArray[i,2].transform,true);
						m_JumpScriptFadeObject.AddAnimObj(m_GameObjectArray[i,3].transform,true);
					}
				}
				m_JumpScriptFadeObject.StartAnimation();
			}
			
			//pulsation behaviour
			if(m_PulsationScript.IsAnimating() == false) 
			{
				int count = 0;
				for(int i = 0; i < m_iNumObjects; i++) 
				{
					if(m_ObjectAttrib[i].m_iBehaviour1 == 2 || m_ObjectAttrib[i].m_iBehaviour2 == 2) 
					{
						count++;		
						m_PulsationScript.AddAnimObj(m_GameObjectArray[i,0].transform,true);
						m_PulsationScript.AddAnimObj(m_GameObjectArray[i,1].transform,true);
						m_PulsationScript.AddAnimObj(m_GameObjectArray[i,2].transform,true);
						m_PulsationScript.AddAnimObj(m_GameObjectArray[i,3].transform,true);
					}
				}	
				m_PulsationScript.StartAnimation();
			}
			
			//rotation behaviour
			if(m_RotationScript.IsAnimating() == false) 
			{
				m_RotationScript.ClearList();
				for(int i = 0; i < m_iNumObjects; i++) 
				{
					if(m_ObjectAttrib[i].m_iBehaviour1 == 3 || m_ObjectAttrib[i].m_iBehaviour2 == 3) 
					{
						m_RotationScript.AddAnimObj(m_GameObjectArray[i,0].transform,true);
						m_RotationScript.AddAnimObj(m_GameObjectArray[i,1].transform,true);
						m_RotationScript.AddAnimObj(m_GameObjectArray[i,2].transform,true);
						m_RotationScript.AddAnimObj(m_GameObjectArray[i,3].transform,true);
					}
				}	
				m_RotationScript.StartAnimation();
			}

		}
		
		//here we instantiate our game objects
		public override void PrepareGame() 
		{
			//create the int vectors for the questions
			m_iQuestCat = new int[m_iMaxNumQuestions];
			m_iQuestItem = new int[m_iMaxNumQuestions];
			m_strQuestAttrib = new string[m_iMaxNumQuestions];
			
			//move the refobjects out of bound, just to be save
			for(int i = 0; i < m_ObjectReference.Length; i++) 
			{
				m_ObjectReference[i].transform.position = m_AnchorUpperLeft.position;
			}
			
			//some instantiations 
			m_GameObjectArray = new GameObject[m_iMaxObjects, 6];
			//ObjectAttributes
			m_ObjectAttrib = new ObjectAttributes[m_iMaxObjects];
			for(int i = 0; i < m_iMaxObjects; i++) 
			{
				//create the object container
				m_GameObjectArray[i,0] = (GameObject) Instantiate (m_ObjectReference[0]);
				m_GameObjectArray[i,0].transform.parent = m_RootObj.transform;
				m_GameObjectArray[i,0].renderer.enabled = false;

				m_GameObjectArray[i,1] = (GameObject) Instantiate (m_ObjectReference[1]);
				m_GameObjectArray[i,1].transform.parent = m_RootObj.transform;
				m_GameObjectArray[i,1].renderer.enabled = false;
				
				m_GameObjectArray[i,2] = (GameObject) Instantiate (m_ObjectReference[2]);
				m_GameObjectArray[i,2].transform.parent = m_RootObj.transform;
				m_GameObjectArray[i,2].renderer.enabled = false;
				
				m_GameObjectArray[i,3] = (GameObject) Instantiate (m_ObjectReference[3]);
				m_GameObjectArray[i,3].transform.parent = m_RootObj.transform;
				m_GameObjectArray[i,3].renderer.enabled = false;
				
				//here we instantiate the wp targets for a single group, they are invisible and only for positional reference
				m_GameObjectArray[i,4] = (GameObject) Instantiate (m_ObjectReference[4]);
				m_GameObjectArray[i,4].transform.parent = m_RootObj.transform;

				m_GameObjectArray[i,5] = (GameObject) Instantiate (m_ObjectReference[5]);
				m_GameObjectArray[i,5].transform.parent = m_RootObj.transform;			

				//we configure the animations here, of one set of objects
				AnimPosition animation = null;  
				animation = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren(typeof(AnimPosition));
				if(animation) 
				{
					animation.m_StartPos = m_GameObjectArray[i,0].transform;
					animation.m_AnimationObject = m_GameObjectArray[i,0].transform;
					animation.m_EndPos = m_GameObjectArray[i,4].transform;
				}
				//do it for every other animation
				animation = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren(typeof(AnimPosition));
				if(animation) 
				{
					animation.m_StartPos = m_GameObjectArray[i,1].transform;
					animation.m_AnimationObject = m_GameObjectArray[i,1].transform;
					animation.m_EndPos = m_GameObjectArray[i,4].transform;
				}
				
				animation = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren(typeof(AnimPosition));
				if(animation) 
				{
					animation.m_StartPos = m_GameObjectArray[i,2].transform;
					animation.m_AnimationObject = m_GameObjectArray[i,2].transform;
					animation.m_EndPos = m_GameObjectArray[i,5].transform;
				}
				animation = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren(typeof(AnimPosition));
				if(animation) 
				{
					animation.m_StartPos = m_GameObjectArray[i,3].transform;
					animation.m_AnimationObject = m_GameObjectArray[i,3].transform;
					animation.m_EndPos = m_GameObjectArray[i,5].transform;
				}
			}
			
			//our grid for determining unique positions
			m_bGridControl = new bool[m_GridStepSizeX*m_GridStepSizeZ];

		}
		
		

		public override void NextChallenge()
		{
			//first do all the things we have to do in any other game logic
			//clear out the results, text field and random positioning of objects
			ClearOut();
			
			//we have to initialize some vars first, depending on the difficulty
			int iObjectsMin = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "min_objects") );
			int iObjectsMax = Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "max_objects") );
			m_iNumObjects = HelperFunctions.GetRandomNumber(iObjectsMin,iObjectsMax +1);
			
			m_iNumBehaviours =  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "behaviors") );
			m_iNumQuestions =  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "questions") );
			m_iNumColors =  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "colors") );
			m_iNumShapes =  Convert.ToInt32(HelperFunctions.GetGameplayParam(m_strGameIdent, m_iDifficulty, "shapes") );
			
			//here we set the attribs
			InitObjects();
			
			//here we set the position
			SetObjectsPosition();

			//here we decide which questions we have
			InitQuestions();
			
			//here we set the text strings
			LoadStrings();
			
			//fade in the objects with little sound
			FadeInObjects();	
	 
			if(HelperFunctions.GetLocalization().IsAsian()) 
			{
				string[] strDoubleLine = HelperFunctions.SplitBubbleStringArrayJap(m_strMainQuestion,70 );
				if(strDoubleLine.Length ==1 ) 
				{
					m_Text.text = strDoubleLine[0];
					m_DoubleText1.text = string.Empty;
					m_DoubleText2.text = string.Empty;
				}
				else 
				{
					m_Text.text = string.Empty;
					m_DoubleText1.text = strDoubleLine[0];
					m_DoubleText2.text = strDoubleLine[1];
				}
				
				
			}
			else 
			{
				m_Text.text = m_strMainQuestion;
				m_DoubleText1.text = string.Empty;
				m_DoubleText2.text = string.Empty;
			}
			
			//initalize stuff for the numpad
			numpad_script.SetCorrectResult(CountQuestionItems(),2 );
			SetRightAnswer(CountQuestionItems().ToString());
			
		}		
		
		
		public override void StartGame()
		{
			//this is rather for the preparation of on/off click game logics
			NextChallenge();
		}
		
		public override void Pause()
		{
		}
		
		public override void Resume()
		{
		}		
		
		public void InitObjects() 
		{
			//our objects has preset random attribute
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				//the color and shape part
				m_ObjectAttrib[i].m_iColor = HelperFunctions.GetRandomNumber(0,m_iNumColors);
				m_ObjectAttrib[i].m_iShape = HelperFunctions.GetRandomNumber(0,m_iNumShapes);
				//the behaviour part
				m_ObjectAttrib[i].m_iBehaviour1 = HelperFunctions.GetRandomNumber(0,m_iNumBehaviours+1);
				m_ObjectAttrib[i].m_iBehaviour2 = -1;
			}
		}
		
		private void InitQuestions() 
		{
			//actually we have three atrib categories
			//to set an obj as a question regarding the desired question number
			int iAttribCat = 2; //2 is here "without" the behaviour category
			
			//if we have behaviour
			m_iQuestCat[0] = m_iQuestCat[1] = -1;
			if(m_iNumBehaviours > 0 ) 
			{
				iAttribCat = 3;
			}
			
			//determine all things for xor question situation first
			if(m_XorQuestion) 
			{
				//the category for the questions
				m_iQuestCat[0] = HelperFunctions.GetRandomNumber(0,iAttribCat);
				do 
				{
					m_iQuestCat[1] = HelperFunctions.GetRandomNumber(0,iAttribCat);
				}while(m_iQuestCat[0] == m_iQuestCat[1]);
				
				//the random question item, determine with one looked up item
				int iLookUpItem = HelperFunctions.GetRandomNumber(0,m_iNumObjects);
				for(int i = 0; i < 2; i++) 
				{	
					switch(m_iQuestCat[i])
					{
						case 0:
							m_iQuestItem[i] = m_ObjectAttrib[iLookUpItem].m_iShape;
							break;
						case 1:
							m_iQuestItem[i] = m_ObjectAttrib[iLookUpItem].m_iColor;
							break;
						case 2:
							if(HelperFunctions.GetRandomNumber(0,2) == 0 ) 
							{
								m_iQuestItem[i] = m_ObjectAttrib[iLookUpItem].m_iBehaviour1;
							}
							else 
							{
								m_iQuestItem[i] = m_ObjectAttrib[iLookUpItem].m_iBehaviour2;
							}
							break;						
					}
				}
			}
			else 
			{
				//determine all things for non xor question situation
				//determine the question category
				for(int i = 0; i < m_iNumQuestions; i++) 
				{
					m_iQuestCat[i] = HelperFunctions.GetRandomNumber(0,iAttribCat);
					//we need to exclude <no behaviour>
					do 
					{	
						m_iQuestItem[i] = HelperFunctions.GetRandomNumber(0,4);
					}while(m_iQuestCat[i] == 2 && m_iQuestItem[i] == 0);		
				}
			}
			
			//however, we have to control ourselves depending on the lock state
			//here we reiterate to ensure that everything is correct
			//We could skip the quest_cat[0] = quest_cat[1], however, we want to avoid doubles
			if(m_iQuestCat[0] == m_iQuestCat[1] || IsQuestionInObjects() == false)
			{
				InitQuestions();
			}
			
			//anyway : we could not have no behaviour for both for non-xor-question and without b-attribs for both and one
			//for xor-question
			if((m_iQuestCat[0] == 2 && m_iQuestItem[0] == 0 ) || (m_iQuestCat[1] == 2 && m_iQuestItem[1] == 0 ) )
			{
				InitQuestions();
			}
					
		}
		
		private bool IsQuestionInObjects() 
		{
			//first some queries for plausible atrib combinations
			bool[] bQuestionInObject = new bool[2];
			bQuestionInObject[0] = bQuestionInObject[1] = false;
			
			//the next conclusions: can we have a different category, but with the same question item
			//and is it really a non-xor-question and xor-question situation (we don't have cat == cat && it == it)
			//also,we could skip the question for same attrib cat with different attrib items
			
			//the purpose here: if we have no attribs like this, we maybe have to execute several
			//recursions
			if(m_iQuestItem[0] == m_iQuestItem[1] && m_iQuestCat[0] == m_iQuestCat[1]) 
			{
				return false;
			}

			
			//syntactically we run over both arrays
			for(int i = 0; i < m_iNumQuestions; i++) 
			{
				//semantically, we check for every single quest, if it's available in the objects field
				for(int j = 0; j < m_iNumObjects; j++) 
				{
					switch(m_iQuestCat[i])
					{
						case 0:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iShape) 
							{
								bQuestionInObject[i] = true;
							}
							break;
						case 1:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iColor) 
							{
								bQuestionInObject[i] = true;
							}
							break;
						case 2:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iBehaviour1 || m_iQuestItem[i] == m_ObjectAttrib[j].m_iBehaviour2 ) 
							{
								bQuestionInObject[i] = true;
							}
							break;
					}
				}
			}
		
			//parse the result
			if(m_iNumQuestions == 1) 
			{
				return bQuestionInObject[0];
			}
			else 
			{
				return bQuestionInObject[0] && bQuestionInObject[1];
			}
			
		}

		
		private int CountQuestionItems() 
		{
			int iRightCount = 0;
			bool[] bNoRecount = new bool[m_iNumObjects];
			//firstly  init all with false
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				bNoRecount[i] = false;
			}
			
			//syntactically run over the question vector
			for(int i = 0; i < m_iNumQuestions; i++) 
			{
				//semantically over the object item
				for(int j = 0; j < m_iNumObjects; j++) 
				{
					//exlclude no (double)recount here, of course only for xor question
					if(m_XorQuestion == false && bNoRecount[j] == true) 
					{
						continue;
					}
					switch(m_iQuestCat[i])
					{
						case 0:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iShape) 
							{
								//is itit a case with xor(every item is counted only once)
								if(m_XorQuestion == true) 
								{
									if(bNoRecount[j] == true) 
									{
										iRightCount++;
									}
									else 
									{
										bNoRecount[j] = true;
									}
								}
								else 
								{
									//if it's no xor situation, here is counted one one per two
									//every item is counted in any case
									iRightCount++;
									bNoRecount[j] = true;
								}
								
								
							}
							break;
						case 1:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iColor) 
							{
								if(m_XorQuestion == true) 
								{
									if(bNoRecount[j] == true) 
									{
										iRightCount++;
									}
									else 
									{
										bNoRecount[j] = true;
									}
								}
								else 
								{
									iRightCount++;
									bNoRecount[j] = true;
								}
								
								
							}
							break;
						case 2:
							if(m_iQuestItem[i] == m_ObjectAttrib[j].m_iBehaviour1 || m_iQuestItem[i] == m_ObjectAttrib[j].m_iBehaviour2 ) 
							{
								if(m_XorQuestion == true) 
								{
									if(bNoRecount[j] == true) 
									{
										iRightCount++;
									}
									else 
									{
										bNoRecount[j] = true;
									}
								}
								else 
								{
									iRightCount++;
									bNoRecount[j] = true;
								}
								
							}
							break;
					}
				}
			}
			return iRightCount;
		}
		
		private void SetObjectsPosition() 
		{
			m_RotationScript.ClearList();
			
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				//determine the position per object
				float fXWorldLength = m_AnchorUpperLeft.position.x - m_AnchorBottomRight.position.x;
				float fZWorldLength = m_AnchorUpperLeft.position.y - m_AnchorBottomRight.position.y;
				
				//this our grid stepping size per single dimension 
				float fXStepSize = fXWorldLength / (m_GridStepSizeX-1);
				float fZStepSize = fZWorldLength / (m_GridStepSizeZ-1);
				
				//make the objects visible and assign their texture
				//4 objects are materialized per group
				m_GameObjectArray[i,0].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
				m_GameObjectArray[i,0].renderer.enabled = true;
				m_GameObjectArray[i,1].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
				m_GameObjectArray[i,1].renderer.enabled = true;
				m_GameObjectArray[i,2].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
				m_GameObjectArray[i,2].renderer.enabled = true;
				m_GameObjectArray[i,3].renderer.material.SetTexture("_MainTex", m_TextureArray[m_ObjectAttrib[i].m_iShape*4 + m_ObjectAttrib[i].m_iColor]);
				m_GameObjectArray[i,3].renderer.enabled = true;
								
				//while the grid is already occupied ( bGridControl == true ), we take random
				//new random values 
				int iXPos = 0;
				int iZPos = 0;
				float fXPos = 0.0f;
				float fZPos = 0.0f;
				float fYPos = 0.0f;
				do 
				{
					//exclude the middle position we want to have free, we have to do it seperetly
					//because of the middlemost height difference of the
					do 
					{
						iXPos = HelperFunctions.GetRandomNumber(0,m_GridStepSizeX);
						iZPos = HelperFunctions.GetRandomNumber(0,m_GridStepSizeZ);
						
						//the assigned new values
						fXPos = iXPos * fXStepSize;
						fZPos = iZPos * fZStepSize;
						//the opponent heights
						fYPos = - iZPos;
					}while(iZPos == m_GridStepSizeZ - 1 && iXPos == m_GridStepSizeX >> 1 );
					
				}while(m_bGridControl[iXPos + iZPos * m_GridStepSizeX] == true);
				
				//here is a little bias in position. We want the objects more in the area of the upper left
				//corner of the table
				m_GameObjectArray[i,0].transform.position = new Vector3(-fXPos, -fZPos, fYPos) + m_AnchorUpperLeft.position;
				m_GameObjectArray[i,1].transform.position = new Vector3(-fXPos, -fZPos, fYPos) + m_AnchorUpperLeft.position;
				m_GameObjectArray[i,2].transform.position = new Vector3(-fXPos, -fZPos + 0.3f, fYPos) + m_AnchorUpperLeft.position;
				m_GameObjectArray[i,3].transform.position = new Vector3(-fXPos, -fZPos + 0.3f, fYPos) + m_AnchorUpperLeft.position;

				//here come the wp targets
				m_GameObjectArray[i,4].transform.position = new Vector3(-fXPos, -fZPos, fYPos) + m_AnchorUpperLeft.position + new Vector3(0.0f, 2.0f, 0.0f);
				m_GameObjectArray[i,5].transform.position = new Vector3(-fXPos, -fZPos, fYPos) + m_AnchorUpperLeft.position + new Vector3(0.0f, -2.0f, 0.0f);

				//we assign the predefined rotations from the refobjects to the initialized game objs
				m_GameObjectArray[i,0].transform.rotation = m_ObjectReference[0].transform.rotation;
				m_GameObjectArray[i,1].transform.rotation = m_ObjectReference[1].transform.rotation;
				m_GameObjectArray[i,2].transform.rotation = m_ObjectReference[2].transform.rotation;
				m_GameObjectArray[i,3].transform.rotation = m_ObjectReference[3].transform.rotation;

				
				//reassign the anims start position, for the case we use jumping(this script gets the postion of start position initialized in awake)
				AnimPosition anim = null;
				anim = (AnimPosition) m_GameObjectArray[i,0].GetComponentInChildren(typeof(AnimPosition));
				{
					if(anim) 
					{
						anim.m_StartPos = m_GameObjectArray[i,0].transform;
					}
				}
				//do it for every other animation
				anim = (AnimPosition) m_GameObjectArray[i,1].GetComponentInChildren(typeof(AnimPosition));
				{
					if(anim) 
					{
						anim.m_StartPos = m_GameObjectArray[i,1].transform;
					}
				}
				anim = (AnimPosition) m_GameObjectArray[i,2].GetComponentInChildren(typeof(AnimPosition));
				{
					if(anim) 
					{
						anim.m_StartPos = m_GameObjectArray[i,2].transform;
					}
				}
				anim = (AnimPosition) m_GameObjectArray[i,3].GetComponentInChildren(typeof(AnimPosition));
				{
					if(anim) 
					{
						anim.m_StartPos = m_GameObjectArray[i,3].transform;
					}
				}
				
				//not free anymore at the gridspot we post
				m_bGridControl[iXPos + iZPos * m_GridStepSizeX] = true;
			}
			
		}
		
		public void FadeInObjects() 
		{
			//add the objects to the animation manager
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform,false);
				m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform,false);
				m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform,false);
				m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform,false);
				m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform,false);
				m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform,false);
				m_FadeInScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform,false);
				m_ScaleInScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform,false);
			}
			//start the animation
			m_FadeInScriptObject.StartAnimation();
			m_ScaleInScriptObject.StartAnimation();
			
			//move the text to the right point IN
			m_Text.transform.position = m_TextPoint1.position;
			m_TextMoveInScript.StartAnimation();

		}
		
		public void FadeOutObjects() 
		{
			//the same for fade out
			for(int i = 0; i < m_iNumObjects; i++) 
			{
				m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform,false);
				m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,0].transform,false);
				m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform,false);
				m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,1].transform,false);
				m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform,false);
				m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,2].transform,false);
				m_FadeOutScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform,false);
				m_ScaleOutScriptObject.AddAnimObj(m_GameObjectArray[i,3].transform,false);
			}
			m_FadeOutScriptObject.StartAnimation();
			m_ScaleOutScriptObject.StartAnimation();
			
			//move the text to the right point OUT
			m_TextMoveOutScript.StartAnimation();
			
		}		
		
		//we load a specific combination of parser weighted query and localized strings
		//do construct proper sentences
		private void LoadStrings() 
		{
			string tempLoad = string.Empty;
			//first we load the main text strings
			if(m_XorQuestion) 
			{
				//if means there is no three option question in the case of more than one question
				tempLoad = "question1";
			}
			else if(m_iNumQuestions == 2) 
			{
				tempLoad = "question2";
			}
			else if(m_iNumQuestions == 1) 
			{
				tempLoad = "question3";
			}
			
			m_strMainQuestion = HelperFunctions.GetLocalization().GetLocalized(tempLoad,m_strGameIdent);
			
			//we have to go through the strings once more
			for(int i = 0; i < m_iNumQuestions; i++) 
			{
				switch(m_iQuestCat[i])
				{
					case 0:
						switch(m_iQuestItem[i])
						{
							case 0:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("square",m_strGameIdent);
								break;   
							case 1:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("tri",m_strGameIdent);
								break;  
							case 2:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("circle",m_strGameIdent);
								break;  
							case 3:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("star",m_strGameIdent);
								break;  
						}
						break;
					case 1:
						switch(m_iQuestItem[i])
						{
							case 0:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("red",m_strGameIdent);
								break;   
							case 1:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("yellow",m_strGameIdent);
								break;  
							case 2:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("green",m_strGameIdent);
								break;  
							case 3:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("blue",m_strGameIdent);
								break;  
						}
						break;
					case 2:
						switch(m_iQuestItem[i])
						{
							case 0:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("none",m_strGameIdent);
								break;   
							case 1:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("jump",m_strGameIdent);
								break;  
							case 2:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("pulse",m_strGameIdent);
								break;  
							case 3:
								m_strQuestAttrib[i] = HelperFunctions.GetLocalization().GetLocalized("rotate",m_strGameIdent);
								break;  
						}
						break;
				}
			}
			
			//then we replace the attrib strings with the correct ones
			m_strMainQuestion = m_strMainQuestion.Replace("[ATTRIB1]",m_strQuestAttrib[0]);
			if(m_iNumQuestions == 2) 
			{
				m_strMainQuestion = m_strMainQuestion.Replace("[ATTRIB2]",m_strQuestAttrib[1]);
			}
		}
		
		
		//no buttons
		public override void ButtonDown(string strIndent,string strCallbackParam )
		{
		}
	    public override void ButtonRelease(string strIdent,string strCallbackParam )
		{
		}
		
		//this functions are called by the numpad, here are some response magic inside
		public void NumpadInputHandling(int iArg) 
		{
			//control if we still have game time
			if(m_bIsActive == false ) 
			{
				return;
			}

			
			int iReal = CountQuestionItems();
			int iInput = iArg;
			if(iReal == iInput ) 
			{
				SetRightAnswer(string.Empty);
				numpad_script.SetBlock(true,1);
				ChallengeCompleted(true,true);
				m_bIsActive = false;
			}
			//else we have to calculate the digits first
			else if(iArg.ToString().Length == iReal.ToString().Length) 
			{
				NumpadTimeOutHandling();
			}
		}
		
		public void NumpadTimeOutHandling() 
		{
			if(m_bIsActive == false ) 
			{
				return;				
			}
			
			SetRightAnswer(Convert.ToString(CountQuestionItems().ToString()));
			numpad_script.SetBlock(true,2 );
			ChallengeCompleted(false,true);
			m_bIsActive = false;
		}
		
	    //have to overwrite cleanup challenge here to include other specials for ourselves
		//mainly the fade out part for the objects
		public override void CleanupChallenge(float fTime)
		{
			FadeOutObjects();
		}
		
		//cleans out the logic and resets all of it's anim scripts to their "natural" position id
		private void ClearOut() 
		{
			//after beeing not any more active, we stop some stuff
			m_PulsationScript.StopAnimation();
			m_JumpScriptFadeObject.StopAnimation();
			
			//we set our internal flag again, for eventual animations (otherwise hold shortly
			//after a whale_sound)
			m_bIsActive = true;
			
			//we could let it off with non-xor question for a first initalization, but it doesn't matter anyway s
			m_XorQuestion = false;
			
			//reset the numpad	
			numpad_script.ResetInput();
			numpad_script.SetBlock(false,0);
			
			//reset the grid control bools
			for(int i = 0; i < m_bGridControl.Length; i++) 
			{
				m_bGridControl[i] = false;
			}
			
			for(int i = 0; i < m_ObjectAttrib.Length; i++) 
			{
				m_ObjectAttrib[i].m_iColor = m_ObjectAttrib[i].m_iShape= m_ObjectAttrib[i].m_iBehaviour1 = m_ObjectAttrib[i].m_iBehaviour1 = 0;
				for(int j = 0; j < 4; j++) 
				{
					//all objects invisible again to have no overdraw of visible objects in the next moment
					m_GameObjectArray[i,j].transform.rotation = m_ObjectReference[j].transform.rotation;
					m_GameObjectArray[i,j].renderer.enabled = false;
					
					//clear all rest of possible old animations
					AnimPosition tempObj = null;
					tempObj = (AnimPosition) m_GameObjectArray[i,j].GetComponentInChildren(typeof(AnimPosition));
					if(tempObj) 
					{
						if(tempObj.IsAnimating() == true) 
						{
							tempObj.StopAnimation();
						}
					}					
				}
			
			}
			
			//reset the questions
			for(int i = 0; i < m_iMaxNumQuestions; i++) 
			{
				m_iQuestCat[i] = 0;
				m_iQuestItem[i] = -1;
			}
			
		}
		
		
	}
