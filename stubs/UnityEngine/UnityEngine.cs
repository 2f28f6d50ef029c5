// A stand-in for the Unity engine and its UI module: only what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public class Object {
		public string name;
		/// <summary>
		/// Only null is false here, while Unity also treats destroyed objects as false.
		/// </summary>
		public static implicit operator bool (Object o) => o != null;
	}

	public class GameObject : Object {
		public static List<GameObject> all = new ();
		public string tag;
		public bool activeSelf = true;
		public Transform transform;
		public List<Component> components = new ();

		public GameObject (string name = "") {
			this.name = name;
			transform = new () { gameObject = this };
			all.Add (this);
		}
		/// <summary>
		/// Unlike Unity, this only sets a flag and calls no OnEnable or OnDisable.
		/// </summary>
		public void SetActive (bool value) => activeSelf = value;
		public bool CompareTag (string tag) => this.tag == tag;
		public T GetComponent<T> () where T : Component => components.Find (c => c is T) as T;
		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			// Runs Awake even on an inactive object, which Unity delays until activation.
			component.Call ("Awake");
			component.Call ("OnEnable");
			return component;
		}
		public void SendMessage (string method, object value) => components.ForEach (c => c.Call (method, value));
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool started;
		public Transform transform => gameObject.transform;
		public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();
		public bool CompareTag (string tag) => gameObject.CompareTag (tag);

		// Messages reach private methods by name, as the engine's do.
		internal void Call (string method, object value = null) {
			MethodInfo info = GetType ().GetMethod (method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			info?.Invoke (this, info.GetParameters ().Length == 0 ? null : new[] { value });
		}
	}

	public class Behaviour : Component { public bool enabled = true; }
	public class MonoBehaviour : Behaviour { public void StartCoroutine (IEnumerator routine) => Engine.Resume (routine); }
	public class ScriptableObject : Object { }
	public class Transform : Component {
		public Vector3 position, eulerAngles;
		public void Rotate (Vector3 angles) => eulerAngles = eulerAngles + angles;
	}

	public record struct Vector2 (float x, float y) {
		public float magnitude => MathF.Sqrt (x * x + y * y);
		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}
	public record struct Vector3 (float x, float y, float z) {
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator * (Vector3 v, float f) => new Vector3 (v.x * f, v.y * f, v.z * f);
	}
	public record struct Color (float r, float g, float b);

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class ParticleSystem : Component { }
	public class Animation : Behaviour { }
	public class Collider2D : Behaviour { }
	public class Collision2D { public GameObject gameObject; }
	public enum RigidbodyConstraints2D { None, FreezeRotation }
	public class SpriteRenderer : Component { public Sprite sprite; public bool flipX; public Color color; }

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public RigidbodyConstraints2D constraints;
		void FixedUpdate () {
			velocity.y -= 9.81f * Time.deltaTime;
			transform.position = transform.position + (Vector3)velocity * Time.deltaTime;
		}
	}

	public class AudioSource : Component {
		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip.name);
	}

	public static class Input {
		public static bool tap;
		/// <summary>
		/// The button argument is ignored.
		/// </summary>
		public static bool GetMouseButtonDown (int button) => tap;
	}

	public static class Time { public static float deltaTime = 0.02f, time; }

	public static class Random {
		static System.Random random = new ();
		public static float Range (float min, float max) => min + (float)random.NextDouble () * (max - min);
	}

	public static class Resources {
		public static T Load<T> (string path) => JsonSerializer.Deserialize<T> (File.ReadAllText (Path.Combine (AppContext.BaseDirectory,
			"Resources", path + ".json")), new JsonSerializerOptions { IncludeFields = true });
	}

	public static class PlayerPrefs {
		static string FileOf (string key) => Path.Combine (AppContext.BaseDirectory, key + ".pref");
		public static int GetInt (string key) => File.Exists (FileOf (key)) ? int.Parse (File.ReadAllText (FileOf (key))) : 0;
		public static void SetInt (string key, int value) => File.WriteAllText (FileOf (key), "" + value);
	}

	public record WaitForSeconds (float seconds);

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }

	public static class Engine {
		public static List<(IEnumerator routine, float until)> waiting = new ();

		internal static void Resume (IEnumerator routine) {
			// Every yield must be a WaitForSeconds, while Unity also accepts null and other
			// yields.
			if (routine.MoveNext ()) { waiting.Add ((routine, Time.time + ((WaitForSeconds)routine.Current).seconds)); }
		}

		// One frame.
		public static void Step () {
			Time.time += Time.deltaTime;
			foreach (GameObject gameObject in GameObject.all.FindAll (g => g.activeSelf)) {
				foreach (Component component in gameObject.components.ToArray ()) {
					// Unity runs FixedUpdate on its own clock and skips disabled behaviours; here
					// each runs once a frame, enabled or not.
					if (!component.started) { component.started = true; component.Call ("Start"); }
					component.Call ("Update");
					component.Call ("FixedUpdate");
				}
			}
			foreach (var wait in waiting.ToArray ()) {
				if (wait.until <= Time.time) { waiting.Remove (wait); Resume (wait.routine); }
			}
			Input.tap = false;
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour { public Sprite sprite; public float fillAmount = 1; }
	public class Text : Behaviour { public string text; }
}
