/*
 * Drives the title menu panels. Start brings the main panel in and hooks the options back button,
 * and each Clicked handler dismisses the main panel and brings in credits, settings, scene
 * selection or the help screen. StartClicked begins play and sets started, after which the back
 * handlers return to the settings panel instead of the main menu.
 */
using UnityEngine;

public class MainMenuManager : MonoBehaviour {

	public UIPanel mainMenu;
	public UIPanel optionsPanel;
	public GUIManager guiManager;
	public UIPanel creditsMenu;
	public UIPanel sceneSelector;
	public UIButton optionsBack;
	public CutSceneTrigger cutSceneToTrigger;
	
	public BaseTrigger[] triggersAtStart;
	
	/// <summary>
	/// Set by StartClicked and not cleared in this class; it decides where the back handlers
	/// return.
	/// </summary>
	public bool started = false;
	
	// Use this for initialization
	void Start () {
		mainMenu.StartTransition(UIPanelManager.SHOW_MODE.BringInBack);
		optionsBack.AddValueChangedDelegate(OptionsBack);
	}
	
	public void StartClicked()
	{
		mainMenu.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		
		GameManager.Instance.GetObject<InventoryManager>().ResetInventory();
		
		// The cutscene fires before the start triggers, and each entry in triggersAtStart is
		// called in array order.
		cutSceneToTrigger.OutsideTrigger();
		for(int i = 0 ; i < triggersAtStart.Length ; i++)
		{
			triggersAtStart[i].OutsideTrigger();
		}
		
		started = true;
	}
	
	public void CreditsClicked()
	{
		mainMenu.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		creditsMenu.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}

	public void OptionsClicked()
	{
		mainMenu.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		// Settings are opened through ShowOptions, which is registered as a temporary delegate on
		// the dismiss transition rather than shown at once.
		mainMenu.AddTempTransitionDelegate(ShowOptions);
	}
	
	public void OptionsBack(IUIObject obj)
	{
		// Once play has started, this button does nothing here.
		if (!started)
			mainMenu.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}
	
	void ShowOptions(UIPanelBase panel, EZTransition transition)
	{
		guiManager.ShowSettings();
	}
	
	public void SceneSelectionClicked(){
		mainMenu.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		sceneSelector.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
	}
	public void SceneSelectionBack()
	{
		if(!started){
			mainMenu.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			sceneSelector.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		}else{
			guiManager.ShowSettings();
			sceneSelector.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		}
	}
	public void HowToPlayClicked(){
		mainMenu.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		GameManager.Instance.GetObject<GUIManager>().HowToPlayMainMenuClicked();
	}
	public void HowToPlayBack()
	{
		if(!started)
		{
			mainMenu.GetComponent<UIPanel>().StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
			GameManager.Instance.GetObject<GUIManager>().HowToPlayMainMenuBack();
		}
		else
		{
			guiManager.ShowSettings();
			guiManager.HowToPlayMainMenuBack();
		}
	}
}
