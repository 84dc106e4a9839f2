using UnityEngine;

/// <summary>
/// A wing trail stays attached for one second, detaches, and is destroyed one second after that.
/// </summary>
public class wingtrail : MonoBehaviour {
    float timer = 2f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        timer -= Time.deltaTime;


        if (timer < 1f) {
            transform.parent = null;
        }



        if (timer < 0f) {
            Destroy(gameObject);
        }
	}
}
