/*
 * Stores its fraction along the path and, when tapped, asks the GameManager's GnartController to
 * move to that fraction.
 */
using UnityEngine;

public class Waypoint : MonoBehaviour {
	private float percentage;
	
	public void Init(float percentage)
	{
		this.percentage = percentage;
	}
	
	public void Tap() {
		GnartController gnart = GameManager.Instance.GetObject (typeof(GnartController)) as GnartController;
		gnart.MoveToPercentage (percentage);
	}
}
