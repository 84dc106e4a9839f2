/*
 * Makes fuel limited until it is bought, and runs the purchase flow. Start counts launches in
 * PlayerPrefs and picks a popup_show_queue_list entry. That entry sets the countdown length and
 * the value later written to popup_cur_queue. Update runs the countdown only while the hero bike
 * can move. gas_purchase and gas_restore show hold_screen and call PR. The result methods hide it
 * again, and a success turns gas_enable off and saves that.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class gas_system : MonoBehaviour {
    public GameObject hold_screen;
    public Purchaser PR;
    public bool gas_enable = true;
    public int popup_show_queue = 5;
    public int popup_cur_queue;
    public string infinity_fuel_name;
    public NUI_elements[] close_on_success;
    /// <summary>
    /// Launch counter stored under the "session_number" key. When the key is absent, the field's -1
    /// default makes the first launch count as 0.
    /// </summary>
    public int session_number=-1;
    public float zero_timer;
    public float max_zero_timer;
    /// <summary>
    /// One step of the per-session schedule: the value copied into popup_show_queue, and the
    /// countdown length in seconds.
    /// </summary>
    [Serializable]
    public class _popup
    {
        public int popup_show_queue;
        public float popup_timer = 60f;
    }
    public List<_popup> popup_show_queue_list = new List<_popup>();
    // Use this for initialization
    public void Start()
    {
        // -1 means no popup has been requested yet; Update sets the real value once the countdown
        // runs out.
        popup_cur_queue = -1;

        if (PlayerPrefs.HasKey("session_number"))
        {
          session_number = PlayerPrefs.GetInt("session_number");
        }

        // The count is saved before it is clamped, so PlayerPrefs keeps the raw launch count and
        // only the list index below is limited.
        session_number++;

        PlayerPrefs.SetInt("session_number", session_number);

        if (this.session_number < 1)
        {
            this.session_number = 0;
        }
        // Later launches reuse the last entry: with two entries, a stored count of 5 gives index
        // 1.
        if (this.session_number >= this.popup_show_queue_list.Count)
        {
            this.session_number = this.popup_show_queue_list.Count - 1;
        }
        this.popup_show_queue = this.popup_show_queue_list[this.session_number].popup_show_queue;

        this.max_zero_timer = this.popup_show_queue_list[this.session_number].popup_timer;

        this.zero_timer = this.max_zero_timer;
    }

    public void reset_zero_timer()
    {
        zero_timer = max_zero_timer;
    }

    void Update()
    {
        if (gas_enable)
        {
            // Once zero_timer reaches zero this block is skipped, so popup_cur_queue is set once
            // per countdown until reset_zero_timer restarts it.
            if (zero_timer > 0f)
            {

                if (GameState.Player != null)
                {
                    if (GameState.Player.Hero_bike != null)
                    {
                        // The timer only runs while the bike accepts movement, so time spent
                        // stopped does not count.
                        if (GameState.Player.Hero_bike.movement_enable)
                        {
                            zero_timer -= Time.deltaTime;
                        }
                    }
                }
                if (zero_timer <= 0f)
                {
                    popup_cur_queue = popup_show_queue;
                }

            }
        }


    }

    public void set_gas_cost(string cost) {

    }

    public void gas_restore()
    {

        hold_screen.active = true;
        PR.RestorePurchases();
        // Unlike gas_purchase, the restore path enables temp_block_screen on the hold screen.
        hold_screen.GetComponent<temp_block_screen>().enabled = true;
    }

    public void nothing_to_restore()
    {
        hold_screen.active = false;
        // Reads the shared GameState.GasSystem rather than this instance. If fuel is already
        // unlimited, the player is told that purchases are restored.
        if (GameState.GasSystem.gas_enable) {
            GameState.MenuUi.call_plane_girl_str("kiwi_no_purchase_to_restore", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.ooy);
        } else
        {
            GameState.MenuUi.call_plane_girl_str("kiwi_purchases_restored_success", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.smile);
        }
    }

    public void gas_restored_success()
    {
        if (gas_enable)
        {
            _close_on_success();
            gas_enable = false;
            GameState.SaveLoad.save_gas_system();
            GameState.Audio.play(GameState.Audio.SPECIAL.take_airbox);
            hold_screen.active = false;
        }
        // The success message is shown even when gas_enable was already false.
        GameState.MenuUi.call_plane_girl_str("kiwi_purchases_restored_success", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.smile);
    }
    
    public void gas_purchase()
    {
        hold_screen.active = true;
        hold_screen.GetComponent<temp_block_screen>().enabled = false;
        PR.Purchase(infinity_fuel_name);
    }

    /// <summary>
    /// Does nothing once gas_enable is false, and then hold_screen is left as it is.
    /// </summary>
    public void gas_purchased_fail()
    {
        if (gas_enable)
        {
            hold_screen.active = false;
            GameState.MenuUi.call_plane_girl_str("kiwi_ads_faild", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
        }
    }

    public void hide_hold_screen()
    {
        hold_screen.active = false;
    }

    public void gas_purchased_cancel()
    {
        hold_screen.active = false;
        GameState.MenuUi.call_plane_girl_str("kiwi_purchasing_fail", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
    }

    void _close_on_success()
    {
        foreach (NUI_elements it in close_on_success)
        {
            it.status = false;
        }
    }

    /// <summary>
    /// The body only runs while fuel is still limited, so a repeated success call neither saves nor
    /// plays the sound a second time.
    /// </summary>
    public void gas_purchased_success() {
        if (gas_enable) {
            gas_enable = false;
            GameState.SaveLoad.save_gas_system();
            _close_on_success();
            GameState.Audio.play(GameState.Audio.SPECIAL.take_airbox);
            hold_screen.active = false;

        }
    }
}
