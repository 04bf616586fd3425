/*
 * Plays the game's music and sound effects from one persistent object, driven by
 * NotificationCenter messages. Two looping music sources alternate: ChangeMusic starts the next
 * clip silently on the other source, and Update fades the old source out and then fades the new
 * one in. Effects come from a fixed pool of sources claimed through GetFreeSource. Each claimed
 * source is tagged with the sender's object so that stop requests can find it. A jingle lowers the
 * music and other playing effects by a shared coefficient until CheckJingleEnd sees the last
 * jingle finish. Awake must run first, as it builds every source and seeds the SoundHelper data
 * that the handlers read.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	/// <summary>
	/// One pool slot: the AudioSource, the object that requested the sound (used to match stop
	/// requests), and a pause flag.
	/// </summary>
	class Source
	{
		public GameObject m_Emitter;
		public AudioSource m_AudioSource;
		/// <summary>
		/// Needed because a paused AudioSource reports isPlaying as false; the flag keeps
		/// GetFreeSource from handing out a paused slot and tells OnHideScreen which slots to
		/// resume.
		/// </summary>
		public bool m_Paused;
	}
	
	//------------
	// SETTINGS
	//------------
	public static float DEFAULT_VOLUME = 1.0f;
	/// <summary>
	/// The on/off flags multiply the default volume, so a 0 here starts that channel muted.
	/// </summary>
	public static int DEFAULT_MUSIC_ON = 1;
	public static int DEFAULT_FX_ON = 1;
	
	//------------
	// MEMBERS
	//------------
	AudioListener				m_Listener;
	GameCameraBase				m_GameCamera;
	
	//musics
	AudioSource[]				m_MusicSource = new AudioSource[2];
	/// <summary>
	/// Index, 0 or 1, of the source holding the current track; the other index is the outgoing
	/// source during a fade.
	/// </summary>
	int							m_CurrentMusicSource;
	public AudioClip[]			m_MusicClips = new AudioClip[(int)SoundType.MusicSoundType.MUSIC_COUNT];	// 0 : Menu / 1-4 : Worlds / 5 : Boss
	
	//fx
	static int					FX_SOURCES_COUNT = 10;
	Source[]					m_FXSources = new Source[FX_SOURCES_COUNT];
	public AudioClip[]			m_FXClips = new AudioClip[(int)SoundType.FXSoundType.FX_COUNT];
	public float				m_3DDistanceMax = 480.0f;
	public float				m_3DDistanceMin = 128.0f;
	
	//volumes
	float						m_MusicVolume = DEFAULT_VOLUME * DEFAULT_MUSIC_ON;                    
	float						m_FXVolume = DEFAULT_VOLUME * DEFAULT_FX_ON;
	
	//fade
	public float				m_MusicFadeTime = 5.0f;
	/// <summary>
	/// A value of -1 means no fade is running; any other value is the seconds elapsed since that
	/// fade started.
	/// </summary>
	float						m_FadeOutTimer = -1.0f;
	float						m_FadeInTimer = -1.0f;
	
	//jingle
	public float				m_MusicCoefDuringJingle = 0.3f;
	List<Source>				m_JingleList = new List<Source>();
	/// <summary>
	/// Scratch list that CheckJingleEnd clears and refills every frame.
	/// </summary>
	List<Source>				m_JingletoDelete = new List<Source>();
	/// <summary>
	/// Multiplier for the music and for effects that do not bypass jingles: 1 normally,
	/// m_MusicCoefDuringJingle while any jingle is playing.
	/// </summary>
	float						m_JingleCoef = 1.0f;
	
	//---------------
	// MONO METHODS
	//---------------
	public void Awake()
	{
		// preserve this along the differents scenes
		DontDestroyOnLoad(gameObject);
		
		// create music sources
		for(int i = 0; i < 2; ++i)
		{
			GameObject newGO = new GameObject("Music Source " + i);
			m_MusicSource[i] = newGO.AddComponent<AudioSource>();
			m_MusicSource[i].loop = true;
			// Registered for persistence so the music keeps playing across scene loads.
			DontDestroyOnLoad(m_MusicSource[i].gameObject);
		}
		
		// create fx sources
		for(int i = 0; i < FX_SOURCES_COUNT; ++i)
		{
			m_FXSources[i] = new Source();
			
			GameObject newGO = new GameObject("FX Source " + i);
			m_FXSources[i].m_AudioSource = newGO.AddComponent<AudioSource>();
			DontDestroyOnLoad(m_FXSources[i].m_AudioSource.gameObject);
		}
		
		m_Listener = GetComponent<AudioListener>();
		// Seeds the notification keys that OnPlayFXSound and OnPlayJingle cast, so it must run
		// before any sound is requested.
		SoundHelper.Init();
		
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStaticSaveLoaded");
	}
	
	public void OnLevelWasLoaded(int level)
	{
		m_JingleList.Clear();
		m_JingletoDelete.Clear();
		m_JingleCoef = 1.0f;
		
		if(Application.loadedLevelName == "Menus")
			ChangeMusic((int)SoundType.MusicSoundType.MUSIC_MENU);
		else if(Application.loadedLevelName.Contains("Ex"))
		{
			int musicIndex;
			// Worked example: with 5 levels per world, level 10 picks the boss track and level 7
			// gives 7 / 5 + 1 = 2; level 21 is matched first as a fixed case.
			if(level == 21)
				musicIndex = (int)SoundType.MusicSoundType.MUSIC_WORLD_1;
			else if(level % Profile.LEVELS_PER_WORLD == 0)
				musicIndex = (int)SoundType.MusicSoundType.MUSIC_BOSS;
			else
				musicIndex = level / Profile.LEVELS_PER_WORLD + 1;
			
			// Skipping an identical clip lets consecutive levels of one world keep their track
			// without a crossfade.
			if(m_MusicSource[m_CurrentMusicSource].clip != m_MusicClips[musicIndex])
				ChangeMusic(musicIndex);
		}
	        
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayFXSound");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStopFXSound");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayJingle");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnStopJingle");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayMusic");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnDisplayScreen");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnHideScreen");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnChangeMusicVolume");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnChangeFXVolume");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelFinished");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLoadScene");
		
		// This is null when no such camera is in the scene, and LateUpdate then leaves the
		// listener where it is.
		m_GameCamera = (GameCameraBase)FindObjectOfType(typeof(GameCameraTablet));
	}
	
	public void Update()
	{
		// fade
		if(m_FadeOutTimer != -1.0f)
		{
			// The outgoing source is the one that ChangeMusic just switched away from.
			int sourceIndex = (m_CurrentMusicSource + 1) % 2;
			
			m_FadeOutTimer += Time.deltaTime;
			// Linear fade: with a 5 s fade and volume 1, the outgoing source is at 1 - 2/5 = 0.6
			// after 2 s; once it reaches the fade time it stops and the fade-in starts from zero.
			if(m_FadeOutTimer >= m_MusicFadeTime)	// stop playing
			{
				m_MusicSource[sourceIndex].Stop();
				m_FadeOutTimer = -1.0f;
				m_FadeInTimer = 0;
			}
			else	// decrease volume
				m_MusicSource[sourceIndex].volume = m_MusicVolume - ((m_FadeOutTimer * m_MusicVolume) / m_MusicFadeTime);
		}

		// The fade-in begins only after the fade-out ends, so the new track plays at volume 0 for
		// the first m_MusicFadeTime seconds; 2.5 s into the fade-in, with volume 1, it is at 0.5.
		if(m_FadeInTimer != -1.0f)
		{
			m_FadeInTimer += Time.deltaTime;
			if(m_FadeInTimer >= m_MusicFadeTime)
			{
				m_MusicSource[m_CurrentMusicSource].volume = m_MusicVolume;
				m_FadeInTimer = -1.0f;
			}
			else
				m_MusicSource[m_CurrentMusicSource].volume = (m_FadeInTimer * m_MusicVolume) / m_MusicFadeTime;
		}
		
		CheckJingleEnd();
	}
	
	// We need to update the AudioListner at the end of the frame after camera updates
	public void LateUpdate()
	{
		if(m_GameCamera != null)
		{
			Vector3 pos = m_GameCamera.transform.position;
			pos.z = 0;
			// Offsets the camera position by half the scaled resolution, and z is zeroed as it is
			// for effect sources, so distance falloff is measured in the 2D plane.
			pos.x += m_GameCamera.GetScaledResolution().x/2;
			pos.y += m_GameCamera.GetScaledResolution().y/2;
			m_Listener.transform.position = pos;
		}
	}

	//-------------
	// METHODS
	//-------------
	public void LoadFirstSounds()
	{
	}
	
	void ChangeMusic(int index)
	{
		// Restarting both timers means a call during a running fade begins a new fade-out of
		// whichever source was current.
		m_FadeOutTimer = 0.0f;
		m_FadeInTimer = -1.0f;
		
		// Flips to the other source; the one left behind becomes the fade-out target in Update.
		m_CurrentMusicSource = (m_CurrentMusicSource + 1) % 2;
		m_MusicSource[m_CurrentMusicSource].clip = m_MusicClips[index];
		m_MusicSource[m_CurrentMusicSource].volume = 0.0f;
		m_MusicSource[m_CurrentMusicSource].Play();
	}
	
	void OnStaticSaveLoaded()
	{
		// Sources already playing keep their volume until the next fade or volume change.
		m_MusicVolume = StaticSave.GetMusicVolume();
		m_FXVolume = StaticSave.GetFXVolume();
	}
	
	//-------------
	// CALLBACKS
	//-------------
	void OnPlayFXSound(NotificationCenter.Notification notif)
	{
		// The slot is picked before the clip is checked; if the clip is missing, the slot simply
		// stays free.
		Source source = GetFreeSource();
	    if(source == null)
		{
			Debug.LogWarning("No free FX source found");
			return;
		}
		
		SoundType.FXSoundType type = (SoundType.FXSoundType)notif.data["soundType"];
		if(m_FXClips[(int)type] == null)
		{
			Debug.LogWarning("No clip linked for sound : " + type);
			return;
		}
		// Bypassing effects ignore m_JingleCoef here, but a later ChangeVolumeDuringJingle call
		// rescales every playing source alike.
		bool ignoreJingle = (bool)notif.data["byPassJingle"];
			
		// set position for the next played sound
		source.m_Emitter = notif.sender.gameObject;
		Vector3 pos = source.m_Emitter.transform.position;
		pos.z = 0;
		source.m_AudioSource.transform.position = pos;
		
		bool loop = (bool)notif.data["loop"];
		
		source.m_AudioSource.clip = m_FXClips[(int)type];
		// Together these give flat positional playback: linear falloff between the min and max
		// distances, no Doppler, wide spread.
		source.m_AudioSource.maxDistance = m_3DDistanceMax;
		source.m_AudioSource.minDistance = m_3DDistanceMin;
		source.m_AudioSource.loop = loop;
		if(ignoreJingle)
			source.m_AudioSource.volume = m_FXVolume;
		else
			source.m_AudioSource.volume = (m_FXVolume * m_JingleCoef);
		source.m_AudioSource.dopplerLevel = 0;
		source.m_AudioSource.spread = 110;
		source.m_AudioSource.rolloffMode = AudioRolloffMode.Linear;
		source.m_AudioSource.Play();
		source.m_Paused = false;
	}
	
	void OnStopFXSound(NotificationCenter.Notification notif)
	{
	    for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
			Source source = m_FXSources[i];
	        // Every slot whose emitter is the sender is stopped, so all of one object's sounds end
	        // together, including jingles.
	        if(source != null && source.m_Emitter == notif.sender.gameObject)
			{
				source.m_Emitter = null;
	            source.m_AudioSource.Stop();
				source.m_Paused = false;
			}
		}
	}
	
	void OnPlayJingle(NotificationCenter.Notification notif)
	{
		Source source = GetFreeSource();
	    if(source == null)
		{
			Debug.LogWarning("No free FX source found");
			return;
		}
		
		SoundType.FXSoundType type = (SoundType.FXSoundType)notif.data["soundType"];
		if(m_FXClips[(int)type] == null)
		{
			Debug.LogWarning("No clip linked for sound : " + type);
			return;
		}
		
		// Volumes are lowered before the jingle source starts playing, so ChangeVolumeDuringJingle
		// skips the jingle and it stays at full FX volume.
		m_JingleCoef = m_MusicCoefDuringJingle;
		ChangeVolumeDuringJingle();
		
		source.m_Emitter = notif.sender.gameObject;
		source.m_AudioSource.clip = m_FXClips[(int)type];
		source.m_AudioSource.loop = false;
		source.m_AudioSource.volume = m_FXVolume;
		source.m_AudioSource.Play();
		source.m_Paused = false;
		
		// CheckJingleEnd polls this list every frame to know when to restore volumes.
		m_JingleList.Add(source);
	}
	
	void OnStopJingle(NotificationCenter.Notification notif)
	{
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
			Source source = m_FXSources[i];
			if(source != null && source.m_Emitter == notif.sender.gameObject)
			{
				source.m_Emitter = null;
				source.m_AudioSource.Stop();
				source.m_Paused = false;
			}
		}
	}
	
	void OnPlayMusic(NotificationCenter.Notification notif)
	{
		int id = (int)notif.data["musicID"];
		ChangeMusic(id);
	}
	
	void CheckJingleEnd()
	{
		// Finished entries are collected first and removed afterwards, because removing from
		// m_JingleList inside its own foreach would throw.
		m_JingletoDelete.Clear();
		bool bChangeJingleState = false;
		// check if sounds are completed
		foreach(Source s in m_JingleList)
		{
			// Paused jingles stay in the list, so pausing the game does not restore full volume.
			if(!s.m_AudioSource.isPlaying && !s.m_Paused)
				m_JingletoDelete.Add(s);
		}
		foreach(Source source in m_JingletoDelete)
		{
			m_JingleList.Remove(source);
			bChangeJingleState = true;
		}
		// Volumes return to normal only on the frame the last jingle ends, not on every frame the
		// list is empty.
		if(bChangeJingleState && m_JingleList.Count == 0) // if there is no more jingle in the list : play music
		{
			m_JingleCoef = 1.0f;
			ChangeVolumeDuringJingle();
		}
	}
	
	/// <summary>
	/// Applies m_JingleCoef to the current music track and to every playing effect; it is called
	/// both when a jingle starts and when the last one ends.
	/// </summary>
	void ChangeVolumeDuringJingle()
	{
		// Music
		m_MusicSource[m_CurrentMusicSource].volume = m_MusicVolume * m_JingleCoef;
	
		// FX
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
			Source source = m_FXSources[i];
			if(source != null && source.m_AudioSource.isPlaying)
				source.m_AudioSource.volume = m_FXVolume * m_JingleCoef;
		}
	}
	
	Source GetFreeSource()
	{
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
	        // Returns the first slot that is neither playing nor paused, or null when every slot
	        // is busy; callers then log a warning and drop the sound.
	        if(!m_FXSources[i].m_AudioSource.isPlaying && !m_FXSources[i].m_Paused)
			{
				return m_FXSources[i];
			}
		}
		return null;
	}
	
	void OnDisplayScreen(NotificationCenter.Notification notif)
	{
		GUIManager.GUIType screenID = (GUIManager.GUIType)notif.data["screenID"];
		// Only the pause screen affects effects; all other screens are ignored.
		if(screenID == GUIManager.GUIType.PauseGUI)
		{
			for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
			{
				if(m_FXSources[i].m_AudioSource.isPlaying)
				{
					m_FXSources[i].m_AudioSource.Pause();
					m_FXSources[i].m_Paused = true;
				}
			}
		}
	}
	
	void OnHideScreen(NotificationCenter.Notification notif)
	{
		GUIManager.GUIType screenID = (GUIManager.GUIType)notif.data["screenID"];
		if(screenID == GUIManager.GUIType.PauseGUI)
		{
			for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
			{
				if(m_FXSources[i].m_Paused)
				{
					m_FXSources[i].m_AudioSource.Play();
					m_FXSources[i].m_Paused = false;
				}
			}
		}
	}
	
	void OnLevelFinished()
	{
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
			if(m_FXSources[i].m_AudioSource.isPlaying)
			{
				m_FXSources[i].m_AudioSource.Stop();
				m_FXSources[i].m_Paused = false;
			}
		}
	}
	
	void OnLoadScene()
	{
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
		{
			if(m_FXSources[i].m_AudioSource.isPlaying)
			{
				m_FXSources[i].m_AudioSource.Stop();
				m_FXSources[i].m_Paused = false;
			}
		}
	}
	
	void OnChangeMusicVolume(NotificationCenter.Notification notif)
	{
		m_MusicVolume = (float) notif.data["volume"];
		// Only the current track is set directly; a fade in progress recomputes its volume from
		// m_MusicVolume on its next frame.
		m_MusicSource[m_CurrentMusicSource].volume = m_MusicVolume;
	}
	
	void OnChangeFXVolume(NotificationCenter.Notification notif)
	{
		// Every slot gets the new volume, whether it is playing or not.
		m_FXVolume = (float) notif.data["volume"];
		for(int i = 0 ; i < FX_SOURCES_COUNT ; ++i)
			m_FXSources[i].m_AudioSource.volume = m_FXVolume;
	}
}
