using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]



public class cartGameMeshGenerator : MonoBehaviour {
	//should get this variables from the editor, now they are hardcoded for preview purposes
	
	public float precision = 1;		//the lower it is, the more triangles will be drawn
	public float meshWidth 	= 3;		//half the width of the mesh
	public float meshHeight = 2;	//the height of the mesh
	public float tiltDegree = 5;	//the tilt of the mesh, only increments (not decrements)
	public int waveCount = 1;		//how many waves per generatedMesh
	
	public float waveLenght = 2;	//the lenght of ONE wave
	public float waveHeightStart 	= 2;	//the height of ONE wave
	public float waveHeightEnd		= 2;	//the height of ONE wave
	
	public float distanceBetweenTracks = 4;
	
	public float groundOffsetZ = 0;
	public float railwayHeight = .2f;
	
	public iTweenPath path;
	
	public Material mat;
	
	//adnanced values. Careful
	public float yOffsetToFixTiltBug;
	
	private Mesh generatedMesh;
	private Mesh generatedCollMesh;
	private Mesh generatedTrackMesh;
	
	private GameObject collision;
	private Vector3[] collMeshVertices;
	private GameObject rightRailRoadTrack;
	private GameObject leftRailRoadTrack;
	
	private Vector2 previousPosition = Vector2.zero;
	//get the 2 last transform.x values from the previous mesh, that will make a tilted plane, and make the second point of the current mesh match the last point of the previous mesh
	public Vector2 parentPosition = new Vector2(0,0);
	public Vector2 currentPosition;
	//these are variables used to make this mesh parse the next mesh correctly, and apply the next mesh generator. Like a loop, chain, doubly-linked-list.
	public GameObject previousSibling;
	public GameObject nextSibling;
	public bool generateGround = true;
	
	public GameObject railPlank1;
	public GameObject railPlank2;
	public GameObject railPillarBase;
	public GameObject railPillarSupport;
	private GameObject plankGroup;
	
	void Awake ()
	{
		// The children are found only once GenerateMesh has made them; a fresh object has none.
		if(collision == null && transform.Find("collision") != null)
		{
			collision = transform.Find("collision").gameObject;
			rightRailRoadTrack = transform.Find("Right Track").gameObject;
			leftRailRoadTrack = transform.Find("Left Track").gameObject;
			plankGroup = transform.Find("plankGroup").gameObject;
		}
	}
	
	/// <summary>
	/// Slope of a step in degrees. (1,0) gives 0, (1,1) gives 45 and (0,1) gives 90. (-1,1) also
	/// gives 45, because the sign of x is lost.
	/// </summary>
	float GetAngleBetween(Vector2 theVector)
	{
		
		Vector2 to = Vector2.up * -1;
		float angle = Mathf.Acos (Vector2.Dot (theVector.normalized, to)) * Mathf.Rad2Deg - 90;
		return angle;
	}
	
