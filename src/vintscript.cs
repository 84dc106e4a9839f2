using UnityEngine;

/// <summary>
/// Spins a propeller faster as plane_land falls and shows the blurred child below a set throttle.
/// </summary>
public class vintscript : MonoBehaviour {
	public bike BK;
	float angle = 0;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if (BK.MeshsOn) {
			// поддержка параметров троттла для байка.
			float TsK =Mathf.Clamp01(Mathf.Pow(BK.plane_land,5f))*0.7f;
			if (TsK < 0.5f) {
				transform.GetChild(0).gameObject.SetActive(true);
				transform.GetComponent<MeshRenderer>().enabled = false;
			} else {
				transform.GetChild(0).gameObject.SetActive(false);
				transform.GetComponent<MeshRenderer>().enabled = true;
			}
			// Up to 0.9*1500 = 1350 degrees per second when TsK is 0, about 505 at TsK 0.7.
			angle -= (0.9f-Mathf.Clamp(Mathf.Pow(TsK+0.05f,3),0,0.9f))*Time.deltaTime*1500f;
			angle = Mathf.Repeat(angle, 360);
			transform.localEulerAngles = new Vector3(0,0,angle);
		}
	}
}
