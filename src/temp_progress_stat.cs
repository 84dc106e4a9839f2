/*
 * Shows a debug panel while paused with temp_hotkeys on: keys 1 and 2 toggle infinite lives and
 * infinite gun, key 3 enables the megabomb upgrade, and the Text lists hardness stats, zone and
 * flag states. In every other case the text is set to empty.
 */
using UnityEngine;

public class temp_progress_stat : MonoBehaviour {

	void Update () {
		string strn=string.Empty;

	if (GameState.MenuUi.pause && GameState.Player.temp_hotkeys) {

			 if (Input.GetKeyDown(KeyCode.Alpha1)){
				if (GameState.Player.temp_infinity_lifes) {
					GameState.Player.temp_infinity_lifes=false;
				}else{
					GameState.Player.temp_infinity_lifes=true;
				}
			}
			if (Input.GetKeyDown(KeyCode.Alpha2)){
				if (GameState.Player.temp_infinity_gun) {
					GameState.Player.temp_infinity_gun=false;
				}else{
					GameState.Player.temp_infinity_gun=true;
				}
			}
			if (Input.GetKeyDown(KeyCode.Alpha3)){
				GameState.Player.upgrades.megabomb=true;
			}


			strn+=GameState.HardnessSets.temp_stat;

		strn+="\nzone: "+quavevan.decod(GameState.Player.current_zone);

		strn+="\n(1)god: "+GameState.Player.temp_infinity_lifes;
		strn+="\n(2)gun: "+GameState.Player.temp_infinity_gun;
		strn+="\n(3)upgrades: ";
		strn+="\n  fx_megabomb "+GameState.Player.upgrades.megabomb;
		
	}
		this.transform.GetComponent<UnityEngine.UI.Text>().text=strn;
	}
}
