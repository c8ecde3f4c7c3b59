/*
 * After OnBeginCutScene hands it a cutscene, waits until that cutscene stops playing, then enables
 * every listed texture animator once.
 */
using UnityEngine;

public class TextureCutSceneTrigger : MonoBehaviour {
	public TextureAnimator[] tAnimator;

	private CutScene cutscene;
	private bool activated = false;
	
	public void OnBeginCutScene(CutScene currentCutscene) {
		activated = true;
		cutscene = currentCutscene;
	}
	
	// Update is called once per frame
	void Update () {
		if(activated && !cutscene.isPlaying)
		{
			foreach(TextureAnimator tex in tAnimator) {
				tex.disabled = false;
			}
			
			activated = false; //Only disable once
		}
	}
}
