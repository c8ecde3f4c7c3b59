/*
 * Spawns a copy of prefab when triggered and places it as a sibling of parent, at parent's x and y
 * position.
 */
using UnityEngine;

public class GUIPrefabTrigger : BaseTrigger
{
	public GameObject parent;
	public GameObject prefab;
	
	public GUIPrefabTrigger()
	{
	}
	
	#region Unity Methods
	
	protected override void Start ()
	{
		base.Start ();
	}
	#endregion
	#region BaseTrigger Methods
	protected override void Do ()
	{
		GameObject obj = Instantiate(prefab) as GameObject;
		
		obj.transform.parent = parent.transform.parent;
		
		// Z is always set to 200, whatever depth parent sits at.
		obj.transform.position = new Vector3(parent.transform.position.x, parent.transform.position.y, 200f);
	}
	#endregion
}
