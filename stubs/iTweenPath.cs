// Stand-in for the tweening kit's path component (iTweenPath), written from what src/ calls: named nodes, one rotation (Euler angles) per node.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	public List<Vector3> rotations = new List<Vector3>();

	static iTweenPath Named(string requestedName)
	{
		foreach(iTweenPath p in FindObjectsOfType(typeof(iTweenPath)))
		{
			if(p.pathName == requestedName)
			{
				return p;
			}
		}
		return null;
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p = Named(requestedName);
		return p != null ? p.nodes.ToArray() : null;
	}

	public static Vector3[] GetRotations(string requestedName)
	{
		iTweenPath p = Named(requestedName);
		return p != null ? p.rotations.ToArray() : null;
	}
}
