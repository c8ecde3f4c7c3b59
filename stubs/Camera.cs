// Stand-in for the Unity engine's Camera: the main camera, projection, screen-to-world points and rays.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		float nearClipPlane = 0.3f;
		float? ownAspect;

		/// <summary>Width over height; Screen.width / Screen.height until set.</summary>
		public float aspect
		{
			get { return ownAspect ?? (float)Screen.width / Screen.height; }
			set { ownAspect = value; }
		}

		/// <summary>The enabled camera tagged "MainCamera" on an active object in the level.</summary>
		public static Camera main
		{
			get
			{
				foreach(GameObject go in Engine.LevelObjects())
				{
					if(go.Live && go.tag == "MainCamera")
					{
						foreach(Camera cam in go.GetComponents<Camera>())
						{
							if(cam.enabled)
							{
								return cam;
							}
						}
					}
				}
				return null;
			}
		}

		public static Camera mainCamera
		{
			get { return main; }
		}

		public float GetScreenWidth()
		{
			return Screen.width;
		}

		public float GetScreenHeight()
		{
			return Screen.height;
		}

		/// <summary>The world point of a pixel (origin bottom-left) at distance depth in front of the camera.</summary>
		Vector3 PixelToWorld(Vector3 pixel, float depth)
		{
			float nx = pixel.x / Screen.width * 2f - 1f;
			float ny = pixel.y / Screen.height * 2f - 1f;
			float halfHeight = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			Vector3 local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, depth);
			return transform.position + transform.rotation * local;
		}

		/// <summary>z is the distance from the camera along its forward axis.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return PixelToWorld(position, position.z);
		}

		/// <summary>Orthographic: from the pixel on the near plane along forward. Perspective: from the camera through the pixel.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			if(orthographic)
			{
				return new Ray(PixelToWorld(position, nearClipPlane), transform.forward);
			}
			return new Ray(transform.position, PixelToWorld(position, 1f) - transform.position);
		}
	}
}
