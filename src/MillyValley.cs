/*
 * Moves a character between random nodes of a named iTween path, switching between walking and
 * bursts of random animations. A walk ends when the tween reaches its node or when Update's random
 * walk timer runs out, whichever comes first. StartRandomStuff then stops the tween and chains
 * random clips until a chance roll fails, and walking resumes toward a new node. GoToStart cancels
 * coroutines, walks to the first node and triggers a textbox. TalkingFinished idles for waitTime,
 * then walking resumes.
 */
using UnityEngine;
using System.Collections;

public class MillyValley : MonoBehaviour 
{
	enum MillyState
	{
		WALKING,
		RANDOMSTUFF,
		GOTOGSTART,
		TALKING,
		WAITING
	
	}

	public string pathName;
	private Vector3[] pathNodes;
	public AnimationClip[] animationsToRandomize;
	public AnimationClip walkAnimation;
	public AnimationClip idleAnimation;
	public AnimationClip talkAnimation;
	public float millySpeed;
	public float upperRandomAnimTime;
	public float lowerRandomAnimTime;
	public float upperRandomWalkTime;
	public float lowerRandomWalkTime;
	public float waitTime;
	/// <summary>
	/// Seconds walked since the last burst. StartRandomStuff resets it, and UpdateWalking compares
	/// it with randomTime.
	/// </summary>
	float currentTime;
	float randomTime;

	private Vector3 currentPathNode;
	MillyState currentState;
	
	public float chanceOfAnotherAnimation = 50;
	
	public TextboxTrigger textToTrigger;
	public GameObject gnart;
	
	public GameObject lookToPoint;

	void Start () 
	{
		pathNodes = iTweenPath.GetPath(pathName);
		
		currentState = MillyState.WALKING;
		StartWalking();
		// currentPathNode is still Vector3.zero here, so the first pick excludes only a node at
		// the origin.
		NextPath();
	}
	
	void Update () 
	{
		switch(currentState)
		{
		case MillyState.WALKING:
			UpdateWalking();
			break;
		case MillyState.RANDOMSTUFF:
			UpdateRandomStuff();
			break;
		case MillyState.GOTOGSTART:
			// These states need no per-frame work because iTween callbacks and coroutines move
			// them on.
			break;
		case MillyState.TALKING:
			break;
		case MillyState.WAITING:
			break;
			
		}
	}
	
	void StartWalking()
	{
		randomTime = Random.Range(lowerRandomWalkTime, upperRandomWalkTime);
		animation.CrossFade(walkAnimation.name);
	}
	
	void NextPath()
	{
		Vector3 currentNode;
		do
		{
			// Integer Random.Range excludes the upper bound, so indices run from 0 to Length-1.
			// The loop repeats until the node differs from the current one; if every node equals
			// currentPathNode, it never ends.
			currentNode = pathNodes[Random.Range(0, pathNodes.Length)];
		}
		while(currentNode == currentPathNode);
		
		currentPathNode = currentNode;
		
		// iTween sends oncomplete to this object, so arriving at the node also starts
		// StartRandomStuff. Looktarget turns the character toward the node over 2 s.
		iTween.MoveTo(gameObject, iTween.Hash("position", currentPathNode, "speed", millySpeed, "easetype", "linear","oncomplete","StartRandomStuff" , "Looktarget", currentPathNode, "looktime", 2.0f));
	}
	
	void UpdateWalking()
	{
		currentTime += Time.deltaTime;
		
		// Once StartRandomStuff switches to RANDOMSTUFF, Update stops calling this, so the timer
		// cannot fire twice.
		if(currentTime >= randomTime)
		{
			SwitchState(MillyState.RANDOMSTUFF);
			StartRandomStuff();
		}
	}
	
	void StartRandomStuff()
	{
		SwitchState(MillyState.RANDOMSTUFF);
		currentTime = 0;
		
		int animationIndexToPlay = Random.Range(0, animationsToRandomize.Length);
		animation.CrossFade(animationsToRandomize[animationIndexToPlay].name);
		// When the timer fires first, this halts the character mid-path and also prevents the
		// tween's oncomplete from firing.
		iTween.Stop(gameObject);
		StartCoroutine(WaitForEndAnimation(animationsToRandomize[animationIndexToPlay].length));
		
	}
	
	
	IEnumerator WaitForEndAnimation(float time)
	{
		yield return new WaitForSeconds(time);
		
		if(MoreAnimation())
		{
			StartRandomStuff();
		}
		else
		{
			StopRandomStuff();
		}
		
	}
	
	bool MoreAnimation()
	{
		int random = Random.Range(0, 100);
		// The roll is 0..99, so with the default 50, rolls 0..50 (51 values) continue. That gives
		// a 51% chance of another clip.
		if(random > chanceOfAnotherAnimation)
		{
			return false;
		}
			
		return true;
	
	}
	
	void StopRandomStuff()
	{
		SwitchState(MillyState.WALKING);
		StartWalking();
		NextPath();
	}
	
	void UpdateRandomStuff()
	{
	}
	
	void UpdateWaiting()
	{
	}
	
	IEnumerator StartWaiting()
	{
		yield return new WaitForSeconds(waitTime);
		
		SwitchState(MillyState.WALKING);
		StartWalking();
		NextPath();
	}
	
	void SwitchState(MillyState nextState)
	{
		currentState = nextState;
	}
	
	void GoToStart()
	{
		// This cancels a pending WaitForEndAnimation or StartWaiting, so neither can restart
		// walking during the walk back.
		StopAllCoroutines();
		SwitchState(MillyState.GOTOGSTART);
		// oncomplete calls GoToStartDone when the first path node is reached.
		iTween.MoveTo(gameObject, iTween.Hash("position", pathNodes[0], "speed", millySpeed, "easetype", "linear","oncomplete","GoToStartDone", "Looktarget", pathNodes[0], "looktime", 2.0f));
		animation.CrossFade(walkAnimation.name);
	}

	
	void GoToStartDone()
	{		
		// The character turns toward lookToPoint over 1.5 s with no delay, settles into idle, and
		// triggers the textbox.
		iTweenExtensions.LookTo(gameObject, lookToPoint.transform.position, 1.5f, 0);
		animation.CrossFade(idleAnimation.name);
		
		textToTrigger.OutsideTrigger();
	}
	
	void TalkingFinished()
	{
		SwitchState(MillyState.WAITING);
		animation.CrossFade(idleAnimation.name);
		StartCoroutine(StartWaiting());

	}
	

}
