// Stand-in for the Unity engine, which is not rebuilt here: only the members that the code calls. The
// console is the screen; Time.run plays frames as the engine's player loop would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	public class Object {
		public string name;

		/// <summary>
		/// Only a GameObject can be copied, and only its own components, each shallow-copied with
		/// fields still pointing at the source's objects; Unity also clones the children and remaps
		/// references inside the copy.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object {
			GameObject source = original as GameObject, copy = new GameObject (source.name + "(Clone)");
			copy.activeSelf = false;
			copy.transform.position = source.transform.position;
			foreach (Component c in source.components.GetRange (1, source.components.Count - 1)) {
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				k.awake = k.started = false;
				copy.components.Add (k);
			}
			copy.SetActive (source.activeSelf);
			return copy as T;
		}
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject> ();
		internal List<Component> components = new List<Component> ();
		internal bool destroyed;
		public bool activeSelf { get; internal set; }
		public Transform transform;

		public GameObject (string name) {
			this.name = name;
			activeSelf = !SceneManager.loading;
			transform = AddComponent<Transform> ();
			scene.Add (this);
		}

		/// <summary>
		/// Deactivating calls no OnDisable here, unlike Unity.
		/// </summary>
		public void SetActive (bool value) {
			if (value == activeSelf) return;
			activeSelf = value;
			if (!SceneManager.loading) Console.WriteLine (name + (value ? " shows" : " hides"));
			if (value) components.ToList ().ForEach (c => c.wake ());
		}

		public T GetComponent<T> () where T : class => components.Find (c => c is T) as T;

		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			if (activeSelf) c.wake ();
			return c;
		}
	}

	public class Component : Object {
		internal bool awake, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		internal bool live => gameObject.activeSelf && (!(this is Behaviour b) || b.enabled);

		public T GetComponent<T> () where T : class => gameObject.GetComponent<T> ();

		internal void wake () {
			if (!awake) call ("Awake");
			awake = true;
			if (live) call ("OnEnable");
		}

		internal void call (string method) =>
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) => new Job { owner = this, routine = routine }.resume ();

		public void Invoke (string method, float time) => Time.jobs.Add (new Job { owner = this, method = method, wait = time });
	}

	// An Invoke, or a coroutine waiting for its next step.
	class Job {
		public MonoBehaviour owner;
		public IEnumerator routine;
		public string method;
		public float wait;

		public void resume () {
			if (routine == null) {
				owner.call (method);
			} else if (routine.MoveNext ()) {
				wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
				Time.jobs.Add (this);
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds (float seconds) => this.seconds = seconds;
	}

	public static class Time {
		public static float deltaTime, timeScale = 1;
		internal static List<Job> jobs = new List<Job> ();

		public static void run (float seconds) {
			for (int frame = (int)Math.Round (seconds * 30); frame > 0; frame--) {
				deltaTime = timeScale / 30;
				List<Component> live = GameObject.scene.FindAll (g => g.activeSelf).SelectMany (g => g.components).ToList ();
				foreach (Component c in live) {
					if (c.live && !c.started) c.call ("Start");
					c.started |= c.live;
					if (c.live) c.call ("Update");
				}
				foreach (Job j in jobs.ToArray ()) {
					if (j.routine != null && !j.owner.gameObject.activeSelf) jobs.Remove (j);
					else if ((j.wait -= deltaTime) <= 0 && jobs.Remove (j)) j.resume ();
				}
				foreach (Component c in live) if (c.live) c.call ("LateUpdate");
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero => new Vector3 ();

		public Vector3 (float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}

	public struct Vector2 {
		/// <summary>
		/// The arguments are dropped here, unlike Unity, which stores them; the same holds for Rect
		/// below.
		/// </summary>
		public Vector2 (float x, float y) { }
	}

	public struct Rect {
		public Rect (float x, float y, float width, float height) { }
	}

	public struct Color {
		public float a;
		public static Color black => new Color { a = 1 };
	}

	public static class Mathf {
		public static float MoveTowards (float current, float target, float maxDelta) =>
			Math.Abs (target - current) <= maxDelta ? target : current + Math.Sign (target - current) * maxDelta;

		public static int Clamp (int value, int min, int max) => Math.Clamp (value, min, max);
	}

	public static class Random {
		static System.Random source = new System.Random ();
		public static float Range (float min, float max) => min + (float)source.NextDouble () * (max - min);
		public static int Range (int min, int max) => source.Next (min, max);
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
	}

	// Nothing is saved.
	public static class PlayerPrefs {
		public static int GetInt (string key, int defaultValue) => defaultValue;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public void Play () => Console.WriteLine (gameObject.name + " plays");
	}

	public class Texture2D : Object {
		public int width, height;
		public Texture2D (int width, int height) => (this.width, this.height) = (width, height);
	}

	public class Sprite : Object {
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite ();
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color;
		public Sprite overrideSprite;
	}

	public class Text : Behaviour {
		string shown;

		public string text {
			get => shown;
			set {
				if (value != shown) Console.WriteLine (gameObject.name + ": " + value);
				shown = value;
			}
		}
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
	}

	public static class SceneManager {
		// Set while the start builds a scene: its objects start inactive and show quietly.
		public static bool loading;
		static List<string> scenes = new List<string> ();
		static Scene active;

		public static Scene GetActiveScene () => active;

		public static void LoadScene (int buildIndex) => LoadScene (scenes [buildIndex]);

		/// <summary>
		/// Unity finishes a load on the next frame and builds the scene's objects from its asset;
		/// here the load is immediate and only clears the old scene, leaving the caller to build
		/// the new one.
		/// </summary>
		public static void LoadScene (string name) {
			if (!scenes.Contains (name)) scenes.Add (name);
			active.buildIndex = scenes.IndexOf (name);
			Console.WriteLine ("Loading " + name);
			GameObject.scene.ForEach (g => { g.destroyed = true; g.components.ForEach (c => { if (c.live) c.call ("OnDisable"); }); });
			GameObject.scene.Clear ();
			Time.jobs.Clear ();
		}
	}
}
