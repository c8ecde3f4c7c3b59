/*
 * Routes pickups to one of three counters by type and keeps each count saved in PlayerPrefs under
 * its own key. Saved counts are loaded into the counters on Awake, and ShowInventory and
 * HideInventory transition this object's panel unless disableInventory is set.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour {
	
	public InventoryCounter plumpetCounter;
	public InventoryCounter creeperCounter;
	public InventoryCounter specialCounter;
	
	public bool disableInventory;
	
	private UIPanel panel;
	
	public enum InventoryType
	{
		PLUMPET,CREEPER,SPECIAL
	}
	
	void Awake()
	{
		GameManager.Instance.LinkMe(this);
		panel = GetComponent<UIPanel>();

		// PlayerPrefs.GetInt returns 0 for a key never saved, so a first run starts every counter
		// at zero.
		plumpetCounter.SetCounter(PlayerPrefs.GetInt("plumpet"));
		creeperCounter.SetCounter(PlayerPrefs.GetInt("creeper"));
		specialCounter.SetCounter(PlayerPrefs.GetInt("special"));
	}

	public void PickUpItem(InventoryType type)
	{
		switch(type)
		{
			case InventoryType.CREEPER:
				creeperCounter.AddPickup();
				// Saving right after AddPickup stores the already incremented count, because the
				// counter increments before its one-second delay.
				PlayerPrefs.SetInt("creeper",creeperCounter.GetCount());
			break;
			case InventoryType.PLUMPET:
				plumpetCounter.AddPickup();
				PlayerPrefs.SetInt("plumpet",plumpetCounter.GetCount());
			break;
			case InventoryType.SPECIAL:
				specialCounter.AddPickup();
				PlayerPrefs.SetInt("special",specialCounter.GetCount());
			break;
		}
	}
	
	public void ShowInventory()
	{
		if(panel != null && !disableInventory)
		{
			panel.StartTransition(UIPanel.SHOW_MODE.FROM_CURRENT);
		}
	}
	
	public void HideInventory()
	{
		if(panel != null && !disableInventory)
		{
			panel.StartTransition(UIPanel.SHOW_MODE.TO_LAST_MESSAGE);
		}
	}
	
	public void ResetInventory()
	{
		PlayerPrefs.SetInt("plumpet",0);
		PlayerPrefs.SetInt("creeper",0);
		PlayerPrefs.SetInt("special",0);
		
		specialCounter.ResetCounter();
		creeperCounter.ResetCounter();
		plumpetCounter.ResetCounter();
	}
}
