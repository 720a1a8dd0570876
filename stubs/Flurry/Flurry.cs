// Stand-in for the Flurry analytics plug-in: not the real Flurry, and nothing is sent. Events are
// recorded in Engine.FlurryEvents for the host to read.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalyticsAgent
{
	/// <summary>The first caller's object is kept across scenes; a later caller's is destroyed.</summary>
	public static void RetainGameObject(ref bool instanceFound, GameObject gameObject, Object owner)
	{
		if (instanceFound)
		{
			Object.Destroy(gameObject);
			return;
		}
		instanceFound = true;
		Object.DontDestroyOnLoad(gameObject);
	}
}

public class FlurryAnalytics
{
	static FlurryAnalytics instance;

	public static FlurryAnalytics Instance()
	{
		if (instance == null)
			instance = new FlurryAnalytics();
		return instance;
	}

	public void LogEvent(string eventName) { Engine.FlurryEvents.Add(eventName); }
}

namespace UnityEngine
{
	public static partial class Engine
	{
		public static readonly List<string> FlurryEvents = new List<string>();

		static void ResetFlurry() { FlurryEvents.Clear(); }
	}
}
