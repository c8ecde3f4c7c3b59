/*
 * Moves any collider tagged Player that enters this trigger to spawnPosition's position.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Respawner : MonoBehaviour {
	
	public GameObject spawnPosition;
	
	void OnTriggerEnter(Collider c)
	{
		if(c.tag == "Player")
		{
			c.transform.position = spawnPosition.transform.position;
		}
	}
}
