// A plain stand-in for the Unity engine: only the members that the game's scripts and the host
// call, with a frame loop (Engine) that the host drives. It renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public static class Engine {
		public static List<GameObject> scene = new List<GameObject>();
		public static List<string> drawn = new List<string>();
		public static Action<string> builder;
		public static bool quit;
		internal static bool repaint;
		internal static string level;
		internal static float time;
		internal static Vector2? click, nextClick;
		internal static KeyCode? key, nextKey;
		internal class Routine { public MonoBehaviour owner; public IEnumerator e; public float wake; }
		internal class Call { public MonoBehaviour owner; public string method; public float due, rate; }
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Call> calls = new List<Call>();

		public static void Load (string name) {
			scene.Clear(); drawn.Clear(); routines.Clear(); calls.Clear();
			builder(name);
		}
		public static void Click (float x, float y) { nextClick = new Vector2(x, y); }
		public static void Press (KeyCode k) { nextKey = k; }

		static List<MonoBehaviour> Live () {
			return scene.Where(g => g.activeSelf).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList();
		}

		/// <summary>One frame of dt seconds: Start, Update, invokes and coroutines, LateUpdate, OnGUI twice.</summary>
		public static void Frame (float dt) {
			Time.deltaTime = dt * Time.timeScale;
			time += Time.deltaTime;
			click = nextClick; key = nextKey; nextClick = null; nextKey = null;
			// Only Start and Update reach a new behaviour here; no Awake or OnEnable is sent,
			// while Unity calls Awake as soon as the component is created.
			foreach (var b in Live()) if (!b.started) { b.started = true; b.Send("Start"); }
			foreach (var b in Live()) b.Send("Update");
			foreach (var c in calls.ToList()) if (c.due <= time && c.owner.gameObject.activeSelf) {
				if (c.rate < 0) calls.Remove(c); else c.due += c.rate;
				c.owner.Send(c.method);
			}
			foreach (var r in routines.ToList()) if (r.wake <= time && r.owner.gameObject.activeSelf) Step(r);
			foreach (var b in Live()) b.Send("LateUpdate");
			for (int pass = 0; pass < 2; pass++) {
				repaint = pass == 1;
				if (repaint) drawn.Clear();
				foreach (var b in Live()) {
					GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
					b.Send("OnGUI");
				}
			}
			click = null; key = null;
			if (level != null) { var name = level; level = null; Load(name); }
		}

		/// <summary>A contact: each behaviour of both objects gets OnCollisionEnter or OnTriggerEnter.</summary>
		public static void Contact (GameObject a, GameObject b, bool trigger) {
			Touch(a, b, trigger);
			Touch(b, a, trigger);
		}
		static void Touch (GameObject to, GameObject other, bool trigger) {
			object arg = trigger ? other.GetComponent<Collider>()
				: new Collision { collider = other.GetComponent<Collider>(), gameObject = other, transform = other.transform };
			foreach (var b in to.GetComponents<MonoBehaviour>()) b.Send(trigger ? "OnTriggerEnter" : "OnCollisionEnter", arg);
		}

		internal static void Run (MonoBehaviour owner, IEnumerator e) {
			var r = new Routine { owner = owner, e = e };
			routines.Add(r);
			Step(r);
		}
		static void Step (Routine r) {
			if (r.e.MoveNext()) r.wake = time + (r.e.Current is WaitForSeconds w ? w.seconds : 0);
			else routines.Remove(r);
		}
	}

	public class Object {
		public string name;
		public static GameObject Instantiate (GameObject g) {
			// The copy is always active here, while Unity's copy keeps the original's active
			// state.
			var copy = new GameObject(g.name + "(Clone)") { tag = g.tag };
			foreach (var c in g.GetComponents<Component>().Where(c => !(c is Transform))) {
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				copy.components.Add(k);
			}
			return copy;
		}
		/// <summary>
		/// The object leaves the scene at once, while Unity waits until after the current Update
		/// loop; a Component passed here is ignored, whereas Unity removes that component.
		/// </summary>
		public static void Destroy (Object o) { Engine.scene.Remove(o as GameObject); }
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();
		bool active = true;
		public GameObject (string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}
		public bool activeSelf { get { return active; } }
		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive (bool value) { active = value; }
		public T GetComponent<T> () { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T> () { return components.OfType<T>().ToArray(); }
		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public static GameObject Find (string name) { return Engine.scene.Find(g => g.active && g.name == name); }
		/// <summary>
		/// A method that no behaviour has is silently ignored here, while Unity's default prints an
		/// error.
		/// </summary>
		public void SendMessage (string method) { foreach (var b in GetComponents<MonoBehaviour>()) b.Send(method); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
	}
	public class Transform : Component { }

	public class MonoBehaviour : Component {
		internal bool started;
		/// <summary>Calls a message by name, as Unity does; a returned IEnumerator runs as a coroutine.</summary>
		internal void Send (string method, params object[] args) {
			// Only public methods are found here, while Unity also calls private message methods.
			var m = GetType().GetMethod(method);
			if (m != null && m.Invoke(this, args) is IEnumerator e) Engine.Run(this, e);
		}
		public void Invoke (string method, float time) { InvokeRepeating(method, time, -1); }
		public void InvokeRepeating (string method, float time, float rate) {
			Engine.calls.Add(new Engine.Call { owner = this, method = method, due = Engine.time + time, rate = rate });
		}
		public void CancelInvoke (string method) { Engine.calls.RemoveAll(c => c.owner == this && c.method == method); }
		public static void print (object message) { Console.WriteLine(message); }
	}

	public class PhysicMaterial : Object { public float bounciness; }
	public class Collider : Component { public PhysicMaterial material = new PhysicMaterial(); }
	public class Rigidbody : Component { public Vector3 velocity; }
	public class Collision { public Collider collider; public GameObject gameObject; public Transform transform; }
	public class AudioClip : Object { }
	public class AudioSource : Component {
		public bool mute, isPlaying;
		/// <summary>The speaker's stand-in: prints the clip's name.</summary>
		public void PlayOneShot (AudioClip clip) { if (!mute) Console.WriteLine("sound: " + clip.name); }
	}
	public class Texture : Object { public int width, height; }
	public class GUIStyle { public string name; }
	public class GUISkin : Object { public GUIStyle[] customStyles; }
	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero = new Vector2(0, 0);
	}
	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator / (Vector3 v, float d) { return new Vector3(v.x / d, v.y / d, v.z / d); }
	}
	public struct Quaternion { public static Quaternion identity; }
	public struct Matrix4x4 {
		internal Vector3 scale;
		/// <summary>
		/// Only the scale is kept; position and rotation are dropped, unlike Unity's full matrix.
		/// </summary>
		public static Matrix4x4 TRS (Vector3 position, Quaternion rotation, Vector3 scale) { return new Matrix4x4 { scale = scale }; }
	}

	/// <summary>Immediate-mode GUI: the repaint pass records what is drawn, in screen pixels, for the host.</summary>
	public static class GUI {
		public static Matrix4x4 matrix;
		static Vector2 offset;
		static Rect ToScreen (Rect r) {
			var s = matrix.scale;
			return new Rect((r.x + offset.x) * s.x, (r.y + offset.y) * s.y, r.width * s.x, r.height * s.y);
		}
		static Rect Draw (string what, Rect r) {
			var p = ToScreen(r);
			if (Engine.repaint) Engine.drawn.Add(what + " at " + p.x + "," + p.y + " " + p.width + "x" + p.height);
			return p;
		}
		static bool Pressed (string what, Rect r) {
			var p = Draw(what, r);
			var c = Engine.click;
			if (c == null || c.Value.x < p.x || c.Value.y < p.y || c.Value.x > p.x + p.width || c.Value.y > p.y + p.height) return false;
			Engine.click = null;
			return true;
		}
		public static bool Button (Rect r, string text, GUIStyle style) { return Pressed("button " + style.name + text, r); }
		public static bool Button (Rect r, Texture image, GUIStyle style) { return Pressed("button " + image.name, r); }
		public static void DrawTexture (Rect r, Texture image) { Draw("texture " + image.name, r); }
		public static void Label (Rect r, string text, GUIStyle style) { Draw("label " + text, r); }
		public static Vector2 BeginScrollView (Rect r, Vector2 scroll, Rect view) {
			Draw("scroll view", r);
			offset = new Vector2(r.x - scroll.x, r.y - scroll.y);
			return scroll;
		}
		public static void EndScrollView () { offset = Vector2.zero; }
	}

	public static class Debug { public static void Log (object message) { Console.WriteLine(message); } }
	public static class Time { public static float deltaTime, timeScale = 1; }
	/// <summary>
	/// Fixed values here, while Unity reports the real display size.
	/// </summary>
	public static class Screen { public static int width = 1280, height = 800; }
	public static class Mathf { public static int FloorToInt (float f) { return (int)Math.Floor(f); } }
	/// <summary>Missing art: every resource is a blank placeholder texture of that name.</summary>
	public static class Resources { public static Object Load (string path, Type type) { return new Texture { name = path }; } }
	public enum KeyCode { Escape }
	public static class Input { public static bool GetKeyDown (KeyCode k) { return Engine.key == k; } }
	public enum RuntimePlatform { LinuxPlayer, Android }
	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static void Quit () { Engine.quit = true; }
		public static void LoadLevel (string name) { Engine.level = name; }
	}

	/// <summary>Settings kept in a small file in the working directory.</summary>
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;
		static Dictionary<string, string> Prefs {
			get {
				return prefs ??= File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
					: new Dictionary<string, string>();
			}
		}
		public static string GetString (string key) { return Prefs.GetValueOrDefault(key, ""); }
		public static int GetInt (string key) { return int.TryParse(GetString(key), out var i) ? i : 0; }
		public static void SetString (string key, string value) { Prefs[key] = value; Save(); }
		public static void SetInt (string key, int value) { SetString(key, value.ToString()); }
		public static void DeleteAll () { Prefs.Clear(); Save(); }
		static void Save () { File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value)); }
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
