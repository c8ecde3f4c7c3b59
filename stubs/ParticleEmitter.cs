// Stand-in for the Unity engine's legacy particle emitter: nothing is drawn, but emit and the bursts asked for are kept.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;

		/// <summary>How many times Emit() was called: one burst each.</summary>
		public int emittedBursts { get; private set; }

		public void Emit()
		{
			emittedBursts++;
		}
	}
}
