/*
 * Scrolls the material's main texture offset by xSpeed and ySpeed units per second while not
 * disabled.
 */
using UnityEngine;

public class TextureAnimator : MonoBehaviour {
	public float xSpeed;
	public float ySpeed;
	
	public bool disabled = false;
	
	void FixedUpdate() {
		
		if(!disabled)
		{
			// Scroll main texture based on time
			float offsetx = Time.deltaTime * xSpeed;
			float offsety = Time.deltaTime * ySpeed;
			renderer.material.mainTextureOffset += new Vector2 (offsetx, offsety);
		}
	}
}
