/*
 * Moves this cloud each physics step along cloudDirection at cloudSpeedFactor per second, and
 * destroys it once lifeTime seconds have added up.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {

	public Vector3 cloudDirection = new Vector3(1.0f, 0.0f, 0.0f);
	public float cloudSpeedFactor = 1.0f;
	public float lifeTime = 1.0f;
	
	private float savedDeltaTime;
	
	// Use this for initialization
	void Start () {
		
		savedDeltaTime = 0.0f;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		gameObject.transform.position += cloudDirection * cloudSpeedFactor * Time.deltaTime;
		
		savedDeltaTime += Time.deltaTime;
		
		if(savedDeltaTime >= lifeTime)
		{
			Object.Destroy(gameObject);
		}
	}
}
