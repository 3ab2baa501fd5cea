/*
 * Controls the look of one board tile. SetState maps a state string to a texture on the tile's
 * icon plane or end marker, nudges the icon plane forward or back, and rewrites the tile button's
 * callback parameter from the tile coordinates and that string. OfferCoords reads the coordinates
 * from the owner, so SetOwner has to run first. The "highlighted100" state registers the tile with
 * its owner for UpdateTile calls, which step through m_TexHighlighted and unregister at the end.
 * The remaining methods start fade and scale animations found on named child objects.
 */
using UnityEngine;

public class TileScript : MonoBehaviour {
	
	/// <summary>
	/// Tile coordinates, filled only by OfferCoords and 0 until then; both feed the button callback
	/// parameter.
	/// </summary>
	int m_X;
	int m_Y;
	
	/// <summary>
	/// Supplies the coordinates and receives RequestUpdate and CancelUpdate for the highlight
	/// sequence.
	/// </summary>
	private GameLogicCatchMeIfYouCan m_Owner;
	
	public GameObject m_TileMesh;
	public GameObject m_TileRobo;
	public GameObject m_TileEndMarker;
	
	public Shader m_AlphaShader;
	
	public Texture m_TexStartLeft;
	public Texture m_TexStartRight;
	public Texture m_TexStartTop;
	public Texture m_TexStartBottom;
	public Texture m_TexEndLeft;
	public Texture m_TexEndRight;
	public Texture m_TexEndTop;
	public Texture m_TexEndBottom;	
	public Texture m_TexPath;
	public Texture[] m_TexObstacle;
	public Texture m_TexRobo;
	public Texture m_TexUserPathArrowUp;
	public Texture m_TexUserPathArrowDown;
	public Texture m_TexUserPathArrowLeft;
	public Texture m_TexUserPathArrowRight;
	public Texture m_TexUserPathHorizontal;
	public Texture m_TexUserPathVertical;
	public Texture m_TexUserPathTL;
	public Texture m_TexUserPathTR;
	public Texture m_TexUserPathBL;
	public Texture m_TexUserPathBR;
	public Texture[] m_TexHighlighted;
	public Texture m_DefaultTex;
	
	// Highlight time between tile switches in seconds
	private float m_fHLTime = 1.0f;
	/// <summary>
	/// Countdown to the next highlight texture, reloaded from m_fHLTime in SetState and in
	/// UpdateTile.
	/// </summary>
	private float m_fTimeNextHLTex;
	/// <summary>
	/// Index into m_TexHighlighted of the texture to show next.
	/// </summary>
	private int m_iNextHLTex;
	
	/// <summary>
	/// Set true once OfferCoords has written the coordinate-only callback parameter.
	/// </summary>
	public bool m_bButtonIdentSet = false;
	
	public void Start ()
	{
	}
	
	public void Update ()
	{
	}
	
	public void SetOwner (GameLogicCatchMeIfYouCan Owner)
	{
		m_Owner = Owner;
	}
	
	public void OfferCoords()
	{
		m_X = m_Owner.GetCurrentTileX();
		m_Y = m_Owner.GetCurrentTileY();
		ButtonScript buttonScript = (ButtonScript)m_TileMesh.GetComponent("ButtonScript");
		// Concatenates with no separator: X 3 and Y 4 give "34". SetState later overwrites this
		// with the state name appended.
		buttonScript.m_strCallbackParam = string.Empty + m_X + m_Y;
		m_bButtonIdentSet = true;
	}
	
