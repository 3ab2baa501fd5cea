/*
 * Holds one animal built from six part slots (head, extension, legs, body, tail, skin), each a
 * data record paired with a mesh GameObject whose renderer shows it. Slot numbers 0 to 5 mean the
 * same slot in SetPartTexture, both AddAnimalPart overloads, GetAnimalPart and the MakeChild loop.
 * Callers fill slots with AddAnimalPart, texture them with SetPartTexture and toggle display with
 * SetVisible, which reads the head slot's iCatIndex to pick the one extension mesh shown.
 * MakeChild copies another animal's GameObject and fills its slots from both parents, alternating
 * through m_iPartSelector, a flag kept on this animal between calls.
 */
using UnityEngine;

public class Animal : MonoBehaviour
{
    //CONSTANTS
    private const int m_iPartCategorys = 6;
    private const int m_iAnimalPartsCount = 6;

    //ANIMAL PART
    private AnimalPart BodyPart = new AnimalPart();
    private AnimalPart ExtensionPart = new AnimalPart();
    private AnimalPart LegPart = new AnimalPart();
    private AnimalPart TailPart = new AnimalPart();
    private AnimalPart SkinPart = new AnimalPart();
    /// <summary>
    /// Besides being the head slot, its iCatIndex chooses which extension mesh SetVisible shows.
    /// </summary>
    public AnimalPart HeadPart = new AnimalPart();
    /// <summary>
    /// Alternation flag for MakeChild: 0 takes a differing part from the other animal, 1 takes it
    /// from this one. It flips after each differing slot and keeps its value from one call to the
    /// next.
    /// </summary>
    private int m_iPartSelector;

    // Meshes
    public GameObject m_Body;
    public GameObject m_Head;
    public GameObject m_Legs;
    public GameObject m_Skin;
    public GameObject m_Tail;
    /// <summary>
    /// Six alternative extension meshes: SetVisible shows at most one of them, while SetExtension
    /// textures all six.
    /// </summary>
    public GameObject m_ExtensionPoint1;
    public GameObject m_ExtensionPoint2;
    public GameObject m_ExtensionPoint3;
    public GameObject m_ExtensionPoint4;
    public GameObject m_ExtensionPoint5;
    public GameObject m_ExtensionPoint6;

	// AnimScaling
    public AnimScaling m_ChildScaleIn;
    public AnimScaling m_ChildScaleOut;
    public AnimScaling m_ParentScaleIn;

	// AnimRotation
    public AnimRotation m_ParentRotInLeft;
	public AnimRotation m_ParentRotInRight;
    public AnimRotation m_ParentRotOutLeft;
	public AnimRotation m_ParentRotOutRight;

	// AnimPosition
    public AnimPosition m_ParentTransInLeft;
    public AnimPosition m_ParentTransInRight;
	public AnimPosition m_ParentTransOutLeft;
	public AnimPosition m_ParentTransOutRight;

	/// <summary>
	/// Last value passed to SetVisible; Clone copies it.
	/// </summary>
	private bool m_bVisible = true;

    public Animal()
    {
    }

