using UnityEngine;
using System.Collections;

public class Wheels : MonoBehaviour 
{
	
		public AudioSource sparkSound;
		
		public ParticleEmitter particles;	// The sparks from the wheel hitting on the ground
		
		Vector3 fixedPosition;				// Set it's local poisition to the beginning so it doesn't
											// move when it hits the ground
		public float particleImpactThreshold = 50;	// How hard does it has to be hit to play the effect?

	void Start ()
	{
		fixedPosition = transform.localPosition;	
	}
	
	/// <summary>
	/// Runs after physics and animation each frame, so any shove the wheel took from a collision is
	/// undone before the frame is drawn.
	/// </summary>
	void LateUpdate()
	{
		transform.localPosition = fixedPosition;	// Fix it's position
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		// Only hits harder than particleImpactThreshold throw sparks; lighter bumps do nothing.
		if ( collision.impactForceSum.magnitude > particleImpactThreshold ) 
			{
				StartCoroutine( Spark() );  	// Show sparks
			}
		
		
	}
	
	IEnumerator Spark () 
	{
		if ( sparkSound != null ) 
			{
				sparkSound.Play();	// Play spark sound if it is set
			}
		
		particles.emit = true;		// Emit the spark effect
		// Every qualifying hit starts its own coroutine, so the first one to finish turns emission
		// off for all of them.
		yield return new WaitForSeconds (0.5f);
		particles.emit = false;		// and stop
	}
}
