/*
 * Base for delayed actions: Awake marks the delay done when delayTime is not positive, and Do
 * starts the coroutine named Delay with delayTime unless the action is disabled or the delay is
 * already done.
 */
using UnityEngine;

public abstract class BaseAction : MonoBehaviour {
	public float delayTime;
	private bool delayDone;
	public bool disabled = false;
	
	protected virtual void Awake() {
		delayDone = (delayTime > 0f) ? false : true;
	}
	
	protected virtual void Do() {
		if(!disabled && !delayDone) {
			StartCoroutine("Delay", delayTime);
		}
	}
}
