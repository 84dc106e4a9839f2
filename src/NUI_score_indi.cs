/*
 * Shows a floating "+count" label that eases toward a point 1 to 3 units above where it spawned
 * and turns to the camera root's yaw. Example: count 4 gives a height of 1 + 4 * 0.25 = 2. It
 * holds full size, shrinks during its last 0.1 s and is destroyed 0.9 s after spawning, in
 * unscaled time.
 */
using UnityEngine;

public class NUI_score_indi : MonoBehaviour 
{
	Vector3 start_pos = new Vector3(0,0,0);
   /// <summary>
   /// Read in Start, so it must be assigned before the first frame.
   /// </summary>
   internal int count;
   float life = 0.9f;
	// Use this for initialization
	void Start () 
   {
		start_pos = transform.position + new Vector3 (0, Mathf.Clamp (1 + count * 0.25f, 1, 3), 0);
		GetComponent<TextMesh> ().text = "+" + count.ToString ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		life = Mathf.Clamp01 (life - Time.unscaledDeltaTime);
		float FL = Mathf.Clamp01 (life * 10);
		transform.localScale = new Vector3 (FL, FL, FL);
		
		if (life == 0)
			Destroy (gameObject);

		transform.eulerAngles = new Vector3 (35, GameState.cam_root.transform.eulerAngles.y + 90, 0);
		transform.position = Vector3.Lerp (transform.position, start_pos, Time.unscaledDeltaTime * 5);
	}
}
