/*
 * Difficulty tuning data: curves for wall count growth, an overall difficulty multiplier
 * defaulting to 1, and an internal string.
 */
using UnityEngine;

public class hardness_sets : MonoBehaviour {

    [Tooltip("коэффицент, от которого зависит прирост количества стен. 1f - пропорционально кол-ву корон")]
    public AnimationCurve[] walls_count;

    [Tooltip("коэффицент, от которого зависит прирост Общей сложности. 1f - пропорционально кол-ву корон")]
    public float hardness_greater = 1f;
   internal string temp_stat;
}
