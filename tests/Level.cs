using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The one level-building helper: each test class derives from it, so every test starts with a
/// fresh engine stand-in and a fresh GameManager singleton.
/// </summary>
public abstract class Level
{
	public const float Frame = 1f / 30f;

	protected Level()
	{
		Engine.Reset();
		typeof(GameManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>An inactive object: add and wire its components as the Inspector would, then Place it.</summary>
	protected static GameObject Make(string name)
	{
		GameObject go = new GameObject(name);
		go.active = false;
		return go;
	}

	/// <summary>Turns the object on (Awake runs now, Start before its first Update).</summary>
	protected static GameObject Place(GameObject go)
	{
		go.active = true;
		return go;
	}

	protected static void Frames(int count)
	{
		for(int i = 0; i < count; i++)
		{
			Engine.Step(Frame);
		}
	}

	protected static void Seconds(float seconds)
	{
		Engine.Run(seconds, Frame);
	}
}
