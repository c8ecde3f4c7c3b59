// Stand-in for the Unity engine's Mesh, MeshFilter and CombineInstance: vertex data kept as given, copied on read and on write.
using System;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] ownVertices = new Vector3[0];
		Vector3[] ownNormals = new Vector3[0];
		Vector2[] ownUv = new Vector2[0];
		int[] ownTriangles = new int[0];

		public Mesh()
		{
			name = "";
		}

		public Vector3[] vertices
		{
			get { return (Vector3[])ownVertices.Clone(); }
			set { ownVertices = (Vector3[])value.Clone(); }
		}

		public Vector3[] normals
		{
			get { return (Vector3[])ownNormals.Clone(); }
			set { ownNormals = (Vector3[])value.Clone(); }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])ownUv.Clone(); }
			set { ownUv = (Vector2[])value.Clone(); }
		}

		public int[] triangles
		{
			get { return (int[])ownTriangles.Clone(); }
			set { ownTriangles = (int[])value.Clone(); }
		}


		public void Clear()
		{
			ownVertices = new Vector3[0];
			ownNormals = new Vector3[0];
			ownUv = new Vector2[0];
			ownTriangles = new int[0];
		}

		/// <summary>Each vertex gets the normalised sum of its triangles' normals, weighted by their area.</summary>
		public void RecalculateNormals()
		{
			Vector3[] sum = new Vector3[ownVertices.Length];
			for(int i = 0; i + 2 < ownTriangles.Length; i += 3)
			{
				int a = ownTriangles[i];
				int b = ownTriangles[i + 1];
				int c = ownTriangles[i + 2];
				Vector3 n = Vector3.Cross(ownVertices[b] - ownVertices[a], ownVertices[c] - ownVertices[a]);
				sum[a] += n;
				sum[b] += n;
				sum[c] += n;
			}
			for(int i = 0; i < sum.Length; i++)
			{
				sum[i] = sum[i].normalized;
			}
			ownNormals = sum;
		}

		/// <summary>The bounds serve culling, which nothing here does: nothing to keep.</summary>
		public void RecalculateBounds()
		{
		}

		/// <summary>Reorders data for the graphics card: nothing to do here, the mesh stays the same.</summary>
		public void Optimize()
		{
		}

		/// <summary>This mesh becomes every given mesh's vertices put through its matrix, one after another, with their triangles.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			int count = 0;
			int indices = 0;
			foreach(CombineInstance ci in combine)
			{
				count += ci.mesh.ownVertices.Length;
				indices += ci.mesh.ownTriangles.Length;
			}
			Vector3[] v = new Vector3[count];
			Vector3[] n = new Vector3[count];
			Vector2[] uvs = new Vector2[count];
			int[] t = new int[indices];
			int at = 0;
			int tAt = 0;
			foreach(CombineInstance ci in combine)
			{
				Mesh m = ci.mesh;
				for(int i = 0; i < m.ownVertices.Length; i++)
				{
					v[at + i] = ci.transform.MultiplyPoint(m.ownVertices[i]);
					n[at + i] = i < m.ownNormals.Length ? ci.transform.MultiplyVector(m.ownNormals[i]).normalized : Vector3.zero;
					uvs[at + i] = i < m.ownUv.Length ? m.ownUv[i] : Vector2.zero;
				}
				foreach(int index in m.ownTriangles)
				{
					t[tAt++] = index + at;
				}
				at += m.ownVertices.Length;
			}
			ownVertices = v;
			ownNormals = n;
			ownUv = uvs;
			ownTriangles = t;
		}
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public class MeshFilter : Component
	{
		Mesh shared;
		bool ownCopy;

		/// <summary>This object's own mesh: the first read copies a shared one (one that came with a copied object), as the engine does.</summary>
		public Mesh mesh
		{
			get
			{
				if(shared != null && !ownCopy)
				{
					shared = (Mesh)Object.Instantiate(shared);
				}
				ownCopy = true;
				return shared;
			}
			set
			{
				shared = value;
				ownCopy = true;
			}
		}

		public Mesh sharedMesh
		{
			get { return shared; }
			set
			{
				shared = value;
				ownCopy = false;
			}
		}

		internal override void Copied(Component original)
		{
			ownCopy = false;
		}
	}
}
