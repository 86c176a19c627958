// Part of the plain stand-in for the Unity engine (stubs/UnityEngine): not Unity's code. The parts that
// only keep state for their callers to read back: renderers and materials, text, sound, particles,
// animation, and the social platform hook. Nothing is drawn or heard; missing art is a blank placeholder.
using System.Collections.Generic;

namespace UnityEngine {

	public class Texture : Object {}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { name = "Texture2D " + width + "x" + height; }
	}

	public class Mesh : Object {}

	public class Material : Object {
		internal Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Material source) {
			name = source.name;
			properties = new Dictionary<string, object>(source.properties);
		}

		internal Material(string name) { this.name = name; }

		object Get(string property) { object v; return properties.TryGetValue(property, out v) ? v : null; }

		public void SetFloat(string property, float value) { properties[property] = value; }
		public float GetFloat(string property) { object v = Get(property); return v is float ? (float)v : 0f; }
		public void SetColor(string property, Color value) { properties[property] = value; }
		public Color GetColor(string property) { object v = Get(property); return v is Color ? (Color)v : new Color(1f, 1f, 1f, 1f); }
		public void SetVector(string property, Vector4 value) { properties[property] = value; }
		public Vector4 GetVector(string property) { object v = Get(property); return v is Vector4 ? (Vector4)v : new Vector4(0f, 0f, 0f, 0f); }
		public void SetTexture(string property, Texture value) { properties[property] = value; }
		public Texture GetTexture(string property) { return Get(property) as Texture; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		internal Material[] shared = new Material[1];
		[System.NonSerialized] bool instanced;

		Material[] Filled() {
			for (int i = 0; i < shared.Length; i++)
				if (shared[i] == null) shared[i] = new Material("Blank");
			return shared;
		}

		public Material sharedMaterial {
			get { return Filled()[0]; }
			set { shared[0] = value; instanced = false; }
		}

		public Material[] sharedMaterials {
			get { return (Material[])Filled().Clone(); }
			set { shared = (Material[])value.Clone(); instanced = false; }
		}

		// the renderer's own copies, made on first use
		public Material[] materials {
			get {
				if (!instanced) {
					Filled();
					for (int i = 0; i < shared.Length; i++) shared[i] = new Material(shared[i]);
					instanced = true;
				}
				return (Material[])shared.Clone();
			}
			set { sharedMaterials = value; instanced = true; }
		}

		public Material material {
			get { return materials[0]; }
			set { shared[0] = value; }
		}

		// a blank unit box around the object, as big as its scale
		public Bounds bounds {
			get {
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class MeshRenderer : Renderer {}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class LineRenderer : Renderer {
		internal List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count) {
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= positions.Count) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
			else positions[index] = position;
		}

		public Vector3 GetPosition(int index) { return positions[index]; }
	}

	public class TrailRenderer : Renderer {
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth = 1f;
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color(1f, 1f, 1f, 1f);
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Rect pixelInset;
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public bool isPlaying { get; private set; }

		/// <summary>
		/// Play() starts only this system here. Unity's Play() takes withChildren as true by
		/// default, so it starts the child systems too.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) {
			isPlaying = true;
			if (withChildren)
				foreach (ParticleSystem child in GetComponentsInChildren<ParticleSystem>()) child.isPlaying = true;
		}
		/// <summary>
		/// Stops only this system and has no particles to clear. Unity's Stop() also stops child
		/// systems by default.
		/// </summary>
		public void Stop() { isPlaying = false; }
	}

	public class AudioClip : Object {
		internal float clipLength;
		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		float volumeValue = 1f;
		[System.NonSerialized] float remaining;
		public bool isPlaying { get; private set; }

		public float volume { get { return volumeValue; } set { volumeValue = Mathf.Clamp01(value); } }

		// plays until stopped, or for the clip's length when it has one
		public void Play() {
			isPlaying = true;
			remaining = clip != null && clip.length > 0f ? clip.length : float.MaxValue;
		}

		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }

		internal override void EngineUpdate(float deltaTime) {
			if (!isPlaying) return;
			// Counts down a fixed Host.frameTime and ignores deltaTime, so a sound always ends
			// after the same number of updates whatever step is passed. Unity plays audio on its
			// own clock.
			remaining -= Host.frameTime;
			if (remaining <= 0f) isPlaying = false;
		}
	}

	public class AnimationClip : Object {
		internal float clipLength;
		public float length { get { return clipLength; } }
	}

	public class TrackedReference {
		public static implicit operator bool(TrackedReference exists) { return exists != null; }
	}

	public class AnimationState : TrackedReference {
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float speed = 1f;
		public float time;
		public bool enabled;
	}

	public class Animation : Behaviour {
		public AnimationClip clip;
		internal List<AnimationClip> clips = new List<AnimationClip>();
		internal List<string> clipNames = new List<string>();
		[System.NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States {
			get {
				if (states == null) {
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < clips.Count; i++) AddState(clips[i], clipNames[i]);
					if (clip != null && !states.ContainsKey(clip.name)) AddState(clip, clip.name);
				}
				return states;
			}
		}

		void AddState(AnimationClip c, string stateName) {
			AnimationState s = new AnimationState();
			s.name = stateName;
			s.length = c != null ? c.length : 0f;
			States[stateName] = s;
		}

		public void AddClip(AnimationClip newClip, string newName) {
			clips.Add(newClip);
			clipNames.Add(newName);
			AddState(newClip, newName);
		}

		// an unknown clip is an empty placeholder of length 0: it plays to the end of the frame
		public AnimationState this[string stateName] {
			get {
				// An unknown name gets a placeholder state here, so Play returns true for it and
				// IsPlaying sees it as a clip of length 0. Unity's indexer gives null for a name
				// with no clip, and Play then returns false.
				if (stateName == null) return null;
				if (!States.ContainsKey(stateName)) AddState(null, stateName);
				return States[stateName];
			}
		}

		public bool isPlaying {
			get {
				foreach (AnimationState s in States.Values) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string stateName) { return stateName != null && States.ContainsKey(stateName) && States[stateName].enabled; }

		// the default clip plays as itself, also when it was set after the clips were listed
		public bool Play() {
			if (clip != null && !clips.Contains(clip)) AddClip(clip, clip.name);
			return clip != null && Play(clip.name);
		}

		public bool Play(string stateName) {
			AnimationState state = this[stateName];
			if (state == null) return false;
			Stop();
			state.time = 0f;
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// Both overloads switch at once and ignore fadeLength, with no blending. In Unity,
		/// CrossFade fades in over fadeLength, which is 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string stateName) { Play(stateName); }
		public void CrossFade(string stateName, float fadeLength) { Play(stateName); }

		public void Stop() {
			foreach (AnimationState s in States.Values) s.enabled = false;
		}

		internal override void EngineUpdate(float deltaTime) {
			foreach (AnimationState s in States.Values) {
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				// A state stops when its time reaches its length, whatever the clip's wrap mode.
				// In Unity a looping clip starts again instead.
				if (s.time >= s.length) s.enabled = false;
			}
		}
	}

	public static class Social {
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportScore(long score, string board, System.Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ReportProgress(string achievementID, double progress, System.Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(System.Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, System.Action<bool> callback);
		void ReportProgress(string achievementID, double progress, System.Action<bool> callback);
		void ShowAchievementsUI();
	}
}
