// Stand-in for the cutscene component (CutScene): written from what src/ calls.
using UnityEngine;

/// <summary>
/// Plays for length seconds of scaled time. Its object gets OnBeginCutScene (with the cutscene) at
/// the start and OnEndCutScene (with it) when it ends or is stopped.
/// </summary>
public class CutScene : MonoBehaviour
{
	public float length;
	public float time;

	public bool isPlaying { get; private set; }

	public void Play()
	{
		time = 0f;
		isPlaying = true;
		Engine.Send(gameObject, "OnBeginCutScene", this, true);
	}

	public void Stop()
	{
		if(isPlaying)
		{
			isPlaying = false;
			Engine.Send(gameObject, "OnEndCutScene", this, true);
		}
	}

	internal override void Tick(float dt)
	{
		if(isPlaying)
		{
			time += dt;
			if(time >= length - 1e-5f)
			{
				Stop();
			}
		}
	}
}
