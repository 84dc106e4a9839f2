/*
 * Runs a race against one opponent bike along a stream of ground segments ending at a finish at
 * last_ground_X. Start turns any leftover total score into a level, picks the camera angle and,
 * after a tavern mission, takes that mission's opponent. Update counts down the start, then queues
 * one segment per refill and decrements ground_count; at zero it places the start line and tribune
 * and queues the finish segment. AfterLoad reads the same ground_count to place boosts and one
 * airbox drop. control_opponent keeps both bikes in range and settles win or loss when the hero
 * reaches the finish.
 */
using UnityEngine;
using System.Collections.Generic;

public class mt04_race : MonoBehaviour {

    public enum _start_angle { deg0, deg90, deg180, deg270, random }

    public GameObject GR_land_start;
    public GameObject[] GR_land;
    public GameObject GR_land_fin;
    public GameObject opponent_skin;
    public _start_angle start_cam_angle;
    public GameObject flag;
    public GameObject opponent;
    public bike opp_bike_S;
    public bool restart4ad;
    public int ground_count = 3;
    public float start_timer = 3;
    internal float last_ground_X;
    private float gladness_timer, hero_finished, fin_timer = 2;
    private bool FB, speed_up_drop;
    private int old_start_timer, max_ground_count = 10;

	void Start () {
        // A positive decoded total score is converted into one score level, and the stored total
        // is reset to an encoded zero before saving.
        if (quavevan.decod(GameState.Player.total_score) > 0)
        {
            GameState.Player.score_lvl++;
            GameState.Player.total_score = quavevan.cod(0);
            GameState.SaveLoad.save_score_lvl();
        }
        GameState.Levels.start_from_race = false;
        GameState.SaveLoad.save_start_from();
        // Keeps the starting count so later code can tell the first segment (ground_count still
        // equal) and the halfway point.
        max_ground_count = ground_count;
        if (!GameState.Levels.last_mission)
        {
            GameState.Levels.clear_levels();
            // Random.Range with ints excludes the upper bound, so this gives 0, 90, 180 or 270.
            float angle = Random.Range(0, 4) * 90;
            // The enum name without its prefix is parsed, so deg180 gives 180; the random choice
            // keeps the rolled angle.
            if (start_cam_angle != _start_angle.random) angle = int.Parse(start_cam_angle.ToString().Replace("deg", string.Empty));
            GameState.cam_root_s.cam_2_angle(angle);
        }
        if (GameState.Levels.last_mission)
        {
            opponent = GameState.Levels.last_mission.GetComponent<mt00_tavern>().opponent;
            opp_bike_S = opponent.GetComponent<biker>().bike.GetComponent<bike>();
        }
        // Finish X derived from the starting count: with the default 3 it is (3 + 1) * 15 - 1 =
        // 59.
        last_ground_X = (ground_count + 1) * 15f - 1f;
	}

