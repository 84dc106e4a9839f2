/*
 * Holds the number of crowns needed and a name, which defaults to NONE.
 */
using UnityEngine;

public class spec_miss_set : MonoBehaviour {
	public int need_crowns;
	public string name = "NONE";
}
