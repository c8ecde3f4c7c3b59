// Stand-in for the Unity engine's legacy animation (Animation, AnimationState, AnimationClip): which states play, and their time.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AnimationBlendMode
	{
		Blend,
		Additive
	}

	public class AnimationClip : Object
	{
		float clipLength;

		public AnimationClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length
		{
			get { return clipLength; }
		}
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public int layer;
		public float weight;
		public bool enabled;
		public AnimationBlendMode blendMode;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip.length; }
		}

		internal AnimationState Copy()
		{
			return (AnimationState)MemberwiseClone();
		}

		internal void Stop()
		{
			enabled = false;
			time = 0f;
		}

		/// <summary>Moves the time on; a Once clip stops past either end, ClampForever holds there.</summary>
		internal void Advance(float dt)
		{
			time += speed * dt;
			if(wrapMode == WrapMode.ClampForever)
			{
				time = Mathf.Clamp(time, 0f, length);
			}
			else if((wrapMode == WrapMode.Default || wrapMode == WrapMode.Once) && (time > length || time < 0f))
			{
				Stop();
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		List<AnimationState> queued = new List<AnimationState>();

		/// <summary>The default clip.</summary>
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		/// <summary>The name of the playing state on the lowest layer (first added on a tie), null when none plays.</summary>
		public string playingClipName
		{
			get
			{
				AnimationState found = null;
				foreach(AnimationState s in states)
				{
					if(s.enabled && (found == null || s.layer < found.layer))
					{
						found = s;
					}
				}
				return found == null ? null : found.name;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = new AnimationState();
			s.name = newName;
			s.clip = clip;
			states.Add(s);
		}

		public void AddClip(AnimationClip clip)
		{
			AddClip(clip, clip.name);
		}

		public int GetClipCount()
		{
			return states.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return states.ToArray().GetEnumerator();
		}

		public bool IsPlaying(string name)
		{
			return this[name].enabled;
		}

		/// <summary>Plays the state and stops the others of its layer, with what was queued for that layer.</summary>
		public void Play(string animation)
		{
			queued.RemoveAll(q => q.layer == this[animation].layer);
			Start(this[animation]);
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		/// <summary>Starts the state once nothing plays on its layer any more (at once if nothing does now).</summary>
		public void CrossFadeQueued(string animation)
		{
			queued.Add(this[animation]);
			StartQueued();
		}

		public void CrossFadeQueued(string animation, float fadeLength)
		{
			CrossFadeQueued(animation);
		}

		/// <summary>Plays the state at full weight on top of the others, which go on (a playing state keeps its time).</summary>
		public void Blend(string animation)
		{
			AnimationState s = this[animation];
			s.enabled = true;
			s.weight = 1f;
		}

		public void Stop(string name)
		{
			this[name].Stop();
		}

		void Start(AnimationState state)
		{
			foreach(AnimationState s in states)
			{
				if(s != state && s.layer == state.layer && s.enabled)
				{
					s.Stop();
				}
			}
			state.enabled = true;
			state.weight = 1f;
		}

		void StartQueued()
		{
			foreach(AnimationState q in queued.ToArray())
			{
				if(!states.Exists(s => s.enabled && s.layer == q.layer))
				{
					queued.Remove(q);
					Start(q);
				}
			}
		}

		internal override void Tick(float dt)
		{
			if(!enabled)
			{
				return;
			}
			foreach(AnimationState s in states)
			{
				if(s.enabled)
				{
					s.Advance(dt);
				}
			}
			StartQueued();
		}

		internal override void Copied(Component original)
		{
			Animation from = (Animation)original;
			states = new List<AnimationState>();
			queued = new List<AnimationState>();
			foreach(AnimationState s in from.states)
			{
				states.Add(s.Copy());
			}
			foreach(AnimationState q in from.queued)
			{
				queued.Add(states[from.states.IndexOf(q)]);
			}
		}
	}
}
