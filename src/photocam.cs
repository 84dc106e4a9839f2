/*
 * Takes in-game photos with a separate camera rig. prepare_shot stores a mode and a delay,
 * LateUpdate counts the delay down and calls shot, and shot places cam_root for that mode, sets
 * object layers and renders cam once by hand. The rig is switched off every frame, so it draws
 * only during that Render call, or continuously while debug_mod is set. When a mode finds its
 * subjects out of view, nothing is rendered and have_photo is left as it was. share_photo reads RT
 * back into a texture, saves it as a PNG and hands the file to NShare.
 */
using UnityEngine;

using System.IO;

public class photocam : MonoBehaviour {

	public NativeShare NShare;
	public RenderTexture RT;
	internal Texture2D screenShot;
	
	public photo P;
	public Transform cam_root;
	public Transform background;
	public Transform fog;
	public GameObject reflect;
	public GameObject border;
	public GameObject real_road;
	public GameObject real_road_back;
	public GameObject ice_road;
	
	public MeshRenderer fog_mr;
	
	/// <summary>
	/// Picks the layout branch in shot; string.Empty is the default layout, used by the F9 key.
	/// </summary>
	string mode = string.Empty;
	/// <summary>
	/// Seconds left before shot runs; 0 or less means nothing is pending.
	/// </summary>
	internal float shot_delay;
	
	public Transform speed_prts;
	
	public void share_photo()
	{
		// ReadPixels copies from the active render texture, so RT has to be made active before
		// reading.
		RenderTexture.active = RT;
		// The texture from the previous share is destroyed before a new one is made, so repeated
		// shares don't pile up textures.
		if (screenShot) Destroy(screenShot);
		screenShot = new Texture2D(RT.width, RT.height);
		screenShot.ReadPixels(new Rect(0, 0, RT.width, RT.height), 0, 0);
		screenShot.Apply();

		byte[] bytes = screenShot.EncodeToPNG();
		// Fixed name, so each share overwrites the previous file.
		string filename = "screen_X.png";
		System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + filename, bytes);

