/*
 * Spawns jellyfish at random intervals between spawnMinTime and spawnMaxTime, at this object's x
 * and z and a random height. It reuses inactive ones from its list before instantiating new ones.
 * Each spawn picks a scale and the audio clip at the same index, a speed, and an upward speed that
 * is larger lower down, then passes them to JellyFish.Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JellyEmitter : MonoBehaviour {
	public JellyFish jellyPrefab;
	
	public float spawnMinTime;
	public float spawnMaxTime;
	private float spawnTime;
	
	public float spawnMaxHeight;
	public float spawnMinHeight;
	public float spawnMinSpeed;
	public float spawnMaxSpeed;
	public float spawnMinUpSpeed;
	public float spawnMaxUpSpeed;
	
	public float[] spawnScales;
	public AudioClip[] audioClips;
	
	private float currentTime;
	private IList<JellyFish> jellyList;
	
	private void Start() {
		jellyList = new List<JellyFish>();
		
		spawnTime = Random.Range(spawnMinTime, spawnMaxTime);
	}
	
	private void Update() {
		currentTime += Time.deltaTime;
		
		if(currentTime >= spawnTime) {
			float currentHeight = Random.Range(spawnMinHeight, spawnMaxHeight);
			int spawnScaleIndex = Random.Range(0, spawnScales.Length);
			float currentScale = spawnScales[spawnScaleIndex];
			// audioClips shares the scale index, so it must be at least as long as spawnScales.
			AudioClip currentAudioClip = audioClips[spawnScaleIndex];
			float currentSpeed = Random.Range(spawnMinSpeed, spawnMaxSpeed);
			// For example, a height of 2 with a maximum of 10 gives t = 0.8, close to
			// spawnMaxUpSpeed; at the maximum height the minimum up speed is used.
			float currentUpSpeed = Mathf.Lerp(spawnMinUpSpeed, spawnMaxUpSpeed, 1f - (currentHeight / spawnMaxHeight));
			
			JellyFish currentJelly = FindJelly();
			if(currentJelly == null)
			{
				currentJelly = Instantiate(jellyPrefab, new Vector3(transform.position.x, currentHeight, transform.position.z), Quaternion.identity) as JellyFish;
				jellyList.Add(currentJelly);
			}
			else
			{
				// Reactivation is needed because JellyFish.Hit deactivates the whole object.
				currentJelly.gameObject.SetActiveRecursively(true);
				currentJelly.transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
			}
			
			// Swim animation speed runs from 0.5 at zero speed to 2 at spawnMaxSpeed.
			float currentSwimAnimSpeed = Mathf.Lerp(0.5f, 2f, currentSpeed / spawnMaxSpeed); 
			currentJelly.Init(currentScale, currentAudioClip, currentSpeed, currentUpSpeed, currentSwimAnimSpeed);
			
			currentTime = 0;
			spawnTime = Random.Range(spawnMinTime, spawnMaxTime);
		}
	}
	
	private JellyFish FindJelly()
	{
		for(int i = 0 ; i < jellyList.Count ; i++)
		{
			// The first inactive jellyfish found is reused.
			if(!jellyList[i].gameObject.active)
			{
				return jellyList[i];
			}
		}
		
		return null;
	}
}
