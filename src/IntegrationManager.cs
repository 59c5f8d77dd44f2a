using SA.Common.Pattern;

/// <summary>
/// Device integrations of the menu: sharing the game.
/// </summary>
public class IntegrationManager : Singleton<IntegrationManager> {

	public string shareMessage = "I'm training my aim with bow and arrow. Can you beat my score?";

	public void Share () {
		ShareSheet.Open (shareMessage);
	}
}
