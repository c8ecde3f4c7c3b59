/*
 * Keeps the screen in whichever landscape orientation the device reports, checking every frame for
 * a change.
 */
using UnityEngine;

public class OrientationManager : MonoBehaviour {
	private DeviceOrientation m_eOrientation;
	
	// Use this for initialization
	void Start () {
		FlipOrientation();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_eOrientation != Input.deviceOrientation)
		{
			FlipOrientation();
		}
	}
	
	void FlipOrientation()
	{
		// Stored before the checks, so portrait, face-up or unknown readings leave the screen as
		// it is and are not rechecked each frame.
		m_eOrientation = Input.deviceOrientation;
		
		if(m_eOrientation == DeviceOrientation.LandscapeRight)
		{
			if(Screen.orientation != ScreenOrientation.LandscapeRight)
			{
				Screen.orientation = ScreenOrientation.LandscapeRight;
			}
		}
		else if(m_eOrientation == DeviceOrientation.LandscapeLeft)
		{
			if(Screen.orientation != ScreenOrientation.LandscapeLeft)
			{
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
		}
	}
}
