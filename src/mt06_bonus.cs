/*
 * Runs a bonus mission. While a speed-up fire effect is showing, a circular progress indicator
 * fills from cur_wall against need_wall. Once the bar is full and the hero is boosting, the bonus
 * is awarded, walls around the hero are cleared and the mission is held open for two seconds.
 * After the hero passes start_x with no active speed-up fire and that hold has run out, the
 * indicator is reset and the next mission starts. The level builder is kept supplied with one
 * random ground tile at a time.
 */
using System.Collections.Generic;
using UnityEngine;

public class mt06_bonus : MonoBehaviour
{
    public GameObject[] GR_land;
    float HEROx;
    /// <summary>
    /// Counter toward need_wall; this class only clamps and reads it.
    /// </summary>
    internal float cur_wall;
    public float need_wall = 15;

    public _start_angle start_cam_angle;
    public enum _start_angle { Deg0, Deg90, Deg180, Deg270, random }
    internal float start_x;
    float wait_timer = 1;
    float win_timer;

    void Start()
    {
        if (!GameState.Levels.last_mission)
        {
            GameState.Levels.clear_levels();

            // Integer Random.Range excludes the upper bound, so this gives 0, 90, 180 or 270. A
            // fixed choice replaces it, e.g. Deg270 becomes "270" and then 270.
            float angle = (Random.Range(0, 4) * 90);
            if (start_cam_angle != mt06_bonus._start_angle.random)
            {
                string angle_str = start_cam_angle.ToString().Replace("Deg", string.Empty);
                angle = int.Parse(angle_str);
            }

            GameState.cam_root_s.cam_2_angle(angle);
        }
    }

    void ind_set_time()
    {
        if (cur_wall > need_wall)
        {
            cur_wall = need_wall;
        }

        float zero_p = 0;
        if (GameState.Player.Hero_bike.speed_UP > 0 || cur_wall >= need_wall)
        {
            // Fill is the cleared share, e.g. 6 of 15 walls gives an offset of 0.4. Without a
            // boost and before the bar is full, the else branch lowers the current offset by the
            // frame time instead.
            zero_p = 1 * (cur_wall / need_wall);
        }
        else
        {
            zero_p = GameState.POOL.circle_progress_mat.material.GetTextureOffset("_MainTex").x - Time.deltaTime;
        }

        GameState.POOL.circle_progress_mat.material.SetTextureOffset("_MainTex", new Vector2(zero_p, 0));
    }
    // Update is called once per frame
    void Update()
    {

        if (GameState.POOL.fire_speedUP.gameObject.active & !GameState.MenuUi.pause)
        {
            // phase is reset only when the indicator is first shown, not on every frame it stays
            // visible.
            if (!GameState.MenuUi.elements.indicators[0].gameObject.active)
            {
                GameState.MenuUi.elements.indicators[0].phase = 1;
            }

            GameState.MenuUi.elements.indicators[0].status = true;
            GameState.MenuUi.elements.indicators[0].gameObject.active = true;
            ind_set_time();
            if (cur_wall >= need_wall)
            {
                if (GameState.Player.Hero_bike.speed_UP > 0)
                {
                    GameState.MenuUi.elements.indicators[0].press_this();
                    quavevan.add_cur_score("bonus_win");
                    win_timer = 2;

                    List<string> nm = new List<string>();
                    nm.Add("kiwi_master");
                    GameState.MenuUi.call_plane_girl(nm, NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.smile);

                    GameState.POOL.crash_walls_point(GameState.Player.HeroBikeT.position, 50);
                    GameState.Audio.play(GameState.Audio.SPECIAL.take_airbox);
                }

                // Once the bar is full the boost is cancelled every frame, won or not, so the same
                // boost cannot trigger the reward branch again on the next frame.
                GameState.Player.Hero_bike.speed_UP = 0f;
            }
        }

        if (win_timer > 0)
        {
            win_timer -= Time.deltaTime;
        }


        // start_x above 1 marks that it has been set elsewhere. The exit waits for win_timer so
        // the win feedback plays before next_mission.
        if (start_x > 1)
        {
            if (GameState.Player.HeroBikeT.position.x > start_x)
            {
                if (win_timer <= 0)
                {
                    if (!GameState.Player.Hero_bike.cur_speed_up_fire || (GameState.Player.Hero_bike.cur_speed_up_fire && !GameState.Player.Hero_bike.cur_speed_up_fire.active))
                    {
                        GameState.POOL.circle_progress_mat.material.SetTextureOffset("_MainTex", new Vector2(0, 0));
                        GameState.MenuUi.elements.indicators[0].status = false;
                        GameState.Levels.next_mission(false);
                        GameState.POOL.crash_walls_point(GameState.Player.HeroBikeT.position, 50);
                    }
                }
            }
        }

        // A tile is enqueued only when the build frontier minus the update offset falls behind the
        // camera and the queue is empty, so at most one tile waits at a time.
        if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x)
            if (GameState.Levels.Load_List.Count == 0)
            {
                GameState.Levels.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
            }
    }
}
