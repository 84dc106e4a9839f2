/*
 * Plays a fish obstacle on a phase timer that starts once the hero's x exceeds the obstacle's x
 * minus 15. During phase 0..1 a swimming fish approaches along fish_swim_pos. During phase 1..2 a
 * leaping fish takes over, its position, tilt and jaw following their curves while a shadow tracks
 * it on the ground. During the leap, a bike close on the ground plane is hit once, costing the
 * hero a life or crashing another bike. The object deactivates after phase 2.
 */
using UnityEngine;

public class obst_fish : MonoBehaviour
{
    public Transform shadow;
    public Transform fish_jump_root;
    public Transform fish_jump;
    public Transform fish_jump_jaw;
    public AnimationCurve fish_jump_pos;
    public AnimationCurve fish_jump_ang;
    public AnimationCurve fish_jump_jaw_ang;

    public AnimationCurve fish_swim_pos;
    public Transform fish_swim;
    public Transform fish_swim_tail;
    float spin_power = 1f;
    float radius = 1f;

    bool hit;
    float phase;

    void OnEnable()
    {
        phase = 0;
        fish_swim.gameObject.active = false;
        fish_jump.gameObject.active = false;
        fish_jump.localEulerAngles = new Vector3(0f, 270f + Random.Range(-80f, 80f), 180f);
        spin_power = Random.Range(2f, 5f);
        hit = false;
        shadow.localScale = new Vector3(0f, 0f, 0f);
    }

    void Update()
    {
        // Once phase has started, it keeps running even if the hero reference disappears.
        if ((GameState.Player && GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.position.x > transform.position.x -15) ||  phase > 0)
        {
            if (phase < 1)
            {
                float prev_phase = phase;
                // Swim speed scales with level speed; at cur_lvl_speed 7, phase gains 0.6 per
                // second, so the swim lasts about 1.7 seconds.
                phase += Time.deltaTime * 0.6f * (GameState.Levels.cur_lvl_speed / 7);
                fish_swim.gameObject.active = true;
                // The offset is subtracted, so the curve value places the fish back along x and
                // the sine sways it on z, reaching zero z offset at phase 1.
                fish_swim.position = transform.position - new Vector3(fish_swim_pos.Evaluate(phase), 0f, Mathf.Sin(phase * 5 - 5));
                fish_swim_tail.localEulerAngles = new Vector3(0f, 0f, Mathf.Sin(phase * 30f) * 40f);
                fish_swim.localEulerAngles = new Vector3(0f, Mathf.Sin(phase * 5f) * -15f, Mathf.Clamp01(1f - fish_swim_pos.Evaluate(phase) * 0.4f) * 80);
                // Comparing with prev_phase fires the splash and wall crash only on the single
                // frame that crosses 0.975.
                if (phase >= 0.975f & prev_phase <= 0.975f)
                {
                    GameState.POOL.add_splash(new Vector3(transform.position.x, -0.25f, transform.position.z));
                    GameState.POOL.crash_walls_point(transform.position,2f);
                }
            }
            else
            {
                // Hits are checked only until phase 1.8, and at most once per spawn.
                if (!hit && phase <= 1.8f)
                {
                    GameObject[] bikes = GameObject.FindGameObjectsWithTag("bike");
                    foreach (GameObject B in bikes)
                    {
                        bike b = B.GetComponent<bike>();
                        if (!b.crashed())
                        {
                            // The distance ignores height, so a bike under the leaping fish counts
                            // even while the fish is high.
                            Vector2 dist = new Vector2(B.transform.position.x,B.transform.position.z) - new Vector2(fish_jump_root.position.x,fish_jump_root.position.z);
                            if (dist.magnitude < radius)
                            {
                                hit = true;
                                GameState.POOL.add_hit_obstacle(B.transform.position + new Vector3(0, 0.5f, 0));
                                if (GameState.Player.HeroBikeT && GameState.Player.HeroBikeT.gameObject == B)
                                {
                                    // A life is lost only when the cooldown is spent; a running
                                    // cooldown is clamped into 0.3..1 and a spent one is set to 1.
                                    // With no lives and no cooldown, the hero crashes.
                                    if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
                                    {
                                        if (GameState.Player.Hero_bike.god_culldown <= 0)
                                        {
                                            GameState.Player.destroy_life();
                                            GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0));
                                        }
                                        if (GameState.Player.Hero_bike.god_culldown > 0) { GameState.Player.Hero_bike.god_culldown = Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1f); }
                                        else { GameState.Player.Hero_bike.god_culldown = 1f; }
                                    }
                                    else
                                    {
                                        GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
                                    }
                                }
                                else if (!b.god)
                                {
                                    b.crash(b.bike_velocity);
                                }
                            }
                        }
                    }

                }

                float prev_phase = phase;
                // The leap runs in real seconds and is not scaled by level speed.
                phase+= Time.deltaTime;

            


                if (phase >= 1.2f & prev_phase <= 1.2f)
                {
                    GameState.Audio.play_rnd(GameState.Audio.SPECIAL.fish); }
                if (!fish_jump.gameObject.active) { 
                fish_swim.gameObject.active = false; 
                fish_jump.gameObject.active = true; }

                // Here phase-1 runs 0..1, moving the fish one unit along x over the leap, with the
                // curve height scaled by 0.75.
                fish_jump_root.position = transform.position + new Vector3(phase -1, fish_jump_pos.Evaluate(phase-1) * 0.75f, 0);
                fish_jump_root.localEulerAngles = new Vector3(0f,0f, fish_jump_ang.Evaluate(phase-1));
                fish_jump_jaw.localEulerAngles = new Vector3(fish_jump_jaw_ang.Evaluate(phase-1), 0f, 0f);
                if (phase >= 1.9f & prev_phase <= 1.9f){
                    GameState.POOL.add_splash(new Vector3(fish_jump_root.position.x, -0.25f,  fish_jump_root.position.z));
                }
                // Past phase 2 the object switches off, though the remaining lines still run this
                // frame.
                if (phase > 2){gameObject.active = false;}

                float sc = Mathf.Clamp01(fish_jump_pos.Evaluate(phase-1));
                // The shadow grows with leap height, clamped to 0..1 and tripled; a curve value of
                // 0.5 gives scale 1.5.
                shadow.localScale = new Vector3(sc,sc,sc)*3;
                shadow.transform.position = new Vector3(fish_jump_root.transform.position.x,0,fish_jump_root.transform.position.z);
            }
        }
    }
}
