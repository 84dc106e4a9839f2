/*
 * Assigns one of the level's shared materials to this mesh according to the surface type picked in
 * the inspector, then destroys itself once applied.
 */
using UnityEngine;

public class set_material : MonoBehaviour {

	public enum SurfaceType{
		ground,
		border,
		decal,
		water,
		turn,
		wall,
		water_back
	};

	public SurfaceType _set;


	void Start () {
		if (_set == SurfaceType.ground) GetComponent<MeshRenderer>().material = GameState.Levels.ground_material;
		if (_set == SurfaceType.border) GetComponent<MeshRenderer>().material = GameState.Levels.border_material;
		// Names differ here: water takes the water decal material, and decal takes the ground
		// decal material.
		if (_set == SurfaceType.water) GetComponent<MeshRenderer>().material = GameState.Levels.water_decal_material;
		if (_set == SurfaceType.wall) transform.GetComponent<MeshRenderer>().material = GameState.Levels.walls_material;
		if (_set == SurfaceType.decal) GetComponent<MeshRenderer>().material = GameState.Levels.ground_decal_material;
		if (_set == SurfaceType.turn) GetComponent<MeshRenderer>().material = GameState.Levels.turn_road_material;
		if (_set == SurfaceType.water_back) GetComponent<MeshRenderer>().material = GameState.Levels.water_back_material;
		
		Destroy(this);
	}
}
