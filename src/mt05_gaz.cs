/*
 * Drives a gas tank train part with two externally set timers. switch_off animates a valve piece;
 * once it is 1 or more the piece is knocked off with sound, sparks and score and flies up with
 * gravity while shrinking. to_bang, once above zero, lights warning children in steps and at 1
 * blows up the tank and nearby train parts before disabling itself.
 */
using UnityEngine;

public class mt05_gaz : MonoBehaviour {

    internal float to_bang,switch_off;
    private Vector3 veloc,ang_veloc;
    private float life = 1;

	void Start () {
        veloc = new Vector3(0, Random.Range(8f, 10f), 0);
        ang_veloc = new Vector3(Random.Range(-180, 180), Random.Range(-180, 180), Random.Range(-180, 180));
    }

	void Update (){
        if (switch_off < 1f)
        {
            // Below 1 the valve pose follows switch_off as it falls toward 0: angle (s - 0.5) *
            // 500, z offset s * 0.65.
            switch_off = Mathf.Clamp01(switch_off - Time.deltaTime * 3);
            transform.GetChild(1).GetChild(5).GetChild(0).localEulerAngles = new Vector3(0, 0, (switch_off - 0.5f) * 500);
            transform.GetChild(1).GetChild(5).GetChild(0).localPosition = new Vector3(0, 0, switch_off * 0.65f);
        }else{

            // life is still exactly 1 only on the first frame here, so the effects and score
            // happen once.
            if (life == 1)
            {
                GameState.Audio.play_rnd(GameState.Audio.SPECIAL.take_airbox);

                GameState.POOL.add_hit_obstacle(transform.GetChild(1).GetChild(5).GetChild(0).position);
                quavevan.add_cur_score("train_gaz_switch_off");
            }

            // life lasts about 0.57 s at 1.75 per second; scale is life * 5 clamped, so the piece
            // shrinks only in its last 0.2.
            life = Mathf.Clamp01(life - Time.deltaTime * 1.75f);
            if (life > 0)
            {
                transform.GetChild(1).GetChild(5).GetChild(0).position += veloc * Time.deltaTime;
                transform.GetChild(1).GetChild(5).GetChild(0).localEulerAngles += ang_veloc * Time.deltaTime;
                // Starts 8 to 10 upward and loses 25 per second.
                veloc = veloc - new Vector3(0, 25, 0) * Time.deltaTime;
                transform.GetChild(1).GetChild(5).GetChild(0).localScale = new Vector3(Mathf.Clamp01(life * 5), Mathf.Clamp01(life * 5), Mathf.Clamp01(life * 5));
            }
        }
        if (to_bang > 0){
            // Grows at 0.5 per second, lighting children 1 to 4 at 0.1, 0.3, 0.6 and 0.8.
            to_bang = Mathf.Clamp01(to_bang + Time.deltaTime * 0.5f);
            if (to_bang > 0.1f)transform.GetChild(1).GetChild(1).gameObject.active = true;
            if (to_bang > 0.3f)transform.GetChild(1).GetChild(2).gameObject.active = true;
            if (to_bang > 0.6f)transform.GetChild(1).GetChild(3).gameObject.active = true;
            if (to_bang > 0.8f)transform.GetChild(1).GetChild(4).gameObject.active = true;
            if (to_bang == 1){
                mt05_train mt = GameState.Levels.current_mission.GetComponent<mt05_train>();
                if (mt){

                    foreach(GameObject train in mt.Train)
                    if (train.transform != transform.parent)
                    {
                        // Every other car within 5 units of X is affected.
                        if (Mathf.Abs(transform.position.x - train.transform.position.x) < 5)
                        {
                            GameObject pt = train.GetComponent<mt05_base>().content;
                            // Untriggered gas tanks whose child 1 is active start at 0.5 and so
                            // explode a second later.
                            if (pt.name.Replace("(Clone)", string.Empty) == "part_gaz" && pt.GetComponent<mt05_gaz>().to_bang == 0 && pt.transform.GetChild(1).gameObject.active)
                            {
                                pt.GetComponent<mt05_gaz>().to_bang = 0.5f;
                            }
                            if (pt.name.Replace("(Clone)", string.Empty) == "part_tower" && pt.transform.GetChild(1).gameObject.active)
                            {
                                quavevan.add_cur_score("bang_train_tower");
                                pt.transform.GetChild(1).gameObject.active = false;
                                GameState.POOL.add_bang(pt.transform.position + new Vector3(0, 2.5f, 0), false, false);
                                GameState.POOL.add_skeleton_bones(pt.transform.position + new Vector3(0, 2.5f, 0),10);
                            }
                        }
                    }
                }
                quavevan.add_cur_score("bang_train_gaz");

                // Four blasts at the corners, one unit out in X and Z and 1.5 up.
                GameState.POOL.add_bang(transform.position + new Vector3(-1.0f,1.5f,-1.0f), true, false);
                GameState.POOL.add_bang(transform.position + new Vector3( 1.0f,1.5f,-1.0f), true, false);
                GameState.POOL.add_bang(transform.position + new Vector3(-1.0f,1.5f, 1.0f), true, false);
                GameState.POOL.add_bang(transform.position + new Vector3( 1.0f,1.5f, 1.0f), true, false);
                transform.GetChild(1).gameObject.active = false;
                // Disabling stops Update, so the effects run once.
                this.enabled = false;
            }
        }
	}
}
