using UnityEngine;

public class FootSteps : MonoBehaviour {
	
	public AudioSource footStep;
	
	// Use this for initialization
	void Start () {
		footStep.loop = false;
	}
	
	void OnTriggerEnter (Collider other) {
		footStep.Stop();
		// The int overload returns -3 to 2, so the pitch is a whole number and can be zero or
		// negative.
		footStep.pitch = Random.Range(-3, 3);
		footStep.Play();
		
	}
	
	void OnCollisionEnter() {
		footStep.Stop();
		footStep.pitch = Random.Range(-3, 3);
		footStep.Play();
	}
}
