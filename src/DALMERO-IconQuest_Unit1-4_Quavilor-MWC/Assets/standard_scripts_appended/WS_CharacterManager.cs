/*
 * Builds and hands out the speech, thought and chat bubbles for the scene's characters, and
 * dresses those characters at start-up. At start it assigns button textures to the thought-bubble
 * templates and material textures to both character meshes, and adjusts text line spacing for the
 * "jap" localization. Each bubble is a clone of a template Transform. Speech and thought bubbles
 * get their template, background texture and text child from the number of lines the parsed text
 * splits into, then go to the matching CharacterControl. Character lookups ignore case and treat
 * "prof" as "Einstein". CreateSpeechBubble and CreateThoughtBubble use m_ControlCenter, which is
 * only set once Update has found the control-center object.
 */
using UnityEngine;
using System;

public class WS_CharacterManager : MonoBehaviour {
	/// <summary>
	/// Maximum letters per line passed to the HelperFunctions split routines; tight, narrow and
	/// broad are speech-bubble layouts, thought is for thought bubbles.
	/// </summary>
	private const int TIGHT_LETTER_CNT = 36;
	private const int NARROW_LETTER_CNT = 38;
	private const int BROAD_LETTER_CNT = 48;
	private const int THOUGHT_LETTER_CNT = 26;
	
	public CharacterControl[] 	m_CharacterList; //element [0] - Prof | element [1] - Robert
	
	private WS_ControlCenter 	m_ControlCenter;
	
	/// <summary>
	/// Index 0 is the narrow template; index 1 is cloned for both the broad and the tight layouts.
	/// </summary>
	public Transform[] 			m_SpeechBubblesLeft;
	public Transform[] 			m_SpeechBubblesRight;
	
	/// <summary>
	/// Only element 0 of each thought-bubble array is read in this class.
	/// </summary>
	public Transform[] 			m_ThoughtBubbleLeft;
	public Transform[] 			m_ThoughtBubbleRight;
	
	public Transform 			m_ChatBubbleRight;
	/// <summary>
	/// Indexed directly by CreateChatBubble's iSmileyIndex, so with the default size that index
	/// must be 0 to 11.
	/// </summary>
	public Transform[] 			m_ChatBubbleSmileys = new Transform[12];
	
	public Transform[] 			m_SpeechBubbleAncorsLeft;
	public Transform[] 			m_SpeechBubbleAncorsRight;
	public Transform 			m_ChatBubbleAncorRight;
	
	/// <summary>
	/// Background texture resource names, ordered by bubble size and indexed from the line count in
	/// CreateFittingSBubble.
	/// </summary>
	public string[] 			m_SpeechBubbleTextureNamesNarrow;
	public string[] 			m_SpeechBubbleTextureNamesBroad;
	public string[] 			m_SpeechBubbleTextureNamesTight;
	
	public Texture 				m_ChatBubbleTexture;
	
