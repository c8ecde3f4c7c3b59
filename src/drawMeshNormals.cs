/*
 * When drawNormals is set, draws a debug line each frame for every triangle. Each line starts at
 * the triangle's vertex average, offset by the rigidbody position, and points along the average of
 * its three vertex normals scaled by lengthOfNormal. The mesh is read once in Start.
 */
using UnityEngine;

public class drawMeshNormals : MonoBehaviour {

	public bool drawNormals = false;
	
	Mesh target;
	
	public float lengthOfNormal = 0.5f;
	// Use this for initialization
	void Start () {
	
		target = gameObject.GetComponent<MeshFilter>().mesh;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!drawNormals)
			return;
		
		for(int i = 0; i < target.triangles.Length; i+= 3)
		{
			Vector3 grandCenter = (target.vertices[target.triangles[i]] + target.vertices[target.triangles[i+1]] + target.vertices[target.triangles[i+2]]);
			grandCenter *= .33333f;
			
			Vector3 grandNormal = (target.normals[target.triangles[i]] + target.normals[target.triangles[i+1]] + target.normals[target.triangles[i+2]]);
			grandNormal *= .33333f;
			
			Vector3 center = grandCenter + gameObject.rigidbody.position;
			Vector3 normalPoint = center + grandNormal * lengthOfNormal;
			
			Debug.DrawLine(center, normalPoint);
			
			
		}


	}
}
