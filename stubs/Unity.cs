// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI), which can't run here: only the members that the
// scripts, the example and the tests call, written from those callers. Engine does the player loop's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<(float due, Action run)> timers = new List<(float, Action)>();
		internal static KeyCode keyDown;

		// the key is down during the next frame
		public static void Press(KeyCode key) { keyDown = key; }

		public static void Reset() {
			Clear();
			PlayerPrefs.values.Clear();
			Time.timeScale = 1;
			Time.fixedTime = 0;
			Application.loadedLevel = 0;
			Application.loadedLevelName = Application.openedURL = null;
			Application.quitAsked = false;
			Advertisements.Advertisement.isInitialized = false;
		}

		internal static void Clear() {
			scene.Clear();
			timers.Clear();
		}

		internal static void Schedule(float delay, Action run) { timers.Add((Time.fixedTime + delay, run)); }

		// frames of the given seconds each: Start, FixedUpdate, Update, then the Invokes and waits whose scaled time has come
		public static void Tick(float seconds, int frames = 1) {
			// Unity calls FixedUpdate on its own fixed timestep and not at all while timeScale is
			// 0. This loop calls it once per frame, even at a zero scale. Here fixedTime is scaled
			// frame time, the clock for Invokes and waits.
			for (int f = 0; f < frames; f++) {
				Time.deltaTime = seconds * Time.timeScale;
				Time.fixedTime += Time.deltaTime;
				foreach (MonoBehaviour b in Live().Where(b => !b.started)) {
					b.started = true;
					b.Call("Start");
				}
				foreach (MonoBehaviour b in Live()) b.Call("FixedUpdate");
				foreach (MonoBehaviour b in Live()) b.Call("Update");
				while (timers.Count > 0) {
					var next = timers.MinBy(t => t.due);
					if (next.due > Time.fixedTime) break;
					timers.Remove(next);
					next.run();
				}
				keyDown = KeyCode.None;
			}
		}

		static List<MonoBehaviour> Live() {
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
		}
	}

	public class Object {
		public virtual string name { get; set; }

		// only blank placeholders are instantiated here
		public static Object Instantiate(Object original) { return new GameObject(original.name + "(Clone)"); }

		/// <summary>
		/// Destroy takes effect at once, where Unity waits until the current Update loop ends.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is Component c) {
				c.gameObject.components.Remove(c);
			} else if (obj is GameObject g) {
				g.SetActive(false);
				g.transform.parent = null;
				Engine.scene.Remove(g);
			}
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) Engine.scene.Add(this);
		}

		public static GameObject Find(string name) { return Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

		/// <summary>
		/// SetActive only sets the flag, where Unity also calls OnEnable or OnDisable.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new() {
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		// what the physics engine does for a trigger contact: OnTriggerEnter / OnTriggerExit on each script
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string methodName, float time) { Engine.Schedule(time, () => Call(methodName)); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Engine.Schedule(time, () => {
				Call(methodName);
				InvokeRepeating(methodName, repeatRate, repeatRate);
			});
		}

		// runs to the first yield, then waits in scaled time
		public void StartCoroutine(IEnumerator routine) {
			// Unlike Unity, the routine keeps going after its object is deactivated or destroyed.
			// A yield of null is due at once, so the routine resumes at the next timer pass, which
			// can fall in the same frame, where Unity waits a frame.
			if (routine.MoveNext()) Engine.Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
		}

		public static void print(object message) { Console.WriteLine(message); }

		// a missing method is passed over, as Unity only logs it
		internal void Call(string methodName, params object[] args) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
		}
	}

	public class Transform : Component {
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set {
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward {
			get {
				Quaternion q = rotation;
				return new Vector3(2 * (q.x * q.z + q.w * q.y), 2 * (q.y * q.z - q.w * q.x), 1 - 2 * (q.x * q.x + q.y * q.y));
			}
		}

		public Transform GetChild(int index) { return children[index]; }

		// inactive children too
		public Transform FindChild(string name) { return children.FirstOrDefault(t => t.name == name); }
	}

	public record struct Vector3(float x, float y, float z) {
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public record struct Quaternion(float x, float y, float z, float w) {
		public static readonly Quaternion identity = new Quaternion(0, 0, 0, 1);
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
		public static float fixedTime;
	}

	// in memory
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static void SetFloat(string key, float value) { values[key] = value; }
	}

	// keeps what was asked of it, so a run can read it; loading empties the scene and drops pending Invokes and waits
	public static class Application {
		public static int loadedLevel;
		public static string loadedLevelName;
		public static string openedURL;
		public static bool quitAsked;

		/// <summary>
		/// The scene is cleared at once, where Unity finishes the load at the next frame.
		/// </summary>
		public static void LoadLevel(string name) {
			loadedLevelName = name;
			Engine.Clear();
		}

		// no build list here: a level loaded by index is named by it
		public static void LoadLevel(int index) {
			loadedLevel = index;
			LoadLevel(index.ToString());
		}

		public static void OpenURL(string url) { openedURL = url; }
		public static void Quit() { quitAsked = true; }
	}

	public enum KeyCode { None, Escape }

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Engine.keyDown == key; }
	}

	// no assets exist here: a blank placeholder named as asked
	public static class Resources {
		public static Object Load(string path) { return new GameObject(path, false); }
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public Vector3 velocity;

		// mass 1, over this physics step
		public void AddForce(Vector3 force) {
			// Only the velocity changes: unlike Unity's physics, nothing here moves the position.
			if (!isKinematic) velocity += force * Time.deltaTime;
		}
	}

	public class Collider : Component { }

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	public class RuntimeAnimatorController : Object { }

	public class LensFlare : Behaviour { }

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// The source plays even when disabled, where Unity refuses and logs a warning.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Sprite : Object { }

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		float fill = 1;
		public Sprite sprite;
		public float fillAmount { get { return fill; } set { fill = Math.Clamp(value, 0f, 1f); } }
	}

	public class Text : Behaviour {
		public string text;
	}
}
