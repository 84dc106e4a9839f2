/*
 * Holds a passable flag, true by default, plus two internal integers.
 */
using Debug = UnityEngine.Debug;
using UnityEngine;


public class way : MonoBehaviour {
	public bool passable = true;
	internal int bordL, bordR;
}
