/*
 * Scrolls this object along local x by xDelta per second, and sets x back to minX once it reaches
 * maxX or below.
 */
using UnityEngine;

public class ConveyerBeltUnderwaterScene : MonoBehaviour {

	public float xDelta = -1;
	public float minX = 16.9f;
	public float maxX = -34;
	
	void Update ()
	{
		Vector3 pos = transform.localPosition;
		pos.x += xDelta*Time.deltaTime;
		if(pos.x <= maxX)
		{
			pos.x = minX;

		}
		
		transform.localPosition = pos;
	}

}
