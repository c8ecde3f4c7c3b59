// Stand-in for the GUI kit and the cutscene component (placeholder until filled in).
public class UIPanel : UnityEngine.MonoBehaviour {} public class UIPanelBase : UnityEngine.MonoBehaviour {} public class UIPanelManager : UnityEngine.MonoBehaviour {}
public class UIButton : UnityEngine.MonoBehaviour {} public class UIStateToggleBtn : UnityEngine.MonoBehaviour {} public class AutoSpriteControlBase : UnityEngine.MonoBehaviour {}
public interface IUIObject {} public delegate void EZValueChangedDelegate(IUIObject o); public class EZTransition {} public enum UI3DButtonState {UP, DOWN}
public class SpriteText : UnityEngine.MonoBehaviour {} public class PackedSprite : UnityEngine.MonoBehaviour {} public class SimpleSprite : UnityEngine.MonoBehaviour {}
public class CutScene : UnityEngine.MonoBehaviour {}
