// Stand-in for the tweening kit's shortcut calls (iTweenExtensions), written from what src/ calls.
using UnityEngine;

public static class iTweenExtensions
{
	public static void ColorTo(this GameObject target, Color color, float time, float delay)
	{
		Material material = target.renderer.material;
		iTween.ValueTo(target, iTween.Hash("from", material.color, "to", color, "time", time, "delay", delay), c => material.color = (Color)c);
	}

	public static void LookTo(this GameObject target, Vector3 point, float time, float delay)
	{
		iTween.LookTo(target, iTween.Hash("looktarget", point, "time", time, "delay", delay));
	}
}
