/*
 * Builds a short obstacle course from pooled ramps, rocks, bridges, walls and pickups. Start picks
 * a layout from the decoded zone and sets how many ground pieces it spans. Update queues GR_land
 * until no pieces remain, then sets save_x and calls next_mission(false). Each pool_build_trick_GR
 * call runs the chosen builder and decrements grounds_count. Multi-piece builders therefore see
 * falling counts, and they use the shared last_pos, side and mode to continue where the previous
 * piece ended.
 */
using UnityEngine;

public class mt03_trick : MonoBehaviour {
	public GameObject GR_land;
	public enum _start_angle {deg0, deg90, deg180, deg270, random};
	public _start_angle start_cam_angle;
	float start_build;
	int grounds_count = 1;
	int rivers;
	int ground_decals;
	int tramplins100, tramplins150;
	public float save_x;
	public enum _trick_type {test, top_drift, tramplins_01, tramplins_02, tramplins_03, bridge_01, beat_wall}
	public _trick_type trick_type;
	int side;
	int mode;
	Vector3 last_pos = new Vector3();
	void Start() {
		int zone = quavevan.decod(GameState.Player.current_zone);
		// Zone 1 picks between two layouts, zones 2 and 3 among three, and higher zones among
		// four. Below 1, the inspector's trick_type is kept.
		if (zone == 1) {
			int rnd_type = Random.Range(0, 2);
			if (rnd_type == 0) trick_type = _trick_type.bridge_01;
			if (rnd_type == 1) trick_type = _trick_type.tramplins_03;
		}
		if (zone == 2 || zone == 3) {
			int rnd_type = Random.Range(0, 3);
			if (rnd_type == 0) trick_type = _trick_type.tramplins_03;
			if (rnd_type == 1) trick_type = _trick_type.tramplins_02;
			if (rnd_type == 2) trick_type = _trick_type.bridge_01;
		}
		if (zone > 3) {
			int rnd_type = Random.Range(0, 4);
			if (rnd_type == 0) trick_type = _trick_type.tramplins_03;
			if (rnd_type == 1) trick_type = _trick_type.tramplins_02;
			if (rnd_type == 2) trick_type = _trick_type.tramplins_01;
			if (rnd_type == 3) trick_type = _trick_type.bridge_01;
		}
		// These counts must match the grounds_count branches inside each builder. Single-piece
		// layouts use 1.
		grounds_count = 1;
		if (trick_type == _trick_type.beat_wall) grounds_count = 1;
		if (trick_type == _trick_type.tramplins_01) grounds_count = 3;
		if (trick_type == _trick_type.tramplins_02) grounds_count = 2;
		if (trick_type == _trick_type.tramplins_03) grounds_count = 2;
		if (trick_type == _trick_type.bridge_01) grounds_count = 2;
		if (trick_type == _trick_type.top_drift) grounds_count = 1;
		if (!GameState.Levels.last_mission) {
			GameState.Levels.clear_levels();
			float start_angle = Random.Range(0, 4) * 90 ;
			if (start_cam_angle != _start_angle.random) start_angle = int.Parse(start_cam_angle.ToString().Replace("deg", string.Empty));
			GameState.cam_root_s.cam_2_angle(start_angle);
		}
	}
	void Update() {
		if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x && GameState.Levels.Load_List.Count == 0) {
			if (grounds_count > 0) {
				GameState.Levels.Load_List.Add(GR_land);
			}
			else {
				save_x = GameState.Levels.ground_build_x - 2;
				GameState.Levels.next_mission(false);
			}
		}
	}


	void build_test() {
	}
	void build_top_drift() {
		GameState.Levels.water_border_new = 4.5f;
		// z is 1 or 2 with a random sign, and side is its sign, so the ramp is angled ±45° toward
		// it.
		last_pos = new Vector3(GameState.Levels.ground_build_x - 12f, 0f, Random.Range(1, 3) * (Random.Range(0, 2)*2-1));
		side = (int)Mathf.Sign ((float)last_pos.z);
		GameState.POOL.add_tramplin_x100(last_pos, side * 45);
		last_pos += new Vector3(5, 0f, side * -4f);
		GameState.POOL.add_rock(last_pos, 0.9f, 1f);
		// After the -4·side shift, the sign of z always flips: 2 becomes -2 and 1 becomes -3. The
		// second ramp therefore faces the other way.
		side = (int)Mathf.Sign ((float)last_pos.z);
		GameState.POOL.add_tramplin_x100(last_pos + new Vector3(1.5f, 1, side * -0.5f), side * 45);
		GameState.POOL.add_rock(last_pos + new Vector3(-0.5f, 0f, -side * 2.5f), 0.4f, 2f);
		last_pos += new Vector3(4.5f, 0f, side * -4.5f);
		GameState.POOL.add_rock(last_pos, 0.4f, 2f);
		bonus_to_pos(last_pos + new Vector3(0f, 2f, 0f));
	}
	void build_bridge_01() {
		GameState.Levels.water_border_new = 4.5f;
		// First of two pieces. mode stays 1 when the camera angle is 0 or 180; otherwise it is a
		// coin flip.
		if (grounds_count == 2) {
			save_x = GameState.Levels.ground_build_x - 17f;
			mode = 1;
			if(GameState.cam_root_s.camera_ang != 0f & GameState.cam_root_s.camera_ang != 180f) mode = Random.Range(0, 2);
			if (mode == 0) {
				side = (Random.Range(0, 2)*2- 1);
				// With side 1, last_pos starts at z -2 and the ramp sits at z 1.75, angled +45°.
				last_pos = new Vector3(GameState.Levels.ground_build_x - 6.5f, 0f, -side * 2f);
				GameState.POOL.add_tramplin_x100(last_pos + new Vector3(0f, 0f, side * 3.75f), side * 45);
				last_pos += new Vector3(3.75f, 0f, 0f);
				GameState.POOL.add_rock(last_pos, 0.75f, 1.5f);
				last_pos += new Vector3(1.5f, 0f, 0f);
				GameState.POOL.add_rock(last_pos + new Vector3(0f, 0f, 0.5f), 0.5f, 1.5f);
				GameState.POOL.add_rock(last_pos + new Vector3(0f, 0f, -0.5f), 0.5f, 1.5f);
			}
			if (mode == 1) {
				side = (Random.Range(0, 2)*2- 1);
				last_pos = new Vector3(GameState.Levels.ground_build_x - 6.5f, 0f, 0f);
				GameState.POOL.add_tramplin_x100(last_pos, side * 45);
				// Mode 1 ramps from the centre line and lands on a rock at z = -3.7·side.
				last_pos += new Vector3(3.75f, 0, side * -1.5f + side * -2.2f);
				GameState.POOL.add_rock(last_pos, 0.85f, 1.5f);
			}

		}
		if (grounds_count == 1) {
			if (mode == 0) {
				last_pos += new Vector3(4.7f, 0f, 0f);
				GameState.POOL.add_bridge(last_pos + new Vector3(0f, 1.75f, 0f), 0);
				last_pos += new Vector3(4.7f, 0f, 0f);
				GameState.POOL.add_rock(last_pos + new Vector3(0f, 0f, 0.5f), 0.5f, 1.5f);
				GameState.POOL.add_rock(last_pos + new Vector3(0f, 0f, -0.5f), 0.5f, 1.5f);
				last_pos += new Vector3(0.5f, 0f, 0f);
				GameState.POOL.add_rock(last_pos, 0.5f, 1.5f);
				bonus_to_pos(last_pos + new Vector3(0.5f, 1.5f, 0f));
			}
			if (mode == 1) {
				last_pos += new Vector3(2f, 0f, 0f);
				GameState.POOL.add_rock(last_pos, 0.85f, 1.5f);
				// The bridge returns to the centre line at -45·side. The next rock is mirrored to
				// +3.7·side.
				last_pos = new Vector3(last_pos.x + 4.25f, 0f, 0f);
				GameState.POOL.add_bridge(last_pos + new Vector3(0f, 1.75f, 0f), side * -45);
				last_pos += new Vector3(4.25f, 0, -(side * -1.5f + side * -2.2f));
				GameState.POOL.add_rock(last_pos, 0.85f, 1.5f);
				bonus_to_pos(last_pos + new Vector3(0.75f, 1.5f, side * -0.5f));
			}
		}
	}
	void build_tramplins_03() {
		GameState.Levels.water_border_new = 4.5f;
		if (grounds_count == 2) {
			save_x = GameState.Levels.ground_build_x - 17f;
			last_pos = new Vector3(GameState.Levels.ground_build_x - 5f, 0f, Random.Range(1, 3) * (Random.Range(0, 2)*2-1));
			side = (int)Mathf.Sign ((float)last_pos.z);
			GameState.POOL.add_tramplin_x100(last_pos, side * 45);
			last_pos += new Vector3(3.25f, 0, side * -3.25f);
GameState.POOL.add_rock(last_pos,0.5f,1.5f);
		}
		if (grounds_count == 1) {
			int rock_count = Random.Range(2, 5);
			// Four rocks step 1.5 along x with z jitter of -0.5, 0 or 0.5, kept within ±3.
			for (int i = 0; i < 4; i++) {
				last_pos += new Vector3(1.5f, 0f, Random.Range(-1, 2) * 0.5f);
				clamp_lastpos(3f);
				GameState.POOL.add_rock(last_pos,0.5f,1.5f);
			}
			bonus_to_pos(last_pos + new Vector3(0, 1.5f, 0));
		}
	}
	void build_tramplins_02() {
		GameState.Levels.water_border_new = 4.5f;
		if (grounds_count == 2) {
			save_x = GameState.Levels.ground_build_x - 17f;
			last_pos = new Vector3(GameState.Levels.ground_build_x - 5f, 0f, Random.Range(1, 3) * (Random.Range(0, 2)*2-1));
			side = (int)Mathf.Sign ((float)last_pos.z);
			GameState.POOL.add_tramplin_x100(last_pos, side * 45);
			last_pos += new Vector3(4.5f, 0, side * -3.75f);
			GameState.POOL.add_rock(last_pos, 1f, 1f);
			// side is recomputed from the landing rock. For example, a start at z 2 lands at
			// -1.75, side becomes -1, and the second ramp sits at z -0.75, angled -45°.
			side = (int)Mathf.Sign ((float)last_pos.z);
			GameState.POOL.add_tramplin_x100(last_pos + new Vector3(2f, 1, side * -1f), side * 45);
		}
		if (grounds_count == 1) {
			save_x = GameState.Levels.ground_build_x - 2f;
			// Final piece: it lands 5 ahead and 4 across, then ends with either two small rocks
			// and a bonus 2.05 up or one larger rock with its bonus offset 1 along x.
			last_pos += new Vector3(5f, 0f, side * -4f);
			GameState.POOL.add_rock(last_pos, 0.5f, 2f);
			if (Random.Range(0, 2) == 0) {
				for (int i = 0; i < 2; i++) {
					last_pos += new Vector3(1.5f, 0f, Random.Range(-1, 2) * 0.5f);
					clamp_lastpos(3f);
					GameState.POOL.add_rock(last_pos, 0.5f, 2f);
				}
				bonus_to_pos(last_pos + new Vector3(0, 2.05f, 0));
			}
			else {
				last_pos += new Vector3(3f, 0f, Random.Range(-1, 2));
				clamp_lastpos(3f);
				GameState.POOL.add_rock(last_pos, 1f, 1f);
				bonus_to_pos(last_pos + new Vector3(1f, 1.05f, 0));
			}
		}
	}
	void build_tramplins_01() {
		GameState.Levels.water_border_new = 4.5f;
		// Opening piece: either a wide start (z ±1 or ±2, rock 4.5 ahead) or a tight one (z ±1,
		// rock 2.2 ahead and across).
		if (grounds_count == 3) {
			save_x = GameState.Levels.ground_build_x - 17f;
			if (Random.Range(0, 2) == 0) {
				last_pos = new Vector3(GameState.Levels.ground_build_x - 5f, 0f, Random.Range(1, 3) * (Random.Range(0, 2)*2-1));
				side = (int)Mathf.Sign ((float)last_pos.z);
				GameState.POOL.add_tramplin_x100(last_pos, side * 45);
				last_pos += new Vector3(4.5f, 0, side * -3.75f);
				GameState.POOL.add_rock(last_pos, 0.75f, 1.3f);
			}
			else {
				last_pos = new Vector3(GameState.Levels.ground_build_x - 5f, 0f, (Random.Range(0, 2)*2-1));
				side = (int)Mathf.Sign ((float)last_pos.z);
				GameState.POOL.add_tramplin_x100(last_pos, side * 45);
				last_pos += new Vector3(2.2f, 0, side * -2.2f);
				GameState.POOL.add_rock(last_pos, 0.85f, 1.3f);
			}
		}
		if (grounds_count == 2) {
			// Middle piece: one rock up to 3 sideways, then two optional rocks, each at even odds,
			// with z kept within ±4.
			last_pos += new Vector3(3f, 0, Random.Range(-3, 4));
			clamp_lastpos(4f);
			GameState.POOL.add_rock(last_pos, 0.75f, 1.3f);
			if (Random.Range(0, 2) == 0) {
				last_pos += new Vector3(1.6f, 0f, Random.Range(-1, 2) * 1.5f);
				clamp_lastpos(4f);
				GameState.POOL.add_rock(last_pos, 0.75f - Random.Range(0, 2) * 0.25f, 1.3f);
			}
			if (Random.Range(0, 2) == 0) {
				last_pos += new Vector3(1.6f, 0f, Random.Range(-1, 2) * 1.5f);
				clamp_lastpos(4f);
				GameState.POOL.add_rock(last_pos, 0.75f, 1.3f);
			}
			side = (int)Mathf.Sign ((float)last_pos.z);
			// The ramp is raised 1.3 onto whichever rock was placed last and faces that rock's
			// side.
			GameState.POOL.add_tramplin_x100(last_pos + new Vector3(1f, 1.3f, side * -0.5f), side * 45);
			if (Random.Range(0, 2) == 0) {
				last_pos += new Vector3(5f, 0, side * -4f);
				GameState.POOL.add_rock(last_pos, 0.5f, 2f);
			}
			else {
				last_pos += new Vector3(6f, 0, side * -4.5f);
				GameState.POOL.add_rock(last_pos, 0.7f, 1f);
			}
			last_pos += new Vector3(4f, 0, Random.Range(-2, 3));
			clamp_lastpos(4f);
			GameState.POOL.add_rock(last_pos, 1f, 1f);
			side = (int)Mathf.Sign ((float)last_pos.z);
			GameState.POOL.add_tramplin_x100(last_pos + new Vector3(2f, 1, side * -1f), side * 45);
		}
		if (grounds_count == 1) {
			save_x = GameState.Levels.ground_build_x - 2f;
			last_pos += new Vector3(5f, 0f, side * -4f);
			GameState.POOL.add_rock(last_pos, 0.5f, 2f);
			if (Random.Range(0, 2) == 0) {
				for (int i = 0; i < 2; i++) {
					last_pos += new Vector3(1.5f, 0f, Random.Range(-1, 2) * 0.5f);
					clamp_lastpos(3f);
					GameState.POOL.add_rock(last_pos, 0.5f, 2f);
				}
				bonus_to_pos(last_pos + new Vector3(0, 2.05f, 0));
			}
			else {
				last_pos += new Vector3(3f, 0f, Random.Range(-1, 2));
				clamp_lastpos(3f);
				GameState.POOL.add_rock(last_pos, 1f, 1f);
				bonus_to_pos(last_pos + new Vector3(1f, 1.05f, 0));
			}
		}
	}
	void build_beat_wall() {
		GameState.Levels.water_border_new = 4.5f;
		last_pos = new Vector3(GameState.Levels.ground_build_x - 14f, 0f, 0f);
		GameState.POOL.add_bomb_drop_place(last_pos, 0f);
		GameState.POOL.add_bomb_drop_place(last_pos - new Vector3(0f, 0f, 2.5f), 0f);
		GameState.POOL.add_bomb_drop_place(last_pos + new Vector3(0f, 0f, 2.5f), 0f);
		// side is the sign of the path's z at the built edge. The rocks go 3 or 4 units to the
		// opposite side.
		side = (int)Mathf.Sign (quavevan.way_V3_by_X(GameState.Levels.ground_build_x).z);
		last_pos += new Vector3(10f, 0f, Random.Range(3, 5) * -side);
		GameState.POOL.add_rock(last_pos, 0.5f, 1f);
		GameState.POOL.add_rock(last_pos + new Vector3(Random.Range(-2f, 2f), 0f, Random.Range(-1.5f, 1.5f)), 0.4f, 1.5f);
		// Seven walls span z -4.5 to 4.5. Mathf.Repeat(i, 2) gives 1 for odd i and 0 for even i,
		// negatives included, so alternate walls are staggered one unit along x.
		for (int i = -3; i < 4; i++) {
			GameState.POOL.add_wall(new Vector3(last_pos.x + Mathf.Repeat((float)i, 2f), 0f, i * 1.5f));
		}
	}
	/// <summary>
	/// Rolls 0 to 3. A weapon box needs roll 1, special_airbox not being the weapon box, the gun
	/// off and the gun upgrade owned. A megabomb box needs roll 2 and the matching checks. Roll 3
	/// gives a life below the maximum, otherwise a shield. Any other outcome gives a coin. Every
	/// box sets airbox_ground_culldown to 2.
	/// </summary>
	void bonus_to_pos(Vector3 pos) {
		int rndBonus = Random.Range(0, 4);
		if (rndBonus == 1 &&  (GameState.Levels.special_airbox != GameState.POOL.airbox.weapon) && !GameState.Player.Hero_biker.enable_gun && GameState.Player.upgrades.gun) {
			GameState.POOL.get_airbox(GameState.POOL.airbox.weapon, pos, true);
			GameState.Levels.airbox_ground_culldown = 2;
		}
		else if (rndBonus == 2 &&  (GameState.Levels.special_airbox != GameState.POOL.airbox.megabomb) && GameState.Player.upgrades.megabomb && !GameState.Player.upgrades.cur_megabomb) {
			GameState.POOL.get_airbox(GameState.POOL.airbox.megabomb, pos, true);
			GameState.Levels.airbox_ground_culldown = 2;
		}
		else if (rndBonus == 3) {
			if (GameState.Player.hero_lifes.Count < GameState.Player.hero_max_life) {
				GameState.POOL.get_airbox(GameState.POOL.airbox.life, pos, true);
			}
			else {
				GameState.POOL.get_airbox(GameState.POOL.airbox.shield, pos, true);
			}
			GameState.Levels.airbox_ground_culldown = 2;
		}
		else GameState.POOL.add_coin(pos, true);
	}
	void clamp_lastpos(float border) {
		last_pos = new Vector3(last_pos.x, last_pos.y, Mathf.Clamp(last_pos.z, -border, border));
	}
	/// <summary>
	/// grounds_count drops even for test, whose builder adds nothing.
	/// </summary>
	public void pool_build_trick_GR() {
		if (trick_type == _trick_type.test) build_test();
		if (trick_type == _trick_type.bridge_01) build_bridge_01();
		if (trick_type == _trick_type.tramplins_01) build_tramplins_01();
		if (trick_type == _trick_type.tramplins_02) build_tramplins_02();
		if (trick_type == _trick_type.tramplins_03) build_tramplins_03();
		if (trick_type == _trick_type.beat_wall) build_beat_wall();
		if (trick_type == _trick_type.top_drift) build_top_drift();

		grounds_count --;
	}
}
