/*
 * Runs the lava mission. Once the hero passes X_start, a countdown runs while a lava wall chases
 * the hero, its closeness held in to_hero_depth; boosting pushes it back and riding without a
 * boost lets it creep in. Each frame Update turns the chosen lava speed into delta, integrates
 * delta into to_hero_depth, places the lava object using the lava_progress curve, sets the loop
 * volume and applies a hit when depth passes 1. When the timer runs out, or the hero is 30 units
 * past X_start with shallow lava, lava_end makes the lava recede, and reaching depth 0 completes
 * the mission. AfterLoad places a short boost, or in bomb_mod a bomb drop place, 7.5 units behind
 * the build frontier.
 */
using UnityEngine;
using UnityEngine.UI;

public class mt07_lava : MonoBehaviour
{
    public AudioSource ASLavaLoop;
    public GameObject GR_land_start;
    public GameObject[] GR_land;

    public _start_angle start_cam_angle;
    public enum _start_angle { Deg0, Deg90, Deg180, Deg270, random }
    public float hold_affect;

    public float to_hero_depth;

    internal bool AU_start_lava;
    public AnimationCurve lava_progress;

    internal float X_start;
    internal float delta;
    internal bool lava_end;
    public float lava_timer = 20;
    public float lava_timer_cur = 20;

    public bool bomb_mod;

    public void reset_delta()
    {
        // delta eases down from this starting value, so the lava surges in quickly before settling
        // at its target speed.
        delta = 3.5f;
    }


