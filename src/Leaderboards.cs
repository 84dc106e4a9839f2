/*
 * Signs the local user in to the platform social service at start and keeps the result; scores are
 * reported and the leaderboard UI shown only while signed in, and opening the UI while signed out
 * retries sign-in instead.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class Leaderboards : MonoBehaviour {

	private bool log_in;
	private bool GC_on = true;

	public string leaderboardID_ios;
	public string leaderboardID_android;

	void Awake () {
	}
	
	void Start () {
		login ();
	}

	void ProcessAuthentication (bool success) {
		log_in = success;
	}

	public void ReportMaxScore () {
		if (log_in) {
			// Every platform other than iPhone uses the Android board ID.
			string board = Application.platform == RuntimePlatform.IPhonePlayer ? leaderboardID_ios : leaderboardID_android;
			Social.ReportScore (quavevan.decod (GameState.Player.max_score), board, ok => { });
		}
	}

	public void login () {
		if (GC_on && !log_in) {
			Social.localUser.Authenticate (ProcessAuthentication);
		}
	}

	public void login_out () {
		log_in = false;
	}

	public void open_leaderboards () {
		if (log_in) {
			Social.ShowLeaderboardUI ();
		} else {
			login ();
		}
	}
}
