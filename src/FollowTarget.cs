/*
 * On each physics step, eases this object toward followTransform's position plus an offset in the
 * target's local axes, and eases its rotation toward the target's rotation.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour 
{
	public Transform followTransform;
	private Vector3 goalPos;
	
	public Vector3 offset = new Vector3(0.0f, 2.5f, 0.0f);
	public float moveSpeed = 1.0f;
	public float turnSpeed = 1.0f;

	private void FixedUpdate()
	{
		// TransformDirection turns the offset with the target, so the default 2.5 units up stays
		// along the target's own up axis.
		goalPos = followTransform.position + followTransform.TransformDirection(offset);
		// Each step covers a fraction of the remaining gap. With a 0.02 s step and moveSpeed 1 it
		// closes 2%, so the motion slows as it nears the goal.
		transform.position = Vector3.Lerp(transform.position, goalPos, Time.deltaTime  * moveSpeed);
		// Rotation eases by the turnSpeed factor.
		transform.rotation = Quaternion.Lerp(transform.rotation, followTransform.rotation, Time.deltaTime * turnSpeed);
	}
}
