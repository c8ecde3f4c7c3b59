/*
 * Moves the camera along an iTween path at the fraction the GnartController reports, and lets
 * input drag it ahead of or behind that point by an offset. Drags arrive through DragCamera and
 * finish with PauseDrag or ForceReturn. LateUpdate then waits timeBeforeMove seconds while paused,
 * glides the camera back to the player and calls EndDrag, which notifies the InputManager fetched
 * in Start. Activate, Disable and Toggle gate all of the work in LateUpdate.
 */
using UnityEngine;

public class CameraPathController : MonoBehaviour {
	
	private bool running = true;
	public float cameraDraggingValue = 7f;
	public float lowestCameraMoveSpeed = 0.1f;
	public float highestcameraMoveSpeed = 1f;
	private float cameraSpeed = 0.5f;
	/// <summary>
	/// Seconds a paused drag holds before the camera starts returning.
	/// </summary>
	private float timeBeforeMove = 1.5f;
	
	//Path Settings
	public string m_sStartPath = "CameraPath";
	private string m_sCurrentPath;
	
	//Look at Target
	private GameObject m_LookTarget;
	public GnartController m_GnartController;
	
	//Camera Path
	private Vector3[] cameraPath;
	
	//Offset
	private float totalOffset;
	/// <summary>
	/// The camera's path fraction minus the player's while dragging; it is kept at or below zero
	/// when movingBackForward is set, and at or above zero otherwise.
	/// </summary>
	private float currentOffset;
	
	//Dragging
	private bool dragging = false;
	private bool pauseDrag = false;
	private float currentTimer;
	private bool movingBack;
	/// <summary>
	/// Set from the sign of the first drag length: true means the camera was dragged behind the
	/// player and returns forward.
	/// </summary>
	private bool movingBackForward;
	private bool checkEndDrag;
	
	private float startOffset;
	private float currentPercentage;

	private InputManager inputManager;
	private bool bufferFlag;
	
	void Awake()
	{
		GameManager.Instance.LinkMe(this);
		m_LookTarget = m_GnartController.gameObject;

		//Set to current path
		m_sCurrentPath = m_sStartPath;
		cameraPath = iTweenPath.GetPath(m_sCurrentPath);
		
	}
	 
	// Use this for initialization
	void Start () {
		inputManager = GameManager.Instance.GetObject(typeof(InputManager)) as InputManager;
	}
	
	/// <summary>
	/// Called after all Update functions have been called.
	/// </summary>
	void LateUpdate() {

		if (running) {
			//Look at player
			transform.LookAt (m_LookTarget.transform.position);

			if (!dragging) 
			{
				//Set camera positions
				Vector3 oldPosition = transform.position;
				
				currentPercentage = m_GnartController.GetPercentage();
				iTween.PutOnPath(gameObject, cameraPath, currentPercentage);
				// The main camera's rotation comes from the path's rotation points at the same
				// fraction.
				Camera.mainCamera.gameObject.transform.eulerAngles =iTween.PointOnPath(iTweenPath.GetRotations (m_sCurrentPath), currentPercentage);		
			}
			else if(!movingBack)
			{
				if(!pauseDrag)
				{
					currentPercentage = m_GnartController.GetPercentage()+currentOffset;
					float newPercentage = (Mathf.Clamp(currentPercentage,0f,1f));
					
					iTween.PutOnPath(gameObject, cameraPath, newPercentage);
					Camera.mainCamera.gameObject.transform.eulerAngles =iTween.PointOnPath(iTweenPath.GetRotations (m_sCurrentPath), newPercentage);	
				}
				else
				{
					currentTimer += Time.deltaTime;
					
					if(currentTimer >= timeBeforeMove)
					{
						movingBack = true;
					}
				}
			}
			else
			{
				if(movingBackForward)
				{
					// Lerp clamps its t, so speed grows with the gap: with the defaults, a gap of
					// 0.5 gives 0.1 + 0.9 × 0.5 = 0.55 per second.
					cameraSpeed = Mathf.Lerp(lowestCameraMoveSpeed, highestcameraMoveSpeed, m_GnartController.GetPercentage()-currentPercentage);
				
					currentPercentage = (currentPercentage + cameraSpeed*Time.deltaTime);
					
					currentOffset = (currentPercentage-m_GnartController.GetPercentage());
					// Once the camera reaches or passes the player, it snaps onto the player's
					// fraction, and EndDrag hands control back to normal following.
					if(currentPercentage >= m_GnartController.GetPercentage())
					{
						currentPercentage = m_GnartController.GetPercentage();
						currentOffset = 0f;
						EndDrag();
					}
					
					float newPercentage = (Mathf.Clamp(currentPercentage,0f,1f));
					iTween.PutOnPath(gameObject, cameraPath, newPercentage);
					Camera.mainCamera.gameObject.transform.eulerAngles =iTween.PointOnPath(iTweenPath.GetRotations (m_sCurrentPath), newPercentage);			
				}
				else
				{
					cameraSpeed = Mathf.Lerp(lowestCameraMoveSpeed, highestcameraMoveSpeed, currentPercentage-m_GnartController.GetPercentage());
					
					
					currentPercentage = (currentPercentage - cameraSpeed*Time.deltaTime);
					currentOffset = (currentPercentage-m_GnartController.GetPercentage());
					
					if(currentPercentage <= m_GnartController.GetPercentage())
					{
						currentPercentage = m_GnartController.GetPercentage();
						currentOffset = 0f;
						EndDrag();
					}
					
					float newPercentage = (Mathf.Clamp(currentPercentage,0f,1f));
					iTween.PutOnPath(gameObject, cameraPath, newPercentage);
					Camera.mainCamera.gameObject.transform.eulerAngles =iTween.PointOnPath(iTweenPath.GetRotations (m_sCurrentPath), newPercentage);			
				}
			}
		}
	}
	
