/*
 * Moves the camera each frame. While not tweened, it eases toward the target plus cameraOffset,
 * pulled back in z by the target's speed, and looks at the target plus targetOffset. Once Tween is
 * called, it eases position and rotation toward the cameraPosition object until EndTween is
 * called.
 */
using UnityEngine;

public class cameraFollowScript : MonoBehaviour {

	public Transform target;
	public GameObject cameraPosition;
	private Vector3 savedPosition = new Vector3(0, 25, 25);
		
	public float smooth = 5.0f;
	
	private float offsetXAxis = 15;
	private float offsetZAxis = 30;
	public float offestY = 5;
	
	public Vector3 cameraOffset;
	public Vector3 targetOffset;
	
	public bool speedScaling = true;
	public float speedScalingClamp = 20;
	
	bool tweened = false;

	// Update is called once per frame
	void Update() {
		// early out for camera tweening
		if(!tweened)
  		{
			float scale = 1.0f;
			if(speedScaling)
				{
				// Speed 30 with clamp 20 pulls the camera 20 units back in z. With speedScaling
				// off, scale stays 1, so the pull-back is one unit.
				scale = target.rigidbody.velocity.magnitude;
				
				if(scale > speedScalingClamp)
					scale = speedScalingClamp;
				
				}
			
			transform.position = Vector3.Lerp (transform.position, target.position + cameraOffset - new Vector3(0, 0,  scale), Time.deltaTime * smooth);
		
			transform.LookAt(target.position + targetOffset);
 		}
	 	else
   		{
			transform.position = Vector3.Lerp(transform.position, cameraPosition.transform.position, Time.deltaTime * smooth);
			transform.rotation = Quaternion.Lerp(transform.rotation, cameraPosition.transform.rotation, Time.deltaTime * smooth);
  		}
	}
	
	
	public void Tween()
 	{
  		tweened = true;
 	}
 
	public void EndTween()
 	{
  		tweened = false;
 	}

}
