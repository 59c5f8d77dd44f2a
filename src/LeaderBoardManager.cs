/*
 * Connects a UI panel to the cross-platform game service. When hasServices is set, it listens for
 * connect, disconnect, Game Center sign-in and score-submission events. Its buttons open the
 * leaderboard or achievements, or request a connection when not connected. Update keeps the name
 * label and avatar in step with the connected player every frame, and opening the leaderboard
 * submits hiScore just before showing it.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.Common.Pattern;


public class LeaderBoardManager : MonoBehaviour {

	/// <summary>
	/// Set once the small photo has been requested, so Update asks for it only once per component
	/// even while the photo is still null.
	/// </summary>
	public bool isAvatarLoaded;

	public Texture2D defaultIcon;

	public Image PlayerIcon;
	public string LeaderBoard = 	"leaderboard_high_score";
	public Text PlayerName;
	/// <summary>
	/// Gates the event subscriptions, the UI buttons and Update; SubmitAchievement does not check
	/// it.
	/// </summary>
	public bool hasServices;
	private int hiScore = 100;


	void OnEnable () {
		if(hasServices){
			
			UM_GameServiceManager.OnPlayerConnected += OnPlayerConnected;
			UM_GameServiceManager.OnPlayerDisconnected += OnPlayerDisconnected;
			GameCenterManager.OnAuthFinished += OnAuthFinished;
			GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
		}
	}

	/// <summary>
	/// Removes the handlers even when OnEnable added none; removing a delegate that was never
	/// subscribed does nothing in C#.
	/// </summary>
	void OnDisable () {
		UM_GameServiceManager.OnPlayerConnected -= OnPlayerConnected;
		UM_GameServiceManager.OnPlayerDisconnected -= OnPlayerDisconnected;
		GameCenterManager.OnAuthFinished -= OnAuthFinished;
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmitted;
	}

	private void OnPlayerConnected() {
		if(UM_GameServiceManager.Instance.Player != null) {
			PlayerName.text = UM_GameServiceManager.Instance.Player.Name;

		}
	}
	
	private void OnPlayerDisconnected() {
		PlayerName.text = string.Empty;
	}

	public void Share()	{
		IntegrationManager.Instance.Share();
	}

	/// <summary>
	/// Sends hiScore, which no code in this class changes from its starting 100.
	/// </summary>
	void SubmitScore()
	{
		UM_GameServiceManager.Instance.SubmitScore(LeaderBoard, hiScore);
	}



	public void ProfileAction () {
		if(hasServices) {
			ShowLeaderBoardUI();
		}
	}

	public void ShowAchievementUI() {
		if(hasServices) {
			if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				UM_GameServiceManager.Instance.ShowAchievementsUI();
			} else {
				UM_GameServiceManager.Instance.Connect();
			}
		}
	}

	public void ResetAchievements() {
		if(hasServices) {
			if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				UM_GameServiceManager.Instance.ResetAchievements();
			} else {
				UM_GameServiceManager.Instance.Connect();
			}
		}
	}
	
	public void SubmitAchievement(string ACH_ID, bool isIncrementalACH, float incValue) {
		if(isIncrementalACH) {
			UM_GameServiceManager.Instance.IncrementAchievement(ACH_ID, incValue);
		} else {
			UM_GameServiceManager.Instance.UnlockAchievement(ACH_ID);
		}
	}

	/// <summary>
	/// When not connected this only starts Connect; OnPlayerConnected just fills in the name, so
	/// the leaderboard opens on a later press.
	/// </summary>
	public void ShowLeaderBoardUI() {
		if(hasServices) {
			if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				SubmitScore();
				UM_GameServiceManager.Instance.ShowLeaderBoardUI(LeaderBoard);
			} else {
				UM_GameServiceManager.Instance.Connect();
			}
		}
	}
		

	private void OnScoreSubmitted(GK_LeaderboardResult result) {
		if(result.IsSucceeded) {
			// Reads the current player's all-time global entry from the leaderboard carried in the
			// result, to show its score and rank.
			GK_Score s = result.Leaderboard.GetCurrentPlayerScore(GK_TimeSpan.ALL_TIME, GK_CollectionType.GLOBAL);
			IOSNativePopUpManager.showMessage("Leaderboard " + s.LongScore, "Score: " +  s.LongScore + "\nRank:" + s.Rank);
		}

	}

	private void OnAuthFinished(SA.Common.Models.Result res) {
		if(res.IsSucceeded) {
			IOSNativePopUpManager.showMessage("Player Authed ", "ID: " + GameCenterManager.Player.Id + "\nAlias: " + GameCenterManager.Player.Alias);
			// Only after a successful sign-in is the leaderboard's info requested.
			GameCenterManager.LoadLeaderboardInfo(LeaderBoard);
		} else {
			IOSNativePopUpManager.showMessage("Game Center ", "Player authentication failed");
		}
	}

		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Polled each frame, so the name label reads the player's name or "Disconnected".
		if(hasServices){
			if(UM_GameServiceManager.Instance.ConnectionSate == UM_ConnectionState.CONNECTED) {
				if(UM_GameServiceManager.Instance.Player.SmallPhoto != null) {
					Texture2D playerAvatar = UM_GameServiceManager.Instance.Player.SmallPhoto;
					// Builds a sprite covering the whole texture, with a centred pivot and 100
					// pixels per unit, on every frame while the photo exists.
					PlayerIcon.overrideSprite = Sprite.Create(playerAvatar, new Rect(0, 0, playerAvatar.width, playerAvatar.height), new Vector2(0.5f, 0.5f), 100);
				} else {
					// The photo can stay null for a while after the request, so the flag prevents
					// a new load call on each of those frames.
					if(!isAvatarLoaded)
					{
						isAvatarLoaded = true;
						UM_GameServiceManager.Instance.Player.LoadSmallPhoto();
	
						
					}
				}

				PlayerName.text = UM_GameServiceManager.Instance.Player.Name;
			} else {
				PlayerName.text = "Disconnected";
			}
		}


	}
}
