// The start: does Unity's part. It builds the scene in code, plays frames, and presses the buttons and
// lands the arrows that its arguments name.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program {

	/// <summary>
	/// Each ACTION after the number is one step of the round; metres are read with the invariant
	/// culture, so a decimal point is needed whatever the machine's locale.
	/// </summary>
	const string usage = "usage: training LEVEL ACTION... | challenge INDEX ACTION... | menu NAME\n"
		+ "ACTION: metres from the centre, pause, resume, restart or home";

	public static void Main (string[] args) {
		// Requiring two arguments keeps args [1] in range below; one argument or none falls
		// through to the usage text.
		string mode = args.Length > 1 ? args [0] : "";
		if (mode == "menu") {
			showMenu (args [1]);
		} else if ((mode == "training" || mode == "challenge") && int.TryParse (args [1], out int number)) {
			Globals.isChallengeMode = mode == "challenge";
			// Both globals get the same number, so the one argument picks the training level or
			// the challenge level, whichever the mode reads.
			Globals.currentLevelNumber = Globals.casualModeIndex = number;
			play (args);
		} else {
			Console.WriteLine (usage);
		}
	}

	static void play (string[] args) {
		TrainingGameController game = buildRound ().game;
		// Four seconds lets the intro reach the level details before the start button is pressed;
		// 1.5 s after it the fade is over and input is on.
		Time.run (4);
		game.startLevelOnClick ();
		Time.run (1.5f);
		for (int i = 2; i < args.Length; i++) {
			switch (args [i]) {
			case "pause": game.pausebtnOnClick (); break;
			case "resume": game.resumeOnClick (); break;
			// restart and home load another scene, which destroys this round, so no later action
			// could reach it.
			case "restart": game.restartOnClick (); return;
			case "home": game.returnHomeOnClick (); return;
			default:
				if (!float.TryParse (args [i], NumberStyles.Float, CultureInfo.InvariantCulture, out float metres)) {
					Console.WriteLine (usage);
					return;
				}
				// When input is off, as once the round has ended, the arrow is reported and
				// skipped; continue also skips the one-second wait at the end of the loop.
				if (!game.input.enabled) {
					Console.WriteLine ("Arrow at " + args [i] + " m skipped: input is off");
					continue;
				}
				game.boardHit (metres);
				// If the round has ended by the end of these 1.5 s, input is off and no new arrow
				// is readied and the board is not moved.
				Time.run (1.5f);
				if (game.input.enabled) {
					game.activateNewArrow ();
					game.moveBoardAgain ();
				}
				break;
			}
			Time.run (1);
		}
		// 61 s outlasts a challenge's clock, so the time-up panel is reached; 2 s is enough for a
		// training round's result panel, which waits 1.5 s.
		Time.run (Globals.isChallengeMode ? 61 : 2);
	}

	static void showMenu (string name) {
		UM_GameServiceManager.signInName = name;
		LeaderBoardManager menu = buildMenu ();
		Time.run (0.5f);
		// As the menu tests show, the first tap signs the player in and the second, once
		// connected, submits a score and opens the leaderboard; the half second between lets the
		// sign-in finish.
		menu.ProfileAction ();
		Time.run (0.5f);
		menu.ProfileAction ();
		menu.SubmitAchievement ("first_arrows", true, 40);
		menu.SubmitAchievement ("bullseye", false, 0);
		menu.ShowAchievementUI ();
		menu.ResetAchievements ();
		menu.Share ();
	}

	// The round's scene and prefabs.
	public static (TrainingGameController game, ShadowMovementController shadow) buildRound () {
		// Loading first destroys every object of the previous scene and drops pending coroutines
		// and Invokes; loading = true then makes each new object start inactive, so no Awake runs
		// on a half-wired script.
		SceneManager.LoadScene ("TrainingScene");
		SceneManager.loading = true;
		GameObject root = new GameObject ("Game");
		TrainingGameController game = root.AddComponent<TrainingGameController> ();
		// input and ui are set before wire, which writes back fields of other types unchanged;
		// startCam and screenFader exist only after wire (game).
		game.input = root.AddComponent<MobleInputController> ();
		TrainingUIController ui = game.ui = root.AddComponent<TrainingUIController> ();
		wire (game);
		wire (ui);
		game.startCam.AddComponent<StartCamAnimationController> ().targetPos = new Vector3 (0, 1.6f, -2);
		game.screenFader.AddComponent<Image> ();
		game.screenFader.AddComponent<ScreenFadeOutController> ();
		// wire skips arrays, so the star icons are made by hand; three cover the most stars the
		// results panel lights.
		ui.starIcons = new [] { new GameObject ("star1"), new GameObject ("star2"), new GameObject ("star3") };

		BoardMovementController mover = add<BoardMovementController> ("Board");
		// The position is set while the board is inactive, so its Awake at activation takes x = 0
		// as the centre it swings 1.5 m either side of.
		mover.transform.position = new Vector3 (0, 1, 10);
		mover.speed = 1;
		mover.halfWidth = 1.5f;
		// Only Level2 is a moving level, so the board moves in a challenge or on training level 2.
		mover.canMove = Globals.isChallengeMode || Globals.currentLevelNumber == 2;
		ShadowMovementController shadow = add<ShadowMovementController> ("Shadow");
		shadow.board = mover.transform;
		game.allLevels = new [] {
			level ("Level1", mover, false, 3, 10, 15, 20, 0, 1.5f, 2.5f),
			level ("Level2", mover, true, 4, 20, 30, 38, 1, 2, 3)
		};
		ChallengeLevelController challengeLevel = add<ChallengeLevelController> ("Challenge1");
		challengeLevel.minWind = 0.5f;
		challengeLevel.maxWind = 3;
		challengeLevel.startCamPos = new Vector3 (0, 4, -12);
		challengeLevel.board = mover;
		challengeLevel.nearestDepth = 15;
		challengeLevel.farthestDepth = 30;
		game.challengeLevels = new [] { challengeLevel.gameObject };

		// Activation runs the board's Awake, then the shadow's, then those of the round's scripts;
		// the level objects stay inactive and the round works from clones of them.
		mover.gameObject.SetActive (true);
		shadow.gameObject.SetActive (true);
		root.SetActive (true);
		// Objects made after this point start active and print when shown or hidden.
		SceneManager.loading = false;
		return (game, shadow);
	}

	public static LeaderBoardManager buildMenu () {
		SceneManager.LoadScene ("MainMenuScene");
		SceneManager.loading = true;
		LeaderBoardManager menu = add<LeaderBoardManager> ("Menu");
		menu.hasServices = true;
		wire (menu);
		// PlayerIcon is an Image, a type wire leaves alone, so it is created after wiring.
		menu.PlayerIcon = add<Image> ("PlayerIcon");
		menu.gameObject.SetActive (true);
		SceneManager.loading = false;
		return menu;
	}

	// Gives each object, label and sound field of a script its own object.
	static void wire (object script) {
		// GetFields () returns only public fields, so private state is untouched; each new object
		// is named after its field, and that name is what the screen prints, as in "hitScoreText:
		// 10".
		foreach (FieldInfo field in script.GetType ().GetFields ()) {
			field.SetValue (script, field.FieldType == typeof (GameObject) ? new GameObject (field.Name)
				: field.FieldType == typeof (Text) ? add<Text> (field.Name)
				: field.FieldType == typeof (AudioSource) ? add<AudioSource> (field.Name) : field.GetValue (script));
		}
	}

	/// <summary>
	/// During a load the new object is inactive, so the component's Awake waits for SetActive.
	/// </summary>
	static T add<T> (string name) where T : Component, new () {
		return new GameObject (name).AddComponent<T> ();
	}

	/// <summary>
	/// target1 to target3 are the scores for one to three stars, and wind holds one value per arrow
	/// in shooting order.
	/// </summary>
	static GameObject level (string name, BoardMovementController board, bool moving, int arrows,
		int target1, int target2, int target3, params float[] wind) {
		TrainingLevelController level = add<TrainingLevelController> (name);
		level.board = board;
		level.isMoving = moving;
		level.numberOfArrows = arrows;
		level.targte1 = target1;
		level.target2 = target2;
		level.target3 = target3;
		level.windInfo = wind;
		level.startCamPos = new Vector3 (0, 4, -12);
		return level.gameObject;
	}
}
