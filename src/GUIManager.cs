/*
 * Runs the pause settings panel, the scene selector and the paged how-to-play screens, and
 * registers itself with GameManager. Opening settings pauses input and audio and sets
 * Time.timeScale to 0. Closing settings undoes this and saves the settings. The how-to-play pager
 * keeps currentIndex matched to the visible page and hides the left or right button at either end.
 * Opening either sub-screen from settings disables the options button until the matching back
 * method enables it again.
 */
using UnityEngine;

public class GUIManager : MonoBehaviour
{
	public GameObject settings;
	[HideInInspector]
	public bool disabled;
	[HideInInspector]
	public bool settingsOn;
	
	public UIPanel sceneSelector;
	public InventoryManager ivnManager;
	
	public UIPanel howToPlayPanel;
	public UIPanel howToPlayElements;
	
	public UIPanel[] howToPlayPanels;
	public UIButton left;
	public UIButton right;
	public UIButton optionsBtn;
	/// <summary>
	/// Index of the visible page in howToPlayPanels; Right and Left move it, and only
	/// HowToPlayMainMenuClicked resets it to 0.
	/// </summary>
	private int currentIndex = 0;
	
	void Awake()
	{
		GameManager.Instance.LinkMe(this);
	}
	
	void Start()
	{	
		// Seeds the settings panel with the persisted sound and voice flags.
		settings.GetComponent <SettingsController>().Init (GameManager.Instance.SoundOn, GameManager.Instance.VoiceOn);
	}
	
	public void ShowSettings()
	{
		GameManager.Instance.GetObject <InputManager>().SetPause(true);
		GameManager.Instance.GetObject <AudioManager>().SetPause(true);
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		ivnManager.ShowInventory();
		settingsOn = true;
		// With timeScale 0, Time.deltaTime is 0, so deltaTime-driven movement and fades halt while
		// the menu is open.
		Time.timeScale = 0;
	}
	
	public void HideSettings()
	{
		Time.timeScale = 1;
		GameManager.Instance.GetObject <InputManager>().SetPause(false);
		// GameManager persists only its sound and voice flags here.
		GameManager.Instance.SaveSettings();
		GameManager.Instance.GetObject <AudioManager>().SetPause(false);
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		ivnManager.HideInventory();
		settingsOn = false;
	}
	
	public void ToggleSettings()
	{
		// While disabled, the toggle neither opens nor closes the menu.
		if(!disabled)
		{
			if(settingsOn == true)
			{
				HideSettings();
			}
			else
			{
				ShowSettings();
			}
		}
	}

	public void HowToPlayClicked()
	{
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		
		HowToPlayMainMenuClicked();
		optionsBtn.SetControlState (UIButton.CONTROL_STATE.DISABLED);
	}
	
	public void HowToPlayMainMenuClicked()
	{

		howToPlayElements.StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		howToPlayPanel.StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		// Page 0 is shown and the left button is hidden and disabled to match the index reset
		// below.
		howToPlayPanels[0].StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		left.gameObject.renderer.enabled = false;
		left.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		right.SetControlState (UIButton.CONTROL_STATE.NORMAL);
		right.gameObject.renderer.enabled = true;
		currentIndex = 0;
	}
	
	public void SceneSelectionClicked()
	{
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		ivnManager.HideInventory();
		sceneSelector.StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		
		optionsBtn.SetControlState (UIButton.CONTROL_STATE.DISABLED);
	}
	
	public void SceneSelectionBack()
	{
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		ivnManager.ShowInventory();
		sceneSelector.StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		
		optionsBtn.SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	
	public void HowToPlayBack()
	{
		settings.GetComponent <UIPanel>().StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		HowToPlayMainMenuBack();
		optionsBtn.SetControlState (UIButton.CONTROL_STATE.NORMAL);
	}
	
	public void HowToPlayMainMenuBack()
	{
		left.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		right.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		howToPlayElements.StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		howToPlayPanel.StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		// All pages are hidden whatever currentIndex is, so this does not depend on the pager
		// state.
		for(int i = 0; i < howToPlayPanels.Length; i++)
		{
			howToPlayPanels[i].StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		}
	}
	
	/// <summary>
	/// With three panels, Right from page 0 re-enables left and shows page 1; the next Right shows
	/// page 2, which equals Length-1, so the right button is hidden and disabled.
	/// </summary>
	public void Right()
	{
		if(currentIndex == 0)
		{
			left.SetControlState (UIButton.CONTROL_STATE.NORMAL);
			left.gameObject.renderer.enabled = true;
		}
		howToPlayPanels[currentIndex].StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		currentIndex ++;
		howToPlayPanels[currentIndex].StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		if(currentIndex == howToPlayPanels.Length-1)
		{
			right.gameObject.renderer.enabled = false;
			right.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	/// <summary>
	/// Mirrors Right: leaving the last page restores the right button, and arriving at page 0 hides
	/// the left one.
	/// </summary>
	public void Left()
	{
		if(currentIndex == howToPlayPanels.Length-1)
		{
			right.gameObject.renderer.enabled = true;
			right.SetControlState (UIButton.CONTROL_STATE.NORMAL);
		}
		howToPlayPanels[currentIndex].StartTransition( UIPanelManager.SHOW_MODE.HIDE_IMMEDIATE );
		currentIndex --;
		howToPlayPanels[currentIndex].StartTransition( UIPanelManager.SHOW_MODE.SHOW_IMMEDIATE );
		if(currentIndex == 0)
		{
			left.gameObject.renderer.enabled = false;
			left.SetControlState (UIButton.CONTROL_STATE.DISABLED);
		}
	}
	
	public void LoadScene(GameManager.Scenes scene)
	{
		// The settings menu set timeScale to 0, so it is restored before loading, and the
		// inventory is cleared so the new scene starts empty.
		Time.timeScale = 1;
		GameManager.Instance.GetObject<InventoryManager>().ResetInventory();
		GameManager.Instance.LoadScene(scene);
	}
}
