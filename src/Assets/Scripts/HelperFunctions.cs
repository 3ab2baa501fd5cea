using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

// Shared helpers of the whole project: localization, gameplay parameters, random numbers, texts, input, xml.
public static class HelperFunctions {
	public enum SCREEN_RESOLUTION { SR_4_3, SR_5_4, SR_16_9 };
	
	private const string LATIN_KEYS = "qwertyuiop[]asdfghjkl;'zxcvbnm,.`";
	private const string CYRILLIC_KEYS = "йцукенгшщзхъфывапролджэячсмитьбюё";
	
	private static Localization m_Localization;
	private static GameObject m_ControlCenterObj;
	
	public static Localization GetLocalization() {
		if(m_Localization == null) {
			m_Localization = new Localization();
		}
		return m_Localization;
	}
	
	public static GameObject GetControlCenterObj() {
		if(m_ControlCenterObj == null) {
			m_ControlCenterObj = GameObject.Find("WS_ControlCenter");
		}
		return m_ControlCenterObj;
	}
	
	// min inclusive, max exclusive; min when the range is empty
	public static int GetRandomNumber(int iMin, int iMax) {
		return iMax <= iMin ? iMin : UnityEngine.Random.Range(iMin, iMax);
	}
	
	// attribute strKey of the <da level="iDifficulty"> in Resources/Gameplay/<ident>, "" when missing
	public static string GetGameplayParam(string strGameIdent, int iDifficulty, string strKey) {
		TextAsset xmlFile = Resources.Load("Gameplay/" + strGameIdent) as TextAsset;
		if(xmlFile == null) {
			return string.Empty;
		}
		XmlDocument doc = new XmlDocument();
		doc.Load(new MemoryStream(xmlFile.bytes));
		XmlNode attr = doc.DocumentElement.SelectSingleNode("da[@level='" + iDifficulty + "']/@" + strKey);
		return attr == null ? string.Empty : attr.Value;
	}
	
	public static void ActivateRecursively(GameObject obj, bool bActive) {
		ActivateRecursively(obj.transform, bActive);
	}
	
	public static void ActivateRecursively(Transform tr, bool bActive) {
		tr.gameObject.SetActive(bActive);
		foreach(Transform child in tr) {
			ActivateRecursively(child, bActive);
		}
	}
	
	public static Texture LoadTextureFromResource(string strName) {
		return (Texture)Resources.Load("Textures/" + strName, typeof(Texture));
	}
	
	public static Texture LoadTextureFromResource_hq(string strName) {
		return (Texture)Resources.Load("Textures_hq/" + strName, typeof(Texture));
	}
	
	// first descendant named strName (document order), null if none or no node
	public static XmlNode SearchXMLNode(XmlNode parent, string strName) {
		return parent == null ? null : parent.SelectSingleNode(".//" + strName);
	}
	
	// adds all descendants named strName
	public static void SearchXMLNodes(XmlNode parent, string strName, ref List<XmlNode> result) {
		if(parent != null) {
			foreach(XmlNode node in parent.SelectNodes(".//" + strName)) {
				result.Add(node);
			}
		}
	}
	
	public static void ShuffleArray<T>(ref T[] array) {
		for(int i = array.Length - 1; i > 0; --i) {
			int j = GetRandomNumber(0, i + 1);
			T tmp = array[i];
			array[i] = array[j];
			array[j] = tmp;
		}
	}
	
	// lines of at most iMaxChars characters, words kept whole where they fit, '\n' starts a new line
	public static string[] SplitStringArray(string strText, int iMaxChars) {
		List<string> lines = new List<string>();
		iMaxChars = Math.Max(1, iMaxChars);
		foreach(string strParagraph in strText.Split('\n')) {
			string strLine = string.Empty;
			foreach(string strWord in strParagraph.Split(' ')) {
				string strRest = strWord;
				if(strLine.Length > 0 && strLine.Length + 1 + strRest.Length <= iMaxChars) {
					strLine += " " + strRest;
					continue;
				}
				if(strLine.Length > 0) {
					lines.Add(strLine);
				}
				while(strRest.Length > iMaxChars) {
					lines.Add(strRest.Substring(0, iMaxChars));
					strRest = strRest.Substring(iMaxChars);
				}
				strLine = strRest;
			}
			lines.Add(strLine);
		}
		return lines.ToArray();
	}
	
	public static string SplitString(string strText, int iMaxChars) {
		return string.Join("\n", SplitStringArray(strText, iMaxChars));
	}
	
	public static string[] SplitBubbleStringArray(string strText, int iMaxChars) {
		return SplitStringArray(strText, iMaxChars);
	}
	
	public static string SplitBubbleString(string strText, int iMaxChars) {
		return SplitString(strText, iMaxChars);
	}
	
	// asian texts have no spaces: a line breaks after iMaxChars characters
	public static string[] SplitBubbleStringArrayJap(string strText, int iMaxChars) {
		return SplitStringArray(strText, iMaxChars);
	}
	
	// the typed character of a key event, '\0' for none or a control key (backspace, return, ...)
	public static char HandelInput(Event e) {
		return char.IsControl(e.character) ? '\0' : e.character;
	}
	
	public static bool IsValidChar(char c, bool bAllowSpace) {
		return char.IsLetterOrDigit(c) || (bAllowSpace && c == ' ');
	}
	
	// latin letters typed on a russian keyboard layout to their cyrillic letters
	public static string EncodeToCyrillic(string strText) {
		char[] chars = strText.ToCharArray();
		for(int i = 0; i < chars.Length; ++i) {
			int iKey = LATIN_KEYS.IndexOf(char.ToLower(chars[i]));
			if(iKey >= 0) {
				chars[i] = char.IsUpper(chars[i]) ? char.ToUpper(CYRILLIC_KEYS[iKey]) : CYRILLIC_KEYS[iKey];
			}
		}
		return new string(chars);
	}
	
	public static string GetLanguageTag() {
		return GetLocalization().GetLocaName().ToUpper();
	}
	
	public static string GetScientificBG(string strGameIdent) {
		return GameConfigContainer.GetAttibute(string.Empty, strGameIdent, "scientbg");
	}
	
	// nearest of 5:4, 4:3 and 16:9 to the screen's aspect ratio
	public static SCREEN_RESOLUTION GetScreenResolution() {
		float fRatio = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		if(fRatio < 1.29f) {
			return SCREEN_RESOLUTION.SR_5_4;
		}
		return fRatio < 1.55f ? SCREEN_RESOLUTION.SR_4_3 : SCREEN_RESOLUTION.SR_16_9;
	}
	
	public static void LogNote(string strMessage) {
		Debug.Log(strMessage);
	}
	
	// called before quitting: HelperFunctions keeps no file open (WS_ProfileIO closes its streams after each use)
	public static void CloseFileStreams() {
	}
}
