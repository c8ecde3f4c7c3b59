/*
 * Allows one close-up at a time. ActivateCloseUp ignores requests while one is active; otherwise
 * it tells the input manager and starts the panels. EndCloseUp closes any current close-up and
 * always clears the flag.
 */
using UnityEngine;

public class CloseUpController : MonoBehaviour 
{
	private CloseUp currentCloseUp;
	
	private bool closeUpActive;
	
	void Awake()
	{
		GameManager.Instance.LinkMe(this);
	}
	
	
	void Start () 
	{
		closeUpActive = false;
	}
	
	public void ActivateCloseUp(CloseUp closeUp)
	{
		if(!closeUpActive)
		{		
			(GameManager.Instance.GetObject(typeof(InputManager)) as InputManager).CloseUpActivated();
			currentCloseUp = closeUp;
			currentCloseUp.StartCloseup();
			closeUpActive = true;
		}
	}
	
	public void EndCloseUp()
	{
		// currentCloseUp can be null here if no close-up was started, so the flag is reset anyway.
		if(currentCloseUp != null)
		{
			currentCloseUp.EndCloseUp();
			currentCloseUp = null;
		}
		closeUpActive = false;
	}
}
