using UnityEngine;

/// <summary>
/// A BaseTrigger used to generate / move along a predefined path.
/// </summary>
public class PathTrigger : BaseTrigger
{
	/// <summary>
	/// What OnPathComplete does after it has fired the end-of-path triggers.
	/// </summary>
	public enum PauseType
	{
		CONTINUE,
		PAUSE,
		STOP,
		NEXTPATH,
		RANDOMPATH,
	}
	
	#region Public members

	/// <summary>
	/// Names of the iTweenPaths to travel.
	/// </summary>
	public string[] pathsToTravel;

	/// <summary>
	/// Easement of the path
	/// </summary>
	public iTween.EaseType typeOfMovement;

	/// <summary>
	/// Orient this to the path if true.
	/// </summary>
	public bool orientToPath;

	/// <summary>
	/// What do we do when the animation has finished.
	/// </summary>
	public iTween.LoopType loopType;

	/// <summary>
	/// Loop through all the paths.
	/// </summary>
	public bool loopAllPaths;

	/// <summary>
	/// What do we do when the animation completes?
	/// </summary>
	public PauseType onComplete;

	/// <summary>
	/// Time it takes to travel all paths.
	/// </summary>
	public float timeOnPath;

	/// <summary>
	/// The speed at which to travel the paths.
	/// </summary>
	public float speedOnPath;

	/// <summary>
	/// The target object of this path.
	/// </summary>
	public GameObject targetObject;

	/// <summary>
	/// Triggers to trigger when a path has been completed
	/// </summary>
	public BaseTrigger[] triggerAtEndOfPath;

	#endregion

	#region Private members

	/// <summary>
	/// The current path.
	/// </summary>
	private int currentPath;

	/// <summary>
	/// Is this animating?
	/// </summary>
	private bool animating;

	#endregion

	#region Constructors

	/// <summary>
	/// Initializes a new instance of the <see cref="PathTrigger"/> class.
	/// </summary>
	public PathTrigger()
	{
	}
	#endregion
		
	#region Unity Methods

	protected override void Start()
	{
		base.Start();
		
		animating = false;
		
		// First path.
		currentPath = 0;
	}
	#endregion

	#region BaseTrigger implementations

	protected override void Do()
	{
		// Taps during the movement are ignored. OnPathComplete re-activates the trigger unless
		// oneShot.
		Disable();
		
		// Once a path has started, a later Do resumes instead of restarting, until StopPath clears
		// animating.
		if(!animating)
		{
			MoveAlongPath();
		}
		else
		{
			ResumePath();
		}            
	}
	#endregion
		
	#region Path Methods

	/// <summary>
	/// Moves the game object along the path.
	/// </summary>
	private void MoveAlongPath()
	{
		// MoveTo below names OnPathComplete as its callback on this gameObject, so that method
		// must keep its name.
		string type;
		float time;
		
		// A positive speed wins. speedOnPath 2 passes "speed" 2, otherwise "time" is timeOnPath
		// seconds.
		if(speedOnPath > 0)
		{
			type = "speed";
			time = speedOnPath;
		}
		else
		{
			type = "time";
			time = timeOnPath;
		}
		
		// iTween Move
		iTween.MoveTo(targetObject, iTween.Hash(
			"path", iTweenPath.GetPath(pathsToTravel[currentPath]), 
			type, time,
			"easetype", typeOfMovement, 
			"looptype", loopType,
			"oncomplete", "OnPathComplete",
			"oncompletetarget", gameObject,
			"orienttopath", orientToPath));

		animating = true;
	}

	/// <summary>
	/// Resume our tween process.
	/// </summary>
	private void ResumePath()
	{
		iTween.Resume(targetObject);
		animating = true;
	}
	
	/// <summary>
	/// Invokes a "OutsideTrigger" event on all triggers passed into this object.
	/// </summary>
	private void Stop()
	{
		// Targets only fire if their activationType is OTHER.
		foreach(BaseTrigger trigger in triggerAtEndOfPath)
		{
			trigger.OutsideTrigger();
		}
	}

	/// <summary>
	/// Pauses the current path
	/// </summary>
	public void Pause()
	{
		iTween.Pause(targetObject);
	}
	
	/// <summary>
	/// What do we do when the animation completes?
	/// </summary>
	private void OnPathComplete()
	{
		// End triggers fire and the trigger re-activates before the onComplete action runs.
		Stop();
		
		if(!oneShot) { Activate(); }
		
		switch(onComplete)
		{
		// CONTINUE leaves animating true, so the next Do resumes rather than restarts.
		case PauseType.CONTINUE:
			break;
		case PauseType.PAUSE:
			Pause();
			break;
		case PauseType.STOP:
			StopPath();
			break;
		case PauseType.NEXTPATH:
			NextPath();
			break;
		case PauseType.RANDOMPATH:
			RandomPath();
			break;
		}
	}
	
	/// <summary>
	/// Goes to the next path.
	/// </summary>
	private void NextPath()
	{
		currentPath ++;
		
		// With 3 paths, finishing index 2 either wraps to 0 or stops.
		if(currentPath >= pathsToTravel.Length)
		{
			// Loop animation from start.
			if(loopAllPaths)
			{
				currentPath = 0;
			}
			else
			{
				StopPath();
				return;
			}
		}
		
		MoveAlongPath();
	}
	
	/// <summary>
	/// Picks a random path.
	/// </summary>
	private void RandomPath()
	{
		// The same path can be picked again.
		currentPath = Random.Range(0, pathsToTravel.Length);
		MoveAlongPath();
	}
	
	/// <summary>
	/// Stops the current path.
	/// </summary>
	private void StopPath()
	{
		// currentPath is kept, so the next Do restarts at that path.
		iTween.Stop(targetObject);
		animating = false;
	}
	#endregion
}
