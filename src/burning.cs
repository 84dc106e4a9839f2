using UnityEngine;

public class burning : MonoBehaviour {
	public GameObject parent;
	
	// Update is called once per frame
	void LateUpdate () {
		// Follows the parent, and destroys itself once the parent is gone.
		if(parent) {
			transform.position = parent.transform.position;
		}
		if(!parent) {
			Destroy(gameObject);
		}
	}
}
