/*
 * Plays a splash effect each time the object is enabled. It plays a sound unless the shared splash
 * cool-down is non-zero, then tints and rotates the splash for the zone. Update fades the splash
 * meshes as the clip plays and disables the object after 2 seconds.
 */
using UnityEngine;

public class splash : MonoBehaviour {
	public ParticleSystem[] PRTS;
	public GameObject SPL_root;
	public GameObject[] SPL;
	public Animation ANIM;
    
    float life = 0.7f;
    float autohide = 2f;

	void OnEnable () {
        // The sound plays only when splash_cull_down is exactly 0. The cool-down is then set to 1.
        if (GameState.Audio != null && GameState.Audio.splash_cull_down==0f) {


            if (GameState.Levels.cur_zone_type==levels.zones_types.hell)
            {
                GameState.Audio.play_rnd(GameState.Audio.LAVA.fall_in_lava);

            }
            else
            {
                GameState.Audio.play_rnd(GameState.Audio.FX.water_splash);

            }
            GameState.Audio.splash_cull_down = 1f;

        }
        autohide = 2f;
        life = 0.7f;
        // The clip restarts 0.1 s in, and the life and autohide values are reset, so a pooled
        // splash replays from the start.
        ANIM["Take 001"].time = 0.1f;
		if (SPL_root!=null){
			SPL_root.active=true;
		}
		transform.eulerAngles = new Vector3(0,Random.Range(0,360),0);
        if (GameState.Levels != null)
        {
            Color C = new Color(0.4f, 0.74f, 0.78f, 1f);

            // The hell zone uses an orange tint and plays the clip at 0.85 speed; other zones use
            // a blue-green tint at normal speed.
            if (GameState.Levels.cur_zone_type == levels.zones_types.hell) {


                C = new Color(1f, 0.47f, 0.27f, 1f);
                ANIM["Take 001"].speed = 0.85f;
            }
            else
            {
                ANIM["Take 001"].speed = 1f;

            }
				foreach (ParticleSystem prt in PRTS)
				{
                prt.startColor = C;
				}
				foreach (GameObject spl in SPL)
				{
				spl.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor",C);
				}
            
        }

	
	}

	void Update () {
        if (SPL_root != null)
		if (SPL_root.active){

            if (ANIM.isPlaying) {
                float norm = ANIM["Take 001"].normalizedTime;
                // The alpha falls linearly from 0.7 to 0.35 over the clip. At half way it is 0.7 -
                // 0.5 * 0.35 = 0.525.
                life = 0.7f - norm * 0.35f;
            }
            else
            {
                life = 0.7f;

            }

			foreach (GameObject spl in SPL)
			{
				// Only the alpha is replaced, so the zone tint set in OnEnable is kept.
				Color C = spl.GetComponent<SkinnedMeshRenderer>().material.GetColor("_TintColor");
                spl.GetComponent<SkinnedMeshRenderer>().material.SetColor("_TintColor", new Color(C.r,C.g,C.b,life));
			}

		}

        // The object disables itself 2 seconds after it was enabled.
        autohide -= Time.deltaTime;
        if (autohide < 0f) {
            gameObject.active = false;
        }
	}
}
