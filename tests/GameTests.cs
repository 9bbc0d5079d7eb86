using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time, each from a new start of the example.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {

	StringWriter output = new StringWriter ();

	/// <summary>
	/// Loading the menu is not enough for Tap: the extra frame runs the menu's OnGUI, which fills
	/// Engine.Drawn with the buttons.
	/// </summary>
	public GameTests () {
		Console.SetOut (output);
		Program.Start ();
		Program.Run (null);
	}

	/// <summary>
	/// Engine.Drawn holds only the last frame's draws, and First throws if no button with that
	/// style was drawn. For a rect at (100,200) sized 300x50, the tap lands at (250,225).
	/// </summary>
	static void Tap (string style) {
		var r = Engine.Drawn.First (d => d.style == style).rect;
		Program.Run (new Vector3 (r.x + r.width / 2, r.y + r.height / 2, 0));
	}

	static GameHandler Game () {
		return Engine.Scene.Select (g => g.GetComponent<GameHandler> ()).First (h => h != null);
	}

	static string Hud (GameHandler game) {
		return string.Join (" / ", game.waveLabel.text, game.scoreLabel.text, game.enemiesLeftLabel.text, game.shotsLeftLabel.text, game.damageLabel.text);
	}

	/// <summary>
	/// Mirrors the ammo label. Bar(8) gives "[ |||||||| ]", Bar(23) gives twenty marks and "+", and
	/// Bar(0) gives "[  ]".
	/// </summary>
	static string Bar (int marks) {
		return "[ " + new string ('|', Math.Min (marks, 20)) + (marks > 20 ? "+" : "") + " ]";
	}

	static int Count (string name) {
		return Engine.Scene.Count (g => g.name == name);
	}

	static float Distance (Vector3 a, Vector3 b) {
		var d = a - b;
		return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
	}

	/// <summary>Starts a match with no best score saved and waits for the action view.</summary>
	static GameHandler Play () {
		// The value is reset because PlayerPrefs persists between tests in this process. Three
		// seconds is 90 frames at the stub's fixed 1/30 step.
		PlayerPrefs.SetInt ("Highscore", 0);
		Tap ("S T A R T   G A M E");
		Program.Wait (3);
		return Game ();
	}

	static GameObject Copy (GameObject prefab) {
		return MonoBehaviour.Instantiate (prefab, new Vector3 (), Quaternion.identity);
	}

	static GameObject Bullet () {
		var bullet = new GameObject ("bullet") { tag = "Bullet" };
		bullet.AddComponent<Collider> ();
		return bullet;
	}

	/// <summary>Taps the target where Place puts it, and runs one more frame for the labels.</summary>
	static GameObject Shoot (GameObject target, float side) {
		// When the target projects off screen, TapPoint gives null, so the frame runs with no tap
		// and nothing is fired.
		Program.Run (Program.TapPoint (Place (target, side)));
		Program.Run (null);
		return target;
	}

	/// <summary>Puts the target 50 ahead of the action camera and to its side, clear of spawned enemies.</summary>
	static GameObject Place (GameObject target, float side) {
		var view = Camera.main.transform;
		// Rotating (side, 0, 50) by the camera's rotation turns a camera-relative offset into a
		// world position: 50 ahead and side units across.
		target.transform.position = view.position + view.rotation * new Vector3 (side, 0, 50);
		return target;
	}

	/// <summary>
	/// Once the camera is back at the action view, shoots each enemy as it spawns until the wave is
	/// cleared; gives the wave, name and spawn x of each.
	/// </summary>
	static List<(int wave, string name, float x)> ClearWave (GameHandler game) {
		var spawned = new List<(int, string, float)> ();
		// Waiting 7 seconds after a completed wave lets the banner and camera move finish before
		// enemies are shot.
		Program.Wait (game.waveCompleted.activeSelf ? 7 : 0);
		// Each frame moves the first live enemy straight ahead and taps it, until GetWave changes.
		// The final Run lets the labels catch up with the new wave.
		for (int wave = game.GetWave (); game.GetWave () == wave;) {
			var enemy = GameObject.FindGameObjectsWithTag ("Enemy").FirstOrDefault ();
			if (enemy != null) {
				spawned.Add ((wave, enemy.name, enemy.transform.position.x));
			}
			Program.Run (enemy == null ? null : Program.TapPoint (Place (enemy, 0)));
		}
		Program.Run (null);
		return spawned;
	}

	[Fact]
	public void SimpleConstantTransformMovesTurnsAndScalesEachFrame () {
		var mover = new GameObject ("mover").AddComponent<SimpleConstantTransform> ();
		mover.position = new Vector3 (0, 0, 1);
		mover.rotation = new Vector3 (0, 90, 0);
		mover.scale = new Vector3 (1, 1, 1);
		Engine.Frame (null);
		Engine.Frame (null);
		Assert.True (Distance (new Vector3 (1, 0, 1), mover.transform.position) < 0.001f);
		Assert.Equal (180, mover.transform.rotation.eulerAngles.y, 2);
		Assert.Equal (3, mover.transform.localScale.x);
	}

	[Fact]
	public void StartGameShowsAnInterstitialThenTheMatch () {
		Tap ("S T A R T   G A M E");
		Assert.StartsWith ("AdMob interstitial shown for YOUR_ADMOB_INTERSTITIAL_ID\nHeyzap started", output.ToString ());
		Assert.Equal ("W A V E : 1", Game ().waveLabel.text);
		Assert.Contains (Engine.Drawn, d => d.style == "R E S T A R T   G A M E");
	}

	[Fact]
	public void StoreButtonsShowAnInterstitialEachThenOpenTheirAddress () {
		// This tap is expected to hit no button, so nothing may be printed.
		Program.Run (new Vector3 (400, 500, 0));
		Assert.Equal ("", output.ToString ());
		Tap ("R A T E   G A M E");
		Tap ("label");
		Assert.Equal ("AdMob interstitial shown for YOUR_ADMOB_INTERSTITIAL_ID\nOpened https://play.google.com/store/apps/details?id=com.example.app1\n"
			+ "AdMob interstitial shown for YOUR_ADMOB_INTERSTITIAL_ID\nOpened https://play.google.com/store/apps/details?id=com.example.app2\n", output.ToString ());
	}

	[Fact]
	public void QuitGameQuitsOneSecondLater () {
		Tap ("Q U I T   G A M E");
		// The quit has to land between 0.9 and 1.1 seconds of game time after the tap.
		Program.Wait (0.9f);
		Assert.False (Engine.Quitting);
		Program.Wait (0.2f);
		Assert.True (Engine.Quitting);
	}

	[Fact]
	public void MatchStartsHeyzapShowsItsVideoAndGivesEightShots () {
		Tap ("S T A R T   G A M E");
		Assert.EndsWith ("Heyzap started for YOUR_HEYZAP_PUBLISHER_ID\nHeyzap video ad shown\n", output.ToString ());
		Assert.Equal ("W A V E : 1 / S C O R E: 0 / E N E M I E S  L E F T: 5 / [ |||||||| ] / [ 100% ]", Hud (Game ()));
	}

	[Fact]
	public void WavesGrowAndBringEnemy2FromWave3AndEnemy3FromWave9 () {
		var game = Play ();
		var spawned = new List<(int wave, string name, float x)> ();
		for (int wave = 1; wave <= 10; wave++) {
			spawned.AddRange (ClearWave (game));
			// For wave 1 this expects "L E F T: 5" and Bar(8). For wave 4 it expects 8 enemies and
			// Bar(12), since the integer division (4+1)/5 adds one mark.
			Assert.EndsWith ($"L E F T: {4 + wave} / {Bar (4 + wave + (wave + 1) / 5 + 3)} / [ 100% ]", Hud (game));
		}
		Assert.Equal (11, game.GetWave ());
		Assert.All (spawned, e => Assert.True (e.name == "enemy1" || e.wave >= 3 && (e.name == "enemy2" || e.wave >= 9)));
		Assert.Contains (spawned, e => e.name == "enemy2" && e.wave < 9);
		Assert.Contains (spawned, e => e.name == "enemy3");
		Assert.All (spawned, e => Assert.InRange (Math.Abs (e.x), 50, 100));
		Assert.Contains (spawned, e => e.x < 0);
		Assert.Contains (spawned, e => e.x > 0);
	}

	[Fact]
	public void ClearedWaveShowsTheBannerFiveSecondsAtTheIdleViewAndReloads () {
		var game = Play ();
		ClearWave (game);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Enemy"));
		Assert.EndsWith ("Heyzap interstitial shown\n", output.ToString ());
		Assert.Equal ("W A V E : 2 / S C O R E: 75 / E N E M I E S  L E F T: 5 / [ |||||||| ] / [ 100% ]", Hud (game));
		Program.Wait (4.7f);
		Assert.True (game.waveCompleted.activeSelf);
		Assert.True (Distance (new Vector3 (-5.52f, 2.6f, 11.0f), Camera.main.transform.position) < 0.01f);
		Program.Wait (0.4f);
		Assert.False (game.waveCompleted.activeSelf);
	}

	[Fact]
	public void TapFiresFromTheSideItPointsToAndKillsTheEnemyHit () {
		var game = Play ();
		var left = Shoot (Copy (game.enemy1), -20);
		Assert.DoesNotContain (left, Engine.Scene);
		var explosions = Engine.Scene.Where (g => g.name == "hitExplosion").Select (g => Distance (g.transform.position, left.transform.position));
		// Three explosions sit on the killed enemy and one about 5 units from it; distances are
		// rounded to whole units.
		Assert.Equal (new[] { 0, 0, 0, 5 }, explosions.Select (d => (int)Math.Round (d)).OrderBy (d => d));
		Assert.Equal (0, Distance (game.spawnL2.position, Engine.Scene.Single (g => g.name == "shotParticles").transform.position));
		Shoot (Copy (game.enemy1), 20);
		Assert.Equal (0, Distance (game.spawnR3.position, Engine.Scene.Single (g => g.name == "shotParticles2").transform.position));
		// Two kills give 30 points, and the two shots take the ammo bar from 8 marks to 6.
		Assert.Equal ("W A V E : 1 / S C O R E: 30 / E N E M I E S  L E F T: 5 / [ |||||| ] / [ 100% ]", Hud (game));
	}

	[Fact]
	public void BulletHitGivesDoublePointsAndTwoShotsBack () {
		var game = Play ();
		var bullet = Shoot (Bullet (), 0);
		Assert.DoesNotContain (bullet, Engine.Scene);
		Assert.Equal (2, Count ("hitExplosion"));
		// One shot spent and two given back: 8 - 1 + 2 = 9 marks, with 30 points for a single hit.
		Assert.Equal ("W A V E : 1 / S C O R E: 30 / E N E M I E S  L E F T: 5 / [ ||||||||| ] / [ 100% ]", Hud (game));
	}

	[Fact]
	public void AmmoBarCapsAtTwentyMarksAndTheLastShotFiresButNoneAfter () {
		var game = Play ();
		// Each bullet shot nets one shot, so 13 shots raise the count from 8 to 21.
		for (int shots = 9; shots <= 21; shots++) {
			Shoot (Bullet (), 0);
			Assert.Equal (Bar (shots), game.shotsLeftLabel.text);
		}
		Assert.EndsWith ("||||+ ]", game.shotsLeftLabel.text);
		// Twenty taps at the screen centre, hitting nothing, spend 21 - 1 = 20 shots and leave
		// exactly one.
		for (int shots = 21; shots > 1; shots--) {
			Program.Run (new Vector3 (480, 270, 0));
		}
		var last = Shoot (Copy (game.enemy1), 0);
		Assert.DoesNotContain (last, Engine.Scene);
		Assert.Equal ("[  ]", game.shotsLeftLabel.text);
		Assert.True (game.IsShotsDepleted ());
		int shotEffects = Count ("shotParticles") + Count ("shotParticles2");
		var spared = Shoot (Copy (game.enemy1), 0);
		Assert.Contains (spared, Engine.Scene);
		Assert.Equal (shotEffects, Count ("shotParticles") + Count ("shotParticles2"));
	}

	[Fact]
	public void HullAtZeroEndsTheMatchShowingScoreAndTheBestSavedBefore () {
		var game = Play ();
		PlayerPrefs.SetInt ("Highscore", 20);
		Shoot (Copy (game.enemy1), 0);
		game.ApplyDamage (30);
		Program.Run (null);
		// One kill scores 15. Damage of 30 leaves 70%, and the remaining 70 ends the match below
		// the saved best of 20.
		Assert.Equal ("[ 70% ]", game.damageLabel.text);
		game.ApplyDamage (70);
		int enemies = GameObject.FindGameObjectsWithTag ("Enemy").Length, explosions = Count ("hitExplosion");
		Program.Wait (2.5f);
		Assert.True (game.gameOverScreen.activeSelf);
		Assert.Equal ("S C O R E:15", game.gameOverScore.text);
		Assert.Equal ("H I G H S C O R E:20", game.gameOverHighScore.text);
		Assert.Equal (20, PlayerPrefs.GetInt ("Highscore", 0));
		Assert.Equal ("[  H U L L   D A M A G E  ]", game.damageLabel.text);
		Assert.Equal (explosions + 2, Count ("hitExplosion"));
		Assert.EndsWith ("Heyzap video ad shown\nHeyzap interstitial shown\n", output.ToString ());
		Assert.Equal (enemies, GameObject.FindGameObjectsWithTag ("Enemy").Length);
		// After game over, a tap on an enemy no longer removes it.
		Assert.Contains (Shoot (Copy (game.enemy1), 0), Engine.Scene);
	}

	[Fact]
	public void RestartShowsAnAdThenANewMatchWhoseGameOverShowsTheEarlierBest () {
		var game = Play ();
		Shoot (Copy (game.enemy1), 0);
		game.ApplyDamage (100);
		Program.Run (null);
		// One frame after the hull reaches zero, the score of 15 must already be saved, so the
		// next match's game over shows it.
		Assert.Equal (15, PlayerPrefs.GetInt ("Highscore", 0));
		output.GetStringBuilder ().Clear ();
		Tap ("R E S T A R T   G A M E");
		Assert.Equal ("Heyzap interstitial shown\nHeyzap started for YOUR_HEYZAP_PUBLISHER_ID\nHeyzap video ad shown\n", output.ToString ());
		var again = Game ();
		Assert.Equal ("W A V E : 1 / S C O R E: 0 / E N E M I E S  L E F T: 5 / [ |||||||| ] / [ 100% ]", Hud (again));
		again.ApplyDamage (100);
		Program.Run (null);
		Assert.Equal ("S C O R E:0", again.gameOverScore.text);
		Assert.Equal ("H I G H S C O R E:15", again.gameOverHighScore.text);
	}
}
