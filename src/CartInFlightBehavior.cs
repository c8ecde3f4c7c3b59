using UnityEngine;

public class CartInFlightBehavior : MonoBehaviour {	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each entry by a Player flips weightable. The Player object must carry cartBehavior.
	/// </summary>
	void OnTriggerEnter(Collider aCollider) {
		if(aCollider.tag == "Player") {
			if(!aCollider.gameObject.GetComponent<cartBehavior>().weightable) {
				aCollider.gameObject.GetComponent<cartBehavior>().weightable = true;
			} else {
				aCollider.gameObject.GetComponent<cartBehavior>().weightable = false;
			}
		}
	}
}