	/// <summary>
	/// At most one branch runs per ident. An unknown ident changes no texture but still updates the
	/// callback parameter at the end.
	/// </summary>
	public void SetState (string strIdent)
	{
		// Start and end markers go on the separate m_TileEndMarker object and leave the icon
		// plane's depth alone.
		if (strIdent == "start_left")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexStartLeft);
		else if (strIdent == "start_right")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexStartRight);
		else if (strIdent == "start_top")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexStartTop);
		else if (strIdent == "start_bottom")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexStartBottom);
		else if (strIdent == "end_left")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexEndLeft);
		else if (strIdent == "end_right")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexEndRight);
		else if (strIdent == "end_top")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexEndTop);		
		else if (strIdent == "end_bottom")
			m_TileEndMarker.renderer.material.SetTexture("_MainTex", m_TexEndBottom);
		else if (strIdent == "path")
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexPath);
			
		// Highlighted Tile
		else if (strIdent == "highlighted100")
		{
			// Asks the owner to drive UpdateTile. The first highlight texture is loaded but hidden
			// until UpdateTile shows it with 0.5 seconds left, and m_iNextHLTex starts at 1
			// because index 0 is already set.
			m_Owner.RequestUpdate(this);
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexHighlighted[0]);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			// A local z of 0.001 lifts the icon plane slightly in front of the tile; the "default"
			// state sets -0.001 to push it back.
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
			// Hide until 0.5 seconds are left
			m_TileMesh.transform.Find("IconPlane").transform.renderer.enabled = false;
			m_fTimeNextHLTex = m_fHLTime;
			m_iNextHLTex = 1;
		}
		
		// Obstacle
		else if (strIdent == "obstacle")
		{
			// Random.Range with int arguments excludes the upper bound, so any obstacle texture
			// can be picked.
			int iRand = Random.Range(0, m_TexObstacle.Length);
			m_TileMesh.transform.Find("IconPlane").renderer.material.SetTexture("_MainTex", m_TexObstacle[iRand]);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		
		// Robo
		else if (strIdent == "robo")
		{
			m_TileRobo.transform.renderer.material.SetTexture("_MainTex", m_TexRobo);
			PlayAnimFadeInRobo();
		}
		
		else if (strIdent == "default")
		{
			// Restores the base texture and sends the icon plane back. UpdateTile ends a highlight
			// through this state.
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_DefaultTex);
			// Send back
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = -1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		
		
		// User path arrows
		else if (strIdent == "user_path_arrow_left")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathArrowLeft);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_arrow_right")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathArrowRight);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_arrow_up")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathArrowUp);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_arrow_down")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathArrowDown);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		
		// User path strights
		else if (strIdent == "user_path_horizontal")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathHorizontal);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_vertical")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathVertical);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}

		// User path curves
		else if (strIdent == "user_path_curve_tl")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathTL);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_curve_tr")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathTR);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_curve_bl")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathBL);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		else if (strIdent == "user_path_curve_br")
		{
			m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexUserPathBR);
			// Bring forward
			Vector3 pos = m_TileMesh.transform.Find("IconPlane").transform.localPosition;
			pos.z = 1f / 1000;
			m_TileMesh.transform.Find("IconPlane").transform.localPosition = pos;
		}
		
		// Disabled button
		else if (strIdent == "disabled")
		{
			// Only hides the icon plane renderer, leaving texture and depth as they were. No
			// branch of SetState turns it back on.
			m_TileMesh.transform.Find("IconPlane").transform.renderer.enabled = false;			
		}
		
		// Callback parameter of the tile button
		ButtonScript ptrButtonScript = (ButtonScript)m_TileMesh.GetComponent("ButtonScript");
		// Example: tile 3,4 in state "path" gives "34path".
		ptrButtonScript.m_strCallbackParam = "" + m_X + m_Y + strIdent;
	}
	
	public void PlayAnimFadeInRobo ()
	{
		// Both animations sit on the AnimFadeIn_Robo child. Only the scaling component is checked
		// for null; the fading one is used unconditionally.
		AnimFading animFading = (AnimFading)m_TileRobo.transform.Find("AnimFadeIn_Robo").GetComponent("AnimFading");
		AnimScaling animScaling = (AnimScaling)m_TileRobo.transform.Find("AnimFadeIn_Robo").GetComponent("AnimScaling");
		animFading.StartAnimation();
		if (animScaling != null)
		{
			animScaling.StartAnimation();
		}
	}
	
	public void StartFadeOutIcon ()
	{
		AnimFading fading = (AnimFading)m_TileMesh.transform.Find("AnimFadeOut_Icon").GetComponent("AnimFading");
		fading.StartAnimation();
	}
	
	public void StartFadeInIcon ()
	{
		AnimFading fading = (AnimFading)m_TileMesh.transform.Find("AnimFadeIn_Icon").GetComponent("AnimFading");
		AnimScaling scaling = (AnimScaling)m_TileMesh.transform.Find("AnimScaleIn_Icon").GetComponent("AnimScaling");
		fading.StartAnimation();
		scaling.StartAnimation();
	}
	
	public void StartAnimationInField ()
	{
		AnimFading fading = (AnimFading)m_TileMesh.transform.Find("AnimFadeIn_Field").GetComponent("AnimFading");
		AnimScaling scaling = (AnimScaling)m_TileMesh.transform.Find("AnimScaleIn_Field").GetComponent("AnimScaling");
		fading.StartAnimation();
		scaling.StartAnimation();
	}
	
	public void StartAnimationOut ()
	{
		// Starts the icon fade-out together with the field fade-out and scale-out, all found on
		// named children.
		AnimFading iconFading = (AnimFading)m_TileMesh.transform.Find("AnimFadeOut_Icon").GetComponent("AnimFading");
		AnimFading fieldFading = (AnimFading)m_TileMesh.transform.Find("AnimFadeOut_Field").GetComponent("AnimFading");
		AnimScaling fieldScaling = (AnimScaling)m_TileMesh.transform.Find("AnimScaleOut_Field").GetComponent("AnimScaling");
		iconFading.StartAnimation();
		fieldFading.StartAnimation();
		fieldScaling.StartAnimation();
	}
	
	public void ResetAlpha ()
	{
		// Sets only the alpha of the icon material colour to 1, keeping its RGB.
		Color col = m_TileMesh.transform.Find("IconPlane").transform.renderer.material.color;
		col.a = 1f;
		m_TileMesh.transform.Find("IconPlane").transform.renderer.material.color = col;
	}
	
	public void UpdateTile (float fDeltaTime)
	{
		// The timer counts down from m_fHLTime for each highlight texture, using the delta the
		// caller passes in.
		m_fTimeNextHLTex -= fDeltaTime;
		
		// Show again once 0.5 seconds are left
		if (m_fTimeNextHLTex <= 0.5f)
		{
			// Nothing here hides the renderer again, so only the first texture has the hidden
			// half-second.
			m_TileMesh.transform.Find("IconPlane").transform.renderer.enabled = true;
		}
		
		
		if (m_fTimeNextHLTex <= 0f)
		{	
			// Example with m_fHLTime 1 and three textures: texture 0 is hidden for 0.5 s and then
			// shown for 0.5 s. Texture 1 and texture 2 each follow for 1 s with a fade-out
			// started, and default returns after 3 s.
			if (m_iNextHLTex < m_TexHighlighted.Length)
			{
				m_TileMesh.transform.Find("IconPlane").transform.renderer.material.SetTexture("_MainTex", m_TexHighlighted[m_iNextHLTex]);
				StartFadeOutIcon();
				m_fTimeNextHLTex = m_fHLTime;
				++m_iNextHLTex;
			}
			else
			{
				// Unregisters first so the owner stops calling this method. SetState("default")
				// then also rewrites the callback parameter.
				m_Owner.CancelUpdate(this);
				SetState("default");
			}
		}
	}
	
	public void SetHighlightTime(float fTime)
	{
		// Splits the given time into fifths, one per highlight step: 5 seconds gives 1 second
		// each. Called after SetState("highlighted100"), it affects only later steps, because the
		// first countdown has already been copied.
		m_fHLTime = fTime / 5f;
	}
}
