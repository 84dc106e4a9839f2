/*
 * Runs the level flow of a Unity runner: a queue of mission prefabs (missions_order) whose head
 * next_mission instantiates as current_mission, refilling it through add_missions when it runs
 * dry. Ground segment prefabs wait in Load_List, and Update calls control_load_list to build them
 * one at a time as a numbered sequence of steps spread over frames. switch_zone_type copies a
 * zone_theme's materials into the per-instance material copies that Awake creates, and Update then
 * blends fog, water and lava from the old theme to the new one over zone_change_timer. LateUpdate
 * animates the water border width, and most cross-object state goes through the GameState
 * singletons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class levels : MonoBehaviour
{


    [Header ("water")]
    public float wave_speed = 3;
    /// <summary>
    /// Maps water_border_phase, which falls from 1 to 0, to the lerp weight between
    /// water_border_new (weight 0) and water_border_old (weight 1). The border lands exactly on the
    /// new width only if the curve gives 0 at phase 0.
    /// </summary>
    public AnimationCurve wave_walk_Curve;
    public AnimationCurve wave_Curve;
    /// <summary>
    /// Target half-width of the water or ground strip. Waves sit at plus and minus this value and
    /// the ground is scaled to twice it. control_load_list sets it from set_water_border.
    /// </summary>
    public float water_border_new = 6;
    public float water_border_old = 6;
    /// <summary>
    /// Current animated half-width, moved from water_border_old toward water_border_new by
    /// update_waterborder.
    /// </summary>
    public float water_border = 6;
    /// <summary>
    /// Blend progress, from 1 at the start down to 0 at 0.5 per second (2 seconds). A new target
    /// only starts blending while this is 0, so a change that arrives mid-blend waits until the
    /// running one ends.
    /// </summary>
    public float water_border_phase = 1;
    /// <summary>
    /// The hero must pass this x before a pending width change starts. control_load_list sets it to
    /// the start x of the segment that carries the change.
    /// </summary>
    public float water_border_update_x = 0;
	/// <summary>
	/// When true, the next segment built at step 3 gets walls_from forced to -7.5, and the flag is
	/// cleared.
	/// </summary>
	internal bool first_GR;
    /// <summary>
    /// Countdown in next_mission calls until a random width is rolled. It is reset to 2, so a roll
    /// happens on every second call.
    /// </summary>
    int   last_wb_set = 1;
    /// <summary>
    /// Pending width chosen by next_mission, where 0 means none. Step 3 of control_load_list
    /// applies it to water_border_new and then zeroes it.
    /// </summary>
    public float set_water_border = 0;
    public AnimationCurve water_susha_Curve;
    /// <summary>
    /// Smoothed copy of set_susha, which is (water_border + wave offset) / 6. The ground shader
    /// receives it times 6 as _WaterBorder.
    /// </summary>
    public float water_susha;
    public float water_susha_from;
    public float water_susha_phase;

    [Header ("level sets")]
    public float cur_lvl_speed = 5.5f;
	/// <summary>
	/// Eased toward 1 at 5 per second while xxl_head_timer runs, and toward 0 otherwise.
	/// </summary>
	public float cur_head_size;
    internal float xxl_head_timer;

    [Header ("test airbox")]
    public int   shield_per_zone = 2;
    public int   life_per_zone = 3;
    public int   special_per_zone = 3;
    /// <summary>
    /// ground_new component of the Load_List head, read at step 1 and used by the later steps for
    /// the same segment.
    /// </summary>
    internal ground_new cur_GN;
    /// <summary>
    /// Glow level from 0 to 1, eased at 1 per second in Update. The walls material gets _Outline =
    /// value * 0.025, so the largest outline is 0.025.
    /// </summary>
    internal float fire_walls_float = 0;
    /// <summary>
    /// Wall range for the current segment: copied from cur_GN at step 3, then overridden by
    /// first_GR, a bonus start or a width change. add_airbox sets walls_to to -7.5.
    /// </summary>
    internal float walls_from;
    internal float walls_to;

    [Header ("start from")]
    public int     start_from_race_npc = 0;
    /// <summary>
    /// Together with a mission that came from the tavern, makes add_missions queue all_missions[4].
    /// It also stops check_hero from placing the start miss point.
    /// </summary>
    public bool    start_from_race = false;
    public bool    start_from_new_npc = false;
    public bool    start_from_wheel_of_fortune = false;
    /// <summary>
    /// While set, add_missions queues only bosses_missions[3] in place of a full series.
    /// </summary>
    public bool    start_from_flight = false;
    /// <summary>
    /// While set, add_missions drops the first four queued entries of a new series, whatever they
    /// are.
    /// </summary>
    public bool    start_from_middle = false;
    public bool    start_with_life = false;
    internal bool flight_bonus_mission = false;


    [Header ("current zone")]
    public zones_types cur_zone_type = zones_types.forest;
   


    [Header ("meteors")]
    [Tooltip("0 - no meteors, 2 - very often")]
    public float meteor_global = 0;
    /// <summary>
    /// Countdown to the next meteor during an attack. It falls by deltaTime * meteor_speed *
    /// meteor_global and restarts at 0.5 to 1.5 after each spawn.
    /// </summary>
    internal float meteor_phase;
    /// <summary>
    /// Taken from cur_GN.meteor_speed at step 1. When it is 0, or meteor_global is 0, no attack
    /// runs.
    /// </summary>
    internal float meteor_speed = 0;
    /// <summary>
    /// Meteors alternate a wait phase and an attack phase. When both timers run out, attack is
    /// re-rolled to 10–20 s and wait to 5–35 s.
    /// </summary>
    public float meteor_wait_timer = 0;
    public float meteor_attak_timer = 0;

    /// <summary>
    /// Special box picked by add_airbox. It is nulled again once placed or when a new pick starts.
    /// </summary>
    public air_box_2 special_airbox;
    /// <summary>
    /// Number of segments to skip before add_airbox may run again. It is set to 3 after a drop and
    /// to 0 by goto_tavern.
    /// </summary>
    public int      airbox_ground_culldown = 0;

    [Header ("экранные эффекты")]
    public Image fog_line;
    public Image fog_center;
    public Material reflect_material;
    public Material water_prts_material;
    public Material water_decal_material;
    public Material ground_material;
	public Material ground_decal_material;
	public Material border_material;
	public Material walls_material;
    public Material turn_road_material;
    public Material water_back_material;
    public ParticleSystemRenderer water_prts_R;
    public ParticleSystem water_prts;
    /// <summary>
    /// Wall density for the current segment, computed at step 6 of control_load_list. A value above
    /// 4 after the final +1 adds a second wall layer at step 8.
    /// </summary>
    internal int wall_hardness;

    /// <summary>
    /// The declaration order matches the zone_theme index that Awake and switch_zone_type assign:
    /// forest 0, ice 1, desert 2, river 3, hell 4, air 5.
    /// </summary>
    public enum zones_types { forest, ice, desert, river, hell, air };

	/// <summary>
	/// Zone theme blend timer. switch_zone_type sets it to 1, which gives a 2-second blend at 0.5
	/// per second, or to 0.01 during fast loading, which is practically instant.
	/// </summary>
	float  zone_change_timer = 0;

    [Header ("стандартные параметры")]
    public List<shadow_color> _shadow_color = new List<shadow_color> ();
    public float ground_length = 15;
    public float ground_update_offset = 10;
	public bool visualize_way = false;
	/// <summary>
	/// x where the kept way begins: ground_build_x - 45, but never below -15.
	/// </summary>
	internal int way_start_border;
	public GameObject way;
    /// <summary>
    /// Theme index being blended away from. Update sets it equal to cur_zone_Ground_Mat once the
    /// blend ends.
    /// </summary>
    internal int old_zone_Ground_Mat;
    internal int cur_zone_Ground_Mat;
    GameObject last_event;
    /// <summary>
    /// Indexed by cur_zone_Ground_Mat, which runs from 0 to 5, so it needs at least six entries.
    /// </summary>
    public _zone_theme[] zone_theme;
    internal int start_set_i;

	void Awake ()
	{

        // Removes any ground-tagged objects already in the scene, so only ground built by
        // control_load_list exists.
        GameObject[] ground_list = GameObject.FindGameObjectsWithTag ("ground");
        foreach (GameObject Go in ground_list)
        {
            Destroy (Go);
        }
        cur_zone_Ground_Mat = 0;
        if (cur_zone_type == zones_types.ice) cur_zone_Ground_Mat = 1;
        if (cur_zone_type == zones_types.desert) cur_zone_Ground_Mat = 2;
        if (cur_zone_type == zones_types.river) cur_zone_Ground_Mat = 3;
        if (cur_zone_type == zones_types.hell) cur_zone_Ground_Mat = 4;
        if (cur_zone_type == zones_types.air) cur_zone_Ground_Mat = 5;
        // new Material(shader) starts with default properties. Ground, decal and border get theirs
        // later from switch_zone_type, reflect and water particle colors come from the Update
        // blend, and the last three copy their properties right away.
        reflect_material = new Material (reflect_material.shader);
        water_prts_material = new Material (water_prts_material.shader);
        water_prts_R.material = water_prts_material;
        water_decal_material = new Material (water_decal_material.shader);
        ground_material = new Material (ground_material.shader);
        ground_decal_material = new Material (ground_decal_material.shader);
        border_material = new Material (border_material.shader);
        // The old reference is kept so its properties can be copied after the field points at the
        // new instance.
        Material old_mat = walls_material;
        walls_material = new Material (old_mat.shader); 
        walls_material.CopyPropertiesFromMaterial (old_mat);
        old_mat = turn_road_material;
        turn_road_material = new Material (old_mat.shader);
        turn_road_material.CopyPropertiesFromMaterial (old_mat);
        old_mat = water_back_material;
        water_back_material = new Material (water_back_material.shader);
        water_back_material.CopyPropertiesFromMaterial (old_mat);
    }

//чекпоинты

    public void new_crown_action()
    {
        GameState.MenuUi.open_crown_screen ();
    }

    /// <summary>
    /// The saved checkpoint records part 1 of the next zone, while the live part is left at 0.
    /// </summary>
    public void next_zone ()
    {
        GameState.Player.current_zone_part = quavevan.cod (1);
        GameState.Player.current_zone++;
        GameState.Player.set_checkpoint ();
        GameState.Player.current_zone_part = quavevan.cod (0);
    }

//алгоритм выбора миссий

    [Header ("текущие мисии")]
    public List<GameObject> missions_order = new List<GameObject>();

//доступные классы миссий
//0-короткие
    public List<GameObject> turn_missions = new List<GameObject>();
//1-длынные
    public List<GameObject> basic_missions = new List<GameObject>();
//2-боссы
    public List<GameObject> bosses_missions = new List<GameObject>();
 
    /// <summary>
    /// Root objects present at Start. clear_hierarchy keeps these and destroys every other root
    /// object.
    /// </summary>
    List<GameObject>  start_hierarchy_list = new List<GameObject>();

    new void Start ()
    {
        // add_way only reads WC[0], so this single entry must exist before any ground is built.
        WC.Add (new _way_construct ());
        GameObject[] gameObjecs = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject Go in gameObjecs)
        {
            if (!Go.transform.parent)
            {
                start_hierarchy_list.Add (Go);
            }
        }


        // A saved checkpoint makes the run resume at its zone and zone part.
        if (PlayerPrefs.HasKey ("checkpoint_zone"))
        {
            GameState.SaveLoad.load_checkpoint ();
            GameState.Player.current_zone = GameState.Player.checkpoint_zone;
            GameState.Player.current_zone_part = GameState.Player.checkpoint_zone_part;
        }
        // With no current_mission yet, next_mission skips removing the head, so entry 0 of the
        // editor list is the first mission instantiated.
        if (missions_order.Count > 0) //если миссии не в редакторе, берутся из таверны
            next_mission (false);
        else
            goto_tavern ();


        // Old and current theme are made equal before switching to the same type, so the first
        // blend shows no color change and only sets up the materials.
        old_zone_Ground_Mat = cur_zone_Ground_Mat;
        switch_zone_type (cur_zone_type);
    }


    /// <summary>
    /// Counts queued missions that are not turns. Example: route, turn, boss gives 2.
    /// </summary>
    public int missions_order_count ()
    {
        int x = missions_order.Count;
        foreach (GameObject Go in missions_order)
        {
            if (Go.GetComponent<mt_turn> ())
                x--;
        }

        return x;
    }

//определяем аирбокс и добавляем его на землю

    void add_airbox ()
    {

        air_box_2 air_box = null;
        if ((shield_per_zone <= 0) && (Random.Range (0, 3) == 0))
            air_box = GameState.POOL.airbox.shield;
        // A life box also needs the hero below hero_max_life.
        if ((life_per_zone <= 0) && (Random.Range (0, 3) == 0) && (GameState.Player.hero_lifes.Count < GameState.Player.hero_max_life))
            air_box = GameState.POOL.airbox.life;
        if ((special_per_zone <= 0) && (Random.Range (0, 3) == 0))
        {
            special_airbox = null;
            // Candidates: a weapon if the upgrade is owned and the gun is off, a megabomb if owned
            // but not current, and xxl on a 50% roll. With no candidates nothing special is
            // placed.
            List<air_box_2> list_только_у_нас = new List<air_box_2> ();
            if (GameState.Player && GameState.Player.Hero_biker && !GameState.Player.Hero_biker.enable_gun && GameState.Player.upgrades.gun)
                list_только_у_нас.Add (GameState.POOL.airbox.weapon);
            if (GameState.Player.upgrades.megabomb && !GameState.Player.upgrades.cur_megabomb)
                list_только_у_нас.Add (GameState.POOL.airbox.megabomb);
            if (Random.Range (0, 2) == 0)
                list_только_у_нас.Add (GameState.POOL.airbox.xxl);
            if (list_только_у_нас.Count > 0)
                special_airbox = list_только_у_нас [Random.Range (0, list_только_у_нас.Count)];
            if (special_airbox)
                air_box = special_airbox;
        }

        if (air_box)
        {
            if (air_box == GameState.POOL.airbox.shield) airbox ("shield_per_zone");
            if (air_box == GameState.POOL.airbox.life) airbox ("life_per_zone");
            if (air_box == special_airbox)
            {
                airbox ("set_special");
                special_airbox = null;
            }
            // The box goes 3 units behind ground_build_x, inside the segment just built.
            Vector3 pos = quavevan.way_V3_airbox_by_X (ground_build_x - 3);
            // Random.Range with ints excludes the upper bound, so mes is 1 to 3. It picks the
            // message key, and 1 uses the simple animation while the others smile.
            int mes = Random.Range (1, 4);
            List<string> baloon_text = new List<string> ();
            baloon_text.Add ("kiwi_throw_airbox" + mes);
            if(mes ==1)
                GameState.MenuUi.call_plane_girl (baloon_text, NUI_menu. _plane_girl_mode.online_short, NUI_kiwi._Atype.simple);
            else
                GameState.MenuUi.call_plane_girl (baloon_text, NUI_menu. _plane_girl_mode.online_short, NUI_kiwi._Atype.smile);
            
            GameState.POOL.get_airbox (air_box, pos, false);
            // After a drop, walls on this segment start at -7.5 and the next three segments get no
            // box.
            walls_to = -7.5f;
            airbox_ground_culldown = 3;
        }
    }

    /// <summary>
    /// Upper bounds are exclusive: shield re-rolls to 2–4, life to 3–4, and special to 2–5. "reset"
    /// sets life to 5–6 and shield to 4–5, and "minus" lowers all three. Any other string changes
    /// nothing.
    /// </summary>
    public void airbox (string comand)
    {
        if (comand == "shield_per_zone") shield_per_zone = Random.Range (2, 5);
        if (comand == "life_per_zone") life_per_zone = Random.Range (3, 5);
        if (comand == "reset")
        {
            life_per_zone = Random.Range (5, 7);
            shield_per_zone = Random.Range (4, 6);
        }
        if ((comand == "reset") || (comand == "set_special")) special_per_zone = Random.Range (2, 6);
        if (comand == "minus")
        {
            life_per_zone--;
            shield_per_zone--;
            special_per_zone--;
        }
    }

    /// <summary>
    /// Called by next_mission when the queue is empty. It advances the zone part, optionally queues
    /// a series turn, then appends the tutorial list, a race, a flight, or a normal series.
    /// </summary>
    void add_missions ()
    {

//СЕРИЯ

        if (GameState.Levels.current_mission && !GameState.Levels.current_mission.GetComponent<mt00_tavern> ())
        {
            // Finishing a series (but not leaving the tavern) moves to the next zone part. After
            // part 3 comes part 1 of the next zone, and the checkpoint is saved at the new
            // position.
            GameState.Player.current_zone_part++;
            if (quavevan.decod (GameState.Player.current_zone_part) > 3)
            {
                GameState.Player.current_zone++;
                GameState.Player.current_zone_part = quavevan.cod (1);
            }
            GameState.Player.set_checkpoint ();
            // The series starts with one turn. turn_missions needs at least two entries.
            missions_order.Add (turn_missions [Random.Range (0, 2)] ); //раз в зону поворот

            GameState.POOL.add_miss_point (GameState.Player.HeroBikeT.position + new Vector3 (0.5f, 0, -0.5f));
            GameState.ZoneLabels.print_zone_number ();
        }

        // Each refill re-rolls the special box counter to 2–5.
        airbox ("set_special");


//УРОВЕНЬ с повторами

        int set_stap = quavevan.decod (GameState.Player.current_zone_part);
        // During the tutorial the queue is a fixed basic, boss 0, boss 2, boss 3 sequence, and
        // nothing below runs.
        if (!GameState.Player.help.main_game) //обучалка
        {
            missions_order.Add (basic_missions [0]);
            missions_order.Add (bosses_missions [0]); 
            missions_order.Add (bosses_missions [2]); 
            missions_order.Add (bosses_missions [3]);
            return;
        }
    
        if (start_from_race && GameState.Player.help.main_game && GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt00_tavern> ())
            missions_order.Add (all_missions [4]);
        else if (!start_from_flight || !GameState.Player.help.main_game)
        {
            add_basic_missions (); //случайная последовательность длинных миссий

            // Inserts count from the end, so the last two basics always follow the inserted boss
            // and turn. Example without a series turn: A,B,C,D becomes A,B,boss0,C,D, then
            // A,B,boss0,turn,C,D, and then the two bosses are appended, eight entries in all.
            // bosses_missions needs at least five entries.
            if (set_stap == 1)
            {
                missions_order.Insert (missions_order.Count - 2, bosses_missions [0]);
                missions_order.Insert (missions_order.Count - 2, turn_missions [Random.Range (0, 2)] );
                missions_order.Add (bosses_missions [1]);
                missions_order.Add (bosses_missions [3]);
            }
            if (set_stap == 2)
            {
                missions_order.Insert (missions_order.Count - 2, bosses_missions [0]);
                missions_order.Insert (missions_order.Count - 2, turn_missions [Random.Range (0, 2)] );
                missions_order.Add (bosses_missions [4]);
                missions_order.Add (bosses_missions [3]);
            }
            if (set_stap == 3)
            {
                missions_order.Insert (missions_order.Count - 2, bosses_missions [0]);
                missions_order.Insert (missions_order.Count - 2, turn_missions [Random.Range (0, 2)] );
                missions_order.Add (bosses_missions [2]);
                missions_order.Add (bosses_missions [3]);
            }
            if (start_from_middle)
            {
                for (int i = 0; i < 4; i++)
                    missions_order.RemoveAt (0);
            }
        } else
        {
            missions_order.Add (bosses_missions [3]);
        }

    }

    /// <summary>
    /// Appends four basic missions: two pairs of basic 0 and 1, each in random order, with one of
    /// the four slots then replaced by basic 2. Example: pairs 1,0 and 0,1 with slot 2 chosen give
    /// 1,0,2,1.
    /// </summary>
    public void add_basic_missions ()
    {
        List<GameObject> mis_list = new List<GameObject> ();
        int stap = quavevan.decod (GameState.Player.current_zone);
        for (int i = 0; i < 2; i++)
        {
            if (Random.Range (0, 2) == 0)
            {
                mis_list.Add (basic_missions [0]);
                mis_list.Add (basic_missions [1]);
            } else
            {
                mis_list.Add (basic_missions [1]);
                mis_list.Add (basic_missions [0]);
            }
        }
        mis_list [Random.Range (0, 4)] = basic_missions [2];
        for (int i = 0; i < 4; i++)
        {
                missions_order.Add (mis_list [i]);     
        }
    }

    /// <summary>
    /// Advances to the next queued mission. The finished one becomes last_mission and is
    /// deactivated, the one before it is destroyed, turns may be inserted in front, the new head is
    /// instantiated, and then speed, water width and meteor level are set for it.
    /// </summary>
    public void next_mission (bool clear)
    {
         
        GameState.Audio.cur_princess = 0;

        GameState.POOL.gbx_mission_ruller.position = new Vector3 (GameState.Levels.ground_build_x, 0, 0);
        // River zones pick a closed border 7 times in 10 (Range 0–9 below 7). Other zones cast 0–3
        // to the border type.
        if (cur_zone_type == zones_types.river)
        {
            if (Random.Range (0, 10) < 7)
                GameState.POOL.border_type = pool._border_type.close;
            else
                GameState.POOL.border_type = pool._border_type.coast;
        } else
        {
            GameState.POOL.border_type = (pool._border_type)Random.Range (0, 4);
        }

        water_prts.emissionRate = 150;
        // Counts every call, turns and tavern included. control_load_list uses it to scale
        // wall_hardness.
        cur_finished_mission_count++;

        List<GameObject> topush_missions = new List<GameObject>();

        if (clear)
        {
            clear_missions ();
            clear_levels ();
        }

        // The head is dropped only when a mission was running, so the first call instantiates
        // entry 0 without skipping it.
        if (current_mission)
        {      
            missions_order.RemoveAt (0);
          
        }
        // The mission two steps back is destroyed. The one just finished stays inactive until the
        // next call.
        if (last_mission)
            Destroy (last_mission);
    
        last_mission = current_mission;
        if (last_mission)
            last_mission.active = false;


        if (missions_order.Count == 0) //если последовательность кончилась добавляем новые
        {    
            add_missions ();
        }

        // Up to the Instantiate below, current_mission is still the mission just finished. Turns
        // are added so that the next mission's required camera angle is reached first.
        if (!clear && current_mission && missions_order.Count > 0) //добавляем повороты
        {

            // A train needs the camera at 90 or 270, and otherwise one random turn is inserted.
            if (missions_order [0].GetComponent<mt05_train> () && ((GameState.cam_root_s.camera_ang != 90) && (GameState.cam_root_s.camera_ang != 270)))
            {
                topush_missions.Add (turn_missions [Random.Range (0, 2)] );
            }
            if (missions_order [0].GetComponent<mt09_general_skeleton> ())
            {
                // A skeleton needs the camera at 0. At 0 two identical turns are queued, which
                // swing it round twice, while 90 and 270 each get the one turn that points back.
                if (GameState.cam_root_s.camera_ang == 0)
                {
                    int i = Random.Range (0, 2);
                    topush_missions.Add (turn_missions [i] );
                    topush_missions.Add (turn_missions [i] );
                } else
                {
                    if (GameState.cam_root_s.camera_ang == 90) topush_missions.Add (turn_missions [0]);
                    if (GameState.cam_root_s.camera_ang == 270)  topush_missions.Add (turn_missions [1] );
                }
            }

            if (missions_order [0].GetComponent<mt10_flight> ())
            {
                // A flight needs the camera at 180: there it gets two identical turns, and at 90
                // or 270 it gets the single turn opposite to the skeleton case.
                if (GameState.cam_root_s.camera_ang == 180)
                {
                    int i = Random.Range (0, 2);
                    topush_missions.Add (turn_missions [i] );
                    topush_missions.Add (turn_missions [i] );
                } else
                {
                    if (GameState.cam_root_s.camera_ang == 90)  topush_missions.Add (turn_missions [1] );
                    if (GameState.cam_root_s.camera_ang == 270)  topush_missions.Add (turn_missions [0] );
                }
            }
        }


        // After a turn no further turns are inserted.
        if (current_mission && current_mission.GetComponent<mt_turn> ())
            topush_missions = new List<GameObject> ();

        //уменьшаем пул аирбоксов
        if ((current_mission && current_mission.GetComponent<mt_turn> ()) ||
            (last_mission && last_mission.GetComponent<mt00_tavern> ()))
        {

        } else
        {
            airbox ("minus");
        }

        if (topush_missions.Count > 0)
        {
            foreach(GameObject GO in topush_missions)
            {
                missions_order.Insert(0, GO);
            }
        }
        if (missions_order.Count > 0)
        {
            
            if (GameState.Player.help.main_game)
            {
                // Route, fugitive and trick missions count toward a bonus. The sixth one (the
                // counter goes above 5) is swapped for basic_missions[3] and the counter restarts.
                if (missions_order [0].GetComponent<mt01_route> () ||
                missions_order [0].GetComponent<mt02_save_the_fugitives> () ||
                missions_order [0].GetComponent<mt03_trick> ())
                {
                    bonus_miss_queue++;
                    if (bonus_miss_queue > 5)
                    {
                        missions_order [0] = basic_missions [3];
                        bonus_miss_queue = 0;
                    }
                    GameState.SaveLoad.save_score_lvl ();
                }
            }
	       // The head prefab is instantiated at the origin under _missions. It stays at index 0 of
	       // the queue until the next call removes it.
	       current_mission = Instantiate (missions_order [0], new Vector3 (), Quaternion.identity) as GameObject;
            current_mission.transform.parent = _missions.transform;
        } 
        long_boost_update ();

        // Starting from 1, the first call rolls and every second call after that rolls again.
        // Widths are 3, 4.5 or 6.
        last_wb_set--;
        if (last_wb_set < 1)
        {
            set_water_border = 3 + Random.Range (0, 3) * 1.5f;
            last_wb_set = 2;
        }
        // Flight, skeleton, train and tavern force width 4.5, bonus uses 4.5 or 6, and duel uses
        // 6. Each of these restarts the roll countdown.
        if (current_mission.GetComponent<mt10_flight> () || current_mission.GetComponent<mt09_general_skeleton> () || current_mission.GetComponent<mt05_train> () || current_mission.GetComponent<mt00_tavern> ())
        {
            set_water_border = 4.5f;
            last_wb_set = 2;
            if (current_mission.GetComponent<mt00_tavern> ())
            {
                // Leaves only 0.01 of the blend from 4.5, so in the tavern the width settles on
                // its target at once.
                GameState.Levels.water_border_phase = 0.01f;
                GameState.Levels.water_border_old = 4.5f;
            }
        }
        if (current_mission.GetComponent<mt06_bonus> ())
        {
            set_water_border = 4.5f + Random.Range (0, 2) * 1.5f;
            last_wb_set = 2;
        }
        if (current_mission.GetComponent<mt08_duel> ())
        {
            set_water_border = 6;
            last_wb_set = 2;
        }

   
        // A pending width equal to the current target is dropped, so step 3 does not reset
        // walls_from and the trigger x for no change.
        if (water_border_new == set_water_border)
            set_water_border = 0;
        if (current_mission.GetComponent<mt_turn> () && water_border_new == 3)
        { //на повороте ширина 3 заменяется на 4.5
            water_border_new = 4.5f;
            set_water_border = 0;
        }

		{
			// The meteor level grows as the queue empties and with the zone. Example: 6 queued in
			// zone 4 gives xx = 0.4 and a maximum of 1, so meteor_global is 0.4. Zones up to 2
			// always give 0.
			float xx = 10-GameState.Levels.missions_order.Count;
			xx = Mathf.Clamp01(xx*0.1f);

			meteor_global = Mathf.Lerp (0, Mathf.Clamp ((quavevan.decod (GameState.Player.current_zone) - 2) * 0.5f, 0, 1), xx);
		}

    }

    /// <summary>
    /// Chooses the speed the new mission wants (5.5, 7, or 5.5 for flight, lava, train, trick, race
    /// and the tutorial) and compares it with cur_lvl_speed. Only the direction, +1 or -1, is
    /// passed to add_long_bost. Turns and the tavern are skipped.
    /// </summary>
    void long_boost_update ()
    {

        if (!(current_mission.GetComponent<mt_turn> () || current_mission.GetComponent<mt00_tavern> ()))
        {
            float speed = 5.5f + Random.Range (0, 2) * 1.5f;
            if (current_mission.GetComponent<mt01_route> () || current_mission.GetComponent<mt02_save_the_fugitives> () || current_mission.GetComponent<mt06_bonus> ())
                speed = 7;
            if (current_mission.GetComponent<mt10_flight> () || current_mission.GetComponent<mt07_lava> () || current_mission.GetComponent<mt05_train> () || current_mission.GetComponent<mt03_trick> () || current_mission.GetComponent<mt04_race> ())
                speed = 5.5f; //полеты на обычной скорости
            if (!GameState.Player.help.main_game)
                speed = 5.5f;
            if (speed != cur_lvl_speed)
            {
                if (speed > cur_lvl_speed)
                    GameState.POOL.add_long_bost (new Vector3 (), 1);
                else
                    GameState.POOL.add_long_bost (new Vector3 (), -1);
            }

        }

    }
//загрузка уровня или таверны


    public void goto_tavern()
    {
        if (GameState.Audio.MUSIC.musicSource.loop)
        {
            GameState.Audio.MUSIC.culldown = true;
            GameState.Audio.MUSIC.play = false;
        }
        GameState.Player.extra_life = false;
        GameState.Player.extra_life_used = false;
        GameState.Player.flight_checkpoint_timer = 0;
        flight_bonus_mission = false;
        // Set before switch_zone_type, so the theme blend takes 0.01 instead of 1, and ground is
        // built with every step in one frame.
        Load_List_fast = true;
        GameState.MenuUi.clear_plane_girl();

        airbox_ground_culldown = 0;
        fire_walls_float = 0;
        water_border_update_x = 0;
        GameState.Player.current_zone = GameState.Player.checkpoint_zone;
        GameState.Player.current_zone_part = GameState.Player.checkpoint_zone_part;
        GameState.ZoneLabels.hide_panel ();

        GameState.Player.current_score = quavevan.cod (0);
        // zone_queue is read cyclically over 15 entries. Example: get_zone_N 17 gives index
        // Repeat(16, 15) = 1.
        switch_zone_type ( GameState.Levels.zone_queue[(int)Mathf.Repeat ((float)(quavevan.get_zone_N () - 1), 15f)]);
        System.GC.Collect ();
        Time.timeScale = 1;
        GameState.MenuUi.elements_close_all ();
		GameState.cam_root_s.current_post = 0;
        GameState.MenuUi.pause_timer = -1;
        GameState.MenuUi.pause = false;
		GameState.POOL.clear_pool (string.Empty); 
        cur_lvl_speed = 5.5f;
        GameState.Player.reset_cur_upgrades();
        way_list = new List<_way_list> ();
        last_mission = null;
        current_mission = null;
        foreach (Transform child in _missions.transform)
        {
            Destroy (child.gameObject);
        }
        // current_mission is null at this point, so next_mission instantiates this single entry
        // without removing it first.
        missions_order = new List<GameObject>();
        missions_order.Insert(0, all_missions[0]);
        next_mission (false);
    }
    public int cur_basic_mission = 0;
    public int cur_bosses_mission = 0;
    public zones_types[] zone_queue; 
    public int bonus_miss_queue = 0;

    /// <summary>
    /// Switches the live materials to a zone theme. It does not change old_zone_Ground_Mat, so
    /// Update blends fog, water and lava from the previous theme over zone_change_timer.
    /// </summary>
    public void switch_zone_type(zones_types newType)
    {

        cur_zone_type = newType;
        cur_zone_Ground_Mat = 0;
        if (cur_zone_type == zones_types.ice) cur_zone_Ground_Mat = 1;
        if (cur_zone_type == zones_types.desert) cur_zone_Ground_Mat = 2;
        if (cur_zone_type == zones_types.river) cur_zone_Ground_Mat = 3;
        if (cur_zone_type == zones_types.hell) cur_zone_Ground_Mat = 4;
        if (cur_zone_type == zones_types.air) cur_zone_Ground_Mat = 5;
        if (Load_List_fast)
            zone_change_timer = 0.01f;
        else
            zone_change_timer = 1;
        // The shader is replaced before copying properties, so the instance takes on the theme
        // material's shader as well as its values.
        ground_material.shader = zone_theme[cur_zone_Ground_Mat].ground.shader;
        ground_material.CopyPropertiesFromMaterial (zone_theme[cur_zone_Ground_Mat].ground);
        GameState.POOL.ground_root.GetComponent<MeshRenderer> ().material = ground_material;
        ground_decal_material.shader = zone_theme[cur_zone_Ground_Mat].road.shader;
        ground_decal_material.CopyPropertiesFromMaterial (zone_theme[cur_zone_Ground_Mat].road);
        border_material.shader = zone_theme[cur_zone_Ground_Mat].border.shader;
        border_material.CopyPropertiesFromMaterial (zone_theme[cur_zone_Ground_Mat].border);
        // The wall tint is the theme color doubled.
        walls_material.SetColor ("_TintColor", zone_theme[cur_zone_Ground_Mat].wall_obstacle_color * 2); 
        GameState.POOL.switch_border_decor_mesh ();

        if (cur_zone_type == zones_types.ice)
            GameState.POOL.ground_root.GetComponent<autoscrooll>().enabled = true;
        else
            GameState.POOL.ground_root.GetComponent<autoscrooll>().enabled = false;
        GameState.POOL.ground_root.GetComponent<MeshRenderer> ().material = ground_material;
        // In river zones the wave sides are mirrored, flat ground is hidden and the wave borders
        // are shown. Other zones do the reverse.
        if (GameState.Levels.cur_zone_type == zones_types.river) {
			GameState.POOL.waveL.localPosition = new Vector3 (0, 0, -water_border);
			GameState.POOL.waveR.localPosition = new Vector3 (0, 0, water_border);
			GameState.POOL.ground.gameObject.active = false;
			GameState.POOL.ground_root.gameObject.active = false;
			GameState.POOL.wave_border_L.parent.gameObject.active = true;
			GameState.POOL.wave_border_R.parent.gameObject.active = true;

		} else {
			GameState.POOL.waveL.localPosition = new Vector3 (0, 0, water_border);
			GameState.POOL.waveR.localPosition = new Vector3 (0, 0, -water_border);
			GameState.POOL.ground.gameObject.active = true;
			GameState.POOL.ground_root.gameObject.active = true;
			GameState.POOL.wave_border_L.parent.gameObject.active = false;
			GameState.POOL.wave_border_R.parent.gameObject.active = false;
		}

        // Removing null entries first means destroyed shadow objects, which compare equal to null
        // in Unity, are not called.
        _shadow_color.RemoveAll(item => item == null);
        foreach (shadow_color XX in _shadow_color)
		{
            XX.set_color();
		}
        GameState.POOL.bike_dirt.startColor = zone_theme[cur_zone_Ground_Mat].dirt_color;

    }



    /// <summary>
    /// Drops the head of the queue and destroys all mission objects. Because current_mission is
    /// then null, a following next_mission(true) does not remove a second entry.
    /// </summary>
    public void clear_missions ()
    {
        last_mission = null;
        current_mission = null;
        if (missions_order.Count > 0)
            missions_order.RemoveAt (0);
        foreach (Transform child in _missions.transform)
        {
            Destroy (child.gameObject);
        }
    }

    /// <summary>
    /// Destroys every root object created after Start, except one named PlayGames_QueueRunner.
    /// </summary>
    void clear_hierarchy ()
    {
        GameObject[] gameObjecs = FindObjectsOfType (typeof(GameObject)) as GameObject[];
        foreach (GameObject GO in gameObjecs)
        {
            if (!GO.transform.parent &&  !start_hierarchy_list.Contains (GO)  && GO.name != "PlayGames_QueueRunner")
            {
                Destroy (GO);
            }
        }
    }

    /// <summary>
    /// Resets the build state to a fresh level: build x back to -15, empty way and Load_List, no
    /// hero, bikers, bikes or life icons, camera at the origin on post 1 and then 0, and fast
    /// loading on.
    /// </summary>
    public void clear_levels ()
    {
        GameState.MenuUi.time_scale = 1;
        GameState.MenuUi.time_scaleGO = 1;
        way_list = new List<_way_list> ();
        start_set_i = 0;
        ground_build_x = -15f;
        // Set to 0 rather than -1, so the next segment starts its step 1 on the first frame.
        Load_List_step = 0;


        GameState.Player.Hero = null;
        GameState.Player.controlable = true;
        GameState.Player.Hero_shield_active = 0;
        foreach (player._bikers XX in GameState.Player.bikers)
        {
            Destroy (XX.GO);
        }
        GameState.Player.bikers = new List<player._bikers> ();

        foreach (Transform child in transform) //удаляем группу Missions
        {
            Destroy (child.gameObject);
        }
        GameObject[] bikers = GameObject.FindGameObjectsWithTag ("bike"); // удаляем мотоциклы
        foreach (GameObject Go in bikers)
        {
            Destroy (Go.gameObject);
        }
        if (GameState.Player.hero_lifes.Count > 0)
        {
            foreach (GameObject Go in GameState.Player.hero_lifes)
            {
                // Life objects are only deactivated here, not destroyed.
                Go.active = false;
            }
        }
        GameState.Player.hero_lifes = new List<GameObject> ();
        clear_hierarchy ();
        Load_List_fast = true;
        GameState.cam_root_s.look_at = my_camera._look_at.Hero;
        GameState.cam_root_s.gameObject.transform.position = new Vector3 ();
        GameState.cam_root_s.camera_speed = 0;
        GameState.cam_root_s.set_post (1);
        GameState.cam_root_s.current_post = 0;
        GameState.cam_root_s.camera_speed = 0;
        Load_List = new List<GameObject> ();

	
    }

    /// <summary>
    /// A pending width change starts once the hero passes water_border_update_x with no blend
    /// running. The width then follows wave_walk_Curve over 2 seconds while waves and ground scale
    /// track it. The susha value is eased in the same pass.
    /// </summary>
    void update_waterborder()
    {
        if (GameState.Player.HeroBikeT)
        {
			bool activate_update = (water_border_new != water_border) && (water_border_phase == 0);
			float temp_update_x = water_border_update_x;
			Vector3 HeroPos = GameState.Player.HeroBikeT.position;
            if ( activate_update && (temp_update_x < HeroPos.x))
            {
                water_border_old = water_border;
                water_border_phase = 1;
            }
        }
        if (water_border_phase > 0)
        {
            water_border_phase = Mathf.Clamp01 (water_border_phase -= Time.deltaTime * 0.5f);

            water_border = Mathf.Lerp (water_border_new, water_border_old, wave_walk_Curve.Evaluate (water_border_phase));
            if (GameState.Levels.cur_zone_type == zones_types.river) {
				GameState.POOL.waveL.localPosition = new Vector3 (0, 0, -water_border);
				GameState.POOL.waveR.localPosition = new Vector3 (0, 0, water_border);
			} else
			{
				GameState.POOL.waveL.localPosition = new Vector3 (0, 0, water_border);
				GameState.POOL.waveR.localPosition = new Vector3 (0, 0, -water_border);
			}
            GameState.POOL.ground.transform.localScale = new Vector3 (55, water_border * 2, 1);
        }

        // Example: border 6 with wave offset 0 gives set_susha 1, which is _WaterBorder 6. A drop
        // restarts the blend from the new lower value, so drops apply at once and rises lag over
        // about 2.9 seconds (1 / 0.35).
        float set_susha = (water_border + wave_Curve.Evaluate (Mathf.Repeat (Time.time / wave_speed, 1))) / 6;
        if (water_susha > set_susha || water_susha_phase == 0) {
            water_susha_phase = 1;
            water_susha_from = set_susha;
        }
        if (water_susha_phase > 0) {
            water_susha_phase = Mathf.Clamp01 (water_susha_phase -= Time.deltaTime * 0.35f);
            water_susha = Mathf.Lerp (set_susha, water_susha_from, water_susha_Curve.Evaluate (water_susha_phase));
            GameState.POOL.ground_root.transform.localScale = new Vector3 (1, 1, set_susha);
            GameState.Levels.ground_material.SetFloat ("_WaterBorder", water_susha * 6);
            if (GameState.Levels.cur_zone_type == zones_types.river) {
				GameState.POOL.wave_border_L.localPosition = new Vector3 (0, 0, water_border - set_susha * 6);
				GameState.POOL.wave_border_R.localPosition = new Vector3 (0, 0, water_border - set_susha * 6);
			}
        }


		// Resetting to the parent origin first keeps the offset from building up. The back water
		// ends 250 units back along the camera's wiev_vec.
		GameState.POOL.water_back.transform.localPosition = new Vector3 (0, 0, 0);
		GameState.POOL.water_back.transform.position -= GameState.cam_root_s.wiev_vec * 250;



    }





    /// <summary>
    /// Runs after every Update, so the trigger check uses the hero's position for this frame.
    /// </summary>
    new void LateUpdate ()
    {
        update_waterborder ();
    }

// обновление туч
    void meteor_controller ()
    {
        // Meteors only run in the main game with a hero on a bike.
        if (GameState.Player && GameState.Player.HeroBikeT && GameState.Player.help.main_game)
        {
            if (meteor_wait_timer > 0)
                meteor_wait_timer -= Time.deltaTime;
            else if ((meteor_attak_timer > 0) & (meteor_speed * meteor_global > 0))
            {
                meteor_attak_timer -= Time.deltaTime;
                meteor_phase -= Time.deltaTime * meteor_speed * meteor_global;
                if (meteor_phase < 0)
                {
                    // Each meteor lands off-road ahead of the hero at cur_lvl_speed * 1.8. At 5.5
                    // that is 9.9 units ahead.
                    GameState.POOL.add_meteor (quavevan.way_offroad_V3_by_X (GameState.Player.HeroBikeT.position.x + GameState.Levels.cur_lvl_speed * 1.8f));
                    meteor_phase = 0.5f + Random.Range (0, 11) * 0.1f;
                }
                
            } else 
            {
                meteor_attak_timer = Random.Range (10f, 20f);
                meteor_wait_timer = Random.Range (5f, 35f);
            }
        }
    }

    /// <summary>
    /// Order each frame: meteors, wall glow, zone blend, head size, one ground build step, and the
    /// debug keys.
    /// </summary>
    void Update ()
    {
        meteor_controller ();

        // Walls glow while the speed-up fire is shown with offset above 0.5, fading in or out over
        // one second.
        if (GameState.POOL.fire_speedUP.gameObject.active && GameState.POOL.fire_speedUP.offset > 0.5)
            fire_walls_float = Mathf.Clamp01 (fire_walls_float + Time.deltaTime);
        else
            fire_walls_float = Mathf.Clamp01 (fire_walls_float - Time.deltaTime);
        walls_material.SetFloat ("_Outline", fire_walls_float * 0.025f);

//прорисовка смены зоны
        if (zone_change_timer > 0)
        {
            zone_change_timer = Mathf.Clamp01 (zone_change_timer - Time.deltaTime * 0.5f);
            float[] LVA_set = new float[2];
            // Lava z goes from LVA_set[0] at timer 1 to LVA_set[1] at timer 0. A new lava theme
            // slides it from -25 to -5, an old lava theme slides it from -5 to -25, and otherwise
            // it stays at -25.
            if (zone_theme [old_zone_Ground_Mat].lava)
            {
                LVA_set [0] = -5;
                LVA_set [1] = -25;
            } else
            {
                LVA_set [0] = -25;
                LVA_set [1] = -25;
            }
            if (zone_theme [cur_zone_Ground_Mat].lava)
            {
                LVA_set [0] = -25;
                LVA_set [1] = -5;
            }
            float set_lava = Mathf.Lerp (LVA_set [1], LVA_set [0], zone_change_timer);

            for (int i = 0; i < 2; i++)
            {
                GameState.POOL.LAVA [i].localPosition = new Vector3 (0, -1.39f, set_lava);
                // Lava is shown only in air or hell zones, or when the new theme has lava. It is
                // hidden once the blend finishes (timer down to 0) if the theme has none.
                if (GameState.Levels.cur_zone_type != zones_types.air && GameState.Levels.cur_zone_type != zones_types.hell)
                    GameState.POOL.LAVA [i].gameObject.active = false;
                if (zone_theme [cur_zone_Ground_Mat].lava)
                    GameState.POOL.LAVA [i].gameObject.active = true;
                if (zone_change_timer == 0 && !zone_theme [cur_zone_Ground_Mat].lava)
                    GameState.POOL.LAVA [i].gameObject.active = false;
            }

            // Weight 1 - timer runs from 0 (old theme) to 1 (new theme) as the timer falls.
            fog_line.color = Vector4.Lerp (zone_theme [old_zone_Ground_Mat].fog_color, zone_theme [cur_zone_Ground_Mat].fog_color, 1 - zone_change_timer);
            fog_center.color = Vector4.Lerp (zone_theme [old_zone_Ground_Mat].centr_color, zone_theme [cur_zone_Ground_Mat].centr_color, 1 - zone_change_timer);
            reflect_material.color = Vector4.Lerp (zone_theme [old_zone_Ground_Mat].reflect_color, zone_theme [cur_zone_Ground_Mat].reflect_color, 1 - zone_change_timer);
            water_prts_material.color = Vector4.Lerp (zone_theme [old_zone_Ground_Mat].water_color, zone_theme [cur_zone_Ground_Mat].water_color, 1 - zone_change_timer);
            water_prts.startSpeed = Mathf.Lerp (zone_theme [old_zone_Ground_Mat].water_x_speed, zone_theme [cur_zone_Ground_Mat].water_x_speed, 1 - zone_change_timer);
            water_prts.startSize = Mathf.Lerp (zone_theme [old_zone_Ground_Mat].water_prts_size, zone_theme [cur_zone_Ground_Mat].water_prts_size, 1 - zone_change_timer);
			water_back_material.SetColor("_TopColor", Vector4.Lerp (zone_theme [old_zone_Ground_Mat].back_water_top, zone_theme [cur_zone_Ground_Mat].back_water_top, 1 - zone_change_timer));
			water_back_material.SetColor("_BottomColor", Vector4.Lerp (zone_theme [old_zone_Ground_Mat].back_water_bottom, zone_theme [cur_zone_Ground_Mat].back_water_bottom, 1 - zone_change_timer));
        }else
			old_zone_Ground_Mat = cur_zone_Ground_Mat;


		// головы куки
		if (xxl_head_timer > 0) {
			xxl_head_timer -= Time.deltaTime;
			cur_head_size = Mathf.Clamp01 (cur_head_size + Time.deltaTime * 5);
		} else {
			cur_head_size = Mathf.Clamp01 (cur_head_size - Time.deltaTime * 5);
		}


		control_load_list ();

		// Debug keys, only with temp_hotkeys, step the head size by 0.5 within 1–3.
		if (Input.GetKeyDown (KeyCode.UpArrow) && GameState.Player.temp_hotkeys) {
			cur_head_size = Mathf.Clamp (cur_head_size + 0.5f, 1, 3);
		}
		if (Input.GetKeyDown (KeyCode.DownArrow) && GameState.Player.temp_hotkeys) {
			cur_head_size = Mathf.Clamp (cur_head_size - 0.5f, 1, 3);

		}


    }

    /// <summary>
    /// Appends 15 way points, one per unit for x from ground_build_x - 15 to ground_build_x - 1, by
    /// steering WC[0] between the water borders. The list is cut by 15 once it holds more than 30
    /// points.
    /// </summary>
    void add_way ()
    {
		int i;
            if (way_list.Count > 30) {
				for (i = 0; i < 15; i++)
                    way_list.RemoveAt (0);
            }

			way_start_border = (int)ground_build_x - 45;
			if (way_start_border < -15) way_start_border = -15;



			// The way stays 2 units inside the water border on each side.
			float set_W_border = GameState.Levels.water_border_new - 2;
			float set_W2_border = -GameState.Levels.water_border_new + 2;

			if (GameState.Levels.current_mission) {
				mt05_train TR = GameState.Levels.current_mission.GetComponent<mt05_train> ();
				// While the train's front is ahead of the hero, the way is kept off one half: at
				// camera angle 90 the lower bound rises to 1, and otherwise the upper bound falls
				// to -1.
				if (TR && TR.Train.Count > 0) {
					Vector3 TRR = TR.Train [0].transform.position;
					if (TRR.x > GameState.Player.Hero.transform.position.x) {
						if (GameState.cam_root_s.camera_ang == 90)
							set_W2_border = 1;
						else
							set_W_border = -1;
					}
				}
			}
			for (int k = 0; k < 1; ++k)
			{

				for (int i2 = 0; i2 < 15; ++i2) {
					WC [k].way_direction_timer--;
					if (WC [k].way_direction_timer <= 0) {
						float XXPP = WC [k].way_direction_to;
						// Every 3–8 points the target flips: 1 + 2 = 3 wraps to -1, and -1 + 2 =
						// 1.
						WC [k].way_direction_timer = Random.Range (3, 9);
						WC [k].way_direction_to += 2;
						if (WC [k].way_direction_to > 1)
							WC [k].way_direction_to = -1;
					}
					// Crossing a bound forces the target back inward, which wins over the timed
					// flip.
					if (WC [k].way_z > set_W_border)
						WC [k].way_direction_to = -1;
					if (WC [k].way_z < set_W2_border)
						WC [k].way_direction_to = 1;
					if ((WC [k].way_direction_to == 0) && (Mathf.Abs (WC [k].way_direction) < 1))
						WC [k].way_direction = 0;

					// Direction moves 0.75 per point toward the target, clamped to -1..1, and z
					// moves by the direction each point.
					if (WC [k].way_direction < WC [k].way_direction_to)
						WC [k].way_direction = Mathf.Clamp (WC [k].way_direction + 0.75f, -1, 1);
					if (WC [k].way_direction > WC [k].way_direction_to) {
						WC [k].way_direction = Mathf.Clamp (WC [k].way_direction - 0.75f, -1, 1);
					}
					WC [k].way_z += WC [k].way_direction;
					_way_list set_way = new _way_list ();
					set_way.x_cord = ground_build_x + i2 - 15;
					set_way.z_cord = WC [k].way_z;
					// The angle in degrees is -90 for a straight line, -135 at direction 1 and -45
					// at direction -1.
					set_way.angle = (WC [k].way_direction * -45) - 90;
					way_list.Add (set_way);
				    
					if (visualize_way)
					{
						GameObject X = Instantiate(way, new Vector3 (set_way.x_cord, 0.1f, set_way.z_cord), Quaternion.Euler (0, set_way.angle, 0)) as GameObject;
						
					}
				    
				}
			}
    }

    /// <summary>
    /// Builds the Load_List head one step per frame: steps 1–4 ground, way, borders and special
    /// ground; 6–8 walls; 10 hero; 11 mission hooks; 14 done. Steps 0, 5, 9, 12 and 13 do nothing.
    /// In fast mode every step runs in one frame.
    /// </summary>
    void control_load_list ()
    {
        if (Load_List.Count > 0) {
            Load_List_step++;

            if (Load_List_step == 1 || Load_List_fast) {
                // Each segment is 15 units long. Starting at -15, the first segment moves the
                // build x to 0.
                ground_build_x += 15f;
                cur_GN = Load_List [0].GetComponent<ground_new> ();
                meteor_speed = cur_GN.meteor_speed;
            }
            if (Load_List_step == 2 || Load_List_fast) {
                GameState.POOL.ground_UPD ();
            }
            if (Load_List_step == 3 || Load_List_fast) {
                walls_from = cur_GN.walls_from;
                walls_to = cur_GN.walls_to;
				if (first_GR) {first_GR = false; walls_from = -7.5f;}
                if (GameState.Levels.current_mission) {
                    mt06_bonus B = GameState.Levels.current_mission.GetComponent<mt06_bonus> ();
                    // A bonus mission with start_x below 1 is just starting: after the message,
                    // three bonus boxes are placed at z 0, 2.5 and -2.5. Setting start_x makes
                    // this run only once.
                    if (B && B.start_x < 1) {
                        List<string> mes = new List<string> ();
                        mes.Add ("kiwi_lets_rock");
                        GameState.MenuUi.call_plane_girl (mes, NUI_menu. _plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
                        B.start_x = ground_build_x - 5;
                        walls_from = -8f;
                        for (int i = 0; i < 3; i++) {
                            Vector3 xx = new Vector3 (GameState.Levels.ground_build_x - 11, 0, 0);
                            if (i == 1)
                                xx = new Vector3 (GameState.Levels.ground_build_x - 10, 0, 2.5f);
                            if (i == 2)
                                xx = new Vector3 (GameState.Levels.ground_build_x - 12, 0, -2.5f);
                            GameState.POOL.get_airbox (GameState.POOL._airbox_bonus [i], xx, false);
                        }
                    }
                }
                // A pending width applies from this segment's start: water_border_update_x is set
                // there, and walls_from 0 keeps walls off the changing edge.
                if (set_water_border > 0) {
                    water_border_new = set_water_border;
                    walls_from = 0;
                    water_border_update_x = ground_build_x - 15f;
                }
                set_water_border = 0;

            }
            if (Load_List_step == 4 || Load_List_fast) {
                add_way ();

                if (cur_GN.enable_borders)
                    GameState.POOL.border_decal_UPD ();
            }
            if (Load_List_step == 4 || Load_List_fast) {
                // Boxes are not dropped in air zones or in the tutorial, and a cooldown skips one
                // segment per call.
                if (cur_zone_type != zones_types.air)
                    if (cur_GN.enable_airbox && GameState.Player.help.main_game) {
                        if (airbox_ground_culldown <= 0)
                            add_airbox ();
                        else
                            airbox_ground_culldown--;
                    }

            }
            if (cur_GN.ground_type == ground_new.GR_type.air) {
                if (Load_List_step == 4 || Load_List_fast) {
                    if (cur_GN._fly_type == ground_new.air_type.takeoff)
                        GameState.POOL.build_takeoff_ground ();
                    if (cur_GN._fly_type == ground_new.air_type.landing)
                        GameState.POOL.build_landing_ground ();
                    if (cur_GN._fly_type == ground_new.air_type.angar_start)
                        GameState.POOL.build_angar_start ();
                    if (cur_GN._fly_type == ground_new.air_type.in_air)
                        GameState.POOL.build_in_air_ground ();
                }
            }
            if (cur_GN.ground_type == ground_new.GR_type.turn) {
                if (Load_List_step == 4 || Load_List_fast) {
                    float angle_rot = 0;
                    // A right turn passes 1 and a left turn passes -1. Any other turn_type passes
                    // 0.
                    if (cur_GN.turn_type == ground_new.turn_to.right)
                        angle_rot = 1;
                    if (cur_GN.turn_type == ground_new.turn_to.left)
                        angle_rot = -1;
                    GameState.POOL.build_turn_ground (angle_rot);
                }
            }
            if (cur_GN.ground_type == ground_new.GR_type.trick) {
                if (Load_List_step == 4 || Load_List_fast) {
                    current_mission.GetComponent<mt03_trick> ().pool_build_trick_GR ();
                }
            }
            if (cur_GN.ground_type == ground_new.GR_type.standart || cur_GN.ground_type == ground_new.GR_type.air) {
                if (Load_List_step == 6 || Load_List_fast) {
                    // Base hardness from the decoded zone part (1–3) and zone (1, 2, 3, 4, above
                    // 4). Example: part 2 of zone 3 gives 3.
                    if (quavevan.decod (GameState.Player.current_zone_part) == 1) { //1 этап
                        if (quavevan.decod (GameState.Player.current_zone) == 1) {
                            wall_hardness = 0;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 2) {
                            wall_hardness = 1;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 3) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 4) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) > 4) {
                            wall_hardness = 3;
                        }
                    }
                    if (quavevan.decod (GameState.Player.current_zone_part) == 2) { //2 этап
                        if (quavevan.decod (GameState.Player.current_zone) == 1) {
                            wall_hardness = 1;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 2) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 3) {
                            wall_hardness = 3;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 4) {
                            wall_hardness = 4;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) > 4) {
                            wall_hardness = 5;
                        }
                    }
                    if (quavevan.decod (GameState.Player.current_zone_part) == 3) { //3 этап
                        if (quavevan.decod (GameState.Player.current_zone) == 1) {
                            wall_hardness = 2;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 2) {
                            wall_hardness = 3;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 3) {
                            wall_hardness = 4;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) == 4) {
                            wall_hardness = 6;
                        }
                        if (quavevan.decod (GameState.Player.current_zone) > 4) {
                            wall_hardness = 7;
                        }
                    }
                   
                    // Scaling reaches full strength after three missions (3 * 0.34 = 1.02, clamped
                    // to 1). Example: base 3 after one mission gives (int)1.02 = 1, then 2 after
                    // the +1. A race uses full strength, a bonus always 8, and the tutorial always
                    // 3.
                    float xx = Mathf.Clamp01(cur_finished_mission_count * 0.34f);
                    if (current_mission && current_mission.GetComponent<mt04_race>())
                        xx = 1;
                    wall_hardness =(int)( wall_hardness * xx); // В ЗАВИСИМОСТИ ОТ КОЛИЧЕСТВА ПРОЙДЕНЫХ МИССИЙ
                    if (current_mission && current_mission.GetComponent<mt06_bonus>())
                        wall_hardness = 7;
                    if (!GameState.Player.help.main_game)
                        wall_hardness = 2;

                    wall_hardness++;
                }

                if (Load_List_step == 7 || Load_List_fast) {
                    if (cur_GN.walls_enable) {
                        GameState.POOL.walls_UPD (0);
                    }
                }
                if (Load_List_step == 8 || Load_List_fast) {
                    if (cur_GN.walls_enable) {// слой 2
                        // The second wall layer needs hardness above 4 after the +1. Example: part
                        // 3 of zone 4 at full strength gives 7.
                        if (wall_hardness > 4) {
                            GameState.POOL.walls_UPD (1);
                        }
                    }
                }
            }
            if (Load_List_step == 10 || Load_List_fast) {
              
                check_hero ();
            }
            if (Load_List_step == 11 || Load_List_fast) {

                mission_specials ();
            }
            if (Load_List_step == 14 || Load_List_fast) {

                    // Fast mode ends with the first finished segment outside the tavern. Step -1
                    // makes the next frame step 0, so each segment takes at least 16 frames.
                    if (!current_mission || !current_mission.GetComponent<mt00_tavern> ())
                    {
						Load_List_fast = false;
				}
                Load_List_step = -1;
                Load_List.RemoveAt (0);
            }
        }
    }

	
    /// <summary>
    /// Spawns a hero when none exists. The skin is placed at (1,0,-2), lowered 0.5 in rivers, or at
    /// (-10,0,0) before main_start, then mounted on the zone's vehicle and registered in bikers.
    /// </summary>
    public void check_hero(){
        if (!GameState.Player.Hero) {
            Vector3 set_V3 = new Vector3 (1, 0, -2);
            if (GameState.Levels.cur_zone_type == zones_types.river)
                set_V3 = new Vector3 (1, -0.5f, -2);
            if(!GameState.Player.help.main_start)
                set_V3 = new Vector3 (-10, 0, 0);
            GameObject Go = Instantiate (GameState.Player.current_skin, set_V3, Quaternion.identity) as GameObject;
            biker BK = Go.GetComponent<biker> ();
            player._bikers set_biker = new player._bikers();
            set_biker.GO = Go;
            set_biker.crash_timer = 0;
            GameState.Player.bikers.Add (set_biker);
            // Hero is null or destroyed here, so under Unity's equality this matches an entry
            // whose GO is likewise gone. Its AI passes to the new entry and the stale entry is
            // removed.
            for (int i = 0; i < GameState.Player.bikers.Count; i++) {
                if (GameState.Player.bikers [i].GO == GameState.Player.Hero) {
                    set_biker.AI = GameState.Player.bikers [i].AI;
                    GameState.Player.bikers.RemoveAt (i);
                    break;
                }
            }
            GameState.Player.Hero = Go;
            GameObject PrBike = null;
            // Ground indices 0, 1, 2 and 4 ride the ground vehicle, 3 (river) the water one, and 5
            // (air) the air one. A skin's special transport replaces the default.
            if (GameState.Levels.cur_zone_Ground_Mat == 0 || GameState.Levels.cur_zone_Ground_Mat == 1 || GameState.Levels.cur_zone_Ground_Mat == 2 || GameState.Levels.cur_zone_Ground_Mat == 4) {
                if (BK.special_transport.ground)
                    PrBike = BK.special_transport.ground;
                else
                    PrBike = GameState.InstanceContent.transport.bike;
            }
            if (GameState.Levels.cur_zone_Ground_Mat == 3) {
                if (BK.special_transport.water)
                    PrBike = BK.special_transport.water;
                else
                    PrBike = GameState.InstanceContent.transport.boat;
            }
            if (GameState.Levels.cur_zone_Ground_Mat == 5) {
                if (BK.special_transport.air)
                    PrBike = BK.special_transport.air;
                else
                    PrBike = GameState.InstanceContent.transport.plane;
            }
            GameObject BKE = Instantiate (PrBike, set_V3, Quaternion.identity) as GameObject;
            BK.bike = BKE;
            BK.biker_do = biker._biker_do.ride_bike;
            BK.biker2bike ();
            GameState.Player.update_hero_scripts ();
            // Final scale is the shared biker scale times this biker's own b_scale.
            GameState.Player.HeroBikeT.localScale = new Vector3 (GameState.Player.bikers_scale, GameState.Player.bikers_scale, GameState.Player.bikers_scale) * GameState.Player.Hero_biker.b_scale;
            if (!GameState.Levels.start_from_race && GameState.Player.help.main_start) {
                GameState.POOL.add_miss_point (new Vector3 (set_V3.x - 1, 0, set_V3.z - 1));
            }
            GameState.Audio.switch_drift_loop ();
        }
    }

    /// <summary>
    /// Per-segment hooks for the current mission type. Several mission types can match, and each
    /// present component runs.
    /// </summary>
    void mission_specials ()
    {
        if (current_mission) {
            mt04_race IL = current_mission.GetComponent<mt04_race> ();
            if (IL)
                IL.AfterLoad (); //удалает дополнительные бикеры

            mt01_route MRR = current_mission.GetComponent<mt01_route> ();
            if (MRR)
                MRR.add_coins ();
            
            mt02_save_the_fugitives FG = current_mission.GetComponent<mt02_save_the_fugitives> ();
            // A fugitive is added only once the camera is past a positive start_x, and only while
            // none exists.
            if (FG && !FG.fugitive && FG.start_x > 0)
            {
				if (FG.start_x < GameState.cam_root.transform.position.x) FG.add_fugitive();
            }

            mt07_lava L = current_mission.GetComponent<mt07_lava> ();
            if (L)
                L.AfterLoad ();

            mt05_train TR = current_mission.GetComponent<mt05_train> ();
            if (TR)
                TR.Build_new_train ();

            mt08_duel MTD = current_mission.GetComponent<mt08_duel> ();
            if (MTD)
                MTD.add_opponent ();
        }
    }


// отключение миссий

    [System.Serializable]
    public class _enabled_missions
    {
        public bool _04_race = true;
        public bool _05_train = true;
        public bool _07_lava = true;
        public bool _08_combat = true;
        public bool _10_fly = true;
    }


// создание пути для Захиста и головы кики

    [System.Serializable]
    public class _way_list
    {
        internal float x_cord;
        internal float z_cord;
        internal float radius;
        /// <summary>
        /// Set by add_way in degrees: -90 for straight, -135 and -45 at full swing.
        /// </summary>
        internal float angle;
        internal bool passable = true; //true прямая линия, false - часть окружности
    }

		/// <summary>
		/// add_way only uses the entry at index 0.
		/// </summary>
		internal List<_way_construct> WC = new List<_way_construct>();
    [System.Serializable]
    public class _way_construct
    {
  
        /// <summary>
        /// Steering value from -1 to 1, added to way_z for each way point.
        /// </summary>
        internal float way_direction;
        /// <summary>
        /// Number of way points left until way_direction_to flips.
        /// </summary>
        internal int way_direction_timer;
        internal float way_z;
        /// <summary>
        /// Steering target of -1 or 1, and the starting value 1 sends the first swing toward
        /// positive z.
        /// </summary>
        internal float way_direction_to = 1;
    }

    [Header ("построение пути")]
    public List<_way_list> way_list = new List<_way_list> ();


//структура состоит из трех моментов для разных этапов
    [System.Serializable]
    public class _order_missions
    {
        public GameObject mis1;
        public GameObject mis2;
        public GameObject mis3;
    }

    [Header ("миссии")]
    public List<GameObject>  all_missions= new List<GameObject>();
    /// <summary>
    /// Running mission instance. next_mission replaces it with a fresh instance of the queue head.
    /// </summary>
    internal GameObject current_mission;
    /// <summary>
    /// The previous mission, kept inactive until the next next_mission call destroys it.
    /// </summary>
    internal GameObject last_mission;
    public GameObject _missions;

    [System.Serializable]
    public class _enabled_zones
    {
        public bool forest = true;
        public bool ice = true;
        public bool desert = true;
        public bool river = true;
        public bool hell = true;
    }

    public enum _lvl_type{combat,train,general}


    /// <summary>
    /// Raised on every next_mission call. Wall hardness uses it as a 0.34-per-mission ramp.
    /// </summary>
    public float cur_finished_mission_count = 0;

    /// <summary>
    /// While true, control_load_list runs every build step of a segment in one frame. It is cleared
    /// after a segment finishes outside the tavern.
    /// </summary>
    public bool Load_List_fast = false;
    /// <summary>
    /// Queue of ground segment prefabs carrying ground_new. The head is removed after its step 14.
    /// </summary>
    public List<GameObject> Load_List = new List<GameObject> ();
    /// <summary>
    /// Current build step, -1 between segments.
    /// </summary>
    int Load_List_step = -1;
    internal float ground_build_x = -15; // позиция от которой расчитываются блоки вне камеры которые нужно построить
    [System.Serializable]
    public class _zone_theme
    {
        public string name;
        public bool enable_ground;
        public Material TurnRoad;
        public Material road;
        public Material ground;
        public Material border;
        public Material water;
        public Mesh border_decor_mesh;
        [Header ("вода")]
        public bool enable_water;
        public Color water_color;
        public float water_prts_size;

        public Color water_border_color;
        public float water_x_speed;
        public Color reflect_color;
		public Color back_water_top;
		public Color back_water_bottom;
        [Header ("грязь и тени")]
        public Color dirt_color;
        public Color shadow_color;
        public Color wall_obstacle_color;
        [Header ("другие особенности")]
        public Material skeleton;
        public Material forgitive;
        public bool lava;

        public Color fog_color; // цвет заднего тумана
        public Color centr_color; //прорисовка центрального тумана
        [Header ("отражения")]
        public bool reflections = true;
    }

}
