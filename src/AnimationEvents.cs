/*
 * Public handlers that stop emission on zzz, play cut scene index 1, start the bird idle animator,
 * or end the current cut scene before activating the bird trigger.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour 
{
	public ParticleEmitter zzz;
	public BaseTrigger birdTrigger;
	public IdleAnimator birdIdleAnimator;
	public CutScenesValleyIntro cutScenes;

	public AnimationEvents ()
	{
	
	
	}
	
	public void GnartAwake()
	{
		zzz.emit = false;
	
	
	}
	
	/// <summary>
	/// The running cut scene is stopped first, then the trigger is activated and the idle loop
	/// starts.
	/// </summary>
	public void BirdyIntroLanded()
	{
		cutScenes.StopCutScene();
		birdTrigger.Activate();
		birdIdleAnimator.StartAnimating();
	
	
	}
	
	public void StartWakingGnart()
	{
		cutScenes.PlayCutScene(1);
	
	
	}
	
	public void BirdyWakeUpGnartLanded()
	{
		birdIdleAnimator.StartAnimating();
	
	
	}

}
