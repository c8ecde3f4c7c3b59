using UnityEngine;
/// <summary>
/// Activates a CloseUp object when triggered.
/// </summary>
public class CloseUpTrigger : BaseTrigger
{
	public CloseUp closeUp;
	
	public CloseUpTrigger ()
	{
	}
	
	private void Start()
	{
	}
	
	/// <summary>
	/// The controller is fetched from GameManager on every trigger.
	/// </summary>
	protected override void Do()
	{
		(GameManager.Instance.GetObject(typeof(CloseUpController)) as CloseUpController).ActivateCloseUp(closeUp);
	}
}
