/*
 * Once at Start, if On, adds random offsets to position, rotation and scale, each axis drawn
 * between its from and to values, with angles multiplied by ang_overlay.
 */
using UnityEngine;

public class transform_randomizer : MonoBehaviour {
	public bool On=true;
	public Vector3 pos_from=new Vector3();
	public Vector3 pos_to=new Vector3();
	public float ang_overlay=1;
	public Vector3 ang_from=new Vector3();
	public Vector3 ang_to=new Vector3();
	public bool proportional_scale=true;
	public Vector3 scale_from=new Vector3();
	public Vector3 scale_to=new Vector3();

	// Use this for initialization
	void Start () {
		if (On) {
			this.transform.position+= new Vector3(Random.Range(pos_from.x,pos_to.x),Random.Range(pos_from.y,pos_to.y),Random.Range(pos_from.z,pos_to.z));
			this.transform.eulerAngles+= new Vector3(Random.Range(ang_from.x,ang_to.x)*ang_overlay,Random.Range(ang_from.y,ang_to.y)*ang_overlay,Random.Range(ang_from.z,ang_to.z)*ang_overlay);

			// Proportional mode uses only the x range and adds one amount to every axis, so a draw
			// of 0.3 turns a scale of 1,1,1 into 1.3,1.3,1.3.
			if (proportional_scale) {
				float scale_acc=Random.Range(scale_from.x,scale_to.x);
				this.transform.localScale+=new Vector3(scale_acc,scale_acc,scale_acc);
			}else{
				this.transform.localScale+= new Vector3(Random.Range(scale_from.x,scale_to.x),Random.Range(scale_from.y,scale_to.y),Random.Range(scale_from.z,scale_to.z));
			}
		}
	}
}
