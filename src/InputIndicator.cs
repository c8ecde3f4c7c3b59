/*
 * Shows particle feedback for mouse or touch input while time runs. A trail follows the pointer
 * during a press, and a release before tapToHoldThreshold seconds also plays a one-shot tap burst.
 * Each press makes its own emitter, destroyed shortly after release.
 */
using UnityEngine;

public class InputIndicator : MonoBehaviour
{
	public ParticleEmitter particleHoldPrefab;
	public ParticleEmitter particleTapPrefab;

	private ParticleEmitter inputIndicatorTap;
	private ParticleEmitter inputIndicatorHold;

	public Camera cameraToIndicateOn;

	public float tapToHoldThreshold = .2f;

	private float currentTimer;

	private bool holding = false;
	private bool thresholdReached = false;

    void Start()
    {
		
    }

	// Update is called once per frame
	void Update ()
	{
		if(Time.timeScale!=0)
		{
			if (Input.GetMouseButtonDown (0))
			{
				inputIndicatorHold = Instantiate (particleHoldPrefab) as ParticleEmitter;
				
				inputIndicatorHold.emit = true;
				thresholdReached = false;
				currentTimer = 0;
			}
			
			if (Input.GetMouseButton (0))
			{
				// Input.mousePosition has z 0, so 100 is added to place the particles in front of
				// the camera.
				inputIndicatorHold.transform.position = cameraToIndicateOn.ScreenToWorldPoint (Input.mousePosition) + new Vector3 (0, 0, 100);
	
				if(!thresholdReached)
				{
					currentTimer += Time.deltaTime;
					if(currentTimer >= tapToHoldThreshold)
					{
						currentTimer = 0;
						thresholdReached = true;
					}
				}
			}
	
			
			if (Input.GetMouseButtonUp (0))
			{
				inputIndicatorHold.emit = false;
				Destroy (inputIndicatorHold.gameObject, 1.5f);
				
				// thresholdReached stays false only for presses shorter than tapToHoldThreshold,
				// so only those count as taps.
				if(!thresholdReached)
				{
					inputIndicatorTap = Instantiate (particleTapPrefab) as ParticleEmitter;
					inputIndicatorTap.transform.position = cameraToIndicateOn.ScreenToWorldPoint (Input.mousePosition) + new Vector3 (0, 0, 100);
					inputIndicatorTap.emit = true;
					inputIndicatorTap.Emit();
					inputIndicatorTap.emit = false;
	
					Destroy (inputIndicatorTap.gameObject, 1);
				}
			}
		}
		
	}
}
