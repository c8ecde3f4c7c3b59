/*
 * Plays one voice clip at a time on the required AudioSource, stopping any current clip first.
 * Volume is set to 1 or 0 from AudioManager.IsVoiceOn, so with voice off, clips still play but
 * silently.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class VoiceManager : MonoBehaviour {
	AudioClip currentClip;
	bool isPlaying;
	AudioManager audioManager;
	
	public void Awake()
	{
		GameManager.Instance.LinkMe(this);
	}
	void Start()
	{
		audioManager = GameManager.Instance.GetObject<AudioManager>();
	}
	
	public void PlayVoice(AudioClip voice) {
		StopVoice();
				
		if (voice != null) {
			if(audioManager.IsVoiceOn())
			{
				audio.volume = 1.0f;
				
			}
			else
			{
				audio.volume = 0.0f;
			}
			audio.clip = voice;			
			audio.Play();
		}
	}
	
	public bool IsPlaying()
	{
		return audio.isPlaying;
	}
	
	public void StopVoice() {
		if (audio.isPlaying) {
			audio.Stop();
		}
		
		if (audio.clip != null) {
			audio.clip = null;
		}
	}
	
	public void Pause() {
		if (audio.isPlaying) {
			audio.Pause();
		}
	}
	
	public void UnPause() {
		// Volume is read again on resume, so a voice toggle made during the pause takes effect.
		audio.Play();
		
		if(audioManager.IsVoiceOn())
		{
			audio.volume = 1f;
		}
		else
		{
			audio.volume = 0f;
		}
	}
}
