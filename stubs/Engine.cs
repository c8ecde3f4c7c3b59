// Stand-in for the Unity engine's player loop: the level's objects, messages, coroutines, Invoke and destruction.
// A driver (the example, the tests) builds a level in code and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Each Step runs, in order: Start for behaviours not yet started, FixedUpdate, the physics
	/// step, Update, coroutines, Invoke calls, component ticks, LateUpdate, OnGUI twice, and
	/// OnRenderObject. Due destructions and a pending level load follow. Unlike Unity, FixedUpdate
	/// runs exactly once per Step whatever dt is. An exception thrown by a message is not logged
	/// and skipped but leaves Step at once.
	/// </summary>
	public static class Engine
	{
		class Routine
		{
			public MonoBehaviour owner;
			public string name;
			public Stack<IEnumerator> stack = new Stack<IEnumerator>();
			public object wait;
			public float resumeAt;
			public int yieldFrame;
			public bool done;
			public Coroutine handle;
		}

		class Pending
		{
			public MonoBehaviour owner;
			public string name;
			public float at;
		}

		static readonly List<GameObject> level = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int frame;
		static bool inFrame;

		/// <summary>Builds the named level: the driver's part, as the level's scene file would.</summary>
		public static Action<string> LevelLoader;

		/// <summary>The folder Resources.Load reads from.</summary>
		public static string ResourcesFolder;

		/// <summary>Called each frame after FixedUpdate: the physics step (rigidbodies, trigger overlaps).</summary>
		internal static Action PhysicsStep;

		/// <summary>Ends every object, coroutine, time, input and stored preference: a fresh player.</summary>
		public static void Reset()
		{
			foreach(GameObject go in level.ToArray())
			{
				MarkDestroyed(go);
			}
			level.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			frame = 0;
			inFrame = false;
			LevelLoader = null;
			ResourcesFolder = null;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.DeleteAll();
			Resetting?.Invoke();
		}

		/// <summary>Stand-ins with static state of their own clear it here.</summary>
		internal static event Action Resetting;

		/// <summary>Makes a prefab: an object that is not in the level and gets no messages until copied.</summary>
		public static GameObject Prefab(string name)
		{
			return new GameObject(name, false);
		}

		/// <summary>Steps one frame of dt seconds (scaled by Time.timeScale).</summary>
		public static void Step(float dt)
		{
			inFrame = true;
			frame++;
			Time.Advance(dt);
			Input.BeginFrame();
			foreach(MonoBehaviour b in Behaviours())
			{
				if(!b.started && b.awoken && b.enabled && b.gameObject.Live)
				{
					b.started = true;
					object r = Call(b, "Start", null, false);
					if(r is IEnumerator)
					{
						StartCoroutine(b, (IEnumerator)r, null);
					}
				}
			}
			Broadcast("FixedUpdate");
			PhysicsStep?.Invoke();
			Broadcast("Update");
			RunRoutines();
			RunInvokes();
			foreach(GameObject go in level.ToArray())
			{
				if(go.Live)
				{
					foreach(Component c in go.components.ToArray())
					{
						c.Tick(Time.deltaTime);
					}
				}
			}
			Broadcast("LateUpdate");
			Event.current.type = EventType.Layout;
			Broadcast("OnGUI");
			Event.current.type = EventType.Repaint;
			Broadcast("OnGUI");
			Broadcast("OnRenderObject");
			inFrame = false;
			EndFrame();
			Input.EndFrame();
		}

		/// <summary>Steps frames of dt until seconds of unscaled time have gone by.</summary>
		public static void Run(float seconds, float dt)
		{
			for(float t = 0f; t < seconds - 1e-5f; t += dt)
			{
				Step(dt);
			}
		}

		public static int FrameCount
		{
			get { return frame; }
		}

		internal static IEnumerable<GameObject> LevelObjects()
		{
			foreach(GameObject go in level.ToArray())
			{
				if(!go.destroyed)
				{
					yield return go;
				}
			}
		}

		/// <summary>Every behaviour that may take messages this frame: enabled, on a live object.</summary>
		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach(GameObject go in level.ToArray())
			{
				if(go.Live)
				{
					foreach(Component c in go.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if(b != null && !b.destroyed && b.enabled)
						{
							list.Add(b);
						}
					}
				}
			}
			return list;
		}

		static void Broadcast(string message)
		{
			foreach(MonoBehaviour b in Behaviours())
			{
				if(b.started && b.enabled && b.gameObject.Live && !b.destroyed)
				{
					Call(b, message, null, false);
				}
			}
		}

		internal static void Register(GameObject go)
		{
			level.Add(go);
		}

		internal static void Unregister(GameObject go)
		{
			level.Remove(go);
		}

		/// <summary>Runs Awake on each component of a live object that has not had it.</summary>
		internal static void Wake(GameObject go)
		{
			if(!go.Live)
			{
				return;
			}
			foreach(Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null && !b.awoken && !b.destroyed && go.Live)
				{
					b.awoken = true;
					try
					{
						Call(b, "Awake", null, false);
					}
					catch(Exception e)
					{
						// As the engine does: an exception in Awake is logged and AddComponent goes on.
						Debug.LogError(e);
					}
				}
			}
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if(!methods.TryGetValue(key, out m))
			{
				for(Type t = type; t != null && m == null; t = t.BaseType)
				{
					foreach(MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if(candidate.Name == name && candidate.GetParameters().Length <= 1)
						{
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message by name, whatever its access; a method with no parameter also takes a message with one.</summary>
		internal static object Call(Component target, string name, object value, bool hasValue)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if(m == null)
			{
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
			try
			{
				return m.Invoke(target, args);
			}
			catch(TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			foreach(Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if(b != null && !b.destroyed)
				{
					Call(b, name, value, hasValue);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Routine r = new Routine();
			r.owner = owner;
			r.name = name;
			r.handle = new Coroutine();
			r.stack.Push(routine);
			r.yieldFrame = frame;
			routines.Add(r);
			Resume(r);
			return r.handle;
		}

		static bool Ready(Routine r)
		{
			if(r.wait == null)
			{
				return frame > r.yieldFrame;
			}
			if(r.wait is WaitForSeconds)
			{
				return Time.time >= r.resumeAt - 1e-5f;
			}
			if(r.wait is Coroutine)
			{
				return ((Coroutine)r.wait).done;
			}
			if(r.wait is AsyncOperation)
			{
				return ((AsyncOperation)r.wait).isDone;
			}
			// Any other yielded value resumes on the next frame, like null; Unity resumes
			// WaitForEndOfFrame at the end of the same frame.
			return frame > r.yieldFrame;
		}

		static void Resume(Routine r)
		{
			while(r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch
				{
					Finish(r);
					throw;
				}
				if(r.done)
				{
					return;
				}
				if(!more)
				{
					r.stack.Pop();
					continue;
				}
				object current = top.Current;
				if(current is IEnumerator)
				{
					r.stack.Push((IEnumerator)current);
					continue;
				}
				r.wait = current;
				r.yieldFrame = frame;
				if(current is WaitForSeconds)
				{
					r.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
				}
				return;
			}
			Finish(r);
		}

		static void Finish(Routine r)
		{
			r.done = true;
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach(Routine r in routines.ToArray())
			{
				if(r.done)
				{
					continue;
				}
				if(r.owner.destroyed || !r.owner.gameObject.Live)
				{
					Finish(r);
					continue;
				}
				if(Ready(r))
				{
					Resume(r);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach(Routine r in routines.ToArray())
			{
				if(r.owner == (object)owner && (name == null || r.name == name))
				{
					Finish(r);
				}
			}
		}

		internal static void StopCoroutinesOf(GameObject go)
		{
			foreach(Routine r in routines.ToArray())
			{
				if(r.owner.gameObject == (object)go)
				{
					Finish(r);
				}
			}
		}

		internal static void Invoke(MonoBehaviour owner, string name, float delay)
		{
			Pending p = new Pending();
			p.owner = owner;
			p.name = name;
			p.at = Time.time + delay;
			invokes.Add(p);
		}

		internal static void CancelInvoke(MonoBehaviour owner)
		{
			invokes.RemoveAll(p => p.owner == (object)owner);
		}

		static void RunInvokes()
		{
			foreach(Pending p in invokes.ToArray())
			{
				if(p.owner.destroyed)
				{
					invokes.Remove(p);
				}
				else if(Time.time >= p.at - 1e-5f && p.owner.gameObject.Live)
				{
					invokes.Remove(p);
					Call(p.owner, p.name, null, false);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float at)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, at));
			if(!inFrame && at <= Time.time)
			{
				EndFrame();
			}
		}

		static void EndFrame()
		{
			foreach(KeyValuePair<Object, float> d in doomed.ToArray())
			{
				if(Time.time >= d.Value - 1e-5f)
				{
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			Application.LoadPending();
		}

		internal static void DestroyNow(Object obj)
		{
			if(obj.destroyed)
			{
				return;
			}
			// Destroying a Transform ends its whole object here, whereas Unity refuses to destroy
			// a Transform and logs an error.
			if(obj is Transform || obj is GameObject)
			{
				GameObject go = obj is GameObject ? (GameObject)obj : ((Component)obj).gameObject;
				Transform parent = go.transform.parent;
				if(parent != null)
				{
					parent.children.Remove(go.transform);
				}
				MarkDestroyed(go);
			}
			else
			{
				Component c = obj as Component;
				obj.destroyed = true;
				if(c != null)
				{
					c.gameObject.components.Remove(c);
					MonoBehaviour b = c as MonoBehaviour;
					if(b != null)
					{
						StopCoroutines(b, null);
						CancelInvoke(b);
					}
				}
			}
		}

		/// <summary>
		/// Neither this nor DestroyNow sends OnDisable or OnDestroy to the ended components, unlike
		/// Unity, which calls both.
		/// </summary>
		static void MarkDestroyed(GameObject go)
		{
			foreach(Transform child in go.transform.children.ToArray())
			{
				MarkDestroyed(child.gameObject);
			}
			go.destroyed = true;
			StopCoroutinesOf(go);
			foreach(Component c in go.components)
			{
				c.destroyed = true;
				if(c is MonoBehaviour)
				{
					CancelInvoke((MonoBehaviour)c);
				}
			}
			level.Remove(go);
		}

		/// <summary>Ends the objects of the current level.</summary>
		internal static void EndLevel()
		{
			foreach(GameObject go in level.ToArray())
			{
				MarkDestroyed(go);
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string level;
		internal int frame;

		public bool isDone { get; internal set; }

	}
}
