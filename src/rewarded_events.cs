/*
 * Handles rewarded-video callbacks. The start and end events show and hide a screen blocker, and
 * each *_result method maps "Finished", "Skipped" or "Failed" to a follow-up on GameState. Any
 * other string does nothing.
 */
using UnityEngine;
using UnityEngine.Events;

public class rewarded_events : MonoBehaviour
{	
	public progress_bar PB;
	
	
	public void RewardedStartEvent()
	{
		GameState.POOL.temp_block_screen.active = true;
	}	
	
	public void RewardedEndEvent()
	{
		GameState.POOL.temp_block_screen.active = false;
	}
	
	public void restart_race4ad_result(string result){
		if (result == "Finished")
        {
            Debug.Log("Video completed. User rewarded.");
			// Only a finished video requests the restart; skipped and failed videos both fall back
			// to press_this.
			GameState.Player.set_requested_event(GameState.Player.restart_race4ad);
        }
        else if (result == "Skipped")
        {
            Debug.LogWarning("Video was skipped.");
			GameState.Player.press_this();
        }
        else if (result == "Failed")
        {
            Debug.LogError("Video failed to show.");
			GameState.Player.press_this();
        }
	}
	
	public void get_extralife_result(string result){
		if (result == "Finished")
        {
            Debug.Log("Video completed. User rewarded.");
			// Skipped and failed videos request no_extra_life, so each of the three results queues
			// an event.
			GameState.Player.set_requested_event(GameState.Player.add_extra_life);
        }
        else if (result == "Skipped")
        {
            Debug.LogWarning("Video was skipped.");
			GameState.Player.set_requested_event(GameState.Player.no_extra_life);
        }
        else if (result == "Failed")
        {
            Debug.LogError("Video failed to show.");
			GameState.Player.set_requested_event(GameState.Player.no_extra_life);
        }
	}
	
        public void get_progress_result(string result)
        {
            if (result == "Finished")
            {
                Debug.Log("Video completed. User rewarded.");
				// The blocker is cleared before the reward is queued. The skip and fail branches
				// leave it as it is and show a message by key instead.
				GameState.POOL.temp_block_screen.active = false;
				GameState.Player.set_requested_event(PB.progress_reward);
            }
            else if (result == "Skipped")
            {
                Debug.LogWarning("Video was skipped.");
				GameState.MenuUi.call_plane_girl_str("kiwi_ads_skipped",NUI_menu._plane_girl_mode.online_hold,NUI_kiwi._Atype.ooy);
            }
            else if (result == "Failed")
            {
                Debug.LogError("Video failed to show.");
				GameState.MenuUi.call_plane_girl_str("kiwi_ads_faild",NUI_menu._plane_girl_mode.online_hold,NUI_kiwi._Atype.ooy);
            }
        }
}
