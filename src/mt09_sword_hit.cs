/*
 * Plays a sword strike effect from a pooled object. On enable it resets the wave, tints or hides
 * child effects, lets nearby walls break and hits the hero when close in z. Update then animates
 * children 0 to 4 and turns the object off after six seconds. LateUpdate pins main_wave to the
 * world position recorded on enable, so it stays put as the parent moves.
 */
using UnityEngine;

public class mt09_sword_hit : MonoBehaviour
{
    private float realLife;
    public Transform main_wave;
    public Vector3 main_wave_wpos;

    public bool dirt_color = true;
    private float wave_t = 5f;

    void OnEnable()
    {
        if (main_wave)
        {
            main_wave.localPosition = new Vector3(17.57f, -0.3f, 0f);
            main_wave_wpos = main_wave.transform.position;
        }
        // Children 2 to 4 get the current zone's dirt color. Without dirt color, child 3 is hidden
        // when the camera is at 180 degrees.
        if (dirt_color)
        {
            for (int i = 2; i < 5; i++)
                transform.GetChild(i).GetComponent<ParticleSystem>().startColor = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].dirt_color;
        }
        else
        {
            if (GameState.cam_root_s.camera_ang == 180f)
                transform.GetChild(3).gameObject.active = false;
        }
        realLife = 0;
        wave_t = 5f;
        realLife = 0.01f;



        // Each active pooled wall within 2.5 units in z has its walls_crash component switched on.
        foreach (var item in GameState.POOL.walls)
        {
            if ((item.gameObject.active && Mathf.Abs(item.gameObject.transform.position.z - transform.position.z) < 2.5f))
                item.gameObject.GetComponent<walls_crash>().enabled = true;
        }


        if (GameState.Player.Hero)
        {
            // The hero is hit only within 1.25 units of the sword in z, while not crashed and not
            // in god mode.
            if (Mathf.Abs(GameState.Player.HeroBikeT.position.z - transform.position.z) < 1.25f && !GameState.Player.Hero_bike.crashed()&!GameState.Player.Hero_bike.god)
            {
                if (GameState.Player.hero_lifes.Count > 0 || GameState.Player.Hero_bike.god_culldown > 0)
                {
                    if (GameState.Player.Hero_bike.god_culldown <= 0)
                    {
                        GameState.Player.destroy_life();
                        GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0f));
                    }
                    GameState.Player.Hero_bike.god_culldown = GameState.Player.Hero_bike.god_culldown > 0 ? Mathf.Clamp(GameState.Player.Hero_bike.god_culldown, 0.3f, 1f) : 1f;
                    // The hero is moved one unit from the sword toward z 0, so a sword at z 0.5
                    // gives side -1 and a hero z of -0.5. With the sword at z 0, side is 0 and the
                    // hero lands on the sword's z.
                    var side = Mathf.Clamp(transform.position.z * -10000f, -1, 1);
                    GameState.Player.HeroBikeT.position = new Vector3(GameState.Player.HeroBikeT.position.x, GameState.Player.HeroBikeT.position.y, (transform.position.z + side));
			
                    GameState.Player.Hero_bike.drift_hold = 0;
                    GameState.Player.Hero_bike.cur_movement_angle=side*-25f;
                    GameState.Player.Hero_bike.movement_angle=side*45f;
                    GameState.Player.Hero_bike.auto_drift=true;

                }
                else
                {
                    // With no life or cooldown left, the crash kick points up and away from the
                    // sword in z.
                    Vector3 kick = new Vector3(0f, 3.5f, 3.5f);
                    if (GameState.Player.Hero.transform.position.z < transform.position.z)
                    {
                        kick = new Vector3(0f, 3.5f, -3.5f);
                    }
                    GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity + kick);
                    GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position + new Vector3(0.2f, 0.5f, 0f));
                }
            }
        }
    }

    void Update()
    {
        // realLife grows by 5 per second, so u reaches 1 after 0.2 seconds and the object switches
        // off after 6 seconds.
        realLife += Time.deltaTime * 5f;

        float u = Mathf.Clamp01(realLife);


        for (int i = 0; i < 2; i++)
        {

            float step = u;
            if (i == 0)
                step = -u;

            transform.GetChild(i).localPosition = new Vector3(17.5f, 0, step * 4);
            // Children 0 and 1 slide apart to z -4 and +4. Their height stays 0.5 until u passes
            // 0.9, is 0.25 at u 0.95 and reaches 0 at u 1.
            transform.GetChild(i).localScale = new Vector3(28.5f, Mathf.Clamp((5 - (u * 5f)), 0f, 0.5f), 1);
        }

        if (!dirt_color)
        {
            // wave_t counts down from 5. Child 2's height fades over its last 1.25 seconds and
            // child 3's alpha over its last second, while child 4's offset moves from -0.35 to
            // -1.5 in the first 1.15 seconds.
            wave_t = Mathf.Clamp(wave_t - Time.deltaTime, 0f, 6f);

            transform.GetChild(2).localScale = new Vector3(35, u * (1f + Mathf.Sin(Time.time * 2f) * 0.25f) * 10f * Mathf.Clamp01(wave_t * 0.8f), 1);

            transform.GetChild(3).GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0.098f, 0.262f, 0.301f, Mathf.Clamp01(wave_t) * 0.25f));
            transform.GetChild(4).GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex", new Vector2(0, Mathf.Clamp(wave_t - 5.35f, -1.5f, 0f)));
        }

        // Both timers are reset before deactivation, so the next enable starts the effect from the
        // beginning.
        if (realLife > 30)
        {
            realLife = 0;
            wave_t = 5f;
            gameObject.active = false;
        }
    }

    void LateUpdate()
    {
        if (main_wave)
        {
            main_wave.position = main_wave_wpos;
        }
    }
}
