/*
 * Moves a character along a named iTween path by a position from 0 to 1 and plays its animations
 * and footsteps. Move calls set a target and a direction. Update then advances pathPosition by
 * currentSpeed per second and stops at the target, at either path end, or when PutOnPath's raycast
 * hits something in mask. Idle and blink coroutines blend overlay clips on layer 10 over the base
 * idle, walk or run cross-fades. The footstep clip changes as the character enters or leaves
 * triggers tagged FootstepVolume.
 */
using System.Collections;
using UnityEngine;

public class GnartController : MonoBehaviour 
{
	public enum ActionStates 
    {
        WALK, RUN, JUMP, CLIMB, PUSH
    }
    
   
	public string startPath = "GnartPath";
	public Animation characterAnimation;
    public AnimationClip lookAround;
	public AnimationClip idleAnimation;
	public AnimationClip confusedLook;
	public AnimationClip achingTooth;
	public AnimationClip blinking;
	public AnimationClip running;
	public AnimationClip walking;
	public AnimationClip lookUp;
	public AnimationClip lookDown;
	private AnimationClip currentAnim;
	
	/// <summary>
	/// Path fraction per second: 0.01 covers the whole path in 100 seconds, 0.02 in 50.
	/// </summary>
	public float walkingSpeed = 0.01f;
	public float runSpeed = 0.02f;
	public bool runByDefault = true;
	
	public LayerMask mask;
	
	string currentPath;
	float currentSpeed;
	bool jump;
	
	ActionStates actionState;
	
    /// <summary>
    /// percentage is the position reported to callers; pathPosition is the working value, and
    /// prevPathPos holds the position before this frame's step.
    /// </summary>
    float percentage;
    float pathPosition;
    float prevPathPos;
	bool moving;	
	bool forward;
	
	float targetPercentage;
	
	private bool talking;

	public float startPosition = 0;
	
	public AudioClip defaultFootstepSound;
	public float footstepWalkSpeed;
	public float footstepRunSpeed;
	private AudioClip currentFootstepSound;
	
	private CameraPathController cameraPathController;
	
	void Awake () 
	{
		GameManager.Instance.LinkMe (this);
		
		if(runByDefault)
		{
			actionState = ActionStates.RUN;
			currentSpeed = runSpeed;
		}
		else
		{
			actionState = ActionStates.WALK;
			currentSpeed = walkingSpeed;
		}

		forward = true;
		moving = false;
		talking = false;
		this.currentPath = startPath;
		pathPosition = startPosition;
	}
	
	void Start ()
	{
		cameraPathController = GameManager.Instance.GetObject<CameraPathController>();
		currentFootstepSound = defaultFootstepSound;
		PutOnPosition (pathPosition);
		StartAnimations();
	}
	
	void Update () 
    {
		if(moving)
		{
			// Saved so that PutOnPath can undo this frame's step on a collision.
			prevPathPos = pathPosition;
			if(forward)
			{
				pathPosition += Time.deltaTime * currentSpeed;
				// The check reads the previous frame's percentage, so the frame that stops still
				// applies one more step before moving is cleared.
				if(percentage >= targetPercentage)
				{
					StopMoving();
				}
			}
			else
			{
				pathPosition -= Time.deltaTime * currentSpeed;
				if(percentage <= targetPercentage)
				{
					StopMoving();
				}
			}
			
			// Clamping keeps the position on the path, and reaching 0 or 1 ends the move below.
			pathPosition = Mathf.Clamp(pathPosition, 0, 1);
			percentage = pathPosition;
			
			PutOnPath(percentage);
			// PutOnPath rolls pathPosition back on an obstacle.
			percentage = pathPosition;
			
			if(percentage == 0 || percentage == 1)
			{
				StopMoving();
			}
		}
    }
	
