// Stand-in for the Unity engine (UnityEngine.dll), which is the host and can't be had here:
// the frame loop and the scene loading that the start drives, and the engine's static services.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class World
	{
		internal class Invoke { public MonoBehaviour owner; public string method; public float next, rate; }

		// Every live object, in the order it was made.
		public static readonly List<GameObject> objects = new List<GameObject>();
		// The levels in build order, and the start's code that builds one by name.
		public static string[] levels = new string[0];
		public static Action<string> buildScene;

		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static string pendingLevel;
		static int frameCount;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		public static void Load(string level)
		{
			objects.Clear();
			routines.Clear();
			invokes.Clear();
			pendingLevel = null;
			Application.loadedLevel = Array.IndexOf(levels, level);
			buildScene(level);
		}

		static List<MonoBehaviour> Scripts()
		{
			var scripts = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is MonoBehaviour)
							scripts.Add((MonoBehaviour)c);
			return scripts;
		}

		public static void Frame(float seconds)
		{
			frameCount++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (var s in Scripts())
				if (!s.awoken) { s.awoken = true; Call(s, "Awake", null); }
			foreach (var go in objects.ToArray())
				foreach (var c in go.components)
				{
					var s = c as MonoBehaviour;
					if (s == null) continue;
					bool on = go.activeInHierarchy && s.enabled;
					if (on && !s.wasEnabled) Call(s, "OnEnable", null);
					// A script going from on to off gets no OnDisable here, unlike the engine, and
					// a removed object gets no OnDestroy.
					s.wasEnabled = on;
				}
			foreach (var s in Scripts())
				if (!s.started && s.enabled) { s.started = true; Call(s, "Start", null); }

			foreach (var go in objects.ToArray())
			{
				var body = go.GetComponent<Rigidbody>();
				// Physics steps once per frame by the frame's time and no FixedUpdate is sent; the
				// engine steps physics at a fixed rate.
				if (body != null && go.activeInHierarchy) body.Step(Time.deltaTime);
			}

			foreach (var s in Scripts())
				if (s.enabled && s.started) Call(s, "Update", null);

			for (int i = 0; i < routines.Count; i++)
			{
				var r = routines[i];
				if (!r.owner.gameObject.activeInHierarchy) r.done = true;
				if (!r.done && r.frame < frameCount && Time.time >= r.wakeTime && (r.waitFor == null || r.waitFor.done))
					Step(r);
			}
			routines.RemoveAll(r => r.done);

			foreach (var v in invokes.ToArray())
				if (Time.time >= v.next) { v.next += v.rate; Call(v.owner, v.method, null); }

			foreach (var go in objects.ToArray())
			{
				var camera = go.GetComponent<Camera>();
				if (camera == null || !camera.enabled) continue;
				Send(go, "OnPreRender", null);
				Send(go, "OnPostRender", null);
			}

			foreach (var go in destroyed)
			{
				go.transform.parent = null;
				RemoveTree(go.transform);
			}
			destroyed.Clear();
			Input.EndFrame();
			if (pendingLevel != null) Load(pendingLevel);
		}

		static void RemoveTree(Transform t)
		{
			objects.Remove(t.gameObject);
			foreach (var child in t.children) RemoveTree(child);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Coroutine { owner = owner, routine = routine };
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			if (!r.routine.MoveNext()) { r.done = true; return; }
			object current = r.routine.Current;
			r.frame = frameCount;
			r.waitFor = current as Coroutine;
			r.wakeTime = current is WaitForSeconds ? Time.time + ((WaitForSeconds)current).seconds : 0;
		}

		// The engine's messages: the method, public or not, on every script of the object; one that returns
		// IEnumerator runs as a coroutine. The start sends collisions, triggers and mouse events this way.
		public static void Send(GameObject go, string message, object value)
		{
			if (!go.activeInHierarchy) return;
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour) Call((MonoBehaviour)c, message, value);
		}

		static void Call(MonoBehaviour script, string message, object value)
		{
			var key = (script.GetType(), message);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
				methods[key] = method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			var args = method.GetParameters().Length == 0 ? null : new[] { value };
			var result = method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
			if (result is IEnumerator) script.StartCoroutine((IEnumerator)result);
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float time;
		public static float timeScale = 1;
	}

	public enum KeyCode { None, F }

	public static class Input
	{
		// Set by the start; a "down" holds for one frame.
		public static Vector3 mousePosition;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> buttonsDown = new HashSet<string>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();

		/// <summary>
		/// An axis never set gives 0 here; the engine throws for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { float value; axes.TryGetValue(axisName, out value); return value; }
		public static bool GetButtonDown(string buttonName) { return buttonsDown.Contains(buttonName); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return mouseButtonsDown.Contains(button); }

		internal static void EndFrame()
		{
			buttonsDown.Clear();
			keysDown.Clear();
			mouseButtonsDown.Clear();
		}
	}

	public enum RuntimePlatform { LinuxPlayer, OSXWebPlayer, WindowsWebPlayer }

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		// How much of each level has streamed in, as the start reports it; a level nobody streams is all there.
		public static readonly Dictionary<string, float> streamProgress = new Dictionary<string, float>();
		public static int loadedLevel { get; internal set; }

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { World.pendingLevel = name; }
		public static void LoadLevel(int index) { LoadLevel(World.levels[index]); }
		public static float GetStreamProgressForLevel(string levelName) { float p; return streamProgress.TryGetValue(levelName, out p) ? p : 1; }
		public static bool CanStreamedLevelBeLoaded(string levelName) { return GetStreamProgressForLevel(levelName) >= 1; }
	}

	// Kept for the life of the process.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { int v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
	}

	public static class LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Invader", "Missile", "Ground" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName); }
	}

	public static class RenderSettings { public static bool fog; }

	public static class Cursor { public static bool visible = true; }
}