	public Transform[] 			m_SBubbleAncor = new Transform[4];
	
	
	void Start()
	{
		//Load thought bubble textures for rating and fullversion
		ButtonScript bbtScript = m_ThoughtBubbleLeft[0].GetComponent<ButtonScript>();
		// Inactive, hover and pressed textures for the left thought-bubble template's button.
		bbtScript.m_TexInactiv = 		HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_l_i");
		bbtScript.m_TexHover = 			HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_l_h");
		bbtScript.m_TexPressed = 		HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_l_a");
				
		bbtScript = m_ThoughtBubbleRight[0].GetComponent<ButtonScript>();
		bbtScript.m_TexInactiv = 		HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_r_i");
		bbtScript.m_TexHover = 			HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_r_h");
		bbtScript.m_TexPressed = 		HelperFunctions.LoadTextureFromResource_hq("a_whitespace_tbubble_r_a");
		

		//Load textures einstein O2
		CharacterControl cc = m_CharacterList[0];

		SkinnedMeshRenderer smr = cc.GetComponent<Transform>().Find("Object01").GetComponent<SkinnedMeshRenderer>();
		// Picks a clothing variant by appending a random number from HelperFunctions to the
		// resource name; the face texture has no variants.
		smr.materials[0].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_einstein_pullover" + HelperFunctions.GetRandomNumber(1, 6));
		smr.materials[1].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_einstein_pants" + HelperFunctions.GetRandomNumber(1, 4));
		smr.materials[2].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_einstein_shoes" + HelperFunctions.GetRandomNumber(1, 4));
		smr.materials[3].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_einstein_face_normal");

		//Load textures robot O2
		cc = m_CharacterList[1];
		
		smr = cc.GetComponent<Transform>().Find("ch_robo_body01").GetComponent<SkinnedMeshRenderer>();
		smr.materials[0].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_robo_d");
		smr.materials[1].mainTexture = 						HelperFunctions.LoadTextureFromResource_hq("ch_robo_face_normal");

		
		//adjust linespacing according for the japanese keyboard
		if(HelperFunctions.GetLocalization().GetLocaName() == "jap")
		{
			// Sets TextLine1 to TextLine7 of the narrow left template and TextLine0 to TextLine11
			// of the broad left template; the right templates are not changed.
			for(int i=1; i<8; i++)
			{
				TextMesh tm = ((Transform)m_SpeechBubblesLeft[0].GetComponent<Transform>().Find("TextLine" + i)).GetComponent<TextMesh>();
				tm.lineSpacing = 0.9f;
			}
			
			for(int i=0; i<12; i++)
			{
				TextMesh tm = ((Transform)m_SpeechBubblesLeft[1].GetComponent<Transform>().Find("TextLine" + i)).GetComponent<TextMesh>();
				tm.lineSpacing = 0.9f;
			}
		}
	}
	
	
	void Update()
	{
		// Unity's Object bool conversion is false while the reference is unset, so the lookup is
		// retried every frame until the control center exists, then stops.
		if(!m_ControlCenter)
		{
			GameObject CC_Object = HelperFunctions.GetControlCenterObj();
			if(CC_Object)
			{
				m_ControlCenter = (WS_ControlCenter)CC_Object.GetComponent("WS_ControlCenter");
			}
		}
	}
	
	
	/// <summary>
	/// Leaves CharacterCtrl unchanged when no identifier matches; if several entries match, the
	/// last one wins.
	/// </summary>
	public void GetCharacterControl(string strCharacterIdent, ref CharacterControl CharacterCtrl)
	{
		if(strCharacterIdent.ToLower() == "prof") {strCharacterIdent = "Einstein";}
		
		for(int i =0; i < m_CharacterList.Length; i++)
		{
			if(m_CharacterList[i].m_strCharacterIdent.ToLower() == strCharacterIdent.ToLower())
			{
				CharacterCtrl = m_CharacterList[i];
			}
		}
	}
	
