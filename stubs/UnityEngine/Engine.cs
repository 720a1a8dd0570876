// Stand-in for the Unity engine's player loop: not the real UnityEngine. Engine is the host's side
// of it (frame stepping, input, screen, platform, scene builders, prefabs, logs, Reset); the
// game's scripts only see the Unity-named classes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public struct GUIDraw
	{
		public Rect rect;
		public Texture texture;
		public Color color;
	}

	public static partial class Engine
	{
		/// <summary>Seconds of game time in one frame at timeScale 1.</summary>
		public static float FrameTime = 1f / 60f;

		// Input, screen and platform, set by the host between frames.
		public static Touch[] Touches = new Touch[0];
		public static Vector3 MousePosition;
		public static bool[] MouseButtons = new bool[3];
		public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		public static RuntimePlatform Platform = RuntimePlatform.Android;

		/// <summary>Builders the host registers by scene name; a level load runs the one for its name.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		/// <summary>Prefabs by the path Resources.Load asks for.</summary>
		public static readonly Dictionary<string, Object> Prefabs = new Dictionary<string, Object>();

		// What the game drew, played, opened and vibrated, and the exceptions its scripts threw.
		public static readonly List<GUIDraw> Draws = new List<GUIDraw>();
		public static readonly List<string> Movies = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static int Vibrations;
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static bool[] previousButtons = new bool[3];
		internal static string pendingLevel;
		internal static AsyncOperation pendingAsync;
		static int frame;

		internal sealed class PendingInvoke
		{
			internal readonly MonoBehaviour target;
			internal readonly string method;
			internal readonly float due;
			internal PendingInvoke(MonoBehaviour target, string method, float due) { this.target = target; this.method = method; this.due = due; }
		}

		/// <summary>Makes a GameObject an asset (a prefab): outside the scene, never updated or found,
		/// kept by level loads. Mark it before adding components or children's components, so none
		/// of them is awoken; copies made by Instantiate are ordinary scene objects.</summary>
		public static GameObject Asset(GameObject prefab)
		{
			prefab.asset = true;
			return prefab;
		}

		/// <summary>Runs whole frames of FrameTime seconds each.</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		static void Frame()
		{
			frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			foreach (MonoBehaviour b in Behaviours())
				if (Runs(b) && b.awoken && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			if (Time.timeScale > 0)
				Physics.Step();
			Send("Update");
			NavMeshAgent.MoveAll();

			foreach (PendingInvoke due in invokes.Where(i => Time.time >= i.due).OrderBy(i => i.due).ToList())
			{
				invokes.Remove(due);
				if (!due.target.destroyed)
					Call(due.target, due.method);
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.yieldedFrame == frame || c.waitingOn is WaitForEndOfFrame)
					continue;
				AsyncOperation operation = c.waitingOn as AsyncOperation;
				if ((c.waitingOn is WaitForSeconds && Time.time < c.resumeAt) || (operation != null && !operation.isDone))
					continue;
				Resume(c);
			}
			Draws.Clear();
			Send("OnGUI");
			foreach (Coroutine c in coroutines.ToList())
				if (c.waitingOn is WaitForEndOfFrame)
					Resume(c);

			foreach (KeyValuePair<Object, float> due in destroys.Where(d => Time.time >= d.Value).ToList())
			{
				destroys.Remove(due);
				DestroyNow(due.Key);
			}
			if (pendingAsync != null)
			{
				pendingAsync.progress = Math.Min(1f, pendingAsync.progress + 0.25f);
				if (pendingAsync.progress >= 1f)
				{
					pendingAsync.isDone = true;
					pendingLevel = pendingAsync.levelName;
					pendingAsync = null;
				}
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
			objects.RemoveAll(g => g.destroyed);
			coroutines.RemoveAll(c => c.done);
			previousButtons = (bool[])MouseButtons.Clone();
		}

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.Live); }

		static List<MonoBehaviour> Behaviours() { return Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList(); }

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.Live; }

		/// <summary>Calls a per-frame message on every started, enabled behaviour of an active object.</summary>
		internal static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Runs(b))
					Call(b, message);
		}

		/// <summary>Sends a physics message to every behaviour on the object, enabled or not.</summary>
		internal static void Send(GameObject target, string message, object argument)
		{
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed)
					Call(b, message, argument);
		}

		/// <summary>Calls the method of that name, of any visibility, on the class or its bases.</summary>
		internal static void Call(Component target, string name, object argument = null)
		{
			Type type = target.GetType();
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName))
				methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo method;
			if (!byName.TryGetValue(name, out method))
			{
				for (Type t = type; t != null && method == null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				byName[name] = method;
			}
			if (method == null)
				return;
			try
			{
				method.Invoke(target, method.GetParameters().Length == 1 ? new[] { argument } : null);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		/// <summary>Awakes every behaviour under the object that is now in the running scene.</summary>
		internal static void Awaken(GameObject root)
		{
			if (!root.Live)
				return;
			foreach (MonoBehaviour b in root.GetComponentsInChildren<MonoBehaviour>())
				if (!b.awoken && !b.destroyed && b.gameObject.Live)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		internal static void Resume(Coroutine c)
		{
			if (c.done || c.owner.destroyed)
			{
				c.done = true;
				return;
			}
			bool more;
			try
			{
				more = c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
				more = false;
			}
			if (!more)
			{
				c.done = true;
				return;
			}
			c.waitingOn = c.routine.Current;
			c.yieldedFrame = frame;
			WaitForSeconds wait = c.waitingOn as WaitForSeconds;
			if (wait != null)
				c.resumeAt = Time.time + wait.seconds;
		}

		internal static void DestroyLater(Object obj, float seconds)
		{
			if (obj)
				destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + seconds));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				foreach (Transform child in go.transform.children.ToList())
					DestroyNow(child.gameObject);
				foreach (Component c in go.components)
					c.destroyed = true;
				go.transform.SetParentKeepingLocal(null);
			}
			else if (component != null)
			{
				if (component is Transform)
					return;
				component.gameObject.components.Remove(component);
			}
			obj.destroyed = true;
		}

		static void LoadNow(string level)
		{
			foreach (GameObject go in objects.ToList())
				if (go.transform.parent == null && !go.keepOnLoad && !go.asset)
					DestroyNow(go);
			Application.loadedLevelName = level;
			Action build;
			if (Scenes.TryGetValue(level, out build))
				build();
		}

		/// <summary>Copies a GameObject's whole hierarchy (or a component's object), pointing the copies'
		/// references into the original hierarchy at their copies.</summary>
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						field.SetValue(c, CopyValue(field.GetValue(c), map));
			Awaken(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.active = source.active;
			copy.transform.SetParentKeepingLocal(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				Component c2 = (Component)c.ShallowCopy();
				c2.gameObject = copy;
				MonoBehaviour b = c2 as MonoBehaviour;
				if (b != null)
					b.awoken = b.started = false;
				copy.components.Add(c2);
				map[c] = c2;
			}
			foreach (Transform child in source.transform.children.ToList())
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>A field's value for the copy: references into the hierarchy point at their copies,
		/// and lists, sets and dictionaries are copied so that the copy owns its own.</summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			Object mapped;
			if (o != null)
				return map.TryGetValue(o, out mapped) ? mapped : value;
			Array array = value as Array;
			if (array != null)
				value = array.Clone();
			else if (value is ICollection && value.GetType().IsGenericType)
				value = Activator.CreateInstance(value.GetType(), value);
			IList list = value as IList;
			if (list != null)
				for (int i = 0; i < list.Count; i++)
					if (list[i] is Object && map.TryGetValue((Object)list[i], out mapped))
						list[i] = mapped;
			return value;
		}

		/// <summary>Empties the scene, assets, time, input, logs and the services' stand-ins.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroys.Clear();
			Physics.contacts.Clear();
			Scenes.Clear();
			Prefabs.Clear();
			Draws.Clear();
			Movies.Clear();
			OpenedUrls.Clear();
			Errors.Clear();
			Vibrations = 0;
			pendingLevel = null;
			pendingAsync = null;
			FrameTime = 1f / 60f;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = string.Empty;
			GUI.color = Color.white;
			Touches = new Touch[0];
			MousePosition = Vector3.zero;
			MouseButtons = new bool[3];
			previousButtons = new bool[3];
			Keys.Clear();
			ScreenWidth = 1024;
			ScreenHeight = 768;
			Platform = RuntimePlatform.Android;
			ResetParse();
			ResetFacebook();
			ResetFlurry();
		}
	}
}
