/*
 * On Awake, deactivates every object under each entry of languageObjects, the entry itself
 * included, then reactivates any one named after GameManager's current language together with its
 * descendants and its direct parent.
 */
using UnityEngine;

public class LanguageSelector : MonoBehaviour {
	
	public GameObject[] languageObjects;

    // Use this for initialization
	void Awake () {
        SetLanguageObjects();
	}
	
	void SetLanguageObjects()
 	{
 		for(int i = 0; i < languageObjects.Length;i++)
 		{
 			Transform[] trans = languageObjects[i].GetComponentsInChildren<Transform>();
 		
			for(int j = 0; j < trans.Length; j++)
			{
				trans[j].gameObject.active = false;
			}
			
			for(int j = 0; j < trans.Length; j++)
			{
				if(trans[j].gameObject.name == GameManager.Instance.language)
				{                                
                	trans[j].gameObject.SetActiveRecursively(true);
                	trans[j].parent.gameObject.active = true;
				}
			}
 		}
 	}
	
}
