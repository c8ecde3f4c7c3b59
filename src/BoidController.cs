using UnityEngine;

/// <summary>
/// Spawns the flock as children at random points inside this object's box collider and keeps the
/// flock's centre (mean local position) and velocity current for its boids.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class BoidController : MonoBehaviour
{
	public float minVelocity = 5f;
	public float maxVelocity = 20f;
	public float randomness = 1f;
	public int flockSize = 20;
	public GameObject prefab;
	public Transform target;
	
	public Vector3 flockCenter;
	public Vector3 flockVelocity;
	
	private GameObject[] boids;
	
	void Start()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		boids = new GameObject[flockSize];
		for(int i = 0; i < flockSize; i++)
		{
			GameObject boid = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
			boid.transform.parent = transform;
			boid.transform.localPosition = box.center + new Vector3(
				(Random.value - 0.5f) * box.size.x,
				(Random.value - 0.5f) * box.size.y,
				(Random.value - 0.5f) * box.size.z);
			boid.GetComponent<BoidFlocking>().controller = this;
			boids[i] = boid;
		}
	}
	
	void Update()
	{
		Vector3 center = Vector3.zero;
		Vector3 velocity = Vector3.zero;
		foreach(GameObject boid in boids)
		{
			center += boid.transform.localPosition;
			velocity += boid.rigidbody.velocity;
		}
		flockCenter = center / flockSize;
		flockVelocity = velocity / flockSize;
	}
}
