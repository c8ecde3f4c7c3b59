// Stand-in for the tweening kit (iTween), written from what src/ calls: each tween is a component on its object, stepped by the engine in scaled time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInOutSine
	}

	public enum LoopType
	{
		none,
		loop,
		pingPong
	}

	Hashtable args;
	Vector3[] path;
	bool looks;
	Transform lookTransform;
	Vector3 lookPoint;
	float lookTime;
	Quaternion startRotation;
	object from;
	object to;
	Action<object> apply;
	float time;
	float elapsed;
	EaseType ease;
	LoopType loop;
	bool orient;
	bool back;
	bool paused;
	bool done;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd number of arguments silently drops the last one here, whereas iTween's own Hash
		// logs an error and returns null.
		for(int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3[] path = args.ContainsKey("path") ? (Vector3[])args["path"] : new Vector3[] { target.transform.position, (Vector3)args["position"] };
		iTween tween = Launch(target, args, true);
		tween.path = path;
		tween.orient = args.ContainsKey("orienttopath") && (bool)args["orienttopath"];
		if(args.ContainsKey("speed"))
		{
			tween.time = PathLength(path) / Number(args, "speed", 1f);
		}
		if(args.ContainsKey("looktarget"))
		{
			tween.Aim(args["looktarget"], Number(args, "looktime", 0f));
		}
	}

	public static void LookTo(GameObject target, Hashtable args)
	{
		iTween tween = Launch(target, args, true);
		tween.Aim(args["looktarget"], tween.time);
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		ValueTo(target, args, null);
	}

	/// <summary>With apply (iTweenExtensions.ColorTo), the value goes to it each frame instead of to onupdate.</summary>
	internal static void ValueTo(GameObject target, Hashtable args, Action<object> apply)
	{
		iTween tween = Launch(target, args, false);
		tween.from = args["from"];
		tween.to = args["to"];
		tween.apply = apply;
	}

	/// <summary>A new move or turn replaces the one running on the object; value tweens run side by side.</summary>
	static iTween Launch(GameObject target, Hashtable args, bool replace)
	{
		if(replace)
		{
			foreach(iTween old in target.GetComponents<iTween>())
			{
				if(old.from == null)
				{
					old.End();
				}
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.time = Number(args, "time", 1f);
		tween.elapsed = -Number(args, "delay", 0f);
		// A missing or unknown easetype leaves linear, the enum's first value; real iTween
		// defaults to easeOutExpo.
		tween.ease = Pick<EaseType>(args["easetype"]);
		tween.loop = Pick<LoopType>(args["looptype"]);
		return tween;
	}

	static float Number(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	static T Pick<T>(object value) where T : struct
	{
		T result;
		if(value is T)
		{
			return (T)value;
		}
		Enum.TryParse(value as string, true, out result);
		return result;
	}

	void Aim(object target, float seconds)
	{
		looks = true;
		lookTransform = target as Transform;
		if(lookTransform == null)
		{
			lookPoint = (Vector3)target;
		}
		lookTime = seconds;
		startRotation = transform.rotation;
	}

	internal override void Tick(float dt)
	{
		if(paused || done || !enabled)
		{
			return;
		}
		elapsed += dt;
		if(elapsed < 0f)
		{
			return;
		}
		float t = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Eased(back ? 1f - t : t));
		if(t < 1f)
		{
			return;
		}
		if(loop == LoopType.none)
		{
			End();
		}
		else
		{
			elapsed = time > 0f ? elapsed - time : 0f;
			back = loop == LoopType.pingPong && !back;
		}
		// Called after every cycle, loops included.
		Callback("oncomplete", null, false);
	}

	float Eased(float t)
	{
		switch(ease)
		{
		case EaseType.easeInQuad:
			return t * t;
		case EaseType.easeOutQuad:
			return t * (2f - t);
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		case EaseType.easeInOutSine:
			return 0.5f - 0.5f * (float)Math.Cos(Math.PI * t);
		}
		return t;
	}

	void Apply(float e)
	{
		if(path != null)
		{
			Vector3 old = transform.position;
			transform.position = PointOnPath(path, e);
			if(orient && (transform.position - old).sqrMagnitude > 1e-10f)
			{
				transform.LookAt(transform.position + (transform.position - old));
			}
		}
		if(looks)
		{
			transform.LookAt(lookTransform != null ? lookTransform.position : lookPoint);
			transform.rotation = Quaternion.Slerp(startRotation, transform.rotation, lookTime > 0f ? elapsed / lookTime : 1f);
		}
		if(from != null)
		{
			object value = from is Color ? (object)Color.Lerp((Color)from, (Color)to, e) : Mathf.Lerp(Convert.ToSingle(from), Convert.ToSingle(to), e);
			if(apply != null)
			{
				apply(value);
			}
			else
			{
				Callback("onupdate", value, true);
			}
		}
	}

	void Callback(string key, object value, bool hasValue)
	{
		string method = args[key] as string;
		if(method != null)
		{
			GameObject target = args[key + "target"] as GameObject;
			Engine.Send(target != null ? target : gameObject, method, value, hasValue);
		}
	}

	void End()
	{
		if(!done)
		{
			done = true;
			Destroy(this);
		}
	}

	public static void Stop()
	{
		foreach(iTween tween in FindObjectsOfType(typeof(iTween)))
		{
			tween.End();
		}
	}

	public static void Stop(GameObject target)
	{
		foreach(iTween tween in target.GetComponents<iTween>())
		{
			tween.End();
		}
	}

	public static void Pause(GameObject target)
	{
		foreach(iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = true;
		}
	}

	public static void Resume(GameObject target)
	{
		foreach(iTween tween in target.GetComponents<iTween>())
		{
			tween.paused = false;
		}
	}

	public static void PutOnPath(GameObject target, Vector3[] path, float percent)
	{
		target.transform.position = PointOnPath(path, percent);
	}

	/// <summary>The point at that fraction of the polyline's length (0 and 1 are its ends).</summary>
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if(percent >= 1f)
		{
			return path[path.Length - 1];
		}
		// Measures along straight segments, whereas real iTween follows a Catmull-Rom curve
		// through the nodes. Points between nodes, and the paths MoveTo walks, therefore differ.
		float left = Math.Max(percent, 0f) * PathLength(path);
		for(int i = 1; i < path.Length; i++)
		{
			float span = Vector3.Distance(path[i - 1], path[i]);
			if(left <= span && span > 0f)
			{
				return Vector3.Lerp(path[i - 1], path[i], left / span);
			}
			left -= span;
		}
		return path[path.Length - 1];
	}

	public static float PathLength(Vector3[] path)
	{
		float length = 0f;
		for(int i = 1; i < path.Length; i++)
		{
			length += Vector3.Distance(path[i - 1], path[i]);
		}
		return length;
	}
}
