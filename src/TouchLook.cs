/*
 * Rotates this object relative to its starting local rotation in response to mouse drags or
 * single-finger touch moves. Yaw and pitch angles accumulate, scaled by sensitivity and clamped to
 * their ranges. After timeBeforeAnimationStart seconds without input, both angles ease back toward
 * zero, returning the view to where it began. Each update rebuilds the rotation from
 * originalRotation, which Start records.
 */
using UnityEngine;

public class TouchLook : MonoBehaviour {
    //
    // VARIABLES
    //
	
	public float sensitivityX = 15F;
	public float sensitivityY = 15F;
	
	/// <summary>
	/// These limits are in degrees. On X, ±360 allows a full turn either way, while Y is limited to
	/// 60 degrees each side.
	/// </summary>
	public float minimumX = -360F;
	public float maximumX = 360F;
	
	public float minimumY = -60F;
	public float maximumY = 60F;
	
	float rotationX = 0F;
	float rotationY = 0F;

	private Quaternion originalRotation;
	
	private Vector3 savedPosition = Vector3.zero;
	/// <summary>
	/// Seconds since the last input. Easing back begins once this reaches timeBeforeAnimationStart,
	/// 0.8 s.
	/// </summary>
	private float savedDeltaTime = 0;
	private float timeBeforeAnimationStart = 0.8f;
	private bool animateBackToOrigin = false;
	/// <summary>
	/// Seconds since easing back began. It is the Lerp factor, so the angles reach zero once it
	/// hits 1.
	/// </summary>
	private float animationSavedDeltaTime = 0;
	
	// UPDATE
	void Update ()
	{
	
	
		// The idle timer resets while the mouse is held and on each touch move.
		savedDeltaTime += Time.deltaTime;
		
		// Saving the press position here stops the first held frame from jumping by the distance
		// moved since the previous click.
		if(Input.GetMouseButtonDown(0))
		{				
			savedPosition = Input.mousePosition;
			savedDeltaTime = 0;
			animationSavedDeltaTime = 0;
		}
		
		if(Input.GetMouseButton(0))
		{
			savedDeltaTime = 0;
			// Measured from the last frame's pointer position, so a 10 px drag adds 10 ×
			// sensitivityX degrees once.
			Vector2 deltaPos = new Vector2(Input.mousePosition.x - savedPosition.x, Input.mousePosition.y - savedPosition.y);
			savedPosition = Input.mousePosition;
			
			rotationX += deltaPos.x  * sensitivityX;			
			rotationY += deltaPos.y * sensitivityY;
			
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			
			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			
			// The yaw is applied around up first, and then the pitch around the yawed left axis,
			// both on top of originalRotation.
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		}
		
		if(Input.touchCount > 0)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				savedDeltaTime = 0;
				animationSavedDeltaTime = 0;
				
				// The touch delta is negated, so a finger turns the view the opposite way to a
				// mouse drag in the same direction.
				Vector2 deltaPos = -Input.GetTouch(0).deltaPosition;
			
				rotationX += deltaPos.x  * sensitivityX;			
				rotationY += deltaPos.y * sensitivityY;
				
				rotationX = ClampAngle (rotationX, minimumX, maximumX);
				rotationY = ClampAngle (rotationY, minimumY, maximumY);
				
				Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
				Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
				
				transform.localRotation = originalRotation * xQuaternion * yQuaternion;
			}
		}
		
		// At 60 fps, 0.1 s into easing back the factor is about 0.1, so that frame pulls each
		// angle roughly 10% of the way to zero. The pull grows stronger each frame.
		if(savedDeltaTime >= timeBeforeAnimationStart)
		{
			animationSavedDeltaTime += Time.deltaTime;
			rotationX = Mathf.Lerp(rotationX, 0, animationSavedDeltaTime);
			rotationY = Mathf.Lerp(rotationY, 0, animationSavedDeltaTime);
			
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			
			Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			
			transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		
		}
		
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
		
		// Start runs before the first Update, so every later rotation is built on the pose the
		// object starts with.
		originalRotation = transform.localRotation;
	}
	
	
	/// <summary>
	/// Wraps the angle once by 360 when it lies outside -360..360, then clamps it to min..max. For
	/// example, 400 becomes 40 and stays 40 with max 60, while 100 with max 60 becomes 60.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		
		return Mathf.Clamp (angle, min, max);
	}
}
