using UnityEngine;
using System.Collections;

[RequireComponent (typeof (AudioSource))]
public class AudioIntroLoop : MonoBehaviour 
{
	public AudioClip intro;
	public AudioClip loop;
	private AudioSource source;
	
	/// <summary>
	/// The switch to the loop is timed with WaitForSeconds, which follows Time.timeScale, so a
	/// changed time scale moves the switch away from the real end of the intro.
	/// </summary>
	void Start()
	{
		// Get the component and store a reference to it.
		source = GetComponent<AudioSource>();
		
		// Make sure the audio starts off and doesn't loop.
		source.loop = false;
		
		// Set the AudioClip to the intro.
		source.clip = intro;
		
		// Start playing the intro.
		source.Play();
		
		// Start the coroutine that checks to see when the intro has finished.
		StartCoroutine(PlayLoop());
	}
	
	// This coroutine waits until the intro has finished before starting to play the main audio loop.
	IEnumerator PlayLoop()
	{
		// Wait for the same amount of time as the length of the intro.
		yield return new WaitForSeconds(intro.length);
		
		// Now that the intro is over make the audio loop.
		source.loop = true;
		
		// Change to the looping clip.
		source.clip = loop;
		
		// Start playing.
		source.Play();
	}
	
}
