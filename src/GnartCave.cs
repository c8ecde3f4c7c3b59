/*
 * GnartFear cross-fades to the scared clip and queues a cross-fade into the scared idle, which
 * starts once the scared clip completes.
 */
using UnityEngine;

public class GnartCave : MonoBehaviour 
{
	public Animation gnartAnimation;
	public AnimationClip scared;
	public AnimationClip idlescared;
	
	public void GnartFear()
	{
		gnartAnimation.CrossFade(scared.name);
		gnartAnimation.CrossFadeQueued(idlescared.name);
	}
}
