/*
 * Plays cut scenes by index and remembers the last index so that the next and stop calls act on
 * it.
 */
using UnityEngine;

public abstract class CutScenesBase : MonoBehaviour 
{
	public CutScene[] cutScenes;
	protected int currentCutSceneIndex;
	
	public virtual void PlayCutScene(int index)
	{
		currentCutSceneIndex = index;
		cutScenes[index].Play();
	}
	
	public void PlayNextCutScene()
	{
		// After the last scene, this index falls outside cutScenes and the array access throws.
		PlayCutScene(currentCutSceneIndex + 1);
	}
	
	public void StopCutScene()
	{
		cutScenes[currentCutSceneIndex].Stop();
	}
}