    /// <summary>
    /// Part records are copied through AnimalPart.Clone, and every mesh is duplicated in the scene
    /// with Instantiate at the source's position and rotation. The animation components are copied
    /// as references, so the copy shares them with this animal.
    /// </summary>
    public Animal Clone()
    {
        return new Animal
        {
            BodyPart = this.BodyPart.Clone(),
            ExtensionPart = this.ExtensionPart.Clone(),
            LegPart = this.LegPart.Clone(),
            TailPart = this.TailPart.Clone(),
            SkinPart = this.SkinPart.Clone(),
            m_iPartSelector = this.m_iPartSelector,
            m_bVisible = this.m_bVisible,
            m_Body = (GameObject)Instantiate(this.m_Body,this.m_Body.transform.position,this.m_Body.transform.rotation),
            m_Head = (GameObject)Instantiate(this.m_Head,this.m_Head.transform.position,this.m_Head.transform.rotation),
            m_Legs = (GameObject)Instantiate(this.m_Legs,this.m_Legs.transform.position,this.m_Legs.transform.rotation),
            m_Skin = (GameObject)Instantiate(this.m_Skin,this.m_Skin.transform.position,this.m_Skin.transform.rotation),
            m_Tail = (GameObject)Instantiate(this.m_Tail,this.m_Tail.transform.position,this.m_Tail.transform.rotation),
            m_ExtensionPoint1 = (GameObject)Instantiate(this.m_ExtensionPoint1,this.m_ExtensionPoint1.transform.position,this.m_ExtensionPoint1.transform.rotation),
            m_ExtensionPoint2 = (GameObject)Instantiate(this.m_ExtensionPoint2,this.m_ExtensionPoint2.transform.position,this.m_ExtensionPoint2.transform.rotation),
            m_ExtensionPoint3 = (GameObject)Instantiate(this.m_ExtensionPoint3,this.m_ExtensionPoint3.transform.position,this.m_ExtensionPoint3.transform.rotation),
            m_ExtensionPoint4 = (GameObject)Instantiate(this.m_ExtensionPoint4,this.m_ExtensionPoint4.transform.position,this.m_ExtensionPoint4.transform.rotation),
            m_ExtensionPoint5 = (GameObject)Instantiate(this.m_ExtensionPoint5,this.m_ExtensionPoint5.transform.position,this.m_ExtensionPoint5.transform.rotation),
            m_ExtensionPoint6 = (GameObject)Instantiate(this.m_ExtensionPoint6,this.m_ExtensionPoint6.transform.position,this.m_ExtensionPoint6.transform.rotation),
            HeadPart = this.HeadPart.Clone(),
            m_ChildScaleIn = this.m_ChildScaleIn,
            m_ChildScaleOut = this.m_ChildScaleOut,
            m_ParentScaleIn = this.m_ParentScaleIn,
            m_ParentRotInLeft = this.m_ParentRotInLeft,
            m_ParentRotInRight = this.m_ParentRotInRight,
            m_ParentRotOutLeft = this.m_ParentRotOutLeft,
            m_ParentRotOutRight = this.m_ParentRotOutRight,
            m_ParentTransInLeft = this.m_ParentTransInLeft,
            m_ParentTransInRight = this.m_ParentTransInRight,
            m_ParentTransOutLeft = this.m_ParentTransOutLeft,
            m_ParentTransOutRight = this.m_ParentTransOutRight
        };
    }

    public void SetVisible(bool bVisible) 
    {
        m_bVisible = bVisible;

        // When showing, every extension mesh is hidden first and the switch then re-enables one.
        // iCatIndex 0 shows point 2, 1 shows point 1, and 2 to 5 show points 3 to 6. Any other
        // value leaves all six hidden.
        if (bVisible) 
        {
            m_ExtensionPoint1.transform.renderer.enabled = !m_bVisible;
            m_ExtensionPoint2.transform.renderer.enabled = !m_bVisible;
            m_ExtensionPoint3.transform.renderer.enabled = !m_bVisible;
            m_ExtensionPoint4.transform.renderer.enabled = !m_bVisible;
            m_ExtensionPoint5.transform.renderer.enabled = !m_bVisible;
            m_ExtensionPoint6.transform.renderer.enabled = !m_bVisible;

            switch (HeadPart.iCatIndex)
            {
                case 0:
                    m_ExtensionPoint2.transform.renderer.enabled = m_bVisible;
                    break;
                case 1:
                    m_ExtensionPoint1.transform.renderer.enabled = m_bVisible;
                    break;
                case 2:
                    m_ExtensionPoint3.transform.renderer.enabled = m_bVisible;
                    break;
                case 3:
                    m_ExtensionPoint4.transform.renderer.enabled = m_bVisible;
                    break;
                case 4:
                    m_ExtensionPoint5.transform.renderer.enabled = m_bVisible;
                    break;
                case 5:
                    m_ExtensionPoint6.transform.renderer.enabled = m_bVisible;
                    break;
            }
        }
        else
        {
            // When hiding, all six extension meshes are turned off whatever the head slot holds.
            m_ExtensionPoint1.transform.renderer.enabled = m_bVisible;
            m_ExtensionPoint2.transform.renderer.enabled = m_bVisible;
            m_ExtensionPoint3.transform.renderer.enabled = m_bVisible;
            m_ExtensionPoint4.transform.renderer.enabled = m_bVisible;
            m_ExtensionPoint5.transform.renderer.enabled = m_bVisible;
            m_ExtensionPoint6.transform.renderer.enabled = m_bVisible;
        }
        
        // The five main meshes follow the flag directly in both branches.
        m_Body.transform.renderer.enabled = m_bVisible;
        m_Head.transform.renderer.enabled = m_bVisible;
        m_Legs.transform.renderer.enabled = m_bVisible;
        m_Skin.transform.renderer.enabled = m_bVisible;
        m_Tail.transform.renderer.enabled = m_bVisible;
    }

