/*
 * Trigger puts the character controller and the camera path controller at the same pathValue so
 * the two stay in step.
 */
using UnityEngine;

public class AfterHedghogCutScene : MonoBehaviour 
{
	public GnartController gnartController;
	public CameraPathController cameraController;
	public float pathValue;
		
	public void Trigger()
	{
		gnartController.PutOnPosition(pathValue);
		cameraController.PutOnPosition(pathValue);
	}
}
