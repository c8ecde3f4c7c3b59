// Stand-in for the Unity engine's animation, audio and particles (placeholder until filled in).
namespace UnityEngine {
public class Animation : Behaviour {} public class AudioSource : Behaviour {} public class AudioListener : Behaviour {} public class ParticleEmitter : Component {}
public class AnimationClip : Object {} public class AnimationState {} public class AudioClip : Object { internal static AudioClip FromWav(string n, byte[] b){return null;} }
}
