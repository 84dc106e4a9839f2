/*
 * Bends a two-bone leg each LateUpdate: it aims the upper leg at the foot root, then bends the
 * lower leg and knee from the current hip-to-foot distance, taking each bone as half the distance
 * measured at start.
 */
using UnityEngine;

public class mt09_leg_ik : MonoBehaviour
{
    public GameObject leg;
    public GameObject knee;

    public GameObject stopa_root;
    private float half_length;

    // Use this for initialization
    void Start()
    {
        var half = ((leg.transform.position - stopa_root.transform.position).magnitude) * 0.5f;
        half_length = half;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        var delta=leg.transform.position - stopa_root.transform.position;
        var bec = delta.magnitude;
        // The ratio reduces to distance over twice half_length. At full stretch it is 1 and the
        // angle is 0; at half stretch it is 0.5, which gives 60 degrees and a knee of 2*60-90 =
        // 30.
        var alfa_knee = Mathf.Acos(Mathf.Clamp01((bec* bec) / (2f * bec * half_length))) * Mathf.Rad2Deg;

        leg.transform.rotation = Quaternion.LookRotation(stopa_root.transform.position - leg.transform.position, new Vector3(1f, 0f, 0f));
        leg.transform.GetChild(0).localEulerAngles = new Vector3(-alfa_knee, 0f, 0f);
        knee.transform.localEulerAngles = new Vector3(90 - (180 - (alfa_knee * 2f)), 0f, 0f);
    }
}
