/*
 * Holds one pickup count and shows it in a text label, playing a panel transition in and back
 * around each increment.
 */
using UnityEngine;
using System.Collections;

public class InventoryCounter : MonoBehaviour{
	public UIPanel mainPanel;
	public SpriteText counterText;
	private int counter = 0;

	// Use this for initialization
	void Start () {
		counterText.Text = "" + counter;
	}
	
	public void AddPickup()
	{
		mainPanel.StartTransition(UIPanel.SHOW_MODE.FROM_CURRENT);
		StartCoroutine(WaitForAdd());
	}
	
	IEnumerator WaitForAdd()
	{
		// The count rises before the wait, so GetCount called right after AddPickup already
		// returns the new value.
		counter++;
		yield return new WaitForSeconds(1);
		counterText.Text = ""+counter;
		mainPanel.StartTransition(UIPanel.SHOW_MODE.TO_LAST_MESSAGE);
	}
	
	public void ResetCounter()
	{
		counter = 0;
		counterText.Text = "" + counter;
	}
	
	public int GetCount()
	{
		return counter;
	}
	
	public void SetCounter(int count)
	{
		counter = count;
		counterText.Text = "" + count;
	}
}
