/*
 * Drives the cart's rigidbody each physics step with a constant light downward force and a push
 * along its -right axis. While the mouse button is held and weightable is set, it adds a strong
 * extra downward force and pauses the cart animation. After forward speed first passes minSpeed,
 * velocity is eased back up whenever it drops below minSpeed, except while airborne. Leaving a
 * Ground trigger marks the cart airborne, and CounterRotate then applies torque to turn it
 * upright.
 */
using UnityEngine;
using System.Collections;

public class cartBehavior : MonoBehaviour {

	public Rigidbody target;
	
	public ParticleEmitter particles;
	public GameObject emitterPoint;
	
	public bool weightable = true;
	
	public cartAnimationController aniController;
	
	public float forwardForce = 15.0f;
	public float speedRight = 300;
	
	public float lightForce = -200;
	public float strongForce = -880;
	
	Vector3 downForce;
	
	bool starting = true;
	
	public float maxSquareVelocity = 15000;
	
	float counterRotateRange = Mathf.PI/10.0f;
	bool applyTorque = false;
	
	//AUDIO
	public AudioSource sparkSound;
	public AudioSource cartSound;
	
	float savedMass = 1;
	
	public float minSpeed = 25;

	public float particleImpactThreshold = 50;	// How hard does it has to be hit to play the effect?


	void Awake ()
	{
		particles.emit = false;										// Set the wheel sparks particle effect to false
		downForce = new Vector3 (0, strongForce, 0);	

		}
	
	void Start ()
	{
		if(cartSound != null)
		{
			cartSound.Play();	
		}
		
	}
	
	void FixedUpdate () 
	{
		CounterRotate();	// Rotate the cart to it's left and right direction

		Vector3 force = new Vector3(0, lightForce, 0);
		
		
		if(Input.GetMouseButtonDown(0))
			aniController.pause = true;
		
		// add a strong force down, making the cart faster (cart + rider)
		if (Input.GetMouseButton(0) && weightable)
		{	
			force += downForce;
			aniController.pause = true;
			
			}
		if(!Input.GetMouseButton(0))
			aniController.pause = false;
		else
		{
			if(Input.GetMouseButtonUp(0))
			aniController.pause = false;
		}
		
		
 		
		Vector3 forwardDirection = -gameObject.transform.right;		
		// This is a component-wise product, not a projection. Velocity (10, 0, 0) with direction
		// (-1, 0, 0) gives (-10, 0, 0), magnitude 10.
		Vector3 forwardVelocity = new Vector3(target.velocity.x*forwardDirection.x, target.velocity.y*forwardDirection.y, target.velocity.z*forwardDirection.z);
		
		// Pitch runs from -1 at rest to 2 at forward speed 80. Lerp clamps its fraction, so faster
		// speeds stay at 2.
		if(cartSound != null)
			cartSound.pitch = Mathf.Lerp(-1, 2, forwardVelocity.magnitude/80);
		
		if(starting)
		{
			if(forwardVelocity.magnitude > minSpeed)
				starting = false;
		}
		
		else
		{
			// applyTorque is true only between leaving and re-entering a Ground trigger, so the
			// minimum speed is enforced only on the track.
			if(!applyTorque)
			{
				if(forwardVelocity.magnitude < minSpeed)
				{
					forwardVelocity = forwardDirection * minSpeed;
					
					target.velocity = Vector3.Lerp(target.velocity, forwardVelocity, Time.deltaTime * 5.0f);
				}
			}
		}
			
		force += forwardDirection * speedRight;
		target.AddForce(force);
	}
	
	void CounterRotate()
	{
		// A roll between 140 and 220 degrees, roughly upside down, snaps z to 0 and stops all
		// spin.
		if(target.transform.localEulerAngles.z > 140)
		{
			if(target.transform.localEulerAngles.z < 220)
			{
				target.transform.localEulerAngles = new Vector3(target.transform.localEulerAngles.x, target.transform.localEulerAngles.y, 0);
  				target.rigidbody.angularVelocity = Vector3.zero;
			}
		}

		if(applyTorque)
		{
			if(target.transform.localEulerAngles.z < 320 && target.transform.localEulerAngles.z > 180)
			{
	 
 				target.rigidbody.angularVelocity = Vector3.zero;
  				// For a roll between 180 and 320, z = 260 gives a fraction of 80/320 = 0.25, so
  				// the torque is -8000 + 5000 * 0.25 = -6750.
  				target.rigidbody.AddTorque(new Vector3(0, 0, Mathf.Lerp(-8000, -3000, (target.transform.localEulerAngles.z - 180)/320)));
	  
	 			
 			}
  			else if(target.transform.localEulerAngles.z > 40 && target.transform.localEulerAngles.z < 180 )
			{
	   			
					target.rigidbody.angularVelocity = Vector3.zero;
  					target.rigidbody.AddTorque(new Vector3(0, 0, Mathf.Lerp(3000, 8000, (target.transform.localEulerAngles.z - 40)/180)));
  			
	 			
 			}
		}

	}
	
	void Restart()
	{	
		target.position = new Vector3(45, 4, 0);
  		target.rigidbody.velocity = Vector3.zero;
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		if ( collision.impactForceSum.magnitude > particleImpactThreshold ) 
			{
			}
		
		
	}
	
	
	IEnumerator Spark () 
	{
		if ( sparkSound != null ) 
			{
				sparkSound.Play();	// Play spark sound if it is set
			}
		
		particles.emit = true;		// Emit the spark effect
		yield return new WaitForSeconds (0.5f);
		particles.emit = false;		// and stop
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Ground")
			applyTorque = false;
	}
	void OnTriggerExit(Collider c)
	{
		if(c.tag == "Ground")
			applyTorque = true;
	}
}
