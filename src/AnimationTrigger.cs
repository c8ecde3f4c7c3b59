using UnityEngine;
using System.Collections;

/// <summary>
/// Triggers animations on a target object with the specified states/modifiers.
/// Derives from BaseTrigger.
/// </summary>
public class AnimationTrigger : BaseTrigger
{
	#region Public members

	/// <summary>
	/// The object that we're applying the animations to.
	/// </summary>
	public GameObject targetObject;
	
	/// <summary>
	/// The animations that we choose from.
	/// </summary>
	public string[] animations;
	
	/// <summary>
	/// Do we choose animations randomly?
	/// </summary>
	public bool randomAnimation;
	
	/// <summary>
	/// Disable this trigger if reach the end of the animation array?
	/// </summary>
	public bool disableOnLast;

	/// <summary>
	/// At the end of the animations return the target object to the default animation.
	/// </summary>
	public bool revertToDefault;
	
	/// <summary>
	/// Will the animations jump to the begining when we reach the end of the animation array?
	/// </summary>
	public bool loop;

	/// <summary>
	/// Wrap the current animation so it plays infinitely
	/// </summary>
	public bool wrapLoop;
	
	/// <summary>
	/// Play an animation which blends the specified animations together onto the blendOn animation
	/// </summary>
	public bool blendAll;
	
	/// <summary>
	/// An animation that will play on top of the blended animations
	/// </summary>
	public string blendOnAnimation;

	/// <summary>
	/// The animation component of the target object.
	/// </summary>
	private Animation targetAnimation;
	
	/// <summary>
	/// The default animation.
	/// </summary>
	private AnimationClip previousAnimClip;
	/// <summary>
	/// Disable this trigger while the animation plays.
	/// </summary>
	public bool disableWhilePlaying;
	
	/// <summary>
	/// The clip the PlayAnimation loop cross-fades to next. RandomAnimation or NextAnimation sets
	/// it, and during a pause it holds previousAnimClip. In blend mode BlendAllPlay sets it to the
	/// blendOnAnimation clip.
	/// </summary>
	private AnimationClip currentAnimClip;
	
	/// <summary>
	/// Index into animations. It starts at -1 so the first NextAnimation call lands on 0.
	/// </summary>
	private int currentAnimation;
	
	/// <summary>
	/// Is an animation sequence currently playing?
	/// </summary>
	private bool playAnimation;

	/// <summary>
	/// When the sequence reaches the last entry, wrapLoop is switched on. Nothing in this class
	/// switches it back off.
	/// </summary>
	public bool loopLast;
	
	/// <summary>
	/// Pause after the last animation.
	/// </summary>
	private bool defaultPause;
	
	/// <summary>
	/// Only read by RandomAnimation, which then alternates a random clip with a pause on the
	/// default clip.
	/// </summary>
	public bool pauseBetweenAnimations;
	
	/// <summary>
	/// The pause is Random.Range(lowerPauseTime, upperPauseTime). With 1 and 3 it can be any value
	/// from 1 to 3 seconds.
	/// </summary>
	public float upperPauseTime;
	
	public float lowerPauseTime;
	
	private float currentPause;
	
	/// <summary>
	/// Only animations[0] is reversed. Each start alternates direction, and the first start plays
	/// forward because ping starts false.
	/// </summary>
	public bool pingPong;
	
	/// <summary>
	/// True means the next start plays animations[0] backward.
	/// </summary>
	private bool ping;

	#endregion
	
	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="AnimationTrigger"/> class.
	/// </summary>
	public AnimationTrigger()
	{
	}
	
	#endregion
	
	#region Unity Methods

