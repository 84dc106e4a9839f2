using UnityEngine;

/// <summary>
/// Life of an enemy, coin or skeleton: at zero or below its owner dies, thrown along death_vel.
/// </summary>
public class npc_life : MonoBehaviour {

	public float life = 1f;
	public Vector3 death_vel;
}
