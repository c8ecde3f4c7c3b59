using UnityEngine;

public class GodaController : MonoBehaviour {
	
	public GameObject startPosition;
	
	public SpriteText jellyCounterText;
	private int jellyCounter;

	// Use this for initialization
	void Start () {
		jellyCounterText.Text = "0";
		jellyCounter = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
			
		if(Input.GetMouseButton(0))
		{
			
			// The object's distance in z from the camera is passed as the depth argument for the
			// screen-to-world conversion, so the target stays in the object's plane.
			Vector3 screenPosition = Camera.mainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.mainCamera.transform.position.z ));
			// A Lerp factor of deltaTime closes about 1/60 of the gap per frame at 60 fps, so the
			// character trails the pointer.
			transform.position = Vector3.Lerp(transform.position,  screenPosition, Time.deltaTime);
		}
		else
		{
			// When released, the character drifts back to startPosition at the same rate.
			transform.position = Vector3.Lerp(transform.position, startPosition.transform.position, Time.deltaTime);
		}
	}
	
		
	void OnTriggerEnter(Collider c)
	{
		
		if(c.tag == "Jelly")
		{
			// A collider tagged "Jelly" must carry a JellyFish component, and this object needs an
			// AudioSource.
			JellyFish jelly = c.GetComponent<JellyFish>();
			
			audio.clip = jelly.GetAudioClip();
			audio.Play();
			
			jelly.Hit();
			
			jellyCounter++;
			jellyCounterText.Text = string.Empty + jellyCounter;
		}
		
	}
}
