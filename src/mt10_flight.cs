using UnityEngine;

/// <summary>
/// The flight mission (declared only): its stage, the boss crash timer (above zero once the boss is
/// down) and the girls dropped so far.
/// </summary>
public class mt10_flight : MonoBehaviour {

	public int change_zone_progress;
	public float boss_crash;
	public int girl_dropped;
}
