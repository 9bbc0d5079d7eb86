/*
 * Runs the match loop of a wave shooter each frame. It eases the camera between an idle and an
 * action view, releases enemies from a per-wave queue, turns mouse clicks into raycast shots, and
 * ends the game when damage reaches zero. Wave, shot, score and damage state live in private
 * fields; the public methods let other code read the wave and depletion flag and lower damage.
 * Heyzap ads are shown on each Reload, on restart and once at game over.
 */
using UnityEngine;

public class GameHandler : MonoBehaviour {

	public Texture2D quit;

	public GameObject hitExplosion;
	public GameObject shotParticles;
	public GameObject shotParticles2;

	public GUIText waveLabel;
	public GUIText scoreLabel;
	public GUIText enemiesLeftLabel;
	public GUIText shotsLeftLabel;
	public GUIText	damageLabel;

	public GameObject gameOverScreen;
	public GUIText	gameOverScore;
	public GUIText gameOverHighScore;
	public GameObject waveCompleted;

	public GameObject enemy1;
	public GameObject enemy2;
	public GameObject enemy3;

	/// <summary>
	/// Targets the camera eases toward. They start at zero, but showCompleteTimer also starts at 0,
	/// so the first Update switches them to the action view.
	/// </summary>
	private Vector3 currentCamPos;
	private Vector3 currentCamRot;

	private Vector3 camPosAction = new Vector3(-0.41f,57.73f,-9.4f);
	private Vector3 camRotAction = new Vector3(81.7f,11.8f,349.9f);

	private Vector3 camPosIdle = new Vector3(-5.52f,2.6f,11.0f);
	private Vector3 camRotIdle = new Vector3(25.4f,140.3f,348.5f);

	//start
	private int wave = 1;
	private int enemiesInWave = 5;
	private int shotsLeft = 1;
	private int enemiesLeft;
	private int score=0;
	/// <summary>
	/// Hull strength as a percentage shown in damageLabel. ApplyDamage lowers it, and the game ends
	/// once it reaches 0 or below.
	/// </summary>
	private int damage = 100;

	private bool shotsDepleted = false;
	private float showCompleteTimer;
	private float spawnExplosionGameOverTimer = 1.0f;

	//waves
	private float spawnTime = 1.0f;
	private bool isGameOver = false;

	//spawnpoints
	public Transform spawnL1;
	public Transform spawnL2;
	public Transform spawnL3;
	public Transform spawnL4;
	public Transform spawnR1;
	public Transform spawnR2;
	public Transform spawnR3;
	public Transform spawnR4;
	/// <summary>
	/// Cycles 1 to 4 to pick the next muzzle. It is incremented before use, so the first shot uses
	/// slot 2.
	/// </summary>
	int spawnPointSequence=1;

	public int GetWave() {
		return wave;
	}

	/// <summary>
	/// Shows a video ad if one is available, otherwise an interstitial, then replaces the shot
	/// count. For example, after wave 1 ends, enemiesInWave is 5 and wave is 2, so shotsLeft = 5 +
	/// 2/5 (integer 0) + 3 = 8.
	/// </summary>
	void Reload(){
		if (Heyzap.HZVideoAd.IsAvailable()) {
			Heyzap.HZVideoAd.Show();
		} else {
			Heyzap.HZInterstitialAd.Show();
		}
		shotsLeft = enemiesInWave + GetWave () / 5 + 3;
	}

	public bool IsShotsDepleted() {
		return shotsDepleted;
	}

	public void ApplyDamage(int dmg) {
		damage -= dmg;
	}

	void Start () {
		
		// The ad SDK is started and a video requested before the first Reload, which sets the
		// opening shot count to 5 + 0 + 3 = 8.
		Heyzap.HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", Heyzap.HeyzapAds.FLAG_NO_OPTIONS);
		Heyzap.HZVideoAd.Fetch();
		Reload ();
	}


