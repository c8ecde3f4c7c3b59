/*
 * After Activate runs, pushes the rigidbody toward negative x every physics step, and a positive
 * selfDestruct destroys the object that many seconds later.
 */
using UnityEngine;

public class AddForce : MonoBehaviour {
	public float selfDestruct;
	public bool activated;
	
	void Start () {
		
	}
	
	void FixedUpdate () 
	{
		if(activated)
		{
			gameObject.rigidbody.AddForce(-5f,0f,0f);
		}
	}
	
	private void Activate()
	{
		activated = true;
		
		if(selfDestruct > 0f)
		{
			Destroy(gameObject,selfDestruct);	
		}
	}
}
