/*
 * While any key or touch is held, the object sinks toward minY; otherwise it rises toward maxY.
 */
using UnityEngine;

public class SwimmingFrogController : MonoBehaviour {

	private Transform target;
	public float deltaY = 1.0f;
	public float minY = 35f;
	public float maxY = 85;
	// Use this for initialization
	void Start () {
		target = gameObject.transform;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 targPos = target.position;
		if(Input.anyKey||Input.touchCount > 0)
		{
			// Speed is deltaY per second until the object is within 0.04 units of the bound, then
			// it scales down: 0.02 away gives 0.02 × 25 = 0.5, half speed.
			float distance = (minY - targPos.y) * 25.0f;
			distance = Mathf.Clamp01(Mathf.Abs(distance));
			targPos.y -= distance * deltaY * Time.deltaTime;
		}
		else
		{
		float distance = (maxY - targPos.y) * 25.0f;
		distance = Mathf.Clamp01(Mathf.Abs(distance));
		targPos.y += distance * deltaY * Time.deltaTime;
		}
		
		target.position = targPos;
	}
}
