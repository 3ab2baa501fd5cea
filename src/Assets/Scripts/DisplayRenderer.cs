using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Renderer class for Domestic parent/child game.
public class DisplayRenderer : MonoBehaviour
{
	// Constants
	private const int m_iPartCategorys = 6;
	private const int m_iAnimalPartsCount = 6;

	// Private member
	private int											m_iCorrectChild;
	private List<Texture[]>								m_Textures = new List<Texture[]>(); // Stored textures for each part
	private int											m_iCurAnimalCount;
	private List<GameObject>							m_Buttons = new List<GameObject>();

	private int m_iButtonCounter;
	
	private int m_iFalseAnimalCnt;
	
	private List<GameObject> 							m_CurAnimals = new List<GameObject>();
	// Public member
	public GameObject									m_InstanzeButton; // Pref for buttons
	public GameObject 									m_InstanzeAnimal; // Pref for animals
	public GameObject									m_PlusIcon; // Displayed Icon in the Middle of the Screen ("+")

	public Texture[] 									m_Heads = new Texture[m_iAnimalPartsCount];
	public Texture[] 									m_Extensions = new Texture[m_iAnimalPartsCount];
	public Texture[] 									m_Bodys = new Texture[m_iAnimalPartsCount];
	public Texture[] 									m_Legs= new Texture[m_iAnimalPartsCount];
	public Texture[] 									m_Tails = new Texture[m_iAnimalPartsCount];
	public Texture[] 									m_Skins = new Texture[m_iAnimalPartsCount];

	public Transform									m_Root; // Root of Animals and Buttons
	public Transform									m_Button1;
	public Transform									m_Button2;
	public Transform									m_Button3;
	public Transform									m_Button4;

	public AnimFading 									m_IconFadeIn;
	public AnimFading 									m_IconFadeOut;
	public AnimScaling  								m_IconScaleIn;
	public AnimScaling  								m_IconScaleOut;

	public AnimFading 									m_ButtonFadeIn;
	public AnimFading 									m_ButtonFadeOut;
	public AnimScaling  								m_ButtonScaleIn;
	public AnimScaling  								m_ButtonScaleOut;
	// Use this for initialization
	void Start ()
	{
		// Store all textures in a texture array
		m_Textures.Add(m_Heads);
		m_Textures.Add(m_Extensions);
		m_Textures.Add(m_Legs);
		m_Textures.Add(m_Bodys);
		m_Textures.Add(m_Tails);
		m_Textures.Add(m_Skins);
	}
	
	public void ShowRightChild(int iClickedBtn)
	{
		ButtonScript tmp;
		for(int i = 0; i < m_Buttons.Count; i++)
		{
			tmp = (ButtonScript)m_Buttons[i].GetComponent("ButtonScript");
			if(tmp.m_strCallbackParam == Convert.ToString(iClickedBtn))
				tmp.SetTrueFalseTex(false);
		}
		for(int i = 0; i < m_Buttons.Count; i++)
		{
			tmp = (ButtonScript)m_Buttons[i].GetComponent("ButtonScript");
			if(tmp.m_strCallbackParam == "0")
				tmp.SetTrueFalseTex(true);
		}
		m_iFalseAnimalCnt = 0;
	}

