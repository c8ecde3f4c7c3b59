using UnityEngine;

public class FootSteps : MonoBehaviour {
	
	public AudioSource footStep;
	
	// Use this for initialization
	void Start () {
		footStep.loop = false;
	}
	
	void OnTriggerEnter (Collider other) {
		footStep.Stop();
		// A pitch between 0.8 and 1.2, as Gnart's own steps, so repeated steps do not sound identical.
		footStep.pitch = Random.Range(0.8f, 1.2f);
		footStep.Play();
		
	}
	
	void OnCollisionEnter() {
		footStep.Stop();
		footStep.pitch = Random.Range(0.8f, 1.2f);
		footStep.Play();
	}
}
