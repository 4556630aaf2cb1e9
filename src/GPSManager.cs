using UnityEngine;

/// <summary>
/// Reports to the game service's leaderboards: the damage score and the best round reached.
/// </summary>
public class GPSManager : MonoBehaviour {
	public static GPSManager Instance;
	public string ScoreLeaderBoardId = "score";
	public string RoundsLeaderBoardId = "rounds";

	void Awake () {
		Instance = this;
	}

	public void SendHighestScoreToLeaderBoard (int score) {
		Social.ReportScore (score, ScoreLeaderBoardId, success => Debug.Log ("Score reported: " + success));
	}

	public void SendResultToLeaderBoard (int round) {
		Social.ReportScore (round, RoundsLeaderBoardId, success => Debug.Log ("Round reported: " + success));
	}

	public void ShowLeaderBoard () {
		Social.ShowLeaderboardUI ();
	}
}
