/*
 * When on, draws a full-width slider from 0 to 10 that sets Time.timeScale, plus a Reset button
 * that restores it to 1.
 */
using UnityEngine;

public class DebugSlider : MonoBehaviour {
	public bool on = false;
	private float speed = 1f;
	
	private void OnGUI() {
		if(on) {
			speed = GUI.HorizontalSlider(new Rect(0f, 0f, Camera.mainCamera.GetScreenWidth(), 10f), speed, 0f, 10f);
			
			GUILayout.Space(12);
			
			if(GUILayout.Button("Reset")) {
				speed = 1f;
				Time.timeScale = speed;
			}
			
			if(GUI.changed) {
				Time.timeScale = speed;
			}
		}
	}
}
