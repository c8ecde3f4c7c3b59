/*
 * Freezes player input and halts the player character when triggered; nothing in this class
 * releases either.
 */
using UnityEngine;

public class MiniCutSceneTrigger : BaseTrigger
{
    #region Constructors
    public MiniCutSceneTrigger ()
	{
	}
	#endregion
	#region Unity Methods
	protected override void Start ()
	{
		base.Start ();
	}
	#endregion
	#region BaseTrigger Methods
	protected override void Do ()
	{
		(GameManager.Instance.GetObject(typeof(InputManager)) as InputManager).SetPause(true);
		(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).MoveStop();
	}
	#endregion
}
