using UnityEngine;

public class temp_transform_controller : MonoBehaviour {
	public Vector3 pos_move=new Vector3();
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// pos_move is in units per second, so the speed does not depend on frame rate.
		this.transform.position+=pos_move*Time.deltaTime;
	}
}
