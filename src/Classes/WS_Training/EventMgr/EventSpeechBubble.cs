using UnityEngine;

/// <summary>
/// Funkt. um eine Sprechblase und einen Charakterstimmton (mit Animation) zu spielen (localisierungsfaehig)
/// </summary>
public class EventSpeechBubble : EventBase
{
	public enum Pos 
	{
		IDLE,
		TUTORIAL,
		CREATION,
		WS_TUTORIAL
	}
	
	public string m_strCharIdent;
	public string m_strBubbleLocaIdent;
	public bool m_bNarrowBubble = false;
	public Pos m_PosAncor = Pos.IDLE;
	public bool m_bPersistent = false;
	
	public AudioClip[] m_SoundSelection;
    public string m_strAnim;
    public bool m_bLoopAnim = false;
    public string m_strSoundIdent;
    public bool m_bLoopSound = false;
    private string m_strBubbleText;
	
	//Tutorial
	public string m_strTutorialStepX;
	public string m_strTutorialStepY;
	public bool m_bTutorialBubble = false;
    public float m_fVolume = 1;	
	
	void Start()
	{
		m_EventType = BG_EVENT.EVENT_SBUBBLE;
	}
	
	public override void StartEvent()
	{
		/// get the chracter
		CharacterControl chControl = null;
		m_CharacterManager.GetCharacterControl(m_strCharIdent, ref chControl);
		
		/// create the speech bubble
        bool IsProf = false;
        if (m_strCharIdent.ToLower() == "prof")
            IsProf = true;
        else if (m_strCharIdent.ToLower() == "robo")
            IsProf = false;

        // load text
        if(m_strBubbleLocaIdent != null && !m_strBubbleLocaIdent.Equals(string.Empty))
            m_strBubbleText = HelperFunctions.GetLocalization().GetLocalized(m_strBubbleLocaIdent);

        // create the bubble
		m_CharacterManager.CreateSpeechBubble(m_strCharIdent, m_strBubbleText, IsProf, m_bNarrowBubble, m_bPersistent, m_PosAncor);
		
		/// play animation
        if (m_strAnim != string.Empty)
        {
            int animFlags = 0;
            if (m_bLoopAnim)
                animFlags += ANIM_FLAG.ANIMFLAG_LOOP;
            chControl.PlayAnimation(m_strAnim, animFlags);
        }

        // is there a sound to play?
        if (m_strSoundIdent != string.Empty)
        {
        }
        else if (m_SoundSelection.Length > 0)
        {
            // choose a sound
            int iRandomSelection = HelperFunctions.GetRandomNumber(0, m_SoundSelection.Length);
            SoundManager.Play(m_SoundSelection[iRandomSelection], m_bLoopSound, m_fVolume);
        }
	}

	/// <summary>
	/// also change bubble text
	/// </summary>
	public void SetBubbleText(string strText)
	{
		m_strBubbleText = strText;
	}
}
