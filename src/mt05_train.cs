/*
 * Spawns an enemy train beside the player's bike and runs it each frame. Start picks a water or
 * ground base prefab, can rebuild the part list from the player's train level, and sets lives and
 * the camera angle. Build_new_train turns that list into chained base objects. Update then runs
 * control_train, which tracks the part the hero is engaged with (cur_train_prt), steers the lead
 * base's target speed, and dispatches cabin, prison, tower, gas and container logic by prefab
 * name. Update also refreshes the enemy-life UI and queues ground segments. Build_new_train needs
 * Start to have run first, because it reads Train_base.
 */
using System.Collections.Generic;
using UnityEngine;

public class mt05_train : MonoBehaviour {
	 /// <summary>
	 /// Spacing along x between consecutive bases; each mt05_base also receives it.
	 /// </summary>
	 internal float part_length = 3.4f;



	public int ground_count = 3;


	/// <summary>
	/// When false, Start halves try_hit_speed and forces one life, and the cabin's covsh and
	/// shields objects are hidden.
	/// </summary>
	public bool covsh = true;
	/// <summary>
	/// Accumulates while the bike touches a gas valve; each time it passes 1 the unscrew sound
	/// plays and it restarts.
	/// </summary>
	private float unscrew;
	/// <summary>
	/// Latches so the turn ground segment and its boosts are queued only once.
	/// </summary>
	private bool covsh_turn;

	/// <summary>
	/// GR_land starts as the no-wall segment; Start switches it to the walled one above train level
	/// 4.
	/// </summary>
	public GameObject GR_land_NOwalls;
	public GameObject GR_land_walls;
	private GameObject GR_land;

	public GameObject GR_land_turn_L;
	public GameObject GR_land_turn_R;

	public mt05_cabin CB;

	private float narrow_end_x;

	/// <summary>
	/// Start strips "deg" from the chosen name and parses the rest, e.g. deg180 gives 180; random
	/// picks 90 or 270.
	/// </summary>
	public enum _start_angle
	{
		deg0,
		deg90,
		deg180,
		deg270,
		random
	}
	public _start_angle start_cam_angle;

	/// <summary>
	/// Prefabs in order; Build_new_train spawns one base per entry, and index 0 must carry an
	/// mt05_cabin component.
	/// </summary>
	[Tooltip("First is always cabin, next - other parts of train")]
	public List<GameObject> Build_Train = new List<GameObject>();
	/// <summary>
	/// Spawned bases in the same order as Build_Train; Train[0] holds the cabin and its speed_need
	/// drives the train.
	/// </summary>
	public List<GameObject> Train = new List<GameObject>();
	/// <summary>
	/// Parts already finished or skipped; the search for a new cur_train_prt ignores them.
	/// </summary>
	private List<GameObject> old_train_prts = new List<GameObject>();

	/// <summary>
	/// Prefab used as the carrier for every part; Start picks the water or ground variant by zone
	/// type.
	/// </summary>
	internal GameObject Train_base;
	public bool generate_by_lvl;

	public int tower_max_bomb = 2;

	/// <summary>
	/// Base the hero is currently dealing with; null while control_train searches for the next one.
	/// </summary>
	internal GameObject cur_train_prt;
	/// <summary>
	/// Ramp taken from the pool for a gas part; tramplin_null and OnDestroy release it.
	/// </summary>
	internal GameObject tramplin;

	/// <summary>
	/// 12.5 per second, so train_shot_timer fills every 0.08 s and a burst of bullet holes can
	/// spawn at that interval.
	/// </summary>
	internal float train_shot_speed = 2.5f / 0.2f;
	internal float train_shot_timer;

	/// <summary>
	/// At 0.1 per second a full attack cycle (0 to 1) lasts 10 s.
	/// </summary>
	internal float train_attak_speed = 0.1f;
	internal float train_attak_timer;

	/// <summary>
	/// Starts full, so the cabin skips the approach phase and begins in the attack branch. At 0.1
	/// per second a cycle from 0 takes 10 s, or 20 s once halved without covsh.
	/// </summary>
	internal float try_hit_timer = 1f;
	internal float try_hit_speed = 0.1f;

	/// <summary>
	/// Fills at speed_down_speed per second; each time it reaches 1, a short boost may be dropped
	/// ahead of the camera.
	/// </summary>
	internal float speed_down_timer;
	internal float speed_down_speed = 1f;
	/// <summary>
	/// 0, 1 or 2; selects the aim, spread and nozzle pattern of the current volley.
	/// </summary>
	internal int fire_type;

	/// <summary>
	/// Lateral aim; only z is used, added to the current part's position.
	/// </summary>
	internal Vector3 fire_offset = Vector3.zero;

	public int max_life = 2;
	internal int cur_life;
	public int fire_count = 1;
	/// <summary>
	/// Decays by 1 per second in control_cabin; while above 0 the eyes spin instead of tracking the
	/// hero.
	/// </summary>
	internal float eyeshock;
	private Vector3 eyevec = Vector3.zero;


