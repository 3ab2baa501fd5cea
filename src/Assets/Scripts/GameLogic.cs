using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Logic class for Domestic parent/child game. All gameplay relevant actions get computed here,
// communication with Renderer is also performed here.
public class GameLogic : GameLogicBase
{
	const int m_iPartCategorys = 6;
	const int m_iAnimalPartsCount = 6;
	
	public GameObject m_InstanceAnimal; // Prefab to instantiate childs 

	private GameObject FatherAnimal; // Stores animal c#
	private GameObject MotherAnimal; // Stores animal c#
	private GameObject ChildAnimal; // Stores animal c#

	private DisplayRenderer m_DispRenderer; // Display

	private List<int>[] m_AvailableCategorys; // For each animal part, contains all remaining textures after animal construction
	private bool m_bInputAllowed; // Chance to prevent input while in out animation
	private int m_iCorrectIndex;

	public override void ButtonRelease(string strIdent, string strCallbackParam)
	{
	}

	public override void ButtonDown(string strIdent, string strCallbackParam)
	{
		OnButtonPressed(strCallbackParam);
	}

	// Make an child not matching with the current parent construction
	// Parent --> animal class object, iDifferentAttributes --> How many attributes
	// should be different
	public GameObject MakeWrongChild(Animal FatherAnimal, Animal MotherAnimal,int iDifferentAttributes)
	{
		// Instantiate a child
		GameObject GoChild = (GameObject) GameObject.Instantiate(m_InstanceAnimal, Vector3.zero, Quaternion.identity);
		Animal ChildC = (Animal) GoChild.GetComponent(typeof(Animal));
		ChildC.SetVisible (false);

		int iPartIndex = 0; // Temporary Index
		int iCategory = 0;  // Temporary Category, for looping used variable
		int iChosenInd = 0; // Chosen index

		// Part 1. take random parts from the remaining parts of random categories
		int iCopyCnt = 6 - iDifferentAttributes;
		List<int> prevChosenPartCat = new List<int>();
		for(int i = 0; i < 6;i++)
			prevChosenPartCat.Add (i);

		for(int i = 0; i < iDifferentAttributes;i++)
		{
			// Generate a random number representing the index to the already chosen parts
			iChosenInd = HelperFunctions.GetRandomNumber(0, prevChosenPartCat.Count);

			// Get category index out of the chosen index
			iCategory = prevChosenPartCat[iChosenInd];
			// Get index of the category
			List<int> catList = m_AvailableCategorys[iCategory];
			// Random number of parts of the category
			iPartIndex = HelperFunctions.GetRandomNumber(0, catList.Count);
			// Add parts to the animal
			ChildC.AddAnimalPart(iCategory, catList[iPartIndex]);

			prevChosenPartCat.RemoveAt (iChosenInd);
		}

		// Part 2. Take copyCnt random gene's from each pataaarnt
		for(int i = 0; i < iCopyCnt;i++)
		{
			int minRange = 0, maxRange = 2; /* maxRange is basically 0 - 1, its a missrecommenation*/
			int iRnd = HelperFunctions.GetRandomNumber(minRange, maxRange);

			// Generate a random number representing the index to the already chosen attributes
			iChosenInd = HelperFunctions.GetRandomNumber(0, prevChosenPartCat.Count);

			iCategory = prevChosenPartCat[iChosenInd];
			if(iRnd == 0)
				ChildC.AddAnimalPart(FatherAnimal.GetAnimalPart(iCategory),iCategory);
			else
				ChildC.AddAnimalPart(MotherAnimal.GetAnimalPart(iCategory),iCategory);

			prevChosenPartCat.RemoveAt(iChosenInd);
		}

		return GoChild;
	}

