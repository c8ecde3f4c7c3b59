/*
 * Sends one movement or look command to the GnartController fetched from GameManager, chosen by
 * the inspector-set action.
 */
using UnityEngine;

public class GnartTrigger : BaseTrigger
{
	#region Public Members
	
	public Actions action;
	
	#endregion
	
	#region Constructors
	
	public GnartTrigger ()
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
		// NONE matches no branch, so Do sends nothing; the stop and freeze effects from the base
		// class still run before Do.
		if(action == Actions.WALK)
		{
			(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).Walk();
		}
		else if(action == Actions.RUN)
		{
			(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).Run();
		}
		else if(action == Actions.LOOKUP)
		{
			(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).LookUp();
		}
		else if(action == Actions.LOOKDOWN)
		{
			(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).LookDown();
		}
	}
	#endregion
	
	#region Enums
	
	public enum Actions
	{
		NONE,
		WALK,
		RUN,
		LOOKUP,
		LOOKDOWN
	}
	#endregion
}