		// In the editor the PNG is only written to disk, not shared.
		if(!Application.isEditor)
		{
			NShare.Share("#hellrider2", Application.persistentDataPath + "/screen_X.png", string.Empty, string.Empty);
		}
	}


	void LateUpdate()
	{
		// Disabled first each frame, so the photo camera never draws as part of normal rendering;
		// shot re-enables it only around cam.Render.
		cam_root.gameObject.active = false;

		// The default mode has no delay, so an F9 shot is taken in this same frame.
		if(Input.GetKeyDown(KeyCode.F9)) prepare_shot(string.Empty);		

		// Counts down in frame time; e.g. crown's 1.3 s takes about 78 frames at 60 fps. After
		// shot fires, shot_delay stays at or below 0, so each prepare_shot leads to one shot.
		if(shot_delay > 0){
			shot_delay -= Time.deltaTime;
			if(shot_delay <= 0) shot();
		}
		
		// Debug view keeps the rig on and follows the hero 1 unit above the bike.
		if(debug_mod){
			cam_root.gameObject.active = true;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,1,0);
		}
	}
	
	public bool debug_mod;
	public Camera cam;
	
	/// <summary>
	/// Undoes layer and camera changes a previous mode may have left: dirt, wheel trails and roads
	/// go back to layer 0, the projection to perspective, and reflect and border are shown. In ice
	/// zones both real roads go to layer 10 instead and ice_road is shown.
	/// </summary>
	void clear_cam_cullings(){
		GameState.POOL.bike_dirt.gameObject.layer = 0;
		cam.orthographic = false;
	
		GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
		foreach(GameObject G in _wheel_trail) G.layer = 0;
		
		reflect.active = true;
		border.active = true;
		
		if(GameState.Levels.cur_zone_type == levels.zones_types.ice) {
			real_road.layer = 10;
			real_road_back.layer = 10;
			ice_road.active = true;
		}
		else{
			real_road.layer = 0;
			real_road_back.layer = 0;
			ice_road.active = false;
		}
	}

	/// <summary>
	/// Set once a photo has been rendered; nothing here clears it.
	/// </summary>
	internal bool have_photo;
	
	void shot(){
		// Fog sits at the hero by default; crown and race_win send it far off, plane shifts it 10
		// units in x, and some two-bike layouts move it to the opponent.
		Vector3 fog_position = GameState.Player.HeroBikeT.position;
		bool out_of_view = false;

		clear_cam_cullings();
		
		// Default layout: 1 unit above the bike with random jitter (±0.75 in x and z, -0.5 to 0.25
		// in y), yawed from the main camera angle ±20° plus 90.
		if(mode == string.Empty){
			cam.fieldOfView = 50;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,1,0) + new Vector3(Random.Range(-0.75f,0.75f),Random.Range(-0.5f,0.25f),Random.Range(-0.75f,0.75f));
			cam_root.eulerAngles = new Vector3(0, GameState.cam_root_s.camera_ang + Random.Range(-20f,20f) + 90, 0);
		}
		
		// Wheel trails move to layer 10, and the view faces 180° ±45° from a point 0.5 lower in x
		// and 1 above the bike.
		if(mode == "on_start"){
			GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
			foreach(GameObject G in _wheel_trail) G.layer = 10;
			
			cam.fieldOfView = 40;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(-0.5f,1,0);
			cam_root.eulerAngles = new Vector3(0,Random.Range(-45f,45f) + 180,0);
		}
		
		// Orthographic, pitched 40° down, then moved 100 units back along its own forward axis
		// from a point level with the hero's x.
		if(mode == "crown"){
			cam.orthographic = true;
			cam.fieldOfView = 4;
			cam_root.position = new Vector3(GameState.Player.HeroBikeT.position.x + 0.25f,1,0);
			cam_root.eulerAngles = new Vector3(40,-90,0);
			cam_root.Translate(-Vector3.forward*100);
			
			fog_position = new Vector3(0,1000,1000);
		}
		
		if(mode == "plane"){
			cam.fieldOfView = 50;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(-Random.Range(2f,3f),3,0) + new Vector3(Random.Range(-0.75f,0.75f),Random.Range(-0.5f,0.25f),Random.Range(-0.75f,0.75f));
			cam_root.eulerAngles = new Vector3(30, GameState.cam_root_s.camera_ang + Random.Range(-20f,20f) + 90, 0);
			fog_position += new Vector3(10,0,0);
			reflect.active = false;
			border.active = false;
		}
		
		// Same framing as crown except the yaw, which is 0 or 180 because the integer
		// Random.Range(0,2) returns only 0 or 1.
		if(mode == "race_win"){
			cam.orthographic = true;
			cam.fieldOfView = 4;
			cam_root.position = new Vector3(GameState.Player.HeroBikeT.position.x + 0.25f,1,0);
			cam_root.eulerAngles = new Vector3(40,Random.Range(0,2)*180,0);
			cam_root.Translate(-Vector3.forward*100);
			
			fog_position = new Vector3(0,1000,1000);
		}
		
		if(mode == "race"){
			// The opponent defaults to y = -10, which fails the check below, so a missing
			// mt04_race or opponent counts as out of view.
			Vector3 opponent_pos = new Vector3(0,-10,0);
			if(GameState.Levels.current_mission.GetComponent<mt04_race>() && GameState.Levels.current_mission.GetComponent<mt04_race>().opponent) opponent_pos = GameState.Levels.current_mission.GetComponent<mt04_race>().opponent.transform.position;
			
			// The opponent must be above -0.1 in y and within water_border_new + 1 of the center
			// in z.
			if(opponent_pos.y > -0.1f && Mathf.Abs(opponent_pos.z) - 1f < GameState.Levels.water_border_new){
				GameState.POOL.bike_dirt.gameObject.layer = 10;
				GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
				foreach(GameObject G in _wheel_trail) G.layer = 10;
			
				int side = Random.Range(0,2);
				cam.fieldOfView = 50;
				Vector3 vec = GameState.Player.HeroBikeT.position - opponent_pos;
				// The camera starts at the midpoint, 0.4 up. Example: hero (10,0,0) and opponent
				// (14,0,2) give (12,0.4,1); the distance is about 4.47, so the rig then backs off
				// about 2.24 and steps 1 unit sideways.
				cam_root.position = (GameState.Player.HeroBikeT.position + opponent_pos)*0.5f + new Vector3(0,0.4f,0);
				
				// side 0 faces the opponent; side 1 faces the hero and puts the fog at the
				// opponent.
				if(side == 0) cam_root.LookAt(opponent_pos);
				else{
					cam_root.LookAt(GameState.Player.HeroBikeT.position);
					fog_position = opponent_pos;
				}
				// left is -1 or 1 and sets the direction of both the ±25° yaw offset and the
				// sideways step.
				float left = Random.Range(0,2)*2-1;
				cam_root.eulerAngles += new Vector3(0,left*25,0);
				cam_root.Translate(-Vector3.forward*vec.magnitude*0.5f);
				cam_root.Translate(-Vector3.left*left);
				// Either bike more than 2 units up cancels the photo.
				if(GameState.Player.HeroBikeT.position.y > 2 || opponent_pos.y > 2) out_of_view = true;
			}
			else out_of_view = true;
		}
		
		// Top-down from height 10, 2 units lower in x than the bike and at a quarter of its z,
		// yawed by the bike's movement angle.
		if(mode == "bonus"){
			cam.fieldOfView = 60;
			GameState.POOL.bike_dirt.gameObject.layer = 10;
			cam_root.position = new Vector3(GameState.Player.HeroBikeT.position.x - 2,10,GameState.Player.HeroBikeT.position.z*0.25f);
			cam_root.eulerAngles = new Vector3(90,GameState.Player.Hero_bike.movement_angle + 90,0);
		}
		
		// if_m ends up 0 unless the hero is more than 10 units past the general object in x, which
		// selects a fixed high view 12 units ahead of the bike in x.
		if(mode == "general"){
			int if_m = Random.Range(0,2);
			if_m = 0;
			if(GameState.Player.HeroBikeT.position.x - 10 > GameState.POOL.general.transform.position.x) if_m = 1;
			
			if(if_m == 0){
				cam.fieldOfView = 50;
				cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,1,0) + new Vector3(Random.Range(-0.75f,0.75f),Random.Range(-0.5f,0.25f),Random.Range(-0.75f,0.75f));
				cam_root.eulerAngles = new Vector3(0, GameState.cam_root_s.camera_ang + Random.Range(-20f,20f) + 90, 0);
			}
			
			if(if_m == 1){
				cam.fieldOfView = 60;
				GameState.POOL.bike_dirt.gameObject.layer = 10;
				cam_root.position = new Vector3(GameState.Player.HeroBikeT.position.x + 12,6,0);
				cam_root.eulerAngles = new Vector3(50,-90,0);
			}
		}
		
		// Looks straight down from 10 units above the bike with a random yaw.
		if(mode == "lava_start"){						
			cam.fieldOfView = 60;
			GameState.POOL.bike_dirt.gameObject.layer = 10;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,10,0);
			cam_root.eulerAngles = new Vector3(90,Random.Range(0f,360f) + 90,0);
		}
		
		// Frames the hero against the first train car: midpoint, ±35° yaw, backs off half the
		// distance less 1 unit, steps sideways and lifts 0.4. The current mission must carry
		// mt05_train with a Train[0].
		if(mode == "train_cabin"){
			GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
			foreach(GameObject G in _wheel_trail) G.layer = 10;
			
			cam.fieldOfView = 50;
			
			Vector3 opponent_pos = GameState.Levels.current_mission.GetComponent<mt05_train>().Train[0].transform.position;
			Vector3 vec = GameState.Player.HeroBikeT.position - opponent_pos;
			cam_root.position = (GameState.Player.HeroBikeT.position + opponent_pos)*0.5f + new Vector3(0,0.1f,0);
			
			cam_root.LookAt(opponent_pos);
			float left = Random.Range(0,2)*2-1;
			cam_root.eulerAngles += new Vector3(0,left*35,0);
			cam_root.Translate(-Vector3.forward*vec.magnitude*0.5f + Vector3.forward);
			cam_root.Translate(-Vector3.left*left);
			cam_root.position += new Vector3(0,0.4f,0);
		}
		
		if(mode == "train_side"){
			cam.fieldOfView = 50;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,2,0) + new Vector3(Random.Range(-0.75f,0.75f),Random.Range(-0.5f,0.25f),Random.Range(-0.75f,0.75f));
			cam_root.eulerAngles = new Vector3(Random.Range(20f,25f), GameState.cam_root_s.camera_ang + Random.Range(-10f,10f) + 90, Random.Range(-10f,10f));
			cam_root.Translate(-Vector3.forward);
		}
		
		if(mode == "bike_jump"){
			cam.fieldOfView = 50;
			cam_root.position = GameState.Player.HeroBikeT.position + new Vector3(0,1,0) + new Vector3(Random.Range(-0.75f,0.75f),-0.5f,Random.Range(-0.75f,0.75f));
			cam_root.eulerAngles = new Vector3(Random.Range(-20f,20f), 270 + (Random.Range(0,2)*2-1)*50, -10);
			// && binds tighter than ||, so any of three cases cancels the shot: camera below 2
			// outside river zones, below 1 in river zones, or the hero above 7.
			if(cam_root.position.y < 2 && GameState.Levels.cur_zone_type != levels.zones_types.river || cam_root.position.y < 1 && GameState.Levels.cur_zone_type == levels.zones_types.river || GameState.Player.HeroBikeT.position.y > 7) out_of_view = true;
		}
		
		// Tighter framing than race: a 35° field of view, ±20° yaw and a 0.75 sideways step; the
		// current mission must carry mt08_duel.
		if(mode == "duel_gunshot"){
			GameState.POOL.bike_dirt.gameObject.layer = 10;
		
			GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
			foreach(GameObject G in _wheel_trail) G.layer = 10;
			
			cam.fieldOfView = 35;
			Vector3 opponent_pos = GameState.Levels.current_mission.GetComponent<mt08_duel>().opponent_bikeT.position;
			Vector3 vec = GameState.Player.HeroBikeT.position - opponent_pos;
			cam_root.position = (GameState.Player.HeroBikeT.position + opponent_pos)*0.5f + new Vector3(0,0.1f,0);
			cam_root.LookAt(opponent_pos);
			float left = Random.Range(0,2)*2-1;
			cam_root.eulerAngles += new Vector3(0,left*20,0);
			cam_root.Translate(-Vector3.forward*vec.magnitude*0.5f);
			cam_root.Translate(-Vector3.left*left*0.75f);
			cam_root.position += new Vector3(0,0.4f,0);
		}
		
		// Like race but with the duel opponent. When side is 1 the back-off gets a random ±0.5
		// forward offset and the 0.4 lift is skipped.
		if(mode == "duel_hit_op"){
			Vector3 opponent_pos = new Vector3(0,-10,0);
			if(GameState.Levels.current_mission.GetComponent<mt08_duel>() && GameState.Levels.current_mission.GetComponent<mt08_duel>().opponent)
				opponent_pos = GameState.Levels.current_mission.GetComponent<mt08_duel>().opponent.transform.position;
			
			if(opponent_pos.y > -0.1f && Mathf.Abs(opponent_pos.z) - 1f < GameState.Levels.water_border_new){
				GameState.POOL.bike_dirt.gameObject.layer = 10;
				
				GameObject[] _wheel_trail = GameObject.FindGameObjectsWithTag("wheel_trail");
				foreach(GameObject G in _wheel_trail) G.layer = 10;
			
				int side = Random.Range(0,2);
				cam.fieldOfView = 35;
				Vector3 vec = GameState.Player.HeroBikeT.position - opponent_pos;
				cam_root.position = (GameState.Player.HeroBikeT.position + opponent_pos)*0.5f + new Vector3(0,0.1f,0);
				
				if(side == 0) cam_root.LookAt(opponent_pos);
				else{
					cam_root.LookAt(GameState.Player.HeroBikeT.position);
					fog_position = opponent_pos;
				}
				
				float left = Random.Range(0,2)*2-1;
				cam_root.eulerAngles += new Vector3(0,left*15,0);
				cam_root.Translate(-Vector3.forward*vec.magnitude*0.5f + Vector3.forward*side*Random.Range(-0.5f,0.5f));
				cam_root.Translate(-Vector3.left*left*0.75f);
				if(side == 0) cam_root.position += new Vector3(0,0.4f,0);
			}
			else out_of_view = true;
		}
		
		// Keeps every layout at least 0.5 units up; this runs before out_of_view is acted on.
		if(cam_root.position.y < 0.5f){
			cam_root.position = new Vector3(cam_root.position.x,0.5f,cam_root.position.z);
		}
		
		// Only in-view shots align background, fog and speed particles to the rig and render.
		if(out_of_view == false){
			background.eulerAngles = new Vector3(0,0,0);
			background.position = GameState.cam_root.transform.position;
			fog.position = fog_position;
			fog.eulerAngles = cam_root.eulerAngles;
			// The tint takes the current zone theme's back_water_top color with alpha 0.03, then
			// the whole color is halved, so the final alpha is 0.015.
			fog_mr.material.SetColor("_TintColor", new Color(GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].back_water_top.r,GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].back_water_top.g,GameState.Levels.zone_theme[GameState.Levels.cur_zone_Ground_Mat].back_water_top.b,0.03f)*0.5f);
			
			speed_prts.position = cam_root.position;
			speed_prts.eulerAngles = new Vector3(0,0,0);
		
			// Enabled just long enough for the manual render, since LateUpdate keeps it off
			// otherwise.
			cam_root.gameObject.active = true;
			cam.Render();
			cam_root.gameObject.active = false;
			
			have_photo = true;
			
			// Only crown and race_win show the photo at once; other modes just set have_photo.
			if(mode == "crown" || mode == "race_win") GameState.PhotoCam.P.show_photo(new Vector3(-210,-130,0),170);
		}
	}
	
	
	/// <summary>
	/// Replaces any pending mode and delay, so a newer request cancels an older one still counting
	/// down.
	/// </summary>
	public void prepare_shot(string set_mode){
		mode = set_mode;
		shot_delay = 0;
		
		if(mode == "crown"){
			// Each mode gets a fixed or random delay; e.g. general waits 2 to 3 s.
			shot_delay = 1.3f;
		}
		
		if(mode == "bonus"){
			shot_delay = Random.Range(0.2f,0.5f);
		}
		
		if(mode == "plane"){
			shot_delay = Random.Range(0.2f,0.5f);
		}
		
		if(mode == "duel_gunshot"){
			shot_delay = Random.Range(0.1f,0.5f);
		}
		
		if(mode == "duel_hit_op"){
			shot_delay = Random.Range(0.1f,1f);
		}
		
		if(mode == "bike_jump"){
			shot_delay = Random.Range(0.05f,0.25f);
		}
		
		if(mode == "train_side"){
			shot_delay = Random.Range(0.3f,1f);
		}
		
		if(mode == "train_cabin"){
			shot_delay = Random.Range(0.1f,1.5f);
		}
		
		if(mode == "lava_start"){
			shot_delay = 3f;
		}
		
		if(mode == "general"){
			shot_delay = Random.Range(2f,3f);
		}
		
		if(mode == "race"){
			shot_delay = Random.Range(0.2f,0.5f);
		}
		
		if(mode == "race_win"){
			shot_delay = 0.1f;
		}
		
		if(mode == "on_start"){
			shot_delay = 0.75f;
		}
		
		// Modes given no delay here, string.Empty among them, shoot at once inside this call.
		if(shot_delay <= 0) shot();
	}
}
