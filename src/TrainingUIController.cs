/*
 * Shows the round's panels and writes its numbers to screen texts for the round controller to
 * call. The IEnumerator methods must be started as coroutines, since their waits (0.5 s before the
 * HUD, 1 s for a hit score, 1 s before the score line, 1.5 s before a result) only pass while
 * frames run. Every field must be filled before use, as the start's wiring does.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// The round's screen: level details, HUDs, wind, hit score, results, pause and loading panels.
/// </summary>
public class TrainingUIController : MonoBehaviour {

	public GameObject levelDetails;
	public GameObject hud;
	public GameObject challengeHud;
	public GameObject windParent;
	public Text windText;
	public Text hitScoreText;
	public Text scoreText;
	public Text arrowsText;
	public GameObject levelClear;
	public GameObject[] starIcons;
	public GameObject levelFailed;
	public Text challengeScoreText;
	public Text challengeTimerText;
	public GameObject timeUp;
	public Text timeUpScoreText;
	public Text bullseyeBonusText;
	public Text accuracyBonusText;
	public Text timeUpTotalText;
	public GameObject loadingScreen;
	public GameObject pauseMenu;

	public void showLevelDetails () {
		levelDetails.SetActive (true);
	}

	public IEnumerator showHUD () {
		levelDetails.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		hud.SetActive (true);
	}

	public void showChallengeModeHUD () {
		levelDetails.SetActive (false);
		challengeHud.SetActive (true);
	}

	public IEnumerator showArrowWindInfo (float wind) {
		// Two decimals: a wind of 1 shows as 1.00.
		windText.text = wind.ToString ("0.00");
		windParent.SetActive (true);
		yield break;
	}

	public void hidewindParent () {
		windParent.SetActive (false);
	}

	public IEnumerator showHitScore (int score) {
		hitScoreText.text = score.ToString ();
		// The text's own object is shown and hidden, so the last score stays in the text after the
		// second has passed.
		hitScoreText.gameObject.SetActive (true);
		yield return new WaitForSeconds (1);
		hitScoreText.gameObject.SetActive (false);
	}

	public IEnumerator updateScoreAfterShot (int totalScore, int arrowsShot) {
		yield return new WaitForSeconds (1);
		scoreText.text = totalScore.ToString ();
		arrowsText.text = arrowsShot.ToString ();
	}

	public IEnumerator showlevelClear (int stars) {
		yield return new WaitForSeconds (1.5f);
		hud.SetActive (false);
		levelClear.SetActive (true);
		// stars indexes starIcons, so it must not exceed their count, three in the wired round; 0
		// lights none.
		for (int i = 0; i < stars; i++) {
			starIcons [i].SetActive (true);
		}
	}

	public IEnumerator showlevelFailed () {
		yield return new WaitForSeconds (1.5f);
		hud.SetActive (false);
		levelFailed.SetActive (true);
	}

	public void updatechallengeScore (int score) {
		challengeScoreText.text = score.ToString ();
	}

	public void updateChallengeTimer (int seconds) {
		challengeTimerText.text = seconds.ToString ();
	}

	public IEnumerator showChallengeTimeup (int score, int bullseyeBonus, int accuracyBonus) {
		challengeHud.SetActive (false);
		timeUpScoreText.text = score.ToString ();
		bullseyeBonusText.text = bullseyeBonus.ToString ();
		accuracyBonusText.text = accuracyBonus.ToString ();
		// The total is summed here: 94 points, a bullseye bonus of 5 and an accuracy bonus of 0
		// show 99.
		timeUpTotalText.text = (score + bullseyeBonus + accuracyBonus).ToString ();
		timeUp.SetActive (true);
		yield break;
	}

	public void showLoadingScreen () {
		loadingScreen.SetActive (true);
	}

	public void showPauseMenu () {
		pauseMenu.SetActive (true);
	}

	public void hidePauseMenu () {
		pauseMenu.SetActive (false);
	}
}
