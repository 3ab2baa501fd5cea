using UnityEngine;
using System.Collections;

// Used to control audio - all methods are static functions for operation flexibility.
// Allows playing concurrent sounds - number of audio sources defined by MAX_AUDIO_SOURCES constant.
// When all audio sources are busy, a new play command is ignored.
// Data is kept in static fields and is initialized upon loading the application.
// Pass sounds to be controlled in the Clips array and music in the Music array.
public class SoundManager : MonoBehaviour
{
	private const	float MUSIC_VOLUME = 0.5F;
	private const	float MUSIC_FADETIME = 3.0F;
	private const	int	MAX_AUDIO_SOURCES = 8;
	public			AudioClip[] Clips;
	public			AudioClip[] Music;
	// manager holds the game objects (each of the objects carries one audio source)
	private 		static GameObject[]  m_SoundObj;
	private 		static AudioSource[] m_AudioSrc;
	
	private static	bool m_bSoundActive = true;
	private static	int	 m_iSoundState = 2;		// 0=no sound, 1=only effect, 2=all sound
	
	// hashtable to store sound and music mapping with names
	private static	Hashtable SoundList = new Hashtable();
	private static	Hashtable MusicList = new Hashtable();

	private static	bool  m_bMusicPlaying	= false;
	private static	float m_fMusicVolume	= 1.0F;		// needed for fade out/in
	private static	int m_iFadeOutIdx = -1;				// resources pointers for music fading
	private static	int m_iFadeInIdx = -1;
	private static	float m_fMusicFadeTime = 2.0F;

	private static	int m_iSoundStatePause = -1;
	private static	float m_iAfterPauseTime = -1.0F;

	void OnApplicationPause(bool pause){
	}
	
	void Start()
	{
		m_SoundObj = new GameObject[MAX_AUDIO_SOURCES];
		m_AudioSrc = new AudioSource[MAX_AUDIO_SOURCES];
		
		for(int i = 0; i < MAX_AUDIO_SOURCES; i++)
		{
			m_SoundObj[i] = new GameObject("AudioSource" + i);
			m_SoundObj[i].AddComponent(typeof(AudioSource));
			m_AudioSrc[i] = m_SoundObj[i].audio;
			m_AudioSrc[i].volume = 1.0F;
		}
		
		// initialize SoundList
		for(int i = 0; i < Clips.Length; i++)
		{
			if(Clips[i] != null)
				SoundList.Add(Clips[i].name, Clips[i]);
		}
		
		for(int i = 0; i < Music.Length; i++)
		{
			if(Music[i] != null)
				MusicList.Add(Music[i].name, Music[i]);
		}
	}
	
	void Update()
	{
		if(m_iAfterPauseTime >= 0.0F && m_iAfterPauseTime < Time.time)
		{
			m_iAfterPauseTime = -1.0F;
			SetSoundState(m_iSoundStatePause);
		}
		
		// fade in/out music
		float fCurVol;
		if(m_iFadeOutIdx >= 0)
		{
			fCurVol = m_AudioSrc[m_iFadeOutIdx].volume;
			if(fCurVol > 0.0F)
				m_AudioSrc[m_iFadeOutIdx].volume = fCurVol - Time.deltaTime / m_fMusicFadeTime;
			else
			{
				m_AudioSrc[m_iFadeOutIdx].Stop();
				m_iFadeOutIdx = -1;
			}
		}
		if(m_iFadeInIdx >= 0)
		{
			fCurVol = m_AudioSrc[m_iFadeInIdx].volume;
			if(fCurVol < m_fMusicVolume)
				m_AudioSrc[m_iFadeInIdx].volume = fCurVol + Time.deltaTime / m_fMusicFadeTime; 
		}
		
	}
	
	public static void EnableSound()
	{
		m_bSoundActive = true;
		if(m_iFadeInIdx >= 0)
			PlayMusic(m_AudioSrc[m_iFadeInIdx].clip.name);
	}
	public static void DisableSound()
	{
		m_bSoundActive = false;
		if(m_iFadeInIdx >= 0)
			PlayMusic(m_AudioSrc[m_iFadeInIdx].clip.name);

		StopAllLoopSounds();
	}
	public static void SetSoundState(int ss)
	{
		m_iSoundState = ss;
		m_iSoundStatePause = ss;
		if(m_iAfterPauseTime < 0.0F)
		{
			if(m_iFadeInIdx >= 0)
				PlayMusic(m_AudioSrc[m_iFadeInIdx].clip.name);
			if(ss != 2)
				StopAllLoopSounds();
		}
	}
	public static bool IsSoundActive(){ return m_bSoundActive; }
	public static int SoundState(){ return m_iSoundState; }
	
