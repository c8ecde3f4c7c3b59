/*
 * Runs one UI panel as an overlay. Forward brings the panel in and, when disableInput is set,
 * pauses input and disables the GUI manager. Close turns both back on, brings the panel back, and,
 * when destroyAtClose is set, destroys mainObject through a temporary transition delegate. With
 * autoStart, Start calls Forward.
 */
using UnityEngine;

public class GUIOverlay : MonoBehaviour 
{
	
	public UIPanel panel;
	
	public GameObject mainObject;
	
	public bool autoStart = true;
	
	public bool destroyAtClose = true;
	
	public bool disableInput = true;
	
	void Start()
	{
		if(autoStart)
		{
		
			Forward();
		}
	}
	
	
	public void Close()
	{
		// Close undoes exactly what Forward switched off, so both must use the same disableInput
		// setting.
		if(disableInput)
		{
			GameManager.Instance.GetObject<InputManager>().SetPause(false);
			GameManager.Instance.GetObject<GUIManager>().disabled = false;
		}
		
		panel.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
		if(destroyAtClose)
		{
			
			// The delegate is added after the bring-back transition starts, so mainObject is
			// destroyed from the panel's transition callback rather than at once.
			panel.AddTempTransitionDelegate(DestroyPanelDelegate);
		}
	}
	
	public void Forward()
	{
		panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		
		if(disableInput)
		{
			GameManager.Instance.GetObject<InputManager>().SetPause(true);
			GameManager.Instance.GetObject<GUIManager>().disabled = true;
		}
	}
	
	/// <summary>
	/// Both dismiss methods only move the panel and leave the input pause and GUI state as they
	/// are.
	/// </summary>
	public void DismissForward()
	{
		panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}
	
	public void DismissBack()
	{
		panel.StartTransition(UIPanelManager.SHOW_MODE.DismissBack);
	}
	
	
	public void DestroyPanelDelegate(UIPanelBase panel, EZTransition trans)
	{
		Destroy(mainObject);
	}
}
