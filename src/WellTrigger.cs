using UnityEngine;

public class WellTrigger : MonoBehaviour {
	public TextureAnimator[] targets;
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// Any collider that enters starts all target scrolls; further entries change nothing.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		foreach(TextureAnimator t in targets)
		{
			t.disabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
