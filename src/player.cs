/*
 * Keeps the player's progress, settings, hero references and per-frame riding logic in one
 * component that other code reaches through GameState.Player. Awake filters and sorts the skin
 * list by crown cost and switches the score, crown and checkpoint fields to their encoded form.
 * Update runs one queued action, the flight checkpoint timer, debug hotkeys and the helicopter
 * marker, then steers AI bikers and tracks crash timers, moves the heart pickups and handles the
 * shield. When a biker has crashed, crash_restart chooses a respawn point from the current mission
 * and resets the bike's physics, parachute and mission state. The settings toggles all go through
 * set_sets, which updates the switches and resolution and then saves.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class player : MonoBehaviour
{
    [Header("прогресс игрока")]
    internal bool new_skins_enable = false;
    public Text game_version_text;


    [System.Serializable]
    public class _rate
    {
        public bool rated = false;
        public bool rate_offer = false;
        public int rate_wait = 0;
        public bool later = false;

        public int rate_wait_max = 2;
    }
    public _rate rate;
    [System.Serializable]
    public class _help
    {
        public bool language = false;
        public bool first_education_finished = false;
        public bool main_start = false;
        public bool main_game = false;
        public bool mt08_first_bdp = false;
        public bool mt08_warning = false;
        public bool mt09_first_start = false;
        public bool mt10_first = false;
        public bool mt01_first = false;
        public bool mt01_drift = false;
        public bool crown_screen = false;
        public bool mt09_sword = false;
        public bool airbox = false;
        public bool king = false;
        public bool king_foot = false;
        public bool speed_up = false;
        public bool mt05_take_she = false;
        public bool wof = false;
        public bool crown_screen_all_crowns = false;
        public bool first_start_ignor_load = false;
        public bool train_gaz_help = false;
        public bool kiwi_first_fuel_empty = false;

        public bool first_shot_place = false;
        public bool first_shot_attack = false;

        public bool first_ice_drift = false;

    }
    public _help help;

    /// <summary>
    /// Awake encodes score_lvl, total_score, current_score, max_score and crown_count. The
    /// Inspector values are plain numbers, but at runtime these fields are read with
    /// quavevan.decod.
    /// </summary>
    public int score_lvl = 0;
    public int crown_count = 0;
    public int total_score = 0;
    public int current_score = 0;
    public int max_score = 0;
    /// <summary>
    /// A one-frame pulse. press_this sets it, and LateUpdate clears it after every Update of that
    /// frame has run.
    /// </summary>
    internal bool press = false;

    /// <summary>
    /// check_checkpoint_timer counts this down in seconds. It writes the start-from flag for
    /// check_checkpoint_type only on the frame the timer falls to zero or below.
    /// </summary>
    internal float flight_checkpoint_timer = 0;
    [System.Serializable]
    public enum _CPtype { flight, middle }
    public _CPtype check_checkpoint_type;

    [System.Serializable]
    public class _upgrades
    {
        public bool gun = false;
        public bool megabomb = false;
        public bool lifeX2 = false;
        public bool roulette = false;
        public bool shield_speed_up = false;
        public bool lifeX3 = false;
        public bool more_speed_up = false;

        public bool cur_megabomb = false;

    }
    public _upgrades upgrades;

    [System.Serializable]
    public class _cur_stat
    {
        public int skulls;
        public int stars;

        public int good;
        public int bad;
    }
    public _cur_stat cur_stat;

    [Header("временное")]
    public bool temp_hotkeys = false;
    public bool temp_infinity_lifes = true;
    public bool temp_infinity_gun = true;
    public bool temp_infinity_shield = true;
    public bool temp_x10_score = true;
    public bool temp_pause_debug = false;

    [Header("параметры игры")]
    public bool enable_sound = true;
    public bool enable_music = true;
    public bool auto_rotation = true;
    public bool full_resolution = true;
    /// <summary>
    /// Start overwrites this with the screen size seen at startup. set_sets uses it as the full
    /// size and halves it for the reduced mode.
    /// </summary>
    public Vector2 default_resolution;

    /// <summary>
    /// crash_restart sets a restarted bike's scale to this value times that biker's b_scale.
    /// </summary>
    public float bikers_scale = 0.9f;
    [Range(0, 3)]
    public int hero_max_life = 3;
    [Header("параметры игрока")]
    public bool extra_life = false;
    /// <summary>
    /// Set by add_extra_life after the offered heart has been used. While it is false, the first
    /// heart of a crash flies to extralife_root instead of the screen-top point.
    /// </summary>
    internal bool extra_life_used = false;

    [System.Serializable]
    public class _bikers { public GameObject GO; public bool AI; public float crash_timer; }
    /// <summary>
    /// Entries are matched by GO or by their biker's bike. Non-AI entries other than the hero are
    /// destroyed once they fall 10 units behind.
    /// </summary>
    public List<_bikers> bikers = new List<_bikers>();

    public bool controlable = true;
    public AnimationCurve plane_landing;

    /// <summary>
    /// Progress position. set_checkpoint copies current into checkpoint, and leave_tavern_go copies
    /// checkpoint into start.
    /// </summary>
    public int current_zone = 1;
    public int current_zone_part = 1;

    /// <summary>
    /// Encoded in Awake, so current_zone receives the encoded value when Start copies it, and
    /// set_checkpoint copies it back unchanged.
    /// </summary>
    public int checkpoint_zone = 1;
    public int checkpoint_zone_part = 1;

    internal int start_zone = 1;
    internal int start_zone_part = 1;

    public bool temp_start_decod = true;

    [Header("героизм")]
    [Tooltip("уровень зависит от кол-ва разблокированных персонажей ")]
    public List<_heroism> heroism = new List<_heroism>(); [System.Serializable]
    public class _heroism {
        [Tooltip("необходимое кол-во очков для следующей дуэли")]
        public int score_need;
        [Tooltip("кол-во очков, получаемых за просмотр рекламы")]
        public int score4add;
    }

    /// <summary>
    /// Lights the new-skin notice when the cheapest locked skin is affordable in crowns and the
    /// plain sum of current_score and total_score reaches the score_need for the current heroism
    /// level. Example: crown_count decodes to 2, the first locked skin costs 2, score_need is 100,
    /// and the scores decode to 30 and 80. The sum of 110 passes, so start_from_race is saved, game
    /// element 2 is shown and the crown sound plays.
    /// </summary>
    public void check_new_skins_enable()
    {
        if (!new_skins_enable)
        {
            // The threshold is read before the loop from the heroism entry chosen by the number of
            // unlocked skins.
            float Heroism = GameState.Player.heroism[GameState.Player.get_cur_heroism_score()].score_need;
            bool new_skins_enable_new = false;
            foreach (_skin a in skins_SHOP)
            {
                if (!a.status)
                {
                    if (a.crowns <= quavevan.decod(GameState.Player.crown_count))
                    {
                        new_skins_enable_new = true;
                    }
                    // Stops at the first locked skin. Awake sorted skins_SHOP by crown cost, so
                    // only the cheapest locked skin decides.
                    break;
                }
            }
            if (new_skins_enable_new)
            {
                float a1 = quavevan.decod(GameState.Player.current_score) + quavevan.decod(GameState.Player.total_score);
                if (a1 >= Heroism)
                {
                    new_skins_enable = true;
                    GameState.Levels.start_from_race = true;
                    GameState.SaveLoad.save_start_from();
                    GameState.MenuUi.elements.game[2].status = true;
                    GameState.MenuUi.elements.game[2].gameObject.active = true;
                    GameState.Audio.play(GameState.Audio.GUI.crown_plus);
                }
            }
        }
    }

    /// <summary>
    /// Handles the rating dialog buttons. yes1 and no1 both open the second step and differ only in
    /// the face shown. later and no2 close the dialog and save. yes2 also opens the store URL
    /// before saving. Any other command does nothing.
    /// </summary>
    public void Rate_btn(string btn_command)
    {
        if (btn_command == "yes1" || btn_command == "no1")
        {
            GameState.MenuUi.open_rate_menu2();
        }
        if (btn_command == "yes1") GameState.MenuUi.call_plane_girl_str(
        "kiwi_rate_ask_second", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);

        if (btn_command == "no1") GameState.MenuUi.call_plane_girl_str(
        "kiwi_rate_ask_second", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);

        // later only defers the prompt, so rated stays false and just the later flag is saved.
        if (btn_command == "later")
        {
            rate.later = true;
            GameState.SaveLoad.save_rate();

            GameState.MenuUi.clear_plane_girl();
            GameState.MenuUi.auto_open_menu();
        }
        if (btn_command == "no2")
        {
            GameState.MenuUi.clear_plane_girl();
            GameState.MenuUi.auto_open_menu();

            rate.rated = true;
            GameState.SaveLoad.save_rate();
        }
        if (btn_command == "yes2")
        {
            GameState.MenuUi.clear_plane_girl();
            // Opens the store page given in the URL before the dialog is marked as rated, after
            // which dead-screen element 6 is switched off and the temporary screen blocker is
            // shown.
            Application.OpenURL("market://details?id=com.selrobex.hellrider2");
            GameState.MenuUi.elements.dead[6].status = false;
            GameState.POOL.temp_block_screen.active = true;

            GameState.SaveLoad.save_help();

            GameState.MenuUi.auto_open_menu();

            rate.rated = true;
            GameState.SaveLoad.save_rate();
        }
    }

    /// <summary>
    /// A one-frame countdown for requested_event. It starts at 1 with an empty event, so the first
    /// Update invokes nothing.
    /// </summary>
    internal int request_event = 1;
    /// <summary>
    /// set_requested_event replaces this with a new UnityEvent that has a single listener. When
    /// several actions are requested before the next Update, only the last one runs.
    /// </summary>
    internal UnityEvent requested_event = new UnityEvent();

    [System.Serializable]
    public class _skin_promo
    {
        public Sprite sprite;
        public string name = string.Empty;
        public string ios_link = string.Empty;
        public string android_link = string.Empty;
    }
    [System.Serializable]
    public class _skin
    {
        public GameObject GO;
        public GameObject shop_skin_GO;

        public int crowns;
        public bool status;
        public _skin_promo promo;
        public bool ios_enable = true;
        public bool android_enable = true;
    }
    public GameObject current_skin;
    [Header("персонажи")]
    public List<_skin> skins_SHOP;
    [System.Serializable]
    public class _crown_UPG { public GameObject GO; public bool status; }
    /// <summary>
    /// Its Length sets how many crown levels Awake keeps in skins_SHOP and where get_lvl_general,
    /// get_lvl_plane and get_lvl_train switch to random levels.
    /// </summary>
    public _crown_UPG[] crown_UPG;

    public GameObject Hero;
    public Transform HeroBikeT;
    public float hero_get_woman = 0;
    public float hero_get_woman_phase = 0;
    public GameObject Hero_shield;
    /// <summary>
    /// Cached by update_hero_scripts. It must be called again whenever Hero changes, because the
    /// per-frame methods use these caches without looking them up.
    /// </summary>
    internal biker Hero_biker = null;
    internal bike Hero_bike = null;

    /// <summary>
    /// Seconds of shield left. While it is above zero, Control_shield forces god_culldown to 1, and
    /// the crash handling in control_bikers and control_hero_lives is skipped.
    /// </summary>
    internal float Hero_shield_active = 0;

    /// <summary>
    /// Heart objects in chain order. Index 0 follows the hero directly and is the one that
    /// destroy_life, add_extra_life and player_action consume.
    /// </summary>
    public List<GameObject> hero_lifes;
    public GameObject boom_arrow;

    public bool AI = false;

    public bool in_menu = false;

    /// <summary>
    /// While this or boom_arrow is active, player_action ignores steering taps.
    /// </summary>
    public GameObject shot_target;

    public NUI_skin_promo skin_promo;

    /// <summary>
    /// Rebuilds skins_SHOP ordered by crown cost. Costs from 0 to crown_UPG.Length - 1 are kept, in
    /// their original order within each cost, and only skins with android_enable are kept. Example:
    /// with 4 crown levels and costs [2, 0, 5, 1], the result is the skins costing 0, 1 and 2, and
    /// the one costing 5 is dropped.
    /// </summary>
    void Awake()
    {
        game_version_text.text = "V " + Application.version;

        List<_skin> NEW_skins_SHOP = new List<_skin>();
        for (int ci = 0; ci < crown_UPG.Length; ci++)
        {
            for (int i = 0; i < skins_SHOP.Count; i++)
            {
                if (skins_SHOP[i].crowns == ci)
                {
                    if (skins_SHOP[i].android_enable) NEW_skins_SHOP.Add(skins_SHOP[i]);
                }
            }
        }
        skins_SHOP = NEW_skins_SHOP;


        // From here on, these fields hold values encoded with quavevan.cod, so every read must go
        // through quavevan.decod.
        score_lvl = quavevan.cod(score_lvl);
        total_score = quavevan.cod(total_score);
        current_score = quavevan.cod(current_score);

        checkpoint_zone = quavevan.cod(checkpoint_zone);
        checkpoint_zone_part = quavevan.cod(checkpoint_zone_part);

        crown_count = quavevan.cod(crown_count);

        max_score = quavevan.cod(max_score);
    }

    /// <summary>
    /// Clears the twelve riding hints so they show again, then returns to the tavern. Nothing is
    /// saved here.
    /// </summary>
    public void repeat_education()
    {
        help.main_start = false;
        help.main_game = false;
        help.mt08_warning = false;
        help.mt09_first_start = false;
        help.mt10_first = false;
        help.mt08_first_bdp = false;
        help.mt01_first = false;
        help.mt01_drift = false;
        help.airbox = false;
        help.king = false;
        help.speed_up = false;
        help.king_foot = false;

        GameState.Levels.goto_tavern();
    }
    /// <summary>
    /// Marks the same hints plus first_education_finished as seen and saves them with save_help.
    /// </summary>
    public void fin_education()
    {

        GameState.Player.help.main_start = true;
        GameState.Player.help.main_game = true;
        GameState.Player.help.mt08_warning = true;
        GameState.Player.help.mt09_first_start = true;
        GameState.Player.help.mt10_first = true;
        GameState.Player.help.mt08_first_bdp = true;
        GameState.Player.help.mt01_first = true;
        GameState.Player.help.mt01_drift = true;
        GameState.Player.help.airbox = true;
        GameState.Player.help.king = true;
        GameState.Player.help.speed_up = true;
        GameState.Player.help.king_foot = true;
        GameState.Player.help.first_education_finished = true;

        GameState.SaveLoad.save_help();
    }

    /// <summary>
    /// Each change_* toggle flips its flag and calls set_sets, which shows the new state and saves
    /// it.
    /// </summary>
    public void change_sound()
    {
        if (enable_sound) { enable_sound = false; }
        else { enable_sound = true; }
        set_sets();
    }
    public void change_music()
    {
        if (enable_music) { enable_music = false; }
        else { enable_music = true; }
        set_sets();
    }
    public void change_autorotation()
    {
        if (auto_rotation) { auto_rotation = false; }
        else { auto_rotation = true; }
        set_sets();
    }
    public void change_full_resolution()
    {
        if (full_resolution) { full_resolution = false; }
        else { full_resolution = true; }
        set_sets();
    }
    /// <summary>
    /// Turns each settings switch's first child 180 degrees on Y by the bool2int value of its flag.
    /// It also sets the turn-wall tags and the resolution, mutes or unmutes music and saves.
    /// enable_sound is shown and saved here but is not applied to any audio source in this method.
    /// </summary>
    public void set_sets()
    {//set_buttons
        GameState.MenuUi.elements.credits[0].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_sound) * 180, 0);
        GameState.MenuUi.elements.credits[1].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_music) * 180, 0);

        GameState.MenuUi.elements.pause[0].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_sound) * 180, 0);
        GameState.MenuUi.elements.pause[1].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(enable_music) * 180, 0);

        GameState.MenuUi.elements.credits[11].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(auto_rotation) * 180, 0);
        // auto_rotation only changes the tag on every pooled turn wall, between crash and
        // crash_fall.
        foreach (gr_pointers_turn_ground a in GameState.POOL.gr_turn)
        {
            if (auto_rotation)
            {
                a.wall.tag = "crash";
            }
            else {
                a.wall.tag = "crash_fall";
            }
        }

        GameState.MenuUi.elements.credits[13].transform.GetChild(0).transform.localEulerAngles = new Vector3(0, quavevan.bool2int(full_resolution) * 180, 0);

        // Resolution is set only when the current width differs from the target. Example: a
        // 1920x1080 default gives 960x540 in the reduced mode.
        if (full_resolution)
        {
            Resolution R = Screen.currentResolution;
            if (R.width != (int)default_resolution.x)
            {
                Screen.SetResolution((int)default_resolution.x, (int)default_resolution.y, true);
            }
        }
        else {
            if (Screen.currentResolution.width != (int)default_resolution.x / 2)
            {
                Screen.SetResolution((int)default_resolution.x / 2, (int)default_resolution.y / 2, true);
            }
        }

        //set_volumes
        if (enable_music)
        {
            GameState.Audio.MUSIC.musicSource.mute = false;
        }
        else
        {
            GameState.Audio.MUSIC.musicSource.mute = true;
        }

        //SAVE_LOAD
        GameState.SaveLoad.save_sets();
    }

    /// <summary>
    /// While the decoded crown count is below crown_UPG.Length - 1, the level comes from
    /// crown_count. After that a random level from 1 to 5 is returned, because the int overload of
    /// Random.Range excludes its upper bound. get_lvl_plane and get_lvl_train use the same rule.
    /// </summary>
    public int get_lvl_general()
    {
        if (quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length - 1)
        {
            return quavevan.decod(GameState.Player.crown_count + 1);
        }
        else
        {
            return Random.Range(1, 6);
        }
    }
    public int get_lvl_duel()
    {
        return quavevan.get_zone_N();
    }
    public int get_lvl_plane()
    {
        if (quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length - 1)
        {
            return quavevan.decod(GameState.Player.crown_count + 1);
        }
        else
        {
            return Random.Range(1, 6);
        }
    }
    public int get_lvl_train()
    {
        if (quavevan.decod(GameState.Player.crown_count) < GameState.Player.crown_UPG.Length - 1)
        {
            return quavevan.decod(GameState.Player.crown_count + 1);
        }
        else
        {
            return Random.Range(1, 6);
        }
    }


    /// <summary>
    /// Runs every frame from Update. When the timer crosses zero it clears both start-from flags,
    /// sets only the one that matches check_checkpoint_type and saves. It then drops a miss-point
    /// marker next to the hero bike, so HeroBikeT must be set at that moment.
    /// </summary>
    void check_checkpoint_timer()
    {
        if (flight_checkpoint_timer > 0)
        {
            flight_checkpoint_timer -= Time.deltaTime;
            if (flight_checkpoint_timer <= 0)
            {
                GameState.Levels.start_from_middle = false;
                GameState.Levels.start_from_flight = false;

                if (check_checkpoint_type == _CPtype.middle) { GameState.Levels.start_from_middle = true; }
                if (check_checkpoint_type == _CPtype.flight) { GameState.Levels.start_from_flight = true; }

                GameState.SaveLoad.save_start_from();
                print(check_checkpoint_type);

                GameState.POOL.add_miss_point(GameState.Player.HeroBikeT.position + new Vector3(0.5f, 0, -0.5f));

                GameState.ZoneLabels.print_check_point();
            }
        }
    }
    /// <summary>
    /// Runs after Awake. The screen size is captured before set_sets so the full-resolution branch
    /// compares against the startup size.
    /// </summary>
    void Start()
    {
        default_resolution = new Vector2(Screen.currentResolution.width, Screen.currentResolution.height);
        set_sets();

        // current_zone still at 1 is taken to mean no zone was set, so the run resumes from the
        // checkpoint.
        if (current_zone == 1)
        {
            current_zone = checkpoint_zone;
            current_zone_part = checkpoint_zone_part;
        }

        boom_arrow.active = false;
    }
    /// <summary>
    /// Maps each crown upgrade to a flag by the exact name of its GameObject, so renaming an object
    /// breaks the mapping. lifeX3 yields 3 lives even without lifeX2.
    /// </summary>
    public void set_upgrades()
    {
        foreach (_crown_UPG up in crown_UPG)
        {
            if (up.GO.name == "01upd_gun")
            {
                upgrades.gun = up.status;
            }
            if (up.GO.name == "02upg_megabomb")
            {
                upgrades.megabomb = up.status;
            }
            if (up.GO.name == "03upd_lifeX2")
            {
                upgrades.lifeX2 = up.status;
            }
            if (up.GO.name == "04upd_roulette")
            {
                upgrades.roulette = up.status;
            }
            if (up.GO.name == "05upd_shield_speedup")
            {
                upgrades.shield_speed_up = up.status;
            }
            if (up.GO.name == "06upd_lifeX3")
            {
                upgrades.lifeX3 = up.status;
            }
        }

        GameState.Player.hero_max_life = 1;
        if (upgrades.lifeX2) GameState.Player.hero_max_life = 2;
        if (upgrades.lifeX3) GameState.Player.hero_max_life = 3;

        // start_with_life is consumed and saved here unless the mission is a race, the main
        // tutorial is unfinished or the run starts from a race.
        if (
            GameState.Levels.start_with_life
            && GameState.Levels.current_mission.GetComponent<mt04_race>() == null
            && GameState.Player.help.main_game
            && !GameState.Levels.start_from_race
            )
        {
            GameState.Levels.start_with_life = false;
            GameState.SaveLoad.save_start_from();
        }
    }
    public void reset_cur_upgrades()
    {
        upgrades.cur_megabomb = false;
    }

    /// <summary>
    /// Clears the three caches first, so a missing Hero leaves them null instead of pointing at a
    /// destroyed hero.
    /// </summary>
    public void update_hero_scripts()
    {
        Hero_biker = null;
        Hero_bike = null;
        HeroBikeT = null;
        if (Hero)
        {
            Hero_biker = Hero.GetComponent<biker>();
            Hero_bike = Hero_biker.bike.GetComponent<bike>();
            HeroBikeT = Hero_biker.bike.transform;
        }
    }

    /// <summary>
    /// Runs every frame from Update. It refills the debug shield, counts down Hero_shield_active
    /// and holds god_culldown at 1, places the shield above the bike and spins it. It then sets
    /// visibility from god_culldown and restarts the hero with a shield when a crash happens in the
    /// last second of shield.
    /// </summary>
    public void Control_shield()
    {
        if (Hero)
        {
            if (temp_infinity_shield)
            {
                Hero_shield_active = 10;
            }
            if (Input.GetKeyDown(KeyCode.CapsLock) && temp_hotkeys)
            {
                GameState.Player.Hero_bike.god_culldown = 1;
                GameState.Player.Hero_bike.culldown_color = Color.white;
            }
            if (Hero_shield_active > 0)
            {
                Hero_shield_active -= Time.deltaTime;
                Hero_bike.culldown_color = Color.white;
                Hero_bike.god_culldown = 1;
            }

            // crash_restart with a shield puts the bike at y = 500, so the shield is not moved
            // while the bike is up there.
            if (HeroBikeT.position.y < 500)
            {
                Hero_shield.transform.position = GameState.Player.HeroBikeT.position + new Vector3(0, 0.4f, 0) + GameState.cam_root_s.wiev_vec * 10;
            }
            // Spins at 100 degrees per second, wrapped into 0 to 360, so at 60 fps it turns about
            // 1.67 degrees per frame.
            Hero_shield.transform.eulerAngles = new Vector3(0, Mathf.Repeat(Hero_shield.transform.eulerAngles.y + Time.deltaTime * 100, 360), 0);
            {
                // While a parachute is attached the shield stays hidden. If culldown_color.r is
                // above 1, the shield is also hidden.
                if (Hero_bike.god_culldown > 0 && Hero_bike.culldown_color.r <= 1 && Hero_bike.parachute == null)//параш блокирует мигание
                {
                    if (Hero_bike.god_culldown < 1)
                    {
                        // Below 1, visibility follows the sign of the sine of god_culldown times
                        // 2000, so the shield blinks as the cooldown runs out.
                        if (quavevan.Sin(Hero_bike.god_culldown * 2000) < 0)
                        {
                            Hero_shield.active = false;
                        }
                        else
                        {
                            Hero_shield.active = true;
                        }
                    }
                    else
                    {
                        Hero_shield.active = true;
                    }
                }
                else
                {
                    Hero_shield.active = false;
                }

                // Between 0 and 1 second of shield left, a crash restarts the hero with shield_on,
                // which drops the bike from y = 500 instead of using a parachute.
                if (Hero_bike.crashed() && Hero_shield_active > 0 && Hero_shield_active < 1)
                {
                    crash_restart(Hero, true);
                }
            }
        }
    }

    public void press_this()
    {
        press = true;
    }
    void LateUpdate()
    {
        press = false;
    }
    /// <summary>
    /// Queues EV to run on the next Update, replacing any action queued before.
    /// </summary>
    public void set_requested_event(UnityAction EV)
    {
        request_event = 1;
        requested_event = new UnityEvent();
        requested_event.AddListener(EV);
    }
    /// <summary>
    /// Order each frame: the queued action, debug hotkeys, the checkpoint timer, the helicopter
    /// marker, then control_bikers, control_hero_lives and Control_shield. The queued action
    /// therefore runs before any biker or heart logic of that frame.
    /// </summary>
    void Update()
    {
        if (request_event > 0)
        {
            request_event -= 1;
            if (request_event <= 0)
            {
                requested_event.Invoke();
            }
        }

        // The debug life hotkey adds hearts only while fewer than 3 exist.
        if (Input.GetKeyDown(KeyCode.Tab) && GameState.Player.temp_hotkeys && GameState.Player.hero_lifes.Count < 3)
        {
            GameState.POOL.add_life(GameState.Player.Hero_bike.transform.position);
        }

        check_checkpoint_timer();

        if (Input.GetKeyDown(KeyCode.W) && GameState.Player.temp_hotkeys)
        {
            Hero_biker.enable_gun = true;
        }

        if (Input.GetKeyDown(KeyCode.LeftControl) && GameState.Player.temp_hotkeys)
        {
            Hero_bike.movement_enable = false;
        }

        //vertolet
        if (GameState.Player.Hero_biker)
        {
            // The helicopter marker is switched on while the hero bike has instability and has not
            // crashed. Otherwise only its status is cleared and the object stays active.
            if (GameState.Player.Hero_bike.instability > 0 && !GameState.Player.Hero_bike.crashed())
            {
                GameState.POOL.helix.status = true;
                GameState.POOL.helix.gameObject.active = true;
            }
            else
            {
                GameState.POOL.helix.status = false;
            }

            if (GameState.POOL.helix.phase > 0)
            {
                GameState.POOL.helix.transform.localEulerAngles = new Vector3(0, 0, Mathf.Repeat(Time.time * (-360), 360));
                // Projects a point 1.6 units above the bike to the screen and then onto the plane
                // of the addscore rect. The marker moves only when that projection succeeds.
                Vector2 wts = RectTransformUtility.WorldToScreenPoint(Camera.main, GameState.Player.HeroBikeT.position + new Vector3(0, 0f + 1.5f + 0.1f, 0));
                bool mask = RectTransformUtility.ScreenPointToWorldPointInRectangle(GameState.POOL.addscore, wts, Camera.main, out var global_my_position);
                if (mask)
                    GameState.POOL.helix.transform.position = global_my_position;
            }

            if (temp_infinity_gun)
            {
                GameState.Player.Hero_biker.enable_gun = true;
            }
        }
        control_bikers();
        control_hero_lives();
        Control_shield();

        // Debug crash on middle click. god_culldown is cleared first and the crash uses the bike's
        // current velocity. It is blocked while a parachute is attached.
        if (Input.GetMouseButtonDown(2) && Hero && controlable && temp_hotkeys && Hero_biker.bike && Hero_bike.parachute == null)
        {
            Hero_bike.god_culldown = 0;
            Hero_bike.crash(Hero_bike.bike_velocity);
        }
    }

    /// <summary>
    /// Removes the front heart with a sound, drops the hero's weapon and spawns a minus-heart
    /// effect. Nothing happens when there are no hearts.
    /// </summary>
    public void destroy_life()
    {
        if (hero_lifes.Count > 0)
        {
            GameState.Audio.play(GameState.Audio.FX.hero_crash);

            Hero_biker.drop_weapon();
            GameState.POOL.add_minus_heart(HeroBikeT.position);

            hero_lifes[0].GetComponent<heart_life>().Kill();
            hero_lifes.RemoveAt(0);
        }
    }
    /// <summary>
    /// Moves the heart pickups every frame. Normally they trail the hero as a chain. While the hero
    /// is slow or crashed they circle the hero, except that the front heart flies off, enlarged,
    /// once a life menu is open. With no hearts it may spawn a debug or rewarded extra heart.
    /// </summary>
    void control_hero_lives()
    {
        bool start = true;

        if (hero_get_woman > 0)
        {
            hero_get_woman -= Time.deltaTime;

            // The phase drops by 20 per second and resets to 1 below zero, so a heart burst spawns
            // about every 0.05 s while hero_get_woman lasts.
            hero_get_woman_phase -= Time.deltaTime * 20;
            if (hero_get_woman_phase < 0)
            {
                hero_get_woman_phase = 1;
                GameState.POOL.add_hearts(HeroBikeT.position + new Vector3(0, 0.5f, 0));
            }
        }

        if ((hero_lifes.Count > 0) && Hero)
        {
            for (int i = 0; i < hero_lifes.Count; i++)
            {
                Vector3 target_pos;

                // Height is clamped to 0 to 10 and raised by 0.25. Results above 10 are sent to 0.
                // Example: a hero at y = 5 gives 5.25, while a hero at y = 20 clamps to 10,
                // reaches 10.25 and becomes 0.
                target_pos = new Vector3(Hero.transform.position.x, Mathf.Clamp(Hero.transform.position.y, 0, 10), Hero.transform.position.z) + new Vector3(0, 0.25f, 0);
                if (target_pos.y > 10) { target_pos = new Vector3(target_pos.x, 0, target_pos.z); }

                float spd = GameState.Levels.cur_lvl_speed * 0.5f;
                float scl = 0.8f;

                int from = hero_lifes.Count;
                bool airbox = false;

                // Hearts after the first chase the previous heart at the full level speed, which
                // forms a trailing chain.
                if (i != 0)
                {
                    target_pos = hero_lifes[i - 1].transform.position;
                    spd = GameState.Levels.cur_lvl_speed;
                }

                bool to_ball = false;
                if (Hero_bike.cur_movement_speed < 1) { to_ball = true; }
                // from counts the hearts that will orbit. It drops by one when the hero is down
                // with no shield and either life menu element's status is true, which matches
                // start. That frees heart 0 to fly away.
                if (!Hero.active || !Hero_biker.bike.gameObject.active || Hero_biker.biker_do == biker._biker_do.crash)
                {
                    to_ball = true;
                    if ((GameState.MenuUi.elements.life[1].status == start && Hero_shield_active <= 0) || (GameState.MenuUi.elements.life[0].status == start && Hero_shield_active <= 0))
                    {
                        from--;
                    }
                }

                bool temps_life = false;
                if (to_ball)
                {
                    // The target is computed 10 units to the camera root's left in its own space,
                    // and the second Translate moves the camera back. Speed and scale of 5 push
                    // this heart's scale past the 2 that player_action requires for a tap to
                    // consume it.
                    if (i == 0 && from != hero_lifes.Count && Hero_shield_active <= 0)
                    {
                        temps_life = true;
                        GameState.cam_root.transform.Translate(Vector3.left * 10);
                        if (extra_life && !extra_life_used)
                        {
                            target_pos = GameState.cam_root_s.extralife_root.position;
                        }
                        else
                        {
                            target_pos = new Vector3(GameState.cam_root.transform.position.x, 6, GameState.cam_root.transform.position.z);
                        }
                        GameState.cam_root.transform.Translate(Vector3.left * -10);

                        spd = 5;
                        scl = 5;

                        airbox = true;
                    }
                    else
                    {
                        // Integer division, because both operands are ints. Example: with 3
                        // orbiting hearts the step is 120 degrees, and with 7 it is 51. from
                        // reaches 0 only when a single heart was taken by the branch above, so the
                        // division never sees zero here.
                        float step = 360 / from;
                        // The hearts circle at radius 0.75 and height 1 around the hero, rotating
                        // at 50 degrees per second.
                        target_pos = new Vector3(Hero.transform.position.x, 1.00f, Hero.transform.position.z) + new Vector3(Mathf.Sin((Time.time * 50 + i * step) * Mathf.Deg2Rad), 0, Mathf.Cos((Time.time * 50 + i * step) * Mathf.Deg2Rad)) * 0.75f;
                        spd = 2;
                    }
                }



                float dtt;
                if (temps_life)
                {
                    // The flying heart uses unscaled time so it still moves while the menu slows
                    // the game time scale.
                    dtt = Time.unscaledDeltaTime;
                }
                else
                {
                    dtt = Time.deltaTime;
                }
                // The fraction dt * spd is not capped at 1. Scale eases toward scl at a rate of 3
                // per second on child 0.
                hero_lifes[i].transform.position = Vector3.Lerp(hero_lifes[i].transform.position, target_pos, dtt * spd);
                float sc = hero_lifes[i].transform.GetChild(0).localScale.x;
                sc = Mathf.Lerp(sc, scl, dtt * 3);
                hero_lifes[i].transform.GetChild(0).localScale = new Vector3(sc, sc, sc);
            }
        }
        else
        {
            // With infinite lives, a crash outside the tavern with no shield spawns a replacement
            // heart at the hero.
            if (temp_infinity_lifes && Hero && GameState.Levels.current_mission.GetComponent<mt00_tavern>() == null && Hero_bike.crashed() && Hero_shield_active <= 0)
            {
                GameState.POOL.add_life(Hero.transform.position);
            }
            if (
                    GameState.Ads.RewardedIsReady() && !temp_infinity_lifes && !extra_life
                    && GameState.Player.help.main_game
                    && GameState.Levels.current_mission.GetComponent<mt04_race>() == null//гонка
                    && Hero
                    && GameState.Levels.current_mission.GetComponent<mt00_tavern>() == null
                    && Hero_bike.crashed() && Hero_shield_active <= 0
                    && GameState.MenuUi.elements.dead[1].status == false
                )
            {
                // && binds tighter than ||, so the flight mission needs a score above 24, and the
                // megabomb needs the gun enabled. Example: with max_score 40 the 75% threshold is
                // 30, but any score above 20 already passes.
                if (
                                GameState.Levels.current_mission.GetComponent<mt05_train>() != null
                                || GameState.Levels.current_mission.GetComponent<mt10_flight>() != null && quavevan.decod(current_score) > 24
                                || GameState.Levels.current_mission.GetComponent<mt09_general_skeleton>() != null
                                || quavevan.decod(current_score) > quavevan.decod(max_score) * 0.75f
                                || upgrades.cur_megabomb && GameState.Player.Hero_biker.enable_gun
                                || quavevan.decod(current_score) > 20
                    )
                {

                    // The heart spawns 100 units beyond extralife_root on z. Setting extra_life
                    // stops this offer from repeating on later frames.
                    GameState.POOL.add_life(GameState.cam_root_s.extralife_root.position + new Vector3(0, 0, 100));

                    extra_life = true;
                    extra_life_used = false;
                }
            }
        }
    }

    /// <summary>
    /// Sets the AI flag on the first entry whose GO is B or whose biker's bike is B. Nothing
    /// changes when none matches. switch_biker_AI below does the same.
    /// </summary>
    public void set_AI(GameObject B, bool set_to)
    {
        foreach (_bikers b in bikers)
        {
            if (b.GO == B || b.GO.GetComponent<biker>().bike && b.GO.GetComponent<biker>().bike == B)
            {
                b.AI = set_to;
                break;
            }
        }
    }
    /// <summary>
    /// Returns false both for a non-AI biker and for an object that is not in the list.
    /// </summary>
    public bool get_AI(GameObject B)
    {
        foreach (_bikers b in bikers)
        {
            if (b.GO == B || b.GO.GetComponent<biker>().bike && b.GO.GetComponent<biker>().bike == B)
            {
                return b.AI;
            }
        }
        return false;
    }
    public void switch_biker_AI(GameObject B, bool ai)
    {
        foreach (_bikers b in bikers)
        {
            if (b.GO == B || b.GO.GetComponent<biker>().bike && b.GO.GetComponent<biker>().bike == B)
            {
                b.AI = ai;
                break;
            }
        }
    }
    /// <summary>
    /// Runs every frame from Update. It destroys player-side bikers left behind, prunes dead
    /// entries, adds up crash time and reacts to the hero's crash thresholds. It also steers AI
    /// bikers toward the way line and restarts AI bikers that have been down for more than 1.5 s.
    /// </summary>
    void control_bikers()
    {
        for (int bi = 0; bi < bikers.Count; bi++)
        {
            if (bikers[bi].GO && Hero != bikers[bi].GO && !bikers[bi].AI && Hero)
            {
                // Bikers more than 10 units behind the hero on x are destroyed together with their
                // ball and bike. This applies only to entries that are neither AI nor the hero.
                if (Hero.transform.position.x > bikers[bi].GO.transform.position.x + 10)
                {
                    biker b = bikers[bi].GO.GetComponent<biker>();

                    if (b.phus_ball)
                    {
                        Destroy(b.phus_ball);
                    }
                    if (b.bike)
                    {
                        Destroy(b.bike);
                    }

                    Destroy(bikers[bi].GO);
                }
            }
        }
        // Destroyed entries are removed. Destroyed objects compare as null only after the frame
        // ends, so removals happen on following frames.
        for (int bi = 0; bi < bikers.Count; bi++)
        {
            if (!bikers[bi].GO)
            {
                bikers.RemoveAt(bi);
                bi--;
            }
        }
        for (int i = 0; i < bikers.Count; i++)
        {
            biker b = bikers[i].GO.GetComponent<biker>();
            bike b_bike;

            if (Hero == bikers[i].GO && b.bike)
            {
                b_bike = b.bike.GetComponent<bike>();
                // The hero's bike is set to god mode exactly when its entry is AI-controlled.
                b_bike.god = bikers[i].AI;
            }

            // Each threshold below fires only on the frame crash_timer first passes it, because
            // the old value must still be at or below it.
            float old_timer = bikers[i].crash_timer;

            if (!bikers[i].GO.active || !b.bike.gameObject.active || b.biker_do == biker._biker_do.crash)
            {
                bikers[i].crash_timer += Time.deltaTime;
            }
            if (!bikers[i].AI && bikers[i].GO == Hero && Hero_shield_active <= 0)
            {
                // With no hearts left, after 1.25 s the hero is restarted at once in a race or
                // during the tutorial. Otherwise the dead screen opens.
                if (bikers[i].crash_timer > 1.25f && old_timer <= 1.25f && hero_lifes.Count == 0)
                {
                    if (
                            GameState.Levels.current_mission != null && GameState.Levels.current_mission.GetComponent<mt04_race>() != null
                            || !GameState.Player.help.main_game
                        )
                    {
                        crash_restart(Hero, false);
                    }
                    else
                    {
                        GameState.MenuUi.open_dead_screen();
                    }
                }
                // With hearts left, the life screen opens after 0.75 s.
                if (bikers[i].crash_timer > 0.75f && old_timer <= 0.75f && hero_lifes.Count > 0)
                {
                    GameState.MenuUi.open_life_screen();
                }
            }



            if (bikers[i].AI)
            {
                if (b.biker_do != biker._biker_do.crash)
                {
                    bike b3 = b.bike.GetComponent<bike>();
                    if (b.bike && b3.movement_enable && bikers[i].GO.transform.parent == b3.hero_place.transform)
                    {
                        // Aims at the way point 2.5 units plus cur_speed_UP ahead. The angle flips
                        // to -45 toward larger z or to 45 toward smaller z only outside a 0.25
                        // dead zone. Otherwise the previous angle is kept.
                        Vector3 target_position = quavevan.way_V3_by_X(bikers[i].GO.transform.position.x + 2.5f + b3.cur_speed_UP);
                        float old_movement_angle = b3.movement_angle;

                        if (target_position.z - 0.25f > bikers[i].GO.transform.position.z)
                        {
                            b3.movement_angle = -45;
                        }
                        if (target_position.z + 0.25f < bikers[i].GO.transform.position.z)
                        {
                            b3.movement_angle = 45;
                        }

                        // Once the water border is active, bikers within 1.5 of either border are
                        // turned back inward, overriding the way target.
                        if (GameState.Levels.water_border_phase > 0.1f)
                        {
                            if (bikers[i].GO.transform.position.z > GameState.Levels.water_border - 1.5f)
                            {
                                b3.movement_angle = 45;
                            }
                            if (bikers[i].GO.transform.position.z < -GameState.Levels.water_border + 1.5f)
                            {
                                b3.movement_angle = -45;
                            }
                        }

                        // A turn sound plays only when the angle actually changed this frame. The
                        // oil sound is used while the bike has instability.
                        if (old_movement_angle != b3.movement_angle)
                        {
                            if (b3.instability > 0)
                            {
                                GameState.Audio.play_rnd(GameState.Audio.BIKE.oil);
                            }
                            else
                            {
                                GameState.Audio.play_rnd(GameState.Audio.BIKE.turn_moto);
                            }
                        }
                    }
                }
                if (bikers[i].crash_timer > 1.5f)
                {
                    crash_restart(bikers[i].GO, false);
                }



            }

        }
    }

    void control_hero()
    {
        if (Hero)
        {
            if (Input.GetKeyDown("up") && GameState.Player.temp_hotkeys)
            {
                Hero_bike.speed_UP = 1;
            }
            if (Input.GetKeyDown("down") && GameState.Player.temp_hotkeys)
            {
                Hero_bike.speed_UP = -1;
            }
        }
    }

    /// <summary>
    /// Detaches the hero from its parent at unit scale and switches it to riding before biker2bike
    /// mounts it.
    /// </summary>
    public void player_to_bike()
    {
        Hero.transform.parent = null;
        Hero.transform.localScale = new Vector3(1, 1, 1);

        Hero_biker.biker_do = biker._biker_do.ride_bike;

        Hero.GetComponent<Animation>().Play("on_bike_stay");

        Hero_biker.biker2bike();

    }

    /// <summary>
    /// Copies the current zone as it is, in encoded form, and saves it.
    /// </summary>
    public void set_checkpoint()
    {
        checkpoint_zone = current_zone;
        checkpoint_zone_part = current_zone_part;
        GameState.SaveLoad.save_checkpoint();
    }
    /// <summary>
    /// Starts a run from the tavern. It resets the per-run stats, meteor timers, upgrades, mission
    /// count, start zone and current score. It then opens the wheel of fortune, starts riding
    /// straight away or, when starting from a race after the tutorial, hands off to the next
    /// mission without control.
    /// </summary>
    public void leave_tavern_go()
    {
        if (!GameState.Levels.start_from_race || !GameState.Player.help.main_game)//в гонке не откатывается
        {
            GameState.MenuUi.open_game();
        }

        // The stats are stored encoded, so zero is written through quavevan.cod as well.
        cur_stat.stars = quavevan.cod(0);
        cur_stat.skulls = quavevan.cod(0);
        cur_stat.bad = quavevan.cod(0);
        cur_stat.good = quavevan.cod(0);

        GameState.Levels.first_GR = true;

        if (!GameState.Levels.start_from_race || !GameState.Player.help.main_game)
        {
        }
        else
        {
            GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_up);
        }

        // Float overloads of Random.Range, so the meteor timers are any value between 10 and 20
        // seconds and between 2 and 10 seconds.
        GameState.Levels.meteor_wait_timer = Random.Range(10f, 20f);
        GameState.Levels.meteor_attak_timer = Random.Range(2f, 10f);

        set_upgrades();

        GameState.Levels.cur_finished_mission_count = 0;

        start_zone = checkpoint_zone;
        start_zone_part = checkpoint_zone_part;

        current_score = quavevan.cod(0);

        // Without the roulette upgrade a stored wheel-of-fortune start is cleared and saved, so it
        // cannot trigger later.
        if (!GameState.Player.upgrades.roulette)
        {
            GameState.Levels.start_from_wheel_of_fortune = false;
            GameState.SaveLoad.save_start_from();
        }

        if (!GameState.Levels.start_from_race || !GameState.Player.help.main_game)
        {
            if (GameState.Player.upgrades.roulette && GameState.Levels.start_from_wheel_of_fortune && GameState.Player.help.main_game)//wof
            {
                GameState.ZoneLabels.hide_panel();

                GameState.MenuUi.open_elements(GameState.MenuUi.elements.wheel_of_fortune);
                GameState.POOL.hide_maincontrol();

                controlable = false;
            }
            else
            {
                // The normal start sets the bike moving at -45 degrees with speed_UP 1, points the
                // camera at the hero, advances the mission and resets the airbox.
                GameState.PhotoCam.prepare_shot("on_start");

                Hero_bike.movement_enable = true;
                Hero_bike.movement_angle = -45;
                Hero_bike.speed_UP = 1;
                Hero_bike.cur_movement_angle = 0;

                controlable = true;

                GameState.cam_root_s.look_at = my_camera._look_at.Hero;

                GameState.Levels.next_mission(false);

                GameState.Levels.airbox("reset");
            }
        }
        else
        {
            controlable = false;

            GameState.Levels.next_mission(false);
        }
        if (GameState.Levels.start_from_race)
        {
            GameState.MenuUi.elements_close_all();
        }
        Hero_biker.biker_do = biker._biker_do.ride_bike;
    }
    /// <summary>
    /// Clears the skin latch so check_new_skins_enable can fire again on the next tavern visit,
    /// then starts the run.
    /// </summary>
    public void leave_tavern()
    {
        GameState.ZoneProgress.set_zp();

        GameState.MenuUi.clear_plane_girl();

        new_skins_enable = false;

        if (GameState.Levels.start_from_race && GameState.Player.help.main_game)
        {
            GameState.ZoneLabels.hide_panel();
        }

        leave_tavern_go();
    }
    /// <summary>
    /// The player declined the rewarded heart. Both extra-life flags are reset, the front heart is
    /// destroyed and the dead screen opens.
    /// </summary>
    public void no_extra_life()
    {
        GameState.MenuUi.clear_plane_girl();
        extra_life = false;
        extra_life_used = false;
        destroy_life();

        GameState.MenuUi.open_dead_screen();
    }
    /// <summary>
    /// Reward for the extra-life ad. It restores normal time, consumes the front heart, restarts
    /// the hero without a shield and restores the gun state from before the crash. hero_lifes must
    /// not be empty, because RemoveAt(0) throws on an empty list.
    /// </summary>
    public void add_extra_life()
    {
        GameState.ANAL.ad_rewarded("extralife");
        GameState.MenuUi.time_scale = 1;

        hero_lifes[0].GetComponent<heart_life>().Kill();
        hero_lifes.RemoveAt(0);

        GameState.MenuUi.open_game();
        crash_restart(Hero, false);

        GameState.MenuUi.clear_plane_girl();

        GameState.Player.Hero_biker.enable_gun = GameState.Player.Hero_biker.old_enable_gun;

        extra_life_used = true;

        GameState.Audio.play_speed(GameState.Audio.SPECIAL.take_airbox, 1.5f);
    }
    /// <summary>
    /// Saves a race start, then pulses press for the current frame.
    /// </summary>
    public void restart_race4ad()
    {
        GameState.ANAL.ad_rewarded("restart_race");
        GameState.Levels.start_from_race = true;
        GameState.SaveLoad.save_start_from();

        GameState.Player.press_this();
    }

    /// <summary>
    /// Tap handler. While alive it toggles the steering angle, or re-enables movement after a stop.
    /// While down it lets an enlarged front heart be consumed to respawn. It also hides the boom
    /// arrow once child 1's x passes 2.4.
    /// </summary>
    public void player_action()
    {
        if (Hero && controlable && !GameState.MenuUi.pause)
        {
            if (boom_arrow.active == false && shot_target.gameObject.active == false)
            {
                if (Hero_biker.biker_do == biker._biker_do.stay)
                {
                    Hero_biker.biker_do = biker._biker_do.ride_bike;
                }

                if (!Hero_bike.crashed())
                {
                    if (Hero_bike.movement_enable == true)
                    {
                        bool wal = false;
                        // No turn is made while the front or back hit reports an object named
                        // wall.
                        if (Hero_bike.hit_F.transform && Hero_bike.hit_F.transform.name == "wall"
                            || Hero_bike.hit_B.transform && Hero_bike.hit_B.transform.name == "wall")
                        {
                            wal = true;
                        }

                        if (!wal)
                        {

                            if (GameState.Player.Hero_bike.instability > 0)
                            {
                                GameState.Audio.play_rnd(GameState.Audio.BIKE.oil);
                            }
                            else
                            {
                                GameState.Audio.play_rnd(GameState.Audio.BIKE.turn_moto);
                            }

                            Hero_bike.set_autodrift(false);

                            // Alternates between the two headings. -45 plus 90 gives 45, and 45
                            // plus 90 gives 135, which wraps back to -45.
                            Hero_bike.movement_angle += 90;
                            if (Hero_bike.movement_angle > 45)
                            {
                                Hero_bike.movement_angle = -45;
                            }
                        }
                    }
                    else
                    {
                        Hero_bike.movement_enable = true;
                        Hero_bike.on_land_cof = 0;
                    }
                }



                if (!Hero.active || !Hero_bike.gameObject.active || Hero_biker.biker_do == biker._biker_do.crash)
                {
                    if (hero_lifes.Count > 0)//попытка выбить крест
                    {
                        Vector3 scl = hero_lifes[0].transform.GetChild(0).transform.localScale;
                        // A scale above 2 is reached only by the heart that control_hero_lives
                        // sends away enlarged. The dead screen must be closed and life element 0
                        // open.
                        if (scl.x > 2 && GameState.MenuUi.elements.dead[1].status == false && GameState.MenuUi.elements.life[0].status == true)
                        {
                            GameState.MenuUi.time_scale = 1;
                            GameState.Audio.play_speed(GameState.Audio.SPECIAL.take_airbox, 1.5f);

                            hero_lifes[0].GetComponent<heart_life>().Kill();
                            hero_lifes.RemoveAt(0);

                            GameState.MenuUi.open_game();
                            crash_restart(Hero, false);

                            GameState.MenuUi.clear_plane_girl();
                        }
                    }
                }


            }

            if (boom_arrow.active == true && boom_arrow.transform.GetChild(1).localPosition.x > 2.4f)
            {
                boom_arrow.active = false;
            }
        }

    }

    /// <summary>
    /// Removes the first bikers entry whose GO is the hero's bike, destroys the hero and its bike,
    /// and nulls Hero at once because Destroy takes effect only later. Levels.check_hero is then
    /// asked to provide a hero.
    /// </summary>
    public void reload_hero()
    {
        if (Hero)
        {
            for (int i = 0; i < bikers.Count; i++)
            {
                if (bikers[i].GO == Hero.GetComponent<biker>().bike)
                {
                    bikers.RemoveAt(i);
                    break;
                }
            }

            GameObject LBK = Hero.GetComponent<biker>().bike;

            Destroy(Hero);
            Destroy(LBK);

            Hero = null;
        }

        GameState.Levels.check_hero();
    }
    /// <summary>
    /// Respawns a crashed biker. It zeroes its crash timer, picks a position by mission and sets
    /// the spawn height by bike type and shield. It then resets physics and heading, attaches a
    /// parachute when needed, repositions boat waves and restarts lava. today_is_mission3 marks
    /// that a position has already been chosen, so later rules are skipped.
    /// </summary>
    public void crash_restart(GameObject _biker, bool shield_on)
    {
        foreach (_bikers b in bikers)
        {
            if (b.GO == _biker)
            {
                b.crash_timer = 0;
                break;
            }
        }

        _biker.active = true;
        biker b_biker = _biker.GetComponent<biker>();
        bike b_bike = b_biker.bike.GetComponent<bike>();
        b_bike.show_meshs(true);

        float pos_x = _biker.transform.position.x;
        // The hero respawns from the camera root's x instead of its own, and any parachute clone
        // still under it is destroyed.
        if (_biker == Hero)
        {
            Transform LParasuit = Hero.transform.Find("parasuit(Clone)");
            if (LParasuit) Destroy(LParasuit.gameObject);

            pos_x = GameState.cam_root.transform.position.x;
        }

        Vector3 pos = new Vector3();

        bool today_is_mission3 = false;
        if (
            GameState.Levels.current_mission != null && GameState.Levels.current_mission.GetComponent<mt09_general_skeleton>() != null && !today_is_mission3)
        {
            float boss_x = GameState.POOL.general.transform.position.x;
            // Inside the general's zone, from 10 before to 7 after the boss, the spawn moves to 7
            // past the boss. With the sword low, z goes 2.5 to its far side. Example: a sword at z
            // = 0.3 gives -2.2, and one at z = -0.3 gives 2.2.
            if (pos_x > boss_x - 10 && pos_x < boss_x + 7)
            {
                pos_x = boss_x + 7;
            }
            today_is_mission3 = true;
            pos = quavevan.way_V3_by_X(pos_x + 2);
            if (GameState.POOL.general.sword.transform.position.y < 50)
            {
                pos = new Vector3(pos.x, pos.y, GameState.POOL.general.sword.transform.position.z + Mathf.Clamp(-GameState.POOL.general.sword.transform.position.z * 1000, -1, 1) * 2.5f);
            }
        }
        bool plane_landing = false;
        // In the flight mission at change_zone_progress 1 the respawn is at the hangar, with
        // plane_landing set so the bike starts on the ground.
        if (
            GameState.Levels.current_mission != null && GameState.Levels.current_mission.GetComponent<mt10_flight>() != null && !today_is_mission3
            && GameState.Levels.current_mission.GetComponent<mt10_flight>().change_zone_progress == 1
            )
        {
            pos = GameState.POOL.flight_mission_angar.transform.position;
            plane_landing = true;
            today_is_mission3 = true;
        }
        if (GameState.Levels.current_mission != null && GameState.Levels.current_mission.GetComponent<mt03_trick>() != null && !today_is_mission3)
        {
            mt03_trick MT03 = GameState.Levels.current_mission.GetComponent<mt03_trick>();
            if (MT03.save_x > 1)
            {
                pos = new Vector3(MT03.save_x, 0, 0);
                today_is_mission3 = true;
            }
        }

        if (!today_is_mission3)
        {
            gr_pointers_turn_ground[] GRPTG = FindObjectsOfType<gr_pointers_turn_ground>();
            bool start_mask = false;
            if (GRPTG.Length > 0)
            {
                for (int i = 0; i < GRPTG.Length; i++)
                {
                    // The first turn marker found within 15 units on x decides the spot: 5 before
                    // it if it has not turned yet, 12.5 after it if it has.
                    if (Mathf.Abs(GRPTG[i].transform.position.x - pos_x) < 15)
                    {
                        if (GRPTG[i].turned == false)
                        {
                            pos = new Vector3(GRPTG[i].transform.position.x - 5, 0, 0);
                        }
                        else
                        {
                            pos = new Vector3(GRPTG[i].transform.position.x + 12.5f, 0, 0);
                        }
                        today_is_mission3 = true;
                        start_mask = true;
                        break;
                    }
                }
            }
            // Only this fallback leaves today_is_mission3 unset, so the race and previous-trick
            // rules below apply only to it.
            if (!start_mask)
            {
                pos = quavevan.way_V3_by_X(pos_x + 2);
            }
        }

        if (GameState.Levels.current_mission != null && !today_is_mission3)
        {
            mt04_race MT04 = GameState.Levels.current_mission.GetComponent<mt04_race>();
            // In a race the respawn is kept at least 4 units before last_ground_X.
            if (MT04 != null && pos_x > MT04.last_ground_X - 4)
            {
                pos = quavevan.way_V3_by_X(MT04.last_ground_X - 4);
                today_is_mission3 = true;
            }
        }

        if (GameState.Levels.last_mission != null && GameState.Levels.last_mission.GetComponent<mt03_trick>() != null && !today_is_mission3)
        {
            mt03_trick MT03 = GameState.Levels.last_mission.GetComponent<mt03_trick>();
            if (MT03.save_x > 1 && pos.x < MT03.save_x)
            {
                pos = quavevan.way_V3_by_X(MT03.save_x);
                today_is_mission3 = true;
            }
        }

        // The way's z two units ahead chooses the starting heading. The bike faces 45 when it is
        // above that z and -45 otherwise, so it heads toward the line.
        float pos2_z = quavevan.way_V3_by_X(pos.x + 2).z;

        b_bike.gameObject.active = true;
        // Air bikes start on the ground with a full cooldown. Shielded restarts drop from 500 with
        // the shield effect at ground level. Normal restarts start at 5 for the parachute, and
        // plane landings start at 0.
        if (b_bike.Ttype == bike._Ttype.air)
        {
            b_bike.transform.position = new Vector3(pos.x, 0, pos.z);

            b_bike.god_culldown = 1;
            b_bike.culldown_color = Color.white;
        }
        else if (shield_on)
        {
            b_bike.transform.position = new Vector3(pos.x, 500, pos.z);
            GameState.POOL.shield_restart.active = false;
            GameState.POOL.shield_restart.transform.position = new Vector3(pos.x, 0, pos.z);
            GameState.POOL.shield_restart.active = true;
        }
        else if (!plane_landing)
        {
            b_bike.transform.position = new Vector3(pos.x, 5, pos.z);
        }
        else
        {
            b_bike.transform.position = new Vector3(pos.x, 0, pos.z);
        }

        b_bike.transform.localScale = new Vector3(GameState.Player.bikers_scale, GameState.Player.bikers_scale, GameState.Player.bikers_scale) * b_biker.b_scale;



        // Velocities are zeroed, and the collider becomes a kinematic trigger until the bike logic
        // takes over.
        b_bike.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
        b_bike.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);

        b_bike.jump = 0;
        b_bike.movement_enable = true;
        b_bike.GetComponent<Collider>().enabled = true;
        b_bike.GetComponent<Collider>().isTrigger = true;
        b_bike.GetComponent<Rigidbody>().isKinematic = true;
        b_biker.biker_velocity = new Vector3();

        b_biker.biker2bike();



        b_bike.cur_movement_speed = 0;

        b_bike.movement_angle = -45;
        if (pos.z > pos2_z) { b_bike.movement_angle = 45; }
        b_bike.cur_movement_angle = b_bike.movement_angle;

        b_biker.biker_do = biker._biker_do.ride_bike;

        // Any old parachute is returned to the pool first. A new one is attached only for non-air
        // bikes restarted without a shield, offset 0.25 back.
        if (b_bike.parachute != null)
        {
            GameState.POOL.clear_parasuit(b_bike.parachute);
            b_bike.parachute = null;
        }
        if (!shield_on && b_bike.Ttype != bike._Ttype.air)
        {
            b_bike.parachute = GameState.POOL.get_parasuit();
            b_bike.parachute.transform.position = b_bike.transform.position;
            b_bike.parachute.transform.parent = b_bike.transform;
            b_bike.parachute.transform.localPosition -= new Vector3(0.25f, 0, 0);

            if (_biker == Hero) { GameState.POOL.add_plane_shadow(new Vector3(HeroBikeT.position.x, 0, HeroBikeT.position.z), Random.Range(0, 360)); }
        }

        b_bike.transform.eulerAngles = new Vector3(0f, b_bike.cur_movement_angle, 0f);

        b_bike.instability_timer = 0;

        if (b_bike.Ttype == bike._Ttype.water)
        {
            // Resets nine boat wave entries to the bike's position and a quarter of its heading,
            // so boat_wave needs at least nine elements.
            for (int i = 0; i < 9; i++)
            {
                b_bike.boat_wave[i].POS = new Vector3(b_bike.transform.position.x, -0.25f, b_bike.transform.position.z);
                b_bike.boat_wave[i].GO.transform.position = b_bike.boat_wave[i].POS;

                b_bike.boat_wave[i].ang = b_bike.cur_movement_angle * 0.25f;
                b_bike.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, b_bike.boat_wave[i].ang, 0f);
            }
        }

        //возврат в лаву
        if (GameState.Levels.current_mission != null && GameState.Levels.current_mission.GetComponent<mt07_lava>())
        {
            mt07_lava L07 = GameState.Levels.current_mission.GetComponent<mt07_lava>();

            // An unfinished lava run restarts its timer and depth two units past the spawn and
            // moves the lava object back to x = -50. A finished one advances to the next mission.
            if (!L07.lava_end)
            {
                GameState.Audio.play(GameState.Audio.LAVA.start);
                L07.ASLavaLoop.volume = 0;
                L07.to_hero_depth = 0;
                L07.reset_delta();
                L07.lava_timer_cur = L07.lava_timer;

                L07.X_start = pos.x + 2;

                GameState.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50f, 0, 0);

                GameState.POOL.clear_short_boost("near_hero");

                GameState.POOL.hide_all_bomb_drop_place();
            }
            else
            {
                GameState.Levels.next_mission(false);
            }
        }

    }

    /// <summary>
    /// Number of unlocked skins minus one, capped to the last heroism index. Example: 3 unlocked
    /// with 5 entries gives 2, 8 unlocked gives 4, and none unlocked gives -1.
    /// </summary>
    public int get_cur_heroism_score()
    {
        int ret = -1;
        foreach (player._skin a in GameState.Player.skins_SHOP)
        {
            if (a.status)
            {
                ret++;
            }
        }
        if (ret > GameState.Player.heroism.Count - 1)
        {
            ret = GameState.Player.heroism.Count - 1;
        }
        return ret;
    }

    /// <summary>
    /// Picks a random locked skin the player can afford in crowns and saves its skins_SHOP index as
    /// the race opponent. When there is no candidate it falls back to 0.
    /// </summary>
    public void get_race_opponent()
    {
        List<player._skin> a = new List<player._skin>();
        foreach (player._skin B in GameState.Player.skins_SHOP)
        {
            if (!B.status && B.crowns <= quavevan.decod(GameState.Player.crown_count))
            {
                a.Add(B);
            }
        }
        GameState.Levels.start_from_race_npc = 0;
        if (a.Count > 0)
        {
            GameState.Levels.start_from_race_npc = GameState.Player.skins_SHOP.IndexOf(a[Random.Range(0, a.Count)]);
        }

        GameState.SaveLoad.save_opponent();
    }


    /// <summary>
    /// Clears both flags on GameState.Player without saving. The music mute then follows this
    /// component's enable_music, so music ends muted when GameState.Player is this component.
    /// </summary>
    public void mute_game()
    {
        GameState.Player.enable_sound = false;
        GameState.Player.enable_music = false;
        if (enable_music)
        {
            GameState.Audio.MUSIC.musicSource.mute = false;
        }
        else
        {
            GameState.Audio.MUSIC.musicSource.mute = true;
        }
    }
    /// <summary>
    /// Restores both flags from the stored settings read with load_bool, then sets the music mute
    /// from enable_music.
    /// </summary>
    public void unmute_game()
    {

        GameState.Player.enable_sound = GameState.SaveLoad.load_bool("enable_sound");
        GameState.Player.enable_music = GameState.SaveLoad.load_bool("enable_music");
        if (enable_music)
        {
            GameState.Audio.MUSIC.musicSource.mute = false;
        }
        else
        {
            GameState.Audio.MUSIC.musicSource.mute = true;
        }
    }
    public enum weapon_type { pistol, uzi, shotgun, bomb }
}
