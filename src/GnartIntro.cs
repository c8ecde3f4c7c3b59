/*
 * Sets lookAround up as a looping additive overlay on layer 10. Once StartLookAround runs, it
 * blends the clip in again and again. Between blends it waits the clip length plus 1 to 3 random
 * seconds, which avoids a regular rhythm.
 */
using UnityEngine;
using System.Collections;

public class GnartIntro : MonoBehaviour 
{
	public AnimationClip lookAround;
	public Animation anim;

	void Start () 
	{
		anim[lookAround.name].layer = 10;
		anim[lookAround.name].blendMode = AnimationBlendMode.Additive;
		anim[lookAround.name].wrapMode = WrapMode.Loop;
		anim[lookAround.name].enabled = true;
		anim[lookAround.name].weight = 0.25f;
		
	}
	
	public void StartLookAround()
	{
		StartCoroutine(LookAround());
	}
	
	IEnumerator LookAround()
	{	
		while(true)
		{
			anim.Blend(lookAround.name);
			yield return new WaitForSeconds((lookAround.length + Random.Range(1f, 3f)));
		}
	}
}
