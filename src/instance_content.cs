/*
 * Holds prefab references, grouped into serializable nested classes so they show as foldouts in
 * the inspector. Other code reads them, and Start does nothing.
 */
using UnityEngine;
using System;

public class instance_content : MonoBehaviour {

    public GameObject test_box;
    public GameObject npc_phys_boll;
    /// <summary>
    /// Each group is a plain serializable class whose fields are set in the inspector.
    /// </summary>
    [Serializable]
    public class _weapon {
        public GameObject gun;
    }
    public _weapon weapon;

    [Serializable]
    public class _effects
    {
        public GameObject wheel_trail;
        public GameObject wing_trail;
        public GameObject parasuit;
    }
    public _effects effects;

    [Serializable]
    public class _specials
    {
        public GameObject bike_reflect;
        public GameObject biker_reflect;
    }
    public _specials specials;

    [Serializable]
    public class _transport {
        public GameObject bike;
        public GameObject sled;
        public GameObject tricycle;
        public GameObject boat;
        public GameObject ATV;
        public GameObject plane;
    }

    public _transport transport;
    [Serializable]
    public class _UI
    {
        public GameObject skin_name;
        public GameObject journal_point;
        public GameObject lang_point;
    }
    /// <summary>
    /// The b_ fields and c_ fields are separate prefab slots in the same group.
    /// </summary>
    [Serializable]
    public class _train {
        public GameObject b_ground;
        public GameObject b_water;
        public GameObject c_cabin;
        public GameObject c_container;
        public GameObject c_gaz;
        public GameObject c_prizon;
        public GameObject c_tower;
    }
    public _train train;
    public _UI UI;

    /// <summary>
    /// An array of ground prefabs, with no fixed count.
    /// </summary>
    public GameObject[] grounds;

	// Use this for initialization
	void Start () {
	
	}
	
}
