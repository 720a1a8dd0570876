// Stand-in for Unity's Time, Input, Screen, Application, Resources, Debug, Gizmos and Handheld:
// not the real UnityEngine. Their state is what the host sets on Engine, and what they do is
// logged there.
using System;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { Space, A, D, S, W, UpArrow, DownArrow, RightArrow, LeftArrow }

	public static class Input
	{
		public static Touch[] touches { get { return Engine.Touches; } }
		public static int touchCount { get { return Engine.Touches.Length; } }
		public static Vector3 mousePosition { get { return Engine.MousePosition; } }
		public static bool GetMouseButton(int button) { return Engine.MouseButtons[button]; }
		public static bool GetMouseButtonDown(int button) { return Engine.MouseButtons[button] && !Engine.previousButtons[button]; }
		public static bool GetMouseButtonUp(int button) { return !Engine.MouseButtons[button] && Engine.previousButtons[button]; }
		public static bool GetKey(KeyCode key) { return Engine.Keys.Contains(key); }
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

	public sealed class AsyncOperation : YieldInstruction
	{
		internal readonly string levelName;
		internal AsyncOperation(string levelName) { this.levelName = levelName; }
		public float progress { get; internal set; }
		internal bool isDone { get; set; }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>At the end of the frame, removes the scene but what DontDestroyOnLoad keeps and
		/// builds the named one.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		/// <summary>Loads the same way once the returned operation's progress has reached 1.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingAsync = new AsyncOperation(name);
			return Engine.pendingAsync;
		}

		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }
	}

	public static class Resources
	{
		/// <summary>The prefab the host registered under that path, or null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object prefab;
			return Engine.Prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	/// <summary>Editor drawing: draws nothing here.</summary>
	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public enum FullScreenMovieControlMode { CancelOnInput, Hidden }

	/// <summary>The device: movies and vibrations are logged on Engine.</summary>
	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Engine.Movies.Add(path + " (" + controlMode + ")");
		}

		public static void Vibrate() { Engine.Vibrations++; }
	}
}
