/*
 * Runs a duel mission against one AI opponent bike. Start sets lives, bombs per volley, throw
 * speed and the ground tile from the duel level, and add_opponent spawns the opponent and its
 * vehicle near the build frontier. Each frame Update refreshes the enemy life indicators, then
 * calls control_opponent to keep the opponent near the camera, pace it against the hero and run
 * bomb throws. Once the opponent has been crashed for over a second, the mission ends. Throws are
 * driven by two shared phases: bomb_wait_phase counts down before a throw, then bomb_drop_phase
 * counts the bomb from pickup to release.
 */
using UnityEngine;

public class mt08_duel : MonoBehaviour
{
    public GameObject GR_land_start;
    public GameObject GR_land_walls;
    public GameObject GR_land_no_walls;
    internal GameObject GR_land;



    /// <summary>
    /// Set elsewhere; while it is above 0, the opponent's pacing is paused. It decays by one per
    /// second.
    /// </summary>
    internal float combat_hit_culldown;

    public _start_angle start_cam_angle;
    public enum _start_angle { Deg0, Deg90, Deg180, Deg270, random }

    internal GameObject opponent;
    public GameObject opponent_skin;
    internal Transform opponent_bikeT;
    Vector3 opponent_start_pos;
    internal GameObject opponent_bomb;
    bike opp_bike_S;
    biker opp_biker_S;

    public int max_life = 3;
    /// <summary>
    /// Lives left. Within this class, only the debug hotkey changes it after Start.
    /// </summary>
    internal int cur_life = 3;

    public bool random_lifes;
    public bool last_megabomb;
    internal float bomb_drop_phase = 1;
    internal float bomb_wait_phase = 1;
    public float bomb_drop_speed = 1;
    public float bomb_wait_speed = 1;
    public int max_bomb_count = 3;
    internal int cur_bomb_count = 1;
    float next_miss_timer;

    void Start()
    {
        if (GameState.Player.help.main_game)
        {
            GameState.ZoneLabels.print_duel_lable();
        }

        GR_land = GR_land_no_walls;

        if (random_lifes)
        {
            // Integer Random.Range excludes the top, so this gives 1 or 2 lives and 1 to 3 bombs.
            max_life = UnityEngine.Random.Range(1, 3);
            max_bomb_count = UnityEngine.Random.Range(1, 4);
        }
        else
        {
            int lvl_d = GameState.Player.get_lvl_duel();
            if (!GameState.Player.help.main_game)
            {
                // Outside the main game the duel always uses level 0 settings.
                lvl_d = 0;
            }

            last_megabomb = false;

            // Lives come from the decoded zone part, capped at the decoded zone.
            max_life = quavevan.decod(GameState.Player.current_zone_part);

            if (max_life > quavevan.decod(GameState.Player.current_zone))
            {
                max_life = quavevan.decod(GameState.Player.current_zone);
            }


            // Integer division, e.g. level 5 gives 1 + 2 = 3 bombs, and the cap of 8 is reached at
            // level 14. Throw speed grows 0.05 per level and caps at 1.6 from level 12.
            max_bomb_count = 1 + (lvl_d / 2);

            bomb_drop_speed = 1 + lvl_d * 0.05f;
            if (bomb_drop_speed > 1.6f) bomb_drop_speed = 1.6f;

            if (max_bomb_count > 8) max_bomb_count = 8;

            // Above level 9 the last bomb of each volley is a megabomb; above level 3 the walled
            // tile is used.
            if (lvl_d > 9) last_megabomb = true;

            if (lvl_d > 3)
            {
                GR_land = GR_land_walls;
            }
        }

        // Counters start full only after the random or level branch has settled the maximums.
        cur_life = max_life;
        cur_bomb_count = max_bomb_count;

        if (!GameState.Levels.last_mission)
        {
            GameState.Levels.clear_levels();

            float angle = (Random.Range(0, 4) * 90);
            if (start_cam_angle != mt08_duel._start_angle.random)
            {
                // E.g. Deg90 becomes "90" and then 90; random keeps the 0, 90, 180 or 270 rolled
                // above.
                string angle_str = start_cam_angle.ToString().Replace("Deg", string.Empty);
                angle = int.Parse(angle_str);
            }

            GameState.cam_root_s.cam_2_angle(angle);
        }
    }