    //SET TEXTURE
    public void SetPartTexture(int iBodyPart, Texture Tex)
    {
        // The slot number picks the record and the mesh. The texture is stored on the record and
        // set as the main texture of the renderer's own material instance. Values outside 0 to 5
        // do nothing.
        switch (iBodyPart)
        {
            case 0:
                HeadPart.Tex = Tex;
                m_Head.renderer.material.SetTexture("_MainTex", Tex);
                break;
            case 1:
                // The extension slot puts the texture on all six extension meshes and leaves
                // ExtensionPart.Tex unchanged.
                SetExtension(Tex);
                break;
            case 2:
                LegPart.Tex = Tex;
                m_Legs.renderer.material.SetTexture("_MainTex", Tex);
                break;
            case 3:
                BodyPart.Tex = Tex;
                m_Body.renderer.material.SetTexture("_MainTex", Tex);
                break;
            case 4:
                TailPart.Tex = Tex;
                m_Tail.renderer.material.SetTexture("_MainTex", Tex);
                break;
            case 5:
                SkinPart.Tex = Tex;
                m_Skin.renderer.material.SetTexture("_MainTex", Tex);
                break;
        }
    }

    /// <summary>
    /// Gives every extension mesh the same texture, hidden ones included, so whichever one
    /// SetVisible later shows already carries it.
    /// </summary>
    public void SetExtension(Texture Tex) 
    {
        m_ExtensionPoint1.renderer.material.SetTexture("_MainTex", Tex);
        m_ExtensionPoint2.renderer.material.SetTexture("_MainTex", Tex);
        m_ExtensionPoint3.renderer.material.SetTexture("_MainTex", Tex);
        m_ExtensionPoint4.renderer.material.SetTexture("_MainTex", Tex);
        m_ExtensionPoint5.renderer.material.SetTexture("_MainTex", Tex);
        m_ExtensionPoint6.renderer.material.SetTexture("_MainTex", Tex);
    }

    /// <summary>
    /// Records which variant (iCatIndex) fills a slot and sets that slot's fixed anchor values. The
    /// slot number is also written as iCategory, which MakeChild compares. Body sets no anchors and
    /// the extension slot sets no body anchors, so those keep whatever values the record already
    /// held. Meshes and textures are not touched.
    /// </summary>
    public void AddAnimalPart(int iCategory, int iCatIndex)
    {
        switch (iCategory)
        {
            case 0:
                HeadPart.iCategory = iCategory;
                HeadPart.iCatIndex = iCatIndex;
                HeadPart.iAnchorX = 78;
                HeadPart.iAnchorY = 50;
                HeadPart.iBodyAnchorX = 12;
                HeadPart.iBodyAnchorY = 51;
                break;
            case 1:
                ExtensionPart.iCategory = iCategory;
                ExtensionPart.iCatIndex = iCatIndex;
                ExtensionPart.iAnchorX = 45;
                ExtensionPart.iAnchorY = 57;
                break;
            case 2:
                LegPart.iCategory = iCategory;
                LegPart.iCatIndex = iCatIndex; 
                LegPart.iAnchorX = 20;
                LegPart.iAnchorY = 45;
                LegPart.iBodyAnchorX = 25;
                LegPart.iBodyAnchorY = 115;
                break;
            case 3:
                BodyPart.iCategory = iCategory;
                BodyPart.iCatIndex = iCatIndex; 
                break;
            case 4:
                TailPart.iCategory = iCategory;
                TailPart.iCatIndex = iCatIndex; 
                TailPart.iAnchorX = 20;
                TailPart.iAnchorY = 46;
                TailPart.iBodyAnchorX = 90;
                TailPart.iBodyAnchorY = 37;
                break;
            case 5:
                SkinPart.iCategory = iCategory;
                SkinPart.iCatIndex = iCatIndex; 
                SkinPart.iAnchorX = 50;
                SkinPart.iAnchorY = 56;
                SkinPart.iBodyAnchorX = 50;
                SkinPart.iBodyAnchorY = 77;
                break;
        }
    }

