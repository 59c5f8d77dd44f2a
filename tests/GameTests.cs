/*
 * Drives whole rounds and the main menu through the stubbed engine, then checks what they print to
 * the console and which objects are shown. Each test object points Console at a fresh
 * StringWriter, builds its scene with Program's builders, plays frames with Time.run and presses
 * the same buttons the start does. Test parallelism is off for the whole assembly because Console,
 * Globals, the scene list and the engine's pending jobs are static and shared by every test.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class ScreenTests {
	protected StringWriter screen = new StringWriter ();
	protected string shown => screen.ToString ();

	/// <summary>
	/// xUnit makes a new instance for each test, so each test reads only its own output.
	/// </summary>
	public ScreenTests () => Console.SetOut (screen);
}

public class RoundTests : ScreenTests {
	TrainingGameController game;
	ShadowMovementController shadow;
	TrainingUIController ui => game.ui;

	/// <summary>
	/// With the default 4 s intro the start button is pressed and 1.5 s more lets the fade finish,
	/// leaving the round live with input on; any other intro length stops before the button.
	/// </summary>
	void open (bool challenge, int level = 1, float intro = 4) {
		Globals.isChallengeMode = challenge;
		Globals.currentLevelNumber = Globals.casualModeIndex = level;
		(game, shadow) = Program.buildRound ();
		Time.run (intro);
		if (intro == 4) {
			game.startLevelOnClick ();
			Time.run (1.5f);
		}
	}

	[Fact]
	public void trainingOpensTheLevelWithIntroDetailsThenStartFadesInHudInputAndWind () {
		// At 1.1 s the intro is still running: the start camera has moved forward from the level's
		// startCamPos and the ambience is fading in; by 3.6 s the camera is off and the details
		// panel shows.
		open (false, 2, 1.1f);
		Assert.Equal ("Level2(Clone) 1", game.level.gameObject.name + " " + game.currentWindIntensity);
		Assert.True (game.startCam.activeSelf && game.startCam.transform.position.z > game.level.startCamPos.z);
		Assert.InRange (game.ambienceSound.volume, 0.5f, 0.52f);
		Time.run (2.5f);
		Assert.True (!game.startCam.activeSelf && ui.levelDetails.activeSelf);
		game.startLevelOnClick ();
		Assert.True (game.screenFader.activeSelf && !game.input.enabled);
		Time.run (0.6f);
		// 0.6 s after the start button, input and HUD are on and the wind text shows Level2's
		// first wind, 1, as 1.00.
		Assert.True (game.input.enabled && ui.hud.activeSelf && ui.windText.text == "1.00");
		Time.run (0.5f);
		Assert.False (game.screenFader.activeSelf);
	}

	[Fact]
	public void challengeRunsTheTimerShowsEachArrowsWindAndMovesTheBoardToANewDepth () {
		open (true);
		Transform board = shadow.board;
		// The wind's sideways part must fall inside the challenge level's 0.5 to 3 range.
		Assert.InRange (game.currentWindIntensity * Math.Abs (game.directionVector.x), 0.5f, 3);
		Assert.Equal ("58 " + game.currentWindIntensity.ToString ("0.00"), ui.challengeTimerText.text + " " + ui.windText.text);
		game.boardHit (0.5f);
		game.activateNewArrow ();
		game.moveBoardAgain ();
		Assert.Equal (game.currentWindIntensity.ToString ("0.00"), ui.windText.text);
		Assert.InRange (board.position.z, 15, 30);
		float x = board.position.x;
		Time.run (0.5f);
		Assert.NotEqual (x, board.position.x);
	}

	[Fact]
	public void hitScoresAndStopsTheMovingBoardUntilItMovesAgainWithItsShadow () {
		open (false, 2);
		Transform board = shadow.board;
		game.boardHit (0.05f);
		// 0.05 m is inside the innermost ring, whose edge is 0.1304 m, so it scores 10 and plays
		// the perfect sound first.
		Assert.Contains ("perfectSound plays\nhitScoreText: 10", shown);
		float x = board.position.x;
		Time.run (1.1f);
		Assert.Equal ("10 1", ui.scoreText.text + " " + ui.arrowsText.text);
		// After a hit the board holds still until moveBoardAgain, and the shadow then follows its
		// x.
		Assert.Equal (x, board.position.x);
		game.moveBoardAgain ();
		Time.run (0.5f);
		Assert.True (x != board.position.x && board.position.x == shadow.transform.position.x);
	}

	[Theory]
	[InlineData (3, 0.1f, 0.1f)]
	[InlineData (0, 1f, 1f, 1f)]
	[InlineData (1, 1f, 1f, 0.9f)]
	[InlineData (2, 0.7f, 0.7f, 0.7f)]
	public void roundEndsInStarsOrFailure (int stars, params float[] hits) {
		open (false);
		Assert.False (ui.windParent.activeSelf);
		foreach (float hit in hits) {
			Assert.True (game.input.enabled);
			game.boardHit (hit);
		}
		Time.run (2);
		Assert.True (!game.input.enabled && game.ambienceSound.volume == 0);
		Assert.Equal (stars == 0, ui.levelFailed.activeSelf);
		Assert.Equal (stars, Array.FindAll (ui.starIcons, star => star.activeSelf).Length);
	}

	[Fact]
	public void eachNewArrowTakesItsWindAndPastTheEndTheLastStays () {
		open (false, 2);
		string winds = "";
		for (int arrow = 0; arrow < 3; arrow++) {
			game.boardHit (0.5f);
			game.activateNewArrow ();
			winds += " " + game.currentWindIntensity;
		}
		// Level2's winds are 1, 2 and 3, so the second to fourth arrows get 2, 3 and then 3 again,
		// with the last wind shown to two decimals.
		Assert.Equal (" 2 3 3 3.00", winds + " " + ui.windText.text);
	}

	[Fact]
	public void pauseHoldsTheChallengeTimerUntilResume () {
		open (true);
		game.pausebtnOnClick ();
		Time.run (3);
		// Three paused seconds leave the timer at 58; one running second after resume takes it to
		// 57.
		Assert.True (ui.pauseMenu.activeSelf && ui.challengeTimerText.text == "58");
		game.resumeOnClick ();
		Time.run (1);
		Assert.True (!ui.pauseMenu.activeSelf && ui.challengeTimerText.text == "57");
	}

	[Fact]
	public void restartReloadsTheSceneAndHomeLoadsTheMenu () {
		open (false);
		game.restartOnClick ();
		Assert.EndsWith ("loadingScreen shows\nLoading TrainingScene\n", shown);
		open (false);
		game.returnHomeOnClick ();
		Assert.EndsWith ("Loading MainMenuScene\n", shown);
	}

	[Fact]
	public void ringsHoldTheirOuterEdgeAndTimeUpAddsTheBonuses () {
		open (true);
		// Each value is the outer edge of ring 10 − ring, and 0.0001 m further drops one point, or
		// to 0 past the last edge. The sixteen hits sum to 52 + 42 = 94, and the two shots at 2 m
		// add nothing.
		float[] edges = { 0.1304f, 0.2608f, 0.3913f, 0.5225f, 0.6529f, 0.774f, 0.9154f, 1.05f };
		for (int ring = 0; ring < 8; ring++) {
			game.boardHit (edges [ring]);
			Assert.Equal ((10 - ring).ToString (), ui.hitScoreText.text);
			game.boardHit (edges [ring] + 0.0001f);
			Assert.Equal ((ring < 7 ? 9 - ring : 0).ToString (), ui.hitScoreText.text);
		}
		game.boardHit (2);
		game.boardHit (2);
		Time.run (57);
		// The clock still runs 57 s after the round opened and runs out in the next second, ending
		// input.
		Assert.True (game.input.enabled && ui.challengeScoreText.text == "94");
		Time.run (1);
		Assert.True (!game.input.enabled && ui.timeUp.activeSelf);
		Assert.Equal ("94 5 0 99", string.Join (" ", ui.timeUpScoreText.text, ui.bullseyeBonusText.text,
			ui.accuracyBonusText.text, ui.timeUpTotalText.text));
	}
}

public class MenuTests : ScreenTests {
	LeaderBoardManager menu;

	void open (string name) {
		UM_GameServiceManager.signInName = name;
		menu = Program.buildMenu ();
		Time.run (0.1f);
	}

	[Fact]
	public void leaderboardTapSignsInWithNameAndAvatarThenSubmitsAndOpensTheBoard () {
		// This first menu is destroyed when open loads the scene again, so the checks below expect
		// exactly one avatar load and one sign-in message, both from the second menu.
		Program.buildMenu ();
		open ("Archer1");
		Assert.Equal ("Disconnected", menu.PlayerName.text);
		menu.ProfileAction ();
		Time.run (0.5f);
		Assert.True (menu.PlayerName.text == "Archer1" && menu.PlayerIcon.overrideSprite != null);
		Assert.Equal (2, shown.Split ("Loading the avatar").Length);
		Assert.Equal (2, shown.Split ("[Player Authed] ID: G:archer1\nAlias: Archer1").Length);
		menu.ProfileAction ();
		// The second tap, now signed in, submits 100 and the player's rank is 1 as the only entry.
		Assert.Contains ("[Leaderboard 100] Score: 100\nRank:1", shown);
		Assert.EndsWith ("leaderboard_high_score: [Archer1, 100]\n", shown);
	}

	[Fact]
	public void anEmptyNameFailsTheSignIn () {
		open ("");
		menu.ProfileAction ();
		Assert.Contains ("[Game Center] Player authentication failed", shown);
	}

	[Fact]
	public void achievementsConnectFirstThenAdvanceUnlockShowAndReset () {
		open ("Archer3");
		menu.ShowAchievementUI ();
		menu.SubmitAchievement ("hits", true, 20);
		menu.SubmitAchievement ("hits", true, 20);
		menu.SubmitAchievement ("bullseye", false, 5);
		menu.ShowAchievementUI ();
		menu.ResetAchievements ();
		menu.ShowAchievementUI ();
		// Two increments of 20 sum to 40, the unlock sets 100, and the reset leaves an empty list.
		Assert.EndsWith ("Archer3\nAchievements: [hits, 40], [bullseye, 100]\nAchievements reset\nAchievements: \n", shown);
	}

	[Fact]
	public void shareOpensTheShareSheet () {
		open ("");
		menu.Share ();
		Assert.Contains ("Share: I'm training my aim", shown);
	}

	[Fact]
	public void withoutServicesNoTapReachesTheService () {
		open ("Archer4");
		menu.hasServices = false;
		// Clearing the output here leaves only what the taps made after hasServices was turned
		// off.
		screen.GetStringBuilder ().Clear ();
		menu.ProfileAction ();
		menu.ShowAchievementUI ();
		menu.ResetAchievements ();
		Time.run (0.5f);
		Assert.Equal ("", shown);
	}
}
