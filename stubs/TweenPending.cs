// Stand-in for the tweening kit (placeholder until filled in).
public class iTween : UnityEngine.MonoBehaviour { public enum LoopType {none, loop, pingPong} public enum EaseType {linear} }
public class iTweenPath : UnityEngine.MonoBehaviour {} public static class iTweenExtensions {}
