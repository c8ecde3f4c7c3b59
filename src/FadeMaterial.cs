/*
 * StartFade tweens the renderer's material to its current colour with alpha set to fadeTo, over
 * time seconds.
 */
using UnityEngine;

public class FadeMaterial : MonoBehaviour {
	public float time;
	public float fadeTo;
	
	public void StartFade() {
		Color c = renderer.material.color;
		c.a = fadeTo;
		
		iTweenExtensions.ColorTo(gameObject, c, time, 0f);
	}
	
	public void Fade(float value) {
		
	}
}
