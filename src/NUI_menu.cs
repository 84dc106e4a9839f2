/*
 * Runs the game's menu and HUD layer: each screen is a group of NUI_elements that is shown by
 * setting status to true and hidden by setting it to false. Most open_* methods first call
 * elements_close_all, which clears status on every active NUI_elements in the scene, and then
 * switch on their own group. Update handles the Escape key through an exit-confirm screen that
 * remembers the screen it replaced in old_element, a short countdown after unpausing, time-scale
 * easing with slow motion, multitouch switching, a delayed shop opening and the plane_girl message
 * helper. The plane_girl helper keeps a queue of string IDs and shows each one for a limited span
 * of unscaled time. Time.timeScale is written every frame by control_time_scale and is also set
 * directly by several open and close methods.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class NUI_menu : MonoBehaviour
{
    /// <summary>
    /// Target time scale. control_time_scale moves time_scaleGO toward it at 2.5 per unscaled
    /// second. open_life_screen and open_dead_screen set it to 0 through GameState.MenuUi.
    /// </summary>
    internal float time_scale = 1;
    /// <summary>
    /// Eased value that control_time_scale copies into Time.timeScale whenever pause is false.
    /// </summary>
    internal float time_scaleGO = 1;
    internal float go_cur_skin_ang = -100;     //текущий угол для проигрывания анимации переключения скинов
    internal float go_cur_skin_ang_go = 220;   //приращение углов скинов при свайпе
    /// <summary>
    /// While positive, this forces time_scale to 0.2. It drains at half the unscaled delta, so a
    /// value of 1 lasts about 2 real seconds. When it runs out, time_scale goes back to 1.
    /// </summary>
    internal float slomo_timer;
    public GameObject NUI_GO;
    public GameObject shop;
    public GameObject lang;
    /// <summary>
    /// Delay before Update calls open_shop. It counts down with Time.deltaTime, so it does not
    /// advance while timeScale is 0.
    /// </summary>
    internal float open_shop_timer = 0;
    public Text[] crown_counters;
    /// <summary>
    /// While true, control_time_scale holds Time.timeScale at 0 every frame.
    /// </summary>
    internal bool pause = false;
    /// <summary>
    /// Countdown used after unpausing. Any value at or below -0.25 means the countdown is idle.
    /// unpause_game starts it at 0.1 when time is not at full speed.
    /// </summary>
    public float pause_timer = 0;
    public GameObject viewer;
    private biker _B;
    /// <summary>
    /// Each array holds one screen's elements. Code here reads fixed indices such as exit_game[0],
    /// pause[8], credits[13] and rate_menu[5], so the order and length of each array in the
    /// inspector must cover those positions.
    /// </summary>
    public _elements elements;
    public RectTransform miss_whell;
    [System.Serializable]
    public class _elements
        {
        public NUI_elements[] main;
        public NUI_elements[] bar;
        public NUI_elements[] shop;
        public NUI_elements[] pause;
        public NUI_elements[] game;
        public NUI_elements[] dead;
        public NUI_elements[] life;
        public NUI_elements[] take_crown;
        public NUI_elements[] plane_girl;
        public NUI_elements[] lvl_upgrades;
        public NUI_elements[] lvl_progress;
        public NUI_elements[] crown_screen;
        public NUI_elements[] wheel_of_fortune;
        public NUI_elements[] indicators;
        public NUI_elements[] ene_lifes;
        public NUI_elements[] lang;
        public NUI_elements[] main_start;
        public NUI_elements[] credits;
        public NUI_elements[] airbox;
        public NUI_elements[] how2play;
        public NUI_elements[] pause_confirm;
        public NUI_elements[] rate_menu;
        public NUI_elements[] clear_all_saves;
        public NUI_elements[] exit_game;
        public NUI_elements[] promo;
        public NUI_elements[] race_restart4ad;
        }

    /// <summary>
    /// Holds "game", "pause", "main_menu" or empty. It records which screen was up when Escape
    /// opened the exit confirm, so that exit_game(false) can return to that screen.
    /// </summary>
    private string old_element = string.Empty;
    public NUI_kiwi kiwi;
    public NUI_dead_screen NUIds;
    //---------------------------------PROMO
    [Header("PROMO")]
    public bool promo_showen = false;
    /// <summary>
    /// Remaining promo showings. It is loaded from and saved to the PlayerPrefs key "promo_shows"
    /// in auto_open_menu.
    /// </summary>
    public int promo_shows = 0;
    /// <summary>
    /// online_message, online_short and online_midle all run PG_online_message, with display limits
    /// of 4, 1.5 and 2.75 seconds. online_hold never counts down. new_skin_chalange waits for a
    /// press.
    /// </summary>
    public enum _plane_girl_mode { online_message, new_skin_chalange, online_hold, online_short, online_midle }
    [Header("параметры напарницы")]
    public _plane_girl_mode plane_girl_mode = _plane_girl_mode.online_message;
    /// <summary>
    /// Unscaled seconds left for the current helper line. A value of 0 means the helper is idle and
    /// hidden.
    /// </summary>
    internal float plane_girl_timer = 0;
    /// <summary>
    /// Queue of string IDs still to show. call_plane_girl stores the caller's list object itself
    /// and removes entries from it.
    /// </summary>
    private List<string> plane_girl_string = new List<string>();
    public get_string plane_girl_text;



    /// <summary>
    /// Runs when an interstitial closes: clears hold_ad on the dead screen and switches its nopopup
    /// element on.
    /// </summary>
    public void interstitial_close_event()
        {
        NUIds.hold_ad = false;
        NUIds.nopopup.status = true;
        NUIds.nopopup.gameObject.active = true;
        }
   
    
    
    
    /// <summary>
    /// NUI_GO is activated before elements_MyStart because FindObjectsOfType only returns active
    /// objects. unpause_game then either opens the game HUD or starts the countdown.
    /// </summary>
    void Start()
    {
        NUI_GO.active = true;
        elements_MyStart();
        shop.active = false;
        lang.active = false;
        unpause_game();
    }

    void Update()
        {
        if(Input.GetKeyDown(KeyCode.Escape))
            {
            // When the exit confirm is not showing, the checks below record the visible screen.
            // Later checks overwrite earlier ones, so main[7] takes priority over pause[2], and
            // pause[2] over game[1].
            if(!elements.exit_game[0].status)
                {
                old_element = string.Empty;
                if(elements.game[1].status)
                    {
                    old_element = "game";
                    }
                if(elements.pause[2].status)
                    {
                    old_element = "pause";
                    }
                if(elements.main[7].status)
                    {
                    old_element = "main_menu";
                    }
                // When the shop or airbox is fully faded in (phase above 0.99), Escape returns to
                // the main menu. The exit confirm still opens afterward if one of the checks above
                // set old_element.
                if(elements.shop[1].status && elements.shop[1].phase > 0.99f)
                    {
                    pause = false;
                    auto_open_menu();
                    }
                if(elements.airbox[1].status && elements.airbox[1].phase > 0.99f)
                    {
                    auto_open_menu();
                    }
                if(old_element != string.Empty)
                    {
                    open_exit_game();
                    }
                }
            else if(elements.exit_game[0].phase > 0.99f)
                {
                exit_game(false);
                }
            }
        // If time is already at full speed, there is nothing to count down, so the countdown is
        // cancelled.
        if(pause_timer > -0.25f && Time.timeScale == 1)
            {
            pause_timer = -1;
            }
        if(pause_timer > -0.25f)
            {
            // The label updates only when the integer part drops. For example, going from 3.0 to
            // 2.98 changes the integer from 3 to 2 and shows 3. Starting at 0.1, no number
            // appears: the panel hides once the value reaches 0, and the game resumes at -0.25,
            // about 0.35 real seconds later.
            float old_timer = pause_timer;
            pause_timer -= Time.unscaledDeltaTime;
            if(pause_timer > 0)
                {
                if((int)pause_timer != (int)old_timer)
                    {
                    GameState.ZoneLabels.race_timer((int)(pause_timer + 1));
                    }
                }
            else
                {
                GameState.ZoneLabels.hide_panel();
                }
            if(pause_timer <= -0.25f)
                {
                pause = false;
                Time.timeScale = 1;
                // pause stays true until this point, so control_time_scale keeps time frozen for
                // the whole countdown.
                open_game();
                }
            }
        control_time_scale();
        control_multiTouch();
        control_plane_girl();
        // open_shop runs once this delay reaches zero, and the timer is reset to 0 so it does not
        // fire again.
        if(open_shop_timer > 0)
            {
            open_shop_timer -= Time.deltaTime;
            if(open_shop_timer <= 0)
                {
                open_shop_timer = 0;
                open_shop();
                }
            }
        }

    /// <summary>
    /// Shows one helper line in the default message mode.
    /// </summary>
    public void plane_girl_skin_crown_help()
    {
        List<string> steps = new List<string>();
        steps.Add("skin_help_crown"); 
        call_plane_girl(steps, _plane_girl_mode.online_message, NUI_kiwi._Atype.simple);
    }
    /// <summary>
    /// Queues two lines. The first one shows now and the second follows when the first line's timer
    /// runs low.
    /// </summary>
    public void plane_girl_skin_help()
        {
        List<string> steps = new List<string>();
        steps.Add("skin_help1");
        steps.Add("skin_help2"); call_plane_girl(steps, _plane_girl_mode.online_message, NUI_kiwi._Atype.simple);
        }
    /// <summary>
    /// Wraps a single ID in a new list and sends it to call_plane_girl through GameState.MenuUi.
    /// </summary>
    public void call_plane_girl_str(string str, _plane_girl_mode PGM, NUI_kiwi._Atype Atype)
        {
        List<string> plane_girl_set = new List<string>();
        plane_girl_set.Add(str);
        GameState.MenuUi.call_plane_girl(plane_girl_set, PGM, Atype);
        }
    /// <summary>
    /// The show sound plays only when the helper's first element is inactive. The first ID is shown
    /// at once, the rest stay queued, and the timer resets to 4. With an empty list the text is
    /// left unchanged, but the timer still restarts.
    /// </summary>
    public void call_plane_girl(List<string> PGS, _plane_girl_mode PGM, NUI_kiwi._Atype Atype)
        {
        if(!elements.plane_girl[0].gameObject.active)
            {
            GameState.Audio.play(GameState.Audio.KIWI.show);
            }
        plane_girl_mode = PGM;
        plane_girl_string = PGS;
        plane_girl_timer = 4;
        kiwi.Atype = Atype;
        if(PGS.Count > 0)
            {
            List<string> x = new List<string>();
            x.Add(PGS[0]);
            plane_girl_text.set_ID(x);
            plane_girl_string.RemoveAt(0);
            }

        }
    /// <summary>
    /// Takes the next queued ID, shows it, sets plane_girl[1].phase to 0.5 and gives it a fresh 4
    /// seconds. The queue must not be empty; PG_online_message checks Count before calling this.
    /// </summary>
    public void plane_girl_next_string()
        {
        List<string> x = new List<string>();
        x.Add(plane_girl_string[0]);
        plane_girl_text.set_ID(x);
        elements.plane_girl[1].phase = 0.5f;
        plane_girl_string.RemoveAt(0);
        plane_girl_timer = 4;
        }
    /// <summary>
    /// Called every frame from Update. It routes to the handler for the current mode.
    /// </summary>
    private void control_plane_girl()
        {
        if(plane_girl_mode == _plane_girl_mode.online_message || plane_girl_mode == _plane_girl_mode.online_short || plane_girl_mode == _plane_girl_mode.online_midle)
            {
            PG_online_message();
            }
        if(plane_girl_mode == _plane_girl_mode.online_hold)
            {
            PG_online_hold();
            }
        if(plane_girl_mode == _plane_girl_mode.new_skin_chalange)
            {
            PG_new_skin_chalange();
            }
        }
    /// <summary>
    /// The timer counts down from 4 only while it is above 1. Below 3.5 it shows dead[2]. Once it
    /// falls below 3 it is pinned at 1, so the helper waits there until mouse button 0 is held;
    /// that plays a click, hides the helper and goes to the tavern.
    /// </summary>
    private void PG_new_skin_chalange()
        {
        if(plane_girl_timer > 0)
            {
            elements.plane_girl[0].gameObject.active = true;
            elements.plane_girl[1].gameObject.active = true;
            elements.plane_girl[0].status = true;
            elements.plane_girl[1].status = true;
            if(plane_girl_timer > 1)
                {
                plane_girl_timer -= Time.unscaledDeltaTime;
                }

            if(plane_girl_timer < 3.5f)
                {
                GameState.MenuUi.elements.dead[2].gameObject.active = true;
                GameState.MenuUi.elements.dead[2].status = true;
                }

            if(plane_girl_timer < 3)
                {
                plane_girl_timer = 1;
                if(Input.GetMouseButton(0))
                    {
                    GameState.Audio.play(GameState.Audio.GUI.GUI_btn);
                    plane_girl_timer = 0;
                    elements.plane_girl[0].status = false;
                    elements.plane_girl[1].status = false;
                    GameState.Levels.goto_tavern();
                    }

                }
            }
        }
    /// <summary>
    /// The timer is never reduced here, so the helper stays visible until clear_plane_girl or
    /// another call lowers the timer.
    /// </summary>
    private void PG_online_hold()
        {
        if(plane_girl_timer > 0)
            {
            elements.plane_girl[0].gameObject.active = true;
            elements.plane_girl[1].gameObject.active = true;
            elements.plane_girl[0].status = true;
            elements.plane_girl[1].status = true;
            if(plane_girl_timer < 0.1f)
                {
                plane_girl_timer = 0;
                elements.plane_girl[0].status = false;
                elements.plane_girl[1].status = false;
                }
            }
        }
    /// <summary>
    /// The clamps cap the display time. For example, online_short starts at 4, is cut to 1.5 on the
    /// first frame and hides about 1.4 seconds later.
    /// </summary>
    private void PG_online_message()
        {
        if(plane_girl_timer > 0)
            {
            elements.plane_girl[0].gameObject.active = true;
            elements.plane_girl[1].gameObject.active = true;
            elements.plane_girl[0].status = true;
            elements.plane_girl[1].status = true;
            plane_girl_timer -= Time.unscaledDeltaTime;
            if(plane_girl_mode == _plane_girl_mode.online_short && plane_girl_timer > 1.5f)
                {
                plane_girl_timer = 1.5f;
                }
            if(plane_girl_mode == _plane_girl_mode.online_midle && plane_girl_timer > 2.75f)
                {
                plane_girl_timer = 2.75f;
                }
            // Moving to a queued line resets the timer to 4, so the hide check below does not fire
            // on the same frame.
            if(plane_girl_timer < 0.1f && plane_girl_string.Count > 0)
                {
                plane_girl_next_string();
                }
            if(plane_girl_timer < 0.1f)
                {
                plane_girl_timer = 0;
                elements.plane_girl[0].status = false;
                elements.plane_girl[1].status = false;
                }
            }
        }
    /// <summary>
    /// Resetting the mode to online_message with the timer at 0 leaves control_plane_girl idle.
    /// </summary>
    public void clear_plane_girl()
        {
        plane_girl_timer = 0;
        plane_girl_mode = _plane_girl_mode.online_message;
        elements.plane_girl[0].status = false;
        elements.plane_girl[1].status = false;
        }
    /// <summary>
    /// Multitouch is switched on only while the player is controllable, and off otherwise.
    /// </summary>
    private void control_multiTouch()
        {
        if(!GameState.Player.controlable)
            {
            if(Input.multiTouchEnabled)
                {
                Input.multiTouchEnabled = false;
                }
            }
        else
            {
            if(!Input.multiTouchEnabled)
                {
                Input.multiTouchEnabled = true;
                }
            }
        }
    /// <summary>
    /// Easing example: time_scale 0 with time_scaleGO 1 drops by 2.5 per real second and reaches 0
    /// after 0.4 seconds. Scaling fixedDeltaTime from 0.02 keeps physics at 50 steps per real
    /// second at any speed.
    /// </summary>
    private void control_time_scale()
        {
        if(pause)
            {
            Time.timeScale = 0;
            }
        else
            {
            if(slomo_timer > 0)
                {
                slomo_timer -= Time.unscaledDeltaTime * 0.5f;
                time_scale = 0.2f;
                if(slomo_timer <= 0)
                    {
                    time_scale = 1;
                    }
                }
            if(time_scaleGO < time_scale)
                {
                time_scaleGO = Mathf.Clamp(time_scaleGO + Time.unscaledDeltaTime * 2.5f, 0, time_scale);
                }
            if(time_scaleGO > time_scale)
                {
                time_scaleGO = Mathf.Clamp(time_scaleGO - Time.unscaledDeltaTime * 2.5f, time_scale, 1);
                }
            Time.timeScale = time_scaleGO;
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
            }
        }
    /// <summary>
    /// Shows life[1] and life[2] with the extra-life helper line when an extra life is owned and
    /// not yet used. Otherwise it shows only life[0].
    /// </summary>
    public void open_life_screen()
        {
        elements_close_all();
        GameState.MenuUi.time_scale = 0;
        if(GameState.Player.extra_life & !GameState.Player.extra_life_used)
            {
            elements.life[1].gameObject.active = true;
            elements.life[1].status = true;
            elements.life[2].gameObject.active = true;
            elements.life[2].status = true;
            GameState.MenuUi.call_plane_girl_str("kiwi_get_extra_life", _plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
            }
        else
            {
            elements.life[0].gameObject.active = true;
            elements.life[0].status = true;
            }
        }
    /// <summary>
    /// Closes every screen, then activates and shows each element in EL.
    /// </summary>
    public void open_elements(NUI_elements[] EL)
        {
        elements_close_all();
        foreach(NUI_elements x in EL)
            {
            x.gameObject.active = true;
            x.status = true;
            }
        }
    /// <summary>
    /// Only clears status; the elements' gameObjects are left active.
    /// </summary>
    public void close_elements(NUI_elements[] EL)
        {
        foreach(NUI_elements x in EL)
            {
            x.status = false;
            }
        }
    /// <summary>
    /// Before main_game help is done, this finishes the education step and goes to the tavern. In a
    /// race mission (mt04_race), it clears start_from_race, saves that and goes to the tavern.
    /// Otherwise it freezes time_scale and shows dead[1].
    /// </summary>
    public void open_dead_screen()
        {
        if(!GameState.Player.help.main_game)
            {
            GameState.Player.fin_education();
            GameState.Levels.goto_tavern();
            }
        else
            {
            GameState.MenuUi.clear_plane_girl();
            GameState.POOL.hide_maincontrol();
            GameState.POOL.hide_score();
            if(GameState.Levels.current_mission.GetComponent<mt04_race>())
                {
                GameState.Levels.start_from_race = false;
                GameState.SaveLoad.save_start_from();
                GameState.Levels.goto_tavern();
                }
            else
                {
                GameState.MenuUi.time_scale = 0;
                GameState.ZoneLabels.hide_panel();
                elements_close_all();
                elements.dead[1].gameObject.active = true;
                elements.dead[1].status = true;
                }
            }
        }
    /// <summary>
    /// Activates every dead-screen element and calls forse_off on it, rather than only clearing
    /// status.
    /// </summary>
    public void close_dead_screen()
        {
        foreach(NUI_elements x in elements.dead)
            {
            x.gameObject.active = true;
            x.forse_off();
            }
        }
    /// <summary>
    /// Shows every crown_screen element except index 3.
    /// </summary>
    public void open_crown_screen()
        {
        GameState.POOL.hide_maincontrol();
        elements_close_all();
        GameState.ZoneLabels.hide_panel();
        foreach(NUI_elements x in elements.crown_screen)
            {
            x.gameObject.active = true;
            x.status = true;
            }
        elements.crown_screen[3].status = false;
        }
    /// <summary>
    /// Crown upgrades are saved first. If the crown screen is visible during an
    /// mt09_general_skeleton mission, play resumes and the next mission starts. Otherwise the shop
    /// closes.
    /// </summary>
    public void close_btn()
    {
        GameState.SaveLoad.save_crowns_upgrades();
        clear_plane_girl();
        if (elements.crown_screen[0].gameObject.active && GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt09_general_skeleton>())
            {
            GameState.MenuUi.elements_close_all();
            GameState.MenuUi.open_game();
            GameState.Player.controlable = true;
            GameState.Player.Hero_bike.movement_enable = true;
            // The angle steps by 90 and wraps past 45. For example, -45 becomes 45, and 45 becomes
            // 135, which resets to -45.
            GameState.Player.Hero_bike.movement_angle += 90;
            if (GameState.Player.Hero_bike.movement_angle > 45)
                {
                GameState.Player.Hero_bike.movement_angle = -45;
                }
            GameState.Player.Hero_bike.auto_drift = true;
            GameState.MenuUi.close_elements(GameState.MenuUi.elements.ene_lifes);
                GameState.Player.cur_stat.skulls += 1;
            GameState.Levels.next_mission(false);
            GameState.Player.flight_checkpoint_timer = 0.5f;
            GameState.Player.check_checkpoint_type = player._CPtype.flight;
            GameState.Player.set_upgrades();
            GameState.Player.rate.later = false;
            GameState.SaveLoad.save_rate();
            }
        else
            {
            GameState.MenuUi.close_shop();
            }
         

    }

    /// <summary>
    /// Setting pause makes control_time_scale freeze time from the next Update onward.
    /// </summary>
    public void pause_game()
    {
        GameState.MenuUi.clear_plane_girl();
        GameState.POOL.hide_maincontrol();
        GameState.POOL.hide_score();
        pause = true;
        elements_close_all();
        foreach (NUI_elements x in elements.pause)
        {
            x.gameObject.active = true;
            x.status = true;
        }

        // pause[7] stays shown only when main_game help is done and new skins are enabled. In that
        // case the helper line appears instead of hiding it.
        if (!GameState.Player.help.main_game || !GameState.Player.new_skins_enable)
            {
            elements.pause[7].status = false;
            }
        else
            {
            GameState.MenuUi.call_plane_girl_str("kiwi_pause_race_available", _plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
            }
        if (GameState.PhotoCam.have_photo)
            {
            GameState.PhotoCam.P.show_photo(new Vector3(0, 40, 0), 170);
            }
        // pause[8] is hidden and deactivated unless temp_pause_debug is set.
        if (!GameState.Player.temp_pause_debug)
            {
            elements.pause[8].status = false;
            elements.pause[8].gameObject.SetActive(false);
            }
        GameState.ZoneLabels.hide_panel();
    }
    /// <summary>
    /// Shows the game HUD. game[0] is hidden in race missions and before main_game help is done;
    /// game[2] is hidden while new skins are disabled.
    /// </summary>
    public void open_game()
    {
        elements_close_all();

        foreach (NUI_elements x in elements.game)
        {
            x.gameObject.active = true;
            x.status = true;
        }
        if(GameState.Levels.current_mission.GetComponent<mt04_race>() || !GameState.Player.help.main_game)
            {
            elements.game[0].status = false;
            }

        if (!GameState.Player.new_skins_enable)
            {
            elements.game[2].status = false;
            }
        GameState.Player.check_new_skins_enable();
    }
    /// <summary>
    /// This does not clear pause. When time is already at 1 it opens the HUD at once. Otherwise
    /// Update's countdown restores time and calls open_game.
    /// </summary>
    public void unpause_game()
    {
        elements_close_all();
        clear_plane_girl();
        GameState.cam_root_s.current_post = 0;
        if (Time.timeScale == 1)
            {
            open_game();
            }
        else
            {
            pause_timer = 0.1f;
            }

    }
    /// <summary>
    /// The tavern branch (an mt00_tavern mission that is not last_mission) returns to a menu. The
    /// other branch restores riding, camera and control, resets time to 1 and opens the HUD. Both
    /// branches then save the shop and sets.
    /// </summary>
    public void close_shop()
    {
        GameState.Levels.fog_line.gameObject.active = true;
        clear_plane_girl();
        pause = false;
        shop.active = false;
        if ((bool)GameState.Levels.current_mission & (bool)GameState.Levels.current_mission.GetComponent<mt00_tavern>() & !GameState.Levels.last_mission)
            {
            // The flight start resets the air hangar and opens the main menu. Otherwise the
            // language help flag is set once and saved, and main_start help decides between the
            // main menu and the first-start screen.
            if (GameState.Levels.start_from_flight & GameState.Player.help.main_game && !GameState.Levels.start_from_race)
                {
                GameState.POOL.flight_mission_angar.reset_angar(bike._Ttype.air);
                auto_open_menu();
                }
            else
                {
                if (!GameState.Player.help.language)
                    {
                    GameState.Player.help.language = true;
                    GameState.SaveLoad.save_help();
                    }
                if (GameState.Player.help.main_start)
                    {
                    auto_open_menu();
                    }
                else
                    {
                    GameState.MenuUi.open_main_start();
                    }
                }
            }
        else
            {
            GameState.POOL.add_plane_shadow(GameState.Player.HeroBikeT.transform.position, Random.Range(0, 360));
            Time.timeScale = 1;
            GameState.cam_root_s.current_post = 0;
            GameState.Player.Hero_bike.movement_enable = true;
            GameState.Player.Hero_bike.movement_angle = -45;

            GameState.Player.Hero_biker.biker_do = biker._biker_do.ride_bike;
            GameState.Player.controlable = true;
            GameState.Player.Hero_bike.movement_enable = true;
            GameState.cam_root_s.look_at = my_camera._look_at.Hero;
            GameState.Player.Hero_bike.culldown_color = Color.white;
            GameState.Player.Hero_bike.god_culldown = 1;
            open_game();
            }
        // Drops null entries from _shadow_color before saving.
        GameState.Levels._shadow_color.RemoveAll(item => item == null);
        GameState.SaveLoad.save_shop();
        GameState.SaveLoad.save_sets();
        System.GC.Collect();
    }
    public void auto_close_menu()
    {
        elements_close_all();
    }
    /// <summary>
    /// Sets up the first-start scene. The water border is fixed at 4.5, eight walls are placed at
    /// fixed points and the grave helper is shown. The current mission must have an mt00_tavern
    /// component, because its help_mission_progress is set to 1.
    /// </summary>
    public void open_main_start()
    {
        GameState.Levels.water_border = 4.5f;
        GameState.Levels.set_water_border = 4.5f - 0;
        GameState.Levels.water_border_new = GameState.Levels.set_water_border;
        GameState.Levels.water_border_phase = 0.01f;
        GameState.Levels.water_border_old = 4.5f;
        GameState.POOL.hide_maincontrol();
        elements_close_all();
        shop.active = false;
        lang.active = false;
        GameState.cam_root_s.current_post = 0;
        clear_plane_girl();
        pause = false;
        Time.timeScale = 1;
        GameState.POOL.add_wall(new Vector3(1.55f, 0, -5.15f));
        GameState.POOL.add_wall(new Vector3(6.67f, 0, 7.31f));
        GameState.POOL.add_wall(new Vector3(-3.6f, 0, 2.39f));
        GameState.POOL.add_wall(new Vector3(3.21f, 0, 6.76f));
        GameState.POOL.add_wall(new Vector3(5.25f, 0, -8.98f));
        GameState.POOL.add_wall(new Vector3(11.78f, 0, -5.2f));
        GameState.POOL.add_wall(new Vector3(8.92f, 0, 5.28f));
        GameState.POOL.add_wall(new Vector3(-.39f, 0, -3.54f));
        GameState.POOL.help_HR_grave.active = true;
        
        GameState.Levels.current_mission.GetComponent<mt00_tavern>().help_mission_progress = 1;
    }
    public void open_promo()
        {
        }
    /// <summary>
    /// The promo check runs once per component lifetime. If the stored count is positive, the count
    /// is decremented and saved, open_promo is called, and the method returns before any main menu
    /// element is opened.
    /// </summary>
    public void auto_open_menu()
    {
        //PROMO
        if(!promo_showen)
            {
            promo_showen = true;
            if(UnityEngine.PlayerPrefs.HasKey("promo_shows"))
                {
                promo_shows = UnityEngine.PlayerPrefs.GetInt("promo_shows");
                }
            if(promo_shows > 0)
                {
                promo_shows -= 1;
                UnityEngine.PlayerPrefs.SetInt("promo_shows", promo_shows);
                open_promo();
                return;
                }
            }

        GameState.Levels.fog_line.gameObject.active = true;
        if (!GameState.Levels.start_from_race)
        {
            GameState.POOL.help_maincontrol.active = true;
        }

        if (GameState.Levels.start_from_race)
        { GameState.ZoneLabels.race_start(); };
        elements_close_all();
        shop.active = false;
        lang.active = false;
        GameState.cam_root_s.current_post = 0;
        foreach (NUI_elements x in elements.main)
        {
            x.gameObject.active = true;
            x.status = true;
        }
        // main[4] is shown only when starting from the wheel of fortune and not from a race.
        if (!GameState.Levels.start_from_wheel_of_fortune || GameState.Levels.start_from_race)
            {
            elements.main[4].status = false;
            elements.main[4].gameObject.SetActive(false);
            }

        // main[5]'s first child text shows the decoded crown count.
        Text crown_miss_new = GameState.MenuUi.elements.main[5].transform.GetChild(0).GetComponent<Text>();
        crown_miss_new.text = quavevan.decod(GameState.Player.crown_count).ToString();

        if (!GameState.Levels.start_from_race)
            {
            GameState.Audio.MUSIC.play = true;
                GameState.MenuUi.elements.main[3].enabled = true;
                // Shows the zone label as "zone-part"; for example, decoded values 2 and 3 give
                // "2-3".
                GameState.MenuUi.elements.main[3].transform.GetChild(0).GetComponent<Text>().text = quavevan.decod(GameState.Player.current_zone).ToString() + "-" + quavevan.decod(GameState.Player.current_zone_part);
            }
        else
            {
            GameState.MenuUi.elements.main[3].enabled = false;
            GameState.MenuUi.elements.main[3].gameObject.SetActive(false);
            }
        if(GameState.GasSystem.gas_enable)
            {
            elements.main[1].status = true;
            elements.main[1].gameObject.SetActive(true);
            }
        else
            {
            elements.main[1].status = false;
            elements.main[1].gameObject.SetActive(false);
            }
        Text x2 = GameState.MenuUi.elements.main[8].transform.GetChild(0).GetComponent<Text>();
        x2.text = quavevan.decod(GameState.Player.max_score).ToString();
        // x3 gates the rate prompt. Every one of these must pass: the player has not rated, chosen
        // later or been offered; rate_wait has reached rate_wait_max; with gas enabled,
        // popup_cur_queue is nonzero and below popup_show_queue; the start is not from a race or a
        // new npc; main_game help is done; and the checkpoint is not zone 1 part 1.
        bool x3 = true;
        if(GameState.Player.rate.rated || GameState.Player.rate.later || GameState.Player.rate.rate_offer)
            {
            x3 = false;
            }
        if(GameState.Player.rate.rate_wait < GameState.Player.rate.rate_wait_max)
            {
            x3 = false;
            }
        if(GameState.GasSystem.gas_enable)
            {
            if(GameState.GasSystem.popup_cur_queue == 0 || GameState.GasSystem.popup_cur_queue >= GameState.GasSystem.popup_show_queue)
                {
                x3 = false;
                }
            }
        if(GameState.Levels.start_from_race || GameState.Levels.start_from_new_npc || !GameState.Player.help.main_game)
            {
            x3 = false;
            }
        if(quavevan.decod(GameState.Player.checkpoint_zone) == 1 && quavevan.decod(GameState.Player.checkpoint_zone_part) == 1)
            {
            x3 = false;
            }
        if(x3)
            {
            // Opening the prompt resets rate_wait and sets rate_offer, so it does not open again
            // until rate_offer is cleared.
            if(GameState.GasSystem.PR.PurchaseEnable())
                {
                open_rate_menu1();
                GameState.Player.rate.rate_wait = 0;
                GameState.Player.rate.rate_offer = true;
                }
            }

    }

    /// <summary>
    /// Only active NUI_elements are found, so elements on inactive objects keep their status. The
    /// fog line is also turned on and the photo hidden.
    /// </summary>
    public void elements_close_all()
    {
        GameState.Levels.fog_line.gameObject.active = true;
        GameState.PhotoCam.P.hide_photo();
        NUI_elements[] man = FindObjectsOfType(typeof(NUI_elements)) as NUI_elements[];
        foreach (NUI_elements x in man)
            {
            x.status = false;
            }
    }
    /// <summary>
    /// Calls MyStart on every active NUI_elements; Start activates NUI_GO first so that its
    /// children are included.
    /// </summary>
    private void elements_MyStart()
    {
        NUI_elements[] man = FindObjectsOfType(typeof(NUI_elements)) as NUI_elements[];
        foreach (NUI_elements x in man)
        {
            x.MyStart();
        }
    }
    /// <summary>
    /// The helper line depends on new_skins_enable.
    /// </summary>
    public void open_pause_confirm()
    {
        elements_close_all();
        foreach (NUI_elements x in elements.pause_confirm)
        {
            x.gameObject.active = true;
            x.status = true;
        }
        if (GameState.Player.new_skins_enable)
            {
            GameState.MenuUi.call_plane_girl_str("kiwi_pause_confirm_race", _plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
            }
        else
            {
            GameState.MenuUi.call_plane_girl_str("kiwi_pause_confirm", _plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
            }
    }
    /// <summary>
    /// Freezes time and the bike and frees the camera. Camera post 3 is used when a language has
    /// already been chosen, and post 1 otherwise. Turning lang off and back on makes Unity run its
    /// components' OnDisable and OnEnable again, even if it was already active.
    /// </summary>
    public void open_lang()
    {
        GameState.ZoneLabels.hide_panel();
        elements_close_all();
        GameState.Levels.fog_line.gameObject.active = false;
        foreach (NUI_elements x in elements.lang)
            {
            x.gameObject.active = true;
            x.status = true;
            }
        GameState.POOL.hide_maincontrol();
        GameState.cam_root_s.look_at = my_camera._look_at.none;
        GameState.cam_root_s.camera_speed = 0;
        if(GameState.Player.help.language)
            {
            GameState.cam_root_s.set_post(3);
            GameState.cam_root_s.current_post = 3;
            }
        else
            {
            GameState.cam_root_s.set_post(1);
            GameState.cam_root_s.current_post = 1;
            }
        lang.active = false;
        lang.active = true;
        Time.timeScale = 0;
        pause = true;
        // Player and Hero_bike are checked before use here.
        if (GameState.Player&&GameState.Player.Hero_bike)
        {
            GameState.Player.Hero_bike.movement_enable = false;
            GameState.Player.Hero_bike.cur_speed_UP = 0;
            GameState.Player.Hero_bike.cur_movement_speed = 0;
        }

    }
    /// <summary>
    /// Shows rate_menu 0 to 2 with the first rate helper line. open_rate_menu2 uses 0 and 3 to 5,
    /// so rate_menu needs at least six entries.
    /// </summary>
    public void open_rate_menu1()
        {
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        for(int i = 0; i < 3; i++)
            {
            elements.rate_menu[i].gameObject.active = true;
            elements.rate_menu[i].status = true;
            }
        GameState.MenuUi.call_plane_girl_str("kiwi_rate_ask_first", _plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
        }
    public void open_rate_menu2()
        {
        elements_close_all();
        elements.rate_menu[0].gameObject.active = true;
        elements.rate_menu[0].status = true;
        for(int i = 3; i < 6; i++)
            {
            elements.rate_menu[i].gameObject.active = true;
            elements.rate_menu[i].status = true;
            }
        }
    /// <summary>
    /// credits[6] is always hidden. credits[13] is hidden when default_resolution.y is below 1000.
    /// </summary>
    public void open_credits()
    {
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        foreach (NUI_elements x in elements.credits)
        {
            x.gameObject.active = true;
            x.status = true;
        }

        elements.credits[6].gameObject.active = false;
        elements.credits[6].status = false;
        if(GameState.Player.default_resolution.y < 1000)
            {
            elements.credits[13].gameObject.active = false;
            elements.credits[13].status = false;
            }
    }
    public void open_airbox()
    {
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        foreach (NUI_elements x in elements.airbox)
        {
            x.gameObject.active = true;
            x.status = true;
        }

    }
    /// <summary>
    /// Journal pages run credits, how2play, airbox. how2play[7] being active moves forward to
    /// airbox and resets how2play[6].press; otherwise how2play reopens.
    /// </summary>
    public void journal_next()
    {
        if(elements.how2play[7].status)
            {
            open_airbox();
            elements.how2play[6].press = 0;
            }
        else
            {
            open_how2play();
            }
    }
    /// <summary>
    /// Mirrors journal_next: how2play[6] being active moves back to credits and resets
    /// how2play[7].press.
    /// </summary>
    public void journal_prew()
        {
        if(elements.how2play[6].status)
            {
            open_credits();
            elements.how2play[7].press = 0;

            }
        else
            {
            open_how2play();
            }
        }
    /// <summary>
    /// Logs each element's name. The object named "pelvanex_btn" is left inactive even though its
    /// status is set to true.
    /// </summary>
    public void open_how2play()
    {
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        foreach (NUI_elements x in elements.how2play)
        {
            Debug.Log("nui_elements.gameObject==" + x.gameObject.name);
            x.gameObject.active = true;
            if (x.gameObject.name == "pelvanex_btn")
                { x.gameObject.active = false; }
            x.status = true;
        }
    }
    /// <summary>
    /// Hides the HUD, freezes time, stops the hero bike, shows the shop elements and calls
    /// reset_shop.
    /// </summary>
    public void open_shop()
    {

        GameState.ZoneLabels.hide_panel();
        elements_close_all();
        GameState.Levels.fog_line.gameObject.active = false;
        GameState.POOL.hide_maincontrol();
        GameState.cam_root_s.look_at = my_camera._look_at.none;
        GameState.cam_root_s.camera_speed = 0;
        shop.active = true;
        Time.timeScale = 0;
        pause = true;
        GameState.Player.Hero_bike.movement_enable = false;
        GameState.Player.Hero_bike.cur_speed_UP = 0;
        GameState.Player.Hero_bike.cur_movement_speed = 0;
        foreach (NUI_elements x in elements.shop)
        {
            x.gameObject.active = true;
            x.status = true;
        }

        shop.GetComponent<NUI_shop>().reset_shop();
    }
    /// <summary>
    /// Time is paused unless the confirm was opened from the main menu.
    /// </summary>
    public void open_exit_game()
    {
        GameState.MenuUi.clear_plane_girl();
        GameState.POOL.hide_score();
        if (old_element != "main_menu")
            {
            pause = true;
            }
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        foreach (NUI_elements x in elements.exit_game)
        {
            x.gameObject.active = true;
            x.status = true;
        }

        GameState.MenuUi.call_plane_girl_str("exit_game_confirm", _plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
    }
    /// <summary>
    /// true quits the application. false returns to the screen stored in old_element. For "game",
    /// open_game runs right away even when unpause_game has started a countdown.
    /// </summary>
    public void exit_game(bool _exit)
    {
        if (_exit)
            {
            Application.Quit();
            }
        else
            {
            if (old_element == "game")
                {
                unpause_game();
                open_game();
                }
            if (old_element == "pause")
                {
                pause_game();
                }
            if (old_element == "main_menu")
                {
                auto_open_menu();
                }
            clear_plane_girl();
            }
    }
    /// <summary>
    /// Shows the clear-saves confirm with its helper line.
    /// </summary>
    public void open_clear_all_saves()
    {
        elements_close_all();
        GameState.POOL.hide_maincontrol();
        GameState.ZoneLabels.hide_panel();
        foreach(NUI_elements x in elements.clear_all_saves)
            {
            x.gameObject.active = true;
            x.status = true;
            }
        GameState.MenuUi.call_plane_girl_str("clear_all_saves", _plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
    }
    /// <summary>
    /// Objects are looked up by the names "_gas_system", "_levels" and "_player", so those must
    /// exist in the scene. GameState.GasSystem.gas_enable is remembered and gas_enable on
    /// _gas_system is set to true. After goto_tavern, the remembered value is written back to
    /// GameState.GasSystem, just before save_all.
    /// </summary>
    public void clear_all_saves()
        {
        gas_system GSYS = GameObject.Find("_gas_system").GetComponent<gas_system>();
        bool gas_enable_cash = GameState.GasSystem.gas_enable;
        GSYS.gas_enable = true;
        levels _LVLS = GameObject.Find("_levels").GetComponent<levels>();
        _LVLS.start_from_race = false;
        _LVLS.start_from_new_npc = false;
        _LVLS.start_from_wheel_of_fortune = false;
        _LVLS.start_from_flight = false;
        _LVLS.start_from_middle = false;
        _LVLS.start_with_life = false;
        _LVLS.missions_order.Clear();
        player PL = GameObject.Find("_player").GetComponent<player>();
        //help
        PL.help.language = false;
        PL.help.first_education_finished = false;
        PL.help.main_start = false;
        PL.help.main_game = false;
        PL.help.mt08_first_bdp = false;
        PL.help.mt08_warning = false;
        PL.help.mt09_first_start = false;
        PL.help.mt10_first = false;
        PL.help.mt01_first = false;
        PL.help.mt01_drift = false;
        PL.help.crown_screen = false;
        PL.help.mt09_sword = false;
        PL.help.airbox = false;
        PL.help.king = false;
        PL.help.king_foot = false;
        PL.help.speed_up = false;
        PL.help.mt05_take_she = false;
        PL.help.wof = false;
        PL.help.crown_screen_all_crowns = false;
        PL.rate.rated = false;
        PL.rate.rate_offer = false;
        PL.rate.rate_wait = 0;
        PL.rate.rate_wait_max = 15;
        PL.rate.later = false;
        PL.help.first_start_ignor_load = false;
        PL.help.train_gaz_help = false;
        PL.help.kiwi_first_fuel_empty = false;
        PL.help.first_ice_drift = false;
        
       
       // Numeric stats are stored through quavevan.cod; zone, part, checkpoint and score level
       // restart at 1, and the rest at 0.
       PL.score_lvl = quavevan.cod(1);
        PL.crown_count = quavevan.cod(0);
        PL.total_score = quavevan.cod(0);
        PL.current_score = quavevan.cod(0);
        PL.max_score = quavevan.cod(0);
        PL.current_zone = quavevan.cod(1);
        PL.current_zone_part = quavevan.cod(1);
        PL.checkpoint_zone = quavevan.cod(1);
        PL.checkpoint_zone_part = quavevan.cod(1);
        PL.temp_hotkeys = false;
        PL.temp_infinity_lifes = false;
        PL.temp_infinity_gun = false;
        PL.temp_infinity_shield = false;
        PL.temp_x10_score = false;
        PL.temp_pause_debug = false;
        PL.enable_sound = true;
        PL.enable_music = true;
        PL.auto_rotation = true;
        //crown upgrades
        foreach(player._crown_UPG x in PL.crown_UPG)
            {
            x.status = false;

            }
        //skins
        for (int i = 0; i < PL.skins_SHOP.Count; i++)
        {
            // Only the first skin stays owned and becomes current_skin; every other skin is marked
            // not owned.
            if (i > 0)
                {
                PL.skins_SHOP[i].status = false;
                }
            else
                {
                PL.current_skin = PL.skins_SHOP[i].GO;
                PL.skins_SHOP[i].status = true;
                }
        }
        // Wiping every PlayerPrefs key, promo_shows included, before save_all means only the reset
        // values are written back.
        PlayerPrefs.DeleteAll();
        GameState.Levels.goto_tavern();
        GameState.GasSystem.gas_enable = gas_enable_cash;
        GameState.SaveLoad.save_all();
    }

    /// <summary>
    /// Hides the shop and language roots without changing element status or time.
    /// </summary>
    public void close_menu()
    {
        shop.active = false;
        lang.active = false;
    }

}
