/*
 * Controls the scene's music, ambient and cutscene AudioSources plus this object's own source, and
 * registers with GameManager so other managers can fetch it. Start captures each source's
 * inspector volume as its fade target, then fades music and ambient in from silence. A cutscene is
 * expected to call FadeOutMusic, then FadeInCutsceneMusic, then Resume. SetPause records which
 * sources were playing so that unpausing restarts only those.
 */
using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour 
{
	private enum Fade
    {
        In, Out
    }
	public AudioSource music;
	private bool musicPlaying = false;
	
	public AudioSource ambient;
	private bool ambientPlaying = false;
	
	public AudioSource cutScene;
	private bool cutScenePlaying = false;
	
	public bool pauseMusicOnCutScene = true;
	public bool pauseAmbientOnCutScene = true;
	
	private bool soundOn;
	private bool voiceOn;
	
	/// <summary>
	/// Fade targets: every fade runs between zero and one of these values, never from the source's
	/// current volume.
	/// </summary>
	private float musicVolume;
	private float ambientVolume;
	private float cutSceneVolume;
	
	// FadeOutMusic sets it and Resume clears it; FadeAudio ends a fade-out once it is cleared.
	private bool fadingOut;
	
	void Awake () 
	{
		GameManager.Instance.LinkMe (this);
	}
	// Use this for initialization
	void Start () 
	{
		// Both read the persisted flags from GameManager, and sound off mutes all audio through
		// the global AudioListener volume.
		ToggleSound ();
		ToggleVoice ();
		musicVolume = this.music.volume;
		ambientVolume = this.ambient.volume;
		cutSceneVolume = this.cutScene.volume;
		
		// Zeroed only after the targets above are captured, so the fade-ins start from silence and
		// end at the inspector volumes.
		this.music.volume = 0;
		this.ambient.volume = 0;
		StartCoroutine(FadeAudio(2, Fade.In, musicVolume, music));
		StartCoroutine(FadeAudio(2, Fade.In, ambientVolume, ambient));
	}
	
	public void PlayClip(AudioClip clip)
	{
		this.PlayClip(clip, false);
	}
	
	/// <summary>
	/// Plays on this object's own AudioSource, which is separate from the three assigned sources.
	/// </summary>
	public void PlayClip(AudioClip clip, bool loop)
	{
		this.audio.clip = clip;
		this.audio.loop = loop;
		this.audio.Play ();
	}
	
	public void SetPause(bool pause)
	{
		if(pause)
		{
			GameManager.Instance.GetObject <VoiceManager>().Pause();
			// Each pause call overwrites these flags with the current state, so unpausing restarts
			// only the sources that were playing at that moment.
			musicPlaying = music.isPlaying;
			if(music.isPlaying)
			{
				music.Pause();
			}
			ambientPlaying = ambient.isPlaying;
			if(ambient.isPlaying)
			{
				ambient.Pause();
			}
			cutScenePlaying = cutScene.isPlaying;
			if(cutScene.isPlaying)
			{
				cutScene.Pause();
			}
		}
		else
		{
			GameManager.Instance.GetObject <VoiceManager>().UnPause();
			if(musicPlaying)
			{
				music.Play();
			}
			if(ambientPlaying)
			{
				ambient.Play();
			}
			if(cutScenePlaying)
			{
				cutScene.Play();
			}
		}
	}

	public void PlaySoundEffect()
	{
		
	}
	
	public void ToggleSound()
	{
		soundOn = GameManager.Instance.SoundOn;
		if(soundOn)
		{
			AudioListener.volume = 1.0f;
		}
		else
		{
			AudioListener.volume = 0.0f;
		}
	}
	
	public void ToggleVoice()
	{
		voiceOn = GameManager.Instance.VoiceOn;
	}
	
	public void MusicVolumeChanged()
	{
		// Updating the stored target as well as the source keeps later music fade-ins at the new
		// level.
		musicVolume = GameManager.Instance.MusicVolume;
		this.music.volume = musicVolume;
	}
	
	public void SoundVolumeChanged()
	{
		GameManager.Instance.GetObject<VoiceManager>().audio.volume = GameManager.Instance.VoiceVolume;
	}

	public void FadeOutMusic()
	{
		fadingOut = true;
		if(pauseAmbientOnCutScene)
		{
			StartCoroutine(FadeAudio(2, Fade.Out, ambientVolume, ambient));
		}
		if(pauseMusicOnCutScene)
		{
			StartCoroutine(FadeAudio(2, Fade.Out, musicVolume, music));
		}
	}
	
	public void FadeInCutsceneMusic(AudioClip clip)
	{
		// The source's current volume becomes the fade-in target before it is zeroed for the fade.
		cutSceneVolume = this.cutScene.volume;
		this.cutScene.clip = clip;
		this.cutScene.volume = 0;
		this.cutScene.Play ();
		StartCoroutine(FadeAudio(2, Fade.In, cutSceneVolume, cutScene));
	}
	
	public void Resume()
	{
		fadingOut = false;
		// The cutscene source is stopped at once rather than faded, and music and ambient restart
		// only under the same flags that let FadeOutMusic fade them.
		cutScene.Stop ();
		if(pauseAmbientOnCutScene)
		{
			ambient.Play ();
			StartCoroutine(FadeAudio(2, Fade.In, ambientVolume, ambient));
		}
		if(pauseMusicOnCutScene)
		{
			music.Play ();
			Debug.Log(GameManager.Instance.MusicVolume);
			StartCoroutine(FadeAudio(2, Fade.In, musicVolume, music));
		}
	}
	
	public bool IsVoiceOn()
	{
		return this.voiceOn;
	}
	
	public void PlayMusic(AudioClip clip)
	{
		this.music.clip = clip;
		this.music.Play();
	}
	
	IEnumerator FadeAudio(float timer, Fade fadeType, float volume, AudioSource source) 
    {
		
		// step is the fraction of the fade covered per second: timer 2 gives step 0.5, so i passes
		// 1 after about two seconds of frame time, and Mathf.Lerp clamps i to the 0..1 range.
		float start = fadeType == Fade.In ? 0.0f : volume;
		float end = fadeType == Fade.In ? volume : 0.0f;
		float i = 0.0f;
		float step = 1.0f/timer;
        
		while (i <= 1.0f) 
        {
			// A fade-out stops once Resume has run, so it neither fights the fade-in nor pauses
			// the source.
			if(fadeType == Fade.Out && !fadingOut)
			{
				yield break;
			}
            i += step * Time.deltaTime;
			source.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
        }
		
		// Fade-outs leave the source paused, unless Resume came during their last step. Fade-ins
		// never call Play, so the caller must start the source.
		if(end == 0.0f && (fadingOut || fadeType == Fade.In))
		{
			source.Pause();
		}
		
    }
}