	void StartAnimations()
	{
		// Layer 10 sits above the base clips; with blend mode, weight 0.25 and a single play,
		// these clips only tint the base motion briefly.
		characterAnimation[lookAround.name].layer = 10;
		characterAnimation[lookAround.name].blendMode = AnimationBlendMode.Blend;
		characterAnimation[lookAround.name].wrapMode = WrapMode.Once;
		characterAnimation[lookAround.name].enabled = true;
        characterAnimation[lookAround.name].weight = 0.25f;
		
		characterAnimation[confusedLook.name].layer = 10;
		characterAnimation[confusedLook.name].blendMode = AnimationBlendMode.Blend;
		characterAnimation[confusedLook.name].wrapMode = WrapMode.Once;
		characterAnimation[confusedLook.name].enabled = true;
        characterAnimation[confusedLook.name].weight = 0.25f;
		
		characterAnimation[blinking.name].layer = 10;
		characterAnimation[blinking.name].blendMode = AnimationBlendMode.Blend;
		characterAnimation[blinking.name].wrapMode = WrapMode.Once;
		characterAnimation[blinking.name].enabled = true;
        characterAnimation[blinking.name].weight = 0.25f;
		
		characterAnimation[achingTooth.name].layer = 10;
		characterAnimation[achingTooth.name].blendMode = AnimationBlendMode.Blend;
		characterAnimation[achingTooth.name].wrapMode = WrapMode.Once;
		characterAnimation[achingTooth.name].enabled = true;
        characterAnimation[achingTooth.name].weight = 0.25f;
		
		StartCoroutine(IdleAnimations());
		StartCoroutine(BlinkingAnimation());
	}
	
	IEnumerator IdleAnimations()
	{
		characterAnimation.CrossFade(idleAnimation.name);
		currentAnim = idleAnimation;
		while(true)
		{
			// Waits the current clip's length plus 3 to 7 seconds before the next overlay.
			yield return new WaitForSeconds(Random.Range(currentAnim.length + 3, currentAnim.length + 7));
			if(!talking)
			{
				// Random.Range(int, int) excludes its maximum, so chance runs from 0 to 99:
				// lookAround is picked 81 times in 100 and achingTooth 19. While talking, no
				// overlay starts.
				int chance = Random.Range(0, 100);
				if(chance <= 80)
				{
					currentAnim = lookAround;
				}
				else
				{
					currentAnim = achingTooth;
				}
				characterAnimation.Blend(currentAnim.name);
			}
			
		}
	}
	
	IEnumerator BlinkingAnimation()
	{
		while(true)
		{
			yield return new WaitForSeconds(Random.Range(blinking.length + 1, blinking.length + 5));
			characterAnimation.Blend(blinking.name);
		}
	}
	
	void StartMoving()
	{
		moving = true;
		switch(actionState)
		{
		case ActionStates.WALK:
			characterAnimation.CrossFade(walking.name);
			break;
		case ActionStates.RUN:
			characterAnimation.CrossFade(running.name);
			break;
		}
	}
	
	void StopMoving()
	{
		moving = false;
		characterAnimation.CrossFade(idleAnimation.name);
	}
	
	public void ChangeActionState(ActionStates newActionState)
	{	
		switch(newActionState)
		{
		case ActionStates.WALK:
			characterAnimation.CrossFade(walking.name);
			currentSpeed = walkingSpeed;
			break;
		case ActionStates.RUN:
			characterAnimation.CrossFade(running.name);
			currentSpeed = runSpeed;
			break;
		}
		actionState = newActionState;
	}
	
	void PutOnPath(float fPercentage)
	{
		Vector3 point = iTween.PointOnPath(iTweenPath.GetPath(currentPath), fPercentage);
		// Keeping the current height moves the character only in the horizontal plane.
		point.y = transform.position.y;
		if(fPercentage != 1)
		{
			transform.LookAt(point);
		}
		// Casts from one unit above the feet toward the next point, up to 0.6 units, against the
		// mask layers only.
		Ray r = new Ray(transform.position + Vector3.up, point - transform.position);
		
		Debug.DrawRay(transform.position + Vector3.up, (point - transform.position) * 5, Color.red);
		
		RaycastHit hit;
		
		bool collide =  Physics.Raycast(r, out hit, 0.6f, mask);
		
		if(!collide)
		{
			transform.position = point;
		}
		else
		{
			// On a hit the character stays where it is, pathPosition returns to its pre-step
			// value, and MoveStop halts the animation and footsteps.
			pathPosition = prevPathPos;
			MoveStop();
		}
	}
	
