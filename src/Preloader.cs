using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour
{
    public GameManager.Scenes sceneToLoad;
    public bool customScene;

    /// <summary>
    /// Starts this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator"/>
    /// </returns>
    IEnumerator Start()
    {
        //Load the next level in the background and load-in when it's done
        AsyncOperation async;
        // customScene loads the scene set on this component; otherwise the scene held by
        // GameManager is loaded.
        if (customScene)
        {
            async = Application.LoadLevelAsync(GameManager.Instance.GetSceneName(sceneToLoad));
        }
        else
        {
            async = Application.LoadLevelAsync(GameManager.Instance.SceneToLoad);
        }
        Resources.UnloadUnusedAssets();
        // Yielding the AsyncOperation resumes this coroutine once loading finishes.
        yield return async;
    }
}
