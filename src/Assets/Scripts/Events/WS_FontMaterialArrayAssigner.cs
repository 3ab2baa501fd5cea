//utility class to avoid copypaste and doubletype of all font colors and instance informations

using UnityEngine;

/// <summary>
/// Applies fonts, materials and colors once, to text meshes grouped into arrays set in the
/// inspector.
/// </summary>
public class WS_FontMaterialArrayAssigner : MonoBehaviour {
	
	public	TextMesh[]	lightBlack;
	public	TextMesh[]	TextWhite;
	
	public	TextMesh[]	japTextSize24pt;
	public	TextMesh[]	japTextSize30pt;
	public	TextMesh[]	japTextSize30pt_2;
	public	TextMesh[]	japTextSize30pt_4;
	public	TextMesh[]	japTextSize36pt;
	public	TextMesh[]	japTextSize36pt_4;
	public	TextMesh[]	japTextSize50pt;
	public	TextMesh[]	japTextSize50pt_4;
	
	private void Awake()
	{		
		Transform		cursor;                
		string			strGameObj;
	
		cursor = transform;                                
		strGameObj = gameObject.name;	
	
		// Walks up to the root to build a child-first path such as "Label / Panel / Root", which
		// is logged to identify this instance.
		while ( cursor.parent != null )
		{                                
			cursor = cursor.parent;
			strGameObj = strGameObj + " / " + cursor.gameObject.name;
		}
			
		
		Debug.Log(strGameObj);
		
		// if language id is japanese or chinese than use assign jp fonts
		
		if ( ( HelperFunctions.GetLocalization().GetLocaID()==9 ) || ( HelperFunctions.GetLocalization().GetLocaID()==10 ) )
		{
		// 1: create fontmanager			
			FontManager fMgr = FontManager.Instance();
		// 2: assign all font.		
		
			// line spacing has to be adapted for chinese
			float fLineSpacing = (HelperFunctions.GetLocalization().GetLocaID()==9 ) ? 0.5f : 1.0f ;
			
			// assign font to makefit texts
			foreach (TextMesh item in japTextSize24pt)
			{
				item.font= fMgr.Font24pt();
				// The renderer material is replaced along with the font, because a TextMesh draws
				// with its renderer's material rather than the font alone.
				item.renderer.material = fMgr.Font24pt().material;                		
				item.lineSpacing = fLineSpacing;
			}
			
			foreach (TextMesh item in japTextSize30pt)
			{
				item.font= fMgr.Font30pt();
				item.renderer.material = fMgr.Font30pt().material;
				item.lineSpacing = fLineSpacing;
			}		
			
			foreach (TextMesh item in japTextSize30pt_2)
			{
				item.font = fMgr.Font30pt();
				// The suffixed arrays keep the same font size but take a separate material from
				// the font manager instead of the font's own material.
				item.renderer.material = fMgr.Material30pt_2();
				item.lineSpacing = fLineSpacing;
			}	
			
			foreach (TextMesh item in japTextSize30pt_4)
			{
				item.font = fMgr.Font30pt();
				item.renderer.material = fMgr.Material30pt_4();
				item.lineSpacing = fLineSpacing;
			}	
			
			foreach (TextMesh item in japTextSize36pt)
			{
				item.font= fMgr.Font36pt();
				item.renderer.material = fMgr.Font36pt().material;
				item.lineSpacing = fLineSpacing;
			}
			
			foreach (TextMesh item in japTextSize36pt_4)
			{
				item.font = fMgr.Font36pt();
				item.renderer.material = fMgr.Material36pt_4();
				item.lineSpacing = fLineSpacing;
			}	
			
			foreach (TextMesh item in japTextSize50pt)
			{
				item.font = fMgr.Font50pt();
				item.renderer.material = fMgr.Font50pt().material;
				item.lineSpacing = fLineSpacing;
			}		
			
			foreach (TextMesh item in japTextSize50pt_4)
			{
				item.font = fMgr.Font50pt();
				item.renderer.material = fMgr.Material50pt_4();
				item.lineSpacing = fLineSpacing;
			}	
		}
		
		// Colors are set after any material swap, for every language, because swapping the
		// material afterwards would replace the color set here.
		foreach (TextMesh item in lightBlack)
		{
			// The components are given in 0–255 and divided by 255 to fit Color's 0–1 range.
			item.renderer.material.color = new Color( 45.0f/255.0f, 57.0f/255.0f, 83.0f/255.0f );
		}
		
		foreach (TextMesh item in TextWhite)
		{
			item.renderer.material.color = new Color( 1.0f, 1.0f, 1.0f );
		}
	}
}
