/*
 * Runs one archery round in training or challenge mode, chosen by Globals.isChallengeMode. Awake
 * spawns the level prefab and sets the first wind, then timed Invokes play the intro camera and
 * show the level details. The start button fades the screen in and enables input half a second
 * later. Each hit goes through boardHit, which scores the distance, updates totals and decides
 * when the round ends: by star targets and arrow count in training, or by a 60-second countdown in
 * Update for challenge mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class TrainingGameController : MonoBehaviour {

	public float maximumAmbienceSound = 0.5f;
	public TrainingLevelController level;
	public GameObject[] allLevels;
	public MobleInputController input;
	public GameObject startCam;
	public GameObject screenFader;
	public TrainingUIController ui;
	private int arrowsShot = 0;
	int totalScore = 0;
	public Vector3 directionVector;
	public float currentWindIntensity;
	public AudioSource btnSound;
	public AudioSource hitsound;
	public AudioSource ambienceSound;
	public AudioSource perfectSound;

	public GameObject[] challengeLevels;
	public ChallengeLevelController challengeLevel;
	private float totalTime = 60;
	private int lastSecondVal = 60;
	private bool isGameStarted = false;
	private int seconds = 0;
	private int bullzEyes = 0;
	private int accuracyBonus = 20;
	// Use this for initialization
	void Awake () {
		Globals.isFirstSession = false;
		// Time scale carries over between scenes, so a scene loaded while paused would otherwise
		// start frozen.
		Time.timeScale = 1;
		// A missing key gives 1, full volume; a stored 0 mutes all audio.
		AudioListener.volume = PlayerPrefs.GetInt ("Sounds", 1);
		input.enabled = false;

		setRandomDirection ();
		if (!Globals.isChallengeMode) {
			// Level numbers start at 1, so level 1 uses allLevels[0]; casualModeIndex is offset
			// the same way below.
			level = Instantiate (allLevels [Globals.currentLevelNumber - 1]).GetComponent<TrainingLevelController> ();
			currentWindIntensity = level.windInfo [0];
		} else {
			challengeLevel = Instantiate (challengeLevels [Globals.casualModeIndex - 1]).GetComponent<ChallengeLevelController> ();
			currentWindIntensity = Random.Range (challengeLevel.minWind, challengeLevel.maxWind);
		}

		Invoke ("playStartCamAnimations", 1);
		StartCoroutine (fadeInMusic ());
	}

	IEnumerator fadeInMusic(){
		ambienceSound.volume = 0;
		ambienceSound.Play ();
		// Moves toward 1 at 0.5 per second but stops once maximumAmbienceSound is reached; with
		// the default 0.5 that takes about one second.
		while (ambienceSound.volume <  maximumAmbienceSound) {
			ambienceSound.volume = Mathf.MoveTowards (ambienceSound.volume, 1, 0.5f * Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator fadeOutMusic(){
		while (ambienceSound.volume >  0) {
			ambienceSound.volume = Mathf.MoveTowards (ambienceSound.volume, 0, 0.5f * Time.deltaTime);
			yield return null;
		}
	}


	void playStartCamAnimations(){
		if (!Globals.isChallengeMode) {
			startCam.transform.position = level.startCamPos;
		} else {
			startCam.transform.position = challengeLevel.startCamPos;
		}
		startCam.SetActive (true);
		// Combined with the 1-second delay in Awake, the details appear about 3.5 seconds after
		// load.
		Invoke ("showLevelDetails", 2.5f);
	}


	void showLevelDetails(){
		startCam.SetActive (false);
		ui.showLevelDetails ();
	}

	public void startLevelOnClick(){
		btnSound.Play ();
		screenFader.SetActive (true);
		if (!Globals.isChallengeMode) {
			StartCoroutine (ui.showHUD ());
		} else {
			isGameStarted = true;
			ui.showChallengeModeHUD ();
		}

		Invoke ("enablePlayer", 0.5f);
	}

	void enablePlayer(){
		input.enabled = true;
		if (!Globals.isChallengeMode) {
			if (level.windInfo [0] > 0) {
				StartCoroutine (ui.showArrowWindInfo (level.windInfo [0]));
			}
		} else {
			StartCoroutine(ui.showArrowWindInfo(currentWindIntensity));
		}
	}

	public void activateNewArrow(){
		
		setRandomDirection ();
		ui.hidewindParent ();
		if (!Globals.isChallengeMode) {
			// arrowsShot counts the hits so far, so after two hits the next arrow uses
			// windInfo[2]; past the end of the array, the last wind value stays in effect.
			if (arrowsShot < level.windInfo.Length) {
				currentWindIntensity = level.windInfo [arrowsShot];
				if (level.windInfo [arrowsShot] > 0) {
					StartCoroutine (ui.showArrowWindInfo (level.windInfo [arrowsShot]));
				}
			}
		} else {
			currentWindIntensity = Random.Range (challengeLevel.minWind, challengeLevel.maxWind);
			StartCoroutine (ui.showArrowWindInfo (currentWindIntensity));
		}
	}

	public void boardHit(float dist){
		hitsound.Play ();
		int score  = calculateScore (dist);
		if (score == 10) {
			perfectSound.Play ();
		}
		arrowsShot += 1;
		StartCoroutine (ui.showHitScore (score));
		totalScore += score;

		if (!Globals.isChallengeMode) {
			if (level.isMoving) {
				level.board.canMove = false;
			}
			StartCoroutine (ui.updateScoreAfterShot (totalScore, arrowsShot));

			// Reaching target3 ends the level at once with three stars, even with arrows left; the
			// other grades wait for the last arrow. For example, with targets 30/50/70, a total of
			// 55 after the last arrow gives two stars.
			if (totalScore >= level.target3) {
				input.enabled = false;
				StartCoroutine (fadeOutMusic ());
				StartCoroutine (ui.showlevelClear (3));
			} else {
				if (arrowsShot == level.numberOfArrows) {
					if (totalScore < level.targte1) {
						input.enabled = false;
						StartCoroutine (fadeOutMusic ());
						StartCoroutine (ui.showlevelFailed ());
					} else if (totalScore < level.target2) {
						input.enabled = false;
						StartCoroutine (fadeOutMusic ());
						StartCoroutine (ui.showlevelClear (1));


					} else if (totalScore < level.target3) {
						input.enabled = false;
						StartCoroutine (fadeOutMusic ());
						StartCoroutine (ui.showlevelClear (2));
					}
				}
			}
		} else {
			challengeLevel.board.canMove = false;
			// After time runs out isGameStarted is false, so later hits no longer change the
			// displayed challenge score.
			if (isGameStarted) {
				ui.updatechallengeScore (totalScore);
			}
		}
	}

	public void returnHomeOnClick(){
		btnSound.Play ();
		ui.showLoadingScreen ();
		SceneManager.LoadScene ("MainMenuScene");
	}

	public void restartOnClick(){
		btnSound.Play ();
		ui.showLoadingScreen ();
		SceneManager.LoadScene (SceneManager.GetActiveScene().buildIndex);
	}


	/// <summary>
	/// Bounds are checked from the centre outward and the first one that holds wins; for example,
	/// 0.3 fails 0.2608 but meets 0.3913, so it scores 8.
	/// </summary>
	int calculateScore(float dist){
		if (dist <= 0.1304f) {			// 13.04cm
			bullzEyes++;
			return 10;
		} else if (dist <= 0.2608f) {	// 26.08cm
			return 9;
		} else if (dist <= 0.3913f) {	// 39.13cm
			return 8;
		} else if (dist <= 0.5225f) {	// 52.25cm
			return 7;
		} else if (dist <= 0.6529f) {	// 65.29cm
			return 6;
		} else if (dist <= 0.774f) {	// 77.40cm
			return 5;
		} else if (dist <= 0.9154f) {	// 91.54cm
			return 4;
		} else if (dist <= 1.05f) {	// 105cm
			return 3;
		}
		// Only a shot beyond 1.05 lowers the bonus, by 10 from its starting 20, so two such misses
		// leave it at 0.
		accuracyBonus -= 10;
		accuracyBonus = Mathf.Clamp (accuracyBonus, 0, 20);
		return 0;
	}

	void setRandomDirection(){
		directionVector = Vector3.zero;
		directionVector.x = randomSign ();
		// x is always +1 or -1, and y is a small tilt between -0.2 and 0.2.
		directionVector.y = Random.Range (-0.2f, 0.2f);
	}

	int randomSign(){
		// The integer overload excludes its upper bound, so the result is 0 or 1 with even odds.
		if (Random.Range (0, 2) == 0) {
			return 1;
		}
		return -1;
	}

	public void moveBoardAgain(){
		Debug.Log ("IsMoving");
		if (!Globals.isChallengeMode) {
			if (level.isMoving) {
				level.board.canMove = true;
			}
		} else {
			challengeLevel.board.canMove = true;
			challengeLevel.repositionDepth ();
		}
	}

	public void pausebtnOnClick(){
		btnSound.Play ();
		// At time scale 0, Time.deltaTime is 0, which freezes the challenge timer, the fades and
		// any pending Invokes until resume.
		Time.timeScale = 0;
		ui.showPauseMenu ();
	}

	public void resumeOnClick(){
		btnSound.Play ();
		Time.timeScale = 1;
		ui.hidePauseMenu ();
	}

	// Update is called once per frame
	void Update () {
		if (isGameStarted) {
			totalTime -= Time.deltaTime;
			seconds = (int)totalTime;
			// Truncation makes the timer tick once per whole second: 59.98 left gives 59 and one
			// UI update. seconds reaches 0 once less than a second remains, so time-up fires then,
			// and clearing isGameStarted stops the countdown.
			if (seconds != lastSecondVal) {
				lastSecondVal = seconds;
				ui.updateChallengeTimer (seconds);
				if (seconds == 0) {
					setTimeOver ();
				}
			}


		}
	}
		
	void setTimeOver(){
		isGameStarted = false;
		input.enabled = false;
		// Each bullseye is worth 5 bonus points, so 3 bullseyes give 15.
		StartCoroutine (ui.showChallengeTimeup (totalScore, bullzEyes*5, accuracyBonus));
	}
}
