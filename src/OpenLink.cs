/*
 * Opens link through Application.OpenURL unless it is empty.
 */
using UnityEngine;

public class OpenLink : MonoBehaviour {
	
	public string link;
	
	public void OpenExternalLink()
	{
		if(link != string.Empty)
		{
			Application.OpenURL(link);
		}
	}
}
