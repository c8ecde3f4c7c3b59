/*
 * Drifts left by speed and up by upSpeed each physics step, using values set by Init, and
 * deactivates itself when it touches a collider tagged Finish.
 */
using UnityEngine;

public class JellyFish : MonoBehaviour {
	public SkinnedMeshRenderer jellyRender;
	
	public AnimationClip swim;
	public Animation swimAnim;
	
	private float speed;
	private float upSpeed;
	private AudioClip clip;

	void FixedUpdate() {
		transform.position += new Vector3(-speed * Time.deltaTime, upSpeed * Time.deltaTime, 0f);
	}

	public void Init(float scale, AudioClip newClip, float newSpeed, float newUpSpeed, float animSpeed) {
		transform.localScale = new Vector3(scale, scale, scale);
		speed = newSpeed;
		upSpeed = newUpSpeed;
		clip = newClip;
		// Sets the swim clip's playback speed to the emitter's value.
		swimAnim[swim.name].speed = animSpeed;
	}
	
	private bool done;
	public bool IsDone()
	{
		return done;
	}
	
	public AudioClip GetAudioClip()
	{
		return clip;
	}
	
	public void Hit()
	{
		gameObject.SetActiveRecursively(false);
	}

	void OnTriggerEnter(Collider c) {
		if(c.tag == "Finish") {
			Hit();
		}
	}
}
