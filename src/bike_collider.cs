/*
 * Handles a bike's trigger contacts with obstacles through the bike component two transforms up.
 * Objects tagged crash_fall crash a bike that is still riding. Objects tagged crash depend on the
 * bike's boost state: a strong boost breaks the wall for effects and score; otherwise lives and
 * god_culldown choose between losing a life with a slowdown, or a full crash.
 */
using UnityEngine;

public class bike_collider : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        // The collider must sit two levels below the object holding bike, or these lookups fail.
        bike component = transform.parent.parent.GetComponent<bike>();
        GameObject myBike = transform.parent.parent.gameObject;
        // The crashed() check stops repeated trigger contacts from crashing the same bike twice.
        if (other.gameObject.tag == "crash_fall" && !component.crashed())
        {
            GameState.POOL.add_hit_obstacle(transform.position);
            component.crash(component.bike_velocity);
        }
        if (other.gameObject.tag == "crash" && !component.crashed())
        {
            if ((bool)other.transform.GetComponent<walls_crash>())
            {
                other.GetComponent<walls_crash>().enabled = true;
                if (component.speed_UP > 0f && component.culldown_color.r >= 3f)
                {
                    other.GetComponent<walls_crash>().crash_this(0.5f);
                }
                // Plain & evaluates every operand, so a hit effect shows only when the cooldown is
                // running and the bike is not boosting.
                if (GameState.Player.hero_lifes.Count > 0 & (component.god_culldown > 0f) & (component.speed_UP <= 0f))
                {
                    GameState.POOL.add_hit_obstacle(transform.position);
                }
            }
            if (component.speed_UP > 0f && component.culldown_color.r > 3f)
            {
                GameState.POOL.add_fire_sphere(transform.position);
                component.cur_speed_UP = 0f;
                // A boost of 0.5 becomes 1.5, and 1.5 is capped at 2.
                component.speed_UP = Mathf.Clamp(component.speed_UP + 1f, 0f, 2f);
                if (quavevan.bbiker(myBike) == GameState.Player.Hero)
                {
                    if ((bool)GameState.Levels && (bool)GameState.Levels.current_mission && (bool)GameState.Levels.current_mission.GetComponent<mt06_bonus>())
                    {
                        GameState.MenuUi.elements.indicators[0].press_this();
                        mt06_bonus component2 = GameState.Levels.current_mission.GetComponent<mt06_bonus>();
                        component2.cur_wall++;
                        // With need_wall 10, a photo is prepared only while cur_wall is below 8.
                        if (component2.cur_wall < component2.need_wall - 2f)
                        {
                            GameState.PhotoCam.prepare_shot("bonus");
                        }
                    }
                    quavevan.add_cur_score("break_wall");
                }
            }
            if (!component.god && component.culldown_color.r <= 3f)
            {
                // && binds before ||, so a running god_culldown alone qualifies any bike.
                if ((bool)GameState.Player.Hero && quavevan.bbike(GameState.Player.Hero) == transform.parent.parent.gameObject && GameState.Player.hero_lifes.Count > 0 || component.god_culldown > 0f)
                {
                    if (component.god_culldown <= 0f)
                    {
                        GameState.Player.destroy_life();
                        GameState.POOL.add_hit_obstacle(transform.position);
                    }
                    if (component.god_culldown > 0f)
                    {
                        // A cooldown of 0.1 is raised to 0.3, and 1.5 is cut to 1.
                        component.god_culldown = Mathf.Clamp(component.god_culldown, 0.3f, 1f);
                    }
                    else
                    {
                        component.god_culldown = 1f;
                    }
                    component.speed_UP = -0.5f;
                    component.cur_speed_UP = -0.5f;
                }
                else
                {
                    // Bikes that are not the hero's, or a hero with no lives left, crash outright.
                    GameState.POOL.add_hit_obstacle(transform.position);
                    component.crash(component.bike_velocity);
                }
            }
        }
    }
}
