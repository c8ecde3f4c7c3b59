/*
 * Turns this object each frame, after Update, toward the flock center offset by the controller's
 * position.
 */
using UnityEngine;

public class BoidWatcher : MonoBehaviour
{
	#region Variables
	
	public BoidController boidController;
	
	#endregion 
	
	#region Methods

	
	void LateUpdate ()
	{
		if (boidController) {
			transform.LookAt (boidController.flockCenter + boidController.transform.position);
		}
	}
	
	#endregion
}
