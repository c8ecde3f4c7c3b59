using UnityEngine;

public class BuoyBobbingScript : MonoBehaviour {
	
	//Buoyancy forces
	public Rigidbody target;
	public Transform centerOfmass;
	public float howHardToHit = 30;
	
	// Use this for initialization
	void Start () {
		//Adjust center of gravity
		if(centerOfmass==null) {
			// Without a marker, the centre of mass sits two units below the body's origin.
			target.centerOfMass = new Vector3(0,-2,0);
		} else 
			target.centerOfMass = target.transform.InverseTransformPoint(centerOfmass.position);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each call tips the body around x by howHardToHit.
	/// </summary>
	private void ButtonTrigger() {
		target.AddTorque(new Vector3(howHardToHit,0,0));
	}
}
