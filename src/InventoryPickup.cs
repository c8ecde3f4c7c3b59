/*
 * A trigger that, when fired, reports its inventory type to the InventoryManager held by
 * GameManager and, if removePickup is set, destroys the target object.
 */
using UnityEngine;

public class InventoryPickup : BaseTrigger {

	public InventoryManager.InventoryType inventoryType; 
	
	public GameObject target;
	public bool removePickup = true;
	
	// Use this for initialization
	protected override void  Start () 
	{
		base.Start ();
	}
	
	public void PickUp()
	{
		(GameManager.Instance.GetObject(typeof(InventoryManager)) as InventoryManager).PickUpItem(inventoryType);

		if(removePickup)
		{
			Destroy(target);		
		}
	}
	
	protected override void Do ()
	{
		PickUp();
	}
}
