using UnityEngine;

/// <summary>
/// Event um Animationen zu starten
/// </summary>
public class EventAnimation : EventBase
{
	// player identifier of the character
	public string m_strCharIdent;
	// animation name
	public string m_strAnim;
    // animation loooped
    public bool m_bLoop = false;
    // sound files that might be played while this animation
    public AudioClip[] m_SoundSelection;
    // is the sound looped?
    public bool m_bLoopSound = false;
    public float m_fVolume = 1;
	
	public override BG_EVENT GetEventType()
	{
		return BG_EVENT.EVENT_ANIM;
	}
	
	// method of unity script, called after added to game object
	void Start()
	{
		/// set event type
		m_EventType = BG_EVENT.EVENT_ANIM;
	}
	
	// start the event and do what ever you want
	public override void StartEvent()
	{
		/// get the character
		CharacterControl chControl = null;
		m_CharacterManager.GetCharacterControl(m_strCharIdent, ref chControl);
		
        int animFlags = 0;
        if (m_bLoop)
            animFlags += ANIM_FLAG.ANIMFLAG_LOOP;

		/// play animation
		chControl.PlayAnimation(m_strAnim, animFlags);

        // is there a sound to play?
        if (m_SoundSelection.Length > 0)
        {
            // choose a sound
            int iRandomSelection = HelperFunctions.GetRandomNumber(0, m_SoundSelection.Length);
            SoundManager.Play(m_SoundSelection[iRandomSelection], m_bLoopSound, m_fVolume);
        }
	}
}
