using UnityEngine;

/// <summary>
/// Setzt Hauttextur einer Charakters
/// </summary>
public class EventCharTexChange : EventBase
{
	// player identifier of the character
	public string m_strCharIdent;
    public Texture[] m_Textures;
	// name of textures to change to
	public string[] m_TextureNames;
	// change this area
	public string m_strArea = "Head";
	
	public override BG_EVENT GetEventType()
	{
		return BG_EVENT.EVENT_CHAR_TEXCHANGE;
	}
	
	// method of unity script, called after added to game object
	void Start()
	{
		/// set event type
       m_EventType = BG_EVENT.EVENT_CHAR_TEXCHANGE;
	}
	
	// start the event and do what ever you want
	public override void StartEvent()
	{
		if (m_TextureNames.Length > 0)
		{
			int iRandomSelection = HelperFunctions.GetRandomNumber(0, m_TextureNames.Length);
			/// get the character
			CharacterControl chControl = null;

			m_CharacterManager.GetCharacterControl(m_strCharIdent, ref chControl);
			if(chControl != null)	
			{
                    // load the texture
                    Texture tex = HelperFunctions.LoadTextureFromResource_hq(m_TextureNames[iRandomSelection]);
				if (tex != null)
					// change the texture
					chControl.ChangeCharacterTexture(m_strArea, tex);
			}
		}
	}
}