    void control_opponent()
    {
        if (opponent)
        {
            // Debug hotkey that ends the duel at once. god is cleared first because add_opponent
            // leaves the opponent with god set.
            if (GameState.Player.temp_hotkeys && Input.GetKeyDown(KeyCode.Backspace))
            {
                cur_life = 0;
                opp_bike_S.god = false;
                opp_bike_S.crash(opp_bike_S.bike_velocity);
                GameState.Player.switch_biker_AI(opponent_bikeT.gameObject, false);
            }


            combat_hit_culldown = Mathf.Clamp01(combat_hit_culldown - Time.deltaTime);

            float dist_to_reset = 11;
            // The opponent starts moving once it is less than 11 units ahead of the camera. The
            // first time, the hero's boost is cancelled, and outside the main game an intro
            // message appears.
            if (opponent_bikeT.position.x - dist_to_reset < GameState.cam_root.transform.position.x)
            {
                if (!opp_bike_S.movement_enable)
                {
                    GameState.Player.Hero_bike.speed_UP = 0;

                    if (!GameState.Player.help.main_game)
                    {
                        GameState.MenuUi.call_plane_girl_str("kiwi_mt08_start", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                    }
                }
                opp_bike_S.movement_enable = true;
            }

            if (opp_bike_S.movement_enable)
            {


                // While moving, the opponent is held within 11 units either side of the camera. It
                // is moved to the quavevan.way_V3_by_X point for that x while keeping its own
                // height.
                if (opponent_bikeT.position.x - dist_to_reset > GameState.cam_root.transform.position.x)
                {
                    var new_pos = quavevan.way_V3_by_X(GameState.cam_root.transform.position.x + dist_to_reset);
                    opponent_bikeT.transform.position = new Vector3(new_pos.x, opponent_bikeT.transform.position.y, new_pos.z);
                }

                if (opponent_bikeT.position.x + dist_to_reset < GameState.cam_root.transform.position.x)
                {
                    var new_pos = quavevan.way_V3_by_X(GameState.cam_root.transform.position.x - dist_to_reset);
                    opponent_bikeT.transform.position = new Vector3(new_pos.x, opponent_bikeT.transform.position.y, new_pos.z);
                }

            }

            // Pacing pauses during the hit cooldown. More than 7 units ahead of the hero, the
            // opponent eases to speed_UP -0.5 and a throw under way is pushed back to at least
            // 0.5. Under 6 units it eases to 0.5, and between 6 and 7 speed_UP is left unchanged.
            if (combat_hit_culldown == 0)
            {
                if (opponent_bikeT.position.x - GameState.Player.HeroBikeT.position.x > 7)
                {
                    opp_bike_S.speed_UP = Mathf.Lerp(opp_bike_S.speed_UP, -0.5f, Time.deltaTime * 10);
                    if (bomb_drop_phase < 0.5f)
                    {
                        bomb_drop_phase = bomb_drop_phase = 0.5f;
                    }
                }
                else
                {

                    if (opponent_bikeT.position.x - GameState.Player.HeroBikeT.position.x < 6)
                    {
                        opp_bike_S.speed_UP = Mathf.Lerp(opp_bike_S.speed_UP, 0.5f, Time.deltaTime * 10);
                    }
                }


            }

            // The wait before a throw runs only while a bomb exists or the opponent rides, at
            // bomb_wait_speed per second.
            if (opponent_bomb || opp_biker_S.biker_do == biker._biker_do.ride_bike)
            {
                bomb_wait_phase = Mathf.Clamp01(bomb_wait_phase - Time.deltaTime * bomb_wait_speed);
            }


            if (bomb_wait_phase == 0)
            {
                // A drop phase of exactly 1 means no throw is under way, so a new bomb is spawned
                // tiny. It is a megabomb only for the last bomb of a volley, and only when
                // last_megabomb is set.
                if (bomb_drop_phase == 1)
                {
                    bool lm = false;
                    if (last_megabomb)
                    {
                        if (cur_bomb_count == 1)// last bomb
                        {
                            lm = true;
                        }
                    }

                    opponent_bomb = GameState.POOL.add_bomb(opponent_bikeT.position, lm);
                    opponent_bomb.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

                    // This warning message, and the slow motion further down, appear only until
                    // the first volley ends and sets mt08_warning.
                    if (!GameState.Player.help.mt08_warning)
                    {
                        GameState.MenuUi.call_plane_girl_str("kiwi_mt08_ene_bomb", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.shock);
                    }
                }
                else
                {
                    // While carried, the bomb eases to a point above the opponent that rises with
                    // the bomb's scale. If the opponent stops riding, the bomb is hidden and the
                    // throw starts over.
                    opponent_bomb.transform.position = Vector3.Lerp(opponent_bomb.transform.position, opponent.transform.position + new Vector3(0, 0.65f + opponent_bomb.transform.localScale.x * 0.5f, 0), Time.deltaTime * 10);

                    if (opp_biker_S.biker_do != biker._biker_do.ride_bike)
                    {
                        opponent_bomb.active = false;
                        bomb_wait_phase = 1;
                        bomb_drop_phase = 1;
                    }
                }


                // A throw takes 1/bomb_drop_speed seconds, e.g. about 0.77 s at 1.3. A throw reset
                // above (wait phase back at 1) starts from 1 again.
                if (bomb_wait_phase == 0) bomb_drop_phase = Mathf.Clamp01(bomb_drop_phase - Time.deltaTime * bomb_drop_speed);


                // On release the bomb is aimed at the opponent's x and a z within 2 units of the
                // hero. Its height comes from a 10-unit ray cast down from height 5.
                if (bomb_drop_phase == 0)
                {
                    if (opponent_bomb)
                    {
                        bomb bomb_s = opponent_bomb.GetComponent<bomb>();
                        bomb_s.BOMBtype = bomb._Btype.deployed;
                        Vector3 to_place = new Vector3(opponent.transform.position.x, 5, GameState.Player.Hero.transform.position.z + UnityEngine.Random.Range(-2f, 2f));
                        RaycastHit hit2;
                        if (GameState.Levels.cur_zone_type == levels.zones_types.river)
                        {

                            if (Physics.Raycast(to_place, -Vector3.up, out hit2, 10))
                            {
                                to_place = opponent.transform.position + new Vector3(0, 0.4f, 0);
                            }
                            else
                            {
                                to_place = new Vector3(to_place.x, hit2.point.y, to_place.z);
                            }
                        }
                        else
                        {
                            // Outside the river, a ground hit puts the target 0.3 above it; with
                            // no hit, the target falls back to just above the opponent.
                            if (Physics.Raycast(to_place, -Vector3.up, out hit2, 10))
                            {
                                to_place = new Vector3(to_place.x, hit2.point.y + 0.3f, to_place.z);
                            }
                            else
                            {
                                to_place = opponent.transform.position + new Vector3(0, 0.4f, 0);
                            }
                        }
                        if (!GameState.Player.help.mt08_warning)
                        {
                            GameState.MenuUi.slomo_timer = 1;
                        }
                        GameState.Audio.play_rnd(GameState.Audio.FX.throwing);
                        bomb_s.direct = to_place;
                        bomb_s.droped = true;
                        bomb_s.life = (2);
                        bomb_s.droped_from = opponent_bomb.transform.position;
                        bomb_s.excludes.Add(opp_bike_S.gameObject);
                    }

                    // Each release spends one bomb of the volley, even when the bomb object is
                    // gone.
                    cur_bomb_count--;

                    // True around the middle of a volley, e.g. with 3 bombs only after the second
                    // release (count 1: 1 <= 1.5 and 2 >= 1.5); with an even count it can hold for
                    // two releases. The S place goes 8 units ahead of the hero, only if the hero
                    // has a gun and none is already shown.
                    if (cur_bomb_count <= max_bomb_count * 0.5 && cur_bomb_count + 1 >= max_bomb_count * 0.5)
                    {
                        if (GameState.Player.Hero_biker.enable_gun && !GameState.POOL.S_place.gameObject.active && opp_bike_S.movement_enable)
                        {
                            Vector3 place = quavevan.way_V3_by_X(GameState.Player.HeroBikeT.position.x + 8);

                            GameState.POOL.add_S_place(place, opponent.transform);
                        }
                    }

                    // At the end of a volley the count refills and the wait restarts from 1. The
                    // first volley only sets mt08_warning; later volleys mark a bomb drop place 12
                    // units ahead of the hero.
                    if (cur_bomb_count <= 0)
                    {
                        cur_bomb_count = max_bomb_count;

                        bomb_wait_phase = 1;

                        Vector3 place2 = quavevan.way_V3_by_X(GameState.Player.Hero.transform.position.x + 12);

                        if (GameState.Player.help.mt08_warning)
                        {
                            GameState.POOL.add_bomb_drop_place(place2, 0);
                        }
                        else
                        {
                            GameState.Player.help.mt08_warning = true;
                        }
                    }

                    // Every release, including one that ends the volley, leaves the drop phase at
                    // 1, so the next bomb is spawned fresh.
                    bomb_drop_phase = 1;
                }
            }
        }
    }

    public void add_opponent()
    {

        // Spawns at most one opponent, 10 units behind the build frontier at z -1 and 0.5 lower in
        // river zones. It is registered with the player's bikers as AI.
        if (!opponent)
        {
            Vector3 spawn = new Vector3(GameState.Levels.ground_build_x - 10, 0, -1);
            if (GameState.Levels.cur_zone_type == levels.zones_types.river)
            {
                spawn -= new Vector3(0, 0.5f, 0);
            }
            opponent = (GameObject)Instantiate(opponent_skin, spawn, Quaternion.identity);
            opp_biker_S = opponent.GetComponent<biker>();

            player._bikers new_enemy = new player._bikers();
            new_enemy.GO = opponent;
            new_enemy.AI = true;
            new_enemy.crash_timer = 0;
            GameState.Player.bikers.Add(new_enemy);

            GameObject random_vehicle = null;
            // Ground materials 0, 1, 2 and 4 take a ground vehicle, 3 a water vehicle and 5 an air
            // vehicle. Each prefers the biker's own special transport over the shared default.
            if (GameState.Levels.cur_zone_Ground_Mat == 0
                || GameState.Levels.cur_zone_Ground_Mat == 1
                || GameState.Levels.cur_zone_Ground_Mat == 2
                || GameState.Levels.cur_zone_Ground_Mat == 4)
            {
                if (opp_biker_S.special_transport.ground)
                {
                    random_vehicle = opp_biker_S.special_transport.ground;
                }
                else
                {
                    random_vehicle = GameState.InstanceContent.transport.bike;
                }
            }
            if (GameState.Levels.cur_zone_Ground_Mat == 3)
            {
                if (opp_biker_S.special_transport.water)
                {
                    random_vehicle = opp_biker_S.special_transport.water;
                }
                else
                {
                    random_vehicle = GameState.InstanceContent.transport.boat;
                }
            }
            if (GameState.Levels.cur_zone_Ground_Mat == 5)
            {
                if (opp_biker_S.special_transport.air)
                {
                    random_vehicle = opp_biker_S.special_transport.air;
                }
                else
                {
                    random_vehicle = GameState.InstanceContent.transport.plane;
                }
            }

            GameObject bike_go = (GameObject)Instantiate(random_vehicle, spawn, Quaternion.identity);
            opponent_bikeT = bike_go.transform;
            opp_biker_S.bike = bike_go;
            opp_bike_S = opp_biker_S.bike.GetComponent<bike>();
            opp_biker_S.biker_do = biker._biker_do.ride_bike;
            opp_biker_S.biker2bike();
            // The opponent starts with god set; the debug hotkey is the only place in this class
            // that clears it.
            opp_bike_S.god = true;

            opponent_bikeT.localScale = new Vector3(GameState.Player.bikers_scale, GameState.Player.bikers_scale, GameState.Player.bikers_scale) * opp_biker_S.b_scale;
        }
    }

    void Update()
    {
        if (!GameState.MenuUi.pause && opponent_bikeT && GameState.Player && GameState.Player.HeroBikeT)
        {
            // Life indicators update only while the opponent is less than 10 units ahead of the
            // hero and dead[1] is not shown.
            if (opponent_bikeT.position.x - 10 < GameState.Player.HeroBikeT.position.x && !GameState.MenuUi.elements.dead[1].gameObject.active)
            {
                if (cur_life > 0)
                {
                    GameState.MenuUi.elements.ene_lifes[0].gameObject.active = true;
                    GameState.MenuUi.elements.ene_lifes[0].status = true;
                }
                else
                {
                    GameState.MenuUi.elements.ene_lifes[0].status = false;
                }
                // Slot 0 is the container and slots 1 to 3 hold one life each, so more than 3
                // lives still show three. A slot switching off presses slot 0.
                for (int h = 1; h < 4; h++)
                {
                    if (h > cur_life)
                    {
                        if (GameState.MenuUi.elements.ene_lifes[h].status == true)
                        {
                            GameState.MenuUi.elements.ene_lifes[0].press_this();
                        }
                        GameState.MenuUi.elements.ene_lifes[h].status = false;
                    }
                    else
                    {
                        GameState.MenuUi.elements.ene_lifes[h].gameObject.active = true;
                        GameState.MenuUi.elements.ene_lifes[h].status = true;
                    }
                }
            }

        }


        control_opponent();

        if (opponent)
        {
            // While the opponent is crashed, the hero gets a 0.6 god cooldown each frame. The win
            // message plays only while next_miss_timer is still under 0.01, which covers the first
            // frame. After more than a second the mission ends.
            if (opp_bike_S.crashed())
            {
                GameState.Player.Hero_bike.god_culldown = 0.6f;// hero little speedup
                GameState.Player.Hero_bike.culldown_color = Color.white;

                if (!GameState.Player.help.main_game && next_miss_timer < 0.01f)
                {
                    GameState.MenuUi.call_plane_girl_str("kiwi_mt08_win", NUI_menu._plane_girl_mode.online_midle, NUI_kiwi._Atype.passion);
                }

                next_miss_timer += Time.deltaTime;

                if (next_miss_timer > 1)
                {
                    // In the main game a win also sets a near-immediate middle checkpoint.
                    GameState.Player.cur_stat.skulls++;
                    if (GameState.Player.help.main_game)
                    {
                        GameState.Player.flight_checkpoint_timer = 0.01f;// fast checkpoint if win duel
                        GameState.Player.check_checkpoint_type = player._CPtype.middle;
                    }

                    GameState.MenuUi.close_elements(GameState.MenuUi.elements.ene_lifes);
                    GameState.Levels.next_mission(false);
                }
            }
        }

        if (GameState.cam_root)
        {
            // Keeps one tile in the load queue, always the tile chosen in Start.
            if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x)
                if (GameState.Levels.Load_List.Count == 0)
                {
                    GameState.Levels.Load_List.Add(GR_land);
                }
        }
    }
}
