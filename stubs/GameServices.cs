// Stand-in for the phone's game service plugin, not rebuilt here: it signs in the player named in
// UM_GameServiceManager.signInName, keeps scores and achievements in memory and prints what it shows.
using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Common.Models;

namespace SA.Common.Models {
	public class Result {
		public bool IsSucceeded;
	}
}

namespace SA.Common.Pattern {
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new () {
		static T instance;

		public static T Instance {
			get {
				if (instance == null || instance.gameObject.destroyed)
					instance = new GameObject (typeof (T).Name).AddComponent<T> ();
				return instance;
			}
		}
	}
}

public enum UM_ConnectionState { DISCONNECTED, CONNECTED }

public enum GK_TimeSpan { ALL_TIME }

public enum GK_CollectionType { GLOBAL }

public class UM_Player {
	public string Name;
	public Texture2D SmallPhoto;

	public void LoadSmallPhoto () {
		Console.WriteLine ("Loading the avatar of " + Name);
		SmallPhoto = new Texture2D (64, 64);
	}
}

public class GK_Player {
	public string Id, Alias;
}

public class GK_Score {
	public long LongScore;
	public int Rank;
}

// Each player's best score.
public class GK_Leaderboard : Dictionary<string, long> {
	/// <summary>
	/// Both arguments are ignored and the rank is one plus the count of stored best scores above
	/// the player's, so ties share a rank; the real leaderboard chooses its scores by time span and
	/// collection.
	/// </summary>
	public GK_Score GetCurrentPlayerScore (GK_TimeSpan timeSpan, GK_CollectionType collection) {
		GK_Score mine = new GK_Score { LongScore = this [GameCenterManager.Player.Alias], Rank = 1 };
		foreach (long score in Values)
			if (score > mine.LongScore) mine.Rank++;
		return mine;
	}
}

public class GK_LeaderboardResult : Result {
	public GK_Leaderboard Leaderboard;
}

public static class GameCenterManager {
	public static GK_Player Player;
	public static Action<Result> OnAuthFinished;
	public static Action<GK_LeaderboardResult> OnScoreSubmitted;

	public static void LoadLeaderboardInfo (string id) {
		UM_GameServiceManager.Instance.leaderboard (id);
	}
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager> {
	public static string signInName = "";
	public static Action OnPlayerConnected, OnPlayerDisconnected;
	public UM_ConnectionState ConnectionSate;
	public UM_Player Player;
	Dictionary<string, GK_Leaderboard> leaderboards = new Dictionary<string, GK_Leaderboard> ();
	Dictionary<string, float> achievements = new Dictionary<string, float> ();

	internal GK_Leaderboard leaderboard (string id) {
		leaderboards.TryAdd (id, new GK_Leaderboard ());
		return leaderboards [id];
	}

	public void Connect () {
		bool signedIn = signInName != "";
		if (signedIn) GameCenterManager.Player = new GK_Player { Id = "G:" + signInName.ToLowerInvariant (), Alias = signInName };
		GameCenterManager.OnAuthFinished?.Invoke (new Result { IsSucceeded = signedIn });
		if (signedIn) {
			ConnectionSate = UM_ConnectionState.CONNECTED;
			Player = new UM_Player { Name = signInName };
			OnPlayerConnected?.Invoke ();
		}
	}

	public void SubmitScore (string id, long score) {
		GK_Leaderboard board = leaderboard (id);
		board.TryGetValue (Player.Name, out long best);
		board [Player.Name] = Math.Max (best, score);
		GameCenterManager.OnScoreSubmitted?.Invoke (new GK_LeaderboardResult { IsSucceeded = true, Leaderboard = board });
	}

	public void ShowLeaderBoardUI (string id) {
		Console.WriteLine ("Leaderboard " + id + ": " + string.Join (", ", leaderboard (id)));
	}

	public void ShowAchievementsUI () {
		Console.WriteLine ("Achievements: " + string.Join (", ", achievements));
	}

	public void IncrementAchievement (string id, float value) {
		achievements.TryGetValue (id, out float progress);
		achievements [id] = progress + value;
	}

	public void UnlockAchievement (string id) {
		achievements [id] = 100;
	}

	public void ResetAchievements () {
		achievements.Clear ();
		Console.WriteLine ("Achievements reset");
	}
}

public static class IOSNativePopUpManager {
	public static void showMessage (string title, string message) {
		Console.WriteLine ("[" + title.Trim () + "] " + message);
	}
}

public static class ShareSheet {
	public static void Open (string message) {
		Console.WriteLine ("Share: " + message);
	}
}
