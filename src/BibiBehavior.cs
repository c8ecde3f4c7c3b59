using System;
using UnityEngine;


/// <summary>
/// Hovers Bibi at an offset from Gnart. It bobs on y and x, with smaller swings while Gnart moves.
/// </summary>
public class BibiBehavior : MonoBehaviour
{
    public Transform bibiTransform;                 // reference to the Gane Object's Transform
    public Rigidbody gnartRigidbody;			    // reference to Gnart

	public Vector3 bibiOffset = new Vector3(0.0f, 0.0f, 0.0f ); // offset
	
	public float idleAmplitude = 1.0f;                // how far should Bibi fly during it's idle state (transform.position.y)
	public float movingAmplitude = 0.5f;              // same just for when the Player's moving
	public float deltaAmplitude = 1.0f;               // the amplitude "delta" factor
	
	public float idleXAmplitude = 0.2f;                // same as y only for the x axis
	public float movingXAmplitude = 0.05f;              
	public float deltaXAmplitude = 5.0f;               
	
	public float moveSpeed = 1.0f;                	// movement speed (slow or fast can be desieable)

	private float currentXAmplitude;
	private float currentAmplitude;                 // our variable for processing the active amplitude
	
	private bool gnartIsMoving = true;              // say's if Gnart is currently moving or not
	
	private Vector3 desieredPosition;
	
	private void Start()
	{
		currentXAmplitude = idleXAmplitude;
		currentAmplitude = idleAmplitude;	
	}
	
	private void FixedUpdate()
	{
		CalculateCurrentAmplitude();
	
		Vector3 currentPos = bibiTransform.position;
		// The offset is in Gnart's local space, so it turns with him.
		Vector3 tempDesieredPosition = gnartRigidbody.transform.position + gnartRigidbody.transform.TransformDirection(bibiOffset);
        
		// The bob is added to the target, not the current position, so no step's offset carries
		// into the next and the swing stays within the amplitude.
		tempDesieredPosition.y += this.currentAmplitude * Mathf.Sin( (Time.time * this.deltaAmplitude));
		tempDesieredPosition.x += this.currentXAmplitude * Mathf.Sin( (Time.time * this.deltaXAmplitude));
		
		// rotate Bibi
		transform.LookAt(new Vector3(gnartRigidbody.transform.position.x, tempDesieredPosition.y, gnartRigidbody.transform.position.z));
		
        // t is deltaTime times moveSpeed. A 0.02 s step at speed 1 closes 2% of the gap.
        bibiTransform.position = Vector3.Lerp ( currentPos, tempDesieredPosition, Time.deltaTime*moveSpeed) ;
	}
	
	void CalculateCurrentAmplitude()
	{
		// Speeds of 0.02 or less count as standing still.
		if(gnartRigidbody.velocity.magnitude > 0.02f)
		{
			gnartIsMoving = true;
			
			// Amplitudes move 1 unit per second toward their limit. Idle 1.0 down to moving 0.5
			// takes 0.5 s.
			this.currentAmplitude -= Time.deltaTime;
			if(this.currentAmplitude <= this.movingAmplitude)
				this.currentAmplitude = this.movingAmplitude;
				
			currentXAmplitude -= Time.deltaTime;
			if(this.currentXAmplitude <= this.movingXAmplitude)
				this.currentXAmplitude = this.movingXAmplitude;
		}
		else
		{
			gnartIsMoving = false;
			
			this.currentAmplitude += Time.deltaTime;
			if(this.currentAmplitude >= this.idleAmplitude)
				this.currentAmplitude = this.idleAmplitude;
				
			currentXAmplitude += Time.deltaTime;
			if(this.currentXAmplitude >= this.idleXAmplitude)
				this.currentXAmplitude = this.idleXAmplitude;
		}
	}
}