    void Start()
    {
		GR_land = GR_land_NOwalls;

		GameState.ZoneLabels.print_train_lable();

		if (GameState.Levels.cur_zone_type == levels.zones_types.river)
		{									
			Train_base = GameState.InstanceContent.train.b_water;
		} else
		{			
			Train_base = GameState.InstanceContent.train.b_ground;
		}


		// Level-driven setup overrides the inspector values. For example, level 3 gives fire_count
		// 2, two bombs, covsh on and two lives; level 5 gives three of each and the walled ground.
		if (generate_by_lvl == true)
		{
			covsh = false;

			max_life = 1;
			tower_max_bomb = 1;
			int tower_count = 0;
			int prison_count = 0;
			int container_count = 0;
			int gaz_count = 0;

			int lvl = GameState.Player.get_lvl_train();

			fire_count = 1;
			if (lvl > 2) {fire_count = 2;}
			if (lvl > 4) {fire_count = 3;}


			if (lvl > 1) { tower_max_bomb = 2; }
			if (lvl > 4) { tower_max_bomb = 3; }
			if (lvl > 1) { covsh = true; }
			if (lvl > 2) { max_life = 2; }
			if (lvl > 3) { max_life = 3; }

			if (lvl > 4) { GR_land = GR_land_walls; }


			Build_Train = new List<GameObject>();

			// build first part
				if (lvl == 1) 
				{
					Build_Train.Add(GameState.InstanceContent.train.c_tower);
					Build_Train.Add(GameState.InstanceContent.train.c_prizon);
					// GameState.Player.cur_stat.bad is raised once per prison wagon added.
					GameState.Player.cur_stat.bad++;
				}

				if (lvl == 2) {Build_Train.Add(GameState.InstanceContent.train.c_prizon); Build_Train.Add(GameState.InstanceContent.train.c_gaz); Build_Train.Add(GameState.InstanceContent.train.c_tower); GameState.Player.cur_stat.bad++;}
				if (lvl == 3) {Build_Train.Add(GameState.InstanceContent.train.c_container); Build_Train.Add(GameState.InstanceContent.train.c_prizon); Build_Train.Add(GameState.InstanceContent.train.c_prizon); Build_Train.Add(GameState.InstanceContent.train.c_tower); Build_Train.Add(GameState.InstanceContent.train.c_tower); GameState.Player.cur_stat.bad++; GameState.Player.cur_stat.bad++;}

			// Above level 3, Random.Range with int bounds excludes the max: a container with 1/3
			// chance, 1 to 3 prisons and 1 to 2 towers.
			if (lvl > 3)
			{
				int iter;

				iter = Random.Range(0,3);
				if (iter == 0) {Build_Train.Add(GameState.InstanceContent.train.c_container);}

				iter = Random.Range(1,4);
				for (int n = 0; n < iter; n++)
				{
					Build_Train.Add(GameState.InstanceContent.train.c_prizon);
					GameState.Player.cur_stat.bad++;

				}

				iter = Random.Range(1,3);
				for (int n = 0; n < iter; n++)
				{
					Build_Train.Add(GameState.InstanceContent.train.c_tower);
				}

			}

			// Level 1 keeps its fixed order; higher levels are shuffled before the gas run and the
			// cabin are inserted.
			if (lvl > 1) {Build_Train = quavevan.ShuffleGoList(Build_Train);}

			if (lvl > 3)
			{
				// One to three gas wagons go in together at one random index, so they form a
				// contiguous run and are never placed after the last non-gas part.
				int gap = Random.Range(0,Build_Train.Count);
				int gap_count = Random.Range(1,4);
				for (int n = 0; n < gap_count; n++) {Build_Train.Insert(gap, GameState.InstanceContent.train.c_gaz);}
			}

			// The cabin goes to index 0 after shuffling, so it always leads.
			Build_Train.Insert(0, GameState.InstanceContent.train.c_cabin);
		}

		// These apply whether or not the train was generated.
		if (covsh == false) {try_hit_speed *= 0.5f;}
		if (covsh == false) {max_life = 1;}

		cur_life = max_life;


		if (GameState.Levels.last_mission == false) 
		{
			GameState.Levels.clear_levels();
			// Random.Range(0, 2) yields 0 or 1, giving 90 or 270.
			float new_cam_angle = Random.Range(0, 2) * 180 + 90;

			if (start_cam_angle != _start_angle.random) {new_cam_angle = int.Parse(start_cam_angle.ToString().Replace("deg", ""));}


			GameState.cam_root_s.cam_2_angle(new_cam_angle);
		}
    }


	/// <summary>
	/// Does nothing unless Train is empty and Build_Train has entries, so extra calls after
	/// spawning have no effect.
	/// </summary>
	public void Build_new_train()
	{

		if ((Train.Count == 0) && (Build_Train.Count > 0))
		{
			GameState.Player.Hero_bike.speed_UP = 0f;

			// Lane z for the train: 2.5, mirrored to -2.5 when the camera sits at 90 degrees.
			float road_bias = 2.5f;
			if (GameState.cam_root_s.camera_ang == 90f)
			{
				road_bias *= -1f;
			}

			Transform last_train_base = null;
			for (int n = 0; n < Build_Train.Count; n++)
			{
				GameObject b = Instantiate(Train_base, Vector3.zero,  Quaternion.identity) as GameObject;


				GameObject t;

				t = Instantiate(Build_Train[n], Vector3.zero, Quaternion.identity) as GameObject;

				t.transform.parent = b.transform;



				// A gas wagon whose previous entry is also gas hides content child (1)(5). The n-1
				// > 0 test limits this to index 2 onward, and it compares prefab names.
				if ((Build_Train[n].name == "part_gaz") && (n-1 > 0))
				{
					if (Build_Train[n-1].name == "part_gaz")
					{
						t.transform.GetChild(1).GetChild(5).gameObject.SetActive(false);
					}
				}


				b.transform.GetComponent<mt05_base>().content = t;
				b.transform.GetComponent<mt05_base>().part_length = part_length;


				Vector3 dvec = Vector3.zero;
				if (GameState.Levels.cur_zone_type == levels.zones_types.river)
				{										
					dvec = new Vector3(0f, -0.4f, 0f);
				}


				// x = ground_build_x - 15 + (Count - n) * part_length. With 4 parts and 3.4
				// spacing, the cabin (n=0) sits at +13.6 and the last part at +3.4, so the cabin
				// is furthest ahead.
				b.transform.position = new Vector3(GameState.Levels.ground_build_x - 15f, 0f, 0f) + dvec + (new Vector3(1f,0f,0f) * Build_Train.Count) * part_length - (new Vector3(1f, 0f, 0f) * part_length) * n;

				if (t.GetComponent<mt05_tower>())
				{
					t.GetComponent<mt05_tower>().max_bomb = tower_max_bomb;
				}


				// Each later base gets the previous one as Tparent, chaining the wagons behind the
				// cabin.
				if (last_train_base)
				{
					b.transform.GetComponent<mt05_base>().Tparent = last_train_base;
					b.transform.GetComponent<mt05_base>().z_coord = road_bias;
					b.transform.position = new Vector3(b.transform.position.x, b.transform.position.y, b.transform.GetComponent<mt05_base>().z_coord);
				}
				else
				{
					// The first base holds the cabin: CB is taken from it and covsh toggles its
					// covsh and shield objects.
					b.transform.GetComponent<mt05_base>().z_coord = road_bias;
					CB = t.GetComponent<mt05_cabin>();
					b.transform.position = new Vector3(b.transform.position.x, b.transform.position.y, b.transform.GetComponent<mt05_base>().z_coord);
					CB.covsh.SetActive(covsh);
					CB.shields.SetActive(covsh);
				}

				last_train_base = b.transform;
				Train.Add(b);
			}
		}

	}
		

