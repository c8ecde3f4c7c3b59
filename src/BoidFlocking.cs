/*
 * Steers one flock member toward its controller's flock center, flock velocity and target, with
 * random jitter, every 0.3 to 0.5 seconds, and turns it each physics step to face along its
 * velocity.
 */
using UnityEngine;
using System.Collections;

public class BoidFlocking : MonoBehaviour
{
	#region Variables
	
	internal BoidController controller;
	
	#endregion
	
	#region Methods
	
	IEnumerator Start ()
	{
		// Runs for the object's whole life; until controller is set, each pass only waits.
		while (true) {
			if (controller) {
				rigidbody.velocity += steer () * Time.deltaTime;
				
				// Normalize if needed after the steering modifies the velocity
				float speed = rigidbody.velocity.magnitude;
				if (speed > controller.maxVelocity) {
					rigidbody.velocity = rigidbody.velocity.normalized * controller.maxVelocity;
				} else if (speed < controller.minVelocity) {
					// A zero velocity stays zero here, because its normalized vector is zero.
					rigidbody.velocity = rigidbody.velocity.normalized * controller.minVelocity;
				}
			}
			float waitTime = Random.Range (0.3f, 0.5f);
			yield return new WaitForSeconds (waitTime);
		}
	}
	
	void FixedUpdate ()
	{
		transform.LookAt (rigidbody.velocity + transform.position);
	}
	
	Vector3 steer ()
	{
		
		Vector3 randomize = new Vector3 ((Random.value * 2) - 1, (Random.value * 2) - 1, (Random.value * 2) - 1);
		
		randomize.Normalize ();
		
		randomize *= controller.randomness;
		
		Vector3 centerSteer = (controller.flockCenter - transform.localPosition);
		Vector3 velocitySteer = (controller.flockVelocity - rigidbody.velocity);

		Vector3 followSteer = (controller.target.localPosition - transform.localPosition);

		// The follow term weighs twice as much as the center and velocity terms, and randomize has
		// length controller.randomness.
		return (centerSteer + velocitySteer + followSteer * 2 + randomize);
	}
	
	#endregion
}