	/// <summary>
	/// Replaces a slot's record with a copy of the given part, so later field changes to PartToAdd
	/// do not reach this animal. The mesh and its texture are left as they were, and slots outside
	/// 0 to 5 are ignored.
	/// </summary>
	public void AddAnimalPart(AnimalPart PartToAdd, int iPart)
	{
		switch (iPart)
		{
			case 0:
				HeadPart = PartToAdd.Clone();
				break;
			case 1:
				ExtensionPart = PartToAdd.Clone();
				break;
			case 2:
				LegPart = PartToAdd.Clone();
				break;
			case 3:
				BodyPart = PartToAdd.Clone();
				break;
			case 4:
				TailPart = PartToAdd.Clone();
				break;
			case 5:
				SkinPart = PartToAdd.Clone();
				break;
		}
	}

    /// <summary>
    /// Returns a copy, so callers cannot change this animal's record through it. Slot numbers
    /// outside 0 to 5 give null.
    /// </summary>
    public AnimalPart GetAnimalPart(int iPart) 
    {
        switch (iPart)
        {
			case 0:
				return HeadPart.Clone();
			case 1:
				return ExtensionPart.Clone();
			case 2:
				return LegPart.Clone();
			case 3:
				return BodyPart.Clone();
			case 4:
				return TailPart.Clone();
			case 5:
				return SkinPart.Clone();
        }
        return null;
    }

    public GameObject MakeChild( GameObject RelationAnimal )
    {
        // The child starts as a copy of RelationAnimal placed at the origin and is hidden at once.
        // Its meshes and textures stay those of RelationAnimal, because only part records are
        // replaced below.
        GameObject KidAnimalGO = (GameObject)Instantiate(RelationAnimal, Vector3.zero, Quaternion.identity);
        // Both GetComponent calls expect an Animal component on the object, and a missing one
        // leaves null here.
        Animal KidAnimal = (Animal)KidAnimalGO.GetComponent(typeof(Animal));
        KidAnimal.SetVisible(false);
        Animal RelAnimal = (Animal)RelationAnimal.GetComponent(typeof(Animal));

        for (int i = 0; i < m_iPartCategorys; i++)
        {
            AnimalPart RelAnimalPart = RelAnimal.GetAnimalPart(i);
            AnimalPart MyAnimalPart = GetAnimalPart(i);

            // A slot that matches in both category and variant comes from this animal; otherwise
            // the parents alternate. Example: with the selector at 0 and only slots 1 and 4
            // differing, slot 1 comes from RelationAnimal and slot 4 from this animal, which
            // leaves the selector at 0 for the next call.
            if ((RelAnimalPart.iCategory == MyAnimalPart.iCategory) && (RelAnimalPart.iCatIndex == MyAnimalPart.iCatIndex))
            {
                KidAnimal.AddAnimalPart(MyAnimalPart, i);
            }
            else
            {
                switch (m_iPartSelector)
                {
                    case 0:
                        KidAnimal.AddAnimalPart(RelAnimalPart, i);
                        m_iPartSelector = 1;
                        break;
                    case 1:
                        KidAnimal.AddAnimalPart(MyAnimalPart, i);
                        m_iPartSelector = 0;
                        break;
                }
            }
        }
        // The returned child stays hidden until SetVisible(true) is called on its Animal
        // component.
        return KidAnimalGO;
    }
}
