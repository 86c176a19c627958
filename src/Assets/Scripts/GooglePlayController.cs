/*
 * Sets up Google Play Games and handles sign-in and score posting. Start activates the Play Games
 * platform as the Social backend. RequestLogin reports the result to the caller by starting its
 * Success or Fail coroutine. RevealLeaderboard posts a score and then opens that leaderboard's UI.
 */
using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GooglePlayController : MonoBehaviour {

	private static GooglePlayController cont;
	
	/// <summary>
	/// Finds the scene's GooglePlayController on first use and caches it. If there is none, it logs
	/// an error and returns null.
	/// </summary>
	public static GooglePlayController Instance() {
		if (!cont) {
			cont = FindObjectOfType(typeof (GooglePlayController)) as GooglePlayController;
			if (!cont)
				Debug.LogError("No script found!");
		}
		return cont; 
	}
	
	public string currentLog;
	public bool loggedIn;
	
	void Start() {
		PlayGamesPlatform.Activate();
		PlayGamesPlatform.DebugLogEnabled = true;
	}

	public void RequestLogin(MonoBehaviour sender) {
		Social.localUser.Authenticate((bool success) => {
            if (success) {
				// The outcome is stored under PLAYER_DEFAULT_LOGIN and saved right away, so the
				// choice persists across runs.
				PlayerPrefs.SetInt("PLAYER_DEFAULT_LOGIN", 1);
				PlayerPrefs.Save();
				sender.StartCoroutine("Success");
				loggedIn = true;
            } else {
				PlayerPrefs.SetInt("PLAYER_DEFAULT_LOGIN", 0);
				PlayerPrefs.Save();          
				sender.StartCoroutine("Fail");
				loggedIn = false;
            }
        });
	}

	public void RevealLeaderboard(int inputScore, string leaderboardId) {
		currentLog = "Posting score";
		// Social.ReportScore takes a long, so the int score is widened first.
		long scoreToPost = inputScore;
		Social.ReportScore(scoreToPost, leaderboardId, (bool success) => {
			if (success) {
				currentLog = "Successfully posted score";	
			} else {
				currentLog = "Posting score failed.";	
			}
		});
		((PlayGamesPlatform) Social.Active).ShowLeaderboardUI(leaderboardId);
	}
}
