/*
 * Plays the in-game help animation each time this object is enabled. It fits the help to the
 * current zone: shadow colour, camera heading and river height. While the animation plays, each
 * tap marker copies the scale of its animated counterpart.
 */
using UnityEngine;

public class help_main_control : MonoBehaviour {


	public Transform[] TXT;
	public GameObject hold_line;
	public Animation ANIM;
    [System.Serializable]
    public class _tap
    {
        public Transform source;
        public Transform original;
    }

 

    public _tap[] tap;

	void OnEnable () {
		ANIM.Play ();
        // Play starts from wherever the clip stopped, so its time is reset to 0 to replay it from
        // the start.
        ANIM["Take 001"].time = 0f;
		if (GameState.Levels != null) {
            

            // The hold line is hidden when the level starts in flight. Otherwise it is shown only
            // while the main-game help flag is set.
            if (GameState.Levels.start_from_flight)
            {
                hold_line.active = false;

            }
            else
            {
                if (GameState.Player.help.main_game)
                {
                    hold_line.active = true;
                }
                else
                {
                    hold_line.active = false;
                }
                
            
            }
            Color colored = GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].shadow_color;
			foreach (Transform txt in TXT) {
                // The labels tilt 55 degrees and turn with the camera, offset by 90 degrees.
                txt.eulerAngles = new Vector3(55f, GameState.cam_root_s.camera_ang + 90f, 0f);
                // The zone shadow colour is reused with doubled alpha.
                txt.GetComponent<TextMesh>().color = new Color(colored.r, colored.g, colored.b, colored.a * 2f);
			}
            if (GameState.Levels.cur_zone_type == levels.zones_types.river)
            {
                transform.position = new Vector3(0f, -0.5f, 0f);
            }
            else
            {
                transform.position = new Vector3(0f, 0f, 0f);
            }
		}
        // The markers start at zero scale. They only appear once Update copies scales in during
        // playback.
        for (int i=0;i<tap.Length;i++)
        {
            tap[i].source.localScale = new Vector3(0f, 0f, 0f);

        }


	}

	// Update is called once per frame
	void Update () {



		// After the clip stops, the markers keep the last scale they copied.
		if (ANIM.isPlaying) {
			upd_txt ();
		}
	}

	void upd_txt(){
        for (int i=0;i<tap.Length;i++)
        {
            tap[i].source.localScale = tap[i].original.localScale;
        }


		

	}
}
