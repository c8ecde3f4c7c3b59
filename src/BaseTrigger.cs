using UnityEngine;
using System.Collections;

/// <summary>
/// An abstact class that implements a basic sensor trigger.
/// Invokes a Trigger() method whenver it's passed a Tap() message.
/// Depening on the ActivationTypes, it may also be ping-ponged another BaseTrigger's OutsideTrigger
/// method, or if there's a collider trigger attached to this object, the OnTriggerEnter method.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public abstract class BaseTrigger : MonoBehaviour
{
	/// <summary>
	/// TAP fires through Tap, TAG through collider enter or exit with a matching tag, OTHER through
	/// OutsideTrigger, and STARTUP once in Start.
	/// </summary>
	public enum ActivationTypes
	{
		TAP,
		TAG,        
		OTHER,
		STARTUP
	}
	
	#region Public members

	/// <summary>
	/// An ID for this trigger object
	/// </summary>
	public string id;

	/// <summary>
	/// Defines the way in which this sensor can be tripped.
	/// </summary>
	public ActivationTypes activationType;

	/// <summary>
	/// The tag for OnTriggerEnter events
	/// </summary>
	public string triggerTag;

	/// <summary>
	/// Triggers can be delayed by this amount
	/// </summary>
	public float delayTime;

	/// <summary>
	/// If set to true, this trigger can only be activated once
	/// </summary>
	public bool oneShot;
	
	/// <summary>
	/// Is this script currently disabled?
	/// </summary>
	private bool disabled;

	/// <summary>
	/// An array of other BaseTriggers to activate (they become usable if they are disabled, otherwise not)
	/// </summary>
	public BaseTrigger[] activateOtherTriggers;

	/// <summary>
	/// An array of other BaseTriggers to trigger (they trigger if they are currently disabled, they don't if they are)
	/// </summary>
	public BaseTrigger[] triggerOtherTriggers;

	/// <summary>
	/// An array of BaseTriggers to disable
	/// </summary>
	public BaseTrigger[] disableOtherTriggers;
	
	///////////////////////////////
	// Is there an effect to trigger?
	//
	
	/// <summary>
	/// Makes gnart stop
	/// </summary>
	public bool stopPlayer;

	/// <summary>
	/// Used to freeze the ability to move gnart
	/// </summary>
	public bool freezeInput;

	/// <summary>
	/// This trigger activates on an OnTriggerEnter event exit instead
	/// </summary>
	public bool onExit;

	/// <summary>
	/// Blocks the entry by Tap if this is true (used with onEnter and onExit)
	/// </summary>
	public bool blockRay;
	
	/// <summary>
	/// True once the current delay has elapsed. With a delayTime of 0 it is always true.
	/// </summary>
	private bool delayDone;
	/// <summary>
	/// False makes the trigger start disabled until some trigger calls Activate on it.
	/// </summary>
	public bool activatedAtStart = true;
	/// <summary>
	/// TAG triggers fire on enter by default. onExit adds exit, and both can be on.
	/// </summary>
	public bool onEnter = true;
	#endregion
	
	#region Unity Methods
	
	/// <summary>
	/// Preparation of the trigger object
	/// </summary>
	protected virtual void Start()
	{
		delayDone = (delayTime == 0f);
		disabled = !activatedAtStart;
		
		// Automatically trigger an event if this trigger is launched on Startup
		if(activationType == ActivationTypes.STARTUP)
		{
			Trigger();
		}
	}
	#endregion
	
	#region BaseTrigger Methods

	/// <summary>
	/// Only called from Trigger, after the disabled, delay and oneShot checks and after
	/// AddedEffect.
	/// </summary>
	protected abstract void Do();

		
	/// <summary>
	/// External function called by the object that has collided with this sensor
	/// </summary>
	public void Tap()
	{
		if(activationType == ActivationTypes.TAP)
		{
			Trigger();
		}
	}
	
	/// <summary>
	/// Disable this trigger externally
	/// </summary>
	public void Disable()
	{
		// This trigger shuts off after the first collision
		disabled = true;
	}
	
	/// <summary>
	/// Also re-arms a oneShot trigger, since oneShot uses the same flag.
	/// </summary>
	public void Activate()
	{
		disabled = false;
	}
	
	/// <summary>
	/// Call this to execute the trigger event
	/// </summary>
	private void Trigger()
	{
		// Delayed fires pass through this check again, so disabling during the wait cancels them.
		if(!disabled)
		{
			// The first call only starts Delay, which sets delayDone and calls Trigger again to
			// run the else branch. Each call during the wait starts its own Delay, so each one
			// fires later.
			if(!delayDone && delayTime != 0f)
			{
				StartCoroutine("Delay", delayTime);
			}
			else
			{
				// Only trigger once
				if(oneShot)
				{
					// Set before Do and the chained triggers run, so a chain that leads back here
					// is ignored.
					disabled = true;
				}
				
				// Runs before Do so the player is stopped and input frozen before the subclass
				// acts.
				AddedEffect();
				
				// Invoke the trigger method on all subclasses.
				Do();
				
				// Activate other triggers
				foreach(BaseTrigger b in activateOtherTriggers)
				{
					// The lists run in the order activate, trigger, disable. A trigger in both of
					// the first two lists is enabled before it is fired, and disables win over
					// activates.
					b.Activate();
				}
				
				// Trigger any others
				foreach(BaseTrigger b in triggerOtherTriggers)
				{           
					// Targets only fire if their activationType is OTHER.
					if(b != null) { b.OutsideTrigger(); }
				}
				
				foreach(BaseTrigger b in disableOtherTriggers)
				{
					b.Disable();
				}
				
				if(delayTime != 0f)
				{
					// Re-arms the delay so the next trigger waits again.
					delayDone = false;
				}
			}
		}
	}
	
	/// <summary>
	/// External method used to call this trigger.(Triggered by other triggers, calls Trigger internally).
	/// </summary>
	public void OutsideTrigger()
	{
		if(activationType == ActivationTypes.OTHER)
		{
			Trigger();
		}
	}
	
	/// <summary>
	/// Activate this trigger on an OnTriggerEnter event
	/// </summary>
	/// <param name="c">A collider that must match triggerTag.</param>
	protected void OnTriggerEnter(Collider c)
	{
		if(activationType == ActivationTypes.TAG && onEnter)
		{
			if(c.tag == triggerTag) { Trigger(); }
		}
	}
	
	/// <summary>
	/// Activate this trigger on an OnTriggerExit event
	/// Uses onExit to enable triggering on exit.
	/// </summary>
	/// <param name="c">A collider that must match triggerTag.</param>
	protected void OnTriggerExit(Collider c)
	{
		if(activationType == ActivationTypes.TAG && onExit)
		{
			if(c.tag == triggerTag) { Trigger(); }
		}
	}
	
	/// <summary>
	/// Adds the stopplayer and freezeinput effect when the player hits this BaseTrigger
	/// </summary>
	public void AddedEffect()
	{
		if(stopPlayer)
		{
			(GameManager.Instance.GetObject(typeof(GnartController)) as GnartController).MoveStop();
		}
		
		if(freezeInput)
		{
			(GameManager.Instance.GetObject(typeof(InputManager)) as InputManager).SetPause(true);
		}
	}

	/// <summary>
	/// Delays the trigger functionality by delayTime.
	/// </summary>
	/// <returns>
	/// The Delay
	/// </returns>
	/// <param name='delayTime'>
	/// Delay time.
	/// </param>
	private IEnumerator Delay(float delayTime)
	{
		yield return new WaitForSeconds(delayTime);
		
		delayDone = true;
		
		Trigger();
	}
	
	/// <summary>
	/// Is this method currently disabled.
	/// </summary>
	/// <returns>
	/// True if it's disabled, false otherwise.
	/// </returns>
	public bool IsDisabled()
	{
		return disabled;
	}
	#endregion
}
