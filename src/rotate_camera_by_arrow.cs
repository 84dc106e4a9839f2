/*
 * Turns the camera in 90-degree steps: with autorotate on, every 15 seconds it adds -90, 0 or 90
 * to camera_ang (integer Random.Range excludes 2), and with temp_hotkeys on the arrow keys rotate
 * it by 90.
 */
using UnityEngine;

public class rotate_camera_by_arrow : MonoBehaviour {
	float rtimer=0;
	public bool autorotate=true;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (autorotate) {
			rtimer+=Time.deltaTime;
			if (rtimer>15){rtimer=0;
				transform.GetComponent<my_camera>().camera_ang+=Random.Range(-1,2)*90;
			}
				
		}
		
		if (Input.GetKeyDown("right")&GameState.Player.temp_hotkeys) {
			GameState.cam_root_s.cam_2_angle(GameState.cam_root_s.camera_ang-90);	
		}

		if (Input.GetKeyDown("left")&GameState.Player.temp_hotkeys){
			GameState.cam_root_s.cam_2_angle(GameState.cam_root_s.camera_ang+90);	
		}
		
	}
}
