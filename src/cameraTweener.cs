using UnityEngine;

// Sou tweener normsal neh? tween da camera pra da view mais legal.

[RequireComponent(typeof(BoxCollider))]
public class cameraTweener : MonoBehaviour 
{
	public cameraFollowScript camera;
	public bool end = false;

	/// <summary>
	/// Only objects tagged "Player" switch the camera. The end flag decides whether this trigger
	/// enters or leaves the fixed view.
	/// </summary>
	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Player")
		{
			StartTween();
		}
	}
	
	private void StartTween()
	{
		if(!end)
			camera.Tween();
		else
			camera.EndTween();
	}
}
