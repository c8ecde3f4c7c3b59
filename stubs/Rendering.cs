// Stand-in for the Unity engine's rendering assets and components: Renderer, Material, Shader, Texture2D, Light, TextAsset.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		Material shared;
		bool ownCopy;

		/// <summary>This renderer's own material: the first read copies a shared one, as the engine does.</summary>
		public Material material
		{
			get
			{
				if(shared == null)
				{
					shared = new Material(Shader.Find("Diffuse"));
				}
				else if(!ownCopy)
				{
					shared = (Material)Object.Instantiate(shared);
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

		internal override void Copied(Component original)
		{
			ownCopy = false;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		/// <summary>Readies the material's pass for drawing: there is nothing to draw, so it always succeeds.</summary>
		public bool SetPass(int pass)
		{
			return true;
		}
	}

	public class Shader : Object
	{
		/// <summary>A shader of that name (every name is known).</summary>
		public static Shader Find(string name)
		{
			Shader s = new Shader();
			s.name = name;
			return s;
		}
	}

	public class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			name = "";
		}

		public void SetPixel(int x, int y, Color color)
		{
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset(string text)
		{
			this.text = text;
			name = "";
		}
	}
}