	public void MoveToPercentage(float Percentage)
	{
		targetPercentage = Percentage;
		// Direction follows the current position: a target of 0.7 from 0.3 moves forward, and a
		// target of 0.1 moves backward.
		forward = percentage < targetPercentage;
		StartMoving();
		PlayFootsteps();
	}
	
	public float GetPercentage()
	{
		return percentage;
	}
	
	public void MoveForward()
	{
		forward = true;
		targetPercentage = 1;
		StartMoving();
		PlayFootsteps();
	}
	
	public void MoveBackward()
	{	
		forward = false;
		targetPercentage = 0;
		StartMoving();
		PlayFootsteps();
	}
	
	public void MoveStop()
	{
		StopMoving();
		StopFootsteps();
	}
	
	public void PlayFootsteps()
	{
		// Stopping by name first keeps a single footstep loop; this works because the loop is also
		// started by name.
		StopCoroutine("FootSteps");
		StartCoroutine("FootSteps");
	}
	
	IEnumerator FootSteps()
	{
		while(moving)
		{
			if(audio.clip != currentFootstepSound)
			{
				audio.clip = currentFootstepSound;
			}
			audio.pitch = Random.Range(0.8f, 1.2f);
			audio.Play();
			float pauseTime = 0.0f;
			// Other states leave pauseTime at 0, which waits about one frame.
			if(actionState == ActionStates.WALK)
			{
				pauseTime = footstepWalkSpeed;
			}
			else if(actionState == ActionStates.RUN)
			{
				pauseTime = footstepRunSpeed;
			}
			yield return new WaitForSeconds(pauseTime);
		}
	}
	
	public void StopFootsteps()
	{
		audio.Stop();
	}
	
	public void PutOnPosition(float pathValue)
	{
		// Both position fields are set before placing, so later moves continue from here; the
		// camera follows when one is registered.
		percentage = pathValue;
		pathPosition = pathValue;
		PutOnPath (pathValue);
		if(cameraPathController != null)
		{
			cameraPathController.PutOnPosition(pathValue);
		}
	}
	
	public void Talk()
	{
		talking = true;
	}
	
	public void StopTalking()
	{
		if(talking)
		{
			characterAnimation.CrossFade(idleAnimation.name);
			talking = false;
		}
	}
	
	public void Walk()
	{
		ChangeActionState(ActionStates.WALK);
	}
	
	public void Run()
	{
		ChangeActionState(ActionStates.RUN);
	}
	
	public void LookUp()
	{
		characterAnimation.CrossFade(lookUp.name);
	}
	
	public void LookDown()
	{
		characterAnimation.CrossFade(lookDown.name);
	}
	
	public void AnimateMoveTo(Vector3 position)
	{
		// Clearing moving keeps Update from repositioning the object while iTween moves it
		// linearly at speed 2.
		moving = false;
		characterAnimation.CrossFade(walking.name);
		iTween.MoveTo(gameObject, iTween.Hash("position", position, "speed", 2, "easetype", "linear", "orienttopath", true, "looptype", iTween.LoopType.none));
	}
	
	public void OnTriggerEnter(Collider c)
	{
		if(c.tag == "FootstepVolume")
		{
			// Entering a tagged volume swaps the clip that the footstep loop plays; leaving any
			// tagged volume restores the default.
			currentFootstepSound = c.GetComponent<FootStepVolume>().footStepSound;
		}
	}
	
	public void OnTriggerExit(Collider c)
	{
		if(c.tag == "FootstepVolume")
		{
			currentFootstepSound = defaultFootstepSound;
		}
	}
}
