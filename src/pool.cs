/*
 * Keeps a scene-wide stock of preallocated game objects, particle systems and audio sources, and
 * hands them out by moving and reactivating them instead of creating new ones. Most add_ methods
 * advance a per-kind cursor through a fixed array, wrap it to zero, switch the chosen object off
 * and on at the requested position and reset its state. A few others scan for the first inactive
 * instance and do nothing when none is free. The build_ and _UPD methods place turn pieces,
 * borders, ground, walls and mission props relative to GameState.Levels.ground_build_x. clear_pool
 * parks or deactivates everything and clears the particles; Start calls it once.
 */
using UnityEngine;
using UnityEngine.UI;

public class pool : MonoBehaviour
{
    [Header("decals")]
    public ParticleSystem mini_decals;
    public  Transform[] border_decals;
    /// <summary>
    /// Ring cursor for border_decals; border_decal_UPD advances it twice per call, once for each
    /// side of the track.
    /// </summary>
    int border_decals_cur;

    public MeshFilter[] border_decor_mf;
    /// <summary>
    /// Exposed in the inspector; no method in this class reads it.
    /// </summary>
    public float ground_decal_y = 0.025f;
    public Transform[] Rocks;
    /// <summary>
    /// Ring cursor for Rocks, advanced before use, so after startup the first rock used is index 1
    /// and index 0 comes only after a wrap.
    /// </summary>
    int cur_Rock;

    /// <summary>
    /// Chooses how border_decal_UPD offsets the two side decals; open skips placement entirely.
    /// </summary>
    public enum _border_type { close, open, random , coast, help_start }
    public _border_type border_type;
    [Header("obstacles")]
    public bool obstacle_skip;
    /// <summary>
    /// One obstacle set per ground material; add_obstacle and walls_UPD index it with
    /// GameState.Levels.cur_zone_Ground_Mat, so it needs at least as many entries as there are
    /// ground materials.
    /// </summary>
    public _obstacles[] obstacles;
    [System.Serializable]
    public class _obstacles
    {
        public GameObject[] GO;
    }


    int cur_obst;

    [Header("map parts")]
    public GameObject[] tramplins_x100;
    int cur_trump_x100;
    public GameObject[] tramplins_x150;
    int cur_trump_x150;

    [Header("npc")]
    public npc_skeleton[] skeleton;
    public npc_scared[] npc_scared;
    int cur_scared;

    [Header("special")]
    public NUI_elements helix;

    public NUI_elements turning;

    public GameObject temp_block_screen;

    public NUI_elements finger_el;
    public NUI_journal_special finger_sc;
    public GameObject help_maincontrol;

    public speed_up_long long_boost;
    public speed_up[] short_boost;
    public heart_life[] heart_lifes;

    public Transform ground_txt;

    public miss_point_flag miss_point;

    public gr_pointers_turn_ground[] gr_turn;
    /// <summary>
    /// Alternates between 0 and 1 in build_turn_ground, so only the first two gr_turn entries are
    /// ever placed.
    /// </summary>
    int gr_turn_Q;

    int cur_short_boost;
    public bomb_drop_place[] B_drop_place;
    int cur_B_drop_place;
    public bomb[] bombs;
    int cur_bomb;

    public shot_place S_place;

    public fire_speed_up fire_speedUP;

    public GameObject[] fire_spheres;
    int cur_fire_spheres;


    public GameObject shield_restart;

    public Transform plane_shot_root;

    public GameObject[] plane_shot_trail;
    int cur_plane_shot_trail;



    public ParticleSystem air_bombs;
    public ParticleSystem meteors;
    public ParticleSystem kiwi_rockets;
    public ParticleSystem meteors_target;

    public MeshRenderer circle_progress_mat;

    public Transform[] LAVA;

    public NUI_help_arrow help_arrow;

    [Header("effects")]
    public ParticleSystem ice_drift_trail;
    public ParticleSystem speed_wind_trails;
    public bang[] bangs;

    [System.Serializable]
    public class _bang_decor
    {
        public Transform b_go;
        public ParticleSystem light;
        public ParticleSystem minibang;
        public ParticleSystem parts;
        public ParticleSystem spheres;
    }

    /// <summary>
    /// Only b_go is moved; the four particle systems are emitted from wherever b_go puts them, so
    /// they are expected to sit under it.
    /// </summary>
    public _bang_decor bang_decor;


    int cur_bang;
    public GameObject[] hit_obstacles;
    int cur_hitObst;
    public train_bullet_hole[] train_bullet_holes;
    int cur_tbh;
    public GameObject plane_shadow;

    public ParticleSystem minus_heart;

    public Transform trails_root;

    public ParticleSystem hit_coin;
    public ParticleSystem hearts;

    public AnimationCurve addscore_scale;
    public RectTransform addscore;
    public RectTransform addscore_pool;
    public Text[] addscoreT;
    int addscore_cur;

    public ParticleSystem bike_dirt;
    public ParticleSystem burning;
    public ParticleSystem skeleton_bones;

    public GameObject GunTrail;

    public GameObject[] splashes;
    int current_splash;

    [Header("npcs")]
    public coin[] _Coin;
    /// <summary>
    /// Internal so other classes can read the last coin slot used by add_coin.
    /// </summary>
    internal int cur_coin;


    [Header("walls")]
    public Transform[] walls;
    int cur_wall;
    
    [Header("ground")]

    public Transform ground_root;
    public Transform ground;
    public Transform waves;
    public Transform waveL;
    public Transform waveR;

    public Transform wave_border_L;
    public Transform wave_border_R;

    public Transform water_back;


    /// <summary>
    /// Named slots for the single-instance air boxes; clear_pool deactivates every one of them, so
    /// each must be assigned.
    /// </summary>
    [System.Serializable]
    public class _airbox
    {
        public air_box_2 life;
        public air_box_2 xxl;
        public air_box_2 miss_point;
        public air_box_2 shop;
        public air_box_2 weapon;
        public air_box_2 shield;
        public air_box_2 fireball;
        public air_box_2 shield_SUP;
        public air_box_2 megabomb;
    }

    [Header("airbox and parasuit")]
    public _airbox airbox;
    public parasuit[] parasuits;
    public air_box_2[] _airbox_bonus;

    public Transform parasuits_root;

    /// <summary>
    /// Extra x shift added to the ground position by ground_UPD: positive after the ground comes
    /// back, decreasing by 15 per call while it is off.
    /// </summary>
    internal float ground_offset;
    /// <summary>
    /// Either 1 or -1; walls_UPD multiplies every z offset by it, mirroring the wall layout across
    /// the track centre.
    /// </summary>
    float walls_invert = 1;


    /// <summary>
    /// The ground_enable value seen on the previous ground_UPD call; starting true means the first
    /// call is treated as ground staying on.
    /// </summary>
    bool old_ground_enable = true;


    [Header("missions")]
    public GameObject help_HR_grave;
    public Animation help_HR_grave_anim;
    public MeshRenderer help_HR_grave_screen;
    public GameObject help_HR_grave_dead;


    public GameObject race_mission_flag;

    public GameObject lava_mission_lavaGO;
    public mt09_general general;
    public angar flight_mission_angar;
    public GameObject[] shops;

    public GameObject race_start_line;

