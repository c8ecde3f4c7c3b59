/*
 * Rotates the transform each physics step by rotation, in degrees per second.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	public Vector3 rotation = new Vector3(0f, 0f, 0f);
	
	void FixedUpdate () {
		transform.Rotate(rotation * Time.deltaTime);
	}
}
