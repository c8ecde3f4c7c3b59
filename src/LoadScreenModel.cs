/*
 * Instantiates a loading-screen model at this object's pose, chosen from loadPrefabs by the scene
 * GameManager is about to load. Some scenes share a prefab, such as Forest and Minecart at index
 * 3, and any unlisted scene uses index 0, as Dentist_Alley does. Valley_after needs loadPrefabs to
 * hold at least 11 entries.
 */
using UnityEngine;

public class LoadScreenModel : MonoBehaviour 
{
	public GameObject[] loadPrefabs;
	// Use this for initialization
	void Start () {
		int idx = 0;
		switch(GameManager.Instance.sceneToLoadEnum)
		{
			case GameManager.Scenes.Bathroom:
				idx = 1;
				break;
			
			case GameManager.Scenes.Valley_after:
				idx = 10;
				break;
			
			case GameManager.Scenes.Well:
				idx = 2;
				break;
			
			case GameManager.Scenes.Forest:
				idx = 3;
				break;
			
			case GameManager.Scenes.Minecart:
				idx = 3;
				break;
			
			case GameManager.Scenes.Swamp:
				idx = 4;
				break;
			
			case GameManager.Scenes.Underwater:
				idx = 5;
				break;
			
			case GameManager.Scenes.Pier:
				idx = 5;
				break;
			
			case GameManager.Scenes.Dockside:
				idx = 6;
				break;
			
			case GameManager.Scenes.Cavern:
				idx = 7;
				break;
			
			case GameManager.Scenes.Birthday:
				idx = 2;
				break;
			
			case GameManager.Scenes.Dentist_Alley:
				idx = 0;
				break;
			
			case GameManager.Scenes.Dentist_Alley2:
				idx = 8;
				break;
			
			case GameManager.Scenes.Dentist_Office:
				idx = 9;
				break;
		}
		
		Instantiate(loadPrefabs[idx], transform.position, transform.rotation);
	}
}