	void OnGUI() {
		// Top-right restart button shows an ad, then reloads the Level scene, which recreates this
		// component with its initial field values.
		if(GUI.Button(new Rect(Screen.width*0.8f,Screen.height*0f,Screen.width*0.2f,Screen.height*0.07f),quit,"R E S T A R T   G A M E"))
		{
			if (Heyzap.HZVideoAd.IsAvailable()) {
				Heyzap.HZVideoAd.Show();
			} else {
				Heyzap.HZInterstitialAd.Show();
			}
			Application.LoadLevel("Level");
		}
	}
	
	void Update () {

		//camera transitions
		Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, currentCamPos, Time.deltaTime*3f);
		Camera.main.transform.rotation = Quaternion.Euler(Vector3.Lerp(Camera.main.transform.rotation.eulerAngles, currentCamRot, Time.deltaTime *3f));

		//game over
		if(damage <=0 && !isGameOver) {
			isGameOver = true;
			if (Heyzap.HZVideoAd.IsAvailable()) {
				Heyzap.HZVideoAd.Show();
			} else {
				Heyzap.HZInterstitialAd.Show();
			}
		}

		if (isGameOver) {
			gameOverScreen.SetActive(true);
			gameOverScore.text = "S C O R E:" + score;
			gameOverHighScore.text = "H I G H S C O R E:" + PlayerPrefs.GetInt("Highscore",0);

			// Runs every frame while the game is over, so the stored best catches up with the
			// final score.
			if(score >= PlayerPrefs.GetInt("Highscore",0)) {
				PlayerPrefs.SetInt("Highscore", score);
			}

			damageLabel.text = "[  H U L L   D A M A G E  ]";
			spawnExplosionGameOverTimer-= Time.deltaTime;

			// Spawns an explosion at a random spot near the origin once per second during the
			// game-over screen.
			if(spawnExplosionGameOverTimer <=0f)
			{
				Instantiate(hitExplosion, new Vector3(Random.Range(-2f,2f),Random.Range(-2f,2f),Random.Range(-10f,10f)),Quaternion.identity);
				spawnExplosionGameOverTimer = 1f;
			}
			// Skips spawning, labels and shooting for the rest of the frame.
			return;
		}

		//shots
		shotsLeftLabel.text = "[ ";
		
		int shotDrawnCount = shotsLeft;
		bool doPlus = false;
		// Caps the ammo bar at 20 marks; 25 shots, for example, draws twenty bars followed by a
		// plus.
		if (shotDrawnCount > 20) {
			shotDrawnCount = 20;
			doPlus = true;
		}

		for(int i = 0;i < shotDrawnCount;i++) {
			shotsLeftLabel.text += "|";
		}

		if (doPlus) {
			shotsLeftLabel.text += "+";
		}

		shotsLeftLabel.text += " ]";
		//spawning
		spawnTime-= Time.deltaTime;
		//wave completed
		showCompleteTimer -= Time.deltaTime;

		// Releases one queued enemy when the timer runs out. The next delay is random up to 2 -
		// wave/5 seconds, for example 1.4 s in wave 3.
		if (spawnTime <=0  && enemiesInWave > 0 ) {
			spawnTime = Random.Range(0.0f,2f-GetWave()/5f); //min value is 0
			enemiesInWave--;
			GameObject currEnemy = enemy1;
			// From wave 3, half the spawns become enemy2. From wave 9, a second roll can replace
			// either choice with enemy3, giving 50% enemy3, 25% enemy2 and 25% enemy1.
			if(wave >=3 && Random.Range(0.0f,1.0f) >= 0.5f) {
				currEnemy = enemy2;
			}
			if(wave >=9 && Random.Range(0.0f,1.0f) >= 0.5f) {
				currEnemy = enemy3;
			}

			// A coin flip puts the enemy on the positive or negative x side, with random y and z.
			if(Random.Range(0.0f,1.0f) >= 0.5f) {
				Instantiate(currEnemy, new Vector3(Random.Range(50,100),Random.Range(-50,50),Random.Range(-50.0f,50.0f)),Quaternion.identity);
			} else {
				Instantiate(currEnemy, new Vector3(Random.Range(-50,-100),Random.Range(-50,50),Random.Range(-50.0f,50.0f)),Quaternion.identity);
			}
		}
		//enemies
		enemiesLeft = GameObject.FindGameObjectsWithTag ("Enemy").Length ;
		//transition into new wave & camera idle view
		if (enemiesInWave <= 0 && enemiesLeft <= 0) {
			currentCamPos = camPosIdle;
			currentCamRot = camRotIdle;
			// Holds the idle view and banner for 5 seconds and delays the next wave's first spawn
			// by the same time.
			showCompleteTimer = 5f;
			waveCompleted.SetActive(true);

			spawnTime = 5f;
			// The size is set from the old wave before wave++, so finishing wave n gives wave n+1
			// a queue of 4 + n.
			enemiesInWave = 4 + GetWave();
			wave++;
			Reload ();
		}
		//wave completed & camera action view
		if (showCompleteTimer <=0f ) {
			waveCompleted.SetActive(false);
			currentCamPos = camPosAction;
			currentCamRot = camRotAction;
		}

