// Stand-in for the GUI kit's panels (UIPanelBase, UIPanel, UIPanelManager, EZTransition): written from what src/ calls.
using System.Collections.Generic;
using UnityEngine;

public class EZTransition
{
	public UIPanelBase.SHOW_MODE mode;

	public EZTransition(UIPanelBase.SHOW_MODE mode)
	{
		this.mode = mode;
	}
}

/// <summary>
/// A panel brought in or dismissed by StartTransition. Transitions run in real (unscaled) time: the
/// game opens its settings, scene selector and inventory panels while Time.timeScale is 0, and those
/// must still finish. The IMMEDIATE modes finish at once.
/// </summary>
public class UIPanelBase : MonoBehaviour
{
	public enum SHOW_MODE
	{
		BringInForward,
		BringInBack,
		DismissForward,
		DismissBack,
		SHOW_IMMEDIATE,
		HIDE_IMMEDIATE,
		FROM_CURRENT,
		TO_LAST_MESSAGE
	}

	public delegate void TransitionCompleteDelegate(UIPanelBase panel, EZTransition transition);

	public const float TransitionTime = 0.3f;

	public SHOW_MODE lastMode;
	public bool showing;
	public bool transitioning;
	float endsAt;
	EZTransition running;
	List<TransitionCompleteDelegate> tempDelegates = new List<TransitionCompleteDelegate>();

	public void StartTransition(SHOW_MODE mode)
	{
		lastMode = mode;
		running = new EZTransition(mode);
		showing = mode == SHOW_MODE.BringInForward || mode == SHOW_MODE.BringInBack || mode == SHOW_MODE.SHOW_IMMEDIATE || mode == SHOW_MODE.FROM_CURRENT;
		transitioning = true;
		endsAt = Time.realtimeSinceStartup + TransitionTime;
		if(mode == SHOW_MODE.SHOW_IMMEDIATE || mode == SHOW_MODE.HIDE_IMMEDIATE)
		{
			Complete();
		}
	}

	/// <summary>Called once when the running (or next) transition ends, then forgotten.</summary>
	public void AddTempTransitionDelegate(TransitionCompleteDelegate del)
	{
		tempDelegates.Add(del);
	}

	internal override void Tick(float dt)
	{
		if(transitioning && Time.realtimeSinceStartup >= endsAt - 1e-5f)
		{
			Complete();
		}
	}

	void Complete()
	{
		transitioning = false;
		TransitionCompleteDelegate[] due = tempDelegates.ToArray();
		tempDelegates.Clear();
		foreach(TransitionCompleteDelegate del in due)
		{
			del(this, running);
		}
	}
}

public class UIPanel : UIPanelBase
{
}

/// <summary>The kit's panel manager; src/ only names its SHOW_MODE, which it shares with the panels.</summary>
public class UIPanelManager : UIPanelBase
{
}