	/// <summary>
	/// Prepare this AnimationTrigger.
	/// </summary>
	protected override void Start()
	{
		// Animation state.
		playAnimation = false;
		
		// Get the animation component.
		targetAnimation = targetObject.GetComponent<Animation>();
		
		// If we can't get the animation on the target, it may be on a child instead.
		// If that's the case, attempt to get the animation within the children.
		if(targetAnimation == null)
		{
			targetAnimation = targetObject.GetComponentInChildren<Animation>();
		}
		
		// Get the current playing animation, so we can return this at the end.
		previousAnimClip = targetAnimation.clip;
		
		// Start at the default position.
		currentAnimation = -1;
		
		// In blend mode every listed state is configured once here, so BlendAllPlay only has to
		// start them.
		if(blendAll)
		{
			for(int i = 0; i < animations.Length; i++)
			{
				// Set the animations up
				// It is important that the layer is above the default layer, otherwise it will use the lowest layers weight value.
				//
				// For Example
				// Layer 11: Weight = 1.0f
				// Layer 10: Weight = 0.2f
				//
				// The resulting weight of both layers is 0.2f
				targetAnimation[animations[i]].layer = 10;
				// Additive states add their motion on top of blendOnAnimation instead of replacing
				// it.
				targetAnimation[animations[i]].blendMode = AnimationBlendMode.Additive;
				// The blend states loop so they keep running for as long as blendOnAnimation
				// plays.
				targetAnimation[animations[i]].wrapMode = WrapMode.Loop;
				targetAnimation[animations[i]].enabled = true;
				targetAnimation[animations[i]].weight = 1.0f;
			}
			
			// The blendOn animation loops as well.
			targetAnimation[blendOnAnimation].wrapMode = WrapMode.Loop;
		}
		
		// For STARTUP triggers base.Start runs Trigger, and so Do, right here, once the
		// Animation component above has been looked up.
		base.Start();
	}

	/// <summary>
	/// Starts every blend state first, then blendOnAnimation last.
	/// </summary>
	private void BlendAllPlay()
	{
		for(int i = 0; i < animations.Length; i++)
		{
			targetAnimation.Play(animations[i]);
		}
		
		// the wrapMode is controlled by this animation
		targetAnimation.Play(blendOnAnimation);
		currentAnimClip = targetAnimation[blendOnAnimation].clip;
	}
	#endregion
	
	#region Animation Controls

	/// <summary>
	/// Begins playing the mode of animation that has been selected by the inspector.
	/// </summary>
	private void RandomAnimation()
	{
		// Alternates between calls. After a random clip, the next call picks the default clip and
		// a new pause length.
		if(defaultPause && pauseBetweenAnimations)
		{
			// Default
			// Revert to the last animation played                
			currentAnimClip = previousAnimClip;
			
			// Get the pause time
			currentPause = Random.Range(lowerPauseTime, upperPauseTime);
			
			// Cleared so the following call picks a random clip again.
			defaultPause = false;
		}
		else
		{
			// Get a random number that scales to the animation array
			int randint = Random.Range(0, animations.Length);
			
			// Get the currently playing animation
			currentAnimClip = targetAnimation[animations[randint]].clip;
		
			// Do we need to pause after this animation?
			if(pauseBetweenAnimations) { defaultPause = true; }
		}
	}
	
	/// <summary>
	/// Start playing an animation or series of animations.
	/// </summary>
	private void StartAnimation()
	{
		// Guard against overlapping sequences: a trigger while a sequence is playing starts
		// nothing, so only one PlayAnimation loop runs.
		if(!playAnimation)
		{
			// We have started playing.
			playAnimation = true;
			
			// Choose random animation as long as its not the default.
			if(randomAnimation)
			{
				RandomAnimation();
			}
			else
			{
				if(pingPong)
				{
					if(ping)
					{
						// Starting at the clip's end with speed -1 plays it from end to start.
						targetAnimation[animations[0]].time = targetAnimation[animations[0]].length;
						targetAnimation[animations[0]].speed = -1;
					}
					else
					{
						targetAnimation[animations[0]].time = 0;
						targetAnimation[animations[0]].speed = 1;
					}
					
					ping = !ping;
				}
				
				// Go through the list of animations as long as there are some left.
				NextAnimation();
			}
			
			StartCoroutine("PlayAnimation");
		}
	}
	
