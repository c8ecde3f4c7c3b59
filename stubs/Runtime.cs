// Stand-in for the Unity engine's runtime services (Time, Input, Screen, Application, PlayerPrefs, Resources, Debug).
// The driver sets input between frames with the Set... methods; the Down/Up forms hold for the frame of the change.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		public static float realtimeSinceStartup { get; private set; }

		internal static void Advance(float dt)
		{
			// No cap is applied, whereas Unity limits deltaTime to Time.maximumDeltaTime, a third
			// of a second by default.
			deltaTime = dt * timeScale;
			time += deltaTime;
			realtimeSinceStartup += dt;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = 0f;
			time = 0f;
			timeScale = 1f;
			frameCount = 0;
			realtimeSinceStartup = 0f;
		}
	}

	/// <summary>
	/// There are only four keys, numbered 0 to 3. Unity's KeyCode has many more, with other values
	/// (Escape is 27 and Space is 32), so ints cast to keys do not match.
	/// </summary>
	public enum KeyCode
	{
		None,
		Escape,
		Menu,
		Space
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum DeviceOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		FaceUp,
		FaceDown
	}

	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class Input
	{
		static readonly HashSet<object> held = new HashSet<object>();
		static readonly HashSet<object> heldLastFrame = new HashSet<object>();
		static readonly HashSet<object> down = new HashSet<object>();
		static readonly HashSet<object> up = new HashSet<object>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static DeviceOrientation deviceOrientation { get; private set; }

		public static void SetMousePosition(Vector3 position)
		{
			mousePosition = position;
		}

		public static void SetMouseButton(int button, bool pressed)
		{
			Set("mouse" + button, pressed);
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			Set(key, pressed);
		}

		/// <summary>A named button such as "Jump"; while it is held its axis reads 1.</summary>
		public static void SetButton(string name, bool pressed)
		{
			Set("button:" + name, pressed);
		}

		public static void SetAxis(string name, float value)
		{
			axes[name] = value;
		}

		public static void SetTouches(params Touch[] current)
		{
			touches = current;
		}

		public static void SetDeviceOrientation(DeviceOrientation orientation)
		{
			deviceOrientation = orientation;
		}

		static void Set(object control, bool pressed)
		{
			if(pressed)
			{
				held.Add(control);
			}
			else
			{
				held.Remove(control);
			}
		}

		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach(object c in held)
			{
				if(!heldLastFrame.Contains(c))
				{
					down.Add(c);
				}
			}
			foreach(object c in heldLastFrame)
			{
				if(!held.Contains(c))
				{
					up.Add(c);
				}
			}
		}

		internal static void EndFrame()
		{
			heldLastFrame.Clear();
			heldLastFrame.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			heldLastFrame.Clear();
			down.Clear();
			up.Clear();
			axes.Clear();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
			deviceOrientation = DeviceOrientation.Unknown;
		}

		public static bool GetMouseButton(int button) { return held.Contains("mouse" + button); }
		public static bool GetMouseButtonDown(int button) { return down.Contains("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return up.Contains("mouse" + button); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetButton(string name) { return held.Contains("button:" + name); }
		public static bool GetButtonDown(string name) { return down.Contains("button:" + name); }
		public static bool GetButtonUp(string name) { return up.Contains("button:" + name); }

		/// <summary>
		/// The value is returned as it was set, with no smoothing or clamping. A name never set
		/// gives 0 here, whereas Unity throws for an axis not defined in its input settings.
		/// </summary>
		public static float GetAxis(string name)
		{
			float value;
			if(axes.TryGetValue(name, out value))
			{
				return value;
			}
			return GetButton(name) ? 1f : 0f;
		}

		public static bool anyKey
		{
			get { return held.Count > 0; }
		}

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;

		internal static void Reset()
		{
			width = 1024;
			height = 768;
			orientation = ScreenOrientation.LandscapeLeft;
		}
	}

	public static class Application
	{
		static AsyncOperation pending;

		public static string loadedLevelName { get; private set; }

		/// <summary>Read back by the driver: the last URL opened, and whether the game asked to quit.</summary>
		public static string openedURL { get; private set; }
		public static bool quitRequested { get; private set; }

		internal static void Reset()
		{
			pending = null;
			loadedLevelName = null;
			openedURL = null;
			quitRequested = false;
		}

		/// <summary>Ends the current level's objects and hands the name to the driver's loader.</summary>
		public static void LoadLevel(string name)
		{
			Engine.EndLevel();
			loadedLevelName = name;
			if(Engine.LevelLoader != null)
			{
				Engine.LevelLoader(name);
			}
		}

		/// <summary>The level is loaded at the end of the next frame (the loading screen shows for one); the operation is then done.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			pending = new AsyncOperation();
			pending.level = name;
			pending.frame = Engine.FrameCount;
			return pending;
		}

		internal static void LoadPending()
		{
			AsyncOperation op = pending;
			if(op != null && Engine.FrameCount > op.frame)
			{
				pending = null;
				LoadLevel(op.level);
				op.isDone = true;
			}
		}

		public static void OpenURL(string url)
		{
			openedURL = url;
		}

		public static void Quit()
		{
			quitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held in memory only, so nothing outlives the process, unlike Unity, which
		/// saves preferences to disk.
		/// </summary>
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			ints[key] = value;
		}

		public static void DeleteAll()
		{
			ints.Clear();
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		/// <summary>Reads path plus a known extension from Engine.ResourcesFolder; null when absent.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if(Engine.ResourcesFolder == null)
			{
				return null;
			}
			string basePath = Path.Combine(Engine.ResourcesFolder, path);
			Object found = null;
			if(File.Exists(basePath + ".wav"))
			{
				found = AudioClip.FromWav(Path.GetFileName(path), File.ReadAllBytes(basePath + ".wav"));
			}
			else if(File.Exists(basePath + ".txt") || File.Exists(basePath + ".csv"))
			{
				string file = File.Exists(basePath + ".txt") ? basePath + ".txt" : basePath + ".csv";
				found = new TextAsset(File.ReadAllText(file));
				found.name = Path.GetFileName(path);
			}
			return found != null && systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// The operation reports done at once and unloads nothing.
			AsyncOperation op = new AsyncOperation();
			op.isDone = true;
			return op;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine(message);
		}

		/// <summary>
		/// This and DrawRay have empty bodies, so nothing is drawn, whereas Unity shows these lines
		/// in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
