/*
 * Plays a clip forward; ReversePlay then runs it backward at speed -1 and, one clip length later,
 * cross-fades back to the clip that was the default when PlayClip ran.
 */
using UnityEngine;
using System.Collections;

public class Creeper : MonoBehaviour 
{
	public Animation anim;
	public AnimationClip clipToPlay;
	
	AnimationClip defaultClip;
	
	void PlayClip()
	{
		anim[(clipToPlay.name)].speed = 1;
		// defaultClip is saved only here, so Revert depends on PlayClip having run before
		// ReversePlay.
		defaultClip = anim.clip;
		anim.CrossFade(clipToPlay.name);
	}
	
	void ReversePlay()
	{		
		anim[(clipToPlay.name)].speed = -1;
		anim.CrossFade(clipToPlay.name);
		
		// Revert waits a full clip length, which is as long as the reversed playback takes.
		StartCoroutine(Revert());
	}
	
	IEnumerator ReverseWait()
	{
		yield return new WaitForSeconds(clipToPlay.length);
		ReversePlay();
	}

	IEnumerator Revert()
	{
		yield return new WaitForSeconds(clipToPlay.length);
		anim.CrossFade(defaultClip.name);
	}

}
