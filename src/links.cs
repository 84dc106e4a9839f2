/*
 * Opens external pages for UI buttons: the social and store pages come from inspector fields, the
 * privacy page from a fixed address.
 */
using UnityEngine;

public class links : MonoBehaviour {

	public string quavevan_games_appstore;
	public string quavevan_games_playmarket;
	public string quavevan_games_twitter;

	public void open_twitter(){
		Application.OpenURL (quavevan_games_twitter);
	}


	public void open_more_games(){
		Application.OpenURL (quavevan_games_playmarket);
	}

	public void open_privacy_policy(){
		Application.OpenURL ("http://studio.example/privacy-policy");
	}
}