    public GameObject ene_plane;
    public plane_enemy ene_plane_S;

    public ParticleSystem falling_woman;
    public GameObject skyL;
    public GameObject skyR;
    public GameObject tribune;
    public mt04_tribuna mt_tribune;

    public Transform gbx_mission_ruller;

    public Transform bridge;

    [Header("audio")]
    public AudioSource[] audio_src;
    /// <summary>
    /// Public cursor for GetAudioSource; advanced before use, so from 0 the first source handed out
    /// is index 1.
    /// </summary>
    public int cur_audio_src;

    /// <summary>
    /// Resets every pooled piece: objects are deactivated and, where they are tracked by position,
    /// parked at x = -500 out of the play area; particle systems lose their live particles. With
    /// special == "turn", turn-ground pieces within 10 units of the camera root on x are left in
    /// place so a turn in view survives the reset. Any other string, including "", resets all of
    /// them.
    /// </summary>
    public void clear_pool( string special  )
    {


        if(GameState.PhotoCam)
        GameState.PhotoCam.shot_delay = 0;

        // Array elements are used without null checks here and below, so every pooled slot must be
        // assigned.
        foreach(_obstacles O in obstacles)
        {
            foreach(GameObject GO in O.GO)
            {
                GO.SetActive(false);
            }
        }

        foreach (GameObject GO in plane_shot_trail)
        {
            GO.SetActive(false);
        };

        foreach (speed_up SU in short_boost)
        {
            SU.gameObject.SetActive(false);
        };


        foreach (GameObject GO in splashes)
        {
            GO.SetActive(false);
        };

        foreach (Transform T in border_decals)
        {
            T.position = new Vector3(-500, 0, 0);
        }

      

        // Iterating a Transform walks its direct children, so this parks the ground's child
        // pieces, not the ground root itself.
        foreach (Transform T in ground)
        {
            T.position = new Vector3(-500, 0, 0);
        }

        foreach (Transform T in walls)
        {
            T.position = new Vector3(-500, 0, 0);
        }

     

        foreach (coin C in _Coin)
        {
            C.transform.position = new Vector3(-500, 0, 0);
            C.gameObject.SetActive(false);
        }



        foreach (bomb b in bombs)
        {
            b.gameObject.SetActive(false);
        }

        foreach (Transform T in Rocks)
        {
            T.gameObject.SetActive(false);
        }



        foreach (bomb_drop_place B in B_drop_place)
        {
            B.transform.position = new Vector3(-500, 0, 0);
            B.gameObject.SetActive(false);
        }


        foreach (bang B in bangs)
        {
            B.gameObject.SetActive(false);
        }

        // Tagged wheel trails still attached to a parent are kept; only unparented ones are
        // destroyed, since they are not part of any pool.
        GameObject[] wheel_trails = GameObject.FindGameObjectsWithTag("wheel_trail");

        foreach (GameObject GO in wheel_trails)
        {
            if (!GO.transform.parent)
                Destroy(GO);
        }

        foreach (gr_pointers_turn_ground G in gr_turn)
        {            
            // Example: camera root at x 200, turn piece at x 195: the difference is 5 < 10, so
            // that piece is skipped; a piece at x 150 is parked.
            if (special == "turn")
            {
               Vector3 pos = G.transform.position;

                if (Mathf.Abs(pos.x - GameState.cam_root.transform.position.x) < 10)
                    continue;
            }

            G.transform.position = new Vector3(-500, 0, 0);
            G.gameObject.SetActive(false);

        }
        foreach (GameObject GO in hit_obstacles)
        {
            GO.SetActive(false);
        }
        foreach (GameObject GO in tramplins_x100)
        {
            GO.SetActive(false);
        }
        foreach (GameObject GO in tramplins_x150)
        {
            GO.SetActive(false);
        }

        foreach (train_bullet_hole t in train_bullet_holes)
        {
            t.gameObject.SetActive(false);
        }



        foreach (parasuit t in parasuits)
        {
            // Reparenting returns parachutes that were attached to boxes, so they are not hidden
            // or moved along with someone else's hierarchy.
            t.transform.parent = transform;
            t.gameObject.SetActive(false);
        }

        foreach (GameObject GO in fire_spheres)
        {
            GO.SetActive(false);
        }

        foreach (npc_skeleton G in skeleton)
        {
            G.gameObject.SetActive(false);
        }

        foreach (npc_scared G in npc_scared)
        {
            G.gameObject.SetActive(false);
        }

        foreach (air_box_2 b in _airbox_bonus)
        {
            b.gameObject.SetActive(false);
        }

        foreach (GameObject go in shops)
        {
            go.SetActive(false);
        }
                

        ice_drift_trail.Clear();
        // Emission rate zero stops new continuous particles; the add_ methods emit by hand, so the
        // trails show only what Emit produces.
        ice_drift_trail.emissionRate = 0;

        speed_wind_trails.Clear();
        speed_wind_trails.emissionRate = 0;

        mini_decals.Clear();

        bang_decor.light.Clear();
        bang_decor.minibang.Clear();
        bang_decor.parts.Clear();
        bang_decor.spheres.Clear();

        helix.status = false;
        finger_el.status = false;
        temp_block_screen.SetActive(false);
        help_arrow.gameObject.SetActive(false);

        skeleton_bones.Clear();
        burning.Clear();
        bike_dirt.Clear();
        meteors.Clear();
        meteors_target.Clear();
        kiwi_rockets.Clear();
        falling_woman.Clear();
        hearts.Clear();
        hearts.gameObject.SetActive(false);

        air_bombs.Clear();

        hit_coin.Clear();

        race_start_line.SetActive(false);


        fire_speedUP.gameObject.SetActive(false);
        minus_heart.gameObject.SetActive(false);

        S_place.gameObject.SetActive(false);

        // Goes through the GameState.POOL instance rather than this one; both reach the same
        // help_maincontrol only when this is that instance.
        GameState.POOL.hide_maincontrol();

        GunTrail.active = false;

        bridge.gameObject.SetActive(false);

        // Rewinds the grave clip to time 0 with zero speed before the grave objects are hidden, so
        // it restarts from the beginning the next time it is played.
        help_HR_grave_anim["Take 001"].speed = 0;
        help_HR_grave_anim["Take 001"].time = 0;
        help_HR_grave_anim.Play();
        help_HR_grave.SetActive(false);
        help_HR_grave_dead.SetActive(false);
        help_HR_grave_anim.Stop();

        help_HR_grave_screen.material.SetColor("_TintColor", Color.black);

        skyL.SetActive(false);
        skyR.SetActive(false);
        tribune.SetActive(false);

        ene_plane.SetActive(false);

        GameState.Player.shot_target.gameObject.SetActive(false);

        race_mission_flag.SetActive(false);

        ground_txt.gameObject.SetActive(false);
        long_boost.gameObject.SetActive(false);
        // Long boost and general are parked at x -50, not -500 like the other pieces.
        long_boost.transform.position = new Vector3(-50, 0, 0);

        lava_mission_lavaGO.SetActive(false);
        general.transform.position = new Vector3(-50, 0, 0);
        general.gameObject.SetActive(false);
        flight_mission_angar.gameObject.SetActive(false);
        miss_point.gameObject.SetActive(false);

        plane_shadow.SetActive(false);
        shield_restart.SetActive(false);

        airbox.fireball.gameObject.SetActive(false);
        airbox.life.gameObject.SetActive(false);
        airbox.miss_point.gameObject.SetActive(false);
        airbox.shield.gameObject.SetActive(false);
        airbox.shop.gameObject.SetActive(false);
        airbox.weapon.gameObject.SetActive(false);
        airbox.xxl.gameObject.SetActive(false);
        airbox.shield_SUP.gameObject.SetActive(false);
        airbox.megabomb.gameObject.SetActive(false);

        // Score texts still under addscore are moved back to addscore_pool, as hide_score does, so
        // add_addscore can take them again.
        foreach (Text T in addscoreT)
        {
            T.transform.parent = addscore_pool;
            T.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places the bridge on the ground plane at pos.x/pos.z and uses pos.y only for the two
    /// children: child 0 goes to height pos.y + 0.1 and child 1 to the mirrored -pos.y. Example:
    /// pos.y 2 gives child heights 2.1 and -2.
    /// </summary>
    public void add_bridge(Vector3 pos, float angle)
    {
        bridge.gameObject.SetActive(true);

        bridge.position = new Vector3(pos.x, 0, pos.z);
        bridge.eulerAngles = new Vector3(0, angle, 0);
        
        bridge.GetChild(0).localPosition = new Vector3(0, pos.y + 0.1f, 0);
        bridge.GetChild(1).localPosition = new Vector3(0, -pos.y, 0);
    }


    /// <summary>
    /// Enables the finger hint and passes the drift flag to its script; hide_finger only clears
    /// status and leaves the object active.
    /// </summary>
    public void show_finger( bool drift )
    {
        finger_el.status = true;
        finger_el.gameObject.SetActive(true);
        finger_sc.drift = drift;
    }
    public void hide_finger()
    {
        finger_el.status = false;
    }

    /// <summary>
    /// Parent and offset are set before reactivation, and the arrow is toggled off and on at the
    /// new position so its enable callbacks run again with the fresh values.
    /// </summary>
    public void get_help_arrow( Vector3 pos, Vector3 offset, Transform parent )
    {
        help_arrow.parent = parent;
        help_arrow.offset = offset;

        help_arrow.gameObject.SetActive(false);
        help_arrow.transform.position = pos;
        help_arrow.gameObject.SetActive(true);

    }


    public void hide_maincontrol()
    {
        GameState.POOL.help_maincontrol.SetActive( false );
    }

    /// <summary>
    /// Round-robin over audio_src. Example with 4 sources and cursor 0: calls return 1, 2, 3, 0, 1.
    /// A source still playing is handed out again when its turn comes.
    /// </summary>
    public AudioSource GetAudioSource()
    {
        cur_audio_src++;
        if (cur_audio_src >= audio_src.Length)
            cur_audio_src = 0;

        return audio_src[cur_audio_src];
    }

    /// <summary>
    /// A single emitter is moved, then bursts rate particles; earlier particles stay where they
    /// were emitted only if the system simulates in world space.
    /// </summary>
    public void add_skeleton_bones(Vector3 pos, int rate)
    {
        GameState.Audio.play_rnd(GameState.Audio.SPECIAL.kill_skelet_combo);

        skeleton_bones.transform.position = pos;
        skeleton_bones.Emit(rate);

    }

    public void add_ice_drift_trail(Vector3 pos)
    {
        // The emitter height is forced to 0.05 so drift marks sit just above the ground whatever
        // pos.y is.
        ice_drift_trail.transform.position = new Vector3(pos.x, 0.05f, pos.z);
        ice_drift_trail.Emit(1);
    }


    public void add_burning(Vector3 pos)
    {

        burning.transform.position =  pos;
        burning.Emit(1);
    }

    public void add_bike_dirt(Vector3 pos)
    {
        bike_dirt.transform.position = pos;
        bike_dirt.Emit(1);

    }

    /// <summary>
    /// Toggling off then on after the move restarts the splash at the new position even if that
    /// slot was still playing.
    /// </summary>
    public void add_splash(Vector3 pos)
    {
        current_splash++;
        if (current_splash >= splashes.Length)
        {
            current_splash = 0;
        }


        splashes[current_splash].SetActive(false);
        splashes[current_splash].transform.position = pos;
        splashes[current_splash].SetActive(true);

    }



    /// <summary>
    /// Takes the next text in ring order, even if it is still on screen, sets its text and size,
    /// and moves it under addscore; disabling it first makes the reactivation restart whatever runs
    /// on enable.
    /// </summary>
    public void add_addscore( string ST, int size )
    {
        addscore_cur++;
        if( addscore_cur >= addscoreT.Length)
        {
            addscore_cur = 0;
        }

        addscoreT[addscore_cur].gameObject.SetActive(false);

        addscoreT[addscore_cur].text = ST;
        addscoreT[addscore_cur].fontSize = size;
        addscoreT[addscore_cur].transform.parent = addscore;


        addscoreT[addscore_cur].gameObject.SetActive(true);
    }

    /// <summary>
    /// Uses the first inactive obstacle of the current zone's set; when all are active nothing is
    /// placed, which walls_UPD checks in advance through obstacle_skip.
    /// </summary>
    public void add_obstacle(Vector3 pos)
    {
        foreach (GameObject GO in obstacles[GameState.Levels.cur_zone_Ground_Mat].GO)
        {            
            if (!GO.activeSelf)
            {
                GO.transform.position = pos;
                GO.SetActive(false);
                GO.SetActive(true);
                break;
            }
        }

    }

    /// <summary>
    /// The rocket starts 15 units up-x, 21 up and 15 up-z from pos, pitched 45 degrees and yawed
    /// 225 plus a random -20..20 degrees.
    /// </summary>
    public void add_kiwi_rockets(Vector3 pos)
    {
        GameState.Audio.play_rnd( GameState.Audio.SPECIAL.meteor_falling );

        kiwi_rockets.transform.position = pos + new Vector3(15, 21, 15);
        kiwi_rockets.transform.eulerAngles = new Vector3(45, 225, 0) + new Vector3(0, Random.Range(-20f, 20f), 0);
        kiwi_rockets.Emit(1);

        kiwi_rockets.gameObject.SetActive(true);
    }


    /// <summary>
    /// The meteor spawns 30 units above pos, while its target marker sits 5 units along the camera
    /// view vector from pos.
    /// </summary>
    public void add_meteor(Vector3 pos)
    {
        GameState.Audio.play_rnd(GameState.Audio.SPECIAL.meteor_falling);

        meteors.transform.position =  pos + new Vector3(0,30,0);
        meteors.Emit(1);

        meteors.gameObject.SetActive(true);
        

        meteors_target.transform.position =  pos + (GameState.cam_root_s.wiev_vec) * 5;
        meteors_target.Emit(1);

        meteors_target.gameObject.SetActive(true);
    }


    public void add_hearts(Vector3 pos)
    {
        hearts.transform.position =  pos;

        hearts.gameObject.SetActive(true);
        hearts.Emit(1);
    }

    /// <summary>
    /// Counts against the player's bad stat each call, and also bumps girl_dropped when the current
    /// mission has an mt10_flight component.
    /// </summary>
    public void add_falling_woman(Vector3 pos)
    {
        GameState.Player.cur_stat.bad++;

        falling_woman.transform.position =  pos;
        falling_woman.gameObject.SetActive(true);
        falling_woman.Emit(1);

        if (GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt10_flight>())
        {
            GameState.Levels.current_mission.GetComponent<mt10_flight>().girl_dropped++;
        }
    }

    public void add_hit_coin(Vector3 pos)
    {
        hit_coin.transform.position = pos;
        // Two particles per hit; the emitter is shared, so rapid hits just move it.
        hit_coin.Emit(2);
    }

    /// <summary>
    /// Unlike most ring methods, the trail is re-enabled before it is positioned and rotated.
    /// </summary>
    public void add_plane_shot_trail(Vector3 pos, Vector3 ang)
    {
        cur_plane_shot_trail++;

        if (cur_plane_shot_trail >= plane_shot_trail.Length)
        {
            cur_plane_shot_trail = 0;
        }

        plane_shot_trail[cur_plane_shot_trail].SetActive(false);
        plane_shot_trail[cur_plane_shot_trail].SetActive(true);

        plane_shot_trail[cur_plane_shot_trail].transform.position = pos;
        plane_shot_trail[cur_plane_shot_trail].transform.eulerAngles = ang;
    }

    /// <summary>
    /// With "near_hero", deactivates boosts whose x is below the hero's x + 15. Example: hero at x
    /// 100, a boost at 110 is removed and one at 120 stays. Any other string removes them all.
    /// </summary>
    public void clear_short_boost(string special)
    {

        if (special == "near_hero")
        {
            foreach (speed_up SU in short_boost)
            {

                Vector3 pos = SU.transform.position;

                if (pos.x - 15 < GameState.Player.HeroBikeT.position.x)
                    SU.gameObject.SetActive(false);

            }
        }
        else
        {
            foreach (speed_up SU in short_boost)
            {
                SU.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Walls are renamed "wall", presumably so other code can recognise them by name, before the
    /// initial clear.
    /// </summary>
    void Start()
    {
        foreach (Transform T in walls)
        {
            T.gameObject.name = "wall";
        }

        clear_pool( "" );
    }
    void OnAwake()
    {
        clear_pool("");
    }



    /// <summary>
    /// dist 0 gives a bomb with no start speed; otherwise the speed is dist plus a random -5..5.
    /// Example: dist 20 gives a start speed between 15 and 25.
    /// </summary>
    public void add_airbomb( Vector3 pos, float dist )
    {
        air_bombs.gameObject.SetActive(true);
        air_bombs.transform.position = pos;
        if (dist != 0)
        {
            air_bombs.startSpeed = dist + Random.Range(-5f, 5f);
        }
        else
        {
            air_bombs.startSpeed = 0;
        }
        
        air_bombs.Emit(1);
    }

    /// <summary>
    /// The rock is pinned to ground height; width scales both x and z, height scales y.
    /// </summary>
    public void add_rock(Vector3 pos, float width, float height)
    {
        cur_Rock++;
        if (cur_Rock >= Rocks.Length)
        {
            cur_Rock = 0;
        }

        Rocks[cur_Rock].gameObject.SetActive(false);
        Rocks[cur_Rock].position = new Vector3(pos.x, 0, pos.z);
        Rocks[cur_Rock].localScale = new Vector3(width, height, width);
        Rocks[cur_Rock].gameObject.SetActive(true);
    }

    /// <summary>
    /// startRotation3D takes radians, so the camera angle and the fixed -35 degree roll are
    /// converted with Deg2Rad.
    /// </summary>
    public void add_minus_heart(Vector3 pos)
    {
        if (!minus_heart.gameObject.active)
        {
            minus_heart.gameObject.SetActive(true);
        }

        minus_heart.transform.position = pos + GameState.cam_root_s.wiev_vec * 25;
        minus_heart.startRotation3D = new Vector3(0, GameState.cam_root_s.camera_ang * Mathf.Deg2Rad, -(35* Mathf.Deg2Rad));
        minus_heart.Emit(1);
    }

    /// <summary>
    /// Only acts while the shadow is inactive, so repeated calls during one pass neither move it
    /// nor replay the plane sound; clear_pool hides it again.
    /// </summary>
    public void add_plane_shadow(Vector3 pos, float ang)
    {

        if (!plane_shadow.activeSelf)
        {
            GameState.Audio.play_rnd( GameState.Audio.GIRL_PLANE.plane );
            plane_shadow.transform.position = pos + GameState.cam_root_s.wiev_vec * 50;
            plane_shadow.transform.eulerAngles = new Vector3(0, ang, 0);
            plane_shadow.SetActive(true);
        }
    }

    public void build_in_air_ground()
    {
    }

    /// <summary>
    /// Each angar placement is offset on x behind ground_build_x: 3 units here, 4.5 for
    /// build_angar_start and 13 for landing. Each also places the reflect child 120 units back
    /// along the view vector. The angar is toggled off and on before it is positioned.
    /// </summary>
    public void build_takeoff_ground()
    {
        Vector3 pos = new Vector3(GameState.Levels.ground_build_x - 3, 0.125f, 0);

        flight_mission_angar.transform.eulerAngles = new Vector3(0, 0, 0);


        flight_mission_angar.gameObject.SetActive(false);
        flight_mission_angar.gameObject.SetActive(true);

        flight_mission_angar.transform.position = pos;

        flight_mission_angar.reset_angar(bike._Ttype.air);

        flight_mission_angar.reflect.position = pos - GameState.cam_root_s.wiev_vec * 120;
    }

    /// <summary>
    /// Faces the angar backwards (yaw 180) and flags it as decor instead of calling reset_angar.
    /// </summary>
    public void build_angar_start()
    {
        Vector3 pos = new Vector3(GameState.Levels.ground_build_x - 4.5f, 0.125f, 0);

        flight_mission_angar.transform.eulerAngles = new Vector3(0, 180, 0);


        flight_mission_angar.gameObject.SetActive(false);
        flight_mission_angar.gameObject.SetActive(true);

        flight_mission_angar.transform.position = pos;

        flight_mission_angar.GetComponent<angar>().decor = true;

        flight_mission_angar.reflect.position = pos - GameState.cam_root_s.wiev_vec * 120;
    }


    /// <summary>
    /// Random.Range with ints excludes the upper bound, so z is -2..2. The bike type for the angar
    /// follows the zone: river gives water, anything else ground. Two short boosts follow it at
    /// +12.5 and +20 on x.
    /// </summary>
    public void build_landing_ground()
    {
        int y = Random.Range(-2, 3);
        Vector3 pos = new Vector3(GameState.Levels.ground_build_x - 13, 0.125f, y);

        flight_mission_angar.transform.eulerAngles = new Vector3(0, 180, 0);


        flight_mission_angar.gameObject.SetActive(false);
        flight_mission_angar.gameObject.SetActive(true);

        flight_mission_angar.transform.position = pos;
        if(GameState.Levels.cur_zone_type == levels.zones_types.river)
            flight_mission_angar.reset_angar(bike._Ttype.water);
        else
            flight_mission_angar.reset_angar(bike._Ttype.ground);

        flight_mission_angar.reflect.position = pos - GameState.cam_root_s.wiev_vec * 120;

        GameState.POOL.add_short_boost(new Vector3(pos.x + 12.5f, 0, Random.Range(-3f, 3f)), false);
        GameState.POOL.add_short_boost(new Vector3(pos.x + 20   , 0, Random.Range(-3f, 3f)), false);
    }

    public void add_fire_sphere(Vector3 pos)
    {

        cur_fire_spheres++;
        if (cur_fire_spheres > fire_spheres.Length - 1)
        {
            cur_fire_spheres = 0;
        }

        fire_spheres[cur_fire_spheres].SetActive(false);
        fire_spheres[cur_fire_spheres].transform.position = pos;
        fire_spheres[cur_fire_spheres].SetActive(true);
    }


    /// <summary>
    /// Advances the bullet-hole ring, recolours the first dirt emitter to the current zone's dirt
    /// colour and bursts all five emitters, so parts needs at least five entries. A hole within 0.5
    /// units of the hero also hits the hero when the bike is not in god mode and not already
    /// crashed.
    /// </summary>
    public void add_train_bullet_holes(Vector3 pos)
    {
        cur_tbh++;
        if (cur_tbh > train_bullet_holes.Length - 1)
        {
            cur_tbh = 0;
        }

        if (!train_bullet_holes[cur_tbh].gameObject.active)
        {
            train_bullet_holes[cur_tbh].gameObject.SetActive(true);
        }

        train_bullet_holes[cur_tbh].transform.position = pos;

        train_bullet_holes[cur_tbh].parts[0].startColor = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].dirt_color;
        train_bullet_holes[cur_tbh].parts[0].Emit(5);
        train_bullet_holes[cur_tbh].parts[1].Emit(1);
        train_bullet_holes[cur_tbh].parts[2].Emit(1);
        train_bullet_holes[cur_tbh].parts[3].Emit(1);
        train_bullet_holes[cur_tbh].parts[4].Emit(1);

        if (GameState.Player.Hero && !GameState.Player.Hero_bike.god)
        {
            if ((GameState.Player.Hero.transform.position - pos).magnitude < 0.5f && !GameState.Player.Hero_bike.crashed())
            {
                // With lives left or cooldown running: a life is lost only when the cooldown is 0
                // or less, and then the cooldown becomes 1; a running cooldown is clamped to
                // 0.3..1. Example: cooldown 0.1 loses no life and becomes 0.3. With no lives and
                // no cooldown, the bike crashes at its current velocity.
                if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
                {
                    if (GameState.Player.Hero_bike.god_culldown <= 0)
                        GameState.Player.destroy_life();

                    if (GameState.Player.Hero_bike.god_culldown > 0)
                        GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1);
                    else
                        GameState.Player.Hero_bike.god_culldown = 1;
                }
                else
                {
                    GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
                }

                GameState.POOL.add_hit_obstacle(pos);
            }
        }
    }




    /// <summary>
    /// Returns the placed ramp so the caller can adjust it. Child 0 gets the y-mirrored position
    /// pushed 12 units back along the view vector; add_tramplin_x150 applies the same push without
    /// mirroring y.
    /// </summary>
    public GameObject add_tramplin_x100(Vector3 pos, float ang)
    {
        cur_trump_x100++;
        if (cur_trump_x100 > tramplins_x100.Length - 1)
        {
            cur_trump_x100 = 0;
        }

        tramplins_x100[cur_trump_x100].SetActive(true);
        tramplins_x100[cur_trump_x100].transform.position = pos;
        tramplins_x100[cur_trump_x100].transform.eulerAngles = new Vector3(0, ang, 0);

        tramplins_x100[cur_trump_x100].transform.GetChild(0).position = new Vector3( pos.x, -pos.y, pos.z ) - GameState.cam_root_s.wiev_vec * 12;


        return tramplins_x100[cur_trump_x100];
    }



    public GameObject add_tramplin_x150(Vector3 pos, float ang)
    {
        cur_trump_x150++;
        if (cur_trump_x150 > tramplins_x150.Length - 1)
        {
            cur_trump_x150 = 0;
        }

        tramplins_x150[cur_trump_x150].SetActive(true);
        tramplins_x150[cur_trump_x150].transform.position = pos;
        tramplins_x150[cur_trump_x150].transform.eulerAngles = new Vector3(0, ang, 0);

        tramplins_x150[cur_trump_x150].transform.GetChild(0).position = pos - GameState.cam_root_s.wiev_vec * 12;

        return tramplins_x150[cur_trump_x150];
    }

    /// <summary>
    /// The hit effect is drawn 20 units toward the view direction from the hit point, then
    /// restarted by the off/on toggle.
    /// </summary>
    public GameObject add_hit_obstacle(Vector3 pos)
    {
        cur_hitObst++;
        if (cur_hitObst > hit_obstacles.Length - 1)
        {
            cur_hitObst = 0;
        }

        hit_obstacles[cur_hitObst].transform.position = pos + GameState.cam_root_s.wiev_vec * 20;
        hit_obstacles[cur_hitObst].SetActive(false);
        hit_obstacles[cur_hitObst].SetActive(true);

        return hit_obstacles[cur_hitObst];
    }

    /// <summary>
    /// Besides the particle bursts, walls within 3 units start crashing, and the audio bang counter
    /// goes up by one.
    /// </summary>
    public void add_bang_decor( Vector3 pos )
    {
        GameState.POOL.crash_walls_point(pos, 3);

        bang_decor.b_go.position = pos;
        bang_decor.light.Emit(2);
        bang_decor.minibang.Emit(8);
        bang_decor.parts.Emit(5);
        bang_decor.spheres.Emit(3);

        GameState.Audio.bang_count++;
    }

    /// <summary>
    /// megabang is assigned before the reactivation, while decor and the timer are set only after
    /// it.
    /// </summary>
    public GameObject add_bang(Vector3 pos, bool decor, bool megabang)
    {
        cur_bang++;
        if (cur_bang > bangs.Length - 1)
        {
            cur_bang = 0;
        }

        bangs[cur_bang].megabang = megabang;

        bangs[cur_bang].transform.position = pos;
        bangs[cur_bang].gameObject.SetActive(false);
        bangs[cur_bang].gameObject.SetActive(true);
        bangs[cur_bang].decor = decor;
        bangs[cur_bang].timer = 1;

        return bangs[cur_bang].gameObject;
    }


    public GameObject add_bomb(Vector3 pos, bool megabomb)
    {

        cur_bomb++;
        if (cur_bomb > bombs.Length - 1)
        {
            cur_bomb = 0;
        }

        bombs[cur_bomb].gameObject.SetActive(true);
        bombs[cur_bomb].transform.position = pos;
        bombs[cur_bomb].reset_bomb(megabomb);


        return bombs[cur_bomb].gameObject;
    }

    public void add_S_place(Vector3 pos, Transform target)
    {
        S_place.gameObject.SetActive(true);
        S_place.transform.position = new Vector3(pos.x, 0.125f, pos.z);
        S_place.reset_bdp(target);

    }

    /// <summary>
    /// Only drop places that hold no bomb are faded; effect_time 0.001 stands in for an almost
    /// finished effect.
    /// </summary>
    public void hide_all_bomb_drop_place()
    {
        foreach( bomb_drop_place B in B_drop_place )
        {
            if( !B.Bomb)
            {
                B.effect_time = 0.001f;
                B.active = false;
            }
        }
    }

    /// <summary>
    /// This cursor is advanced after use, so placement starts at index 0, unlike the
    /// pre-incremented pools.
    /// </summary>
    public void add_bomb_drop_place(Vector3 pos, float angle)
    {
        B_drop_place[cur_B_drop_place].gameObject.SetActive(true);
        B_drop_place[cur_B_drop_place].transform.position = new Vector3( pos.x, 0.125f, pos.z );
        B_drop_place[cur_B_drop_place].transform.eulerAngles = new Vector3(0, angle, 0);
        B_drop_place[cur_B_drop_place].reset_bdp();
        cur_B_drop_place++;
        if (cur_B_drop_place > B_drop_place.Length - 1)
        {
            cur_B_drop_place = 0;
        }


    }

    public void add_short_boost(Vector3 pos, bool speed_down)
    {
        cur_short_boost++;
        if (cur_short_boost > short_boost.Length - 1)
        {
            cur_short_boost = 0;
        }

        short_boost[cur_short_boost].gameObject.SetActive(true);
        short_boost[cur_short_boost].set_type(speed_down);
        short_boost[cur_short_boost].transform.position = new Vector3(pos.x, 0.1f, pos.z);

    }

    /// <summary>
    /// Only picks the next instance in ring order; it is neither activated nor positioned here.
    /// </summary>
    public npc_scared add_npc_scared()
    {
        cur_scared++;
        if (cur_scared > npc_scared.Length - 1)
        {
            cur_scared = 0;
        }

        return npc_scared[cur_scared];
    }


    /// <summary>
    /// Example with ground_length 30: old_queue_special(3, 30) gives Repeat(0, 3) = 0, so decals 0
    /// and 1 are moved to z +10 and -10 in local space.
    /// </summary>
    public void rebuild_turned_ground()
    {
        int QQ = old_queue_special(3, 30);
        int QQ2 = QQ * 2;

        border_decals[QQ2].localPosition = new Vector3(0, 0, 10);
        border_decals[QQ2 + 1].localPosition = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// side 0 does nothing; for side 1 the piece yaws -90 and angle is -90, for side -1 it yaws 0
    /// and angle is 90. The arrow sits at z = -3 * side and is shrunk to zero before reset_this.
    /// auto_rotation picks the autoline over the arrow. Walls within 10 units of the turn start
    /// crashing.
    /// </summary>
    public void build_turn_ground(float side)
    {
        if (side != 0)
        {

            gr_turn_Q++;
            if (gr_turn_Q > 1)
            {
                gr_turn_Q = 0;
            }

            gr_turn[gr_turn_Q].gameObject.SetActive(true);
            gr_turn[gr_turn_Q].transform.position = new Vector3(GameState.Levels.ground_build_x - 5, 0, 0);

            if (GameState.Levels.cur_zone_type == levels.zones_types.river)
            {
                gr_turn[gr_turn_Q].MR_turn_ground.gameObject.SetActive(false);
            }
            else
            {
                gr_turn[gr_turn_Q].MR_turn_ground.gameObject.SetActive(true);
            }

            gr_turn[gr_turn_Q].transform.eulerAngles = new Vector3(0, Mathf.Clamp01(side) * -90, 0);
            gr_turn[gr_turn_Q].angle = side * -90;

            gr_turn[gr_turn_Q].arrow.position = new Vector3(GameState.Levels.ground_build_x - 5, 0.21f, -3 * side);
            gr_turn[gr_turn_Q].arrow.eulerAngles = new Vector3(270, 180 - 90 * side);

            gr_turn[gr_turn_Q].arrow.localScale = new Vector3();
            gr_turn[gr_turn_Q].reset_this();

            gr_turn[gr_turn_Q].autoline.position = new Vector3(GameState.Levels.ground_build_x - 15, 0.06f, 0);
            gr_turn[gr_turn_Q].autoline.eulerAngles = new Vector3(side * 90, 0, 0);

            if (GameState.Player.auto_rotation)
            {
                gr_turn[gr_turn_Q].arrow.gameObject.SetActive(false);
                gr_turn[gr_turn_Q].autoline.gameObject.SetActive(true);
            }
            else
            {
                gr_turn[gr_turn_Q].arrow.gameObject.SetActive(true);
                gr_turn[gr_turn_Q].autoline.gameObject.SetActive(false);
            }

            GameState.POOL.crash_walls_point(new Vector3(GameState.Levels.ground_build_x - 12.5f, 0, 0), 10);
        }

    }


    /// <summary>
    /// Uses the first inactive heart; when every heart is active the call does nothing.
    /// </summary>
    public void add_life(Vector3 pos)
    {
        foreach( heart_life HL in heart_lifes)
        {
            if(!HL.gameObject.activeSelf)
            {
                HL.gameObject.SetActive(true);
                HL.Restart();
                HL.transform.position = pos;
                break;
            }
        }
    }

    /// <summary>
    /// A pos.x below 1 is taken as "no position" and replaced by the current build point. A
    /// negative direction makes a slow-down strip rotated 180; speed_down is set before set_color.
    /// </summary>
    public void add_long_bost( Vector3 pos, float direction )
    {
        if (pos.x < 1)
        {
            pos = new Vector3(GameState.Levels.ground_build_x, 0.1f, 0);
        }

        long_boost.gameObject.SetActive(true);
        long_boost.deactivated = false;
        long_boost.sc = 0;

        if (direction < 0)
        {
            long_boost.speed_down = true;
            long_boost.transform.eulerAngles = new Vector3(0, 180, 0);
        }
        else
        {
            long_boost.speed_down = false;
            long_boost.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        long_boost.set_color();
        long_boost.transform.position = pos;
    }

   
    /// <summary>
    /// The checkpoint sound is skipped when the current mission has an mt00_tavern component.
    /// </summary>
    public void add_miss_point(Vector3 pos)
    { 

        if (GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt00_tavern>())
        { }
        else
        {
            GameState.Audio.play(GameState.Audio.SPECIAL.CPflag);
        }

        miss_point.gameObject.SetActive(true);
        miss_point.Restart_flag();
        miss_point.transform.position = new Vector3(pos.x, .05f, pos.z);

    }

    /// <summary>
    /// Resets the box's visuals and pickup state. A landed box is active at pos; otherwise it is
    /// put 500 units above and stays inactive. Any attached parachute is detached first.
    /// </summary>
    public void get_airbox(air_box_2 inc, Vector3 pos, bool landed)
    {
        inc.gameObject.SetActive( true );


        inc.root.localScale = new Vector3(1, 1, 1);
        inc.root.localPosition = new Vector3(0, .528f, 0);
        inc.take = .6f;
        inc.active = false;
        inc.content_null = false;


        if(inc.parasuit)
        {
            clear_parasuit(inc.parasuit);
            inc.parasuit = null;
        }


        if(inc.water)
        {
            inc.water.active = false;
        }

        

        inc.transform.position = pos;
        if (landed)
        {
            inc.active = true;
        }
        else
        {
            inc.transform.position += new Vector3(0, 500, 0);
        }

    }

    /// <summary>
    /// Detaches and parks the parachute at x -50 but leaves it active, so get_parasuit will not
    /// reuse it until clear_pool deactivates it.
    /// </summary>
    public void clear_parasuit(GameObject P)
    {
       
        P.transform.parent = null;
        P.transform.position = new Vector3(-50 , 0 , 0);
    }

    

    /// <summary>
    /// Reuses the first inactive parachute; when all are in use a new one is instantiated from the
    /// content prefab. That new one is not added to parasuits, so clear_pool does not reset it.
    /// </summary>
    public GameObject get_parasuit()
    {

        foreach (parasuit P in parasuits)
        {
            if (!P.gameObject.activeSelf)
            {
                P.gameObject.SetActive(true);
                P.reset_p();

                return P.gameObject;
            }
        }

   
        return Instantiate(GameState.InstanceContent.effects.parasuit, new Vector3() , Quaternion.identity   );
    }

    /// <summary>
    /// The cursor wraps after 14, so coins cycle through indices 0..14 whatever the length of
    /// _Coin. The coin is reset to one life, its target shown and its parts hidden before
    /// reactivation.
    /// </summary>
    public void add_coin(Vector3 pos, bool gold)
    {

        cur_coin++;
        if (cur_coin > 14)
        {
            cur_coin = 0;
        }

        _Coin[cur_coin].gameObject.SetActive(false);

        _Coin[cur_coin].transform.position = pos;
        _Coin[cur_coin].parts.SetActive(false);
        _Coin[cur_coin].target.SetActive(true);
        
        _Coin[cur_coin].transform.GetComponent<npc_life>().life = 1;
        
        _Coin[cur_coin].GetComponent<coin>().gold = gold;
        _Coin[cur_coin].gameObject.SetActive(true);

    }

    public void switch_border_decor_mesh()
    {
        foreach(MeshFilter MF in border_decor_mf)
        {
            MF.mesh = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].border_decor_mesh;
        }
    }

    /// <summary>
    /// Example: random type, X = ground_build_x - 6, offsets from {0, 3, 6, 9}. One decal goes to z
    /// = 2.3 - water_border_new - offset2 and the next to z = -2.3 + water_border_new + offset1.
    /// Coast mode pushes one side out by 10 at camera angles 90 or 270. help_start uses 3 before x
    /// 0 and 10 after.
    /// </summary>
    public void border_decal_UPD()
    {
        if (border_type != _border_type.open)
        {
            float X = GameState.Levels.ground_build_x - 6;



            float offset1 = 0;
            float offset2 = 0;


            if (border_type == _border_type.random)
            {
                offset1 = Random.Range(0, 4) * 3;
                offset2 = Random.Range(0, 4) * 3;
            }

            if (border_type == _border_type.coast)
            {
                if (GameState.cam_root_s.camera_ang == 90)
                {
                    offset1 = 10;
                }

                if (GameState.cam_root_s.camera_ang == 270)
                {
                    offset2 = 10;
                }

                if ( GameState.cam_root_s.camera_ang == 0 || GameState.cam_root_s.camera_ang == 180)
                {
                    offset1 = Random.Range(0, 4) * 3;
                    offset2 = Random.Range(0, 4) * 3;
                }

            }


            if (border_type == _border_type.help_start)
            {
                if ( X < 0)
                {
                    offset1 = 3 * 1;
                    offset2 = 3 * 1;
                }
                else
                {
                    offset1 = 10;
                    offset2 = 10;
                }
            }



            float add_dec = 0;

            // At camera angle 270 the first decal's child is lowered by 0.5; the second decal gets
            // the same at angle 90.
            if (GameState.cam_root_s.camera_ang == 270)
            {
                add_dec = 0.5f;
            }

            border_decals_cur++;
            if (border_decals_cur >= border_decals.Length)
            {
                border_decals_cur = 0;
            }

            border_decals[border_decals_cur].localPosition = new Vector3(X, 0, 2.3f - GameState.Levels.water_border_new - offset2);

            border_decals[border_decals_cur].GetChild(0).localPosition = new Vector3(0,-add_dec,0);



            add_dec = 0;
            if (GameState.cam_root_s.camera_ang == 90)
            {
                add_dec = 0.5f;
            }

            border_decals_cur++;
            if (border_decals_cur >= border_decals.Length)
            {
                border_decals_cur = 0;
            }

            border_decals[border_decals_cur].localPosition = new Vector3(X, 0, -2.3f + GameState.Levels.water_border_new + offset1);

            border_decals[border_decals_cur].GetChild(0).localPosition = new Vector3(0, -add_dec, 0);
        }
    }

    /// <summary>
    /// ground_offset follows ground_enable transitions. Turning off gives -15, then -30, -45...
    /// while off. Turning on gives 30, then 15, then 0, where it is clamped. Ground, root and waves
    /// all go to ground_build_x - 22.5 + ground_offset.
    /// </summary>
    public void ground_UPD()
    {
        if (GameState.Levels.cur_GN.ground_enable && !old_ground_enable)
        {
            ground_offset = 30;
        }
        if (!GameState.Levels.cur_GN.ground_enable && old_ground_enable)
        {
            ground_offset = -15;
        }
        if (!GameState.Levels.cur_GN.ground_enable && !old_ground_enable)
        {
            ground_offset -= 15;
        }
        if (GameState.Levels.cur_GN.ground_enable && old_ground_enable)
        {
            ground_offset -= 15;
            if (ground_offset < 0)
                ground_offset = 0;
        }

        Vector3 pos = new Vector3(GameState.Levels.ground_build_x - 22.5f + ground_offset, 0, 0);

        ground.position = pos;
        ground_root.position = pos;
        waves.position = pos;


        
        old_ground_enable = GameState.Levels.cur_GN.ground_enable;

        // Ten mini decals are emitted 15 units ahead of the ground position on each update while
        // the decal object is active.
        if (mini_decals.gameObject.activeSelf)
        {
            mini_decals.transform.position = pos + new Vector3(15, (0.5f), 0);
            mini_decals.Emit(10);
            
        }

    }

    /// <summary>
    /// Same wall setup as in walls_UPD: the crash script is disabled and reset, the collider
    /// enabled, child 0 hidden and child 1 placed 110 units back along the view vector.
    /// </summary>
    public void add_wall(Vector3 pos)
    {
        cur_wall++;
        if (cur_wall > walls.Length - 1)
        {
            cur_wall = 0;
        }

        walls[cur_wall].GetComponent<walls_crash>().enabled = false;
        walls[cur_wall].GetComponent<walls_crash>().crash = 1;
        walls[cur_wall].gameObject.SetActive(true);
        walls[cur_wall].eulerAngles = new Vector3(0, Random.Range(0, 4) * 90, 0);
        walls[cur_wall].position = pos;
        walls[cur_wall].localScale = new Vector3(5, 4, 5);

        walls[cur_wall].GetComponent<MeshCollider>().enabled = true;
        walls[cur_wall].GetChild(0).gameObject.SetActive(false);
        walls[cur_wall].GetChild(1).position = pos - GameState.cam_root_s.wiev_vec * 110;
    }

    /// <summary>
    /// mod 0 picks a new mirror sign, decides obstacle_skip and places up to 4 walls (stages 0..3).
    /// Any other mod reuses both and places wall_hardness - 4 more, offset by mod * 4. Example:
    /// hardness 6 gives stages 0..3 with mod 0 and stages 4, 5 with mod 1. Hardness 4 or less makes
    /// the second loop empty.
    /// </summary>
    public void walls_UPD(int mod)
    {
        int wall_hardness = GameState.Levels.wall_hardness;

        if (mod == 0)
        {
            // Random.Range(0, 2) gives 0 or 1, mapped to -1 or 1.
            walls_invert = Random.Range( 0 , 2) * 2 - 1;

            obstacle_skip = true;
            foreach (GameObject GO in obstacles[GameState.Levels.cur_zone_Ground_Mat].GO)
            {
                if (!GO.activeSelf)
                {
                    obstacle_skip = false;
                    break;
                }
            }

            int LIM = 4;
            if ( wall_hardness > LIM)
            {
                wall_hardness = LIM;
            }
        }
        else
        {
            int prev = 4;
            wall_hardness -= prev;
        }



        int speed_limit_factor = 0;
        if (GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt03_trick>())
        {
            speed_limit_factor = 1;
        };
        



        int obstaclePoint = -1;
        if (!obstacle_skip)
        {
            // One wall index in 0..4 may become an obstacle instead; 4 is never reached, since i
            // stays below 4 with mod 0.
            obstaclePoint = Random.Range(0, 5);
        }

        for (int i = 0; i < wall_hardness; i++)
        {
            int stage = i + mod * 4;

            // This default is the stage 0 position; the later checks replace it for stages 1..7.
            Vector3 pos = new Vector3(-12, 0, 3 * walls_invert);
            if (stage == 1)
            {
                pos = new Vector3(-7, 0, -5.5f * walls_invert);
            }
            if (stage == 2)
            {
                pos = new Vector3(-4, 0, 3 * walls_invert);
            }
            if (stage == 3)
            {
                pos = new Vector3(-1, 0, 0 * walls_invert);
            }
            if (stage == 4)
            {
                pos = new Vector3(-12, 0, -3 * walls_invert);
            }
            if (stage == 5)
            {
                pos = new Vector3(-9, 0, 5.5f* walls_invert);
            }
            if (stage == 6)
            {
                pos = new Vector3(-8, 0, 1* walls_invert);
            }
            if (stage == 7)
            {
                pos = new Vector3(-4, 0, -2 * walls_invert);
            }

            pos = pos + new Vector3(Random.Range(-.5f, .5f), 0, Random.Range(-.5f, .5f));
            Vector3 posV = quavevan.way_V3_wall_V3(1, pos);


            // Walls are kept only past x 0 and overlapping the window from ground_build_x +
            // walls_from to ground_build_x + walls_to with a 0.5 margin. The obstacle additionally
            // needs |z| below water_border_new - 0.5.
            if ( posV.x > 0 )
            if ( posV.x + 0.5f > GameState.Levels.ground_build_x + GameState.Levels.walls_from && posV.x - 0.5f < GameState.Levels.ground_build_x + GameState.Levels.walls_to)
            {
                if (i == obstaclePoint && Mathf.Abs(posV.z) < GameState.Levels.water_border_new - 0.5f)
                {
                    add_obstacle(posV);
                }
                else
                {
                    
                    cur_wall++;
                    if (cur_wall > walls.Length - 1)
                    {
                        cur_wall = 0;
                    }

                    walls[cur_wall].GetComponent<walls_crash>().enabled = false;
                    walls[cur_wall].GetComponent<walls_crash>().crash = 1;
                    walls[cur_wall].gameObject.SetActive(true);
                    walls[cur_wall].eulerAngles = new Vector3(0, Random.Range(0, 4) * 90, 0);
                    walls[cur_wall].position = posV;
                    walls[cur_wall].localScale = new Vector3(5, 4, 5);

                    walls[cur_wall].GetComponent<MeshCollider>().enabled = true;
                    walls[cur_wall].GetChild(0).gameObject.SetActive(false);
                    walls[cur_wall].GetChild(1).position = posV - GameState.cam_root_s.wiev_vec * 110;
                }

                
            }
        }
    }


    /// <summary>
    /// Index of the previous ground segment in a cycle of length. Example: build x 90, segment
    /// length 30, length 3: (90 - 30) / 30 = 2, so 2. queue gives Repeat(3, 3) = 0 for the same
    /// values.
    /// </summary>
    public int old_queue( int length )
    {
        return (int)Mathf.Repeat( (GameState.Levels.ground_build_x - GameState.Levels.ground_length) / GameState.Levels.ground_length, length);
    }

    public int queue(int length)
    {
        return (int)Mathf.Repeat((GameState.Levels.ground_build_x) / GameState.Levels.ground_length, length);


    }

    public int old_queue_special(int length, float x)
    {
        return (int)Mathf.Repeat((x - GameState.Levels.ground_length) / GameState.Levels.ground_length, length);
    }

    /// <summary>
    /// Same as queue but for an arbitrary x; Mathf.Repeat keeps negative inputs in 0..length.
    /// </summary>
    public int queue_special(int length, float x)
    {
        return (int)Mathf.Repeat((x) / GameState.Levels.ground_length, length);


    }


    public void hide_walls_point(Vector3 pos, float range)
    {
        foreach (Transform T in walls)
        {
            if ((pos - T.position).magnitude < range)
            {
                T.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Looks up tagged targets on every call; each target's parent must carry npc_life, whose life
    /// is set to 0 when the target lies within range in 3D.
    /// </summary>
    public void crash_ene_point(Vector3 pos, float range)
    {
        GameObject[] ene_targets = GameObject.FindGameObjectsWithTag("ene_target");

        foreach (GameObject go in ene_targets)
        {
            Vector3 dist = go.transform.position - pos;

            if ( dist.magnitude < range )
            {
                // The killing impulse points away from the blast point, with its vertical part
                // scaled to a quarter, normalized and doubled.
                go.transform.parent.GetComponent<npc_life>().life = 0;

                npc_life T = go.transform.parent.GetComponent<npc_life>();
                Vector3 vel = new Vector3(go.transform.position.x - pos.x, (go.transform.position.y - pos.y) * 0.25f, go.transform.position.z - pos.z);
                T.death_vel = vel.normalized * 2;
            }
        }
    }

    /// <summary>
    /// Distance is measured in 3D from the wall root; nearby walls only get their crash script
    /// enabled and stay active.
    /// </summary>
    public void crash_walls_point(Vector3 pos, float range)
    {
        foreach (Transform T in walls)
        {
            if ((pos - T.position).magnitude < range)
            {
                T.GetComponent<walls_crash>().enabled = true;
            }
        }
    }



    /// <summary>
    /// Reparenting removes a child, so index 0 is taken each time; the count is read once
    /// beforehand so the loop runs exactly as many times as there were children.
    /// </summary>
    public void hide_score()
    {
        int count = addscore.transform.childCount;

        for(int i =0; i< count; i++)
        {
            addscore.transform.GetChild(0).gameObject.SetActive(false);
            addscore.transform.GetChild(0).parent = addscore_pool;
        }
    }
   

    
}
