// Stand-in for the Unity engine's immediate-mode drawing: GUI, GUILayout, GUIStyle, Gizmos and GL keep what they are given for a driver to read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public static Color color;
		public static int depth;
		static float? sliderValue;
		static int changedFrame = -1;

		/// <summary>Set by a control that changed this frame; false again in the next frame's GUI pass.</summary>
		public static bool changed
		{
			get { return changedFrame == Time.frameCount; }
			set { changedFrame = value ? Time.frameCount : -1; }
		}

		/// <summary>The last label drawn: its rect, colour and depth.</summary>
		public static Rect LabelRect { get; private set; }
		public static Color LabelColor { get; private set; }
		public static int LabelDepth { get; private set; }

		static GUI()
		{
			Engine.Resetting += Reset;
			Reset();
		}

		static void Reset()
		{
			color = Color.white;
			depth = 0;
			changed = false;
			sliderValue = null;
			LabelRect = new Rect();
			LabelColor = Color.clear;
			LabelDepth = 0;
			GUILayout.pressed.Clear();
		}

		public static void Label(Rect position, Texture2D image, GUIStyle style)
		{
			LabelRect = position;
			LabelColor = color;
			LabelDepth = depth;
		}

		/// <summary>The driver moves the next slider drawn to this value (as a player's drag would).</summary>
		public static void SetSlider(float value)
		{
			sliderValue = value;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if(sliderValue.HasValue)
			{
				float moved = Mathf.Clamp(sliderValue.Value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
				sliderValue = null;
				if(moved != value)
				{
					changed = true;
					return moved;
				}
			}
			return value;
		}
	}

	public enum EventType
	{
		Repaint,
		Layout
	}

	/// <summary>The GUI event OnGUI is handling: the engine sends a Layout and then a Repaint event each frame.</summary>
	public class Event
	{
		public static Event current = new Event();
		public EventType type;
	}

	public static class GUILayout
	{
		internal static readonly HashSet<string> pressed = new HashSet<string>();

		/// <summary>The driver presses the button with this text: its next Button call returns true, once.</summary>
		public static void Press(string text)
		{
			pressed.Add(text);
		}

		public static bool Button(string text)
		{
			if(pressed.Remove(text))
			{
				GUI.changed = true;
				return true;
			}
			return false;
		}

		public static void Space(float pixels)
		{
		}
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
	}

	public static class Gizmos
	{
		public static Color color;

		static Gizmos()
		{
			Engine.Resetting += Reset;
			Reset();
		}

		static void Reset()
		{
			color = Color.white;
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}

	public static class GL
	{
		public const int TRIANGLE_STRIP = 5;

		static readonly Stack<bool> saved = new Stack<bool>();
		static List<Vector3> drawing = new List<Vector3>();
		static bool ortho;
		static int mode;

		/// <summary>The last Begin/End block: its mode, its vertices, and whether it was drawn after LoadOrtho.</summary>
		public static int DrawnMode { get; private set; }
		public static Vector3[] DrawnVertices { get; private set; }
		public static bool DrawnOrtho { get; private set; }

		/// <summary>How many PushMatrix calls wait for their PopMatrix.</summary>
		public static int MatrixDepth
		{
			get { return saved.Count; }
		}

		static GL()
		{
			Engine.Resetting += Reset;
			Reset();
		}

		static void Reset()
		{
			saved.Clear();
			ortho = false;
			DrawnMode = 0;
			DrawnVertices = new Vector3[0];
			DrawnOrtho = false;
		}

		public static void PushMatrix()
		{
			saved.Push(ortho);
		}

		public static void PopMatrix()
		{
			ortho = saved.Pop();
		}

		public static void LoadOrtho()
		{
			ortho = true;
		}

		public static void Begin(int mode)
		{
			GL.mode = mode;
			drawing = new List<Vector3>();
		}

		public static void Color(UnityEngine.Color c)
		{
		}

		public static void Vertex3(float x, float y, float z)
		{
			drawing.Add(new Vector3(x, y, z));
		}

		public static void End()
		{
			DrawnMode = mode;
			DrawnVertices = drawing.ToArray();
			DrawnOrtho = ortho;
		}
	}
}
