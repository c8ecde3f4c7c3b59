using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class cartGameMeshHandler : MonoBehaviour {
	
	private ArrayList listOfGroundMeshes;
	public GameObject railPlank1;
	public GameObject railPlank2;
	public GameObject railPillarBase;
	public GameObject railPillarSupport;
	public Material railMaterial;
		
	// Use this for initialization
	void Start () {
		
		// Starts from the child named "Ground" (with none yet, the list stays empty), walks back to
		// the head of the chain, then walks forward so the list is in track order. A loop in the
		// links would never exit.
		listOfGroundMeshes = new ArrayList();
		if(transform.Find("Ground") == null) return;
		GameObject ground = transform.Find("Ground").gameObject;
		
		while(ground.GetComponent<cartGameMeshGenerator>().previousSibling != null)
		{
			ground = ground.GetComponent<cartGameMeshGenerator>().previousSibling;
		}
		while(ground != null)
		{
			
			listOfGroundMeshes.Add(ground);
			ground = ground.GetComponent<cartGameMeshGenerator>().nextSibling;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
	}
	
	public void AddMesh() {
		
		// The list is not serialized: when Start has not run (as after a script reload), it is built now.
		if(listOfGroundMeshes == null) Start();
		GameObject go = new GameObject("Ground");
		
		go.transform.parent = gameObject.transform;
		
		GameObject[] groundCasted = listOfGroundMeshes.ToArray(typeof(GameObject)) as GameObject[];
		
		// The new segment is linked in both directions before GenerateMesh runs, so it can read
		// the previous segment's end point.
		if(groundCasted.Length > 0 )
			groundCasted[groundCasted.Length - 1].GetComponent<cartGameMeshGenerator>().nextSibling = go;
		
		go.AddComponent<MeshFilter>();
		go.AddComponent<MeshRenderer>();
		go.GetComponent<MeshRenderer>().castShadows = false;
		go.GetComponent<MeshRenderer>().receiveShadows = false;
		
		go.AddComponent<cartGameMeshGenerator>();
		go.GetComponent<cartGameMeshGenerator>().railPlank1 = railPlank1;
		go.GetComponent<cartGameMeshGenerator>().railPlank2 = railPlank2;
		go.GetComponent<cartGameMeshGenerator>().railPillarBase = railPillarBase;
		go.GetComponent<cartGameMeshGenerator>().railPillarSupport = railPillarSupport;
		
		
		
		if(groundCasted.Length > 0)
			go.GetComponent<cartGameMeshGenerator>().previousSibling = groundCasted[groundCasted.Length - 1];
		
		// Only the new segment and anything after it is rebuilt.
		go.GetComponent<cartGameMeshGenerator>().GenerateMesh();
		
		 listOfGroundMeshes.Add(go);
		
	}
}
