/*
 * Moves a rider-carrying vehicle forward along +x with sideways steering in z, behaving as a
 * ground bike, boat or plane depending on Ttype. Awake builds a pivot chain (back_side, then a
 * generated root, then bike_body and hero_place) so tilt and roll can be applied separately. Each
 * unpaused Update calls the ground, water and air routines, but each one checks Ttype, so only one
 * of them acts. That routine steers cur_movement_angle toward movement_angle, ramps speed, probes
 * the ground with two downward rays, sets height and tilt, handles walls and then runs
 * control_specials for trails, dirt, enemy hits and plane guns. LateUpdate then drags the boat
 * wake after the frame's final position, and crash hands riders and the bike over to physics.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While riding, the Rigidbody stays kinematic and position and rotation are written directly each
/// frame; physics only takes over after crash sets isKinematic to false, and crashed() reports
/// exactly that state or hidden meshes.
/// </summary>
public class bike : MonoBehaviour
{
    /// <summary>
    /// Selects which movement routine runs each frame and which extra setup Start and LateUpdate
    /// perform.
    /// </summary>
    public bike._Ttype Ttype;
    /// <summary>
    /// Frame countdown. Trails, dirt and wake-head tracking wait until it reaches 0. Ground bikes
    /// decrement it in control_trails and boats in LateUpdate, and when it equals 1 LateUpdate may
    /// snap the whole wake to the boat.
    /// </summary>
    public int hold_trail = 3;
    /// <summary>
    /// Results of the back and front downward probes. They are reset to default before each cast,
    /// so a null transform means that probe found nothing this frame.
    /// </summary>
    internal RaycastHit hit_B;
    internal RaycastHit hit_F;
    internal Rigidbody RB;
    internal GameObject back_side;
    internal GameObject front_side;
    internal GameObject left_side;
    internal GameObject right_side;
    /// <summary>
    /// Seat for riders. Its child count decides movement_enable, and crash and show_meshs act on
    /// every child.
    /// </summary>
    internal GameObject hero_place;
    internal GameObject bike_body;
    /// <summary>
    /// Generated in Awake under back_side; body_angles is written to its local rotation, so it
    /// carries the roll on top of back_side's tilt.
    /// </summary>
    internal GameObject root_body;
    /// <summary>
    /// Local euler angles of back_side; only z is driven, combining cren, a speed-dependent lift
    /// and the boost term, clamped to ±45.
    /// </summary>
    public Vector3 bike_angles;
    /// <summary>
    /// Local euler angles of root_body; x carries roll derived from how far cur_movement_angle is
    /// from movement_angle.
    /// </summary>
    public Vector3 body_angles;
    public Vector3 bike_velocity;
    /// <summary>
    /// Seconds of fire left; Update counts it down and spawns burning effects while it is positive.
    /// </summary>
    internal float burning;
    internal GameObject cur_speed_up_fire;
    /// <summary>
    /// Grows by elapsed time while instability_timer runs and drops to 0 when it ends; it weakens
    /// turning and adds a yaw wobble on ground bikes.
    /// </summary>
    public float instability;
    public float instability_timer;
    internal GameObject parachute;
    /// <summary>
    /// Pitch in degrees of the line between the probe hits, kept within ±45; it feeds height
    /// offsets, take-off speed and tilt.
    /// </summary>
    internal float cren;
    public bike._wheels[] wheels;
    /// <summary>
    /// Extra sideways term added to each lateral step while only one probe touches ground; it eases
    /// back to 0 otherwise.
    /// </summary>
    private float monocucle;
    private float dirt_timer;
    public GameObject[] plane_guns;
    private float plane_shot_phase;
    private bool plane_shot_enable;
    public GameObject[] wing_trails;
    /// <summary>
    /// cur_movement_speed ramps at 5 units per second between 0 and max_speed; movement_speed is
    /// not written here.
    /// </summary>
    internal float movement_speed;
    internal float cur_movement_speed;
    /// <summary>
    /// Boost impulse that decays toward 0 at one unit per second; cur_speed_UP follows it smoothly
    /// and scales forward speed.
    /// </summary>
    internal float speed_UP;
    internal float cur_speed_UP;
    public bool movement_enable;
    /// <summary>
    /// Vertical speed while airborne, reduced by 35 per second and clamped between
    /// max_falling_speed() and max_jumping_speed.
    /// </summary>
    public float jump;
    internal float on_land_cof;
    private float drift;
    /// <summary>
    /// Drift charge in [-0.3, 10]: rises 6 per second while drifting, falls 25 per second
    /// otherwise; a value of 1 or more switches drift steering on.
    /// </summary>
    internal float drift_hold;
    internal bool auto_drift;
    private float max_jumping_speed = 7f;
    public float hit_ene_range = 1f;
    /// <summary>
    /// Target heading, kept at ±45 by set_autodrift and the wall handling; its sign also picks the
    /// drift direction through Mathf.Clamp(movement_angle, -1, 1).
    /// </summary>
    public float movement_angle = -45f;
    /// <summary>
    /// Heading actually steered this frame, clamped to ±45 and moved toward movement_angle at
    /// turn_speed degrees per second.
    /// </summary>
    public float cur_movement_angle = -45f;
    /// <summary>
    /// Yaw applied to the transform, smoothed toward movement_angle plus drift and wobble terms.
    /// </summary>
    public float cur_bike_angle = -45f;
    private float parachuteMAXspeed = -6.5f;
    public float body_offset = 0.3f;
    public float plane_shot_speed = 1f;
    /// <summary>
    /// Closeness to the active hangar, 0 when far and 1 when near; it drives plane height, gear
    /// pose and the reduced steering.
    /// </summary>
    internal float plane_land = 1f;
    /// <summary>
    /// Overwritten every unpaused Update with GameState.Levels.cur_lvl_speed, so the inspector
    /// value applies only until the first Update.
    /// </summary>
    [TooltipAttribute("old - 5.5f")]
    public float max_speed = 5.5f;
    private float turn_speed = 150f;
    /// <summary>
    /// True while the probes hold the vehicle to a surface; false while jump and gravity drive its
    /// height.
    /// </summary>
    internal bool on_land = true;
    /// <summary>
    /// False once show_meshs(false) hides the vehicle; every movement routine then takes its idle
    /// branch.
    /// </summary>
    public bool MeshsOn = true;
    public bike._boat_wave[] boat_wave;
    private float boatF;
    public GameObject boat_rul;
    /// <summary>
    /// Tint used on the bright half of the blink; a parachute sets it to plain white, and it is
    /// restored to three times white once god_culldown reaches 0.
    /// </summary>
    internal Color culldown_color;
    public GameObject[] Meshs;
    /// <summary>
    /// Blink and invulnerability timer in [0, 1]. While it is positive, front wall hits cost no
    /// life, and a crash grants the hero a shield.
    /// </summary>
    internal float god_culldown;
    public bool god;
    /// <summary>
    /// Awake reparents every wheel that is not moto to back_side, and control_wheels yaws only the
    /// avto_turn wheels.
    /// </summary>
    public enum wheel_type
    {
        moto,
        avto_turn,
        avto,
        avto_prts,
    }
    
    [System.Serializable]
    public class _wheels
    {
        public GameObject GO;
        public Transform trail;
        public bool enable_trail = true;
        public bike.wheel_type type;
        public _wheels()
        {
        }
    }
    
    public enum _Ttype
    {
        ground,
        water,
        air,
    }
    
    [System.Serializable]
    public class _boat_wave
    {
        public GameObject GO;
        internal Vector3 POS = default(Vector3);
        internal float ang;
        public _boat_wave()
        {
        }
    }
    public bike()
    {
        // Three times white is the over-bright tint shown on the positive half of the blink cycle
        // in control_culldown.
        this.culldown_color = Color.white * 3f;
    }
    private void Awake()
    {
        // Transform.Find returns null when a named child is missing, so each of the children below
        // must exist or the .gameObject access throws.
        this.RB = (Rigidbody)this.GetComponent(typeof(Rigidbody));
        this.back_side = ((Transform)this.transform.Find("back_side")).gameObject;
        this.front_side = ((Transform)this.transform.Find("front_side")).gameObject;
        this.left_side = ((Transform)this.transform.Find("left_side")).gameObject;
        this.right_side = ((Transform)this.transform.Find("right_side")).gameObject;
        this.bike_body = ((Transform)this.transform.Find("bike_body")).gameObject;
        // The generated root sits body_offset (0.3 by default) above back_side. Reparenting
        // bike_body under it lets back_side's tilt and root's roll both reach the visible body.
        this.root_body = new GameObject();
        this.root_body.name = "root";
        this.root_body.transform.parent = this.back_side.transform;
        this.root_body.transform.localPosition = new Vector3(0f, this.body_offset, 0f);
        this.bike_body.transform.parent = this.root_body.transform;
        // hero_place copies the bike's world pose before it is parented, so a rider placed at its
        // origin sits at the bike's origin and turns with root_body.
        this.hero_place = new GameObject();
        this.hero_place.name = "hero_place";
        this.hero_place.transform.position = this.transform.position;
        this.hero_place.transform.eulerAngles = this.transform.eulerAngles;
        this.hero_place.transform.parent = this.root_body.transform;
        // Car-type wheels follow back_side's tilt, while moto wheels keep their authored parent.
        for (int i = 0; i < this.wheels.Length; i++)
        {
            if (this.wheels[i].type == bike.wheel_type.avto || this.wheels[i].type == bike.wheel_type.avto_prts || this.wheels[i].type == bike.wheel_type.avto_turn)
            {
                this.wheels[i].GO.transform.parent = this.back_side.transform;
            }
        }
    }
    private void Start()
    {
        if (this.Ttype == bike._Ttype.air)
        {
            // Slower turning for planes: a full swing from -45 to 45 takes 0.9 s at 100 degrees
            // per second instead of 0.6 s at 150.
            this.turn_speed = 100f;
        }
        if (this.Ttype == bike._Ttype.water)
        {
            // Boats kill enemies within a radius 1.25 times larger, for example 1 becomes 1.25.
            // The loop below needs at least nine wake entries and places all of them on the boat
            // at water level.
            this.hit_ene_range *= 1.25f;
            for (int i = 0; i < 9; i++)
            {
                this.boat_wave[i].GO.transform.localScale = new Vector3(10f, 10f, 10f);
                this.boat_wave[i].POS = new Vector3(this.transform.position.x, -0.25f, this.transform.position.z);
                this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
            }
        }
        // Ground and water vehicles get a bike_reflect instance that is told to follow bike_body
        // and take its scale from this transform.
        if (this.Ttype != bike._Ttype.air)
        {
            GameObject gameObject = UnityEngine.Object.Instantiate(GameState.InstanceContent.specials.bike_reflect, this.transform.position, Quaternion.identity);
            gameObject.GetComponent<npc_reflect>().obj = this.bike_body.transform;
            gameObject.GetComponent<npc_reflect>().scale_source = this.transform;
        }
    }
    /// <summary>
    /// Acts on GameState.Player.Hero_bike, not on this instance. The 0.2 lift and on_land false
    /// start an airborne arc. The upward speed of 50 is clamped to max_jumping_speed, 7, on the
    /// next airborne update of the ground or water routine.
    /// </summary>
    public void jump_up()
    {
        GameState.Player.Hero_bike.jump = 50f;
        GameState.Player.Hero_bike.cren = 35f;
        GameState.Player.HeroBikeT.position += new Vector3(0f, 0.2f, 0f);
        GameState.Player.Hero_bike.on_land = false;
    }
    private void Update()
    {
        // Runs on every bike, so any bike receiving the LeftShift hotkey triggers the hero bike's
        // jump.
        if (Input.GetKeyDown(KeyCode.LeftShift) && GameState.Player.temp_hotkeys)
        {
            this.jump_up();
        }
        if (!GameState.MenuUi.pause)
        {
            this.max_speed = GameState.Levels.cur_lvl_speed;
            // Each routine returns at once when Ttype differs, so only one of the three does work
            // per frame.
            this.control_ground_movement();
            this.control_water_movement();
            this.control_air_movement();
            this.control_culldown();
        }
        if (this.burning > 0f)
        {
            this.burning -= Time.deltaTime;
            // Random.Range with int arguments excludes the maximum, so 0 to 3 gives a one-in-four
            // chance per frame of spawning a flame.
            if (UnityEngine.Random.Range(0, 4) == 0)
            {
                GameState.POOL.add_burning(this.transform.position + new Vector3(0f, 0.3f, 0f));
            }
        }
    }
    /// <summary>
    /// Ends the blink at once: zeroes the timer and sets _TintColor to white on every mesh and on
    /// the rider found through quavevan.bbiker.
    /// </summary>
    private void off_culldown()
    {
        this.god_culldown = 0f;
        Color white = Color.white;
        GameObject[] meshs = this.Meshs;
        for (int i = 0; i < meshs.Length; i++)
        {
            GameObject gameObject = meshs[i];
            gameObject.GetComponent<MeshRenderer>().material.SetColor("_TintColor", white);
        }
        GameObject gameObject2 = quavevan.bbiker(this.gameObject);
        if (gameObject2)
        {
            gameObject2.GetComponent<biker>().MeshR.material.SetColor("_TintColor", white);
        }
    }
    /// <summary>
    /// The timer falls 0.4 per second, so a full value of 1 blinks for 2.5 s. The sine argument is
    /// god_culldown times 3000 degrees, giving one bright and one plain half every 0.12 of timer,
    /// or 0.3 s.
    /// </summary>
    private void control_culldown()
    {
        if (this.god_culldown > 0f)
        {
            this.god_culldown -= Time.deltaTime * 0.4f;
            if (this.god_culldown <= 0f)
            {
                this.god_culldown = 0f;
            }
            Color white = Color.white;
            if (Mathf.Sin(this.god_culldown * 3000f * 6.28318548f / 360f) > 0f)
            {
                white = this.culldown_color;
            }
            // When this branch runs, brightness is 1 + 2 * Clamp01(cur_speed_UP * 5); for example,
            // cur_speed_UP 0.1 gives a tint of 2.
            if (this.culldown_color.r > 3f)
            {
                white = Color.white * (1f + 2f * Mathf.Clamp01(this.cur_speed_UP * 5f));
            }
            GameObject[] meshs = this.Meshs;
            for (int i = 0; i < meshs.Length; i++)
            {
                GameObject gameObject = meshs[i];
                gameObject.GetComponent<MeshRenderer>().material.SetColor("_TintColor", white);
            }
            GameObject gameObject2 = quavevan.bbiker(this.gameObject);
            if (gameObject2)
            {
                gameObject2.GetComponent<biker>().MeshR.material.SetColor("_TintColor", white);
            }
        }
        else
        {
            // Restores the bright tint once the timer is over, so a parachute's plain white lasts
            // only while blinking runs.
            this.culldown_color = Color.white * 3f;
        }
    }
    /// <summary>
    /// Runs after every Update, so the wake follows the position the water routine produced this
    /// frame.
    /// </summary>
    private void LateUpdate()
    {
        if (this.Ttype == bike._Ttype.water)
        {
            // boatF smooths the difference between target and current heading at rate 10. For
            // boatF 20, the steering object moves 0.16 in z and 0.04 back in x, besides the
            // bike_angles.z term.
            this.boatF = Mathf.Lerp(this.boatF, this.movement_angle - this.cur_movement_angle, Time.deltaTime * 10f);
            this.boat_rul.transform.localPosition = new Vector3(0.725f - this.bike_angles.z * 0.0125f - Mathf.Abs(this.boatF * 0.002f), 0.2f, this.boatF * 0.008f);
            // On the last countdown frame, a wake head more than 2 units from the boat's
            // water-level point makes all nine segments snap onto the boat, so the wake does not
            // stretch across the gap.
            if (this.hold_trail == 1)
            {
                Vector3 p = this.boat_wave[0].POS;
                float x = this.transform.position.x;
                float z = -0.25f;
                Vector3 position = this.transform.position;
                if ((p - new Vector3(x, z, position.z)).magnitude > 2f)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        this.boat_wave[i].POS = new Vector3(this.transform.position.x, -0.25f, this.transform.position.z);
                        this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                        this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                        this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
                    }
                }
            }
            if (this.hold_trail > 0)
            {
                this.hold_trail--;
            }
            for (int j = 0; j < 9; j++)
            {
                // The head follows the boat only while riding, on a surface, after the countdown
                // and below y 0; otherwise it stays where it was and the chain closes in on it.
                if (j == 0)
                {
                    if (this.RB.isKinematic & this.on_land & this.hold_trail == 0 & this.transform.position.y < 0f)
                    {
                        this.boat_wave[j].POS = this.transform.position;
                    }
                    this.boat_wave[j].POS = new Vector3(this.boat_wave[j].POS.x, -0.25f, this.boat_wave[j].POS.z);
                    this.boat_wave[j].GO.transform.position = this.boat_wave[j].POS;
                    this.boat_wave[j].ang = this.cur_movement_angle * 0.25f;
                }
                else
                {
                    // Each follower moves toward its predecessor at rate 5, or 15 while airborne.
                    // Its yaw is the atan2 bearing in degrees plus 90, scaled by 0.1. For a
                    // segment directly behind its predecessor in x, atan2(-d, 0) is -90, so ang is
                    // 0.
                    float num = 1f;
                    if (!this.on_land)
                    {
                        num = 3f;
                    }
                    this.boat_wave[j].POS = Vector3.Lerp(this.boat_wave[j].POS, this.boat_wave[j - 1].POS, Time.deltaTime * 5f * num);
                    this.boat_wave[j].POS = new Vector3(this.boat_wave[j].POS.x, -0.25f, this.boat_wave[j].POS.z);
                    this.boat_wave[j].GO.transform.position = this.boat_wave[j].POS;
                    this.boat_wave[j].ang = (Mathf.Atan2(this.boat_wave[j].GO.transform.position.x - this.boat_wave[j - 1].GO.transform.position.x, this.boat_wave[j].GO.transform.position.z - this.boat_wave[j - 1].GO.transform.position.z) * 57.29578f + 90f) * 0.1f;
                }
                // Each segment is laid flat with -90 degrees on x and turned only by its ang
                // around y.
                this.boat_wave[j].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[j].ang, 0f);
            }
        }
    }
    /// <summary>
    /// Spawns dirt only after the trail countdown and while no speed-up fire exists. Land vehicles
    /// need movement plus either more than 25 degrees of steering error or cur_speed_UP above 0.1.
    /// </summary>
    private void control_dirt()
    {
        if (this.hold_trail <= 0 & !this.cur_speed_up_fire)
        {
            bool flag = false;
            if (this.Ttype != bike._Ttype.water)
            {
                if (this.cur_movement_speed > 0f && (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f || this.cur_speed_UP > 0.1f))
                {
                    flag = true;
                }
                // On ice, an active instability timer on a moving bike suppresses dirt; elsewhere
                // the timer does not block it.
                if (this.instability_timer <= 0f || this.cur_movement_speed <= 0f || GameState.Levels.cur_zone_type != levels.zones_types.ice)
                {
                    if (flag)
                    {
                        if (this.hit_B.transform)
                        {
                            // Back dirt at the rear hit point 0.1 lower. Front dirt is added only
                            // while drifting with drift_hold above 0.75 and no boost.
                            GameState.POOL.add_bike_dirt(this.hit_B.point - new Vector3(0f, 0.1f, 0f));
                        }
                        if (this.drift_hold > 0.75f && this.hit_F.transform && this.cur_speed_UP < 0.1f)
                        {
                            GameState.POOL.add_bike_dirt(this.hit_F.point - new Vector3(0f, 0.1f, 0f));
                        }
                    }
                }
            }
            else if (this.cur_movement_speed > 0f)
            {
                flag = true;
                // Boats spray from their own position while drifting below y 0. The offset
                // subtracts num from z, so a negative cur_bike_angle moves the spray 0.3 toward
                // +z.
                if (this.drift_hold > 0.75f & this.transform.position.y < 0f)
                {
                    float num = 0.3f;
                    if (this.cur_bike_angle < 0f)
                    {
                        num = -0.3f;
                    }
                    GameState.POOL.add_bike_dirt(this.transform.position - new Vector3(0f, 0.1f, num));
                }
            }
        }
    }
    internal float max_falling_speed()
    {
        // A parachute halves the allowed falling speed from -15 to -7.5 units per second.
        float result = -15f;
        if (this.parachute)
        {
            result = -7.5f;
        }
        return result;
    }
    internal int movement_enable_sign()
    {
        // Speed ramps down (-1) when movement is disabled or a parachute is open, and up (+1)
        // otherwise.
        int result = 1;
        if (!this.movement_enable || this.parachute)
        {
            result = -1;
        }
        return result;
    }
    internal int cur_move_ang_move_ang_sign()
    {
        // Direction in which cur_movement_angle must step to reach movement_angle. When the two
        // are equal it returns -1.
        int result = -1;
        if (this.cur_movement_angle < this.movement_angle)
        {
            result = 1;
        }
        return result;
    }
    internal float ray_length()
    {
        // Probes start 0.75 above each side. On land they reach 1.25, which is 0.5 below the side;
        // in the air they reach 0.75, stopping at the side's own height.
        float result = 0.75f;
        if (this.on_land)
        {
            result = 1.25f;
        }
        return result;
    }
    /// <summary>
    /// Trails are wanted only while riding, within 0.1 of y 0, after the countdown, without
    /// instability and without speed-up fire.
    /// </summary>
    private void control_trails()
    {
        bool enable = false;
        if (!this.crashed() && this.transform.position.y <= 0.1f && this.transform.position.y >= -0.1f && this.hold_trail <= 0 && this.instability_timer <= 0f && !this.cur_speed_up_fire)
        {
            enable = true;
        }
        if (this.hold_trail > 0)
        {
            this.hold_trail--;
        }
        this.set_trails(enable);
    }
    /// <summary>
    /// A wheel gains a trail only if it has none and allows one. It is spawned 0.1 below the wheel
    /// and parented to it. Disabling unparents the trail and forgets it, leaving it in the scene.
    /// </summary>
    private void set_trails(bool enable)
    {
        bike._wheels[] wheels = this.wheels;
        for (int i = 0; i < wheels.Length; i++)
        {
            bike._wheels wheels2 = wheels[i];
            if (!wheels2.trail && enable && wheels2.enable_trail)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate(GameState.InstanceContent.effects.wheel_trail, wheels2.GO.transform.position - new Vector3(0f, 0.1f, 0f), Quaternion.identity);
                wheels2.trail = gameObject.transform;
                wheels2.trail.parent = wheels2.GO.transform;
            }
            if (wheels2.trail && !enable)
            {
                wheels2.trail.parent = null;
                wheels2.trail = null;
            }
        }
    }
    /// <summary>
    /// Shared per-frame extras, called by all three routines only while riding: parachute handling,
    /// plane gear and guns, dirt, ice instability and enemy contact.
    /// </summary>
    private void control_specials()
    {
        if (this.parachute)
        {
            // A hero bike under a parachute that is more than 5 units ahead of the camera root in
            // x is put back at height 5 over its back_side x and z.
            if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject && this.back_side.transform.position.x > GameState.cam_root.transform.position.x + 5f)
            {
                this.transform.position = new Vector3(this.back_side.transform.position.x, 5f, this.back_side.transform.position.z);
            }
            // Holding the timer at 0.8 every frame keeps the parachute bike blinking, with a plain
            // white tint.
            this.god_culldown = 0.8f;
            this.culldown_color = Color.white;
        }
        if (this.Ttype == bike._Ttype.air)
        {
            if (this.RB.isKinematic && this.MeshsOn)
            {
                // Gear angle Clamp01(1 - 2 * plane_land) * ±90: 90 degrees when far from the
                // hangar, 0 once plane_land reaches 0.5, and hidden entirely while plane_land is
                // 0.
                this.wheels[0].GO.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Clamp01(1f - this.plane_land * 2f) * -90f);
                this.wheels[1].GO.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Clamp01(1f - this.plane_land * 2f) * 90f);
                if (this.plane_land > 0f)
                {
                    this.wheels[0].GO.active = true;
                }
                else
                {
                    this.wheels[0].GO.active = false;
                }
                if (this.plane_land > 0f)
                {
                    this.wheels[1].GO.active = true;
                }
                else
                {
                    this.wheels[1].GO.active = false;
                }
            }
            if (this.plane_shot_enable)
            {
                // Phase advances plane_shot_speed per second and wraps at 1. A gun fires when the
                // phase crosses (i + 0.01) / count; with four guns the thresholds are 0.0025,
                // 0.2525, 0.5025 and 0.7525. After a wrap, the previous phase counts as 0, so the
                // first gun still fires.
                float num = this.plane_shot_phase;
                this.plane_shot_phase += Time.deltaTime * this.plane_shot_speed;
                if (this.plane_shot_phase > 1f)
                {
                    this.plane_shot_phase -= 1f;
                    num = 0f;
                }
                for (int i = 0; i < this.plane_guns.Length; i++)
                {
                    float num2 = (i + 0.01f) / this.plane_guns.Length;
                    if (num <= num2 && this.plane_shot_phase >= num2)
                    {
                        GameState.POOL.add_plane_shot_trail(new Vector3(this.plane_guns[i].transform.position.x, 0f, this.plane_guns[i].transform.position.z), this.plane_guns[i].transform.eulerAngles);
                    }
                }
            }
        }
        if (this.Ttype == bike._Ttype.water)
        {
            this.control_dirt();
        }
        if (this.Ttype == bike._Ttype.ground)
        {
            this.control_dirt();
            // Ice instability starts only from a back hit on an object named "lava" in an ice
            // zone, while the bike moves and either steers more than 15 degrees off target or runs
            // more than 1 below max_speed.
            if (this.hit_B.transform && this.cur_movement_speed > 0f && (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 15f || this.cur_movement_speed < this.max_speed - 1f))
            {
                if (this.hit_B.transform.name == "lava" && GameState.Levels.cur_zone_type == levels.zones_types.ice)
                {
                    // Needs a strong drift (drift_hold above 3). The oil sound plays only when no
                    // instability has built up yet, and the timer is set to 2 s.
                    if (this.instability_timer < 2f & this.drift_hold > 3f)
                    {
                        if (this.instability <= 0f)
                        {
                            GameState.Audio.play_rnd(GameState.Audio.BIKE.oil);
                        }
                        this.instability_timer = 2f;
                    }
                }
                else
                {
                    // Any other surface ends the instability at once.
                    this.instability_timer = 0f;
                }
            }
            // Instability accumulates for the 2 s the timer runs. At 0.1 it already halves the
            // turn rate in the ground routine.
            if (this.instability_timer > 0f)
            {
                this.instability_timer -= Time.deltaTime;
                this.instability += Time.deltaTime;
            }
            else
            {
                this.instability_timer = 0f;
                this.instability = 0f;
            }
        }
        // Scans every object tagged ene_target. num3 ends as the smallest positive x gap to an
        // enemy ahead, or stays 10000 if there is none.
        GameObject[] array = GameObject.FindGameObjectsWithTag("ene_target");
        float num3 = 10000f;
        GameObject[] array2 = array;
        for (int j = 0; j < array2.Length; j++)
        {
            GameObject gameObject = array2[j];
            if (this.transform.position.x < gameObject.transform.position.x & gameObject.transform.position.x - this.transform.position.x < num3)
            {
                num3 = gameObject.transform.position.x - this.transform.position.x;
            }
            // Contact kills: any target within hit_ene_range has its parent's npc_life set to life
            // 0, with death_vel pointing away from the vehicle.
            if ((gameObject.transform.position - this.transform.position).magnitude < this.hit_ene_range)
            {
                gameObject.transform.parent.GetComponent<npc_life>().life = 0f;
                gameObject.transform.parent.GetComponent<npc_life>().death_vel = (gameObject.transform.position - this.transform.position).normalized;
            }
        }
        if (this.Ttype == bike._Ttype.air)
        {
            // The guns turn on below 12 units and off above 13, so a target near the boundary does
            // not toggle them every frame.
            if (!this.plane_shot_enable)
            {
                if (num3 < 12f)
                {
                    this.plane_shot_enable = true;
                }
            }
            else if (num3 > 13f)
            {
                this.plane_shot_enable = false;
            }
        }
    }
    public void set_autodrift(bool enab)
    {
        // Only switching auto drift on flips the lane: -45 plus 90 gives 45, and 45 plus 90 gives
        // 135, which wraps to -45. Further calls while auto_drift is already true leave
        // movement_angle unchanged.
        if (enab && !this.auto_drift)
        {
            this.movement_angle += 90f;
            if (this.movement_angle > 45f)
            {
                this.movement_angle = -45f;
            }
        }
        this.auto_drift = enab;
    }
    private void control_ground_movement()
    {
        if (this.Ttype == bike._Ttype.ground)
        {
            // Inside water_border, a bike sinking below -0.35 snaps back to y 0. So the drowning
            // branch below can only fire when |z| is at least water_border.
            if (this.transform.position.y < -0.35f & Mathf.Abs(this.transform.position.z) < GameState.Levels.water_border)
            {
                this.transform.position = new Vector3(this.transform.position.x, 0f, this.transform.position.z);
            }
            // Drowning: splash at water level, hero drops the weapon, and the vehicle is hidden,
            // which also makes it kinematic and deactivates its riders.
            if (this.transform.position.y < -0.5f & this.MeshsOn)
            {
                GameState.POOL.add_splash(new Vector3(this.transform.position.x, -0.25f, this.transform.position.z));
                if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject)
                {
                    GameState.Player.Hero_biker.drop_weapon();
                }
                this.show_meshs(false);
                if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject)
                {
                    if (!GameState.Player.help.main_game && !GameState.Player.help.mt08_warning)
                    {
                        GameState.MenuUi.call_plane_girl_str("kiwi_mt00_help_dead", NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.ooy);
                    }
                    // A hero drowning during the blink gets a 2 s shield.
                    if (this.god_culldown > 0f)
                    {
                        GameState.Player.Hero_shield_active = 2f;
                    }
                }
            }
            if (this.RB.isKinematic && this.MeshsOn)
            {
                // With no rider in hero_place, movement_enable turns off and speed ramps down
                // through movement_enable_sign.
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                if (Input.GetKeyDown("space") && GameState.Player.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool flag = false;
                // Drift snap, available only after the mt01_drift help step. It needs a
                // hero-controlled bike within 5 degrees of target, the mouse held, and speed
                // strictly between 0.2 and 0.3 of max_speed; with max_speed 5.5 that window is 1.1
                // to 1.65.
                if (GameState.Player.help.mt01_drift && !GameState.MenuUi.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    this.cur_movement_angle = this.movement_angle * 0.25f;
                }
                // Holding the mouse while within 25 degrees of target, and not already fully
                // charged, straightens the heading to 0.
                if (GameState.Player.help.mt01_drift && !GameState.MenuUi.pause && GameState.Player.Hero_biker.bike == this.gameObject && this.movement_enable && GameState.Player.Hero && GameState.Player.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                // Drift charges while auto drift is on or the mouse is held more than 25 degrees
                // off target. From 0, drift_hold reaches 1 after about 0.17 s, and then the drift
                // phase runs one cycle per second.
                if (this.auto_drift || (GameState.Player.help.mt01_drift && !GameState.MenuUi.pause && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        flag = true;
                    }
                }
                else
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Clearing both hits keeps last frame's results out of this frame's checks.
                this.hit_B = default(RaycastHit);
                this.hit_F = default(RaycastHit);
                // Placeholder height. Every path that leaves on_land true assigns num from a hit
                // or from the god floor, so -5 is never written to the position.
                float num = -5f;
                if (this.on_land)
                {
                    if (!flag)
                    {
                        // Normal turning, reduced by Clamp(instability * 5, 0, 0.5); instability
                        // 0.04 gives 0.2, so the turn rate is 80 percent.
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * (float)this.cur_move_ang_move_ang_sign() * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), -45f, 45f);
                    }
                    else
                    {
                        // While drifting, the heading relaxes toward 0 from either side instead of
                        // chasing the target.
                        if (this.cur_movement_angle > 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), 0f, 45f);
                        }
                        if (this.cur_movement_angle < 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * (1f - Mathf.Clamp(this.instability * 5f, 0f, 0.5f)), -45f, 0f);
                        }
                    }
                }
                if (this.speed_UP > 0f)
                {
                    // Boost decays one unit per second, capped at 5 for ground bikes, and negative
                    // boost recovers toward 0 from at most -1.
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 5f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                // The smoothed boost is clamped to ±0.75, so forward speed is scaled between 0.25
                // and 1.75 times.
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                float num2 = this.cur_movement_speed;
                // Speed changes 5 units per second, so 0 to 5.5 takes 1.1 s.
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * this.movement_enable_sign(), 0f, this.max_speed);
                // The start sound plays only when speed leaves exactly 0 and the shared audio
                // cooldown is 0; it then sets that cooldown to 1.
                if (num2 == 0f & this.cur_movement_speed > 0f & GameState.Audio.bike_start_cull_down == 0f)
                {
                    GameState.Audio.play(GameState.Audio.BIKE.start);
                    GameState.Audio.bike_start_cull_down = 1f;
                }
                // Drifting exaggerates the yaw target 1.75 times, for example -45 becomes -78.75.
                float num3 = this.movement_angle;
                if (flag)
                {
                    num3 *= 1.75f;
                }
                if (!flag)
                {
                    // Yaw target: heading, plus a drift sway of up to ±10 degrees, plus an
                    // instability wobble of up to 6 times the speed, clamped at 6.
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num3 + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 10f + Mathf.Sin(this.instability * 6f) * 6f * Mathf.Clamp(this.cur_movement_speed, 0f, 6f), Time.deltaTime * 10f);
                }
                else
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num3 + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 2f * Mathf.Clamp(this.cur_movement_speed, 0f, 6f), Time.deltaTime * 10f);
                }
                // A charged drift below max_speed - 0.5 pulls yaw toward 0 by 1 - speed /
                // max_speed; at 2.75 of 5.5 it moves halfway in one frame.
                if (this.drift_hold > 0.2f & this.cur_movement_speed < this.max_speed - 0.5f)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, 0f, 1f - this.cur_movement_speed / this.max_speed);
                }
                if (this.drift_hold > 0.2f & this.cur_speed_UP > 0f)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, 0f, Mathf.Clamp01(this.cur_speed_UP));
                }
                // Yaw is applied before the rays, so the probes are cast from this frame's side
                // positions.
                this.transform.eulerAngles = new Vector3(0f, this.cur_bike_angle, 0f);
                Physics.Raycast(this.front_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_F, this.ray_length());
                Physics.Raycast(this.back_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_B, this.ray_length());
                if (this.hit_B.transform)
                {
                    // Hits on road or lava count as flat ground at y 0 under the side, regardless
                    // of the actual hit point.
                    if (this.hit_B.transform.name == "road" || this.hit_B.transform.name == "lava")
                    {
                        this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                    }
                    // Touching anything tagged crash_fall crashes the bike with its current
                    // velocity.
                    if (this.hit_B.transform.gameObject.tag == "crash_fall")
                    {
                        GameState.POOL.add_hit_obstacle(this.transform.position);
                        this.crash(this.bike_velocity);
                    }
                }
                if (this.hit_F.transform)
                {
                    if (this.hit_F.transform.name == "road" || this.hit_F.transform.name == "lava")
                    {
                        this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                    }
                    if (this.hit_F.transform.gameObject.tag == "crash_fall")
                    {
                        GameState.POOL.add_hit_obstacle(this.transform.position);
                        this.crash(this.bike_velocity);
                    }
                }
                // In god mode below y 0, both hit points are forced to y 0 under the sides. The
                // transforms may stay null, so the both-miss branch repeats this.
                if (this.god && this.transform.position.y < 0f)
                {
                    this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                    this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                }
                // Pitch from the two hits: atan2(dx, dy) is 90 for level points, giving cren 0;
                // with the front 1 higher over dx 1 it is 45, giving cren 45. Height is the
                // midpoint lowered by sin(cren) * 0.2.
                if (this.hit_B.transform & this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                    num = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.2f;
                }
                // Only the back touches: pitch falls 100 degrees per second. On the first airborne
                // frame it is taken from the hit normal instead, and the height leans by sin(cren)
                // * 0.3.
                if (this.hit_B.transform & !this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(this.cren - Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.cren = this.hit_B.normal.x * -90f;
                    }
                    num = this.hit_B.point.y + Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.3f;
                }
                if (!this.hit_B.transform & this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(this.cren + Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.cren = this.hit_F.normal.x * -90f;
                    }
                    num = this.hit_F.point.y - Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.3f;
                }
                // While exactly one probe touches something not named gaz_crash, monocucle slowly
                // approaches seven times the front-to-back z gap, adding sideways drift to the
                // step.
                if ((this.hit_B.transform && this.hit_F.transform == null && this.hit_B.transform.gameObject.name != "gaz_crash") || (this.hit_B.transform == null && this.hit_F.transform && this.hit_F.transform.gameObject.name != "gaz_crash"))
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, (this.front_side.transform.position.z - this.back_side.transform.position.z) * 7f, Time.deltaTime * 0.5f);
                }
                else
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, 0f, Time.deltaTime * 5f);
                }
                if (this.hit_B.transform == null && this.hit_F.transform == null)
                {
                    // God mode below y 0 lands on a fake floor at 0 and computes take-off speed as
                    // if landed.
                    if (this.god && this.transform.position.y < 0f)
                    {
                        this.hit_B.point = new Vector3(this.back_side.transform.position.x, 0f, this.back_side.transform.position.z);
                        this.hit_F.point = new Vector3(this.front_side.transform.position.x, 0f, this.front_side.transform.position.z);
                        this.cren = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                        num = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.2f;
                        this.on_land = true;
                        this.jump = this.cren * (this.cur_movement_speed / this.max_speed) * 0.2f;
                    }
                    else
                    {
                        // Free fall lowers pitch 10 degrees per second. Leaving the ground with
                        // pitch above 5 plays the jump sound, and a photo is prepared if the bike
                        // is above 1.2.
                        this.cren = Mathf.Clamp(this.cren - Time.deltaTime * 10f, -45f, 45f);
                        if (this.on_land & this.cren > 5f)
                        {
                            GameState.Audio.play_rnd(GameState.Audio.BIKE.jump);
                            if (this.transform.position.y > 1.2f)
                            {
                                GameState.PhotoCam.prepare_shot("bike_jump");
                            }
                        }
                        this.on_land = false;
                    }
                }
                else
                {
                    if (!this.on_land)
                    {
                        GameState.Audio.play_rnd(GameState.Audio.BIKE.landing);
                    }
                    this.on_land = true;
                    // Landing or staying on ground stores the take-off speed: cren 30 at full
                    // speed gives jump 6, used as soon as the probes lose the ground.
                    this.jump = this.cren * (this.cur_movement_speed / this.max_speed) * 0.2f;
                }
                // Without movement, the speed-dependent lift term is dropped.
                float num4 = 1f;
                if (!this.movement_enable)
                {
                    num4 = 0f;
                }
                // Tilt target: cren, plus sin(Clamp(speed * 0.25 - 0.15, 0, 1) * 180 degrees) *
                // 45, plus boost * 45, clamped to ±45. The middle term is 0 at rest, 45 at speed
                // 2.6 and 0 again from 4.6.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(this.cren + Mathf.Sin(Mathf.Clamp(Mathf.Clamp(this.cur_movement_speed, 0f, 5.5f) * 0.25f - 0.15f, 0f, 1f) * 180f * 6.28318548f / 360f) * 45f * num4 + Mathf.Clamp(this.cur_speed_UP, 0f, 1f) * 45f, -45f, 45f)), Time.deltaTime * 20f);
                // Roll is 0.75 times the steering error; a 40-degree error gives 30, clamped to
                // ±45.
                this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.75f, -45f, 45f), this.body_angles.y, this.body_angles.z), Time.deltaTime * 15f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                // Step direction: x is always 0.9 and z is -0.02 per degree of heading, so a
                // heading of 45 gives z -0.9, a 45-degree diagonal. Drift adds ±0.12 * drift_hold,
                // fading out between drift_hold 1.8 and 3.8. All of it is scaled by frame time,
                // speed and boost.
                Vector3 b = new Vector3(0.9f, 0f, this.monocucle - this.cur_movement_angle * 0.02f + Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * this.drift_hold * (1f - Mathf.Clamp01(this.drift_hold * 0.5f - 0.9f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                this.transform.position += b;
                if (this.on_land)
                {
                    // On ground the height comes from the probes, and any parachute is released
                    // into the world.
                    this.transform.position = new Vector3(this.transform.position.x, num, this.transform.position.z);
                    if (this.parachute)
                    {
                        this.parachute.transform.parent = null;
                        this.parachute = null;
                    }
                }
                else
                {
                    // In the air, gravity removes 35 per second from jump before the height moves.
                    this.jump = Mathf.Clamp(this.jump - Time.deltaTime * 35f, this.max_falling_speed(), this.max_jumping_speed);
                    this.transform.position += new Vector3(0f, this.jump, 0f) * Time.deltaTime;
                    if (this.parachute)
                    {
                        this.cren = 30f;
                    }
                }
                // Velocity estimate handed to crash: forward 0.9, a tenth of jump upward, and the
                // steering z term, all times speed.
                this.bike_velocity = new Vector3(0.9f, this.jump * 0.1f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                bool flag2 = false;
                bool flag3 = false;
                // Walls are hits named wall or wall_hit that are not tagged crash_fall; those
                // crash above.
                if (this.hit_F.transform && this.hit_F.transform.name == "wall" || (this.hit_F.transform && this.hit_F.transform.name == "wall_hit"))
                {
                    if (this.hit_F.transform.gameObject.tag != "crash_fall")
                    {
                        flag2 = true;
                    }
                }
                if (this.hit_B.transform && this.hit_B.transform.name == "wall" || (this.hit_B.transform && this.hit_B.transform.name == "wall_hit"))
                {
                    if (this.hit_B.transform.gameObject.tag != "crash_fall")
                    {
                        flag3 = true;
                    }
                }
                if (flag2 || flag3)
                {
                    // Only front wall hits cost anything. The hero bike with lives left, or any
                    // bike that is blinking, loses one life only when not blinking, then restarts
                    // the blink at 1, or keeps an active one within 0.3 to 1. Otherwise the bike
                    // crashes.
                    if (flag2 & !this.god)
                    {
                        if ((GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject && GameState.Player.hero_lifes.Count > 0) || this.god_culldown > 0f)
                        {
                            if (this.god_culldown <= 0f)
                            {
                                GameState.Player.destroy_life();
                                GameState.POOL.add_hit_obstacle(this.transform.position + new Vector3(0.2f, 0.5f, 0f));
                            }
                            if (this.god_culldown > 0f)
                            {
                                this.god_culldown = Mathf.Clamp(this.god_culldown, 0.3f, 1f);
                            }
                            else
                            {
                                this.god_culldown = 1f;
                            }
                        }
                        else
                        {
                            this.crash(this.bike_velocity);
                            GameState.POOL.add_hit_obstacle(this.transform.position + new Vector3(0.2f, 0.5f, 0f));
                        }
                    }
                    // Either wall flips the target to match the z side. At z below 0 the target
                    // becomes -45, whose step has positive z, so the bike turns back toward z 0.
                    if (this.transform.position.z < 0f)
                    {
                        this.movement_angle = -45f;
                    }
                    else
                    {
                        this.movement_angle = 45f;
                    }
                    if (this.speed_UP > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, Time.deltaTime);
                    }
                    // Push toward z 0, five times stronger while drifting. It scales with height,
                    // so it is zero at y 0.
                    float num5 = 1f;
                    if (this.drift_hold > 0f)
                    {
                        num5 = 5f;
                    }
                    this.transform.position -= new Vector3(0f, 0f, this.movement_angle * 0.05f) * num5 * Time.deltaTime * this.transform.position.y * (1f + Mathf.Clamp01(this.speed_UP * 2f));
                }
                this.control_specials();
            }
            else
            {
                // Not riding (crashed or hidden): any parachute is dropped, boost is cancelled,
                // and both angle sets ease toward zero by the factor quavevan.L_cof(0.1f).
                if (this.parachute)
                {
                    this.parachute.transform.parent = null;
                    this.parachute = null;
                }
                this.speed_UP = 0f;
                this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
                this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
            }
            // Trails are updated in both branches, so a crash detaches them through crashed().
            this.control_trails();
        }
    }
    private void control_water_movement()
    {
        if (this.Ttype == bike._Ttype.water)
        {
            // Only a boat already under physics (not kinematic) that sinks below -0.5 splashes and
            // is hidden.
            if (this.transform.position.y < -0.5f & this.MeshsOn & this.RB.isKinematic == false)
            {
                GameState.POOL.add_splash(new Vector3(this.transform.position.x, -0.25f, this.transform.position.z));
                if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject)
                {
                    GameState.Player.Hero_biker.drop_weapon();
                }
                this.show_meshs(false);
            }
            if (this.RB.isKinematic & this.MeshsOn)
            {
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                // Remembers whether the boat was on a surface before this frame, to decide on the
                // splash when it reaches the water.
                bool on_land = this.on_land;
                if (Input.GetKeyDown("space") && GameState.Player.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool flag = false;
                // Boat drift snap uses the same speed window as the ground version, but flips the
                // heading to -movement_angle and does not require the help step.
                if (!GameState.MenuUi.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    this.cur_movement_angle = -this.movement_angle;
                }
                if (!GameState.MenuUi.pause && GameState.Player.Hero_biker.bike == this.gameObject && this.movement_enable && GameState.Player.Hero && GameState.Player.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                if (this.auto_drift || (!GameState.MenuUi.pause && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        flag = true;
                    }
                }
                else
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Records whether either probe hit last frame, before the hits are cleared; the
                // jump sound below depends on it.
                bool flag2 = false;
                if (this.hit_B.transform || this.hit_F.transform)
                {
                    flag2 = true;
                }
                this.hit_B = default(RaycastHit);
                this.hit_F = default(RaycastHit);
                float num = -5f;
                if (this.on_land)
                {
                    if (!flag)
                    {
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * (float)this.cur_move_ang_move_ang_sign(), -45f, 45f);
                    }
                    else
                    {
                        if (this.cur_movement_angle > 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed, 0f, 45f);
                        }
                        if (this.cur_movement_angle < 0f)
                        {
                            this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed, -45f, 0f);
                        }
                    }
                }
                if (this.speed_UP > 0f)
                {
                    // Boats cap boost at 2.
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 2f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                float num2 = this.cur_movement_speed;
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * (float)this.movement_enable_sign(), 0f, this.max_speed);
                if (num2 == 0f & this.cur_movement_speed > 0f & GameState.Audio.bike_start_cull_down == 0f)
                {
                    GameState.Audio.play(GameState.Audio.BIKE.start);
                    GameState.Audio.bike_start_cull_down = 1f;
                }
                float num3 = this.movement_angle;
                if (flag)
                {
                    num3 *= 1.75f;
                }
                if (!flag)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num3 + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 10f, Time.deltaTime * 10f);
                }
                else
                {
                    // Drifting boats use a quarter of the exaggerated heading plus a sway of 0.5
                    // times speed, with slower smoothing at rate 2.5.
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num3 * 0.25f + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 0.5f * this.cur_movement_speed, Time.deltaTime * 2.5f);
                }
                this.transform.eulerAngles = new Vector3(0f, this.cur_bike_angle, 0f);
                Physics.Raycast(this.front_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_F, this.ray_length());
                Physics.Raycast(this.back_side.transform.position + new Vector3(0f, 0.75f, 0f), -Vector3.up, out this.hit_B, this.ray_length());
                // A crash_fall tag on either probe wrecks the boat.
                if ((this.hit_B.transform && this.hit_B.transform.gameObject.tag == "crash_fall") || (this.hit_F.transform && this.hit_F.transform.gameObject.tag == "crash_fall"))
                {
                    GameState.POOL.add_hit_obstacle(this.transform.position);
                    this.crash(this.bike_velocity);
                }
                if (this.hit_B.transform & this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(90f - Mathf.Atan2(this.hit_F.point.x - this.hit_B.point.x, this.hit_F.point.y - this.hit_B.point.y) * 57.29578f, -45f, 45f);
                    num = (this.hit_B.point.y + this.hit_F.point.y) * 0.5f - Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.2f;
                }
                if (this.hit_B.transform & !this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(this.cren - Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.cren = this.hit_B.normal.x * -90f;
                    }
                    num = this.hit_B.point.y + Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.3f;
                }
                if ((this.hit_B.transform && this.hit_F.transform == null && this.hit_B.transform.gameObject.name != "gaz_crash") || (this.hit_B.transform == null && this.hit_F.transform && this.hit_F.transform.gameObject.name != "gaz_crash"))
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, (this.front_side.transform.position.z - this.back_side.transform.position.z) * 7f, Time.deltaTime * 0.5f);
                }
                else
                {
                    this.monocucle = Mathf.Lerp(this.monocucle, 0f, Time.deltaTime * 5f);
                }
                if (!this.hit_B.transform & this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(this.cren + Time.deltaTime * 100f, -45f, 45f);
                    if (!this.on_land)
                    {
                        this.cren = this.hit_F.normal.x * -90f;
                    }
                    num = this.hit_F.point.y - Mathf.Sin(this.cren * 6.28318548f / 360f) * 0.3f;
                }
                // With no probe contact the boat is airborne; the jump sound needs contact last
                // frame and pitch above 5.
                if (!this.hit_B.transform & !this.hit_F.transform)
                {
                    this.cren = Mathf.Clamp(this.cren - Time.deltaTime * 10f, -45f, 45f);
                    if (flag2 & this.cren > 5f)
                    {
                        GameState.Audio.play_rnd(GameState.Audio.BIKE.jump);
                    }
                    this.on_land = false;
                }
                else
                {
                    // Take-off speed is stored before on_land is set, with the same cren * speed
                    // ratio * 0.2 rule as the ground bike.
                    this.jump = this.cren * (this.cur_movement_speed / this.max_speed) * 0.2f;
                    if (!this.on_land)
                    {
                        GameState.Audio.play_rnd(GameState.Audio.BIKE.landing);
                    }
                    this.on_land = true;
                }
                Vector3 b = new Vector3(0.9f, 0f, this.monocucle - this.cur_movement_angle * 0.02f + Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * this.drift_hold * (1f - Mathf.Clamp01(this.drift_hold * 0.5f - 0.9f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                // An airborne boat at or below -0.2 is caught by the water surface.
                if (!this.on_land & this.transform.position.y <= -0.2f)
                {
                    // After a real fall (airborne last frame too): splash slightly ahead along the
                    // step, speed cut to 75 percent, and the wake reset if its head is more than 2
                    // units away.
                    if (!on_land)
                    {
                        GameState.POOL.add_splash(new Vector3(this.transform.position.x, -0.25f, this.transform.position.z) + b.normalized * this.cur_movement_speed * 0.12f);
                        this.cur_movement_speed *= 0.75f;
                        Vector3 p = this.boat_wave[0].POS;
                        float x = this.transform.position.x;
                        float z = -0.25f;
                        Vector3 position = this.transform.position;
                        if ((p - new Vector3(x, z, position.z)).magnitude > 2f)
                        {
                            for (int i = 0; i < 9; i++)
                            {
                                this.boat_wave[i].POS = new Vector3(this.transform.position.x, -0.25f, this.transform.position.z);
                                this.boat_wave[i].GO.transform.position = this.boat_wave[i].POS;
                                this.boat_wave[i].ang = this.cur_movement_angle * 0.25f;
                                this.boat_wave[i].GO.transform.eulerAngles = new Vector3(-90f, this.boat_wave[i].ang, 0f);
                            }
                        }
                    }
                    this.jump = 0f;
                    this.on_land = true;
                    // The float height eases toward -0.3 with a bob of ±0.1 at 5 radians per
                    // second of game time.
                    num = Mathf.Lerp(this.transform.position.y, -0.3f + Mathf.Sin(Time.time * 5f) * 0.1f, Time.deltaTime * 5f);
                    // On water the pitch eases toward three times the speed, so 4 gives 12
                    // degrees.
                    this.cren = Mathf.Lerp(this.cren, this.cur_movement_speed * 3f, Time.deltaTime * 10f);
                }
                // Same tilt rule as the ground bike, but without the movement_enable switch and
                // without clamping speed at 5.5.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(this.cren + Mathf.Sin(Mathf.Clamp(this.cur_movement_speed * 0.25f - 0.15f, 0f, 1f) * 180f * 6.28318548f / 360f) * 45f + Mathf.Clamp(this.cur_speed_UP, 0f, 1f) * 45f, -45f, 45f)), Time.deltaTime * 20f);
                // Boat roll adds a drift sway of up to one degree per unit of speed.
                this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.75f, -45f, 45f) + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 1f * this.cur_movement_speed, this.body_angles.y, this.body_angles.z), Time.deltaTime * 15f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                this.transform.position += b;
                if (this.on_land)
                {
                    this.transform.position = new Vector3(this.transform.position.x, num, this.transform.position.z);
                    if (this.parachute)
                    {
                        this.parachute.transform.parent = null;
                        this.parachute = null;
                    }
                }
                else
                {
                    if (this.parachute)
                    {
                        this.cren = 30f;
                    }
                    this.jump = Mathf.Clamp(this.jump - Time.deltaTime * 35f, this.max_falling_speed(), this.max_jumping_speed);
                    this.transform.position += new Vector3(0f, this.jump, 0f) * Time.deltaTime;
                }
                this.bike_velocity = new Vector3(0.9f, this.jump * 0.1f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                bool flag3 = false;
                bool flag4 = false;
                if (this.hit_F.transform && this.hit_F.transform.name == "wall" || (this.hit_F.transform && this.hit_F.transform.name == "wall_hit"))
                {
                    if (this.hit_F.transform.gameObject.tag != "crash_fall")
                    {
                        flag3 = true;
                    }
                }
                if (this.hit_B.transform && this.hit_B.transform.name == "wall" || (this.hit_B.transform && this.hit_B.transform.name == "wall_hit"))
                {
                    if (this.hit_B.transform.gameObject.tag != "crash_fall")
                    {
                        flag4 = true;
                    }
                }
                if (flag3 || flag4)
                {
                    if (flag3 & !this.god)
                    {
                        // Here the hero check compares against HeroBikeT's GameObject.
                        if ((GameState.Player.Hero && GameState.Player.HeroBikeT.gameObject == this.gameObject && GameState.Player.hero_lifes.Count > 0) || this.god_culldown > 0f)
                        {
                            if (this.god_culldown <= 0f)
                            {
                                GameState.Player.destroy_life();
                                GameState.POOL.add_hit_obstacle(this.transform.position + new Vector3(0.2f, 0.5f, 0f));
                            }
                            if (this.god_culldown > 0f)
                            {
                                this.god_culldown = Mathf.Clamp(this.god_culldown, 0.3f, 1f);
                            }
                            else
                            {
                                this.god_culldown = 1f;
                            }
                        }
                        else
                        {
                            this.crash(this.bike_velocity);
                            GameState.POOL.add_hit_obstacle(this.transform.position + new Vector3(0.2f, 0.5f, 0f));
                        }
                    }
                    if (this.transform.position.z < 0f)
                    {
                        this.movement_angle = -45f;
                    }
                    else
                    {
                        this.movement_angle = 45f;
                    }
                    // Boat walls also pull the heading by a fixed fraction each frame: 25 percent
                    // toward 0.45 times the target while drifting, else 5 percent toward the
                    // target.
                    float num4 = 1f;
                    if (this.drift_hold > 0f)
                    {
                        num4 = 5f;
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle * 0.45f, 0.25f);
                    }
                    else
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, 0.05f);
                    }
                    if (this.speed_UP > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, this.movement_angle, Time.deltaTime);
                    }
                    // The 0.1 added to height keeps the push working at y 0; for example, y 0 and
                    // target -45 move z by 0.45 per second toward the centre, five times that
                    // while drifting.
                    this.transform.position -= new Vector3(0f, 0f, this.movement_angle * 0.1f) * num4 * Time.deltaTime * (0.1f + this.transform.position.y) * (1f + Mathf.Clamp01(this.speed_UP * 2f));
                }
                this.control_specials();
            }
            else
            {
                if (this.parachute)
                {
                    this.parachute.transform.parent = null;
                    this.parachute = null;
                }
                this.speed_UP = 0f;
                this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
                this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
            }
        }
    }
    private void control_air_movement()
    {
        if (this.Ttype == bike._Ttype.air)
        {
            // A crashed plane with meshes still shown slowly loses velocity at rate 0.25 and sinks
            // 0.15 units per second.
            if (!this.RB.isKinematic && this.MeshsOn)
            {
                this.RB.velocity = Vector3.Lerp(this.RB.velocity, default(Vector3), Time.deltaTime * 0.25f);
                this.transform.position -= new Vector3(0f, 0.15f, 0f) * Time.deltaTime;
            }
            if (this.RB.isKinematic & this.MeshsOn)
            {
                if (this.hero_place.transform.childCount == 0)
                {
                    this.movement_enable = false;
                }
                // Only an active hangar object in GameState.POOL counts; otherwise plane_land
                // stays 0.
                angar angar = null;
                if (GameState.POOL.flight_mission_angar.gameObject.active)
                {
                    angar = GameState.POOL.flight_mission_angar;
                }
                float num = this.plane_land;
                this.plane_land = 0f;
                if (angar)
                {
                    GameObject gameObject = angar.gameObject;
                    // plane_land = 1 - Clamp01(|dx| * 0.1 - 0.25): 1 within 2.5 units in x, 0.75
                    // at 5, and 0 from 12.5.
                    this.plane_land = (1f - Mathf.Clamp01(Mathf.Abs(gameObject.transform.position.x - this.transform.position.x) * 0.1f - 0.25f));
                    // Near the hangar (plane_land above 0.99, about |dx| below 2.6), a z offset
                    // over 1.5 explodes the plane and hides it.
                    if (Mathf.Abs(this.transform.position.z - gameObject.transform.position.z) > 1.5f && this.plane_land > 0.99f)
                    {
                        GameState.POOL.add_bang(this.transform.position, true, false);
                        this.show_meshs(false);
                    }
                }
                // The landing sound plays on the frame plane_land rises from exactly 0.
                if (num == 0f && this.plane_land > 0f)
                {
                    GameState.Audio.play(GameState.Audio.BIKE.plane_landing);
                }
                // Outside |z| 5 the plane is pushed back at five times the excess per second, so 1
                // unit out moves 5 per second, and a heading pointing further out relaxes toward
                // 0.
                if (this.transform.position.z < -5f)
                {
                    if (this.movement_angle > 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, 0f, Time.deltaTime * 5f);
                    }
                    this.transform.position += new Vector3(0f, 0f, Mathf.Abs(this.transform.position.z + 5f)) * Time.deltaTime * 5f;
                }
                if (this.transform.position.z > 5f)
                {
                    if (this.movement_angle < 0f)
                    {
                        this.cur_movement_angle = Mathf.Lerp(this.cur_movement_angle, 0f, Time.deltaTime * 5f);
                    }
                    this.transform.position -= new Vector3(0f, 0f, Mathf.Abs(this.transform.position.z - 5f)) * Time.deltaTime * 5f;
                }
                // A wing without a trail gains one during a turn over 15 degrees, on the wing
                // whose local y sign is opposite to the target's; it is released when the signs
                // match or the error drops below 5 degrees.
                if (this.wing_trails.Length > 0)
                {
                    GameObject[] array = this.wing_trails;
                    for (int i = 0; i < array.Length; i++)
                    {
                        GameObject gameObject2 = array[i];
                        if (gameObject2.transform.childCount == 0)
                        {
                            if (Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 15f && ((gameObject2.transform.localPosition.y > 0f & this.movement_angle < 0f) || (gameObject2.transform.localPosition.y < 0f & this.movement_angle > 0f)))
                            {
                                GameObject gameObject3 = UnityEngine.Object.Instantiate(GameState.InstanceContent.effects.wing_trail, default(Vector3), Quaternion.Euler(0f, this.transform.eulerAngles.y + 180f, 0f));
                                gameObject3.transform.parent = gameObject2.transform;
                                gameObject3.transform.localPosition = default(Vector3);
                                gameObject3.GetComponent<TrailRenderer>().Clear();
                            }
                        }
                        else if ((gameObject2.transform.localPosition.y < 0f & this.movement_angle < 0f) || (gameObject2.transform.localPosition.y > 0f & this.movement_angle > 0f) || Mathf.Abs(this.cur_movement_angle - this.movement_angle) < 5f)
                        {
                            gameObject2.transform.GetChild(0).parent = null;
                        }
                    }
                }
                if (Input.GetKeyDown("space") && GameState.Player.temp_hotkeys)
                {
                    this.set_autodrift(true);
                }
                bool flag = false;
                // Same snap window as the boat, flipping the heading; planes have no help-step
                // requirement.
                if (!GameState.MenuUi.pause && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 5f && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && this.cur_movement_speed + this.max_speed * 0.8f > this.max_speed && this.cur_movement_speed + this.max_speed * 0.7f < this.max_speed)
                {
                    this.drift_hold = 10f;
                    this.cur_movement_angle = -this.movement_angle;
                }
                if (!GameState.MenuUi.pause && GameState.Player.Hero_biker.bike == this.gameObject && this.movement_enable && GameState.Player.Hero && GameState.Player.controlable && Input.GetMouseButton(0) && this.drift_hold < 10f && Mathf.Abs(this.movement_angle - this.cur_movement_angle) < 25f)
                {
                    this.cur_movement_angle = 0f;
                }
                if (this.auto_drift || (!GameState.MenuUi.pause && GameState.Player.Hero && GameState.Player.controlable && GameState.Player.Hero_biker.bike == this.gameObject && Input.GetMouseButton(0) && Mathf.Abs(this.cur_movement_angle - this.movement_angle) > 25f))
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold + Time.deltaTime * 6f, 0f, 10f);
                    if (this.drift_hold >= 1f)
                    {
                        this.drift = Mathf.Repeat(this.drift + Mathf.Clamp(this.movement_angle, -1f, 1f) * Time.deltaTime, 1f);
                        flag = true;
                    }
                }
                else
                {
                    this.drift_hold = Mathf.Clamp(this.drift_hold - Time.deltaTime * 25f, -0.3f, 10f);
                    this.drift = Mathf.Lerp(this.drift, 0f, Time.deltaTime * 10f);
                }
                // Planes steer regardless of on_land, since they have no probes.
                if (!flag)
                {
                    this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * (float)this.cur_move_ang_move_ang_sign(), -45f, 45f);
                }
                else
                {
                    if (this.cur_movement_angle > 0f)
                    {
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle - Time.deltaTime * this.turn_speed * 1f, 0f, 45f);
                    }
                    if (this.cur_movement_angle < 0f)
                    {
                        this.cur_movement_angle = Mathf.Clamp(this.cur_movement_angle + Time.deltaTime * this.turn_speed * 1f, -45f, 0f);
                    }
                }
                if (this.speed_UP > 0f)
                {
                    // Planes cap boost at 1.
                    this.speed_UP = Mathf.Clamp(this.speed_UP - Time.deltaTime, 0f, 1f);
                }
                if (this.speed_UP < 0f)
                {
                    this.speed_UP = Mathf.Clamp(this.speed_UP + Time.deltaTime, -1f, 0f);
                }
                this.cur_speed_UP = Mathf.Clamp(Mathf.Lerp(this.cur_speed_UP, this.speed_UP, Time.deltaTime * 5f), -0.75f, 0.75f);
                this.cur_movement_speed = Mathf.Clamp(this.cur_movement_speed + Time.deltaTime * 5f * (float)this.movement_enable_sign(), 0f, this.max_speed);
                float num2 = this.movement_angle;
                if (!flag)
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num2 + Mathf.Sin(this.drift * 360f * 6.28318548f / 360f) * 10f, Time.deltaTime * 2.5f);
                }
                else
                {
                    this.cur_bike_angle = Mathf.Lerp(this.cur_bike_angle, num2 * 0.2f + Mathf.Cos(this.drift * 360f * 6.28318548f / 360f) * 2f * this.cur_movement_speed, Time.deltaTime * 2.5f);
                }
                // Planes keep zero yaw; cur_bike_angle is computed but not applied to the
                // transform here.
                this.transform.eulerAngles = new Vector3(0f, 0f, 0f);
                // Near the hangar the tilt target is Clamp01(plane_land - 0.5) * 90, capped at 25:
                // 22.5 at plane_land 0.75 and 25 at 1.
                this.bike_angles = Vector3.Lerp(this.bike_angles, new Vector3(0f, this.bike_angles.y, Mathf.Clamp(Mathf.Clamp01(this.plane_land - 0.5f) * 90f, 0f, 25f)), Time.deltaTime * 10f);
                if (!flag)
                {
                    // Roll leans against the target heading and adds a one-per-second sway
                    // proportional to speed; both fade to 0 as plane_land approaches 1.
                    this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp(-this.movement_angle, -45f, 45f) * (1f - this.plane_land) + Mathf.Sin(Time.time * 360f * 6.28318548f / 360f) * this.cur_movement_speed * (1f - this.plane_land), this.body_angles.y, this.body_angles.z), Time.deltaTime * 5f);
                }
                else
                {
                    this.body_angles = Vector3.Lerp(this.body_angles, new Vector3(Mathf.Clamp((this.cur_movement_angle - this.movement_angle) * 0.5f, -45f, 45f) * (1f - this.plane_land) + Mathf.Sin(Time.time * 360f * 6.28318548f / 360f) * this.cur_movement_speed * 2f * (1f - this.plane_land), this.body_angles.y, this.body_angles.z), Time.deltaTime * 5f);
                }
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
                // The factor 1 - Clamp(plane_land * 2, 0, 0.65) keeps at least 35 percent of the
                // steering near the hangar, and the drift term fades out between drift_hold 3 and
                // 4.
                Vector3 b = new Vector3(0.9f, 0f, (1f - Mathf.Clamp(this.plane_land * 2f, 0f, 0.65f)) * 2f * -this.cur_movement_angle * 0.02f + (1f - Mathf.Clamp(this.plane_land * 2f, 0f, 0.65f)) * Mathf.Clamp(this.movement_angle, -1f, 1f) * 0.12f * (1f - Mathf.Clamp01(this.drift_hold - 3f))) * Time.deltaTime * this.cur_movement_speed * (1f + this.cur_speed_UP);
                this.transform.position += b;
                // Height is read from GameState.Player.plane_landing at the current plane_land, so
                // altitude depends only on the distance to the hangar.
                this.transform.position = new Vector3(this.transform.position.x, GameState.Player.plane_landing.Evaluate(this.plane_land), this.transform.position.z);
                this.bike_velocity = new Vector3(0.9f, 0f, -this.cur_movement_angle * 0.02f) * this.cur_movement_speed;
                this.control_specials();
            }
            else
            {
                if (this.parachute)
                {
                    this.parachute.transform.parent = null;
                    this.parachute = null;
                }
                this.speed_UP = 0f;
                this.bike_angles += (new Vector3(0f, 0f, 0f) - this.bike_angles) * quavevan.L_cof(0.1f);
                this.body_angles += (new Vector3(0f, 0f, 0f) - this.body_angles) * quavevan.L_cof(0.1f);
                this.back_side.transform.localEulerAngles = this.bike_angles;
                this.root_body.transform.localEulerAngles = this.body_angles;
            }
        }
    }
    /// <summary>
    /// Toggles every mesh renderer (entries without one are skipped) and the active state of every
    /// rider. Hiding also forces the Rigidbody kinematic, which stops physics motion.
    /// </summary>
    public void show_meshs(bool enabled)
    {
        this.MeshsOn = enabled;
        GameObject[] meshs = this.Meshs;
        for (int i = 0; i < meshs.Length; i++)
        {
            GameObject gameObject = meshs[i];
            MeshRenderer component = gameObject.GetComponent<MeshRenderer>();
            if (component)
            {
                component.enabled = enabled;
            }
        }
        if (!enabled)
        {
            this.RB.isKinematic = true;
        }
        // Explicit enumerator with Dispose in finally, walking each child of hero_place.
        IEnumerator enumerator = this.hero_place.transform.GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                Transform transform = (Transform)enumerator.Current;
                transform.gameObject.active = enabled;
            }
        }
        finally
        {
            IDisposable disposable;
            if ((disposable = (enumerator as IDisposable)) != null)
            {
                disposable.Dispose();
            }
        }
    }
    public bool crashed()
    {
        // True once physics has taken over or the meshes are hidden; control_trails uses it to
        // drop trails.
        return !this.RB.isKinematic || !this.MeshsOn;
    }
    public void crash(Vector3 veloc)
    {
        // The hero loses the weapon even when the bike is already down, and a help message shows
        // until the main game flag or mt08 warning is set.
        if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject)
        {
            if (!GameState.Player.help.main_game && !GameState.Player.help.mt08_warning)
            {
                GameState.MenuUi.call_plane_girl_str("kiwi_mt00_help_dead", NUI_menu._plane_girl_mode.online_short, NUI_kiwi._Atype.shock);
            }
            GameState.Player.Hero_biker.drop_weapon();
        }
        // The wreck sequence runs only for a bike still being ridden, so repeated calls do not
        // relaunch riders.
        if (this.RB.isKinematic & this.MeshsOn)
        {
            GameState.Audio.play(GameState.Audio.FX.hero_crash);
            if (this.hero_place.transform.childCount > 0)
            {
                // The dead screen opens when the first seated child is GameState.Player.Hero.
                if (this.hero_place.transform.GetChild(0) == GameState.Player.Hero)
                {
                    GameState.MenuUi.open_dead_screen();
                }
                // Each rider is unparented 0.2 higher, switched to the crash state with random
                // spin, and its physics ball is placed 0.15 above it and launched with the bike
                // velocity plus 5 upward.
                IEnumerator enumerator = this.hero_place.transform.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        Transform transform = (Transform)enumerator.Current;
                        biker component = transform.GetComponent<biker>();
                        component.biker_do = biker._biker_do.crash;
                        component.biker_crash_timer = 0f;
                        component.biker_angvelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 2f;
                        component.biker_euler = transform.transform.eulerAngles;
                        transform.position += new Vector3(0f, 0.2f, 0f);
                        transform.parent = null;
                        Rigidbody component2 = component.phus_ball.GetComponent<Rigidbody>();
                        component.phus_ball.gameObject.active = true;
                        component.phus_ball.transform.position = transform.position + new Vector3(0f, 0.15f, 0f);
                        component2.position = transform.position + new Vector3(0f, 0.15f, 0f);
                        component2.rotation = Quaternion.identity;
                        component2.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 20f;
                        component2.velocity = veloc + new Vector3(0f, 5f, 0f);
                        if (this.Ttype == bike._Ttype.air)
                        {
                            component2.velocity = veloc + new Vector3(0f, 5f, 0f);
                        }
                        component.phus_ball.gameObject.active = true;
                        transform.GetComponent<Animation>().Play("crash_falling");
                    }
                }
                finally
                {
                    IDisposable disposable;
                    if ((disposable = (enumerator as IDisposable)) != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            // The bike itself becomes a solid physics body with random spin, moving at the given
            // velocity.
            base.GetComponent<Collider>().isTrigger = false;
            this.RB.isKinematic = false;
            this.RB.angularVelocity = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 2f;
            this.RB.velocity = veloc;
        }
        // Crashing the hero's bike during the blink grants a 2 s shield.
        if (GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == this.gameObject && this.god_culldown > 0f)
        {
            GameState.Player.Hero_shield_active = 2f;
        }
        // Every call ends the blink, even when the wreck sequence was skipped.
        this.off_culldown();
    }
    private void control_wheels()
    {
        // Steer angle is 1.5 times the heading error, limited to ±35; an error of 20 gives 30 and
        // 30 gives 45, clamped to 35. Only avto_turn wheels take it as local yaw.
        float num = (this.movement_angle - this.cur_movement_angle) * 1.5f;
        if (num > 35f)
        {
            num = 35f;
        }
        if (num < -35f)
        {
            num = -35f;
        }
        for (int i = 0; i < this.wheels.Length; i++)
        {
            if (this.wheels[i].type == bike.wheel_type.avto_turn)
            {
                this.wheels[i].GO.transform.localEulerAngles = new Vector3(this.wheels[i].GO.transform.localEulerAngles.x, num, this.wheels[i].GO.transform.localEulerAngles.z);
            }
        }
    }
    private void OnDestroy()
    {
        // A parachute still attached when the bike is destroyed is handed to
        // GameState.POOL.parasuits_root instead of staying under this bike.
        if (this.parachute)
        {
            this.parachute.transform.parent = GameState.POOL.parasuits_root;
        }
    }
}
