/*
 * Deactivates its GameObject in one of two ways. With by_time it turns off after life_timer
 * seconds, restarted on each OnEnable so a reactivated object gets a fresh countdown. With
 * by_distance it turns off once its x lies more than distance behind the camera root.
 */
using UnityEngine;

public class auto_GOoff : MonoBehaviour {
	
	
	float life_timer_cur;
	public enum off_types {
		by_time,
		by_distance
		
	}
	

	public off_types off_type;
	public float distance = 30;
	public float life_timer =1;
	
	void OnEnable () {
		life_timer_cur = life_timer;
		
	}
	
	void Update () {
		
		// deactivate GameObject by timer
		if (off_type==off_types.by_time) {
			life_timer_cur -= Time.deltaTime;
			if (life_timer_cur < 0f) gameObject.active=false;
			}
		
		// deactivate GameObject once it falls behind the camera
		
		if (off_type==off_types.by_distance) {
			Vector3 pos=transform.position;
				if (pos.x + distance < GameState.cam_root.transform.position.x)    gameObject.active=false;
			}
		
		
	}
}
