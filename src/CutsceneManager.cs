/*
 * Hides or shows every Renderer under the characters object, including its own, and registers with
 * GameManager in Awake; both methods do nothing while characters is unassigned, and
 * GetComponentsInChildren skips inactive children.
 */
using UnityEngine;

public class CutsceneManager : MonoBehaviour 
{
	public GameObject characters;
	public Camera mainCamera;
	
	void Awake()
	{
		GameManager.Instance.LinkMe (this);
	}
	
	public void DisableCharacters()
	{
		if(characters != null)
		{
			Renderer[] renderers = characters.GetComponentsInChildren <Renderer>();
			foreach(Renderer rendererChild in renderers)
			{
				rendererChild.enabled = false;
			}
		}
	}
	
	public void EnableCharacters()
	{
		if(characters != null)
		{
			Renderer[] renderers = characters.GetComponentsInChildren <Renderer>();
			foreach(Renderer rendererChild in renderers)
			{
				rendererChild.enabled = true;
			}
		}
	}
}
