using UnityEngine;
using System.Collections;

/// <summary>
/// Per-frame input router. Update runs one handler for currentState, and other systems change the
/// state through the public methods below.
/// </summary>
public class InputManager : MonoBehaviour
{
	#region Enumeration
	enum InputState
	{
		DISABLED,
		NORMAL,
		CLOSEUP,
		TEXTBOX,
		MOVING,
		DRAGGING,
		PAUSE,
		TEXTCLOSEUP
	}
	#endregion
	
	#region Public properties
	public bool draggingEnabled = true;
	public bool movingEnabled = true;
	public Rect sizeOfMoveInputArea = new Rect(0.0f,0.0f,200f,768f);									// Size of the move area on the left and right side of the screen
	public float holdThreshold = 0.2f;																	// Time the player has to touch the screen for the gnart to start moving
	
	public LayerMask triggerMask;
	public LayerMask blockMask;
	public LayerMask waypointMask;
	
	public bool inputIndicatorEnabled = true;
	#endregion
	
	#region Private properties
	InputState currentState;																			// The current state of the input
	bool disabled;																						// Whether the input manager is disabled
	float currentHoldTime;																				// Current time the player has been holding their finger down
	bool stopped = true;
	bool moving;
	bool activatedMoving;
	bool endDrag;
	bool endButtonDown;
	
	Vector2 currentMousePos;																			// Current mouse touch position														
	Vector2 startMousePos;																				// Mouse positoin when player first touches the screen
	
	GnartController gnartController;																	// Cache the gnart object for calling movement methods
	CameraPathController cameraController;																// Cache the camera for calling its dragging methods
	public Camera guiCam;
	public Camera mainCam;
	
	bool horizontalKeyboard;
	#endregion
	
	#region MonoBehaviour
	// Use this for initialization
	void Awake()
	{
		GameManager.Instance.LinkMe(this);
		
		if(mainCam == null)
		{
			mainCam = Camera.main;
		}
	}
	
	void Start() 
	{
		// Each controller is fetched only when its flag is set, otherwise it stays null.
		// EnableMoving fetches the gnart later.
		if(movingEnabled)
			gnartController = GameManager.Instance.GetObject(typeof(GnartController)) as GnartController;
		if(draggingEnabled)
			cameraController = GameManager.Instance.GetObject(typeof(CameraPathController)) as CameraPathController;
		
		currentState = InputState.NORMAL;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!disabled)
		{
			switch(currentState)
			{
			case InputState.NORMAL: UpdateNormal(); break;
			case InputState.CLOSEUP: UpdateCloseUp(); break;
			case InputState.TEXTBOX: UpdateTextbox(); break;
			case InputState.MOVING: UpdateMoveInput(); break;
			case InputState.DRAGGING: UpdateDragging(); break;
			case InputState.PAUSE : UpdatePause(); break;
			case InputState.TEXTCLOSEUP : UpdateTextCloseUp(); break;
			}
		}
		
