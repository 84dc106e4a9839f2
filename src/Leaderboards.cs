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
	}

	void ProcessAuthentication (bool success) {
	}

	public void ReportMaxScore () {
	}

	public void login () {
	}

	public void login_out () {
	}

	public void open_leaderboards () {
	}
}
