/*
 * Animates one piece of the lava surface. Its local x combines a random-phase sine wobble of 0.35
 * units, a lean that grows with |z| and an offset that hold_affect pushes back, while the texture
 * scrolls with world position.
 */
using UnityEngine;

public class mt07_lavaGO : MonoBehaviour
{

    float phase;
    float speed = 1.0F;

    internal float hold_affect;
    float offset;
    MeshRenderer MR;

    void Start()
    {
        MR = transform.GetComponent<MeshRenderer>();
        phase = UnityEngine.Random.Range(0F, 1F);
        speed = UnityEngine.Random.Range(0.2F, 0.5F);

    }

    void Update()
    {
        // Once the piece is pushed back, hold_affect climbs 2.5 per second, so offset returns
        // toward 0.
        if (offset < 0)
        {
            hold_affect = Mathf.Clamp(hold_affect + Time.deltaTime * 2.5F, -2f, 1);
        }

        offset = Mathf.Clamp(offset + hold_affect * Time.deltaTime * 2.5F, -10F, 0F);
        phase = Mathf.Repeat(phase + speed * Time.deltaTime, 1F);

        transform.localPosition = new Vector3(Mathf.Sin(phase * 360 * Mathf.Deg2Rad) * 0.35F + Mathf.Abs(transform.localPosition.z) * 0.1F + offset, 0, transform.localPosition.z);

        MR.material.SetTextureOffset("_MainTex", new Vector2(Mathf.Repeat(-transform.position.z, 5), Mathf.Repeat(transform.position.x, 5)) * 0.2f);
    }
}
