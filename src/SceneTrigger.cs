/*
 * Loads the chosen scene through GameManager when triggered, first fading the camera out if asked.
 */
using UnityEngine;
using System.Collections;

public class SceneTrigger : BaseTrigger
{
	public GameManager.Scenes sceneToLoad;
	public bool fadeOutCamera = true;
	public float fadeDurration = 4.0f;
	
	public SceneTrigger ()
	{
	}
	
	#region Unity Methods
	protected override void Start()
	{
		base.Start();
	}
	#endregion
	
	#region BaseTrigger Methods

	protected override void Do()
	{
		if(fadeOutCamera)
		{
			CameraFade cameraFade = CameraFade.GetInstance();
			
			if(cameraFade != null) { cameraFade.FadeOut(fadeDurration); }
		}
		
		// The load still waits the full fade duration even when no CameraFade instance was found.
		if(fadeOutCamera)
		{
			StartCoroutine(DelayScene());
		}
		else
		{
			GameManager.Instance.LoadScene(sceneToLoad);
		}
	}
	#endregion
	
	#region SceneTrigger
	private IEnumerator DelayScene()
	{
		// Waits the same fadeDurration that was passed to FadeOut.
		yield return new WaitForSeconds(fadeDurration);
		
		GameManager.Instance.LoadScene(sceneToLoad);
	}
	#endregion
}
