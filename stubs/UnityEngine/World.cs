// Part of the plain stand-in for the Unity engine (stubs/UnityEngine): not Unity's code. The player
// loop: the live scene, messages in Unity's order, coroutines, instantiation, destroys and level loads.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	internal static class World {
		internal static readonly object NoArg = new object();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static string pendingLevel;
		internal static int frame;
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		// ---- hierarchy and activation

		internal static List<GameObject> Subtree(GameObject root) {
			List<GameObject> list = new List<GameObject>();
			AddSubtree(root.transform, list);
			return list;
		}

		static void AddSubtree(Transform t, List<GameObject> list) {
			list.Add(t.gameObject);
			foreach (Transform child in t.children.ToArray()) AddSubtree(child, list);
		}

		internal static bool[] ActiveStates(List<GameObject> tree) {
			bool[] states = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) states[i] = tree[i].activeInHierarchy;
			return states;
		}

		internal static void ApplyActivation(List<GameObject> tree, bool[] before) {
			for (int i = 0; i < tree.Count; i++) {
				GameObject go = tree[i];
				bool now = go.activeInHierarchy;
				if (now == before[i]) continue;
				foreach (Component c in go.components.ToArray()) {
					if (!now) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && mb.enabled) Send(mb, "OnDisable", NoArg);
					} else if (go.activeInHierarchy) {
						Arrive(c);
					}
				}
				if (!now) coroutines.RemoveAll(co => co.owner.gameObject == go);
			}
		}

		// a component reaching an active object: Awake the first time, then OnEnable
		internal static void Arrive(Component c) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.destroyed) return;
			if (!mb.awoken) {
				mb.awoken = true;
				Send(mb, "Awake", NoArg);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable", NoArg);
		}

		internal static void MakeAsset(GameObject root) {
			foreach (GameObject go in Subtree(root)) {
				go.isAsset = true;
				objects.Remove(go);
			}
		}

		// ---- messages

		static MethodInfo[] Methods(System.Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(o => o.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMessage(MonoBehaviour mb, string name) { return Methods(mb.GetType(), name).Length > 0; }

		// calls the named method with the argument when it takes one, without when it takes none
		static bool Invoke(MonoBehaviour mb, string name, object arg, out object result) {
			result = null;
			MethodInfo[] methods = Methods(mb.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo method = System.Array.Find(methods, m => m.GetParameters().Length == (arg == NoArg ? 0 : 1)) ?? methods[0];
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			if (parameters.Length == 1) args[0] = Convert(arg == NoArg ? null : arg, parameters[0].ParameterType);
			try {
				result = method.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Host.Report(e.InnerException);
			}
			return true;
		}

		static object Convert(object value, System.Type type) {
			if (value == null) return type.IsValueType ? System.Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (value is System.IConvertible && (type.IsPrimitive || type.IsEnum)) return System.Convert.ChangeType(value, type.IsEnum ? System.Enum.GetUnderlyingType(type) : type);
			return value;
		}

		internal static void Send(MonoBehaviour mb, string name, object arg) {
			object result;
			if (Invoke(mb, name, arg, out result) && result is IEnumerator) StartCoroutine(mb, (IEnumerator)result);
		}

		internal static void SendToObject(GameObject go, string name, object arg) {
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken && !mb.destroyed && go.activeInHierarchy) Send(mb, name, arg);
			}
		}

		// ---- coroutines

		internal static Coroutine StartCoroutineByName(MonoBehaviour mb, string methodName, object value) {
			if (!mb.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			object result;
			if (!Invoke(mb, methodName, value, out result)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + mb.GetType().Name);
				return null;
			}
			IEnumerator routine = result as IEnumerator;
			return routine != null ? StartCoroutine(mb, routine) : null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (!mb.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine);
			coroutines.Add(co);
			co.Step();
			return co;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done || !coroutines.Contains(co)) continue;
				if (co.Ready()) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
		}

		// ---- instantiation

		internal static System.Type FindType(string name) {
			foreach (Assembly asm in System.AppDomain.CurrentDomain.GetAssemblies())
				foreach (System.Type t in asm.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t)) return t;
			return null;
		}

		internal static T[] TypedArray<T>(System.Type type, List<Object> items) where T : Object {
			if (!typeof(T).IsAssignableFrom(type)) return new T[0];
			System.Array array = System.Array.CreateInstance(type, items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
			return (T[])array;
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneStructure(source, map);
			clone.objectName = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, pair.Key.GetType().Assembly == typeof(World).Assembly, 0);
			clone.transform.localPositionValue = position ?? source.transform.position;
			clone.transform.localRotationValue = rotation ?? source.transform.rotation;
			List<GameObject> tree = Subtree(clone);
			objects.AddRange(tree);
			foreach (GameObject go in tree)
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) Arrive(c);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneStructure(GameObject source, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(source.name, false);
			clone.tagName = source.tagName;
			clone.layer = source.layer;
			clone.activeFlag = source.activeFlag;
			map[source] = clone;
			map[source.transform] = clone.transform;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)System.Activator.CreateInstance(c.GetType(), true);
				copy.go = clone;
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) {
				GameObject childClone = CloneStructure(child.gameObject, map);
				childClone.transform.parentTransform = clone.transform;
				clone.transform.children.Add(childClone.transform);
			}
			return clone;
		}

		// Unity copies the serialized fields: for scripts the public ones, for the engine's parts their state
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, bool engineType, int depth) {
			for (System.Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType) {
				bool engine = engineType || t.Assembly == typeof(World).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (!engine && (!f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
				}
			}
		}

		// as Unity's serializer does, a new script never holds null in a serialized array, list, string or class field
		internal static void InitSerialized(object target, int depth) {
			for (System.Type t = target.GetType(); t != null && t.Assembly != typeof(World).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.IsInitOnly || !Serializable(f.FieldType) || f.GetValue(target) != null) continue;
					System.Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, System.Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType || ft == typeof(AnimationCurve)) f.SetValue(target, System.Activator.CreateInstance(ft));
					else if (!typeof(Object).IsAssignableFrom(ft) && !ft.IsValueType && depth < 7) {
						object value = System.Activator.CreateInstance(ft, true);
						InitSerialized(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		static bool Serializable(System.Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(System.SerializableAttribute), false);
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth) {
			if (value == null || value is string || value.GetType().IsValueType) return value;
			Object obj = value as Object;
			if ((object)obj != null) {
				Object mapped;
				return map.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			System.Array array = value as System.Array;
			if (array != null) {
				System.Array copy = System.Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType) {
				IList copy = (IList)System.Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map, depth));
				return copy;
			}
			if (value.GetType().IsDefined(typeof(System.SerializableAttribute), false) && depth < 7) {
				object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
				CopyFields(value, copy, map, value.GetType().Assembly == typeof(World).Assembly, depth + 1);
				return copy;
			}
			return value;
		}

		// ---- the frame

		static IEnumerable<MonoBehaviour> LiveBehaviours() {
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && mb.enabled && !mb.destroyed && go.activeInHierarchy) yield return mb;
				}
			}
		}

		static void CallAll(string message) {
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (mb.enabled && mb.gameObject.activeInHierarchy && HasMessage(mb, message)) Send(mb, message, NoArg);
		}

		static void RunStarts() {
			for (int pass = 0; pass < 16; pass++) {
				bool any = false;
				foreach (MonoBehaviour mb in LiveBehaviours()) {
					if (mb.started) continue;
					mb.started = true;
					any = true;
					Send(mb, "Start", NoArg);
				}
				if (!any) return;
			}
		}

		internal static void Step(float frameTime) {
			frame++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			RunStarts();
			Time.fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (Time.fixedAccumulator >= Time.fixedDeltaTime - 0.0001f && Time.timeScale > 0f) {
				Time.fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				PhysicsWorld.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;
			Input.BeginFrame();
			RunStarts();
			CallAll("Update");
			RunCoroutines();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!c.destroyed) c.EngineUpdate(Time.deltaTime);
			CallAll("LateUpdate");
			EndFrame();
		}

		static void EndFrame() {
			foreach (KeyValuePair<Object, float> pending in pendingDestroys.ToArray()) {
				if (pending.Value > Time.time) continue;
				pendingDestroys.Remove(pending);
				DestroyNow(pending.Key);
			}
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		internal static void DestroyNow(Object obj) {
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				// Destroying an asset returns silently in this stub; Unity also leaves the asset
				// in place but logs an error that destroying assets is not permitted.
				if (go.isAsset) return;
				List<GameObject> tree = Subtree(go);
				foreach (GameObject member in tree)
					foreach (Component c in member.components.ToArray()) RemoveComponent(c, member.activeInHierarchy);
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				foreach (GameObject member in tree) {
					member.destroyed = true;
					objects.Remove(member);
				}
				return;
			}
			Component component = obj as Component;
			// A Transform passed to Destroy is ignored here without any message, whereas Unity
			// logs an error that the Transform component cannot be destroyed.
			if (component != null && !(component is Transform)) {
				RemoveComponent(component, component.gameObject.activeInHierarchy);
				component.gameObject.components.Remove(component);
			} else if (component == null) {
				obj.destroyed = true;
			}
		}

		static void RemoveComponent(Component c, bool active) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) {
				if (active && mb.enabled) Send(mb, "OnDisable", NoArg);
				Send(mb, "OnDestroy", NoArg);
			}
			coroutines.RemoveAll(co => co.owner == c);
			c.destroyed = true;
		}

		static void LoadLevel(string level) {
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = level;
			System.Action build;
			Host.scenes.TryGetValue(level, out build);
			Application.loadedLevel = new List<string>(Host.scenes.Keys).IndexOf(level);
			if (build != null) build();
			foreach (MonoBehaviour mb in LiveBehaviours())
				if (HasMessage(mb, "OnLevelWasLoaded")) Send(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void Reset() {
			foreach (GameObject go in objects) go.destroyed = true;
			objects = new List<GameObject>();
			coroutines = new List<Coroutine>();
			pendingDestroys = new List<KeyValuePair<Object, float>>();
			pendingLevel = null;
			frame = 0;
		}
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction {
		/// <summary>
		/// isDone is fixed at true in this stub, while Unity's AsyncOperation reports false until
		/// the operation has actually finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		int resumeFrame;
		float resumeTime;
		Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready() {
			if (waitFor != null) return waitFor.done || !World.coroutines.Contains(waitFor);
			return World.frame >= resumeFrame && Time.time >= resumeTime;
		}

		internal void Step() {
			bool more;
			try {
				more = routine.MoveNext();
			} catch (System.Exception e) {
				Host.Report(e);
				more = false;
			}
			if (!more) {
				done = true;
				World.coroutines.Remove(this);
				return;
			}
			// resumed in the order they yielded, as Unity does: a coroutine started inside this step comes first
			if (World.coroutines.Remove(this)) World.coroutines.Add(this);
			object current = routine.Current;
			waitFor = current as Coroutine;
			resumeFrame = World.frame + 1;
			WaitForSeconds wait = current as WaitForSeconds;
			resumeTime = wait != null ? Time.time + wait.seconds : 0f;
		}
	}
}