	/// <summary>
	/// Zeroes every smoke and fire emitter at the start of control_train; control_cabin runs later
	/// in the same frame and re-enables only the ones firing then.
	/// </summary>
	void control_cabin_effects()
	{
		CB.smoke[0].emissionRate = 0;
		CB.smoke[1].emissionRate = 0;
		CB.smoke[2].emissionRate = 0;

		CB.fire[0].emissionRate = 0;
		CB.fire[1].emissionRate = 0;
		CB.fire[2].emissionRate = 0;

		// Dirt texture sits at v = 0.3 unless the hero is at the cabin with the camera at 180.
		// Then v follows covsh's world y, e.g. y = -0.1 gives 0.2.
		if ((cur_train_prt != Train[0]) || (GameState.cam_root_s.camera_ang != 180f))
		{
			CB.covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(CB.covsh_dirt_mesh.material.GetTextureOffset("_MainTex").x, 0.3f));
		} 
		else
		{
			CB.covsh_dirt_mesh.material.SetTextureOffset("_MainTex", new Vector2(CB.covsh_dirt_mesh.material.GetTextureOffset("_MainTex").x, Mathf.Clamp(0.3f + CB.covsh.transform.position.y, 0f, 0.3f)));	
		}

	}

	void cabin_hit_garbage()
	{
	}


	/// <summary>
	/// Cabin state machine driven by try_hit_timer (approach, covsh and bomb phase, 0 to 1) and
	/// train_attak_timer (firing, once try_hit_timer is full).
	/// </summary>
	void control_cabin()
	{
		mt05_base s = Train[0].transform.GetComponent<mt05_base>();
		GameObject p = Train[0].GetComponent<mt05_base>().content;



		// With temp_hotkeys on, Backspace hides the cabin mesh, throws eyes, spawns effects and
		// score, and sets cur_life to 0.
		if (GameState.Player.temp_hotkeys == true) 
		{
			if (Input.GetKeyDown(KeyCode.Backspace))
			{
				Train[0].GetComponent<mt05_base>().content.transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;

				eyes_off();

				GameState.POOL.add_bang(Train[0].transform.position + new Vector3(2f, 1.5f,-1.5f), true, false);	
				GameState.POOL.add_skeleton_bones(Train[0].transform.position + new Vector3(2f, 1.5f, 0f), 10);

				quavevan.add_cur_score("bang_train_cabin");

				cur_life = 0;
			}
		}


		if (cur_life <= 0)
		{
			// A dead cabin slides outward at about 0.75 units per second. A z of exactly 0 is
			// nudged to 0.1 so the clamp of z*1000 has a sign.
			if (s.z_coord == 0f) {s.z_coord = 0.1f;}
			s.z_coord = Mathf.Lerp(s.z_coord, s.z_coord + Mathf.Clamp(s.z_coord * 1000f, -0.75f, 0.75f)  , Time.deltaTime);
		}

		if (cur_life > 0)
		{
			// If the hero is off the bike, on a parachute or inactive: a full timer clears the
			// attack timers, a partial cycle restarts from 0, and covsh eases back to its rest
			// position.
			if ((GameState.Player.Hero_biker.biker_do != biker._biker_do.ride_bike) || (GameState.Player.Hero_bike.parachute != null) || GameState.Player.Hero.activeSelf == false)
			{
				if (try_hit_timer == 1f) 
				{
					train_shot_timer = 0f;
					train_attak_timer = 0f;
				}
				if (try_hit_timer < 1f) {try_hit_timer = 0f;}
				CB.covsh.transform.localPosition = Vector3.Lerp(CB.covsh.transform.localPosition, new Vector3(-0.115f,0f,0f), Time.deltaTime * 2f);
			}

			eyeshock = Mathf.Clamp01(eyeshock - Time.deltaTime);


			// Eyes spin in a 35-degree circle at 1700 degrees per second; otherwise they aim at
			// the hero, x gap (+6) and z gap each clamped to ±3 then scaled to ±15 degrees.
			if (eyeshock > 0f) {
				eyevec = Vector3.Lerp(eyevec, new Vector3(0f, Mathf.Sin((Time.time * 1700f) * Mathf.Deg2Rad) * 35f, Mathf.Cos((Time.time * 1700f) * Mathf.Deg2Rad) * 35f ), Time.deltaTime * 10f * Mathf.Clamp01(eyeshock * 2f));
			} else {
				eyevec = Vector3.Lerp(eyevec, 
					new Vector3(0f, Mathf.Clamp(p.transform.position.x - GameState.Player.Hero.transform.position.x + 6f, -3f, 3f) * 5f, Mathf.Clamp(p.transform.position.z - GameState.Player.Hero.transform.position.z, -3f, 3f) * 5f ), Time.deltaTime * 5f);
			}

			CB.eye_l.transform.localEulerAngles = eyevec;
			CB.eye_r.transform.localEulerAngles = eyevec;

			// Advances when the riding hero is more than 2 units past the part, or unconditionally
			// while covsh is mid-sequence (0.5 to 1) so it always finishes.
			if (((GameState.Player.Hero.transform.position.x > cur_train_prt.transform.position.x + 2f) && (GameState.Player.Hero.activeSelf == true) && (GameState.Player.Hero_biker.biker_do == biker._biker_do.ride_bike) && (GameState.Player.Hero_bike.parachute == null)) || ((covsh == true)&&(try_hit_timer > 0.5f) && (try_hit_timer < 1f)))
			{
				// last_hit keeps the pre-step value so threshold crossings (0.3, 0.9) fire only on
				// the frame they are crossed.
				float last_hit = try_hit_timer;
				if (try_hit_timer == 0f) {GameState.PhotoCam.prepare_shot("train_cabin");}
				try_hit_timer = Mathf.Clamp01(try_hit_timer + Time.deltaTime * try_hit_speed);

				if ((try_hit_timer > 0.3f)&&(last_hit <= 0.3f))
				{
					// Crossing 0.3 marks a bomb drop 10 units ahead of the camera and starts the
					// drill sound if covsh is on.
					GameState.POOL.add_bomb_drop_place(quavevan.way_V3_by_X(GameState.cam_root.transform.position.x + 10f), 180f);

					if (covsh == true) {GameState.Audio.play(GameState.Audio.TRAIN.start_drill);}
				}

				if ((try_hit_timer > 0.9f)&&(last_hit <= 0.9f)&&(covsh == true))
				{
					GameState.Audio.play(GameState.Audio.TRAIN.stop_drill);
				}


				if (try_hit_timer < 1f) 
				{
					if ((covsh == true)&&(try_hit_timer > 0.35f) && (try_hit_timer < 0.95f))
					{
						if (GameState.Player.enable_sound == true) 
						{GameState.Audio.drift_loop_volume = 1.75f;}
					}

					// Outside the covsh window, a short boost drops ahead of the camera once per
					// 1/speed_down_speed seconds.
					speed_down_timer = Mathf.Clamp01(speed_down_timer + Time.deltaTime * speed_down_speed);

					if (speed_down_timer == 1f) 
					{
						speed_down_timer = 0f;

						if (!((covsh == true)&&(try_hit_timer > 0.5f) && (try_hit_timer < 1f)))
						{
							float rndz = Mathf.Clamp(GameState.Player.Hero.transform.position.z + Random.Range(-4f, 5f),-3f,3f);

							GameState.POOL.add_short_boost(quavevan.way_offroad_V3_by_X(GameState.cam_root.transform.position.x + 10f), true);
						}
					}

					// Outside the covsh window, the cabin snaps its lane to the hero's z (clamped
					// ±2.5) whenever they differ by more than 1.25.
					if ((covsh == true)&&(try_hit_timer > 0.5f) && (try_hit_timer < 1f)) {} else
					{
						if (Mathf.Abs(s.z_coord - GameState.Player.Hero.transform.position.z) > 1.25f)
						{
							s.z_coord = Mathf.Clamp(GameState.Player.Hero.transform.position.z, -2.5f, 2.5f);	
						}
					}

					if (covsh == true)
					{

						// covsh slides out for t 0.3–0.5 (offset 0 to 0.2, so x -0.115 to 0.085
						// and y 0 to -0.6) and back for t 0.8–1 using 1 - t.
						if ((try_hit_timer > 0.3f) && (try_hit_timer < 0.5f))
						{
							float it = try_hit_timer - 0.3f;
							CB.covsh.transform.localPosition = new Vector3(-0.115f + it, -it * 3f ,0f);
						}

						if ((try_hit_timer > 0.8f) && (try_hit_timer < 1f))
						{
							float it = 1f - try_hit_timer;
							CB.covsh.transform.localPosition = new Vector3(-0.115f + it, -it * 3f ,0f);
						}
					}
				}

				// Without covsh the cycle restarts at 1, so the firing branch below is reached
				// only when covsh is on.
				if ((try_hit_timer == 1f) && (covsh == false)) {try_hit_timer = 0f;}

				if (try_hit_timer == 1f)
				{

					// Firing needs the hero within 7 units past the part, the camera at 180, and
					// camera_ang2 within about 2.6 degrees of it (cos > 0.999).
					if ((GameState.Player.Hero.transform.position.x < cur_train_prt.transform.position.x + 7f) && (Mathf.Cos((GameState.cam_root_s.camera_ang - GameState.cam_root_s.camera_ang2) * Mathf.Deg2Rad) > 0.999f) && (GameState.cam_root_s.camera_ang == 180f))
					{
						s.z_coord = 0f;

						// Shots start only once the hero is more than 5.5 units past the cabin;
						// lane is centred meanwhile.
						if (cur_train_prt.transform.position.x + 5.5f < GameState.Player.Hero.transform.position.x) 
						{	
							if (train_attak_timer == 0f) 
							{
								GameState.PhotoCam.prepare_shot("train_cabin");

								fire_offset = new Vector3(0f,0f, GameState.Player.Hero.transform.position.z);

								fire_type = Random.Range(0,3);
							}
							float last_att = train_attak_timer;
							train_attak_timer = Mathf.Clamp01(train_attak_timer + Time.deltaTime * train_attak_speed);

							// Volleys are 0.29 of the timer, with 0.23 of firing each. fire_count
							// 1 jumps to cooldown after 0.23, fire_count 2 after 0.52, and 3 runs
							// to 0.85, about three volleys.
							if (train_attak_timer < 0.85f)
							{
								if ((fire_count == 1) && (train_attak_timer > 0.23f)) {train_attak_timer = 0.85f;}
								if ((fire_count == 2) && (train_attak_timer > 0.52f)) {train_attak_timer = 0.85f;}
							}

							// The jump to 0.85 is caught here too, so stop_fire plays once per
							// attack.
							if ((last_att < 0.85f) && (train_attak_timer >= 0.85f)) 
							{
								GameState.Audio.play(GameState.Audio.TRAIN.stop_fire);
							}

							if (train_attak_timer < 0.85f) 
							{
								train_shot_timer = Mathf.Clamp01(train_shot_timer + Time.deltaTime * train_shot_speed);

								Vector3 targ_pos = cur_train_prt.transform.position + fire_offset;


								// Position within the current volley: below 0.23 the guns fire;
								// 0.23–0.29 is a pause where a new type and aim are chosen.
								float iter = Mathf.Repeat(train_attak_timer, 0.29f);

								if ((iter > 0.23f) && (train_attak_timer < 0.8f)) {fire_type = Random.Range(0,3); fire_offset = new Vector3(0f,0f, GameState.Player.Hero.transform.position.z);}

								if (fire_type == 0)
								{
									// Type 0 drifts the aim 2 units beyond the hero's side (the
									// clamp is ±2 for |z| ≥ 0.002) and sweeps forward from 3 to
									// about 7 units ahead.
									fire_offset = Vector3.Lerp(fire_offset, new Vector3(0f,0f, GameState.Player.Hero.transform.position.z + Mathf.Clamp(GameState.Player.Hero.transform.position.z * 1000f,-2f,2f)), Time.deltaTime * 0.35f);

									if (iter < 0.23f)
									{
										CB.fire[0].emissionRate = 15;
										CB.fire[2].GetComponent<ParticleSystem>().emissionRate = 15;
									}

									targ_pos = cur_train_prt.transform.position  + fire_offset + new Vector3(Mathf.Clamp(3f + iter * 17.5f, 0f ,10f),0f,0f);
								}

								if (fire_type == 1)
								{
									// Type 1 tracks the hero slowly, fires all three nozzles and
									// sweeps to 8.75 ahead (3 + 0.23 * 25); the pause re-centres
									// on the hero.
									fire_offset = Vector3.Lerp(fire_offset, new Vector3(0f, 0f, GameState.Player.Hero.transform.position.z), Time.deltaTime * 0.25f);

									if (iter < 0.23f)
									{
										CB.fire[0].emissionRate = 15;
										CB.fire[1].emissionRate = 15;
										CB.fire[2].emissionRate = 15;
									} else
									{
										fire_offset = new Vector3(0f, 0f, GameState.Player.Hero.transform.position.z);
									}


									targ_pos = cur_train_prt.transform.position + fire_offset + new Vector3(Mathf.Clamp(3f + iter * 25f, 0f ,10f),0f,0f);
								}

								if (fire_type == 2)
								{
									// Type 2 adds a sine wobble to the aim and jitters it by up to
									// ±1 during the pause.
									fire_offset = Vector3.Lerp(fire_offset, new Vector3(0f, 0f, GameState.Player.Hero.transform.position.z + Mathf.Sin(Time.time * 3f)), Time.deltaTime * 0.5f);

									if (iter < 0.23f)
									{
										CB.fire[1].emissionRate = 15;
									} else
									{
										fire_offset = new Vector3(0f, 0f, GameState.Player.Hero.transform.position.z + Random.Range(-1f,1f));
									}

									targ_pos = cur_train_prt.transform.position + fire_offset + new Vector3(Mathf.Clamp(3f + iter * 17.5f, 0f ,10f),0f,0f);
								}


								// Every 0.08 s while firing: two holes 4 apart for type 0, three
								// holes 3 apart for type 1, one for type 2.
								if (train_shot_timer == 1f) 
								{
									if ((fire_type == 0) && (iter < 0.23f)) 
									{
										GameState.Audio.play_rnd(GameState.Audio.FX.shot_missing);
										GameState.POOL.add_train_bullet_holes(targ_pos + new Vector3(0f,0f,-2f));
										GameState.POOL.add_train_bullet_holes(targ_pos + new Vector3(0f,0f,2f));
									}

									if ((fire_type == 1) && (iter < 0.23f)) 
									{
										GameState.Audio.play_rnd(GameState.Audio.FX.shot_missing);
										GameState.POOL.add_train_bullet_holes(targ_pos + new Vector3(0f,0f,-3f));
										GameState.POOL.add_train_bullet_holes(targ_pos + new Vector3(0f,0f,0f));
										GameState.POOL.add_train_bullet_holes(targ_pos + new Vector3(0f,0f,3f));
									}

									if ((fire_type == 2) && (iter < 0.23f)) 
									{
										GameState.Audio.play_rnd(GameState.Audio.FX.shot_missing);
										GameState.POOL.add_train_bullet_holes(targ_pos);
									}

									train_shot_timer = 0f;
								}

							}

							// Cooldown: smoke from the nozzles the current fire_type used.
							if (train_attak_timer > 0.85f)
							{
								fire_offset = Vector3.zero;

								if ((fire_type == 0)||(fire_type == 1))
								{
									CB.smoke[0].emissionRate = 10f;
								}
								if ((fire_type == 1)||(fire_type == 2))
								{
									CB.smoke[1].emissionRate = 10f;
								}
								if ((fire_type == 0)||(fire_type == 1))
								{
									CB.smoke[2].emissionRate = 10f;
								}								

							}
						}

						// A finished attack resets both timers, so the next cycle starts from the
						// approach phase.
						if (train_attak_timer == 1f) {train_attak_timer = 0f; try_hit_timer = 0f;}
					}
				}
			}
		}
	}

	/// <summary>
	/// Eyes live under cabin child (5)(1). Detaching a child shifts the rest down, so each pass
	/// handles child 0 of the count taken at the start. With rnd, each pass detaches with 50%
	/// chance (0–4 of 0–9).
	/// </summary>
	public void eyes_off(bool rnd = true)
	{
		Transform eyes = Train[0].transform.GetChild(5).GetChild(1); 

		int eye_chlds = eyes.childCount;

		if (eye_chlds > 0)
		{

			for (int n = 0; n < eye_chlds; n++)
			{

				if ((rnd == false) || ((rnd == true) && (Random.Range(0,10) < 5)))
				{
					eyes.GetChild(0).transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
					eyes.GetChild(0).transform.parent = null;
				}

			}

		}
	}


	/// <summary>
	/// Runs every frame via Update; does nothing until Build_new_train has filled Train.
	/// </summary>
	private void control_train()
	{
		if (Train.Count > 0)
		{
			control_cabin_effects();

			float t_length = Train.Count * part_length;

			if (GameState.Player.Hero)
			{
				if (cur_life > 0)
				{
					if (cur_train_prt)
					{
						// bias is where the hero should sit relative to the part. speed_need = 5.5
						// + clamp(heroX - (partX + bias), ±5.5), so it ranges 0–11; e.g. hero 3
						// past the cabin with bias 4 gives 4.5.
						GameObject content = cur_train_prt.GetComponent<mt05_base>().content;

						float bias = 0f;

						if ((Train.Count > 0)&&(cur_train_prt == Train[0])&&(cur_life > 0))
						{
							bias = 4f;
							if (try_hit_timer == 1f) {bias = 6f;}

							// With cabin content child 11 active and the camera at 180, bias steps
							// through 8, -2 and 6 during the covsh phases; at other camera angles
							// it is 15.
							if (content.transform.GetChild(11).gameObject.activeSelf == true)
							{
								if (GameState.cam_root_s.camera_ang == 180f) 
								{

									if ((try_hit_timer > 0.4f) && (try_hit_timer < 0.6f))
									{
										bias = 8f;	
									}

									if ((try_hit_timer > 0.6f) && (try_hit_timer < 0.8f))
									{
										bias = -2f;	
									}

									if ((try_hit_timer > 0.8f) && (try_hit_timer < 1f))
									{
										bias = 6f;	
									}
								} else {bias = 15f;}

							}
						}

						if (content && (content.name.Replace("(Clone)","") == "part_tower")) {bias = 1f;}

						Train[0].transform.GetComponent<mt05_base>().speed_need = 5.5f + Mathf.Clamp(GameState.Player.Hero.transform.position.x - (cur_train_prt.transform.position.x + bias), -5.5f, 5.5f);

						if ((GameState.Player.Hero_biker.biker_do != biker._biker_do.ride_bike) || (GameState.Player.Hero_bike.parachute != null) || (GameState.Player.Hero.activeSelf == false))
						{
							Train[0].transform.GetComponent<mt05_base>().speed_need = 0f;	
						}

						// The part is dropped when the hero is off the bike or falls behind by
						// more than 0.75 of a part length; the cabin is never dropped.
						if (((cur_train_prt != null)&&(GameState.Player.Hero_biker.biker_do != biker._biker_do.ride_bike)) || (cur_train_prt.transform.position.x - part_length * 0.75f > GameState.Player.Hero.transform.position.x))
						{
							if (cur_train_prt != Train[0]) {cur_train_prt = null;}
						}
					} else
					{
						GameState.PhotoCam.prepare_shot("train_side");

						if ((Train.Count > 0) && (GameState.Player.Hero_biker.biker_do == biker._biker_do.ride_bike))
						{
							// Scans from the rear for the first unfinished part and picks it only
							// if the hero has passed its rear half; either way the scan stops
							// there.
							for (int n = Train.Count-1; n > -1; n--)
							{
								if (quavevan.GO_in_list(old_train_prts, Train[n]) == false)
								{
									if (Train[n].transform.position.x - part_length * 0.5f < GameState.Player.Hero.transform.position.x) {cur_train_prt = Train[n];}
									break;
								}
							}

						}

						// While no part is engaged the train holds at least 2.5 speed.
						Train[0].transform.GetComponent<mt05_base>().speed_need = 2.5f;
						if (Train[0].transform.GetComponent<mt05_base>().speed < 2.5f) {Train[0].transform.GetComponent<mt05_base>().speed = 2.5f;}
					}	
				}

				// With the cabin dead the train crawls; once the hero is 8 units past it, the
				// train explodes, all bases are destroyed and the next mission starts.
				if (cur_life <= 0)
				{
					if (GameState.Player.Hero_bike.god_culldown < 0.1f) {GameState.Player.Hero_bike.god_culldown = 1f;}
					Train[0].transform.GetComponent<mt05_base>().speed_need = 1f;

					if (Train[0].transform.position.x + 8f < GameState.Player.Hero.transform.position.x)
					{
						GameState.Player.Hero_bike.god_culldown = 1f;

						eyes_off(false);

						GameState.cam_root.GetComponent<my_camera>().shake.phase = 1f;

						GameState.POOL.add_bang(Train[0].transform.position + new Vector3(3f,1.2f,1.8f), true, false);
						GameState.POOL.add_bang(Train[0].transform.position + new Vector3(3.5f,2f,0f), true, false);
						GameState.POOL.add_bang(Train[0].transform.position + new Vector3(2.75f,1f,-2f), true, false);
						GameState.POOL.add_bang(Train[0].transform.position + new Vector3(1.5f,1.75f,1.25f), true, false);
						GameState.POOL.add_bang(Train[0].transform.position + new Vector3(1f,1.25f,-1.5f), true, false);

						foreach (GameObject t in Train) {Object.Destroy(t);}

						cur_train_prt = null;

						GameState.Player.flight_checkpoint_timer = 0.5f;
						GameState.Player.check_checkpoint_type = player._CPtype.flight;


						GameState.Levels.meteor_wait_timer = 25f;
						GameState.MenuUi.close_elements(GameState.MenuUi.elements.ene_lifes);
						GameState.Levels.next_mission(false);
					}
				}



				if (GameState.Player.Hero_biker.biker_do != biker._biker_do.ride_bike)
				{
					tramplin_null();
				}




				if (cur_train_prt && (cur_life > 0))
				{

					// Content is matched by prefab name after stripping "(Clone)".
					GameObject content = cur_train_prt.GetComponent<mt05_base>().content;

					if ((content)&&(cur_life <= 0)) {control_cabin();}

					if ((content)&&(cur_life > 0))
					{
						mt05_base s = cur_train_prt.transform.GetComponent<mt05_base>();


						if ((content.name.Replace("(Clone)","") == "part_cabin")&&(cur_train_prt))
						{
							control_cabin();
						}

						// A prison is finished once fewer than four children remain under its
						// content; a tower once content child 1 is inactive.
						if ((content.name.Replace("(Clone)","") == "part_prison")&&(cur_train_prt)&&(content.transform.childCount < 4))
						{
							if (tramplin != null) {tramplin.SetActive(false); tramplin = null;}

							old_train_prts.Add(cur_train_prt);
							cur_train_prt = null;
						}

						if ((content.name.Replace("(Clone)","") == "part_tower")&&(cur_train_prt)&&(content.transform.GetChild(1).gameObject.activeSelf == false))
						{
							if (tramplin != null) {tramplin.SetActive(false); tramplin = null;}

							old_train_prts.Add(cur_train_prt);
							cur_train_prt = null;
						}


						// Gas: a low hero (y < 1.8) beyond 3 units of z on the side the wagon sits
						// crashes into it.
						if ((content.name.Replace("(Clone)","") == "part_gaz")&&(cur_train_prt))
						{
							if (GameState.Player.Hero_bike.crashed() == false) 
							{
								if (GameState.Player.Hero.transform.position.y < 1.8f)
								{
									if (content.transform.position.z < 0f) 
									{
										if (GameState.Player.Hero.transform.position.z < -3f)
										{
											GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
											GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position);
										}
									} else
									{
										if (GameState.Player.Hero.transform.position.z > 3f)
										{
											GameState.Player.Hero_bike.crash(GameState.Player.Hero_bike.bike_velocity);
											GameState.POOL.add_hit_obstacle(GameState.Player.HeroBikeT.position);
										}
									}
								}
							}

							if (content.transform.GetChild(1).gameObject.activeSelf == false)
							{
								if (tramplin != null) {tramplin.SetActive(false); tramplin = null;}

								old_train_prts.Add(cur_train_prt);
								cur_train_prt = null;
							}

							if (tramplin == null) 
							{

								// A ramp is placed 14 ahead, mirrored in z at 0.7 of the lane and
								// yawed up to 45 degrees, only when the preceding part is not gas;
								// later gas wagons in a run are passed over.
								if (GameState.Player.Hero_biker.biker_do == biker._biker_do.ride_bike)
								{
									if ((content.transform.GetChild(1).gameObject.activeSelf == true)&&(content.GetComponent<mt05_gaz>().to_bang == 0f))
									{
										bool f = false;
										if (cur_train_prt == Train[1]) {f = true;}



										bool f_left = false;
										bool f_right = false;

										int targ_index = Train.IndexOf(cur_train_prt);

										if ((targ_index > 0)&&(Train[targ_index-1].GetComponent<mt05_base>().content.name.Replace("(Clone)","") != "part_gaz")) {f_left = true;}


										if (((targ_index+1 < Train.Count)&&(Train[targ_index+1].GetComponent<mt05_base>().content.name.Replace("(Clone)","") != "part_gaz"))||(targ_index+1 >= Train.Count)) {f_right = true;}


										float trmp_dist = 14f;

										tramplin_null();

										if ((f_left == true)) {tramplin = GameState.POOL.add_tramplin_x150(new Vector3(GameState.Player.Hero.transform.position.x + trmp_dist,(GameState.Levels.cur_zone_type == levels.zones_types.river)? -0.3f : 0f, -s.z_coord * 0.7f), Mathf.Clamp(s.z_coord, -1f, 1f) * -45f);}	

										if (tramplin == null) 
										{							
											old_train_prts.Add(cur_train_prt);
											cur_train_prt = null;
										}

									} else
									{
										if (tramplin != null) 
										{
											tramplin.SetActive(false); 
											tramplin = null;
										}

										old_train_prts.Add(cur_train_prt);
										cur_train_prt = null;
									}
								}
							} else
							{

								// The one-time help message is saved, so it shows only once, when
								// the bike is within 15 units of the ramp.
								if (!GameState.Player.help.train_gaz_help)
								{
									if ((tramplin.transform.position.x - 15f < GameState.Player.HeroBikeT.position.x))
									{
										GameState.Player.help.train_gaz_help = true;
										GameState.SaveLoad.save_help();
										GameState.MenuUi.call_plane_girl_str("kiwi_mt05_gas_help", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.passion);
										GameState.MenuUi.slomo_timer = 2f;
	
										GameState.POOL.get_help_arrow(cur_train_prt.transform.position, new Vector3(0.35f, 2f,0f), cur_train_prt.transform);
									}								
								}


								if (((tramplin.transform.position.x + 1f < cur_train_prt.transform.position.x)))
								{		
									if (content.transform.GetChild(1).GetChild(0).gameObject.activeSelf == false)
									{
										// Valve contact is a bike hit ray (back or front) touching
										// content child 1; it starts switch_off at 0.01.
										if ((GameState.Player.Hero_bike.hit_B.transform &&(GameState.Player.Hero_bike.hit_B.transform == content.transform.GetChild(1)))||
											((GameState.Player.Hero_bike.hit_F.transform &&(GameState.Player.Hero_bike.hit_F.transform == content.transform.GetChild(1)))))
										{
											if (content.GetComponent<mt05_gaz>().switch_off == 0f)
											{
												content.GetComponent<mt05_gaz>().switch_off = 0.01f;
											}
										}
									}


									// Once the wagon is back in its lane, more than 10 units past
									// the ramp, and switch_off was never started, it is abandoned.
									if (Mathf.Abs(cur_train_prt.GetComponent<mt05_base>().z_coord - cur_train_prt.transform.position.z) < 0.5f)
									{
										if (tramplin.transform.position.x + 10f < cur_train_prt.transform.position.x)
										{
											if (content.GetComponent<mt05_gaz>().switch_off == 0f)
											{
												tramplin_null();		
												old_train_prts.Add(cur_train_prt);
												cur_train_prt = null;
											}
										}
									}
								}
							}


							if ((cur_train_prt != null)&&(content.GetComponent<mt05_gaz>().switch_off > 0f)) 
							{
								if ((GameState.Player.Hero_bike.hit_B.transform &&(GameState.Player.Hero_bike.hit_B.transform == content.transform.GetChild(1)))||
									((GameState.Player.Hero_bike.hit_F.transform &&(GameState.Player.Hero_bike.hit_F.transform == content.transform.GetChild(1)))))
								{									
									if ((content.GetComponent<mt05_gaz>().to_bang == 0f)&&(content.GetComponent<mt05_gaz>().switch_off < 1f))
									{
										// While contact lasts, switch_off fills at 3.5 per second
										// (about 0.29 s). Losing contact sets unscrew to 0.5, so
										// the next sound comes sooner.
										content.GetComponent<mt05_gaz>().switch_off = Mathf.Clamp01(content.GetComponent<mt05_gaz>().switch_off + Time.deltaTime * 3.5f);

										unscrew = unscrew + Time.deltaTime * 3f;

										if (unscrew > 1f)
										{
											unscrew = 0f;
											GameState.Audio.play(GameState.Audio.TRAIN.unscrew);
										}
									}
								} else {unscrew = 0.5f;}


								// At full switch_off the wagon is uncoupled and stops. The bike is
								// slowed only while Tparent is still set, which is once. The part
								// finishes when the hero is 2 units past it.
								if (content.GetComponent<mt05_gaz>().switch_off == 1f)
								{
									if (cur_train_prt.GetComponent<mt05_base>().Tparent)
									{
										GameState.Player.Hero_bike.speed_UP = -0.75f;										
									}

									cur_train_prt.GetComponent<mt05_base>().Tparent = null;	
									cur_train_prt.GetComponent<mt05_base>().speed_need = 0f;
									if (GameState.Player.Hero.transform.position.x - 2f > content.transform.position.x)
									{
										tramplin_null();
										old_train_prts.Add(cur_train_prt);
										cur_train_prt = null;											
									}
								}
							}
						}


						if ((content.name.Replace("(Clone)","") == "part_container")&&(cur_train_prt))
						{
							if (content.transform.GetChild(1).gameObject.activeSelf == true) 
							{
								if (contain_timer == 0f)
								{
									// Side from the sign of hero-to-part z (±1 for a gap of 0.01
									// or more), giving a ±90 degree marker at z ±3.15, 8 units
									// ahead, on the first frame only.
									float ang = Mathf.Clamp((GameState.Player.Hero.transform.position.z - cur_train_prt.transform.position.z) * 100f, -1f, 1f) * 90f;

									GameState.POOL.add_bomb_drop_place(new Vector3(GameState.Player.Hero.transform.position.x + 8f, 0f, ang*0.035f), ang);	
								}

								// The container phase lasts 2 s, or ends at once when content
								// child 1 is inactive.
								contain_timer = Mathf.Clamp01(contain_timer + Time.deltaTime * 0.5f);
							} else
							{
								contain_timer = 1f;
							}

							if (contain_timer == 1f)
							{
								tramplin_null();		
								old_train_prts.Add(cur_train_prt);
								cur_train_prt = null;

								contain_timer = 0f;
							}

						} else 
						{
							contain_timer = 0f;
						}

					}

				}



				// If the hero drops more than a train length plus 15 behind the cabin, the train
				// stops and every part's lane resets to the road lane.
				if ((GameState.Player.Hero.transform.position.x + t_length + 15f < Train[0].transform.position.x)&&(cur_life > 0))
				{

					Train[0].transform.GetComponent<mt05_base>().speed_need = 0f;
					Train[0].transform.GetComponent<mt05_base>().speed = 0f;

					float road_bias = 2.5f;
					if (GameState.cam_root_s.camera_ang == 90f)
					{
						road_bias *= -1f;
					}

					foreach (GameObject t in Train)
					{
						t.transform.GetComponent<mt05_base>().z_coord = road_bias;
						Train[0].transform.position = new Vector3(Train[0].transform.position.x,Train[0].transform.position.y,road_bias);
					}



				}


			}

		}
	}
	private float contain_timer;
	/// <summary>
	/// Releases the ramp reference, hiding it only if it is more than 12 units from the hero in x.
	/// </summary>
	private void tramplin_null()
	{
		if (tramplin != null) {

			if (Mathf.Abs(tramplin.transform.position.x - GameState.Player.Hero.transform.position.x) > 12f)
			{
				tramplin.SetActive(false);
			}

			tramplin = null;
		}
	}

	/// <summary>
	/// Hides a ramp still held when this component is destroyed.
	/// </summary>
	void OnDestroy()
	{
		if (tramplin != null) 
		{
			tramplin.SetActive(false);
		}
	}


    void Update() 
	{
		control_train();
		cabin_hit_garbage();

		if ((GameState.cam_root_s.camera_ang == 180f)&&(GameState.Player)&&(GameState.Player.HeroBikeT)&&(Train.Count > 0)&&(Train[0]))
		{
			if (((Train[0].transform.position.x + 11f > GameState.Player.HeroBikeT.position.x) && (GameState.MenuUi.pause == false)) && (GameState.MenuUi.elements.dead[1].gameObject.activeSelf == false))
			{
				// Element 0 shows whether the cabin is alive; elements 1–3 each show one life.
				// Each life newly switched off calls press_this on element 0.
				if (cur_life > 0) {GameState.MenuUi.elements.ene_lifes[0].gameObject.SetActive(true); GameState.MenuUi.elements.ene_lifes[0].status = true;} else {GameState.MenuUi.elements.ene_lifes[0].status = false;}

				for (int n = 1; n < 4; n++)
				{
					if (n > cur_life)
					{
						if (GameState.MenuUi.elements.ene_lifes[n].status == true) {GameState.MenuUi.elements.ene_lifes[0].press_this();}
						GameState.MenuUi.elements.ene_lifes[n].status = false;
					} else
					{
						GameState.MenuUi.elements.ene_lifes[n].gameObject.SetActive(true);
						GameState.MenuUi.elements.ene_lifes[n].status = true;
					}

				}
			}
		}

		if (GameState.cam_root)
		{
			// Queues one ground segment whenever the build frontier minus the update offset falls
			// behind the camera and the load queue is empty.
			if ((GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x) && (GameState.Levels.Load_List.Count == 0))
			{


				// While the hero is at a living covsh cabin and the camera is not at 180, a left
				// or right turn is queued once. Up to three short boosts drop at camera x +9, +15
				// and +21 if they fall before the frontier.
				if ((Train.Count > 0)&&(cur_train_prt == Train[0])&&(cur_life > 0)&&(covsh == true) && (GameState.cam_root_s.camera_ang != 180f))
				{
					if (covsh_turn == false)
					{
						covsh_turn = true;
						for (int n = 1; n < 4; n++)
						{
							float cut_x = GameState.cam_root.transform.position.x + 3f + n * 6; 

							if (cut_x < GameState.Levels.ground_build_x)
							{
								GameState.POOL.add_short_boost(new Vector3(cut_x, 0f, Random.Range(-3f, 3f)), false);	
							}
						}


						if (GameState.cam_root_s.camera_ang == 90f) {GameState.Levels.Load_List.Add(GR_land_turn_L);} else {GameState.Levels.Load_List.Add(GR_land_turn_R);}
					}
				} else {
					// Otherwise the walled variant is queued once the cabin is behind the hero,
					// and the no-wall segment before that.
					if ((Train.Count > 0) && (Train[0].transform.position.x < GameState.Player.Hero.transform.position.x))
					{
						GameState.Levels.Load_List.Add(GR_land);
					} else
					{
						GameState.Levels.Load_List.Add(GR_land_NOwalls);
					}
				}
			}
		}
    }
}
