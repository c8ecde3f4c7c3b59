using UnityEngine;

// Animation script for the mole cart. The cart animation has to be played with the rigidbody speed

public class cartAnimationController : MonoBehaviour {
	
	public Rigidbody target;
	
	private float savedAnimationSpeed;
	
	public bool pause = false;
	
	public AnimationClip cartClip;
	public AnimationClip characterClip;
	
	public Animation cart;
	public Animation character;	
	
	private AnimationState stateCart;
	private AnimationState stateCharacter;
	
	private float animationConstant = 0.1f;

	// Use this for initialization
	void Start () 
	{
			stateCart = cart[cartClip.name];
			stateCharacter = character[characterClip.name];
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Speed 0 freezes both clips on their current frame instead of stopping them.
		if(pause)
		{
			stateCart.speed = 0;
			stateCharacter.speed = 0;
			
			return;		// if the game is paused, we don't need to continue the animaton
		}
		
		// 0.1 animation speed per unit/s of cart speed. At 10 units/s the clips play at normal
		// speed, and from 20 units/s up they stay at 2x.
		savedAnimationSpeed = animationConstant * target.velocity.magnitude;
		

		if(savedAnimationSpeed >= 2)
			savedAnimationSpeed = 2;		// clamp animation speed to a maximum
		
		stateCart.speed = savedAnimationSpeed;
		stateCharacter.speed = savedAnimationSpeed;	

	}
}
