// Stand-in for the game engine's frame loop, clock, levels, input and the hosting web page
// (namespace UnityEngine). The real engine and page can't be had here; the host (the start example
// or a test) drives this one with Engine.Step and the host-side members marked below.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
		internal static List<Tuple<Object, double>> destroys = new List<Tuple<Object, double>>();
		internal static double time, levelTime;
		internal static float deltaTime;
		internal static long frame;
		internal static int building;
		internal static int? pendingLevel;
		private static Dictionary<string, Type> types = new Dictionary<string, Type>();
		private static Dictionary<Tuple<Type, string>, MethodInfo[]> methods = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
		internal const double Epsilon = 1e-5;

		// Host: one frame of deltaTime seconds.
		public static void Step(float deltaTime)
		{
			frame++;
			Engine.deltaTime = deltaTime;
			time += deltaTime;
			levelTime += deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.awoken && b.addedFrame < frame && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			Run("FixedUpdate");
			foreach (GameObject o in objects.ToList())
			{
				Rigidbody body = o.rigidbody;
				if (body && o.activeInHierarchy)
					body.Step(deltaTime);
			}
			Run("Update");
			foreach (var i in invokes.Where(i => i.Item3 <= time + Epsilon).ToList())
			{
				invokes.Remove(i);
				if (i.Item1)
					Call(i.Item1, i.Item2);
			}
			foreach (Coroutine c in routines.ToList())
				if (c.Ready)
					c.Advance();
			routines.RemoveAll(c => c.done);
			Run("LateUpdate");
			foreach (var d in destroys.Where(d => d.Item2 <= time + Epsilon).ToList())
			{
				destroys.Remove(d);
				Kill(d.Item1);
			}
			if (pendingLevel != null)
				Load(pendingLevel.Value);
		}

		// Host: empties the scene, the clock, the levels and all that the host set.
		public static void Reset()
		{
			foreach (GameObject o in objects.ToList())
				Kill(o);
			routines.Clear();
			invokes.Clear();
			destroys.Clear();
			time = levelTime = frame = building = 0;
			deltaTime = 0.02f;
			pendingLevel = null;
			Application.levels.Clear();
			Application.streamProgress.Clear();
			Application.externalCalls.Clear();
			Application.absoluteURL = string.Empty;
			Application.loadedLevel = 0;
			Input.axes.Clear();
			Input.buttons.Clear();
			Input.keys.Clear();
			SystemInfo.graphicsDeviceName = "Stand-in renderer";
			SystemInfo.supportsShadows = SystemInfo.supportsRenderTextures = SystemInfo.supportsImageEffects = false;
			SystemInfo.graphicsMemorySize = 0;
			QualitySettings.currentLevel = QualityLevel.Good;
			Gizmos.wireSpheres.Clear();
		}

		private static void Load(int level)
		{
			pendingLevel = null;
			if (level < 0 || level >= Application.levels.Count)
			{
				Console.WriteLine("Level " + level + " couldn't be loaded");
				return;
			}
			foreach (GameObject o in objects.ToList())
				if (!o.keep && !o.transform.parent)
					Kill(o);
			levelTime = 0;
			Application.loadedLevel = level;
			building++;
			Application.levels[level]();
			building--;
			Wake();
		}

		internal static void Kill(Object obj)
		{
			if (obj is GameObject g)
			{
				g.transform.Attach(null);
				foreach (GameObject o in g.Tree())
				{
					objects.Remove(o);
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
				}
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
			if (obj != null)
				obj.destroyed = true;
		}

		// Awake for each script on an active object, unless a level or a copy is still being built.
		internal static void Wake()
		{
			if (building > 0)
				return;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.awoken && b.gameObject.activeInHierarchy)
				{
					b.awoken = true;
					Call(b, "Awake");
				}
		}

		private static List<MonoBehaviour> Behaviours()
		{
			return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		private static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

		private static void Run(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b))
					Call(b, message);
		}

		internal static void Call(MonoBehaviour b, string methodName)
		{
			MethodInfo m = Method(b.GetType(), methodName, null);
			if (m != null && m.GetParameters().Length == 0)
				Call(b, m, null);
		}

		internal static void Call(MonoBehaviour b, MethodInfo m, object[] args)
		{
			if (m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null) is IEnumerator routine)
				b.StartCoroutine(routine);
		}

		// The instance method of that name, public or not, that takes no argument or this one.
		internal static MethodInfo Method(Type type, string name, object arg)
		{
			MethodInfo[] found;
			Tuple<Type, string> key = Tuple.Create(type, name);
			if (!methods.TryGetValue(key, out found))
				methods[key] = found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == name && m.GetParameters().Length < 2)
					.OrderByDescending(m => m.GetParameters().Length).ToArray();
			return found.FirstOrDefault(m => m.GetParameters().All(p => arg == null || p.ParameterType.IsInstanceOfType(arg)));
		}

		// A component type found by its simple name among the loaded assemblies that use this engine.
		internal static Type FindType(string name)
		{
			Type type;
			if (!types.TryGetValue(name, out type))
				types[name] = type = AppDomain.CurrentDomain.GetAssemblies()
					.Where(a => a == typeof(Engine).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == typeof(Engine).Assembly.GetName().Name))
					.SelectMany(a => a.GetTypes())
					.First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			return type;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		private long resumeFrame;
		private double resumeAt;
		private Coroutine inner;

		internal bool Ready { get { return !done && Engine.frame >= resumeFrame && Engine.time >= resumeAt - Engine.Epsilon && (inner == null || inner.done); } }

		// Runs to the next yield: null, a WWW and WaitForFixedUpdate wait for the next frame,
		// WaitForSeconds for its time, a Coroutine until it ends.
		internal void Advance()
		{
			if (!owner || !routine.MoveNext())
			{
				done = true;
				return;
			}
			resumeFrame = Engine.frame + 1;
			resumeAt = Engine.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
			inner = routine.Current as Coroutine;
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate { }

	// Reads a file:// address or a plain path from disk, at once.
	public sealed class WWW
	{
		public string data = string.Empty, error;

		public WWW(string url)
		{
			try { data = File.ReadAllText(url.StartsWith("file://") ? url.Substring(7) : url); }
			catch (Exception e) { error = e.Message; }
		}
	}

	public static class Time
	{
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static float time { get { return (float)Engine.time; } }
		public static float timeSinceLevelLoad { get { return (float)Engine.levelTime; } }
		public static float timeScale { get { return 1f; } }
	}

	public static class Application
	{
		public static List<Action> levels = new List<Action>();                     // host: a builder for each level
		public static Dictionary<int, float> streamProgress = new Dictionary<int, float>();  // host: per level, else 1
		public static List<string> externalCalls = new List<string>();                // host: the page's calls
		public static string absoluteURL = string.Empty;                                 // host: the page's address

		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		public static float GetStreamProgressForLevel(int levelIndex)
		{
			float progress;
			return streamProgress.TryGetValue(levelIndex, out progress) ? progress : levelIndex < levels.Count ? 1 : 0;
		}

		public static bool CanStreamedLevelBeLoaded(int levelIndex) { return GetStreamProgressForLevel(levelIndex) >= 1; }

		// The page's JavaScript is the host: the call is printed and recorded.
		public static void ExternalCall(string functionName, params object[] args)
		{
			string call = functionName + " " + string.Join(" ", args);
			Console.WriteLine(call);
			externalCalls.Add(call);
		}
	}

	public static class Input
	{
		public static Dictionary<string, float> axes = new Dictionary<string, float>();  // host-set
		public static HashSet<string> buttons = new HashSet<string>(), keys = new HashSet<string>();

		public static float GetAxis(string axisName)
		{
			float value;
			axes.TryGetValue(axisName, out value);
			return value;
		}

		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }
		public static bool GetKey(string name) { return keys.Contains(name); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}
