/*
 * On each enable, shows the splash, tints the dirt particles with the current zone's dirt colour
 * and crashes walls within 4 units of its position with y set to 0. After one second it disables
 * itself, so it can be enabled again.
 */
using UnityEngine;

public class mt09_foot_hit : MonoBehaviour
{
    float timer;
    public GameObject splash;
    public ParticleSystem DirtParticlesPrimary;
    public ParticleSystem DirtParticlesSecondary;
    void OnEnable()
    {
        if (splash)
        {
            splash.SetActive(true);
        }

        if (GameState.Levels)
        {
            DirtParticlesPrimary.startColor = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].dirt_color;
            if (DirtParticlesSecondary)
            {
                DirtParticlesSecondary.startColor = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].dirt_color;
            }
        }

        timer = 0;

        Vector3 smell_pnt = new Vector3(transform.position.x, 0, transform.position.z);
        GameState.POOL.crash_walls_point(smell_pnt, 4);
    }
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > 1)
        {
            timer = 0;
            gameObject.SetActive(false);
        }
    }
}
