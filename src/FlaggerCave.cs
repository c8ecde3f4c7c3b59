/*
 * Sets up smile, blink, talk and look as additive overlays on layer 10 at quarter weight. Blinking
 * then repeats at random intervals without end. After DoneTalking, random looking repeats in the
 * same way. EndOfPath blends in the smile, and FlaggerPause and FlaggerResume pause or resume the
 * iTween motion on this object.
 */
using UnityEngine;
using System.Collections;

public class FlaggerCave : MonoBehaviour 
{
	public AnimationClip smile;
	public AnimationClip blink;
	public AnimationClip talk;
	public AnimationClip flying;
	public AnimationClip look;
	
	void Start () 
	{
		// Layer 10 with additive blending adds these clips on top of the body animation instead of
		// replacing it. A weight of 0.25 keeps the effect slight.
		animation[smile.name].layer = 10;
		animation[smile.name].blendMode = AnimationBlendMode.Additive;
		animation[smile.name].wrapMode = WrapMode.Loop;
		animation[smile.name].enabled = true;
		animation[smile.name].weight = 0.25f;
		
		animation[blink.name].layer = 10;
		animation[blink.name].blendMode = AnimationBlendMode.Additive;
		animation[blink.name].wrapMode = WrapMode.Loop;
		animation[blink.name].enabled = true;
		animation[blink.name].weight = 0.25f;
		
		animation[talk.name].layer = 10;
		animation[talk.name].blendMode = AnimationBlendMode.Additive;
		// PingPong plays talk forward and then backward, so it never snaps back to the first
		// frame.
		animation[talk.name].wrapMode = WrapMode.PingPong;
		animation[talk.name].enabled = true;
		animation[talk.name].weight = 0.25f;
		
		animation[look.name].layer = 10;
		animation[look.name].blendMode = AnimationBlendMode.Additive;
		animation[look.name].wrapMode = WrapMode.Loop;
		animation[look.name].enabled = true;
		animation[look.name].weight = 0.25f;
		

		StartCoroutine(RandomBlinking());

	}
	
	IEnumerator RandomBlinking()
	{
		while(true)
		{
			// Each wait is one to five seconds longer than the blink. For example, a 0.5 s blink
			// waits between 1.5 and 5.5 s before the next blend.
			float random = Random.Range(blink.length + 1, blink.length +5);
			yield return new WaitForSeconds(random);
			animation.Blend(blink.name);
		}
	}
	
	public void EndOfPath()
	{
		animation.Blend(smile.name);
	}
	
	public void DoneTalking()
	{
		// Each call starts another endless look loop alongside any that are already running.
		StartCoroutine(RandomLooking());
	}
	
	IEnumerator RandomLooking()
	{
		while(true)
		{
			float random = Random.Range(look.length + 1, look.length +5);
			yield return new WaitForSeconds(random);
			animation.Blend(look.name);
		}
	}
	
	public void FlaggerPause()
	{
		iTween.Pause(gameObject);
	}
	
	public void FlaggerResume()
	{
		iTween.Resume(gameObject);
	}
}
