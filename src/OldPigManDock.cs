/*
 * Animates a character that loops along a named iTween path while a toothpick overlay is blended
 * in at random intervals. StartTalking works only once: it stops the walk, turns toward the gnart
 * and, when turned, greets and then talks over idle. FinishedTalking stops the tween and any
 * pending greeting follow-up. OpenGate walks to the gate position, turns toward lookToPosition and
 * idles. MoveGnart sends the gnart controller toward gnartMove.
 */
using UnityEngine;
using System.Collections;

public class OldPigManDock : MonoBehaviour 
{
	
	enum PigManStates
	{
		IDLE,
		WALKING,
		TALKING
	
	}
	
	PigManStates currentState;
	
	private Vector3[] path;
	public string pathName;
	
	public AnimationClip idle;
	public AnimationClip toothpick;
	public AnimationClip walking;
	public AnimationClip talking;
	public AnimationClip greeting;
	public AnimationClip looking;
	
	public GnartController gnart;
	
	/// <summary>
	/// This is set by the first StartTalking and never cleared, so later StartTalking calls do
	/// nothing.
	/// </summary>
	bool standing = false;
	
	public GameObject openGatePosition;
	public GameObject lookToPosition;
	public GameObject gnartMove;
	
	public float pigSpeed = 1.0f;

	void Start () 
	{
		path = iTweenPath.GetPath(pathName);
		currentState = PigManStates.IDLE;
		
		// Toothpick, looking and talking sit on layer 10 as additive overlays at half weight.
		// Talking starts at weight 0, so it adds nothing until it is cross-faded in.
		animation[toothpick.name].layer = 10;
		animation[toothpick.name].blendMode = AnimationBlendMode.Additive;
		animation[toothpick.name].wrapMode = WrapMode.Loop;
		animation[toothpick.name].enabled = true;
		animation[toothpick.name].weight = 0.5f;
		
		animation[looking.name].layer = 10;
		animation[looking.name].blendMode = AnimationBlendMode.Additive;
		animation[looking.name].wrapMode = WrapMode.PingPong;
		animation[looking.name].enabled = true;
		animation[looking.name].weight = 0.5f;
		
		animation[talking.name].layer = 10;
		animation[talking.name].blendMode = AnimationBlendMode.Additive;
		animation[talking.name].wrapMode = WrapMode.PingPong;
		animation[talking.name].enabled = true;
		animation[talking.name].weight = 0.0f;

		
		// StartWalking runs right after this, so its cross-fade to walking takes over from idle.
		StartIdle();
		StartCoroutine(RandomToothpick());
		StartWalking();
	}
	
	void StartIdle()
	{
		animation.CrossFade(idle.name);
	}
	
	void Update () 
	{
		switch(currentState)
		{
		case PigManStates.IDLE:
			break;
		case PigManStates.WALKING:
			break;
		case PigManStates.TALKING:
			break;
		}
	}
	
	IEnumerator RandomToothpick()
	{
		while(true)
		{
			// Waits 1 to 5 seconds between toothpick blends.
			float random = Random.Range(1f, 5f);
			yield return new WaitForSeconds(random);
			animation.Blend(toothpick.name);
		}
	}
	
	void StartWalking()
	{
		// looptype loop restarts the path when it ends, so the walk continues until the tween is
		// stopped.
		iTween.MoveTo(gameObject, iTween.Hash("path", path, "speed", pigSpeed, "easetype", "linear", "orienttopath", true,"looptype", iTween.LoopType.loop));
		animation.CrossFade(looking.name);
		// looking is on layer 10 and walking on the default layer. Cross-fading walking therefore
		// leaves looking playing.
		animation.CrossFade(walking.name);
		SwitchState(PigManStates.WALKING);
	}
	
	void StartTalking()
	{
		if(!standing)
		{
			animation.CrossFade(walking.name);
			iTween.Stop(gameObject);
			// The target uses the character's own y so the turn stays horizontal. StartGreeting is
			// called once the 1.5 s turn completes.
			iTween.LookTo(gameObject, iTween.Hash("lookTarget", new Vector3(gnart.transform.position.x, transform.position.y, gnart.transform.position.z), "time",1.5f,  "oncomplete", "StartGreeting" ));
			SwitchState(PigManStates.TALKING);
			standing = true;
		}
		
	}
	
	void StartGreeting()
	{
		animation.Stop(looking.name);
		animation.CrossFade(greeting.name);
		
		// The coroutine is started by name, so FinishedTalking can cancel it with StopCoroutine by
		// name.
		StartCoroutine("GreetingFinished", greeting.length);

	}
	
	IEnumerator GreetingFinished(float time)
	{
		yield return new WaitForSeconds(time);
		animation.CrossFade(talking.name);	
		// talking is on layer 10, so cross-fading idle afterwards does not fade it out. The
		// character talks over its idle pose.
		animation.CrossFade(idle.name);
	}
	
	void FinishedTalking()
	{
		// Stops only this object's tweens, and the greeting coroutine, started by name.
		iTween.Stop(gameObject);
		StopCoroutine("GreetingFinished");
		animation.Stop(talking.name);
		SwitchState(PigManStates.IDLE);
	
	}
	
	void SwitchState(PigManStates nextState)
	{
		currentState = nextState;
	}
	
	public void OpenGate()
	{
		// looptype none makes this a single move. On arrival, LooktTowardsScreen turns the
		// character, and its own oncomplete calls SetIdle.
		iTween.MoveTo(gameObject, iTween.Hash("position", openGatePosition.transform.position, "speed", pigSpeed, "easetype", "linear", "orienttopath", true, "looptype", iTween.LoopType.none, "oncomplete", "LooktTowardsScreen"));
		animation.CrossFade(walking.name);
		
	}
	
	public void LooktTowardsScreen()
	{
		iTween.LookTo(gameObject, iTween.Hash("lookTarget", lookToPosition.transform.position, "time",1.5f ,"oncomplete", "SetIdle"));
	}
	
	public void SetIdle()
	{
		animation.CrossFade(idle.name);
	}
	
	public void MoveGnart()
	{
		gnart.AnimateMoveTo(gnartMove.transform.position);
	
	}
}
