/*
 * Empty component whose Awake does nothing.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour {
	
	void Awake () {
	}
}