    public void AfterLoad () {
        // Integer division picks the midpoint once, guarded by speed_up_drop: with max 10 it fires
        // at ground_count 4; with max 3, 3 / 2 = 1, so at ground_count 0.
        if (max_ground_count / 2 == ground_count + 1 && !speed_up_drop)
        {
            Vector3 drop_pos = quavevan.way_V3_airbox_by_X(GameState.Levels.ground_build_x - 3f);
            GameState.POOL.crash_walls_point(drop_pos, 3f);
            // Phrase suffix is 1 to 3; phrase 1 uses the simple animation, the others smile.
            int phrase = Random.Range(1, 4);
            List<string> phrases = new List<string>();
            phrases.Add("kiwi_throw_airbox" + phrase);
            if (phrase == 1) GameState.MenuUi.call_plane_girl(phrases, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.simple);
            else GameState.MenuUi.call_plane_girl(phrases, NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
            GameState.POOL.get_airbox(GameState.POOL.airbox.shield_SUP, drop_pos, false);
            speed_up_drop = true;
        }

        // With an opponent, boosts are skipped only after the first decrement once ground_count is
        // zero or below; without an opponent they are always added.
        bool add_boosts = false;
        if (max_ground_count != ground_count && opponent)
        {
            if (ground_count > 0) add_boosts = true;
        }else{
            add_boosts = true;
        }
        if (add_boosts)
        {
            // One boost 7.5 units behind the build edge and one 7.5 units past it.
            Vector3 boost_pos = quavevan.way_V3_by_X(GameState.Levels.ground_build_x - 7.5f);
            GameState.POOL.add_short_boost(boost_pos, false);
            boost_pos = quavevan.way_V3_by_X(GameState.Levels.ground_build_x + 7.5f);
            // Two times in three (results 1 or 2 of 0..2) the second boost is moved 2 units in z
            // toward the centre line.
            if (Random.Range(0, 3) > 0)
            {
                if (boost_pos.z < 0) boost_pos += new Vector3(0, 0, 2);
                else boost_pos -= new Vector3(0, 0, 2);
            }
            GameState.POOL.add_short_boost(boost_pos, true);
        }
    }

    void control_opponent () {
        if (opponent && GameState.Player.Hero_bike)
        {
            // Bikes closer than 1.5 units are pushed apart horizontally, each by one unit per
            // second along the line between them.
            Vector3 between = GameState.Player.Hero_bike.transform.position - opp_bike_S.transform.position;
            if (between.magnitude < 1.5f)
            {
                Vector2 push = new Vector2(GameState.Player.Hero_bike.transform.position.x - opp_bike_S.transform.position.x, GameState.Player.Hero_bike.transform.position.z - opp_bike_S.transform.position.z).normalized;
                GameState.Player.Hero_bike.transform.position += new Vector3(push.x, 0, push.y) * Time.deltaTime;
                opp_bike_S.transform.position -= new Vector3(push.x, 0, push.y) * Time.deltaTime;
            }
            if (opp_bike_S.movement_enable)
            {
                float max_dist = 10;
                // Keeps the opponent within 10 units of the camera on X by snapping it to the path
                // point at that limit, keeping its height.
                if (opp_bike_S.transform.position.x - max_dist > GameState.cam_root.transform.position.x)
                {
                    Vector3 way = quavevan.way_V3_by_X(GameState.cam_root.transform.position.x + max_dist);
                    opp_bike_S.transform.position = new Vector3(way.x, opp_bike_S.transform.position.y, way.z);
                }
                if (opp_bike_S.transform.position.x + max_dist < GameState.cam_root.transform.position.x)
                {
                    Vector3 way = quavevan.way_V3_by_X(GameState.cam_root.transform.position.x - max_dist);
                    opp_bike_S.transform.position = new Vector3(way.x, opp_bike_S.transform.position.y, way.z);
                }
            }
            // Within 2 units of the finish the uncrashed opponent eases to a stop and becomes
            // invulnerable; the next line also keeps it from passing last_ground_X.
            if (opponent.transform.position.x > last_ground_X - 2 && !opp_bike_S.crashed())
            {
                opp_bike_S.cur_movement_speed = Mathf.Lerp(opp_bike_S.cur_movement_speed, 0, Time.deltaTime);
                opp_bike_S.movement_enable = false;
                opp_bike_S.god = true;
            }
            if (opp_bike_S.transform.position.x > last_ground_X) opp_bike_S.transform.position = new Vector3(last_ground_X, opp_bike_S.transform.position.y, opp_bike_S.transform.position.z);

            if (GameState.Player.Hero.transform.position.x > last_ground_X - 2 && !GameState.Player.Hero_bike.crashed())
            {
                // fin_timer starts at 2, so finish UI appears 1.5 s after crossing; a loss with an
                // ad ready resets it to 1.
                fin_timer -= Time.deltaTime;
                if (fin_timer < 0.5f)
                {
                    if (restart4ad)
                    {
                        foreach (NUI_elements element in GameState.MenuUi.elements.race_restart4ad)
                        {
                            element.gameObject.active = true;
                            element.status = true;
                        }
                    }else{
                        GameState.MenuUi.elements.take_crown[0].gameObject.active = true;
                        GameState.MenuUi.elements.take_crown[0].status = true;
                        GameState.MenuUi.elements.take_crown[2].gameObject.active = true;
                        GameState.MenuUi.elements.take_crown[2].status = true;
                    }
                }
                // Leaving for the tavern needs both the timer run out and a press.
                if (fin_timer < 0 && GameState.Player.press) GameState.Levels.goto_tavern();
                if (GameState.Player.controlable) GameState.MenuUi.elements_close_all();

                // controlable is cleared further down on the first finish frame, so the win or
                // lose branch runs only once; the hero wins if the opponent is still moving at
                // that moment.
                if (hero_finished == 0 && opp_bike_S.movement_enable)
                {
                    if (GameState.Player.controlable)
                    {
                        // supporters_glad keeps the win analytics, crowd sound and photo from
                        // repeating.
                        if (!GameState.POOL.mt_tribune.supporters_glad)
                        {
                            GameState.ANAL.fin_race("win");
                            gladness_timer = 0.1f;
                            GameState.Audio.play(GameState.Audio.RACE.crowd_glad);
                            GameState.PhotoCam.prepare_shot("race_win");
                            GameState.Player.rate.rate_wait += 3;
                        }
                        GameState.POOL.mt_tribune.supporters_glad = true;
                        GameState.Levels.start_from_race = false;
                        GameState.Levels.start_from_new_npc = true;
                        GameState.SaveLoad.save_start_from();
                        GameState.ZoneLabels.race_final(true);
                    }
                }
                else if (GameState.Player.controlable)
                {
                    GameState.ANAL.fin_race("lose");
                    GameState.Audio.play(GameState.Audio.RACE.crowd_sad);
                    restart4ad = GameState.Ads.RewardedIsReady();
                    GameState.Levels.start_from_race = false;
                    GameState.SaveLoad.save_start_from();
                    if (restart4ad)
                    {
                        GameState.MenuUi.call_plane_girl_str("restart_race4ads", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
                        fin_timer = 1;
                    }else{
                        GameState.MenuUi.call_plane_girl_str("lose_race", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.ooy);
                    }
                    // After a loss rate_wait is held below its maximum: with rate_wait_max 10, any
                    // value of 9 or more becomes 8.
                    if (GameState.Player.rate.rate_wait >= GameState.Player.rate.rate_wait_max - 1) GameState.Player.rate.rate_wait = GameState.Player.rate.rate_wait_max - 2;
                }
                if (hero_finished < 0.5f) hero_finished = Mathf.Clamp01(hero_finished + Time.deltaTime);

                GameState.Player.controlable = false;
                GameState.Player.Hero_bike.movement_enable = false;
                GameState.Player.Hero_bike.god = true;
                GameState.Player.Hero_bike.drift_hold = 0;
                // A hero more than 2 units off the centre line is steered at 45 degrees back
                // toward it.
                if (GameState.Player.Hero_bike.transform.position.z > 2) GameState.Player.Hero_bike.movement_angle = 45;
                if (GameState.Player.Hero_bike.transform.position.z < -2) GameState.Player.Hero_bike.movement_angle = -45;
                GameState.cam_root_s.look_at = my_camera._look_at.Pos;
                GameState.cam_root_s.look_at_pos = new Vector3(last_ground_X + 2, 0, 0);
            }
        }
    }

	void Update () {
        // Hotkeys enabled by temp_hotkeys: LeftControl moves the finish to the opponent's X,
        // Backspace crashes the opponent.
        if (GameState.Player.temp_hotkeys && Input.GetKeyDown(KeyCode.LeftControl) && opp_bike_S) last_ground_X = opp_bike_S.transform.position.x;
        if (GameState.Player.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace) && opp_bike_S) opp_bike_S.crash(opp_bike_S.bike_velocity);

        if (start_timer > 0)
        {
            start_timer -= Time.deltaTime;
            // The label changes only when the whole-second part changes, so 2.99 shows 2 and 0.99
            // shows 0.
            if ((int)start_timer != old_start_timer)
            {
                old_start_timer = (int)start_timer;
                GameState.ZoneLabels.race_timer(old_start_timer);
            }
            GameState.Player.Hero_bike.god_culldown = 0;
            // The race starts half a second before the countdown ends, enabling both bikes,
            // placing a long boost 40 units ahead and zeroing the timer so this runs once.
            if (start_timer <= 0.5f)
            {
                GameState.cam_root_s.look_at = my_camera._look_at.Hero;
                GameState.Player.Hero_bike.movement_enable = true;
                GameState.Player.Hero_bike.movement_angle = -45;
                GameState.Player.Hero_bike.speed_UP = 1;
                GameState.Player.Hero_bike.cur_movement_angle = 0;
                GameState.Audio.play_music(GameState.Audio.MUSIC.all_music[5], true);
                GameState.POOL.add_long_bost(new Vector3(GameState.Player.HeroBikeT.position.x + 40, 0.1f, 0), 1);
                GameState.Player.controlable = true;
                opp_bike_S.movement_enable = true;
                GameState.MenuUi.open_game();
                start_timer = 0;
            }
        }

        // A new segment is requested only when the camera nears the build edge and the load queue
        // is empty, so at most one is pending.
        if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x && GameState.Levels.Load_List.Count == 0)
        {
            // Every segment but the first prepares a race photo.
            if (max_ground_count != ground_count) GameState.PhotoCam.prepare_shot("race");
            ground_count--;
            if (ground_count == 0)
            {
                GameState.POOL.race_start_line.active = true;
                GameState.POOL.race_start_line.transform.position = new Vector3(last_ground_X - 2, 0, 0);
                GameState.POOL.tribune.transform.position = new Vector3(last_ground_X + 2, 0, 0);
                GameState.POOL.tribune.active = true;
            }
            // Once ground_count is zero or below, every further request queues GR_land_fin.
            if (ground_count > 0) GameState.Levels.Load_List.Add(GR_land[Random.Range(0, GR_land.Length)]);
            else GameState.Levels.Load_List.Add(GR_land_fin);
        }
        control_opponent();
	}
}
