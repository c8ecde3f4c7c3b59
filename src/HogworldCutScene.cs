/*
 * Runs a cut scene from start to end: it pauses input, can fade the main camera out, enables the
 * cut scene camera and elements, swaps in cut scene music and plays cutScene. After the scene's
 * length minus fadeOutOffset, it can fade out again, then restores input, music, camera and
 * characters. PlayCutScene starts the chain, and each later step is reached through coroutine
 * waits of fadeTime or the scene length.
 */
using UnityEngine;
using System.Collections;

public class HogworldCutScene : MonoBehaviour
{
	public Camera cutSceneCamera;
	public GameObject cutSceneElements;
	public CutScene cutScene;
	public float fadeOutOffset;
	public AudioClip cutsceneMusic;
	
	public bool useEnd = true;
	public bool fadeOut = true;
	public bool fadeIn = true;
	public float fadeTime = 2.0f;
	public bool resumeDefaultMusic = true;

	public void PlayCutScene()
	{
		GameManager.Instance.GetObject<InputManager>().SetPause(true);
		if(fadeOut)
		{
			CameraFade.FadeOutMain(fadeTime);
			StartCoroutine(FadeOut(fadeTime));
		}
		else
		{
			InitCutscene();
		}
		
		if(cutsceneMusic!=null)
		{
			
			// Only the fade out happens here; the cut scene music fades in later, in InitCutscene.
			GameManager.Instance.GetObject<AudioManager>().FadeOutMusic();
		}
	}
	
	IEnumerator FadeOut(float time)
	{
		yield return new WaitForSeconds(time);
		InitCutscene();
	}
	
	void InitCutscene()
	{
		
		if(cutSceneCamera)
		{
			cutSceneCamera.enabled=true;
		}
		(GameManager.Instance.GetObject(typeof(CutsceneManager)) as CutsceneManager).DisableCharacters();
		if(cutSceneElements!=null)
		{
			cutSceneElements.SetActiveRecursively(true);
		}
		if(cutsceneMusic!=null)
		{
			
			GameManager.Instance.GetObject<AudioManager>().FadeInCutsceneMusic(cutsceneMusic);
		}
		
		cutScene.Play ();
		// The main camera fades back in only if PlayCutScene faded it out.
		if(fadeOut)
			CameraFade.FadeInMain(fadeTime);
		if(useEnd)
			StartCoroutine(EndOfCutScene());
	}
	
	IEnumerator EndOfCutScene()
	{
		// fadeOutOffset starts the ending that many seconds before the scene's full length.
		yield return new WaitForSeconds(cutScene.length-fadeOutOffset);
		if(fadeIn)
		{
			CameraFade.FadeOutMain(fadeTime);
			StartCoroutine(FadeIn());
		}
		else
		{
			InitEnd();
		}
	}
	
	IEnumerator FadeIn()
	{
		yield return new WaitForSeconds(fadeTime);
		InitEnd();

	}
	
	void InitEnd()
	{
		GameManager.Instance.GetObject<InputManager>().SetPause(false);
		if(cutsceneMusic!=null && resumeDefaultMusic)
		{
			// Play the default music it it was previosly playing
			Debug.Log ("Resuming audio");
			GameManager.Instance.GetObject<AudioManager>().Resume();
		}
		
		if(cutSceneCamera)
		{
			cutSceneCamera.enabled=false;
		}
		(GameManager.Instance.GetObject(typeof(CutsceneManager)) as CutsceneManager).EnableCharacters();
		if(cutSceneElements!=null)
		{
			cutSceneElements.SetActiveRecursively(false);
		}
		CameraFade.FadeInMain(fadeTime);
	}
}
