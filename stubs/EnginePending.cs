// Stand-in for the Unity engine's components and assets: cameras, physics, renderers, meshes, GUI (placeholder until filled in).
namespace UnityEngine {
public class Collider : Component {} public class BoxCollider : Collider {} public class MeshCollider : Collider {}
public class Rigidbody : Component {} public class Renderer : Component {} public class MeshRenderer : Renderer {} public class SkinnedMeshRenderer : Renderer {}
public class MeshFilter : Component {} public class Camera : Behaviour {} public class Light : Behaviour {} 
public class TextAsset : Object { public TextAsset(string t){} }
public class Material : Object {} public class Shader : Object {} public class Texture2D : Object {} public class Mesh : Object {}
public class Collision {} public class GUIStyle {} public class RaycastHit {} public class Physics {} 
public class GUI {} public class GUILayout {} public class Gizmos {} public class GL {}
}