	public static void StopMusic()
	{
		if(m_iFadeInIdx >= 0)
			m_AudioSrc[m_iFadeInIdx].Stop();
		if(m_iFadeOutIdx >= 0)
			m_AudioSrc[m_iFadeOutIdx].Stop();
		m_iFadeInIdx = -1;
		m_iFadeOutIdx = -1;
		m_bMusicPlaying = false;
	}
	public static void PlayMusic(string strIdent)
	{
		PlayMusic(strIdent, MUSIC_VOLUME, MUSIC_FADETIME);
	}
	public static void PlayMusic(string strIdent, float fVolume, float fFadeTime)
	{
		if(m_iSoundState < 2 || !m_bSoundActive)
		{
			fVolume = 0.0F;
			if(m_iFadeInIdx >= 0)
				m_AudioSrc[m_iFadeInIdx].volume = 0.0F;
		}
		
		m_fMusicVolume = fVolume;		// store for fade out/in
		
		// check if this is already the clip to be played
		if(m_iFadeInIdx >= 0 && m_AudioSrc[m_iFadeInIdx].clip.name == strIdent)
			return;
		
		if(fVolume > 0.0F)
			m_fMusicFadeTime = fFadeTime / fVolume;		// fade always takes (at least) fFadeTime seconds to complete
		
		bool bPlayMusic = true;
		
		int IDouble = GetNextFreeAudioSource();
		if(m_bMusicPlaying)
		{	
			// if fade out is needed -> kill currently fading music 
			// if fade out is not needed yet, perhaps a fast back and forth has been triggered
			// so this might be the idle music that is currently fading out - fade that in again (without starting from the beginning)
			if(m_iFadeOutIdx >= 0)
			{
				if(m_AudioSrc[m_iFadeOutIdx].clip != null && m_AudioSrc[m_iFadeOutIdx].clip.name == strIdent)
				{
					IDouble = m_iFadeOutIdx;
					bPlayMusic = false;
				}
				else
					m_AudioSrc[m_iFadeOutIdx].Stop();
			}
			m_iFadeOutIdx = m_iFadeInIdx;
		}
		
		if(IDouble == -1)	// no free AudioSource
			return;
		
		// fetch AudioClip
		AudioClip SelectedClip = (AudioClip) MusicList[strIdent];
		if(SelectedClip == null)	// no clip with such name
			return;
		
		m_iFadeInIdx = IDouble;
		if(bPlayMusic)
		{
			m_AudioSrc[IDouble].clip = SelectedClip;
			m_AudioSrc[IDouble].loop = true;
			m_AudioSrc[IDouble].volume = 0.0F;			// start FadeIn
			m_AudioSrc[IDouble].Play();
		}
		else
		{
			// fade in gewesene Musik
			m_fMusicVolume = fVolume;
		}
		
		m_bMusicPlaying = true;
	}
	
	public static void StopSound(string strClipName)
	{
		for(int i = 0; i < MAX_AUDIO_SOURCES; i++)
		{
			if(m_AudioSrc[i].isPlaying && m_AudioSrc[i].clip.name == strClipName)
				m_AudioSrc[i].Stop();
		}
	}
	
	public static void StopAllLoopSounds()
	{
		for(int i = 0; i < MAX_AUDIO_SOURCES; i++)
		{
			if(i == m_iFadeInIdx || i == m_iFadeOutIdx)
				continue;
			if(m_AudioSrc[i].isPlaying && m_AudioSrc[i].loop)
				m_AudioSrc[i].Stop();
		}
	}
	
	public static void Play(string strClipName)
	{
		if(m_iSoundState <= 0)
			return;
			
		Play(strClipName, false);
	}
	
	public static void Play(string strClipName, bool bLoop)
	{
		if(m_iSoundState <= 0)
			return;
			
		// fetch AudioClip with given name
		AudioClip CurClip = (AudioClip) SoundList[strClipName];
		if(CurClip == null)	// no clip with such name
			return;
		
		Play(CurClip, bLoop);
	}
	
	public static void Play(AudioClip CurClip, bool bLoop)
	{
		Play(CurClip, bLoop, 1.0F);
	}
	
	public static void Play(AudioClip CurClip, bool bLoop, float fVolume)
	{
		if(m_iSoundState <= 0 || !m_bSoundActive)
			return;
			
		int iCurPos = GetNextFreeAudioSource();
		
		if(iCurPos == -1)	// no free AudioSource -> all sources are playing
			return;
			
		m_AudioSrc[iCurPos].clip = CurClip;
		m_AudioSrc[iCurPos].loop = bLoop;
		m_AudioSrc[iCurPos].volume = fVolume;
		
		m_AudioSrc[iCurPos].Play();
	}
	
	private static int GetNextFreeAudioSource()
	{
		for(int i = 0; i < MAX_AUDIO_SOURCES; i++)
		{
			if(!m_AudioSrc[i].isPlaying)
				return i;
		}
		
		return -1;
	}
}
