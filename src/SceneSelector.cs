using UnityEngine;

/// <summary>
/// Load a scene by clicking the hotmap the script is attached to.
/// </summary>
public class SceneSelector : MonoBehaviour
{
	
	public GameManager.Scenes sceneToSelect;
	
	/// <summary>
	/// Loads the attached sceneToSelect;
	/// </summary>
	public void Load()
	{
		// Scene switching goes through GUIManager with the enum value.
		GameManager.Instance.GetObject<GUIManager>().LoadScene(sceneToSelect);
	}
	
	
}
