/*
 * Switches target GameObjects on or off when triggered, either forcing them all to setTo or
 * flipping each one's current state. Behaviour components in comTargets follow the same rule,
 * except when changeChildren is set.
 */
using UnityEngine;

/// <summary>
/// A basic trigger object that will set the gameObjects on and off or toggle them.
/// </summary>
public class GameObjectActivationTrigger : BaseTrigger
{
    #region Public Members

    public GameObject[] targets;
	public Behaviour[] comTargets;
	
	public bool changeChildren;
	public bool setTo;
	public bool toggle;
	
	#endregion
	
    #region Constructors
    
	public GameObjectActivationTrigger ()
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
		ChangeActivation();
	}
  
	#endregion
  
    #region GameObject Activation Methods
  
    public void ChangeActivation()
	{
		if(toggle)
		{
			if(changeChildren)
			{
				// Each target's children take the inverse of the target's own active flag, not of
				// their own, so a mixed hierarchy ends up uniform.
				for(int i = 0; i < targets.Length; i++)
				{
					targets[i].SetActiveRecursively(!targets[i].active);
				}
			}
			else
			{
				for(int i = 0; i < targets.Length; i++)
				{
					targets[i].active = !targets[i].active;
				}
				for(int i = 0; i < comTargets.Length; i++)
				{
					comTargets[i].enabled = !comTargets[i].enabled;
				}
			}
		}
		else
		{
			if(changeChildren)
			{
				for(int i = 0; i < targets.Length; i++)
				{
					targets[i].SetActiveRecursively(setTo);
				}
			}
			else
			{
				// With changeChildren off, only the targets themselves change; their children keep
				// their own flags.
				for(int i = 0; i < targets.Length; i++)
				{
					targets[i].active = setTo;
				}
				
				for(int i = 0; i < comTargets.Length; i++)
				{
					comTargets[i].enabled = setTo;
				}
			}
		}
	}
	#endregion
}
