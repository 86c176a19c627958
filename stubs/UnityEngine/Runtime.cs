// Part of the plain stand-in for the Unity engine (stubs/UnityEngine): not Unity's code. Time, input,
// the application and level loads, PlayerPrefs kept in a file, the console, and the host's hooks.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
		internal const float fixedDeltaTime = 0.02f;
		internal static float fixedAccumulator;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Space, KeypadEnter }

	public struct Touch {
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input {
		internal static List<Touch> nextTouches = new List<Touch>();
		internal static List<KeyCode> nextKeys = new List<KeyCode>();
		static Touch[] frameTouches = new Touch[0];
		static List<KeyCode> frameKeys = new List<KeyCode>();

		public static Touch[] touches { get { return (Touch[])frameTouches.Clone(); } }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch GetTouch(int index) { return frameTouches[index]; }
		public static bool GetMouseButton(int button) { return button == 0 && frameTouches.Length > 0; }
		public static bool GetKeyDown(KeyCode key) { return frameKeys.Contains(key); }

		// the host's input reaches the scripts at the start of a frame; a touch that begins presses the collider under it
		internal static void BeginFrame() {
			frameTouches = nextTouches.ToArray();
			frameKeys = new List<KeyCode>(nextKeys);
			nextTouches.Clear();
			nextKeys.Clear();
			foreach (Touch t in frameTouches)
				if (t.phase == TouchPhase.Began) PhysicsWorld.MouseDown(t.position);
		}

		internal static void Reset() {
			nextTouches.Clear();
			nextKeys.Clear();
			frameTouches = new Touch[0];
			frameKeys.Clear();
		}
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always false, as in a built player. In Unity it is true while running in the editor.
		/// </summary>
		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { World.pendingLevel = name; }
	}

	public static class PlayerPrefs {
		internal static string path;
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (path != null && File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						string[] parts = line.Split('\t');
						if (parts.Length != 3) continue;
						string key = Unescape(parts[1]);
						if (parts[0] == "i") values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
						else values[key] = Unescape(parts[2]);
					}
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save() {
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values) {
				string kind = pair.Value is int ? "i" : "s";
				string value = pair.Value is string ? Escape((string)pair.Value) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				lines.Add(kind + "\t" + Escape(pair.Key) + "\t" + value);
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) { Host.log.WriteLine(message); }
		public static void LogError(object message) { Host.log.WriteLine("Error: " + message); }
		/// <summary>
		/// The DrawLine overloads draw nothing and ignore color and duration. In Unity they show in
		/// the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) {}
	}

	public static class Gizmos {
		public static Color color { get; set; }
		/// <summary>
		/// Gizmos draw nothing here. In Unity they show in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawIcon(Vector3 center, string name) {}
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) {}
	}

	public static class Resources {
		/// <summary>
		/// Frees nothing and returns a new AsyncOperation straight away. Unity unloads assets that
		/// are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}

	public static class Screen {
		/// <summary>
		/// The screen size is fixed at 1280 by 720 here, and the Camera conversions use it. Unity
		/// reports the real window or display size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class RenderSettings {
		public static bool fog;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight;

		internal static void Reset() {
			fog = false;
			fogStartDistance = 0f;
			fogEndDistance = 300f;
			ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}

	// The host's hooks: what Unity's player does around the scripts. Used by tests and the example only.
	public static class Host {
		internal static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
		public static TextWriter log = System.Console.Out;
		public static readonly List<System.Exception> exceptions = new List<System.Exception>();
		public const float frameTime = 0.02f;

		internal static void Report(System.Exception e) {
			exceptions.Add(e);
			log.WriteLine("Exception: " + e);
		}

		// a new run of the player: empty world, time and input at zero, PlayerPrefs read again from
		// their file, and the static state of the scripts and plug-ins back to its initial values
		public static void Reset() {
			World.Reset();
			PhysicsWorld.Reset();
			scenes.Clear();
			exceptions.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			Time.fixedAccumulator = 0f;
			Input.Reset();
			PlayerPrefs.Forget();
			RenderSettings.Reset();
			Random.seed = 1;
			Social.Active = null;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			try { Assembly.Load("Assembly-CSharp"); } catch (FileNotFoundException) {}
			foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies()) {
				bool plugins = asm == typeof(Host).Assembly;
				if (!plugins && asm.GetName().Name != "Assembly-CSharp") continue;
				foreach (System.Type t in asm.GetTypes())
					if (!t.IsGenericTypeDefinition && !(plugins && (t.Namespace ?? "").StartsWith("UnityEngine"))) ResetStatics(t);
			}
		}

		// a static field gets back the value its initializer gave it; a fresh object where that was an object
		static readonly Dictionary<FieldInfo, object> initialStatics = new Dictionary<FieldInfo, object>();

		static void ResetStatics(System.Type t) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsLiteral || f.IsInitOnly) continue;
				object initial;
				if (!initialStatics.TryGetValue(f, out initial)) {
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					initialStatics[f] = initial = f.GetValue(null);
				}
				if (initial != null && !(initial is string) && !initial.GetType().IsValueType) initial = System.Activator.CreateInstance(initial.GetType(), true);
				f.SetValue(null, initial);
			}
		}

		public static void SetPlayerPrefsFile(string path) {
			PlayerPrefs.path = path;
			PlayerPrefs.Forget();
		}

		public static void Step() { World.Step(frameTime); }

		public static void Run(float seconds) {
			for (float t = 0f; t < seconds - 0.0001f; t += frameTime) Step();
		}

		// runs frames until the condition holds or the time is up; says whether it held
		public static bool RunUntil(System.Func<bool> condition, float maxSeconds) {
			for (float t = 0f; t < maxSeconds; t += frameTime) {
				if (condition()) return true;
				Step();
			}
			return condition();
		}

		// a prefab: an asset object that gets no messages, is not found, survives loads; Instantiate makes live copies
		public static GameObject Prefab(string name, params System.Type[] components) {
			GameObject go = new GameObject(name, false);
			go.isAsset = true;
			foreach (System.Type t in components) go.AddComponent(t);
			return go;
		}

		// the scene table: what loading a level by this name builds
		public static void Scene(string name, System.Action build) { scenes[name] = build; }

		public static void Touch(Vector2 position, TouchPhase phase) {
			Touch t = new Touch();
			t.position = position;
			t.phase = phase;
			Input.nextTouches.Add(t);
		}

		public static void Key(KeyCode key) { Input.nextKeys.Add(key); }

		public static AnimationClip Clip(string name, float length) {
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			clip.clipLength = length;
			return clip;
		}

		public static AudioClip Sound(string name, float length) {
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipLength = length;
			return clip;
		}
	}
}
