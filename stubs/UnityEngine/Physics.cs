// Part of the plain stand-in for the Unity engine (stubs/UnityEngine): not Unity's code. Plain physics
// (rigidbodies, sphere and box overlaps with trigger and collision messages, ray and line casts),
// cameras and the navigation agent.
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public bool isKinematic;
		[System.NonSerialized] internal Vector3 force;
		[System.NonSerialized] internal Vector3 torque;

		// a body on an inactive object is out of the simulation and takes no force
		public void AddForce(Vector3 f) { if (gameObject.activeInHierarchy) force += f; }
		public void AddRelativeForce(Vector3 f) { AddForce(transform.rotation * f); }
		public void AddTorque(Vector3 t) { if (gameObject.activeInHierarchy) torque += t; }

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) return;
			float falloff = explosionRadius > 0f ? 1f - distance / explosionRadius : 1f;
			AddForce((distance > 0f ? away / distance : Vector3.up) * explosionForce * falloff);
		}

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }

		internal void Integrate(float dt) {
			if (!isKinematic) {
				// No gravity is added here, unlike Unity, where a body with useGravity (on by
				// default) falls. Nothing pushes overlapping bodies apart either, so colliders
				// only raise messages and never stop a body.
				velocity += force / mass * dt;
				angularVelocity += torque / mass * dt;
				transform.position += velocity * dt;
				if (angularVelocity != Vector3.zero) transform.rotation = Quaternion.Euler(angularVelocity * Mathf.Rad2Deg * dt) * transform.rotation;
			}
			force = Vector3.zero;
			torque = Vector3.zero;
		}
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body) return body;
				}
				return null;
			}
		}

		// the world-space box that holds the collider (spheres are tested as spheres)
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size) {
			Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(t.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
	}

	public class SphereCollider : Collider {
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

		internal float WorldRadius {
			get {
				Vector3 s = transform.lossyScale;
				return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}

		internal override Bounds WorldBounds() { return new Bounds(WorldCenter, Vector3.one * WorldRadius * 2f); }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Bounds WorldBounds() { return BoxBounds(transform, center, size); }
	}

	/// <summary>
	/// Carries only the other collider. Unity's Collision also gives contact points, relative
	/// velocity and the other body.
	/// </summary>
	public class Collision {
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit {
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics {
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			return PhysicsWorld.Cast(ray.origin, ray.direction, distance, layerMask, out hitInfo);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) {
			return Linecast(start, end, out hitInfo, DefaultRaycastLayers);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) {
			Vector3 line = end - start;
			return PhysicsWorld.Cast(start, line.normalized, line.magnitude, layerMask, out hitInfo);
		}
	}

	internal static class PhysicsWorld {
		static Dictionary<long, KeyValuePair<Collider, Collider>> touching = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		static List<Collider> LiveColliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in World.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		static bool Overlap(Collider a, Collider b) {
			SphereCollider sa = a as SphereCollider, sb = b as SphereCollider;
			if (sa != null && sb != null) return (sa.WorldCenter - sb.WorldCenter).magnitude <= sa.WorldRadius + sb.WorldRadius;
			if (sa != null || sb != null) {
				SphereCollider s = sa ?? sb;
				Bounds box = (sa != null ? b : a).WorldBounds();
				Vector3 c = s.WorldCenter;
				Vector3 closest = new Vector3(Mathf.Clamp(c.x, box.min.x, box.max.x), Mathf.Clamp(c.y, box.min.y, box.max.y), Mathf.Clamp(c.z, box.min.z, box.max.z));
				return (closest - c).magnitude <= s.WorldRadius;
			}
			return a.WorldBounds().Intersects(b.WorldBounds());
		}

		internal static void Step(float dt) {
			foreach (GameObject go in World.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Rigidbody body in go.GetComponents<Rigidbody>()) body.Integrate(dt);
			List<Collider> colliders = LiveColliders();
			Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders[i], b = colliders[j];
					// Any two overlapping colliders on different objects raise messages here, even
					// when neither has a Rigidbody. Unity needs a Rigidbody on at least one of
					// them. Non-trigger pairs never get OnCollisionStay or OnCollisionExit here,
					// which Unity does send.
					if (a.gameObject == b.gameObject || !Overlap(a, b)) continue;
					long key = Key(a, b);
					now[key] = new KeyValuePair<Collider, Collider>(a, b);
					bool trigger = a.isTrigger || b.isTrigger;
					if (!touching.ContainsKey(key)) Notify(a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
					else if (trigger) Notify(a, b, "OnTriggerStay");
				}
			foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in touching) {
				Collider a = pair.Value.Key, b = pair.Value.Value;
				if (now.ContainsKey(pair.Key) || !(a.isTrigger || b.isTrigger)) continue;
				if (a && b && a.enabled && b.enabled && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy) Notify(a, b, "OnTriggerExit");
			}
			touching = now;
		}

		static long Key(Collider a, Collider b) {
			int low = Mathf.Min(a.GetInstanceID(), b.GetInstanceID()), high = Mathf.Max(a.GetInstanceID(), b.GetInstanceID());
			return ((long)low << 32) | (uint)high;
		}

		static void Notify(Collider a, Collider b, string message) {
			Deliver(a, b, message);
			Deliver(b, a, message);
		}

		// the message goes to the collider's object and to the object of the rigidbody it belongs to
		static void Deliver(Collider self, Collider other, string message) {
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			object arg = other;
			if (message == "OnCollisionEnter") {
				Collision collision = new Collision();
				collision.collider = other;
				arg = collision;
			}
			World.SendToObject(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if (body && body.gameObject != self.gameObject) World.SendToObject(body.gameObject, message, arg);
		}

		internal static bool Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, out RaycastHit hit) {
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in LiveColliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float d;
				if (!Intersect(c, origin, direction, out d) || d > maxDistance || d >= best) continue;
				best = d;
				hit.collider = c;
				hit.distance = d;
				hit.point = origin + direction * d;
			}
			return hit.collider != null;
		}

		static bool Intersect(Collider c, Vector3 origin, Vector3 direction, out float distance) {
			distance = 0f;
			SphereCollider s = c as SphereCollider;
			if (s != null) {
				Vector3 toCenter = s.WorldCenter - origin;
				float along = Vector3.Dot(toCenter, direction);
				float off = toCenter.sqrMagnitude - along * along;
				float r = s.WorldRadius;
				if (off > r * r) return false;
				distance = along - Mathf.Sqrt(r * r - off);
				return distance >= 0f;
			}
			Bounds b = c.WorldBounds();
			float near = float.MinValue, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(direction[i]) < 1e-8f) {
					if (origin[i] < b.min[i] || origin[i] > b.max[i]) return false;
					continue;
				}
				float t1 = (b.min[i] - origin[i]) / direction[i], t2 = (b.max[i] - origin[i]) / direction[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}

		// a touch that begins presses the collider under it, seen through the main camera first, then the others
		internal static void MouseDown(Vector2 screenPosition) {
			List<Camera> cameras = new List<Camera>();
			if (Camera.main) cameras.Add(Camera.main);
			foreach (GameObject go in World.objects)
				foreach (Camera cam in go.GetComponents<Camera>())
					if (cam.enabled && go.activeInHierarchy && !cameras.Contains(cam)) cameras.Add(cam);
			foreach (Camera cam in cameras) {
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit, cam.farClipPlane)) {
					World.SendToObject(hit.collider.gameObject, "OnMouseDown", World.NoArg);
					return;
				}
			}
		}

		internal static void Reset() { touching.Clear(); }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		public Color backgroundColor;

		public static Camera main {
			get {
				foreach (GameObject go in World.objects)
					if (go.tag == "MainCamera" && go.activeInHierarchy) {
						Camera cam = go.GetComponent<Camera>();
						if (cam && cam.enabled) return cam;
					}
				return null;
			}
		}

		public float pixelWidth { get { return Screen.width * rect.width; } }
		public float pixelHeight { get { return Screen.height * rect.height; } }
		float aspect { get { return pixelWidth / pixelHeight; } }
		float halfHeightAt(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfHeight = halfHeightAt(local.z);
			float nx = local.x / (halfHeight * aspect), ny = local.y / halfHeight;
			return new Vector3(rect.x * Screen.width + (nx + 1f) * 0.5f * pixelWidth, rect.y * Screen.height + (ny + 1f) * 0.5f * pixelHeight, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float halfHeight = halfHeightAt(position.z);
			float nx = (position.x - rect.x * Screen.width) / pixelWidth * 2f - 1f;
			float ny = (position.y - rect.y * Screen.height) / pixelHeight * 2f - 1f;
			Vector3 local = new Vector3(nx * halfHeight * aspect, ny * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 direction = orthographic ? transform.forward : ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position;
			return new Ray(near, direction);
		}
	}

	public class NavMeshAgent : Behaviour {
		public float speed = 3.5f;
		[System.NonSerialized] bool hasDestination;
		[System.NonSerialized] Vector3 destinationPoint;
		public Vector3 velocity { get; private set; }

		public float remainingDistance { get { return hasDestination ? Vector3.Distance(transform.position, destinationPoint) : 0f; } }

		public bool SetDestination(Vector3 target) {
			destinationPoint = target;
			hasDestination = true;
			return true;
		}

		internal override void EngineUpdate(float deltaTime) {
			velocity = Vector3.zero;
			if (!enabled || !hasDestination) return;
			Vector3 toGoal = destinationPoint - transform.position;
			float step = speed * deltaTime;
			if (toGoal.magnitude <= step) {
				transform.position = destinationPoint;
				return;
			}
			// Walks in a straight line at full speed, with no path, obstacles or acceleration, and
			// SetDestination always returns true. Unity's agent follows a path on the baked
			// NavMesh and speeds up and slows down.
			velocity = toGoal.normalized * speed;
			transform.position += velocity * deltaTime;
		}
	}
}
