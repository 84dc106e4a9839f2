/*
 * Animates a train engine cabin: motor volume fades out over 20 units of X from the camera and
 * pitch follows the cabin's per-frame X movement, while the engine bobs and its dirt texture
 * scrolls with X.
 */
using UnityEngine;

public class mt05_cabin : MonoBehaviour {

    public GameObject covsh, shields,engine,skulls,eye_l,eye_r; //transform
    public MeshRenderer covsh_dirt_mesh,engineMR; //renderers

    public ParticleSystem[] fire,smoke;

    public AudioSource motor_loop;
    private float speed = 1,old_X;
	// Use this for initialization
	void Start () {

        motor_loop.volume = 0;

        // Dirt tint comes from the current zone theme.
        covsh_dirt_mesh.material.SetColor("_TintColor",GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].dirt_color);
	}
	
	// Update is called once per frame
	void Update () {
	    if (GameState.cam_root){
            // Volume is 1 - |dx| * 0.05, e.g. 10 units away gives 0.5 and 20 or more gives 0.
            float hero_dist = Mathf.Clamp01(1 - Mathf.Abs(transform.position.x - GameState.cam_root.transform.position.x) * 0.05f);
            if (GameState.Player.enable_sound == false) hero_dist = 0;
            motor_loop.volume = hero_dist;
            // Pitch eases toward twelve times the per-frame X step, clamped to 0.85..1.15, then
            // scales with timeScale.
            speed = Mathf.Lerp(speed, Mathf.Clamp((transform.position.x - old_X) * 12, 0.85f, 1.15f), Time.deltaTime);
            old_X = transform.position.x;
            motor_loop.pitch = speed*Time.timeScale;
        }

        engineMR.material.SetTextureOffset("_MainTex", new Vector2(0, Mathf.Repeat(-Time.time, 1f)));
        engine.transform.localPosition = new Vector3(-0.65f, 1.644f + Mathf.Sin(Time.time * 30f) * 0.03f,0); 
        covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(transform.position.x * 0.2f, 1f), covsh_dirt_mesh.material.GetTextureOffset("_MainTex").y));
	}
}
