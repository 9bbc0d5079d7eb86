// Stand-in for the Unity engine, which can't be had here: only what src/ calls, done plainly, and the
// Engine class through which a host program (example/) builds scenes, runs frames with taps and reads
// what was drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		public static List<GameObject> Scene = new List<GameObject> ();
		public static List<(Texture2D texture, string style, Rect rect)> Drawn = new List<(Texture2D, string, Rect)> ();
		/// <summary>Builds the named scene into the emptied Scene.</summary>
		public static Action<string> Build;
		public static bool Quitting;
		internal static Vector3? tap;
		internal static float time;
		internal static string level;
		internal static Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float> ();

		public static void Load (string name) {
			Scene.Clear ();
			routines.Clear ();
			level = null;
			Build (name);
		}

		/// <summary>
		/// Runs one frame, with a tap at (x, y) in pixels from the top-left or with none; true when it
		/// ended by loading a scene.
		/// </summary>
		public static bool Frame (Vector3? tapAt) {
			tap = tapAt;
			if (tapAt is Vector3 p) {
				Input.mousePosition = new Vector3 (p.x, Screen.height - p.y, 0);
			}
			Drawn.Clear ();
			var all = Scene.Where (g => g.activeSelf).SelectMany (g => g.components).ToList ();
			foreach (var c in all.Where (c => !c.started && Live (c))) {
				c.started = true;
				c.Call ("Start");
			}
			foreach (var c in all.Where (Live)) {
				c.Call ("Update");
			}
			foreach (var r in routines.Where (r => r.Value <= time).Select (r => r.Key).ToList ()) {
				Step (r);
			}
			foreach (var c in all.Where (Live)) {
				c.Call ("OnGUI");
			}
			time += Time.deltaTime;
			if (level == null) {
				return false;
			}
			Load (level);
			return true;
		}

		static bool Live (Component c) {
			return c.gameObject.activeSelf && Scene.Contains (c.gameObject);
		}

		internal static void Step (IEnumerator routine) {
			if (routine.MoveNext ()) {
				routines[routine] = time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			} else {
				routines.Remove (routine);
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return a + b * -1; }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		internal static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		internal static Vector3 Cross (Vector3 a, Vector3 b) { return new Vector3 (a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}
	}

	public struct Quaternion {
		float x, y, z, w;

		Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static readonly Quaternion identity = new Quaternion (0, 0, 0, 1);
		internal Quaternion inverse { get { return new Quaternion (-x, -y, -z, w); } }

		static Quaternion Turn (float degrees, float ax, float ay, float az) {
			double half = degrees * Math.PI / 360;
			float s = (float)Math.Sin (half);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (half));
		}

		/// <summary>Turns about z, then x, then y.</summary>
		public static Quaternion Euler (Vector3 e) {
			return Turn (e.y, 0, 1, 0) * Turn (e.x, 1, 0, 0) * Turn (e.z, 0, 0, 1);
		}

		public Vector3 eulerAngles {
			get {
				Vector3 f = this * new Vector3 (0, 0, 1), r = this * new Vector3 (1, 0, 0), u = this * new Vector3 (0, 1, 0);
				return new Vector3 (Degrees (Math.Asin (Math.Clamp (-f.y, -1, 1))), Degrees (Math.Atan2 (f.x, f.z)), Degrees (Math.Atan2 (r.y, u.y)));
			}
		}

		static float Degrees (double radians) {
			return (float)((radians * 180 / Math.PI + 360) % 360);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b) {
			return new Quaternion (a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v) {
			var u = new Vector3 (q.x, q.y, q.z);
			var t = Vector3.Cross (u, v) * 2;
			return v + t * q.w + Vector3.Cross (u, t);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray (Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction * (1 / (float)Math.Sqrt (Vector3.Dot (direction, direction)));
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public class Transform {
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1, 1, 1);

		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}

		public void Rotate (Vector3 eulers) {
			rotation *= Quaternion.Euler (eulers);
		}
	}

	public class GameObject {
		public string name;
		public string tag = "Untagged";
		public Transform transform = new Transform ();
		public bool activeSelf { get; private set; } = true;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			Engine.Scene.Add (this);
		}

		public void SetActive (bool value) {
			activeSelf = value;
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () {
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Gives an empty array for a tag that was never defined, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Engine.Scene.Where (g => g.activeSelf && g.tag == tag).ToArray ();
		}
	}

	public class Component {
		public GameObject gameObject;
		internal bool started;

		public Transform transform { get { return gameObject.transform; } }

		internal Component CopyTo (GameObject g) {
			var c = (Component)MemberwiseClone ();
			c.gameObject = g;
			c.started = false;
			return c;
		}

		internal void Call (string method) {
			GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke (this, null);
		}
	}

	public class MonoBehaviour : Component {
		public void StartCoroutine (IEnumerator routine) {
			Engine.Step (routine);
		}

		public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			var g = new GameObject (original.name) { tag = original.tag };
			g.transform.position = position;
			g.transform.rotation = rotation;
			g.transform.localScale = original.transform.localScale;
			g.SetActive (original.activeSelf);
			g.components.AddRange (original.components.Select (c => c.CopyTo (g)));
			return g;
		}

		/// <summary>
		/// Removes the object at once, unlike Unity, which delays destruction until after the
		/// current Update loop.
		/// </summary>
		public static void Destroy (GameObject g) {
			Engine.Scene.Remove (g);
		}
	}

	/// <summary>Taken as a sphere of half its object's largest scale.</summary>
	public class Collider : Component {
	}

	public class GUIText : Component {
		public string text;
	}

	/// <summary>Perspective, 60 degrees of vertical field of view.</summary>
	public class Camera : Component {
		const float tanHalfView = 0.57735f;

		/// <summary>
		/// Takes any camera on an active object and ignores tags, unlike Unity, which looks for an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get { return Engine.Scene.Where (g => g.activeSelf).Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		static float aspect { get { return (float)Screen.width / Screen.height; } }

		public Ray ScreenPointToRay (Vector3 p) {
			var d = new Vector3 ((2 * p.x / Screen.width - 1) * tanHalfView * aspect, (2 * p.y / Screen.height - 1) * tanHalfView, 1);
			return new Ray (transform.position, transform.rotation * d);
		}

		/// <summary>Pixels from the bottom-left; z is the distance ahead of the camera.</summary>
		public Vector3 WorldToScreenPoint (Vector3 p) {
			var l = transform.rotation.inverse * (p - transform.position);
			return new Vector3 ((l.x / l.z / (tanHalfView * aspect) + 1) * Screen.width / 2, (l.y / l.z / tanHalfView + 1) * Screen.height / 2, l.z);
		}
	}

	public static class Physics {
		/// <summary>Hits the nearest object that has a Collider.</summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit ();
			float nearest = float.MaxValue;
			foreach (var c in Engine.Scene.Where (g => g.activeSelf).Select (g => g.GetComponent<Collider> ()).Where (c => c != null)) {
				var s = c.transform.localScale;
				float r = Math.Max (s.x, Math.Max (s.y, s.z)) / 2;
				var toCentre = c.transform.position - ray.origin;
				float along = Vector3.Dot (toCentre, ray.direction);
				float h = r * r - Vector3.Dot (toCentre, toCentre) + along * along;
				if (h < 0) {
					continue;
				}
				float t = along - (float)Math.Sqrt (h);
				if (t < 0) {
					t = along + (float)Math.Sqrt (h);
				}
				if (t >= 0 && t < nearest) {
					nearest = t;
					hit.point = ray.origin + ray.direction * t;
					hit.collider = c;
				}
			}
			return hit.collider != null;
		}
	}

	public static class Time {
		/// <summary>
		/// A fixed step, unlike Unity, where deltaTime is the measured duration of the last frame.
		/// </summary>
		public const float deltaTime = 1f / 30;
	}

	public static class Random {
		static System.Random random = new System.Random ();

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}

		/// <summary>Leaves out max, also when max is below min.</summary>
		public static int Range (int min, int max) {
			return min <= max ? random.Next (min, max) : random.Next (max + 1, min + 1);
		}
	}

	public static class Input {
		public static Vector3 mousePosition;

		public static bool GetButtonDown (string buttonName) {
			return buttonName == "Fire1" && Engine.tap != null;
		}
	}

	public static class Screen {
		public static int width, height;
	}

	public class Texture2D {
		public string name;
	}

	/// <summary>Keeps what it drew in Engine.Drawn; rects are in pixels from the top-left.</summary>
	public static class GUI {
		public static bool Button (Rect r, Texture2D image, string style) {
			Engine.Drawn.Add ((image, style, r));
			return Engine.tap is Vector3 p && p.x >= r.x && p.x < r.x + r.width && p.y >= r.y && p.y < r.y + r.height;
		}

		public static void DrawTexture (Rect r, Texture2D image) {
			Engine.Drawn.Add ((image, "", r));
		}
	}

	public static class Application {
		public static void LoadLevel (string name) {
			Engine.level = name;
		}

		public static void OpenURL (string url) {
			Console.WriteLine ("Opened " + url);
		}

		/// <summary>
		/// Only sets a flag that the host checks; Unity would close the application.
		/// </summary>
		public static void Quit () {
			Engine.Quitting = true;
		}
	}

	/// <summary>
	/// Kept only in memory for the life of the process, unlike Unity, which saves the values to
	/// disk.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, int> ints = new Dictionary<string, int> ();

		public static int GetInt (string key, int defaultValue) {
			return ints.TryGetValue (key, out int value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			ints[key] = value;
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}
}
