// Stand-in for the GUI kit's controls, texts and sprites (UIButton, UIStateToggleBtn, SpriteText, PackedSprite, SimpleSprite): written from what src/ calls.
using UnityEngine;

public interface IUIObject
{
}

public delegate void EZValueChangedDelegate(IUIObject obj);

public enum UI3DButtonState
{
	UP,
	DOWN
}

/// <summary>A sprite-drawn control: keeps its colour and calls its value-changed delegates.</summary>
public class AutoSpriteControlBase : MonoBehaviour, IUIObject
{
	EZValueChangedDelegate changed;

	public Color Color { get; private set; } = Color.white;

	public void SetColor(Color c)
	{
		Color = c;
	}

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed = del;
	}

	public void AddValueChangedDelegate(EZValueChangedDelegate del)
	{
		changed += del;
	}

	protected void ValueChanged()
	{
		if(changed != null)
		{
			changed(this);
		}
	}
}

/// <summary>
/// A button. Click (the player's press) does nothing while DISABLED; otherwise it calls the
/// value-changed delegates and the method the scene wired by name on scriptWithMethodToInvoke.
/// </summary>
public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE
	{
		NORMAL,
		DISABLED
	}

	public CONTROL_STATE controlState;
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	public void SetControlState(CONTROL_STATE state)
	{
		controlState = state;
	}

	public void Click()
	{
		if(controlState == CONTROL_STATE.DISABLED)
		{
			return;
		}
		ValueChanged();
		if(scriptWithMethodToInvoke != null && methodToInvoke != "")
		{
			Engine.Call(scriptWithMethodToInvoke, methodToInvoke, null, false);
		}
	}
}

/// <summary>A two-state toggle (UI3DButtonState UP and DOWN); every change of state calls the delegates.</summary>
public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int StateNum { get; private set; }

	public void SetToggleState(int state)
	{
		StateNum = state;
		ValueChanged();
	}

	/// <summary>The player's press: moves to the other state.</summary>
	public void ToggleState()
	{
		SetToggleState((StateNum + 1) % 2);
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = "";
	public float maxWidth;
	public float lineSpacing = 1f;
	public float characterSize = 1f;

	public Color Color { get; private set; } = Color.white;

	public void SetColor(Color c)
	{
		Color = c;
	}

	public void SetLineSpacing(float spacing)
	{
		lineSpacing = spacing;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}
}

public class SimpleSprite : MonoBehaviour
{
	public Color Color { get; private set; } = Color.white;

	public void SetColor(Color c)
	{
		Color = c;
	}
}

public class PackedSprite : MonoBehaviour
{
}