	public string iTwinPathName = "hey";
	public void GenerateMesh()
	{
		//each mesh will use the extremity points of their parent as a reference to it's start
		if(previousSibling != null)
		{
			// The previous segment has already run GenerateMesh earlier in the same chain pass, so
			// its currentPosition holds its end point.
			waveHeightEnd = previousSibling.GetComponent<cartGameMeshGenerator>().waveHeightStart;
			parentPosition = previousSibling.GetComponent<cartGameMeshGenerator>().currentPosition;
		}
		
		if(plankGroup == null)
		{
			plankGroup = new GameObject("plankGroup");
			plankGroup.transform.parent = gameObject.transform;
		}
		else
		{
			// The old plank group is removed so that regenerating does not stack duplicate planks
			// and pillars.
			DestroyImmediate(plankGroup);
			plankGroup = new GameObject("plankGroup");
			plankGroup.transform.parent = gameObject.transform;
		}
		// j starts at 2 so the first sample gets a plank. Starting counter at 10 puts the first
		// pillar base on plank 7 and its support on plank 9. After that, each base and support
		// pair repeats every 18 planks.
		int i = 0, j = 2, plankCounter = 0, counter = 10;
		
		Vector3 pathStart 			= iTween.PointOnPath(iTweenPath.GetPath (iTwinPathName), 0); 
		Vector3 pathEnd 			= iTween.PointOnPath(iTweenPath.GetPath (iTwinPathName), 1);
		Vector3 pathSpan 			= pathEnd - pathStart;
		
		float pathMagnitude 		= pathSpan.magnitude;
		pathMagnitude /= precision;
		
		
		// Two vertices per sample. The sample count comes from the straight distance between the
		// path ends, not the arc length. A 10-unit span with precision 1 gives 22 entries, which
		// is 11 samples.
		Vector2[] coordinates 		= new Vector2[(int)pathMagnitude * 2 + 2];	//x,y
		collMeshVertices 			= new Vector3[coordinates.Length];
		Vector3[] collCoordinates 	= new Vector3[coordinates.Length];
		
		previousPosition = new Vector2(pathStart.x + parentPosition.x, pathStart.y);
		//the coordinates will be calculated using the iTween path length		
		for(i = 0; i < coordinates.Length; i += 2)
		{
			
			// Samples run t = 0, 2/20 ... 20/20 for 22 entries, so the last one is the path's end
			// (a single sample stays at t = 0).
			float t = i == 0 ? 0 : (float)i / (coordinates.Length - 2);
			Vector3 positionOnPath = iTween.PointOnPath(iTweenPath.GetPath (iTwinPathName), t);
			
			// Only x is shifted by the parent segment's end. y comes straight from the path.
			currentPosition.x = positionOnPath.x + parentPosition.x;
			currentPosition.y = positionOnPath.y;
			
			// previousPosition starts at the first sample, so the first plank lies flat.
			Vector2 result = new Vector2(currentPosition.x - previousPosition.x, currentPosition.y - previousPosition.y);
			float degree = GetAngleBetween(result);
			
			
			// A plank goes on every second sample, alternating between the two plank prefabs.
			if(j == 2)//create another plank
			{
				GameObject plank = null, theColumnOrWhatever = null;
				float pillarOffsetY = -2.95f;
				
				if(plankCounter == 0)
				{
					 // Pitched by the local slope after a 90 degree yaw, 0.1 below the track line.
					 plank = (GameObject)Instantiate(railPlank1, new Vector3(currentPosition.x, currentPosition.y - 0.1f, 0), Quaternion.Euler(-degree, 90, 0));
					 plankCounter = 1;
				}
				else
				{
					 plank = (GameObject)Instantiate(railPlank2, new Vector3(currentPosition.x, currentPosition.y - 0.1f, 0), Quaternion.Euler(-degree, 90, 0));
					 plankCounter = 0;
				}
				
				
				plank.transform.parent = plankGroup.transform;
				j = 0;
				
				if(counter == 16)
				{
					theColumnOrWhatever = (GameObject)Instantiate(railPillarBase, new Vector3(currentPosition.x, currentPosition.y + pillarOffsetY, 0), railPillarBase.transform.rotation);
					theColumnOrWhatever.transform.parent = plankGroup.transform;
				}
				
				if(counter == 18)
				{
					counter = 0;
					theColumnOrWhatever = (GameObject)Instantiate(railPillarSupport, new Vector3(currentPosition.x, currentPosition.y + pillarOffsetY, 0), railPillarBase.transform.rotation);
					theColumnOrWhatever.transform.parent = plankGroup.transform;
				}
				
				counter++;
			}
			
			//these coordinates will look like this
			//we are looking from top to bottom ,    .. and the Y axis is pointing downwards here
			//						.						
			//					.						.
			//		.									.
			coordinates[i] 		= new Vector2(currentPosition.x, currentPosition.y); 							//top of the hill
			coordinates[i + 1] 	= new Vector2(currentPosition.x, currentPosition.y - meshHeight); //bottom of the hill, so we can see the mesh in the scene

			// Rail strip: the top edge is railwayHeight above the path and the bottom edge is on
			// it.
			collCoordinates[i] = new Vector3(currentPosition.x, currentPosition.y + railwayHeight, 0);
			collCoordinates[i+1] = new Vector3(currentPosition.x, currentPosition.y, 0);
			
			AddVerticesToCollMesh(new Vector3(coordinates[i].x, coordinates[i].y, 0), i);
			j++;
			previousPosition = currentPosition;
		}
		
		//update tilt degree, so the next mesh will know the previous meshes tilt degree
		currentPosition.y = parentPosition.x * Mathf.Tan(tiltDegree * Mathf.Deg2Rad) + parentPosition.y;
		
		// Triangle k uses vertices k+2, k+1 and k for even k and k+1, k+2 and k for odd k, so all
		// of them wind the same way. 22 vertices give 20 triangles and 60 indices.
		// All three meshes share this array, so they must have the same vertex count.
		int[] indices = new int[(coordinates.Length - 2) * 3];
		int l = 1;
		for(i = 1; i < indices.Length; i+=3)
		{
			indices[i+1] = l - 1;
			indices[i] = l + 1 - l % 2;
			indices[i-1] = l + l % 2;
	
			l++;
		}
		
		Vector3[] coords = new Vector3[coordinates.Length];
		
		for(i = 0; i < coords.Length; i++)
		{
			coords[i] = new Vector3(coordinates[i].x, coordinates[i].y, groundOffsetZ);
		}
		
		// The meshes are created once and cleared on later calls. The filters and collider keep
		// the same Mesh objects, and clearing keeps old triangles from indexing a different vertex
		// count.
		if(generatedMesh == null)
		{
			generatedMesh = new Mesh();
			generatedMesh.name = "generatedMesh";
			
			generatedCollMesh = new Mesh();
			generatedCollMesh.name = "generatedCollMesh";
			
			generatedTrackMesh = new Mesh();
			generatedTrackMesh.name = "trackMesh";
		}
		else
		{
			generatedMesh.Clear();
			generatedCollMesh.Clear();
			generatedTrackMesh.Clear();
		}
		
		
		generatedTrackMesh.vertices = collCoordinates;
		generatedTrackMesh.triangles = indices;
		
		generatedTrackMesh.RecalculateBounds();
		generatedTrackMesh.Optimize();
		
		
		generatedMesh.vertices = coords;
		generatedMesh.triangles = indices;
		
		
		generatedMesh.RecalculateNormals();
		generatedMesh.RecalculateBounds();
		generatedMesh.Optimize();
		//define texture coordinates
		
		Vector2[] uvs = new Vector2[coords.Length];
		
		for(i = 0; i < uvs.Length; ++i)
		{
			// UVs equal the vertex x and y, so the texture tiles once per unit.
			uvs[i] = new Vector2(coords[i].x,	 coords[i].y);	
		}
		
		Vector2[] trackUvs = new Vector2[coords.Length];
		Vector3[] collisionNormals = new Vector3[coords.Length];
		Vector3[] trackNormals = new Vector3[coords.Length];
		
		for(i = 0; i < trackUvs.Length; i+=2)
		{
			
			// u advances 0.25 per sample and wraps at 10, which is every 40 samples. v is 0 on the
			// top edge and 1 on the bottom.
			trackUvs[i] = new Vector2((0.125f * i) % 10, 0);
			trackUvs[i+1] = new Vector2((0.125f * i) % 10, 1);
			
			collisionNormals[i] = Vector3.up;
			collisionNormals[i+1] = Vector3.up;
			
			trackNormals[i] = Vector3.forward * -1;
			trackNormals[i+1] = Vector3.forward * -1;
		}
		generatedTrackMesh.uv = trackUvs;
		generatedTrackMesh.normals = trackNormals;
		generatedMesh.uv = uvs;
		// Assign the mesh object and update it		
		GetComponent<MeshFilter>().mesh = generatedMesh;
		GetComponent<MeshRenderer>().castShadows = false;
		GetComponent<MeshRenderer>().receiveShadows = false;
		// The ground mesh is still built when generateGround is false; it is just not drawn.
		GetComponent<MeshRenderer>().enabled = generateGround;
	
		generatedCollMesh.vertices = collMeshVertices;
		generatedCollMesh.triangles = indices;
		generatedCollMesh.normals = collisionNormals;
		generatedCollMesh.RecalculateBounds();
		generatedCollMesh.Optimize();
		generatedCollMesh.uv = trackUvs;
		
		if(collision == null)
		{
			collision = new GameObject("collision");
			collision.AddComponent<MeshCollider>();
			collision.AddComponent<Rigidbody>();
			collision.AddComponent<MeshRenderer>();
			collision.AddComponent<MeshFilter>();
			collision.transform.parent = gameObject.transform;
			
			collision.transform.localPosition = Vector3.zero;
			collision.transform.localRotation = Quaternion.identity;
			collision.transform.localEulerAngles = Vector3.zero;
			
			leftRailRoadTrack = new GameObject("Left Track");
			leftRailRoadTrack.transform.parent = gameObject.transform;
			leftRailRoadTrack.AddComponent<MeshFilter>();
			leftRailRoadTrack.AddComponent<MeshRenderer>();
			
			rightRailRoadTrack = new GameObject("Right Track");
			rightRailRoadTrack.transform.parent = gameObject.transform;
			rightRailRoadTrack.AddComponent<MeshFilter>();
			rightRailRoadTrack.AddComponent<MeshRenderer>();
 		}
		
		collision.GetComponent<MeshCollider>().sharedMesh = generatedCollMesh;
		// Zero friction on the collider material, so the cart's motion comes from the forces in
		// cartBehavior.
		collision.GetComponent<MeshCollider>().material.dynamicFriction = 0;
		collision.GetComponent<MeshCollider>().material.staticFriction = 0;
		collision.GetComponent<Rigidbody>().useGravity = false;
		// Kinematic and without gravity, so the track never moves when the cart hits it.
		collision.GetComponent<Rigidbody>().isKinematic = true;
		collision.GetComponent<Rigidbody>().inertiaTensor = Vector3.one;
		collision.GetComponent<Rigidbody>().inertiaTensorRotation = Quaternion.identity;
		collision.GetComponent<MeshFilter>().mesh = generatedCollMesh;
		
		Vector3 leftTrackPosition = gameObject.transform.position;
		// Both rails share one mesh and sit half of distanceBetweenTracks either side in Z. With
		// the default of 4 that is z - 2 and z + 2.
		leftTrackPosition.z -= distanceBetweenTracks * .5f;
		
		leftRailRoadTrack.transform.position = leftTrackPosition;
		leftRailRoadTrack.GetComponent<MeshFilter>().mesh = generatedTrackMesh;
		
		Vector3 rightTrackPosition = gameObject.transform.position;
		rightTrackPosition.z += distanceBetweenTracks * .5f;
		rightRailRoadTrack.transform.position = rightTrackPosition;
		rightRailRoadTrack.GetComponent<MeshFilter>().mesh = generatedTrackMesh;
		
		
		if(nextSibling != null)
		{
			// Regenerates every later segment recursively. A loop in the sibling links would
			// recurse without end.
			nextSibling.GetComponent<cartGameMeshGenerator>().GenerateMesh();
		}
		
	}
	
	//the first vertice is on top, the second is at the bottom. Both are on the side.
	void AddVerticesToCollMesh(Vector3 vertice, int index)
	{
		// The pair spans 2 * meshWidth across Z, so the collision surface lies flat across the
		// track.
		Vector3 theUpper = vertice;
		theUpper.z += meshWidth;
		
		collMeshVertices[index] = theUpper;
		
		Vector3 theLower = vertice;
		theLower.z -= meshWidth;
		collMeshVertices[index + 1] = theLower;
	}
	
	public void AddChild()
	{
	}
	
}