	/// <summary>
	/// Returns the first case-insensitive match, or null when none matches.
	/// </summary>
	public CharacterControl GetCharacterControl(string strCharacterIdent)
	{
		if(strCharacterIdent.ToLower() == "prof") {strCharacterIdent = "Einstein";}
		
		for(int i =0; i < m_CharacterList.Length; i++)
		{
			if(m_CharacterList[i].m_strCharacterIdent.ToLower() == strCharacterIdent.ToLower())
			{
				return m_CharacterList[i];
			}
		}
		return null;
	}
	
	
	float CalculateBubbleDuration(string strText)
	{
		// One unit per 24 characters plus one, e.g. 48 characters give 48/24 + 1 = 3.0, and an
		// empty string gives 1.0.
		float fTime = (((float)strText.Length) / 24f);
		
		return (fTime + 1);
	}
	
	
	public void CreateSpeechBubble(string strCharacterIdent, string strText, bool bLeft, bool bNarrow, bool bPersistent, EventSpeechBubble.Pos PositionAncor)
	{
		bool bTight = false;
		
		if(strCharacterIdent.ToLower() == "prof") {strCharacterIdent = "Einstein";}
		
		Debug.Log("Create Speech Bubble " + strText);
		
		// The parsed text, not the raw input, drives the duration, the line split and the
		// displayed string.
		string strDisplayText = m_ControlCenter.ParseText(strText);

		for(int i =0; i < m_CharacterList.Length; i++)
		{
			if(m_CharacterList[i].m_strCharacterIdent.ToLower() == strCharacterIdent.ToLower())
			{
				float duration = CalculateBubbleDuration(strDisplayText);
				
				// bei TUTORIAL in landscape = false m√ºssen die Bubbles schmaler werden

				if(!m_ControlCenter.LandscapeMode() && PositionAncor == EventSpeechBubble.Pos.TUTORIAL)
				{
					// In portrait tutorial mode the tight layout is forced; with bNarrow false,
					// the index-1 template is cloned and given a tight texture.
					bNarrow = false;
					bTight = true;
				}
				
				Transform newSpeechBubble = CreateFittingSBubble(strDisplayText, bNarrow, bLeft, bTight);
				// Returns from the whole method, so no later characters in the list are checked.
				if(newSpeechBubble == null) {Debug.LogError("speechbubble null!");return;}
				// Each matching list entry gets its own freshly created bubble.
				m_CharacterList[i].AddSpeechBubble(newSpeechBubble, bPersistent, duration, PositionAncor);
			}
		}
	}
	
	
	public void CreateThoughtBubble(string strCharacterIdent, string strText, bool bLeft, string strIdent, string strParam, Texture tBubbleIcon)
	{
		if(strCharacterIdent.ToLower() == "prof") {strCharacterIdent = "Einstein";}
		
		Debug.Log("Create Though Bubble with ident " + strIdent + " and string " + strText);
				
		// These identifiers end the call before any bubble is created.
		if(strIdent == "BUDDY" || strIdent == "CASUAL") {return;}
		if(strIdent == "RATING" || strIdent == "FULLVERSION") {return;}
		if(strIdent == "FULLVERSION") {return;}

		string strDisplayText = m_ControlCenter.ParseText(strText);
		
		for(int i =0; i < m_CharacterList.Length; i++)
		{
			if(m_CharacterList[i].m_strCharacterIdent.ToLower() == strCharacterIdent.ToLower())
			{
				Transform newThoughtBubble = CreateFittingTBubble(strDisplayText, bLeft);
				
				//entfernt die Animationen, die keine Bubbles sind (z.B. bei rating erzeugte Thoughtbubble)
				Component[] ap = newThoughtBubble.GetComponentsInChildren(typeof(AnimPosition));
				foreach(Component c in ap){
					UnityEngine.Object.Destroy(c);
				}
				
				// The line count passed on is recomputed without the cap of two applied in
				// CreateFittingTBubble, so it can exceed the lines actually shown.
				m_CharacterList[i].AddThoughtBubble(newThoughtBubble, strIdent, strParam, HelperFunctions.SplitBubbleStringArray(strDisplayText, THOUGHT_LETTER_CNT).Length, tBubbleIcon);
			}
		}
	}
	
	
	/// <summary>
	/// Both destroy calls always act on character 1 and return its result.
	/// </summary>
	public bool DestroyDuelBubble()
	{
		return m_CharacterList[1].DestroyDuelBubble();
	}
	