    void Start()
    {
        ASLavaLoop.volume = 0;
        reset_delta();

        int zone = quavevan.decod(GameState.Player.checkpoint_zone);
        // The time limit grows 5 s per decoded zone and caps at 30, e.g. zone 2 gives 20 s and
        // zone 4 or higher gives 30 s.
        lava_timer = 10 + zone * 5;
        if (lava_timer > 30) lava_timer = 30;
        lava_timer_cur = lava_timer;

        if (!GameState.Levels.last_mission)
        {
            GameState.Levels.clear_levels();

            float angle = (Random.Range(0, 4) * 90);
            if (start_cam_angle != mt07_lava._start_angle.random)
            {
                string angle_str = start_cam_angle.ToString().Replace("Deg", string.Empty);
                angle = int.Parse(angle_str);
            }

            GameState.cam_root_s.cam_2_angle(angle);
        }

        GameState.POOL.lava_mission_lavaGO.active = true;

        // The lava is parked far back until Update starts positioning it.
        GameState.POOL.lava_mission_lavaGO.transform.position = new Vector3(-50, 0, 0);
        bomb_mod = false;
        // bomb_mod needs more than two finished missions, a coin flip and a camera angle of 0 or
        // 180.
        if (GameState.Levels.cur_finished_mission_count > 2)
        {
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                if (GameState.cam_root_s.camera_ang == 0 || GameState.cam_root_s.camera_ang == 180)
                {
                    bomb_mod = true;
                }
            }
        }

    }

    void ind_set_time()
    {
        int mins_o = (int)(lava_timer_cur / 60);
        // Seconds within the minute are zero-padded, e.g. 65.7 s gives 1 and 5, shown as 1:05.
        string seks_s = ((int)lava_timer_cur - (mins_o * 60)).ToString();
        if (seks_s.Length == 1)
        {
            seks_s = "0" + seks_s;
        }

        GameState.MenuUi.elements.indicators[1].GetComponent<Text>().text = mins_o + ":" + seks_s;
    }

    public void AfterLoad()
    {
        if (X_start > 1)
        {
            // Acts only once X_start is set and the frontier is more than 15 units past it. The
            // item goes 7.5 units behind the frontier.
            if (GameState.Levels.ground_build_x - 15 > X_start)
            {
                if (bomb_mod)
                {
                    GameState.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(GameState.Levels.ground_build_x - 7.5f), 180);
                }
                else
                {
                    GameState.POOL.add_short_boost(quavevan.way_V3_by_X(GameState.Levels.ground_build_x - 7.5f), false);
                }
            }
        }
    }
    // Update is called once per frame

    void Update()
    {
        // Kept so a change of lava_end during this frame plays the end sound once, at the bottom
        // of Update.
        bool was_lava_end = lava_end;
        // Loop pitch follows game speed, so slow motion also slows the sound.
        ASLavaLoop.pitch = Time.timeScale;
        if (GameState.Player.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace))
        {
            lava_timer_cur = 0;
        }

        if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x)
            if (GameState.Levels.Load_List.Count == 0)
            {
                // X_start is taken from the frontier when the first tile is enqueued; later tiles
                // leave it alone while it stays above 1.
                if (X_start < 1)
                {
                    X_start = GameState.Levels.ground_build_x;

                }
                GameState.Levels.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
            }

        if (GameState.Player.HeroBikeT)
        {
            if (X_start > 1)
            {
                if (GameState.Player.HeroBikeT.position.x > X_start)
                {
                    // A hero above y 500 skips the lava logic entirely.
                    if (GameState.Player.HeroBikeT.position.y < 500)
                    {
                        if (!AU_start_lava)
                        {
                            GameState.PhotoCam.prepare_shot("lava_start");
                            GameState.Audio.play(GameState.Audio.LAVA.start);
                            AU_start_lava = true;
                        }

                        if (!GameState.MenuUi.pause)
                        {
                            GameState.MenuUi.elements.indicators[1].status = true;
                            GameState.MenuUi.elements.indicators[1].gameObject.active = true;
                        }

                        // Default speed while the hero is crashed, so the lava keeps advancing.
                        float lava_speed = 0.35f;

                        if (!GameState.Player.Hero_bike.crashed())
                        {
                            ind_set_time();
                            if (lava_timer_cur > 0)
                            {
                                lava_timer_cur -= Time.deltaTime;
                            }
                            else
                            {
                                lava_timer_cur = 0;
                                lava_end = true;
                            }

                            if (GameState.Player.Hero_bike.speed_UP > 0)
                            {
                                // Boosting gives a negative speed, e.g. cur_speed_UP 1 gives -0.4,
                                // so the lava falls back. Without a boost the lava creeps in at
                                // 0.05.
                                lava_speed = -0.4f * GameState.Player.Hero_bike.cur_speed_UP;
                            }
                            else
                            {
                                lava_speed = 0.05f;

                            }
                        }

                        if (lava_end)
                        {
                            // After the end the lava always recedes, overriding both the boost
                            // speed and the crash speed.
                            lava_speed = -0.3f;
                        }

                        delta = Mathf.Lerp(delta, lava_speed, Time.deltaTime * 5);

                        // delta is depth per second, and depth stays between 0 and 1.5.
                        to_hero_depth = Mathf.Clamp(to_hero_depth + delta * Time.deltaTime, 0, 1.5f);

                        if (hold_affect > 0)
                        {
                            hold_affect -= Time.deltaTime;
                            // hold_affect is set from outside. It counts down and pulls depth back
                            // harder while it is large.
                            to_hero_depth = Mathf.Clamp(to_hero_depth - Time.deltaTime * hold_affect*0.55f, 0, 1.5f);
                        }

                        // Volume is zero up to depth 0.4, then rises, and eases off past 1. E.g.
                        // depth 0.9 gives 0.2, halved to 0.1; depth 1.5 gives 0.44 - 0.375 =
                        // 0.065, halved to about 0.03.
                        if (GameState.Player.enable_sound)
                            ASLavaLoop.volume = Mathf.Clamp01((to_hero_depth - 0.4f) * 0.4f -
                                            Mathf.Clamp01((to_hero_depth - 1f) * 0.75f))*0.5f;
                        else
                            ASLavaLoop.volume = 0;


                        // Being 30 units past X_start with shallow lava ends the lava early. The
                        // mission completes only when the receding lava reaches depth 0.
                        if (GameState.Player.HeroBikeT.position.x - 30 > X_start)
                        {
                            if (to_hero_depth < 0.45f)
                            {
                                lava_end = true;
                                if (to_hero_depth <= 0)
                                {
                                    GameState.POOL.lava_mission_lavaGO.active = false;
                                    GameState.Audio.play(GameState.Audio.SPECIAL.take_airbox);
                                    quavevan.add_cur_score("pass_lava");
                                    GameState.MenuUi.elements.indicators[1].gameObject.active = false;
                                    GameState.POOL.hide_all_bomb_drop_place();
                                    GameState.Player.flight_checkpoint_timer = 0.5f;
                                    GameState.Player.check_checkpoint_type = player._CPtype.flight;
                                    GameState.Levels.next_mission(false);
                                }
                            }
                        }

                        float add_pos;
                        // The curve maps depth to the lava's x offset from the hero. The position
                        // is capped 13 units ahead of the camera.
                        add_pos = GameState.Player.HeroBikeT.position.x + lava_progress.Evaluate(to_hero_depth);
                        if (add_pos > GameState.cam_root.transform.position.x + 13)
                        {
                            add_pos = GameState.cam_root.transform.position.x + 13;
                        }
                        GameState.POOL.lava_mission_lavaGO.transform.position =
                            new Vector3(add_pos, 0, 0);



                        if (to_hero_depth > 1 && !GameState.Player.Hero_bike.crashed())
                        {
                            // Resetting to 0.99 gives one hit per crossing of 1 and leaves the
                            // hero just inside the threshold.
                            to_hero_depth = 0.99f;
                            GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0, 0.5f, 0));

                            // With a life or a running god cooldown, the hero is boosted away from
                            // the lava. A life is taken only when no cooldown is running, and the
                            // cooldown is then clamped to 0.3–1 or set to 1. With neither, the
                            // bike crashes.
                            if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
                            {
                                GameState.Player.Hero_bike.speed_UP = 1; // speed up to over lava
                                GameState.Player.Hero_bike.cur_speed_UP = 1; // speed up to over lava

                                if (GameState.Player.Hero_bike.god_culldown <= 0)
                                {
                                    GameState.Player.destroy_life();
                                }

                                if (GameState.Player.Hero_bike.god_culldown > 0)
                                {
                                    GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1);
                                }
                                else
                                {
                                    GameState.Player.Hero_bike.god_culldown = 1;
                                }
                            }
                            else
                            {
                                GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
                            }
                        }
                    }
                }
            }
        }
        if (was_lava_end != lava_end) GameState.Audio.play(GameState.Audio.LAVA.end);
    }
}
