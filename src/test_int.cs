using UnityEngine;

/// <summary>
/// Both callbacks are empty, so this component does nothing at runtime.
/// </summary>
public class test_int : MonoBehaviour {
	

	// Use this for initialization
	void Start () {
		
	}
	void Update () {
		
	}
	
   
}
