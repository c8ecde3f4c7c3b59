// Stand-in for the Unity engine's audio (AudioSource, AudioListener, AudioClip): nothing is heard, but what plays and for how long is kept.
using System;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float clipLength;

		public float length
		{
			get { return clipLength; }
		}

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipLength = length;
			return clip;
		}

		/// <summary>A clip from a RIFF/WAVE file: its length is the data chunk's frames over the sample rate of the fmt chunk.</summary>
		internal static AudioClip FromWav(string name, byte[] wav)
		{
			int channels = 1;
			int rate = 1;
			int bits = 8;
			int dataSize = 0;
			for(int at = 12; at + 8 <= wav.Length; )
			{
				string id = Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if(id == "fmt ")
				{
					channels = BitConverter.ToInt16(wav, at + 10);
					rate = BitConverter.ToInt32(wav, at + 12);
					bits = BitConverter.ToInt16(wav, at + 22);
				}
				else if(id == "data")
				{
					dataSize = size;
				}
				at += 8 + size + (size & 1);
			}
			return Create(name, (float)dataSize / (channels * bits / 8) / rate);
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;

		static AudioListener()
		{
			Engine.Resetting += () => volume = 1f;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;
		float position;
		bool playing;
		bool paused;

		public bool isPlaying
		{
			get { return playing; }
		}

		/// <summary>Starts the clip from its beginning, or goes on from where Pause left it.</summary>
		public void Play()
		{
			if(!paused)
			{
				position = 0f;
			}
			paused = false;
			playing = clip != null;
		}

		public void Pause()
		{
			if(playing)
			{
				paused = true;
				playing = false;
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		/// <summary>A clip that does not loop ends after its length over the pitch.</summary>
		internal override void Tick(float dt)
		{
			if(playing)
			{
				position += dt * Mathf.Abs(pitch);
				if(!loop && position >= clip.length)
				{
					Stop();
				}
			}
		}
	}
}