	// Called by script attention to button click
	public void OnButtonPressed(string strParam)
	{
		if(m_bInputAllowed)
		{
			if(strParam == "0")
			{ // Correct child 
				ChallengeCompleted(true, true);
				m_bInputAllowed = false;
			}
			else
			{ // "Wrong child button" only used for displaying false animal textures
				ChallengeCompleted(false, true);
				m_bInputAllowed = false;
			}

			m_iCorrectIndex = Convert.ToInt32(strParam);
			m_DispRenderer.ShowRightChild(m_iCorrectIndex); // Called anyway to display right texture at right child
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}

	public override void CleanupChallenge(float fTime)
	{
		m_DispRenderer.PlayAnims(false);
	}

	public override void PrepareGame()
	{
		m_DispRenderer = (DisplayRenderer)GetComponent("DisplayRenderer");
	}

	// Distributes all parts randomly and instantiates all animal objects
	public void CreateAnimals(int iDifAttributesMin, int iDifAttributesMax,int iChildCount)
	{
		List<GameObject> GoAnimalList = new List<GameObject>();
		m_AvailableCategorys = new List<int>[m_iPartCategorys];

		// Fill our arrays with all the available numbers
		for(int i = 0;i < m_iPartCategorys;++i)
		{ 
			List<int> tmp = new List<int>();
			for(int j = 0; j < m_iAnimalPartsCount;++j)
				tmp.Add (j);

			m_AvailableCategorys[i] = tmp;
		}
		// Instantiate parents and child
		FatherAnimal = (GameObject) GameObject.Instantiate(m_InstanceAnimal, Vector3.zero, Quaternion.identity);
		MotherAnimal = (GameObject) GameObject.Instantiate(m_InstanceAnimal, Vector3.zero, Quaternion.identity);

		Animal FatherC = (Animal)FatherAnimal.GetComponent (typeof(Animal));
		Animal MotherC = (Animal)MotherAnimal.GetComponent (typeof(Animal)); 
		FatherC.SetVisible (false);
		MotherC.SetVisible (false);

		MakeParents (ref FatherC, ref MotherC);
		ChildAnimal = FatherC.MakeChild(MotherAnimal);
		Animal ChildC = (Animal)ChildAnimal.GetComponent (typeof(Animal));
		ChildC.SetVisible (false);

		GoAnimalList.Add(FatherAnimal); // 0
		GoAnimalList.Add(MotherAnimal); // 1
		GoAnimalList.Add(ChildAnimal); // 2

		int iDiffAttribs = HelperFunctions.GetRandomNumber(iDifAttributesMin, iDifAttributesMax);;
		for(int i = 0; i < iChildCount - 1;++i)
		{
			GoAnimalList.Add (MakeWrongChild(FatherC,MotherC, iDiffAttribs));
		}

		m_DispRenderer.RenderAnimals(ref GoAnimalList);
	}
	
	// Makes the two parents
	public void MakeParents(ref Animal FatherAnimal, ref Animal MotherAnimal)
	{
		List<int> SimilarAttributes = new List<int>();
		List<int> DifferentAttributes = new List<int>();
		int iSimilarAttributesCount = default(int);
		
		// Get attribute counts and choose attributes
		switch(GetDifficulty())
		{
		case 1:
			iSimilarAttributesCount = HelperFunctions.GetRandomNumber(3,5);
			ChooseAttributes(iSimilarAttributesCount,ref SimilarAttributes,ref DifferentAttributes);
			break;
		case 2:
			iSimilarAttributesCount = HelperFunctions.GetRandomNumber(2,4);
			ChooseAttributes(iSimilarAttributesCount,ref SimilarAttributes,ref DifferentAttributes);
			break;
		case 3:
			iSimilarAttributesCount = HelperFunctions.GetRandomNumber(1,4);
			ChooseAttributes(iSimilarAttributesCount,ref SimilarAttributes,ref DifferentAttributes);
			break;
		case 4:
			iSimilarAttributesCount = HelperFunctions.GetRandomNumber(2,4);
			ChooseAttributes(iSimilarAttributesCount,ref SimilarAttributes,ref DifferentAttributes);
			break;
		case 5:
			iSimilarAttributesCount = HelperFunctions.GetRandomNumber(1,4);
			ChooseAttributes(iSimilarAttributesCount,ref SimilarAttributes , ref DifferentAttributes);
			break;
		}
		// Distribute genes
		// Distribute similar attributes
		for(int i = 0; i < SimilarAttributes.Count;i++)
		{
			// Get category of current similar attribute
			List<int> tmp = m_AvailableCategorys[SimilarAttributes[i]];
			
			int RandomIndex = HelperFunctions.GetRandomNumber(0,tmp.Count);
			FatherAnimal.AddAnimalPart(SimilarAttributes[i],RandomIndex);
			
			MotherAnimal.AddAnimalPart(SimilarAttributes[i],RandomIndex);
			
			tmp.RemoveAt(RandomIndex);
		}
		
		// Dstribute different attributes
		for(int i = 0; i < DifferentAttributes.Count; i++)
		{
			List<int> tmpCategory = m_AvailableCategorys[DifferentAttributes[i]];
			
			int RandomIndex = HelperFunctions.GetRandomNumber(0,tmpCategory.Count);
			FatherAnimal.AddAnimalPart(DifferentAttributes[i],tmpCategory[RandomIndex]);
			tmpCategory.RemoveAt(RandomIndex);
			
			RandomIndex = HelperFunctions.GetRandomNumber(0,tmpCategory.Count);
			MotherAnimal.AddAnimalPart(DifferentAttributes[i],tmpCategory[RandomIndex]);
			tmpCategory.RemoveAt(RandomIndex);
		}
	}
	
	// Select nr attributes from attribute-list and stores them in chosenAttributes
	public void ChooseAttributes(int iSimilarAttributesCount,
		ref List<int> SimilarAttributes, ref List<int> DifferentAttributes)
	{
		// temporary array need to get random attributes
		// Add all attributes to the temporary array
		for(int i = 0;i < 6;i++)
		{
			DifferentAttributes.Add(i);
		}
		// Then move nr attributes from the temporary array to the choseAttributes-list
		// the remaining attributes in the temp-array will not be used
		for(int i = 0; i < iSimilarAttributesCount; i++)
		{
			int RandomIndex = HelperFunctions.GetRandomNumber(0, DifferentAttributes.Count);
			SimilarAttributes.Add(DifferentAttributes[RandomIndex]);
			DifferentAttributes.RemoveAt(RandomIndex);
		}
	}
	
	// Overriden Methods ------------------------------------
	public override void StartGame() 
	{ NextChallenge(); }
	
	public override void Pause()
	{}

	public override void Resume()
	{}
	
	public override void NextChallenge()
	{
		int iDif = Convert.ToInt32(HelperFunctions.GetGameplayParam(
		          m_strGameIdent,
		          m_iDifficulty,
		          "min_dif_attribs"));
		int iDif2 = Convert.ToInt32(HelperFunctions.GetGameplayParam(
		          m_strGameIdent,
		          m_iDifficulty,
		          "max_dif_attribs"));
	
		int iChildCount = Convert.ToInt32(HelperFunctions.GetGameplayParam(
		          m_strGameIdent,
		          m_iDifficulty,
		          "child_count"));
		CreateAnimals(iDif,iDif2,iChildCount);
		m_bInputAllowed = true;
	}
	
	public override void ShowAnswers()
	{
		m_DispRenderer.ShowRightChild(-1);
	}
}