	// Set back dynamic display members
	public void ClearDisplay()
	{	
		for(int i = 0; i < m_Buttons.Count;i++)
		{
			Destroy(m_Buttons[i].gameObject);
		}
		m_Buttons.Clear();
		m_iButtonCounter = 0;
		
		if(m_CurAnimals != null)
		{
			for(int i = 0; i < m_CurAnimals.Count;i++)
			{
				if(m_CurAnimals[i] != null)
					Destroy(m_CurAnimals[i].gameObject);
			}
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void PlayAnims(bool bInAnim)
	{
		if(m_CurAnimals != null && m_CurAnimals.Count > 0)
		{
			PlayAnimsParent(bInAnim);
			PlayAnimsChild(bInAnim);
			PlayAnimIcon(bInAnim);
			PlayAnimButtons(bInAnim);
		}
	}
	
	// If bIn is true, fade in "out" fades out - serves as common method for all animations
	private void PlayAnimButtons(bool bIn)
	{
		if(bIn)
		{
			for(int i = 0; i < m_Buttons.Count;i++)
			{
				m_ButtonFadeIn.AddAnimObj(m_Buttons[i].transform,true);
				m_ButtonScaleIn.AddAnimObj(m_Buttons[i].transform,true);
			}
			
			m_ButtonFadeIn.StartAnimation();
			m_ButtonScaleIn.StartAnimation();
		}
		else
		{
			for(int i = 0; i < m_Buttons.Count;i++)
			{
				m_ButtonFadeOut.AddAnimObj(m_Buttons[i].transform,true);
				m_ButtonScaleOut.AddAnimObj(m_Buttons[i].transform,true);
			}
			
			m_ButtonFadeOut.StartAnimation();
			m_ButtonScaleOut.StartAnimation();
		}
	}
	// If bIn is true, fade in "out" fades out
	private void PlayAnimIcon(bool bIn)
	{
		if(bIn)
		{
			m_PlusIcon.renderer.enabled = true;
			m_IconFadeIn.AddAnimObj(m_PlusIcon.transform,true);
			m_IconScaleIn.AddAnimObj(m_PlusIcon.transform,true);
			
			m_IconFadeIn.StartAnimation();
			m_IconScaleIn.StartAnimation();
		}
		else
		{
			m_IconFadeOut.AddAnimObj(m_PlusIcon.transform,true);
			m_IconScaleOut.AddAnimObj(m_PlusIcon.transform,true);
			
			m_IconFadeOut.StartAnimation();
			m_IconScaleOut.StartAnimation();
		}
	}
	
	// Start child animations - 3. and 4. Animals are children
	private void PlayAnimsChild(bool bIn)
	{
		if(bIn)
		{
			for(int i = 2; i < m_CurAnimals.Count;i++)
			{
				if(i < m_CurAnimals.Count)
				{
					GameObject curAnimal = m_CurAnimals[i];
					if(curAnimal != null)
					{// Call this ones to initiate close fade out
						Animal AnimalComp = (Animal)curAnimal.GetComponent(typeof(Animal));
						AnimalComp.SetVisible(true);
					
						AnimalComp.m_ChildScaleIn.AddAnimObj(curAnimal.transform,true);
						AnimalComp.m_ChildScaleIn.StartAnimation();
					}
				}
			}
		}
		else
		{
			for(int i = 2; i < m_CurAnimals.Count;i++)
			{
				if(i < m_CurAnimals.Count)
				{
					GameObject curAnimal = m_CurAnimals[i];
					if(curAnimal != null)
					{// Call this ones to initiate close fade out
						Animal AnimalComp = (Animal)curAnimal.GetComponent("Animal");
						AnimalComp.m_ChildScaleOut.AddAnimObj(m_CurAnimals[i].transform,true);
						AnimalComp.m_ChildScaleOut.StartAnimation();
					}
				}
			}
		}
	}
	
	// For parent animations - first and second animal
	private void PlayAnimsParent(bool bIn)
	{
		if(bIn)
		{
			for(int i = 0; i < 2;i++)
			{
					GameObject curAnimal = m_CurAnimals[i];
					Animal AnimalComp = (Animal)curAnimal.GetComponent(typeof(Animal));
					AnimalComp.SetVisible(true);
					// Call this ones to initiate close fade out
					if(i == 0)
					{
						AnimalComp.m_ParentScaleIn.AddAnimObj(curAnimal.transform,true);
						AnimalComp.m_ParentRotInLeft.AddAnimObj(curAnimal.transform,true);
					
						AnimalComp.m_ParentScaleIn.StartAnimation();
						AnimalComp.m_ParentRotInLeft.StartAnimation();
						AnimalComp.m_ParentTransInLeft.StartAnimation();
					}
					if(i == 1)
					{
						AnimalComp.m_ParentScaleIn.AddAnimObj(curAnimal.transform,true);
						AnimalComp.m_ParentRotInRight.AddAnimObj(curAnimal.transform,true);
					
						AnimalComp.m_ParentScaleIn.StartAnimation();
						AnimalComp.m_ParentRotInRight.StartAnimation();
						AnimalComp.m_ParentTransInRight.StartAnimation();
					}
			}
		}
		else
		{
			for(int i = 0; i < 2;i++)
			{
				GameObject curAnimal = m_CurAnimals[i];
				Animal AnimalComp = (Animal)curAnimal.GetComponent(typeof(Animal));
				if(i == 0)
				{
					AnimalComp.m_ParentRotOutLeft.AddAnimObj(curAnimal.transform,true);
					AnimalComp.m_ParentRotOutLeft.StartAnimation();
					AnimalComp.m_ParentTransOutLeft.StartAnimation();
				}
				if(i == 1)
				{
					AnimalComp.m_ParentRotOutRight.AddAnimObj(curAnimal.transform,true);
					AnimalComp.m_ParentRotOutRight.StartAnimation();
					AnimalComp.m_ParentTransOutRight.StartAnimation();
				}
			}
		}
	}
	
	// Create an input button at the next free button slot; strParamToSend is
	// the parameter the button sends back when pressed.
	public void CreateInputButton(float fButtonXPos, float fButtonYPos,
		string strParamToSend)
	{
		// Create and set position
		GameObject ButtonInstance = (GameObject)UnityEngine.Object.Instantiate(m_InstanzeButton,
			m_Root.position,
			m_InstanzeButton.transform.rotation);
		ButtonInstance.transform.parent = m_Root;
		switch(m_iButtonCounter)
		{
		case 0:
			ButtonInstance.transform.localPosition = m_Button1.localPosition;
			break;
		case 1:
			ButtonInstance.transform.localPosition = m_Button2.localPosition;
			break;
		case 2:
			ButtonInstance.transform.localPosition = m_Button3.localPosition;
			break;
		case 3:
			ButtonInstance.transform.localPosition = m_Button4.localPosition;
			break;
		}
		m_iButtonCounter++;
		
		ButtonScript tmp = (ButtonScript)ButtonInstance.GetComponent("ButtonScript");
		tmp.m_strCallbackParam = strParamToSend;

		// Add instance to list
		m_Buttons.Add(ButtonInstance);
	}
	
	// Swap the correct child (index 2) with a random child slot, returns the new index
	public int MoveChildRandom(ref List<GameObject> ListWithAnimals)
	{
		GameObject tmp = ListWithAnimals[2];
		int iRnd = HelperFunctions.GetRandomNumber(2, ListWithAnimals.Count);;
		ListWithAnimals[2] = ListWithAnimals[iRnd];
		ListWithAnimals[iRnd] = tmp;
		
		return iRnd;
	}
	
	public void RenderAnimals(ref List<GameObject> AnimalsToDraw)
	{
		ClearDisplay();
		int iRowCounter = 1;
		int iRowButtonCounter = 1;
		m_iCurAnimalCount = 0;
		
		float fButtonXPos = 13.2f;
		float fButtonYPos = -2.5f;
		float fButtonYPos_2ndRow = -2.5f;
		
		m_CurAnimals = AnimalsToDraw;
		// Move child to a random place among the children
		m_iCorrectChild = MoveChildRandom(ref m_CurAnimals);
		
		float fCurAnimalOffset = -15f;
		// Render parents
		while(m_iCurAnimalCount < 2)
		{
			GameObject pAnimal = (GameObject)m_CurAnimals[m_iCurAnimalCount];
			pAnimal.transform.parent = m_Root;
			// Hide parents and first child, they will be animated later
			pAnimal.transform.localPosition = new Vector3(-40f,21f,-3.7f);
			
			Animal pAnimalScript = (Animal)pAnimal.GetComponent("Animal");
			if(pAnimalScript == null)
				Debug.Log ("AnimalScript is null");
			
			pAnimalScript.SetVisible (false);
			// Give Animal his textures
			for(int j = 0; j < m_Textures.Count;j++)
			{
				AnimalPart Part = pAnimalScript.GetAnimalPart(j);
				pAnimalScript.SetPartTexture(j,m_Textures[j][Part.iCatIndex]);
			}
			
			fCurAnimalOffset += 35f;
			m_iCurAnimalCount++;
		}
		// Render children
		while(m_iCurAnimalCount < m_CurAnimals.Count)
		{
			GameObject tmpAnimal = (GameObject)m_CurAnimals[m_iCurAnimalCount];
			// Set Texture
			Animal AnimalScript = (Animal)tmpAnimal.GetComponent("Animal");
			for(int j = 0; j < m_Textures.Count;j++)
			{
				AnimalPart Part = AnimalScript.GetAnimalPart(j);
				AnimalScript.SetPartTexture(j,m_Textures[j][Part.iCatIndex]);
			}
			tmpAnimal.transform.parent = m_Root;
			// Child position in root CS is buttonposition,because they are displayed in root CS
			switch(m_iCurAnimalCount)
			{
			case 2:
				tmpAnimal.transform.localPosition = new Vector3(m_Button1.localPosition.x,m_Button1.localPosition.y, -3.7f);
				break;
			case 3:
				tmpAnimal.transform.localPosition = new Vector3(m_Button2.localPosition.x,m_Button2.localPosition.y, -3.7f);
				break;
			case 4:
				tmpAnimal.transform.localPosition = new Vector3(m_Button3.localPosition.x,m_Button3.localPosition.y, -3.7f);
				break;
			case 5:
				tmpAnimal.transform.localPosition = new Vector3(m_Button4.localPosition.x,m_Button4.localPosition.y, -3.7f);
				break;
			}
			
			AnimalScript.SetVisible (false);
			// Correct child gets button callback parameter "0"
			if(m_iCurAnimalCount == m_iCorrectChild)
				CreateInputButton(fButtonXPos,fButtonYPos,"0");
			else// Wrong childs get range 1 - 4
			{
				// Do not name first four buttons according to their index but 1 - 4 (0 is true)
				// first 4 are not false animals
				CreateInputButton(fButtonXPos,fButtonYPos,Convert.ToString(++m_iFalseAnimalCnt));
			} 
			
			// Position child-buttons
			if(iRowCounter == 1)
			{
				fButtonXPos = -13.2f;
				iRowCounter = 0;
			}
			else
			{
				iRowCounter++;
				fButtonXPos = 13.2f;
			}
			// y - position of (2. row)-buttons
			if(iRowButtonCounter == 2)
			{
				fButtonYPos += -27f;
				fButtonYPos_2ndRow += -27f;
				iRowButtonCounter = 1; 
			}
			else
				iRowButtonCounter++;
			
			m_iCurAnimalCount++;
		}
		
		// Animate animals,buttons and icon
		PlayAnims(true);
	}
}
