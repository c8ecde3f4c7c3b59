using UnityEngine;
using System.Collections;

/// <summary>
/// A subclass of BaseTrigger that activates a HogworldCutScene object.
/// Can also, optionally, invoke the "OutsideTrigger" method on a collection of BaseTriggers.
/// </summary>
public class CutSceneTrigger : BaseTrigger
{
	public HogworldCutScene hogworldCutScene;
	public BaseTrigger[] triggerAtEndOfCutscene;
	
	public CutSceneTrigger ()
	{
	}
	
	#region Unit Methods
	protected override void Start()
	{
		base.Start();
	}
	#endregion
	
	#region BaseTrigger Methods
	protected override void Do()
	{
		hogworldCutScene.PlayCutScene();
		
		// Nothing is scheduled when the list is empty.
		if(triggerAtEndOfCutscene.Length != 0)
		{
			StartCoroutine(EndOfCutScene());
		}
	}
	#endregion
	
	#region CutSceneTrigger Methods
	/// <summary>
	/// Invokes OutsideTrigger on an array of BaseTriggers when the cutscene finished playing.
	/// </summary>
	/// <returns>
	/// Enumerator.
	/// </returns>
	private IEnumerator EndOfCutScene()
	{
		// Waits the cut scene's length in seconds, counted from when it was started.
		yield return new WaitForSeconds(hogworldCutScene.cutScene.length);
		
		foreach(BaseTrigger trigger in triggerAtEndOfCutscene)
		{
			// Targets only fire if their activationType is OTHER.
			trigger.OutsideTrigger();
		}
	}
	#endregion	
}
