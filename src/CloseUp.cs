/*
 * Collects every UIPanel under this object once in Awake, then starts the same bring-in-forward or
 * bring-in-back transition on all of them together.
 */
using UnityEngine;

public class CloseUp : MonoBehaviour 
{
	
	private UIPanel[] panels;
	
	void Awake()
	{
		panels = GetComponentsInChildren<UIPanel>();
	}
	
	
	public void StartCloseup()
	{
		foreach(UIPanel p in panels)
		{
			p.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		}
		
	}
	
	public void EndCloseUp()
	{
		foreach(UIPanel p in panels)
		{
			p.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
		}
	
	}
	

	
	
}
