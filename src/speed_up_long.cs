/*
 * Handles a speed pad that boosts or slows the hero once. Its children grow into view as the hero
 * comes within 9 units, and the bike gets its speed change when it passes the pad. After that the
 * children shrink and the object disables itself. set_color prepares a reused pad with the right
 * tint and zero scale.
 */
using UnityEngine;

public class speed_up_long : MonoBehaviour {
    private Material Mat;
    /// <summary>
    /// The boost and slow tints are multiplied by 3.5 in set_color before they go into _TintColor.
    /// </summary>
    Color UP = new Color(0.956f, 0.258f, 0.141f, 1.000f);
    Color DOWN = new Color(0.117f, 0.533f, 0.882f, 1.000f);

    public bool fix = false;
    public bool speed_down = false;
    public bool deactivated = false;
    public GameObject speed_up_prts;
    public GameObject speed_down_prts;
    public Transform[] CHS;
    /// <summary>
    /// Growth of the child markers: 0 hidden, 1 full size. After triggering it keeps falling below
    /// 0.
    /// </summary>
    internal float sc = 0f;


    void Start() {
        speed_up_prts.active = false;
        speed_down_prts.active = false;
    }

    public void set_color() {
        speed_up_prts.active = false;
        speed_down_prts.active = false;
        sc = 0f;
        foreach (Transform child in CHS) {

            // Reading .material gives each renderer its own material, so tinting one pad leaves
            // the others alone.
            Mat = child.GetComponent<MeshRenderer>().material;
            if (!speed_down) {
                Mat.SetColor("_TintColor", UP * 3.5f);
            } else {

                Mat.SetColor("_TintColor", DOWN * 3.5f);
            }
            child.transform.localScale = new Vector3();
        }
    }
    void Update() {
        foreach (Transform child in CHS) {

            // Children are scaled to Berp01(sc) times 1.15 each frame.
            float qp = quavevan.Berp01(sc) * 1.15f;
            child.transform.localScale = new Vector3(qp, qp, qp);
        }
        if (!deactivated) {
            if (GameState.Player.Hero != null) {
                if (GameState.Player.Hero.transform.position.x + 9f > transform.position.x){                
                    // Growth runs at 3 per second and is clamped to 1, so a pad appears in about a
                    // third of a second.
                    sc = Mathf.Clamp01(sc + Time.deltaTime * 3f);
                }
            }
        } else {
                // sc is not clamped here. Falling from 1 past -3 at 3 per second takes about 1.3 s
                // before the object turns off.
                sc -= Time.deltaTime * 3f;

            if (sc < -3f) {
                gameObject.active = false;
            }

        }

        if (!deactivated && GameState.Player.Hero != null) {
            // The trigger needs the hero past the pad's x and an uncrashed bike. Setting
            // deactivated makes it fire once.
            if (GameState.Player.Hero.transform.position.x > transform.position.x && GameState.Player.Hero_bike != null && !GameState.Player.Hero_bike.crashed()) {
                speed_up_bike(quavevan.bbike(GameState.Player.Hero));
                if (speed_down)
                {
                    GameState.Levels.cur_lvl_speed = 5.5f;

                }
                else
                {
                    GameState.Levels.cur_lvl_speed = 7f;

                }
                deactivated = true;
            }

        }
    }
    /// <summary>
    /// Changes a bike's speed_UP: 0.5 for a boost, -0.25 for a slow. Either way it gives one second
    /// of white invulnerability, but only with the shield upgrade and only for the hero bike.
    /// </summary>
    public void speed_up_bike(GameObject _bike) {
        bike B = _bike.GetComponent<bike>();

        
        
        if (!speed_down) {
            GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_up);
            // Turning the particle object off and then on restarts it at the bike's x and z, just
            // above the ground.
            speed_up_prts.active =false;
            speed_up_prts.active = true;
            speed_up_prts.transform.position = new Vector3(_bike.transform.position.x,0.1f,_bike.transform.position.z);
            B.speed_UP = 0.5f;
            if (GameState.Player.upgrades.shield_speed_up) {
                if (GameState.Player.HeroBikeT != null) {
                    if (GameState.Player.HeroBikeT == _bike.transform) {
                        B.god_culldown = 1f;
                        B.culldown_color = Color.white;
                    }
                }
            }
        } else {
            speed_down_prts.active = false;
            speed_down_prts.active = true;
            speed_down_prts.transform.position = new Vector3(_bike.transform.position.x, 0.1f, _bike.transform.position.z);
            B.speed_UP = -0.25f;

            if (GameState.Player.upgrades.shield_speed_up) {
                if (GameState.Player.HeroBikeT != null) {
                    if (GameState.Player.HeroBikeT == _bike.transform) {
                        B.god_culldown = 1f;
                        B.culldown_color = Color.white;
                    }
                }
            }
            GameState.Audio.play_rnd(GameState.Audio.BIKE.speed_down);

        }


    }
}
