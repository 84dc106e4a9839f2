/*
 * Runs the screen shown after a death. On enable it clears the player's extra-life flags and moves
 * the interstitial ad queue forward, capped at its show limit. On a flight mission that reports
 * zone progress 3, it moves the checkpoint to the next zone part. It also sets the roulette flag
 * and the crown and level labels, and restarts a reveal timer. Update shows an interstitial when
 * the queue is full, fades the fog out and reveals the result elements in stages as the timer
 * passes set points. While `hold_ad` is set, the timer is frozen and LateUpdate holds this
 * element's own phase at 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NUI_dead_screen : MonoBehaviour
{
	public NUI_elements extra_life2ads;
	private float extra_life2ads_timer = default(float);
	public NUI_elements crown_lbl;
	public UnityEngine.UI.Text crown_counter;
	public NUI_elements nopopup;
	public NUI_elements progress_lbl;
	public NUI_elements zone_progressor;
	public NUI_elements wheel_lbl;
	public NUI_elements b_life_lbl;
	public NUI_elements b_race_lbl;
	public NUI_elements btn_add_progress;
	public get_string score_lvl;
	private float phase = default(float);
	public int new_skins = default(int);
	internal bool wheel_of_F = default(bool);
	internal bool hold_ad = default(bool);
	public NUI_dead_screen() : base() 
	{
	}
	public void update_score_lvl ()
	{
		unchecked
		{
			var GA = new global::System.Collections.Generic.List<string>();
			GA.Add("HEROISM");
			GA.Add("$  ");
			GA.Add("lvl_lable");
			// The level is stored encoded and is decoded for display.
			GA.Add("$" + quavevan.decod(GameState.Player.score_lvl).ToString());
			this.score_lvl.set_ID(GA);
		}
	}
	private void OnEnable ()
	{
		unchecked
		{
			if (GameState.Player)
			{
				GameState.ZoneLabels.hide_panel();
				GameState.Player.extra_life = false;
				GameState.Player.extra_life_used = false;
				if (GameState.GasSystem.gas_enable)
				{
					GameState.GasSystem.popup_cur_queue++;
					if (GameState.GasSystem.popup_cur_queue > GameState.GasSystem.popup_show_queue)
					{
						GameState.GasSystem.popup_cur_queue = GameState.GasSystem.popup_show_queue;
					}
				}
				GameState.Player.flight_checkpoint_timer = (float)0;
				// Only when the single mission in the order is an `mt10_flight` reporting
				// `change_zone_progress` 3.
				if (GameState.Levels.missions_order.Count == 1 && GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt10_flight>() && GameState.Levels.current_mission.GetComponent<mt10_flight>().change_zone_progress == 3)
				{
					GameState.Player.rate.later = false;
					GameState.SaveLoad.save_rate();
					GameState.Levels.start_from_flight = false;
					GameState.SaveLoad.save_start_from();
					GameState.Player.current_zone_part++;
					// Zone parts run from 1 to 3. Moving past 3, for example from 3 to 4, advances
					// the zone and restarts at part 1, stored encoded.
					if (quavevan.decod(GameState.Player.current_zone_part) > 3)
					{
						GameState.Player.current_zone++;
						GameState.Player.current_zone_part = quavevan.cod((int)1);
					}
					GameState.Player.set_checkpoint();
				}
				this.new_skins = ((int)0);
				this.wheel_of_F = false;
				// The wheel of fortune is offered only if roulette is unlocked and the decoded
				// score is at least 50.
				if (GameState.Player.upgrades.roulette && quavevan.decod(GameState.Player.current_score) > 49)
				{
					this.wheel_of_F = true;
				}
				this.crown_counter.text = "x " + quavevan.decod(GameState.Player.crown_count).ToString();
				this.update_score_lvl();
			}
			this.reset_phase();
		}
	}
	public void reset_phase ()
	{
		this.phase = 0.1f;
	}
	private void Update ()
	{
		unchecked
		{
			if (GameState.GasSystem.gas_enable & GameState.Player.help.main_game && GameState.GasSystem.popup_cur_queue >= GameState.GasSystem.popup_show_queue)
			{
				// The queue is cleared before the ad is shown, so one full queue gives one
				// interstitial.
				GameState.GasSystem.popup_cur_queue = 0;
				GameState.Ads.ShowInterstitial();
			}
			if (hold_ad && UnityEngine.Input.GetMouseButtonDown((int)0))
			{
				// Only in the Windows or macOS editor does a click release `hold_ad` and bring up
				// the `nopopup` element.
				if (UnityEngine.Application.platform.Equals(UnityEngine.RuntimePlatform.WindowsEditor) || UnityEngine.Application.platform.Equals(UnityEngine.RuntimePlatform.OSXEditor))
				{
					this.hold_ad = false;
					this.nopopup.status = true;
					this.nopopup.gameObject.active = true;
				}
			}
			if (this.phase < 1f & !this.hold_ad)
			{
				// Fog colours fade toward transparent black and are fully faded once the phase
				// reaches 0.5.
				GameState.Levels.fog_line.color = UnityEngine.Vector4.Lerp(GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].fog_color, new UnityEngine.Vector4(0f, 0f, 0f, 0f), UnityEngine.Mathf.Clamp01(phase * 2f));
				GameState.Levels.fog_center.color = UnityEngine.Vector4.Lerp(GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].centr_color, new UnityEngine.Vector4(0f, 0f, 0f, 0f), UnityEngine.Mathf.Clamp01(phase * 2f));
				// Phase equals exactly 0.1 only on the first frame after `reset_phase`, so each
				// death counts once toward `rate_wait`, which stops at 100.
				if (!GameState.Player.rate.rated && GameState.Player.rate.rate_wait < ((int)100) && this.phase == 0.1f)
				{
					GameState.Player.rate.rate_wait++;
					GameState.SaveLoad.save_rate();
				}
				var Ph = this.phase;
				this.phase += UnityEngine.Time.unscaledDeltaTime;
				// The photo is shown on the single frame that crosses phase 0.15.
				if (GameState.PhotoCam.have_photo && this.phase >= 0.15f && Ph <= 0.15f)
				{
					GameState.PhotoCam.P.show_photo(new UnityEngine.Vector3((float)-215, (float)0, (float)0), (float)160);
				}
				// Staged reveal: crown label after 0.4, zone progress after 0.5, and the progress
				// label with dead-screen element 5 after 0.7. Once the phase reaches 1, this block
				// stops running.
				if (this.phase > 0.4f)
				{
					this.crown_lbl.gameObject.active = true;
					this.crown_lbl.status = true;
				}
				if (this.phase > 0.5f)
				{
					this.zone_progressor.gameObject.active = true;
					this.zone_progressor.status = true;
				}
				if (this.phase > 0.7f)
				{
					this.progress_lbl.gameObject.active = true;
					this.progress_lbl.status = true;
					GameState.MenuUi.elements.dead[5].gameObject.active = true;
					GameState.MenuUi.elements.dead[5].status = true;
				}
				else if (this.phase > 0.7f)
				{
					this.phase = 0.7f;
				}
			}
		}
	}
	private void LateUpdate ()
	{
		if (this.hold_ad)
		{
			((NUI_elements)(this.GetComponent<NUI_elements>())).phase = (float)0;
		}
	}
}
