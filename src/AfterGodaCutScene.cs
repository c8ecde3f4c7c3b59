/*
 * Trigger moves goda to newGodaPosition in local space, deactivates deactivateBibi along with its
 * children, and plays the idle clip on goda.
 */
using UnityEngine;

public class AfterGodaCutScene : MonoBehaviour 
{
	
	public Vector3 newGodaPosition;
	public GameObject goda;
	public GameObject deactivateBibi;
	public AnimationClip idleAnimation;

		
	public void Trigger()
	{
		goda.transform.localPosition = newGodaPosition;
		
		deactivateBibi.SetActiveRecursively(false);
		goda.animation.Play(idleAnimation.name);
	}
}