	public void EndDrag()
	{
		currentTimer = 0f;
		
		pauseDrag = false;
		movingBack = false;
		dragging = false;

		// Tells the InputManager the drag is over; inputManager is only set in Start.
		inputManager.CameraDragEnded();
	}
	
	public void CheckEndDrag()
	{
		if(currentOffset == 0f)
		{
			EndDrag();
		}
	}
	
	public void DragCamera(float length, bool newLength)
	{
		// A new drag call cancels any pending pause or return.
		if(pauseDrag)
		{
			currentTimer = 0f;
			pauseDrag = false;
			movingBack = false;
		}
		
		if(!dragging)
		{	
			checkEndDrag = false;
			dragging = true;
			
			
			if(length < 0f)
			{
				movingBackForward = false;	
			}
			else
			{
				movingBackForward = true;
			}
		}
		
		float newOffset = 0f;
		if(length < 0f)
		{
			// Converts pixels to path fraction: with a 1000-pixel screen and the default 7, a
			// length of -3500 gives 0.5, and Lerp caps the result at 1. Negative lengths move the
			// camera ahead and positive lengths move it behind.
			newOffset = Mathf.Lerp(0f,1f, (-length)/(Camera.mainCamera.GetScreenWidth()*cameraDraggingValue));
		}
		else
		{
			newOffset = Mathf.Lerp(0f,-1f, (length)/(Camera.mainCamera.GetScreenWidth()*cameraDraggingValue));
		}	
		
		// True records a base offset for a new stroke; false sets currentOffset from that base
		// plus this stroke's offset.
		if(newLength)
		{
			if(totalOffset == 0f)
			{
				totalOffset = newOffset;
			}
			else
			{
				totalOffset = currentOffset+newOffset;				
			}
			
		}
		else
		{
			currentOffset = totalOffset+newOffset;
			
			// Keeps the player's fraction plus the offset within 0 to 1: a player at 0.8 allows an
			// offset from -0.8 to 0.2.
			currentOffset = Mathf.Clamp(currentOffset, -1f*m_GnartController.GetPercentage(), 1f-m_GnartController.GetPercentage());
			
			if(movingBackForward)
			{
				currentOffset = Mathf.Clamp(currentOffset, -1f, 0f);	
			}
			else
			{
				currentOffset = Mathf.Clamp(currentOffset, 0f, 1f);	
			}
		}
	}
	
	public void PauseDrag()
	{
		CheckEndDrag();
		pauseDrag = true;
	}
	
	public void ForceReturn()
	{
		CheckEndDrag();
		pauseDrag = true;
		// Skips the timeBeforeMove wait, so the return starts on the next LateUpdate.
		movingBack = true;
	}
	
	public void Activate()
	{
		running = true;
	}
	
	public void Disable()
	{
		running = false;
	}
	
	public void Toggle()
	{
		running = !running;
	}
	
	/// <summary>
	/// Places the camera at a given fraction directly, whether it is running or dragging.
	/// </summary>
	public void PutOnPosition(float pathValue) {
		transform.LookAt (m_LookTarget.transform.position);
		currentPercentage = pathValue;
		
		iTween.PutOnPath(gameObject, cameraPath, currentPercentage);
		Camera.mainCamera.gameObject.transform.eulerAngles =iTween.PointOnPath(iTweenPath.GetRotations (m_sCurrentPath), currentPercentage);		
	}
}