	/// <summary>
	/// Animates the game objects connected.
	/// </summary>
	private IEnumerator PlayAnimation()
	{
		while(playAnimation)
		{
			// EndOfAnimation is started on every pass, so a frozen input is released after each
			// clip's length.
			targetAnimation.CrossFade(currentAnimClip.name);
			StartCoroutine(EndOfAnimation(currentAnimClip.length));
			
			// With wrapLoop the clip is cross-faded once and the loop ends at once. The state's
			// Loop wrap mode keeps it playing.
			if(!wrapLoop)
			{
				if(!defaultPause)
				{
					// Wait for the animation to end
					yield return new WaitForSeconds(currentAnimClip.length);
				}
				else
				{
					// Wait for the pause
					yield return new WaitForSeconds(currentPause);
				}
				
				// Loop through all the animations if true and we have played the max amount of animations.
				if(loop)
				{
					// With loop the sequence never ends by itself. Only StopAnimations,
					// disableOnLast or a wrapLoop clip ends it.
					if(randomAnimation)
					{
						RandomAnimation();
					}
					else
					{
						NextAnimation();
					}
				}
				else
				{       
					// Revert back to the last animation.
					if(previousAnimClip != null && revertToDefault)
					{
						// The return to the default clip only happens when loop is off.
						targetAnimation.CrossFade(previousAnimClip.name);
					}
					
					// The animation has completed.
					playAnimation = false;
				}
			}
			else
			{
				playAnimation = false;
			}
		}
	}
	
	/// <summary>
	/// Loops through the next animation.
	/// </summary>
	private void NextAnimation()
	{
		// Pick the next animation from the list.
		currentAnimation++;
		
		// When we reach the end of the array, loop back to the begining of the array.
		if(currentAnimation >= animations.Length)
		{
			// Reached one past the last entry: with 3 animations, this is the fourth call. The
			// clip picked below is never played, because both callers check playAnimation before
			// playing.
			if(disableOnLast)
			{
				Disable();
				playAnimation = false;
			}
			
			// Return to the first animation.
			currentAnimation = 0;
		}
		
		// Get the animation clip so we can find out how long the clip runs for.
		currentAnimClip = targetAnimation[animations[currentAnimation]].clip;
		
		// For example, with 3 animations this matches index 2.
		if(loopLast && currentAnimation == animations.Length - 1)
		{
			wrapLoop = true;
		}
		
		if(wrapLoop)
		{
			// The state repeats by itself because PlayAnimation stops waiting once wrapLoop is
			// set.
			AnimationState animationState = targetAnimation[animations[currentAnimation]];
			animationState.wrapMode = WrapMode.Loop;
		}
	}
	#endregion
	
	#region BaseTrigger implementations

	/// <summary>
	/// Disable comes first so BaseTrigger ignores triggers while the clip plays.
	/// </summary>
	protected override void Do()
	{
		if(disableWhilePlaying)
		{
			Disable();
		}
		
		if(!blendAll)
		{
			StartAnimation();
		}
		else
		{
			BlendAllPlay();
		}
		
		if(disableWhilePlaying)
		{
			// Re-enabled after the length of the first clip chosen (in blend mode the blendOnAnimation
			// clip), not of the whole sequence, unless oneShot.
			StartCoroutine(DelayActivate(currentAnimClip.length));
		}
	}
	
	private IEnumerator DelayActivate(float time)
	{
		yield return new WaitForSeconds(time);
		
		if(!oneShot) { Activate(); }
	}
	#endregion
	
	#region Specialized commands

	/// <summary>
	/// External method used to stop any animations currently playing.
	/// </summary>
	public void StopAnimations()
	{
		// Stop the sequence; a pending EndOfAnimation or DelayActivate still releases the input and
		// re-enables the trigger.
		StopCoroutine("PlayAnimation");
	
		if(revertToDefault)
		{
			targetAnimation.CrossFade(previousAnimClip.name);
		}
		
		playAnimation = false;
	}
	
	/// <summary>
	/// Releases the input pause that AddedEffect set when freezeInput is on.
	/// </summary>
	public IEnumerator EndOfAnimation(float length)
	{
		yield return new WaitForSeconds(length);
		
		if(freezeInput)
		{
			(GameManager.Instance.GetObject(typeof(InputManager)) as InputManager).SetPause(false);
		}
	}
	#endregion
}
