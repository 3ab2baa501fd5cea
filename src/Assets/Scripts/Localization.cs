/*
 * Loads localized text for the device language from XML text assets under Text/<language code>/
 * and serves lookups by key. The constructor takes the code from Application.systemLanguage. It
 * fills a general table from three files and a tooltip table from a fourth. GetLocalized picks the
 * table by its game argument and loads a per-game file on demand into a cache that holds one game
 * at a time. ReadFile parses each asset, handing "texts" sections to CreateTextMap and "ui"
 * sections to ReadUiSettings.
 */
using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

 
public class Localization {	
	/// <summary>
	/// Holds values read from "ui" sections; m_iTestappSkin keeps the last testapp_skin nr seen
	/// across the loaded files and stays 0 if none has one.
	/// </summary>
	public class LocaSettings {
		public int m_iTestappSkin;
		
		public LocaSettings() {
		}
	}
	
	private const string TEXT_PATH = "Text/";		
	private string m_strLanguage = "eng";
	public LocaSettings m_LocaSettings = new LocaSettings();
	
	/// <summary>
	/// Keys are stored lower-cased. entries holds the generic, BD and BT files, entriesTooltip the
	/// tooltip file, and entriesCurrentGame only the file of the game named by currentGameIdent.
	/// </summary>
	private SortedDictionary<string, string> entries = new SortedDictionary<string, string>();
	private SortedDictionary<string, string> entriesTooltip = new SortedDictionary<string, string>();
	private SortedDictionary<string, string> entriesCurrentGame = new SortedDictionary<string, string>();
	private string currentGameIdent = string.Empty;
	
	
	public Localization() {		
		
		m_strLanguage = GetLocaName();
		
		Debug.LogError("Device Language: "+m_strLanguage);
		
		// An ident already added from an earlier file makes SortedDictionary.Add throw
		// ArgumentException, which the constructor does not catch. A missing file is only logged
		// and skipped.
		string filename = TEXT_PATH + m_strLanguage + "/" + "Loca_generic";
		ReadFile(filename, entries);
		
		filename = TEXT_PATH + m_strLanguage + "/" + "Loca_BD";
		ReadFile(filename, entries);
		
		filename = TEXT_PATH + m_strLanguage + "/" + "Loca_BT";
		ReadFile(filename, entries);
		
		filename = TEXT_PATH + m_strLanguage + "/" + "Loca_Tooltip";
		ReadFile(filename, entriesTooltip);
	}
	
	public bool IsAsian() {
		int id = GetLocaID();
		// With GetLocaID as it stands, only Chinese yields 10 and no language yields 9.
		return id == 9 || id == 10;		
	}
	
	public string GetLocaName() {		
		switch(Application.systemLanguage) {
		case SystemLanguage.German		:	return "ger";
		case SystemLanguage.French		:	return "fre";
		case SystemLanguage.Spanish		:	return "spa";
		case SystemLanguage.Italian		:	return "ita";
		case SystemLanguage.Turkish		:	return "tur";
		case SystemLanguage.Russian		:	return "rus";
		case SystemLanguage.Dutch		:	return "dut";
		case SystemLanguage.Polish		:	return "pol";
		case SystemLanguage.Chinese		:	return "chi";		
		default							:	return "eng";
		}
	}
	
	public string GetLocaNameTutorial() {		
		switch(Application.systemLanguage) {
		case SystemLanguage.German		:	return "ger";
		case SystemLanguage.French		:	return "fre";
		case SystemLanguage.Spanish		:	return "spa";
		case SystemLanguage.Italian		:	return "ita";
		case SystemLanguage.Turkish		:	return "tur";
		case SystemLanguage.Russian		:	return "rus";
		case SystemLanguage.Dutch		:	return "dut";
		case SystemLanguage.Polish		:	return "pol";
		case SystemLanguage.Chinese		:	return "chi";		
		default							:	return "eng";
		}
	}
	
	
	public int GetLocaID() {		
		switch(Application.systemLanguage) {
		case SystemLanguage.German		:	return 1;
		case SystemLanguage.French		:	return 2;
		case SystemLanguage.Spanish		:	return 3;
		case SystemLanguage.Italian		:	return 4;
		case SystemLanguage.Turkish		:	return 5;
		case SystemLanguage.Russian		:	return 6;
		case SystemLanguage.Dutch		:	return 7;
		case SystemLanguage.Polish		:	return 8;
		case SystemLanguage.Chinese		:	return 10;
		default							:	return 0;
		}
	}
	
	public Texture LoadResource(string strRes) {
		Debug.LogError("want to load "+strRes);

		// A missing texture is replaced by an instantiated copy of the Tutorial/dummy resource, so
		// callers get a texture instead of null as long as that resource exists.
		Texture tex = (Texture)Resources.Load(strRes);
		if(tex == null)
		{
            return (Texture)GameObject.Instantiate(Resources.Load("Tutorial/dummy"));
		}
		
		return tex;
	}
	
	public TextAsset LoadTextResource(string strRes) {			
        return (TextAsset)GameObject.Instantiate(Resources.Load (strRes));
	}
	
	public MemoryStream GetMemoryStreamFromResource(string strRes)	{			
        TextAsset xmlFile = (TextAsset)GameObject.Instantiate(Resources.Load (strRes));	
		return new MemoryStream(xmlFile.bytes);
	}
	
