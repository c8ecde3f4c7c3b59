using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns random cloud prefabs as children with random speeds, adding one whenever the newest
/// cloud's world x is 5 or less.
/// </summary>
public class CloudScriptHandler : MonoBehaviour {

	public GameObject[] listOfClouds;
	public Vector2 cloudSpeedFactorRandomSeeds = new Vector2(1.0f, 1.0f);
	public Vector2 spawnTimeRandomSeeds;
	public Vector3 cloudMovementDirection = new Vector3(1.0f, 0.0f, 0.0f);
	public Vector3 positionMax;
	public Vector3 positionMin;
	public float delayBeforeFirstSpawn;
	
	public float lifeTime = 1.0f;
	
	private ArrayList children;
	private float savedDeltaTime;
	
	private float spawnTimer;
	private float timeToSpawn;
	
	private int lastRand = -1;

	private float defaultOffset = 5;
	
	// Use this for initialization
	void Start () {
		timeToSpawn = Random.Range(spawnTimeRandomSeeds.x, spawnTimeRandomSeeds.y);
		savedDeltaTime = 0.0f;
		children = new ArrayList();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		savedDeltaTime += Time.deltaTime;
		
		// Nothing spawns until delayBeforeFirstSpawn seconds have passed.
		if(savedDeltaTime <= delayBeforeFirstSpawn)
		{
			return;
		}
		
		spawnTimer += Time.deltaTime;
		
		// Ensures there is a live newest cloud for the check below to read; once the newest has
		// died after its lifeTime, the list starts over.
		if(children.Count > 0 && (GameObject)children[children.Count - 1] == null) children.Clear();
		if(children.Count == 0)
		{
			CreateNewCloud();
		}
		
		if(children.Count > 0)
		{
			GameObject newestCloud = (GameObject)children[children.Count - 1];
			print (gameObject.transform.position);
			print(newestCloud.transform.position);
			if(newestCloud.transform.position.x <= 5)
			{
				CreateNewCloud();
			}			
		}
	}
	
	void CreateNewCloud()
	{
		if(listOfClouds.Length > 0)
		{
			
			// A single prefab has nothing to alternate with, so its last pick is forgotten.
			if(listOfClouds.Length == 1) lastRand = -1;
			int pick = lastRand;
			// Rerolls until the index differs from the previous pick, so the same prefab never
			// appears twice in a row when there are several.
			while(pick == lastRand)
			{
				pick = Random.Range(0, listOfClouds.Length);
			}
			lastRand = pick;
			
			// A null slot skips this spawn but still becomes lastRand.
			if(listOfClouds[pick] == null) return;
			
			GameObject newCloud = Object.Instantiate(listOfClouds[pick]) as GameObject;
			newCloud.transform.parent = gameObject.transform;
			newCloud.transform.localRotation = Quaternion.identity;
			children.Add(newCloud);
			float offset;
			// These two prefabs spawn 2 and 1 units further toward negative x; defaultOffset adds
			// 5 for the first cloud only, since every branch resets it.
			if(newCloud.name == "mesh_05_anim(Clone)")
			{
				offset = 2.0f + defaultOffset;
				defaultOffset = 0;
			}
			else if(newCloud.name == "mesh_02_anim(Clone)")
			{
				offset = 1.0f + defaultOffset;
				defaultOffset = 0;
			}
			else
			{
				offset = defaultOffset;
				defaultOffset = 0;
			}
			newCloud.transform.localPosition = CalculatePosition(offset);
			newCloud.GetComponent<CloudScript>().cloudSpeedFactor = Random.Range(cloudSpeedFactorRandomSeeds.x, cloudSpeedFactorRandomSeeds.y);
			newCloud.GetComponent<CloudScript>().cloudDirection = cloudMovementDirection;
			newCloud.GetComponent<CloudScript>().lifeTime = lifeTime;
		}
	}
	
	/// <summary>
	/// Random local position in the min/max box, with x shifted by -offset, e.g. min.x 0, max.x 10
	/// and offset 7 give x between -7 and 3.
	/// </summary>
	Vector3 CalculatePosition(float offset)
	{
		return new Vector3()
		{
			x = Random.Range(positionMin.x - offset, positionMax.x - offset),
			y = Random.Range(positionMin.y, positionMax.y),
			z = Random.Range(positionMin.z, positionMax.z)
		};
	}
}
