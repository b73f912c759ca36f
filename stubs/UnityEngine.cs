// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the game's scripts call and the few its host needs. Objects live in one registry, scene
// loads destroy them, and Engine.Frame runs one frame: Awake and Start, Update, then coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		public static T FindObjectOfType<T> () where T : Object {
			return Engine.Live ().SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		bool active = true;
		public string tag = "Untagged";

		public GameObject (string name) {
			this.name = name;
			AddComponent<Transform> ();
			Engine.all.Add (this);
		}

		public Transform transform { get { return (Transform) components[0]; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Unlike Unity, SetActive here sends no OnEnable or OnDisable.
		/// </summary>
		public void SetActive (bool value) { active = value; }

		public T GetComponent<T> () { return components.OfType<T> ().FirstOrDefault (); }

		public T AddComponent<T> () where T : Component, new() {
			var c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public static GameObject FindGameObjectWithTag (string tag) {
			return Engine.Live ().FirstOrDefault (g => g.tag == tag);
		}

		/// <summary>
		/// A message that no script answers is dropped silently here, whereas Unity's SendMessage
		/// logs an error for a missing receiver by default.
		/// </summary>
		public void SendMessage (string method, object value) {
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				b.Call (method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal object Call (string method, params object[] args) {
			var m = GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			return m == null ? null : m.Invoke (this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		public void StartCoroutine (IEnumerator routine) { Engine.Start (this, routine, null); }
		public void StartCoroutine (string method) { Engine.Start (this, (IEnumerator) Call (method), method); }
		public void StopCoroutine (string method) { Engine.routines.RemoveAll (r => r.owner == this && r.name == method); }
	}

	public class Transform : Component {
		Transform up;
		List<Transform> children = new List<Transform> ();
		/// <summary>
		/// Each position stands alone here; unlike in Unity, a child does not move with its parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation = new Quaternion (0, 0, 0, 1);

		public Transform parent {
			get { return up; }
			set { up?.children.Remove (this); up = value; value?.children.Add (this); }
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }

		public void Translate (Vector3 translation) { position = position + rotation * translation; }

		// Turns forward (z) towards the target: yaw about y, then pitch about x, with no roll.
		public void LookAt (Transform target) {
			var d = target.position - position;
			float yaw = (float) Math.Atan2 (d.x, d.z), pitch = -(float) Math.Atan2 (d.y, Math.Sqrt (d.x * d.x + d.z * d.z));
			rotation = new Quaternion (0, (float) Math.Sin (yaw / 2), 0, (float) Math.Cos (yaw / 2))
				* new Quaternion ((float) Math.Sin (pitch / 2), 0, 0, (float) Math.Cos (pitch / 2));
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 forward { get { return new Vector3 (0, 0, 1); } }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString () { return $"({x:0.##}, {y:0.##}, {z:0.##})"; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		// Rotates v: q v q*.
		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var r = q * new Quaternion (v.x, v.y, v.z, 0) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public class Animation : Behaviour {
		public void CrossFade (string animation) { Console.WriteLine ($"animation {animation} on {name}"); }
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) { Console.WriteLine ($"sound {clip?.name} at {position}"); }
	}

	public class Material : Object {
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in memory for this process, while Unity saves PlayerPrefs between runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static void SetInt (string key, int value) { values[key] = value; }
		public static int GetInt (string key) { return values.TryGetValue (key, out var v) && v is int i ? i : 0; }
		public static void SetString (string key, string value) { values[key] = value; }
		public static string GetString (string key) { return values.TryGetValue (key, out var v) && v is string s ? s : ""; }
		public static void SetFloat (string key, float value) { values[key] = value; }
	}

	public static class Random {
		static System.Random generator = new System.Random ();

		public static int seed { set { generator = new System.Random (value); } }
		public static int Range (int min, int max) { return generator.Next (min, max); }
	}

	public static class Time {
		public static float timeScale = 1;
		public static float deltaTime;
	}

	public static class Application {
		public static AsyncOperation LoadLevelAsync (string name) { return SceneManagement.SceneManager.LoadSceneAsync (name); }
		/// <summary>
		/// Both only print here; Unity opens the link or quits the player.
		/// </summary>
		public static void OpenURL (string url) { Console.WriteLine ("open " + url); }
		public static void Quit () { Console.WriteLine ("quit"); }
	}

	public class AsyncOperation {
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public static class Debug {
		public static void Log (object message) { Console.WriteLine (message); }
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	/// <summary>
	/// The host's side of the engine: the registry of live objects, the running coroutines and Frame.
	/// </summary>
	public static class Engine {
		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public string name;
			public double until;
			public int frame;
		}

		internal static List<GameObject> all = new List<GameObject> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static int loads;
		static double now;
		static int frames;

		internal static IEnumerable<GameObject> Live () { return all.Where (g => g.activeInHierarchy).ToList (); }

		static List<MonoBehaviour> Behaviours () {
			return Live ().SelectMany (g => g.components).OfType<MonoBehaviour> ().Where (b => b.enabled).ToList ();
		}

		internal static void Start (MonoBehaviour owner, IEnumerator body, string name) {
			var r = new Routine { owner = owner, body = body, name = name };
			routines.Add (r);
			Step (r);
		}

		static void Step (Routine r) {
			if (!r.body.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			r.frame = frames;
			r.until = r.body.Current is WaitForSeconds w ? now + w.seconds : now;
		}

		internal static void Load (string scene) {
			all.Clear ();
			routines.Clear ();
			loads++;
			Console.WriteLine ("scene " + scene);
		}

		/// <summary>Runs one frame of the given seconds; a scene load ends it for the old scene's objects.</summary>
		public static void Frame (float seconds) {
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			frames++;
			int l = loads;
			List<MonoBehaviour> fresh;
			// Unlike Unity, which calls Awake even on a disabled script of an active object, this
			// stub calls Awake and Start only on enabled scripts, and both during the next Frame.
			while ((fresh = Behaviours ().Where (b => !b.started).ToList ()).Count > 0) {
				fresh.ForEach (b => b.started = true);
				foreach (var call in new[] { "Awake", "Start" })
					foreach (var b in fresh) {
						b.Call (call);
						if (l != loads) return;
					}
			}
			foreach (var b in Behaviours ()) {
				b.Call ("Update");
				if (l != loads) return;
			}
			foreach (var r in routines.ToList ())
				if (routines.Contains (r) && r.frame < frames && now >= r.until) {
					Step (r);
					if (l != loads) return;
				}
		}
	}
}

namespace UnityEngine.UI {

	public class Button : Behaviour {
		public bool interactable = true;
	}

	public class Text : Behaviour {
		public string text = "";
	}
}

namespace UnityEngine.SceneManagement {

	public static class SceneManager {
		/// <summary>Told the name of each scene loaded, once the old scene's objects are gone, to build the new one.</summary>
		public static event Action<string> sceneLoaded;

		/// <summary>
		/// Unity completes LoadScene in the following frame, and its sceneLoaded passes a Scene and
		/// a mode. Here the old objects go and the new scene is built at once, inside the caller.
		/// </summary>
		public static void LoadScene (string name) {
			Engine.Load (name);
			sceneLoaded?.Invoke (name);
		}

		/// <summary>
		/// This loads at once, while Unity loads over later frames.
		/// </summary>
		public static AsyncOperation LoadSceneAsync (string name) {
			LoadScene (name);
			return new AsyncOperation ();
		}
	}
}