	public bool DestroyRatingBubble()
	{
		return m_CharacterList[1].DestroyRatingBubble();
	}
	
	
	public void CreateChatBubble(string strBuddyName, int iSmileyIndex)
	{
		// The bubble is cloned at the template's place and then moved to the right-hand anchor;
		// the smiley clone is parented to it.
		Transform newChatBubble = (Transform)Transform.Instantiate(m_ChatBubbleRight, m_ChatBubbleRight.position, m_ChatBubbleRight.rotation);
		newChatBubble.position = (Vector3)m_ChatBubbleAncorRight.position;
		
		Transform childTransform = (Transform)Transform.Instantiate(m_ChatBubbleSmileys[iSmileyIndex], m_ChatBubbleRight.position, m_ChatBubbleSmileys[iSmileyIndex].rotation);
		childTransform.parent = newChatBubble;
		
		m_CharacterList[1].AddChatBubble(strBuddyName, newChatBubble, childTransform);
	}
	
	
	public void CleanUpBubbles(string strCharacterIdent)
	{
		if(strCharacterIdent.ToLower() == "prof") {strCharacterIdent = "Einstein";}
		
		for(int i =0; i < m_CharacterList.Length; i++)
		{
			if(m_CharacterList[i].m_strCharacterIdent.ToLower() == strCharacterIdent.ToLower())
			{
				m_CharacterList[i].CleanUpBubbles();
			}
		}
	}
	
	
	/// <summary>
	/// Runs on every character with no identifier filter, removing only their persistent bubbles.
	/// </summary>
	public void CleanUpPersistenBubbles()
	{
		for(int i =0; i < m_CharacterList.Length; i++)
		{
			m_CharacterList[i].CleanUpOnlyPersistentBubbles();
		}
	}
	
	
	Transform CreateFittingTBubble(string strText, bool bLeft)
	{
		// Splits into lines of at most 26 letters; the count is capped at 2, so a third or later
		// line is not shown.
		string[] strTextArray = HelperFunctions.SplitBubbleStringArray(strText, THOUGHT_LETTER_CNT);
		int iLineCnt = (int)(strTextArray.Length);
		
		if(iLineCnt >= 3)
			iLineCnt = 2;

		Transform newBubble = null;
		
		// A count of 0 falls to the default branch and returns null; one or two lines use the same
		// left or right template.
		switch(iLineCnt)
		{
		    case 1:
		    case 2:
			if(bLeft)
				newBubble = (Transform)Transform.Instantiate(m_ThoughtBubbleLeft[0], m_ThoughtBubbleLeft[0].position, m_ThoughtBubbleLeft[0].rotation);
			else
				newBubble = (Transform)Transform.Instantiate(m_ThoughtBubbleRight[0], m_ThoughtBubbleRight[0].position, m_ThoughtBubbleRight[0].rotation);
			break;
	
		    default:
			Debug.Log("createfittingtbubble error: iLinecnt: " + iLineCnt);
			return null;
		}
	
		//Special case there is only one line
		if(iLineCnt == 1)
		{
			String strChildName = "TextLine0";
			Transform child = newBubble.Find(strChildName);
			
			if(child != null)
			{
				TextMesh tchild = (TextMesh)child.GetComponent("TextMesh");
				tchild.characterSize = 1.0f;
				tchild.text = strTextArray[0];

				// Sets the text's material alpha to 0 while enabling its renderer.
				Color c = tchild.renderer.material.color;
				c.a = 0f;
				tchild.renderer.material.color = c;
				
				tchild.renderer.enabled = true;
					// Shrinks the character size in 0.01 steps until the rendered half-width is at
					// most 9 units.
					while(tchild.renderer.bounds.extents.x > 9.0f)
					{
						tchild.characterSize -= 0.01f;
					}
			}
		}
		else
		{	
			float fNewCharacterSize = 1.0f;

			//set the text and see if it fits on the line, otherwise reduce the text size of all lines
			for(int i = 0; i < iLineCnt; i++)
			{
				String strChildName = "TextLine" + Convert.ToString(i+1);
				Transform child = newBubble.Find(strChildName);
				
				if(child != null)
				{
					TextMesh tchild = (TextMesh)child.GetComponent("TextMesh");
					tchild.characterSize = 1.0f;
					tchild.text = strTextArray[i];
					
					Color c = tchild.renderer.material.color;
					c.a = 0f;
					tchild.renderer.material.color = c;
					
					tchild.renderer.enabled = true;
						while(tchild.renderer.bounds.extents.x > 9.0f)
						{
							tchild.characterSize -= 0.01f;
							fNewCharacterSize = tchild.characterSize;
						}
					Debug.Log(tchild.text + " : " + tchild.renderer.bounds.extents.x);
				}
			}
			
			//reduce the char size of every line if the text is too long
			if(fNewCharacterSize < 1.0f)
			{
				for(int i = 0; i < iLineCnt; i++)
				{
					String strChildName = "TextLine" + Convert.ToString(i+1);
					Transform child = newBubble.Find(strChildName);
					
					if(child != null)
					{
						TextMesh tchild = (TextMesh)child.GetComponent("TextMesh");
						tchild.characterSize = fNewCharacterSize;
					}
				}
			}
		}
	
		return newBubble;
	}
	
	
	Transform CreateFittingSBubble(string strText, bool bNarrow, bool bLeft, bool bTight)
	{
		// The string with inserted line breaks is what gets displayed; the array split below is
		// used only for counting lines.
		string strInsertNewLines;
		if(bTight)
		{
			strInsertNewLines = HelperFunctions.SplitBubbleString(strText, TIGHT_LETTER_CNT);
		}
		else if(bNarrow)
		{
			strInsertNewLines = HelperFunctions.SplitBubbleString(strText, NARROW_LETTER_CNT);
		}
		else
		{
			strInsertNewLines = HelperFunctions.SplitBubbleString(strText, BROAD_LETTER_CNT);
		}
		
		
		int iLineCnt = 0;
		
		if(bTight)
		{
			iLineCnt = (int)(HelperFunctions.SplitBubbleStringArray(strText, TIGHT_LETTER_CNT).Length);
		}
		else if(bNarrow)
		{
			iLineCnt = (int)(HelperFunctions.SplitBubbleStringArray(strText, NARROW_LETTER_CNT).Length);
		}
		else
		{
			iLineCnt = (int)(HelperFunctions.SplitBubbleStringArray(strText, BROAD_LETTER_CNT).Length);
		}
		
		Transform newBubble = null;
		
		// Narrow picks template 0; broad and tight both pick template 1.
		if(bNarrow)
		{
			if(bLeft)
				newBubble = (Transform)Transform.Instantiate(m_SpeechBubblesLeft[0], m_SpeechBubblesLeft[0].position, m_SpeechBubblesLeft[0].rotation);
			else
				newBubble = (Transform)Transform.Instantiate(m_SpeechBubblesRight[0], m_SpeechBubblesRight[0].position, m_SpeechBubblesRight[0].rotation);
		}
		else
		{
			if(bLeft)
				newBubble = (Transform)Transform.Instantiate(m_SpeechBubblesLeft[1], m_SpeechBubblesLeft[1].position, m_SpeechBubblesLeft[1].rotation);
			else
				newBubble = (Transform)Transform.Instantiate(m_SpeechBubblesRight[1], m_SpeechBubblesRight[1].position, m_SpeechBubblesRight[1].rotation);
		}

		
		if(newBubble == null) {Debug.LogError("speechbubble null!");return null;}
		

		int iTextLineID = 0;
		
		Texture spBubbleTex;
		if(bTight)
		{
			// ACHTUNG - soll das wirklich kleiner gemacht werden
			if(iLineCnt < 4)
			{
				iTextLineID = 0;
			}
			else
			{
				iTextLineID = iLineCnt - 3;
			}
			if(iTextLineID >= m_SpeechBubbleTextureNamesTight.Length)
			{// limit index to maximum
				iTextLineID = m_SpeechBubbleTextureNamesTight.Length - 1; 
			}
			spBubbleTex = HelperFunctions.LoadTextureFromResource_hq(m_SpeechBubbleTextureNamesTight[iTextLineID]);
		}
		else if(bNarrow)
		{
			// With, say, 5 narrow names, 5 lines use index 4, while 6 lines are clamped to a count
			// of 4 and use index 3.
			if(iLineCnt > m_SpeechBubbleTextureNamesNarrow.Length)
			{// limit index to maximum
				iLineCnt = m_SpeechBubbleTextureNamesNarrow.Length - 1; 
			}
			spBubbleTex = HelperFunctions.LoadTextureFromResource_hq(m_SpeechBubbleTextureNamesNarrow[iLineCnt - 1]);
			// For narrow bubbles the text child is TextLine plus the line count, e.g. 3 lines use
			// TextLine3.
			iTextLineID = iLineCnt;
		}
		else
		{
			// ACHTUNG - soll das wirklich kleiner gemacht werden
			// MAGIC - die maximale Anzahl
			if(iLineCnt >= 10) {Debug.Log("CreateFittingSBubble error: iLineCnt:" + iLineCnt);return null;}
		
			// Same mapping as the tight case but without a clamp, e.g. 9 lines give index 6.
			if(iLineCnt < 4)
			{
				iTextLineID = 0;
			}
			else
			{
				iTextLineID = iLineCnt - 3;
			}
			spBubbleTex = HelperFunctions.LoadTextureFromResource_hq(m_SpeechBubbleTextureNamesBroad[iTextLineID]);
		}
		
		newBubble.renderer.material.mainTexture = spBubbleTex;
		
		
		// The template holds one text child per size; only the chosen one receives the whole
		// multi-line string and is enabled.
		String strChildName = "TextLine" + iTextLineID.ToString();
		
		Transform child = newBubble.Find(strChildName);
		
		if(child != null)
		{
			TextMesh tchild = (TextMesh)child.GetComponent("TextMesh");
			tchild.text = strInsertNewLines;
			tchild.renderer.enabled = true;
		}
		else
		{
			// A missing text child is only logged; the bubble is still returned, without text.
			Debug.LogError("Textline not found: " + iTextLineID);
		}
		
		return newBubble;
	}
	
	/// <summary>
	/// Only looks up the Prof character and returns; nothing is stored.
	/// </summary>
	public void StoreJacket()
	{
		//jacket currently only at Einstein
		if(GetCharacterControl("Prof") == null)
			return;
	}
	
	
	/// <summary>
	/// Applies the occupied state to every character in the list; SetCharactersIdle does the same
	/// for the idle state.
	/// </summary>
	public void SetCharactersOccupied()
	{
		for(int i = 0; i < m_CharacterList.Length; i++)
		{
			m_CharacterList[i].SetCharacterToOccupied();
		}
	}
	
	
	public void SetCharactersIdle()
	{
		for(int i = 0; i < m_CharacterList.Length; i++)
		{
			m_CharacterList[i].SetCharacterToIdle();
		}
	}
}