		// Exit input
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
		else if(Input.GetKeyDown(KeyCode.Menu))
		{
			// The Menu key sits outside the disabled check, so it can still unpause. Pause sets
			// Disabled, which stops every state handler.
			GUIManager guiManager = GameManager.Instance.GetObject(typeof(GUIManager)) as GUIManager;
			
			SceneManager sceneManager = (GameManager.Instance.GetObject(typeof(SceneManager)) as SceneManager);
			if(!sceneManager.GamePaused)
			{
				sceneManager.Pause();
				guiManager.ShowSettings();
			}
			else
			{
				sceneManager.UnPause();
				guiManager.HideSettings();
			}
		}
	}
	#endregion
	
	#region Update Input states
	/// <summary>
	/// A press starts a hold timer and a drag check. Whichever passes its threshold first changes
	/// the state. A release that still reaches this handler is a tap.
	/// </summary>
	void UpdateNormal()
	{
		// Detect when player first touches the screen
		if(Input.GetMouseButtonDown(0))
		{
			moving = false;
			currentHoldTime = 0.0f;
			stopped = true;
			activatedMoving = false;
			// Set initial mouse position
			currentMousePos = Input.mousePosition;
			startMousePos = Input.mousePosition;
		}
		
		if(movingEnabled && Mathf.Abs(Input.GetAxis("Horizontal")) > 0.5f)
		{
			horizontalKeyboard = true;
			SwitchState(InputState.MOVING);
		}
		// Player is currently holding down on the screen
		if(Input.GetMouseButton(0))
		{
			if(movingEnabled)
			{
				// Increment time that player has been touching the screen
				currentHoldTime += Time.deltaTime;
				// Player has been touching the screen for the hold threshold, so start movnig
				if(currentHoldTime >= holdThreshold)
				{
					SwitchState(InputState.MOVING);
				}
			}
			
			if(draggingEnabled)
			{
				// Update mouse position
				currentMousePos = Input.mousePosition;
			
				// Player has dragged horizontally enough to start dragging with that speed
				if(currentMousePos.x - startMousePos.x >= 5.0f || currentMousePos.x - startMousePos.x <= -5.0f)
				{
					// A move of 5 pixels or more either way from the press point is a drag. For
					// example, a start x of 300 and a current x of 294 gives -6, which starts
					// dragging.
					cameraController.DragCamera(currentMousePos.x - startMousePos.x, true);
					
					endDrag = false;
					
					SwitchState(InputState.DRAGGING);
				}
			}
		}
		
		if(Input.GetMouseButtonUp(0) && mainCam.gameObject.active)
		{
			Ray ray = mainCam.ScreenPointToRay(Input.mousePosition);
			RaycastHit blockerHit;
			// With no blocker, triggers are hit up to 10000 units. Otherwise the limit is the
			// distance from the camera to the blocker's hit point.
			float blockerDist = 10000f;
			if(Physics.Raycast(ray, out blockerHit, 10000f, blockMask))
			{
				blockerDist = blockerHit.distance;
			}
			
			RaycastHit[] hitInfo = Physics.RaycastAll(ray, blockerDist,triggerMask);
			// RaycastAll gives no order, so the hits are walked nearest first.
			System.Array.Sort(hitInfo, (x, y) => x.distance.CompareTo(y.distance));
			
			if(hitInfo.Length != 0)
			{
				for(int i = 0 ; i < hitInfo.Length ; i++)
				{
					RaycastHit hit = hitInfo[i];
					bool block = false;
					ArrayList triggerList = new ArrayList();
					BaseTrigger[] tempTriggers = hit.collider.GetComponents<BaseTrigger>();
					foreach(BaseTrigger trigger in tempTriggers)
					{
						if(!trigger.IsDisabled())
						{
							triggerList.Add(trigger);
						}
					}
					
					// Every enabled trigger on the collider is tapped. blockRay stops the loop
					// only after this collider, so farther colliders are skipped.
					foreach(BaseTrigger trigger in triggerList)
					{
						trigger.Tap();
						if(trigger.blockRay)
						{
							block = true;
						}
					}
					
					if(block)
					{
						break;
					}					
				}
			}
			else
			{			
				// Waypoints are tried only when no trigger was hit, with a 1000-unit ray.
				RaycastHit waypointHit;
				if(Physics.Raycast(ray, out waypointHit, 1000f, waypointMask))
				{
					waypointHit.collider.GetComponent<Waypoint>().Tap();
				}
			}
		}
	}
	
	void UpdateMoveInput()
	{
		// Get current mouse position
		Vector2 mousePos = Input.mousePosition;
		// There are two strips of the configured size, and the right one ends at the screen's
		// right edge. For example, a width of 1024 with a strip of 200 gives x 824.
		Rect leftMoveArea = new Rect(sizeOfMoveInputArea);
		Rect rightMoveArea = new Rect(sizeOfMoveInputArea);
		rightMoveArea.x = Camera.mainCamera.GetScreenWidth() - rightMoveArea.width;
		
		// Player is continuously touching the screen
		if(Input.GetMouseButton(0))
		{
			// Player is holding left
			if(leftMoveArea.Contains(mousePos) && !activatedMoving)
			{
				// activatedMoving stops MoveToPercentage from being called again every frame while
				// the finger stays in a strip. 0 walks left and 1 walks right.
				gnartController.MoveToPercentage(0f);
				activatedMoving = true;
				stopped = false;
			}
			
			// Player is holding right
			else if(rightMoveArea.Contains(mousePos) && !activatedMoving)
			{
				// Move the gnart
				gnartController.MoveToPercentage(1f);
				activatedMoving = true;
				stopped = false;
			}
			// Player is in the middle of the screen
			else if(!rightMoveArea.Contains(mousePos) && !leftMoveArea.Contains(mousePos) && !stopped)
			{
				// Stop the gnart
				gnartController.MoveStop();
				// Sliding into the middle stops the walk. Clearing activatedMoving lets a strip
				// start it again.
				stopped = true;
				activatedMoving = false;
			}
		}
		
		// The keyboard axis past ±0.5 starts a walk the same way. The stop check below reads the
		// axis only when horizontalKeyboard is set, because during a touch walk the axis sits at 0
		// and would end the walk at once.
		if(Mathf.Abs(Input.GetAxis("Horizontal")) > 0.5f)
		{
			if(Input.GetAxis("Horizontal") < -0.5f && !activatedMoving)
			{
				gnartController.MoveToPercentage(0f);
				activatedMoving = true;
				stopped = false;
			}
			else if(Input.GetAxis("Horizontal") > 0.5f && !activatedMoving)
			{
				// Move the gnart
				gnartController.MoveToPercentage(1f);
				activatedMoving = true;
				stopped = false;
			}
		}
		
		// Player is done touching the screen
		if(Input.GetMouseButtonUp(0) ||
			(Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f && horizontalKeyboard))
		{
			// Stop the Gnart
			SwitchState(InputState.NORMAL);
			gnartController.MoveStop();
			horizontalKeyboard = false;
			
			stopped = true;
			activatedMoving = false;
		}
	}
	
	void UpdateCloseUp()
	{
		// Ends on release, or while Jump is held past 0.5.
		if(Input.GetMouseButtonUp(0) || Mathf.Abs(Input.GetAxis("Jump")) > 0.5f)
		{
			CloseUpController manager = GameManager.Instance.GetObject(typeof(CloseUpController)) as CloseUpController;
			
			manager.EndCloseUp();
			
			GameManager.Instance.GetObject<GUIManager>().disabled = false;
			
			SwitchState(InputState.NORMAL);
		}
	}
	
	void UpdateTextbox()
	{
		// Text advances on the release that follows a press, not on the press itself.
		if(Input.GetMouseButtonDown(0) || Input.GetButtonDown("Jump"))
		{
			endButtonDown = true;
		}
		
		if(endButtonDown)
		{
			if(Input.GetMouseButtonUp(0)||Input.GetButtonUp("Jump"))
			{
				HogworldTextboxController manager = GameManager.Instance.GetObject(typeof(HogworldTextboxController)) as HogworldTextboxController;
				if(manager.NextText())
				{
				}
				
				endButtonDown = false;
			}
		}
	}
	
	/// <summary>
	/// A new press resets the drag origin to offset 0. Holding within 5 pixels of it for
	/// holdThreshold hands over to walking when moving is enabled.
	/// </summary>
	void UpdateDragging()
	{
		if(Input.GetMouseButtonDown(0))
		{
			currentMousePos = Input.mousePosition;
			startMousePos = Input.mousePosition;
			
			cameraController.DragCamera(0.0f, true);
			
			currentHoldTime = 0.0f;
		}
		else if(Input.GetMouseButton(0))
		{
			currentMousePos = Input.mousePosition;
			
			cameraController.DragCamera(currentMousePos.x - startMousePos.x, false);
			// Offsets within ±5 pixels count as holding still. For example, 3 pixels keeps the
			// timer running and 6 resets it.
			if(currentMousePos.x - startMousePos.x <= 5.0f && currentMousePos.x - startMousePos.x >= -5.0f)
			{
				currentHoldTime += Time.deltaTime;
				
				if(movingEnabled && currentHoldTime >= holdThreshold)
				{
					cameraController.ForceReturn();
					SwitchState(InputState.MOVING);
				}
			}
			else
			{
				currentHoldTime = 0.0f;
			}
		}
		// Release only pauses the drag. Leaving DRAGGING happens through CameraDragEnded.
		if(Input.GetMouseButtonUp(0))
		{
			cameraController.PauseDrag();
		}
	}
	
	void UpdateTextCloseUp()
	{
		if(Input.GetMouseButtonDown(0) || Mathf.Abs(Input.GetAxis("Jump")) > 0.5f)
		{
			endButtonDown = true;
		}
		
		if(endButtonDown)
		{
			if(Input.GetMouseButtonUp(0) || Input.GetButtonUp("Jump"))
			{
				HogworldTextboxController manager = GameManager.Instance.GetObject(typeof(HogworldTextboxController)) as HogworldTextboxController;
				// The close-up ends and the GUI comes back only when NextText returns true.
				// Otherwise the state stays for the next text.
				if(manager.NextText())
				{
					CloseUpController closeUpManager = GameManager.Instance.GetObject(typeof(CloseUpController)) as CloseUpController;
					closeUpManager.EndCloseUp();
					
					GameManager.Instance.GetObject<GUIManager>().disabled = false;
					
					SwitchState(InputState.NORMAL);
				}
				endButtonDown = false;
			}
		}
	}
	
	void UpdatePause()
	{
	}
	
	/// <summary>
	/// Going from CLOSEUP to TEXTBOX, or from TEXTBOX to CLOSEUP, gives TEXTCLOSEUP, so one handler
	/// closes both.
	/// </summary>
	void SwitchState(InputState nextState)
	{
		if(currentState == InputState.CLOSEUP && nextState == InputState.TEXTBOX 
			|| currentState == InputState.TEXTBOX && nextState == InputState.CLOSEUP)
		{
			currentState = InputState.TEXTCLOSEUP;
		}
		else
		{
			currentState = nextState;
		}
	}
	#endregion
	
	#region Wherever the hell you feel like it is
	
	// Tells the input manager that it marks the start of a closeup
	public void CloseUpActivated()
	{
		GameManager.Instance.GetObject<GUIManager>().disabled = true;
		SwitchState(InputState.CLOSEUP);
	}
	
	// Tells the input manager that it has activated a text window so it
	// should stop listening for input
	public void TextActivated()
	{
		SetPause(false);
		GameManager.Instance.GetObject<GUIManager>().disabled = true;
		SwitchState(InputState.TEXTBOX);
	}
	
	// Tells the input manager that it no longer needs to listen for text
	public void TextEnded()
	{
		GameManager.Instance.GetObject<GUIManager>().disabled = false;
		SwitchState(InputState.NORMAL);
	}
	
	public void CameraDragEnded()
	{
		SwitchState(InputState.NORMAL);
	}
	#endregion
	#region Changed Only Through Direct Methods
	/// <summary>
	/// false only leaves PAUSE and does nothing in any other state.
	/// </summary>
	public void SetPause(bool pause)
	{
		if(pause)
		{
			SwitchState(InputState.PAUSE);
		}
		else if(currentState == InputState.PAUSE)
		{
			SwitchState(InputState.NORMAL);
		}
	}
	
	/// <summary>
	/// Write-only. While it is set, no state handler runs, but Escape and Menu still do.
	/// </summary>
	public bool Disabled
	{
		set { disabled = value; }
	}
	#endregion
	
	#region Additional control switches (NEWER)
	
	public void EnableMoving()
	{
		movingEnabled = true;
		gnartController = GameManager.Instance.GetObject(typeof(GnartController)) as GnartController;
	}
	#endregion
}
