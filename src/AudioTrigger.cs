using UnityEngine;
using System.Collections;

/// <summary>
/// A trigger that can invoke audio playback
/// This requires an internal audio source to work properly
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioTrigger : BaseTrigger
{
	/// <summary>
	/// Member names are used, through ToString, as folder names under Resources/Audio. Renaming one
	/// changes the load path.
	/// </summary>
	public enum AudioFolder
	{
		Sound_FX,
		Loops,
		Tonal_Hits,
		Unlooped,
		Voice
	}
	
	#region Public members

	/// <summary>
	/// Plays this music when triggered
	/// </summary>
	public AudioClip audioClip;

	/// <summary>
	/// An internal list iterating the playback of multiple clips.
	/// </summary>
	public AudioClip[] audioCycle;

	/// <summary>
	/// Is this an oneshot or loop?
	/// </summary>
	public bool loop;
	
	/// <summary>
	/// Disable this trigger while the clip is playing.
	/// </summary>
	public bool disableWhilePlaying = true;
	
	/// <summary>
	/// Specifies whether to use a resource
	/// </summary>
	public bool useResources;

	/// <summary>
	/// The subfolder of Resources/Audio used to load the sound file.
	/// </summary>
	public AudioFolder audioFolder;

	/// <summary>
	/// The name of resource to load in string format
	/// </summary>
	public string audioFile;

	/// <summary>
	/// Go sequentially through the audio cycle list
	/// </summary>
	public bool cycle;
	

	#endregion
	
	#region Private members

	/// <summary>
	/// Used to play an audio cycle
	/// </summary>
	private int currentAudioTrack = -1;

	private bool isPlaying;
	
	/// <summary>
	/// Looked up once in Awake and only used when isMusic is set.
	/// </summary>
	private AudioManager audioManager;
	
	/// <summary>
	/// Music is handed to AudioManager.PlayMusic, and the local source is stopped instead of
	/// played.
	/// </summary>
	public bool isMusic;
	#endregion
	
	#region Unity Methods

	/// <summary>
	/// A Unity callback
	/// </summary>
	private void Awake()
	{
		audioManager = FindObjectOfType(typeof(AudioManager)) as AudioManager;
	}
	
	/// <summary>
	/// Initialization
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		// loop is copied to the source only once, here.
		audio.loop = loop;
	}
	#endregion
	
	#region Audio Methods
	
	/// <summary>
	/// Invoked after trigger event.
	/// Begins playback of the audio.
	/// </summary>
	protected override void Do()
	{
		if(!cycle)
		{
			if(disableWhilePlaying)
			{
				Disable();
			}
			
			// Only one audio file
			if(useResources && audio.clip == null)
			{
				// Example path: Voice and "hello" load "Audio/Voice/hello". Once audio.clip is
				// set, later triggers reuse it without loading again.
				audio.clip = Resources.Load("Audio/" + audioFolder.ToString() + "/" + audioFile) as AudioClip;
				audioClip = audio.clip;
			}
			else
			{
				audio.clip = audioClip;
			}
		}
		else
		{
			NextAudio();
		}
		
		if(isMusic)
		{
			audio.Stop ();
			
			audioManager.PlayMusic(audio.clip);
		}
		else
		{
			// play clip
			audio.Play();
		}
		
		if(disableWhilePlaying)
		{
			// Re-enabled after the clip's length in seconds, unless oneShot.
			StartCoroutine(DelayAudio(audio.clip.length));
		}
	}
	
	private IEnumerator DelayAudio(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		if(!oneShot) { Activate(); }
	}
	
	/// <summary>
	/// Goes to the next audio file based on the audioCycle index
	/// </summary>
	private void NextAudio()
	{
		// Pick the next audio file based on the cycle index
		currentAudioTrack++;
		
		// If this index maxs out, go back to the first audio file in the audioCycle array
		if(currentAudioTrack >= audioCycle.Length)
		{
			// Starting from -1, 3 clips play as 0, 1, 2, 0, and so on.
			currentAudioTrack = 0;
		}
		
		// Set the current audioclip that to the current audioCycle audio file
		audio.clip = audioCycle[currentAudioTrack];
	}
	
	/// <summary>
	/// Used if called by another script/stops the current audio playback
	/// </summary>
	public void StopAudio()
	{
		audio.Stop();
	}	
	#endregion
}