		waveLabel.text = "W A V E : " + GetWave();
		enemiesLeftLabel.text = "E N E M I E S  L E F T: " + (enemiesLeft + enemiesInWave);
		scoreLabel.text = "S C O R E: " + score;
		damageLabel.text = "[ "+ damage + "% ]";


		//ammo
		if (shotsLeft > 0) {
			shotsDepleted = false;
		} else {
			shotsLeft = 0;
			shotsDepleted = true;
		}

		//shooting
		if (Input.GetButtonDown ("Fire1") && !shotsDepleted) {
			shotsLeft--;

			//blast out of two sided gun
			spawnPointSequence++;
			if(spawnPointSequence >4) {
				spawnPointSequence = 1;
			}

			Vector3 mousePos = Input.mousePosition; //get mouse position
			Ray ray = Camera.main.ScreenPointToRay (mousePos); //create ray
			
			//check which side blast comes from
			if(ray.direction.x < 0f) {
				switch(spawnPointSequence) {
				case 1:
					Instantiate(shotParticles, spawnL1.position, Quaternion.identity);
					break;
				case 2:
					Instantiate(shotParticles, spawnL2.position, Quaternion.identity);
					break;
				case 3:
					Instantiate(shotParticles, spawnL3.position, Quaternion.identity);
					break;
				case 4:
					Instantiate(shotParticles, spawnL4.position, Quaternion.identity);
					break;

				}
			}
			else {
				switch(spawnPointSequence) {
				case 1:
					Instantiate(shotParticles2, spawnR1.position, Quaternion.identity);
					break;
				case 2:
					Instantiate(shotParticles2, spawnR2.position, Quaternion.identity);
					break;
				case 3:
					Instantiate(shotParticles2, spawnR3.position, Quaternion.identity);
					break;
				case 4:
					Instantiate(shotParticles2, spawnR4.position, Quaternion.identity);
					break;
					
				}
			}

			RaycastHit hit;
			if (Physics.Raycast (ray, out hit)) {
				Instantiate (hitExplosion, hit.point, Quaternion.identity);

				//killed enemy
				if (hit.collider.gameObject.tag == "Enemy") {
					Instantiate (hitExplosion, hit.collider.gameObject.transform.position, Quaternion.identity);
					Instantiate (hitExplosion, hit.collider.gameObject.transform.position, Quaternion.identity);
					Instantiate (hitExplosion, hit.collider.gameObject.transform.position, Quaternion.identity);

					Destroy (hit.collider.gameObject);
					score += GetWave () * 15;
				}
				//hit bullet
				if (hit.collider.gameObject.tag == "Bullet") {
					Instantiate (hitExplosion, hit.collider.gameObject.transform.position, Quaternion.identity);
					Destroy (hit.collider.gameObject);
					score+= GetWave()*30;
					shotsLeft += 2;
				}


			}
		}

	}
}
