using UnityEngine;

/// <summary>
/// Also runs in the editor, so the rays move in edit mode.
/// </summary>
[ExecuteInEditMode]
public class GodRaysScript : MonoBehaviour
{
    Transform target;
    Vector3 basePosition;
    public float xAmplitude;
    public float yAmplitude;
    public float xAmplitudeDelta = 1;
    public float yAmplitudeDelta = 1;

	// Use this for initialization
	void Start () {
   	    target = gameObject.transform;
   	    basePosition = target.position;
	}
	
	// Update is called once per frame
	void Update () {
   	 
		// The sine terms are added to the start position, so the rays swing within the amplitude.
		Vector3 pos = basePosition;
        pos.x += xAmplitude * Mathf.Sin(xAmplitudeDelta * Time.time);
        pos.y += yAmplitude * Mathf.Sin(yAmplitudeDelta * Time.time);

        target.position = pos;
	}
}
