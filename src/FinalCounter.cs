/*
 * On start, writes each inventory's count against its maximum into its text, for example "7 / 10";
 * the counts are read only once.
 */
using UnityEngine;

public class FinalCounter : MonoBehaviour {
	public SpriteText creeperCounter;
	public InventoryCounter creeperInv;
	
	public SpriteText plumpetCounter;
	public InventoryCounter plumpetInv;
	
	public int maxPlumpets = 10;
	public int maxCreeper = 10;
	
	// Use this for initialization
	void Start () {
		
		creeperCounter.Text = creeperInv.GetCount() + " / " + maxCreeper;
		plumpetCounter.Text = plumpetInv.GetCount() + " / " + maxPlumpets;
	}
	
}
