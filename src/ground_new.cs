/*
 * Inspector settings for one ground segment, read by other code; Start and Update do nothing.
 */
using UnityEngine;

public class ground_new : MonoBehaviour {

    public GR_type ground_type;
    public bool ground_enable = true;
    public bool ground_decals = true;
    [Header("borders")]
    public bool enable_borders = true;


    [Header("walls settings")]
    public bool walls_enable = true;
    /// <summary>
    /// The wall bounds are ints that the inspector limits to -15 through 0.
    /// </summary>
    [Range(-15f, 0f)]
    public int walls_from=-15;
    [Range(-15f, 0f)]
    public int walls_to=0;

    [Header("only for TURN type!")]
    public turn_to turn_type;

    [Tooltip("0 - no meteors, 1 - very often")]
    public float meteor_speed;
    public float oil_speed;

    [Header("only for AIR type!")]
    public air_type _fly_type;

    [Header("special")]
    public bool enable_airbox=true;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Unity stores these enum fields as integers, so reordering members changes the values of
    /// saved segments.
    /// </summary>
    public enum GR_type { 

      standart, turn, air, trick
    }
    public enum air_type
    {
        takeoff, in_air, landing, angar_start
    }

    public enum turn_to
    {
        left, right, cross
    }


}
