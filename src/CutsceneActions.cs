/*
 * Both handlers have empty bodies, so calling them has no effect.
 */
using UnityEngine;

public class CutsceneActions : MonoBehaviour
{
	public void OnBeginCutScene()
	{
		
		
	}
	public void OnEndCutScene()
	{
		
		
	}

}
