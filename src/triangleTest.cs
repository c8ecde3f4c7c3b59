using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class triangleTest : MonoBehaviour {

	
	// Use this for initialization
	void Start () {
	
		// The vertices alternate bottom and top at x 0, 0.5 and 1.
		Vector3[] vertices = new Vector3[] {new Vector3(0,0,0), new Vector3(0,1,0), new Vector3(1/2.0f,0,0), new Vector3(1/2.0f, 1, 0), new Vector3(1,0,0),new Vector3(1,1,0)};
		// 6 vertices give 12 indices, which is 4 triangles: triangle k = (k, k+1, k+2) for even k
		// and (k, k+2, k+1) for odd k, so all of them wind the same way.
		int[] indices = new int[vertices.Length * 2];
		
		int l = 1;
		for(int i = 1; i < indices.Length; i+=3)
		{
			indices[i-1] = l - 1;
			indices[i] = l + 1 - l % 2;
			indices[i+1] = l + l % 2;

			l++;
		}
		
		Mesh _mesh = new Mesh();
		
		_mesh.vertices = vertices;
		_mesh.triangles = indices;
		
		_mesh.RecalculateNormals();
		_mesh.RecalculateBounds();
		_mesh.Optimize();
		GetComponent<MeshFilter>().mesh = _mesh;
		
	}
	
	// Update is called once per frame
	void Update () {
	}
}
