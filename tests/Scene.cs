global using static Scenes;
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh engine stand-in per test, stepped so that a script that throws fails the test;
/// the scenes' objects come from the start's builders (example/Scenes.cs).</summary>
public abstract class Scene
{
	protected Scene()
	{
		Engine.Reset();
		typeof(FlurryAnalyticsListener).GetField("_instanceFound", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		UnityEngine.Random.seed = 7;
	}

	protected static void Step(int frames = 1)
	{
		Engine.Step(frames);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Steps until the condition holds; results of the Parse stand-in arrive on other threads.</summary>
	protected static void StepUntil(Func<bool> condition, int frames = 600)
	{
		for (int i = 0; i < frames && !condition(); i++)
		{
			Step();
			System.Threading.Thread.Sleep(1);
		}
		Assert.True(condition());
	}
}
