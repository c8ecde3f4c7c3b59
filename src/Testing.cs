/*
 * On Awake, starts by name a coroutine that only waits two seconds and then ends.
 */
using UnityEngine;
using System.Collections;

public class Testing : MonoBehaviour {

	private IEnumerator Do()
	{
		yield return new WaitForSeconds(2.0f);
	}

	// Use this for initialization
	void Awake () {
		
		StartCoroutine( "Do" );
	}
}
