using UnityEngine;

public class autodestruct : MonoBehaviour {
 public float life_timer= 1f;
	
	
	
	// Update is called once per frame
	void Update () {
		// Counts down only once and is never reset here, so a reactivated object hides again at
		// once.
		life_timer-=Time.deltaTime;
		if (life_timer<0f) gameObject.active=false;
		
		}
}
