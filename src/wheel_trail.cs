using UnityEngine;

/// <summary>
/// A trail is only counted down after it is detached from its wheel; it is destroyed two seconds
/// later.
/// </summary>
public class wheel_trail : MonoBehaviour {
    float timer = 2f;
	
	// Update is called once per frame
	void Update () {
        if (transform.parent == null) {
            timer -= Time.deltaTime;

        }

        if (timer < 0f) {
            Destroy(gameObject);
        }
	}
}
