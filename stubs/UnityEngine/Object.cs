// Part of the plain stand-in for the Unity engine (stubs/UnityEngine): not Unity's code, written
// from how the game's scripts call it. Objects, game objects, components, behaviours and transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	/// <summary>
	/// Engine objects with ids and the engine's null rules: == and the bool conversion treat a
	/// destroyed Object as null. A GameObject adds itself to World.objects and owns a component
	/// list that starts with its Transform. Component lookups skip destroyed components, and some
	/// of them also skip inactive objects. SetActive and a parent change record the subtree's
	/// active states first and then pass them to World.ApplyActivation. Destroy only queues the
	/// object on World.pendingDestroys, with a due time of Time.time plus the delay.
	/// </summary>
	public class Object {
		static int nextId;
		[System.NonSerialized] internal int id = ++nextId;
		[System.NonSerialized] internal bool destroyed;
		internal string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public int GetInstanceID() { return id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return World.Instantiate(original, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return World.Instantiate(original, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) {
			if (obj) World.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object FindObjectOfType(System.Type type) {
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(System.Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return World.TypedArray<Object>(type, found);
		}
	}

	public sealed class GameObject : Object {
		[System.NonSerialized] internal List<Component> components = new List<Component>();
		[System.NonSerialized] internal Transform transformComponent;
		internal bool activeFlag = true;
		[System.NonSerialized] internal bool isAsset;
		[System.NonSerialized] internal bool keepOnLoad;
		internal string tagName = "Untagged";

		public int layer;

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool register) {
			objectName = name;
			transformComponent = new Transform();
			transformComponent.go = this;
			this.components.Add(transformComponent);
			if (register) World.objects.Add(this);
		}

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag is assigned that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || isAsset || !activeFlag) return false;
				Transform p = transformComponent.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (activeFlag == value) return;
			List<GameObject> tree = World.Subtree(this);
			bool[] before = World.ActiveStates(tree);
			activeFlag = value;
			World.ApplyActivation(tree, before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(World.FindType(className)); }

		public Component AddComponent(System.Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)System.Activator.CreateInstance(type, true);
			World.InitSerialized(c, 0);
			c.go = this;
			components.Add(c);
			if (activeInHierarchy) World.Arrive(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(System.Type type) {
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}

		public Component GetComponent(string type) {
			foreach (Component c in components)
				if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component { return (T[])GetComponents(typeof(T)); }

		public Component[] GetComponents(System.Type type) {
			List<Object> found = new List<Object>();
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			return World.TypedArray<Component>(type, found);
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(System.Type type) {
			foreach (GameObject go in World.Subtree(this)) {
				if (!go.activeInHierarchy && go != this) continue;
				Component c = go.GetComponent(type);
				if (c) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component { return (T[])GetComponentsInChildren(typeof(T), false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			return (T[])GetComponentsInChildren(typeof(T), includeInactive);
		}

		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in World.Subtree(this)) {
				if (!includeInactive && !go.activeInHierarchy) continue;
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			}
			return World.TypedArray<Component>(type, found);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// Only an exact name match on an active registered object counts here, so a slash is
		/// treated as part of the name; Unity reads '/' in the argument as a hierarchy path.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in World.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] found = FindGameObjectsWithTag(tag);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>
		/// An unused or undefined tag gives an empty array in this stub, while Unity throws for a
		/// tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return World.objects.FindAll(go => go.tagName == tag && go.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object {
		[System.NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(System.Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public Component[] GetComponents(System.Type type) { return go.GetComponents(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(System.Type type) { return go.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(System.Type type, bool includeInactive) { return go.GetComponentsInChildren(type, includeInactive); }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Camera camera { get { return go.camera; } }
		public Animation animation { get { return go.animation; } }

		// engine-side per-frame work of the built-in components (animation, audio, navigation)
		internal virtual void EngineUpdate(float deltaTime) {}
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb != null && mb.awoken && gameObject.activeInHierarchy) World.Send(mb, value ? "OnEnable" : "OnDisable", World.NoArg);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		[System.NonSerialized] internal bool awoken;
		[System.NonSerialized] internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return World.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) { return World.StartCoroutineByName(this, methodName, World.NoArg); }

		public Coroutine StartCoroutine(string methodName, object value) { return World.StartCoroutineByName(this, methodName, value); }
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 localPositionValue;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Vector3 localScaleValue = Vector3.one;
		[System.NonSerialized] internal Transform parentTransform;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotationValue = Quaternion.Euler(value); } }

		public Vector3 position {
			get { return parentTransform != null ? parentTransform.TransformPoint(localPositionValue) : localPositionValue; }
			set { localPositionValue = parentTransform != null ? parentTransform.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation {
			get { return parentTransform != null ? parentTransform.rotation * localRotationValue : localRotationValue; }
			set { localRotationValue = parentTransform != null ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 lossyScale {
			get { return parentTransform != null ? Vector3.Scale(parentTransform.lossyScale, localScaleValue) : localScaleValue; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform root { get { return parentTransform != null ? parentTransform.root : this; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform == value) return;
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				Vector3 worldScale = lossyScale;
				List<GameObject> tree = World.Subtree(gameObject);
				bool[] before = World.ActiveStates(tree);
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) {
					value.children.Add(this);
					if (value.gameObject.isAsset) World.MakeAsset(gameObject);
				}
				position = worldPosition;
				rotation = worldRotation;
				Vector3 parentScale = value != null ? value.lossyScale : Vector3.one;
				localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				World.ApplyActivation(tree, before);
			}
		}

		static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 TransformPoint(Vector3 point) {
			Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
			return parentTransform != null ? parentTransform.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 local = parentTransform != null ? parentTransform.InverseTransformPoint(point) : point;
			Vector3 unrotated = Quaternion.Inverse(localRotationValue) * (local - localPositionValue);
			return new Vector3(Divide(unrotated.x, localScaleValue.x), Divide(unrotated.y, localScaleValue.y), Divide(unrotated.z, localScaleValue.z));
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
		public void Rotate(Vector3 eulerAngles) { localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles); }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction, worldUp);
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute {}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute {
		public System.Type m_Type0;
		public RequireComponent(System.Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
