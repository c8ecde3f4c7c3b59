// Stand-in for the Unity engine's physics: colliders, rigidbodies, raycasts and trigger messages (no collision response).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial ownMaterial;

		public PhysicMaterial material
		{
			get { return ownMaterial ?? (ownMaterial = new PhysicMaterial()); }
		}

		internal override void Added()
		{
			Engine.PhysicsStep = Physics.Step;
		}

		internal override void Copied(Component original)
		{
			if(ownMaterial != null)
			{
				ownMaterial = (PhysicMaterial)ownMaterial.CopyAsset();
			}
		}

		internal bool Working
		{
			get { return enabled && !destroyed && gameObject.Live; }
		}
	}

	/// <summary>A box of size around center in its object's space: rays test the oriented box, overlaps its world axis-aligned bounds.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The distance along the ray to where it enters the box, or -1 (as in the engine, a ray that starts inside misses).</summary>
		internal float Hit(Ray ray, float maxDistance)
		{
			Matrix4x4 toLocal = transform.worldToLocalMatrix;
			Vector3 o = toLocal.MultiplyPoint(ray.origin) - center;
			Vector3 d = toLocal.MultiplyVector(ray.direction);
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			for(int axis = 0; axis < 3; axis++)
			{
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float half = (axis == 0 ? size.x : axis == 1 ? size.y : size.z) * 0.5f;
				if(Mathf.Abs(da) < 1e-9f)
				{
					if(oa < -half || oa > half)
					{
						return -1f;
					}
					continue;
				}
				float t1 = (-half - oa) / da;
				float t2 = (half - oa) / da;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near >= 0f && near <= far && near <= maxDistance ? near : -1f;
		}

		internal void WorldBounds(out Vector3 min, out Vector3 max)
		{
			Matrix4x4 toWorld = transform.localToWorldMatrix;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for(int i = 0; i < 8; i++)
			{
				Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1f : 1f, (i & 2) == 0 ? -1f : 1f, (i & 4) == 0 ? -1f : 1f));
				Vector3 p = toWorld.MultiplyPoint(corner);
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public float staticFriction = 0.6f;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public Vector3 centerOfMass;
		public Vector3 inertiaTensor = Vector3.one;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		Vector3 force;
		Vector3 torque;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void AddForce(Vector3 f)
		{
			force += f;
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z));
		}

		public void AddTorque(Vector3 t)
		{
			torque += t;
		}

		internal override void Added()
		{
			Engine.PhysicsStep = Physics.Step;
		}

		/// <summary>Forces and torques act on a unit mass and inertia for one step; angular speed is capped at 7 rad/s as in the engine.</summary>
		internal void Integrate(float dt)
		{
			if(!isKinematic)
			{
				velocity += (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
				transform.position += velocity * dt;
				if(!freezeRotation)
				{
					// Torque goes straight into angular velocity, ignoring mass, centerOfMass and
					// the inertia tensor, which Unity uses; there is also no angular drag, whereas
					// Unity gives it 0.05 by default.
					angularVelocity += torque * dt;
					if(angularVelocity.magnitude > 7f)
					{
						angularVelocity = angularVelocity.normalized * 7f;
					}
					float angle = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
					if(angle > 0f)
					{
						transform.rotation = Quaternion.AngleAxis(angle, angularVelocity.normalized) * transform.rotation;
					}
				}
			}
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;

		public Transform transform
		{
			get { return collider.transform; }
		}
	}

	/// <summary>Built by a driver that calls OnCollisionEnter itself.</summary>
	public class Collision
	{
		public Vector3 impactForceSum;
	}

	public static class Physics
	{
		internal static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static Physics()
		{
			Engine.Resetting += () => touching.Clear();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}

		/// <summary>Every enabled BoxCollider on an active object whose layer is in the mask, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			// Only BoxColliders take part, so a ray never hits a MeshCollider here, unlike in
			// Unity.
			foreach(BoxCollider box in Boxes())
			{
				if((layerMask & (1 << box.gameObject.layer)) != 0)
				{
					float t = box.Hit(ray, distance);
					if(t >= 0f)
					{
						hits.Add(new RaycastHit { collider = box, distance = t, point = ray.GetPoint(t) });
					}
				}
			}
			// Sorting nearest first is extra here: Unity's RaycastAll returns its hits in no
			// guaranteed order.
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach(GameObject go in Engine.LevelObjects())
			{
				foreach(BoxCollider box in go.GetComponents<BoxCollider>())
				{
					if(box.Working)
					{
						boxes.Add(box);
					}
				}
			}
			return boxes;
		}

		/// <summary>The frame's physics: rigidbodies move, then trigger pairs that began or stopped overlapping get their messages.</summary>
		internal static void Step()
		{
			foreach(GameObject go in Engine.LevelObjects())
			{
				if(go.Live)
				{
					foreach(Rigidbody body in go.GetComponents<Rigidbody>())
					{
						// Bodies move once per frame by Time.deltaTime, whereas Unity steps
						// physics at a fixed timestep, possibly several times in one frame.
						body.Integrate(Time.deltaTime);
					}
				}
			}
			List<BoxCollider> boxes = Boxes();
			Vector3[] min = new Vector3[boxes.Count];
			Vector3[] max = new Vector3[boxes.Count];
			for(int i = 0; i < boxes.Count; i++)
			{
				boxes[i].WorldBounds(out min[i], out max[i]);
			}
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for(int i = 0; i < boxes.Count; i++)
			{
				for(int j = i + 1; j < boxes.Count; j++)
				{
					// Unlike Unity, neither object needs a Rigidbody for trigger messages, and
					// OnTriggerStay is never sent.
					if((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].gameObject != boxes[j].gameObject
						&& min[i].x <= max[j].x && min[j].x <= max[i].x && min[i].y <= max[j].y && min[j].y <= max[i].y && min[i].z <= max[j].z && min[j].z <= max[i].z)
					{
						now.Add((boxes[i], boxes[j]));
					}
				}
			}
			foreach((Collider, Collider) pair in now)
			{
				if(!touching.Contains(pair) && !touching.Contains((pair.Item2, pair.Item1)))
				{
					Tell(pair, "OnTriggerEnter");
				}
			}
			foreach((Collider, Collider) pair in touching)
			{
				if(!now.Contains(pair) && !now.Contains((pair.Item2, pair.Item1)) && pair.Item1.Working && pair.Item2.Working)
				{
					Tell(pair, "OnTriggerExit");
				}
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Tell((Collider, Collider) pair, string message)
		{
			if(pair.Item1.Working && pair.Item2.Working)
			{
				Engine.Send(pair.Item1.gameObject, message, pair.Item2, true);
				Engine.Send(pair.Item2.gameObject, message, pair.Item1, true);
			}
		}
	}
}