	/// <summary>
	/// Returns false only when the resource is absent. A root element not named localization is
	/// logged, but its children are still read. Each direct child named texts fills target and each
	/// named ui updates m_LocaSettings, in document order.
	/// </summary>
	private bool ReadFile(string filename, SortedDictionary<string, string> target) {
		
		Debug.LogError(filename + " is being checked");
		
		UnityEngine.Object res = Resources.Load(filename);
		if(res == null) {
			Debug.LogError(filename + " not found");
			return false;
		}
		TextAsset xmlFile = (TextAsset)GameObject.Instantiate(res);		
		MemoryStream stream = new MemoryStream(xmlFile.bytes);				
		XmlDocument doc = new XmlDocument();
		// With no resolver, external entities and DTDs referenced by the XML are not fetched.
		doc.XmlResolver = null;
		
		doc.Load(stream);	
		XmlNode rootNode = doc.DocumentElement;				
		
		if(rootNode.Name.CompareTo("localization") != 0) {
			Debug.LogError(filename+" not valid");
		} else {
			// valid, keep on working!
			Debug.LogError(filename+" loaded");
		} 
		
		// checking the childnodes
		if(rootNode.HasChildNodes) {
			foreach(XmlNode child in rootNode.ChildNodes) {												
				if(child.Name=="texts") {
					CreateTextMap(child, target);
				}
				
				if(child.Name=="ui") {
					ReadUiSettings(child);
				}
			}
		}
		
		stream.Close();
		
		return true;
	}
	
	private void CreateTextMap(XmlNode textNode, SortedDictionary<string, string> target) {		
		// get all entries!		
		for(int i=0; i < textNode.ChildNodes.Count; i++) {
			XmlNode n = textNode.ChildNodes[i];			
			if(n.Name=="entry") {
				XmlAttribute identAttribute = (n.Attributes.GetNamedItem("ident") as XmlAttribute);
				String val = n.InnerText;
				
				if(identAttribute!=null && identAttribute.Value!=null && val!=null) {					
					if(target!=null) {
						// Real line breaks and tabs from the XML layout are stripped first, and
						// then the two-character sequence backslash-n becomes a line break.
						// Example: "Hello\n", a real line break, a tab and "World" becomes
						// "Hello", a line break, then "World".
						string newVal = val.Replace("\n", string.Empty);
						newVal = newVal.Replace("\t", string.Empty);
						
						newVal = newVal.Replace("\\n", "\n");
					    
						// Lower-casing matches GetLocalized, which lower-cases its ident before
						// lookup. A repeated ident throws ArgumentException from Add.
						target.Add(identAttribute.Value.ToLower(), newVal);
					} else {
						Debug.LogError("Target is null");
					}
				} else {
					Debug.LogError("Invalid entry found at " + i + ", identAttribute: " + identAttribute + ", Value " +val);
				}
			}
		}						
	}
	
	private void ReadUiSettings(XmlNode SettingsNode) {
		for(int i=0; i < SettingsNode.ChildNodes.Count; i++) {
			XmlNode child = SettingsNode.ChildNodes[i];
			
			// check for testapp-skin topics
			if(child.Name=="testapp_skin") {
				XmlAttribute atr = child.Attributes.GetNamedItem("nr") as XmlAttribute;	
				if(atr!=null) {
					m_LocaSettings.m_iTestappSkin = Convert.ToInt32(atr.Value);
				}
			}
		}
	}
	
	public string GetLocalized(string ident, string gameIdent) {
		// all idents are lower, cause gameplan creates capitals as well
		ident = ident.ToLower();
		
		// einstein is now prof
		if(ident=="einstein") {
			ident = "prof";
		}
		
		string retVal=string.Empty;
		string fileName=string.Empty;

		// Any missing key ends in the catch, and the method returns the empty string. Only
		// KeyNotFoundException is caught.
		try {			
			if(gameIdent==string.Empty) {				
				retVal = entries[ident];
			} else if(gameIdent=="Tooltip") {				
				retVal = entriesTooltip[ident];
			} else if(gameIdent == currentGameIdent) {			
				retVal = entriesCurrentGame[ident];				
			} else {				
				// Switching games discards the previous game's table, so alternating between two
				// games rereads a file on every switch.
				entriesCurrentGame = new SortedDictionary<string, string>();
				
				fileName = TEXT_PATH + m_strLanguage + "/" + "Loca_" + gameIdent;
				
				if(!ReadFile(fileName, entriesCurrentGame)) {
					Debug.Log("Problem caused by entry " +ident);
				}
				
				// This is set even when ReadFile failed. Later lookups for the same game then hit
				// the empty table and take the not-found path without loading again.
				currentGameIdent = gameIdent;
				
				retVal = entriesCurrentGame[ident];
			}
		} catch(KeyNotFoundException) {
			if(ident != string.Empty) {
				// fileName is filled only on the loading branch, so for the other tables the
				// message shows an empty file name.
				Debug.LogError("Key \"" + ident + "\" not found file: " + fileName);
			}
		}
		
		return retVal;
	}
	
	public string GetLocalized(string ident) {
		return GetLocalized(ident, string.Empty);		
	}
	
	public int GetIOSLanguage() {
		return 0;
	}
		
}
