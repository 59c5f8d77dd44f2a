/// <summary>
/// What the menu chose for the round: mode, training level and challenge level (both 1-based).
/// </summary>
public static class Globals {

	public static bool isFirstSession = true;
	public static bool isChallengeMode;
	public static int currentLevelNumber = 1;
	public static int casualModeIndex = 1;
}
