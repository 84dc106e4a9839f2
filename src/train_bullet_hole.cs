/*
 * Exposes an array of particle systems for other code to use.
 */
using UnityEngine;

public class train_bullet_hole : MonoBehaviour {

    public ParticleSystem[] parts;
}
