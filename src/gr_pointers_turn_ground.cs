/*
 * Handles one turning road piece. As the hero bike nears it, the bike is steered into the turn.
 * Once the bike faces the turn, the bike, shield and heart display are parented to this piece, and
 * the piece and camera rotate by angle. reset_global_pos then moves everything back near the
 * origin before the pool rebuilds the ground. LateUpdate and Update both watch a window from 10
 * units before to 5 units past this piece's x. Update also scales the arrow, drives the camera's
 * pos_lerp, and disables this object once the camera is 40 units past it.
 */
using UnityEngine;

public class gr_pointers_turn_ground : MonoBehaviour {

    /// <summary>
    /// Set once per use when the bike is carried through the turn, and cleared by reset_this. Every
    /// branch that splits approach from exit behaviour checks it.
    /// </summary>
    internal bool turned=false;
    /// <summary>
    /// The bike's x right after the world was reset. The exit camera blend measures progress from
    /// it.
    /// </summary>
    float newX;
    /// <summary>
    /// Zero keeps the arrow untouched. The turn sets it to 0.01, which starts the grow animation.
    /// </summary>
    float arrowF = 0f;
    public Transform arrow;
    public Transform autoline;
    public AnimationCurve berp;
    public AnimationCurve berp2;
    public MeshRenderer MR_turn_ground;
    /// <summary>
    /// Smoothed blend value written to the camera's pos_lerp each frame while the bike is within 10
    /// units.
    /// </summary>
    float LERP;
    public GameObject wall;
    /// <summary>
    /// Degrees about Y added to this piece and to the camera at the turn. The bike enters at
    /// -angle/2 and leaves at +angle/2; with 90 that is -45 and 45.
    /// </summary>
    public float angle = 90f;
    /// <summary>
    /// Moves the camera, this piece and the ground building point back near x = 5. It parks the
    /// pooled ground, ground_root and waves at x = -50. Any child parented here moves along with
    /// this transform.
    /// </summary>
    void reset_global_pos()
    {
        GameState.POOL.clear_pool("turn");
        GameState.cam_root.transform.position = new Vector3(5f, 0f, 0f);
        GameState.Levels.ground_build_x = 15f;
        GameState.cam_root_s.CamPos2 = new Vector3(5f, 0f, 0f);
        GameState.cam_root_s.CamPos = new Vector3(5f, 0f, 0f);
        transform.position = new Vector3(5f, 0f, 0f);
        GameState.Levels.water_border_update_x = 0f;
        // Debug way markers tagged "way" are destroyed, because their coordinates no longer match
        // the shifted world.
        if (GameState.Levels.visualize_way)
        {
            GameObject[] wvs = GameObject.FindGameObjectsWithTag("way");
            foreach (GameObject wv in wvs) {
                Destroy(wv);
            }
        }

        {
            Vector3 POS_TMP = new Vector3(-50f, 0f, 0f);
            GameState.POOL.ground.position = POS_TMP;
            GameState.POOL.ground_root.position = POS_TMP;
            GameState.POOL.waves.position = POS_TMP;

            if (GameState.Levels != null)
            {
                if (GameState.Levels.current_mission != null)
                {
                    mt05_train m05 = GameState.Levels.current_mission.GetComponent<mt05_train>();
                    if (m05 != null)
                    {
                        // Only while the train mission is on its first train part are four short
                        // boosts added. With ground_build_x set to 15 they go at x = 21, 27, 33
                        // and 39, with z random in [-3, 3].
                        if (m05.cur_train_prt == m05.Train[0])
                        {
                            for (int i = 1; i < 5; i++)
                            {

                                float temp = GameState.Levels.ground_build_x + i * 6;

                                GameState.POOL.add_short_boost(new Vector3(temp, 0f, Random.Range(-3f, 3f)), false);

                            }

                        }


                    }
                }

            }

        }
        
    }
    /// <summary>
    /// Prepares a pooled piece for reuse: the bike's boost is cleared, the current zone's turn
    /// material is applied, and all turn state is zeroed.
    /// </summary>
    public void reset_this()
    {
        GameState.Player.Hero_bike.speed_UP = 0f;
        MR_turn_ground.material = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].TurnRoad;
        turned = false;
        newX = 0f;
        arrowF = 0f;
        LERP = 0f;
    }

    void LateUpdate()
    {
        if (GameState.Player.auto_rotation)
        {

            // The bike is in the active window when its x lies between 10 units before and 5 units
            // past this piece. The same window is tested in Update.
            if (GameState.Player.Hero_bike.transform.position.x + 10f > transform.position.x & GameState.Player.Hero_bike.transform.position.x < transform.position.x + 5f)
            {
                
                if (!GameState.Player.Hero_bike.crashed())
                {
                    // The indicator is shown only up to 3 units past the piece; crashing or
                    // passing that point clears its status.
                    if (GameState.Player.Hero_bike.transform.position.x < transform.position.x + 3f)
                    {
                        GameState.POOL.turning.status = true;
                        GameState.POOL.turning.gameObject.active = true;
                    }
                }

                if (GameState.Player.Hero_bike.crashed() | GameState.Player.Hero_bike.transform.position.x > transform.position.x + 3f)
                {
                    GameState.POOL.turning.status = false;
                }
            }
        }
    }

	void Update () {

        if (GameState.Player.auto_rotation) {
            if (GameState.Player.Hero_bike.transform.position.x + 10f > transform.position.x & GameState.Player.Hero_bike.transform.position.x < transform.position.x + 5f) {
                if (GameState.POOL.turning.phase > 0f) {
                    // While the indicator is visible it spins once per second. Its position is the
                    // screen point 1.6 units above the bike, mapped back onto the addscore
                    // rectangle.
                    GameState.POOL.turning.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Repeat(Time.time * -360f, 360f));
                    Vector2 T_pos = RectTransformUtility.WorldToScreenPoint(Camera.main, GameState.Player.HeroBikeT.position+new Vector3(0f, 1.6f,0f));
                    Vector3 _T_pos;
                    if (RectTransformUtility.ScreenPointToWorldPointInRectangle(GameState.POOL.addscore, T_pos, Camera.main, out _T_pos)) {
                        GameState.POOL.turning.transform.position = _T_pos;
                    }
                    

                }



                if (!GameState.Player.Hero_bike.crashed())
                {

                    if (GameState.Player.Hero_bike.transform.position.x < transform.position.x + 3f)
                    {

                        // Refreshed every frame before the exit point, so the bike stays briefly
                        // invulnerable during the whole approach.
                        GameState.Player.Hero_bike.god_culldown = 0.1f;


                    }

                    if (!turned)
                    {

                        // auto_drift is held off until the turn happens; the turn block turns it
                        // back on for auto rotation.
                        GameState.Player.Hero_bike.auto_drift = false;

                        // More than 4 units out, the bike is only steered to ±45 when it is over
                        // 0.5 off the z centre line. Closer in, it is aimed at the entry angle
                        // -angle/2.
                        if (GameState.Player.Hero_bike.transform.position.x + 4f < transform.position.x)
                        {


                            if (GameState.Player.Hero_bike.transform.position.z > 0.5f)
                            {
                                GameState.Player.Hero_bike.movement_angle = 45f;
                            }
                            if (GameState.Player.Hero_bike.transform.position.z < -0.5f)
                            {
                                GameState.Player.Hero_bike.movement_angle = -45f;
                            }


                        }
                        else
                        {
                            GameState.Player.Hero_bike.movement_angle = angle * -0.5f;

                        }

                        // The boost and sound fire once, because controlable is cleared right
                        // after and only comes back on at the exit.
                        if (GameState.Player.controlable) {
                            GameState.Player.Hero_bike.speed_UP = 1f;
                            GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_up);
                        }
                    }

                    GameState.Player.controlable = false;

                    if (turned)
                    {
                        // After the turn the bike drifts toward z = 0 at a rate of 2 per second,
                        // scaled by frame time.
                        GameState.Player.Hero_bike.transform.position =
                            Vector3.Lerp(GameState.Player.Hero_bike.transform.position,
                            new Vector3(GameState.Player.Hero_bike.transform.position.x,
                                        GameState.Player.Hero_bike.transform.position.y, 0f),
                            Time.deltaTime * 2f);
                        // Passing 3 units beyond the piece ends the turn. Walls within 15 units
                        // are crashed, control is returned, and 0.8 of invulnerability is given.
                        if (GameState.Player.Hero_bike.transform.position.x > transform.position.x + 3f)
                        {
                            GameState.POOL.crash_walls_point(GameState.Player.HeroBikeT.position, 15f);
                            GameState.Player.controlable = true;
                            GameState.Player.Hero_bike.god_culldown = 0.8f;
                            GameState.Player.Hero_bike.culldown_color = Color.white;

                        }
                    }
                }
            }
        }
        // Bitwise & evaluates every term. The turn triggers only when the bike is within 5 units,
        // still moving, and both its current and target heading are within 10 degrees of -angle/2.
        if (GameState.Player.Hero_bike.transform.position.x + 5f > transform.position.x &
           GameState.Player.Hero_bike.cur_movement_speed > 1f &
           Mathf.Abs(GameState.Player.Hero_bike.cur_movement_angle - (angle * -0.5f)) < 10f &
           Mathf.Abs(GameState.Player.Hero_bike.movement_angle - (angle * -0.5f)) < 10f &
           !turned &
           !GameState.Player.Hero_bike.crashed()
            ) {
            // These objects are parented first, so the rotation and the move in reset_global_pos
            // carry them along. They are released afterwards.
            GameState.Player.Hero_bike.transform.parent = transform;
            GameState.Player.Hero_shield.transform.parent = transform;
            GameState.POOL.heart_lifes[0].transform.parent.parent = transform;
            turned = true;
            // Camera heading wraps into 0 to 360: an angle of 300 plus a turn of 90 gives 30.
            float _CA = Mathf.Repeat(GameState.cam_root_s.camera_ang + angle, 360f);
            GameState.cam_root_s.cam_2_angle(_CA);
            transform.eulerAngles += new Vector3(0f, angle, 0f);
            reset_global_pos();
            GameState.POOL.rebuild_turned_ground();
            GameState.POOL.heart_lifes[0].transform.parent.parent = GameState.POOL.transform;

            GameState.Player.Hero_bike.transform.parent = null;
            GameState.Player.Hero_shield.transform.parent = GameState.POOL.transform;
            // With the world rotated, the bike is set to +angle/2 so that it keeps its visual
            // heading.
            GameState.Player.Hero_bike.movement_angle = angle * 0.5f;
            GameState.Player.Hero_bike.cur_movement_angle = angle * 0.5f;

            GameState.Player.Hero_bike.transform.eulerAngles = new Vector3(0f, (angle * 0.5f), 0f);
            GameState.Player.Hero_bike.cur_bike_angle = angle * 0.5f;
            // Under auto rotation the target is flipped back to -angle/2, and auto_drift steers
            // the bike along the new road.
            if (GameState.Player.auto_rotation & !GameState.Player.Hero_bike.crashed())
            {
                GameState.Player.Hero_bike.movement_angle = -angle * 0.5f;
                GameState.Audio.play_rnd(GameState.Audio.BIKE.start);
                GameState.Player.Hero_bike.auto_drift = true;
            }

            if (GameState.Player.Hero_bike.Ttype == bike._Ttype.water)
            {
                // The wave points hold world positions and headings, so they are resampled after
                // the move, and each heading is reduced by angle.
                foreach (var it in GameState.Player.Hero_bike.boat_wave) {
                    it.POS = it.GO.transform.position;
                    it.ang -= angle;
                }


            }

            newX = GameState.Player.Hero_bike.transform.position.x;
            arrowF = 0.01f;


            if (GameState.Levels.current_mission != null)
            {
                // A turn mission is finished here. In the train mission, every train part is
                // parked at x = -30 after the world shift.
                if (GameState.Levels.current_mission.GetComponent<mt_turn>() == true)
                {
                    GameState.Levels.next_mission(false);
                }
                else
                {

                    mt05_train m05 = GameState.Levels.current_mission.GetComponent<mt05_train>();

                    if (m05 != null)
                    {
                        var T = m05.Train;
                        foreach (var it in T)
                        {
                            it.transform.position = new Vector3(-30f,0f,0f);
                        }
                    }
                    
                }


            }

        }
        if (arrowF > 0f) {
            // The arrow grows by 2.5 per second until it reaches 1, about 0.4 s from the 0.01
            // start. Its scale is Berp01 of that value times 3.
            arrowF = Mathf.Clamp01(arrowF + Time.deltaTime*2.5f);
            arrow.localScale = new Vector3(quavevan.Berp01(arrowF), quavevan.Berp01(arrowF), quavevan.Berp01(arrowF))*3f;
        }
        {
            // The camera blend below only runs within 10 units of the piece along x.
            float Xdist = Mathf.Abs(transform.position.x - GameState.Player.Hero_bike.transform.position.x);

            if (Xdist <= 10f) {
                if (GameState.Player.HeroBikeT.position.y < 500f)
                {
                    if (transform.position.x > GameState.Player.Hero_bike.transform.position.x)
                    {
                        // Set each frame while the piece is still ahead of the bike.
                        GameState.Player.Hero_bike.hold_trail = 3;
                    }
                    if (!turned) {
                        GameState.Levels.water_prts.emissionRate = 0f;
                        if (GameState.Player.Hero_bike.cur_movement_speed > 1f) {

                            GameState.cam_root_s.CamPos2 = transform.position;
                            // While the bike approaches at speed, the blend follows berp of berp2
                            // of the distance scaled to 0..1. 10 units maps to 1 and 0 units to 0,
                            // and LERP eases toward the result at a rate of 25.
                            LERP = Mathf.Lerp(LERP, berp.Evaluate(berp2.Evaluate(Xdist * 0.1f)), Time.deltaTime * 25f);
                        } else {
                            GameState.cam_root_s.CamPos2 = transform.position;
                            // A stopped bike uses its gap beyond 3 units. At 7 units away, krdt is
                            // (7-3)*0.1 = 0.4, so the target is berp(0.6).
                            float krdt = Mathf.Clamp01((transform.position.x - (GameState.Player.Hero_bike.transform.position.x + 3f)) * 0.1f);
                            LERP = Mathf.Lerp(LERP, berp.Evaluate(1f - krdt), Time.deltaTime * 5f);
                        }
                    } else {
                        GameState.Levels.water_prts.emissionRate = 150f;
                        if (GameState.Player.Hero_bike.cur_movement_speed > 1f)
                        {

                            // The exit fraction is measured from newX to 10 units past the piece.
                            // With the piece at 5 and newX at 6, a bike at 10.5 gives 4.5/9 = 0.5,
                            // so the target is berp(0.5).
                            float kerd = transform.position.x + 10f - newX;
                            kerd = (GameState.Player.Hero_bike.transform.position.x - newX) / kerd;
                            LERP = Mathf.Lerp(LERP, berp.Evaluate(1f - kerd), Time.deltaTime * 25f);

                        }
                        else
                        {
                            GameState.cam_root_s.CamPos2 = transform.position;
                            // A stopped bike after the turn settles the blend toward 0.025.
                            LERP = Mathf.Lerp(LERP, 0.025f, Time.deltaTime * 5f);
                        }
                    }

                }
                GameState.cam_root_s.pos_lerp = LERP;

            }
            // The piece turns itself off once the camera root is 40 units past it along x.
            if (GameState.cam_root.transform.position.x - 40f > transform.position.x)
            {
                gameObject.active = false;
            }
        }
	}
}
