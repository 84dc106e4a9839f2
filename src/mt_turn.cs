using UnityEngine;

/// <summary>
/// Marks a mission as a turn; levels and gr_pointers_turn_ground tell turns apart by this component.
/// </summary>
public class mt_turn : MonoBehaviour {
}
