// Plays the Unity engine's part for the scripts in src/: builds the two scenes in code, runs frames
// with the taps read from standard input and shows the screen as text.
using System;
using System.Linq;
using UnityEngine;

public static class Program {

	public static void Main () {
		Start ();
		Run (null);
		Show ();
		string line;
		while (!Engine.Quitting && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			float a = 0, b = 0;
			if (words.Length == 3 && words[0] == "tap" && float.TryParse (words[1], out a) && float.TryParse (words[2], out b)) {
				Run (new Vector3 (a, b, 0));
			} else if (words.Length == 2 && words[0] == "wait" && float.TryParse (words[1], out a)) {
				Wait (a);
			} else {
				Console.WriteLine ("tap X Y   (screen pixels from the top-left)\nwait S    (seconds of game time)");
				continue;
			}
			Show ();
		}
	}

	public static void Start () {
		Screen.width = 960;
		Screen.height = 540;
		Engine.Quitting = false;
		Engine.Build = name => {
			if (name == "Level") {
				Level ();
			} else {
				Menu ();
			}
		};
		Engine.Load ("Menu");
	}

	/// <summary>Runs one frame, and the first frame of the scene that it loads.</summary>
	public static void Run (Vector3? tap) {
		if (Engine.Frame (tap)) {
			Engine.Frame (null);
		}
	}

	public static void Wait (float seconds) {
		for (float t = 0; t < seconds && !Engine.Quitting; t += Time.deltaTime) {
			Run (null);
		}
	}

	static void Menu () {
		var menu = new GameObject ("Menu");
		Fill (menu.AddComponent<MainMenu> (), name => new Texture2D { name = name });
		menu.AddComponent<AdmobManager> ();
	}

	static void Level () {
		new GameObject ("Main Camera").AddComponent<Camera> ();
		var game = new GameObject ("GameHandler").AddComponent<GameHandler> ();
		game.gameOverScreen = Label ("gameOverScreen", "G A M E   O V E R").gameObject;
		game.gameOverScreen.SetActive (false);
		game.waveCompleted = Label ("waveCompleted", "W A V E   C O M P L E T E D").gameObject;
		game.waveCompleted.SetActive (false);
		game.hitExplosion = Prefab ("hitExplosion", "Untagged");
		game.shotParticles = Prefab ("shotParticles", "Untagged");
		game.shotParticles2 = Prefab ("shotParticles2", "Untagged");
		game.enemy1 = Enemy ("enemy1");
		game.enemy2 = Enemy ("enemy2");
		game.enemy3 = Enemy ("enemy3");
		Fill (game, name => new Texture2D { name = name });
		Fill (game, name => Label (name, null));
		// The gun's spawn points, left and right of the action camera.
		Fill (game, name => {
			var point = new GameObject (name).transform;
			point.position = new Vector3 (name[5] == 'L' ? -4 : 4, 55, name[6] - '0' - 12);
			return point;
		});
	}

	/// <summary>Gives each public field of type T what make returns for the field's name.</summary>
	static void Fill<T> (object script, Func<string, T> make) {
		foreach (var field in script.GetType ().GetFields ().Where (f => f.FieldType == typeof (T))) {
			field.SetValue (script, make (field.Name));
		}
	}

	static GUIText Label (string name, string text) {
		var label = new GameObject (name).AddComponent<GUIText> ();
		label.text = text;
		return label;
	}

	static GameObject Prefab (string name, string tag) {
		var prefab = new GameObject (name) { tag = tag };
		Engine.Scene.Remove (prefab);
		return prefab;
	}

	/// <summary>Sinks away from the action camera, so that it comes into its view.</summary>
	static GameObject Enemy (string name) {
		var enemy = Prefab (name, "Enemy");
		enemy.transform.localScale = new Vector3 (10, 10, 10);
		enemy.AddComponent<Collider> ();
		enemy.AddComponent<SimpleConstantTransform> ().position = new Vector3 (0, -1, 0);
		return enemy;
	}

	/// <summary>The point to tap, in pixels from the top-left, or null when off screen.</summary>
	public static Vector3? TapPoint (GameObject target) {
		var p = Camera.main.WorldToScreenPoint (target.transform.position);
		if (p.z <= 0 || p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height) {
			return null;
		}
		return new Vector3 (p.x, Screen.height - p.y, 0);
	}

	static void Show () {
		foreach (var d in Engine.Drawn) {
			Console.WriteLine ($"[{d.texture.name}] \"{d.style}\" at {d.rect.x:0},{d.rect.y:0} size {d.rect.width:0}x{d.rect.height:0}");
		}
		foreach (var g in Engine.Scene.Where (g => g.activeSelf)) {
			string text = g.GetComponent<GUIText> ()?.text;
			if (!string.IsNullOrEmpty (text)) {
				Console.WriteLine (text);
			}
			if (g.tag == "Enemy" || g.tag == "Bullet") {
				var p = TapPoint (g);
				Console.WriteLine (g.name + (p is Vector3 at ? $": tap {at.x:0} {at.y:0}" : ": off screen"));
			}
		}
		Console.WriteLine ();
	}
}
