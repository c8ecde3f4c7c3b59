/*
 * Runs in edit mode too: while attachToPath is set, it places this object and target at the same
 * percentage along two named iTween paths and turns this object to face target.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraEditorController : MonoBehaviour {
	
	private string path = "CameraPath";
	private string playerPath = "GnartPath";
	public GameObject target;
	public bool attachToPath = false;
	public float percentage;
	
	private void Update()
	{
		
		if(attachToPath) {
			iTween.PutOnPath(gameObject,iTweenPath.GetPath(path), percentage);
			iTween.PutOnPath(target,iTweenPath.GetPath(playerPath), percentage);
			transform.LookAt(target.transform.position);
		}
	}

}
