using UnityEngine;

/// <summary>
/// The flight that ends a zone part: takeoff at the hangar, air pieces with airbombs (and in part 2
/// the boss plane), then landing at a hangar in the next part's zone. change_zone_progress: 0 built,
/// 1 takeoff, 2 in the air, 3 landing in the new zone. boss_crash counts up once the boss is down.
/// girl_dropped counts the girls lost by crashing in a bonus flight.
/// </summary>
public class mt10_flight : MonoBehaviour {

	public GameObject GR_take_off;
	public GameObject GR_in_air;
	public GameObject GR_landing;

	// Air pieces before the landing when no boss flies.
	public int air_length = 4;
	// Seconds the downed boss falls before it is gone.
	public float boss_fall_time = 3;

	public int change_zone_progress;
	public float boss_crash;
	public int girl_dropped;

	internal bool boss;
	internal bool bonus;
	int air_count;
	float boss_dist;
	bool boss_down;
	bool was_crashed;

	void Start () {
		// Part 2 ends with the plane boss, parts 1 and 3 with a simple flight.
		boss = GameState.Player.help.main_game && quavevan.decod(GameState.Player.current_zone_part) == 2;
		bonus = GameState.Levels.flight_bonus_mission;

		if (!GameState.Levels.last_mission) {
			GameState.Levels.clear_levels();
			GameState.cam_root_s.cam_2_angle(0);
		}

		// A flight start from the tavern has already built the takeoff hangar.
		if (GameState.Levels.last_mission && GameState.Levels.last_mission.GetComponent<mt00_tavern>() && GameState.Levels.start_from_flight) {
			change_zone_progress = 1;
		}
	}

	void Update () {
		if (GameState.Player.HeroBikeT) {
			bool in_air = GameState.Player.Hero_bike.Ttype == bike._Ttype.air;
			bool crashed = GameState.Player.Hero_bike.crashed();

			// The hangar has swapped the vehicle for a plane: the zone turns to air.
			if (change_zone_progress == 1 && in_air) {
				change_zone_progress = 2;
				GameState.Levels.switch_zone_type(levels.zones_types.air);
				if (boss) {
					GameState.ZoneLabels.print_plane_lable();
					boss_dist = 30;
					GameState.POOL.ene_plane.transform.position = GameState.Player.HeroBikeT.position + new Vector3(boss_dist, 0, 0);
					GameState.POOL.ene_plane.SetActive(true);
				}
			}

			if (bonus && change_zone_progress == 2 && in_air && crashed && !was_crashed) {
				GameState.POOL.add_falling_woman(GameState.Player.HeroBikeT.position);
			}
			was_crashed = crashed;

			if (boss && !boss_down && change_zone_progress == 2) {
				control_boss();
			}
		}

		if (GameState.Levels.ground_build_x - GameState.Levels.ground_update_offset < GameState.cam_root.transform.position.x && GameState.Levels.Load_List.Count == 0) {
			if (change_zone_progress == 0) {
				GameState.Levels.Load_List.Add(GR_take_off);
				change_zone_progress = 1;
			} else if (change_zone_progress == 3) {
				// The landing strip is built: once the hero rides it, the next part begins.
				if (GameState.Player.HeroBikeT && GameState.Player.Hero_bike.Ttype != bike._Ttype.air && !GameState.Player.Hero_bike.crashed()) {
					end_flight();
				}
			} else if (change_zone_progress == 2 && (boss ? boss_down : air_count >= air_length)) {
				// The next part's zone is switched in first, so the landing hangar holds its vehicle.
				GameState.Levels.switch_zone_type(GameState.Levels.zone_queue[(int)Mathf.Repeat((float)quavevan.get_zone_N(), 15f)]);
				GameState.Levels.Load_List.Add(GR_landing);
				change_zone_progress = 3;
			} else {
				// One bomb per air piece after the first, on the hero's line, about a piece ahead.
				if (change_zone_progress == 2 && air_count > 0 && GameState.Player.HeroBikeT) {
					GameState.POOL.add_airbomb(new Vector3(GameState.Levels.ground_build_x + 7.5f, 0, GameState.Player.HeroBikeT.position.z), 0);
					GameState.Audio.play(GameState.Audio.PLANE.ene_bomb_drop);
				}
				GameState.Levels.Load_List.Add(GR_in_air);
				air_count++;
			}
		}
	}

	/// <summary>
	/// The boss flies in from 30 ahead to 6 ahead of the hero (inside plane_enemy's 10-unit attack
	/// window), drifting to the hero's z. Once downed it falls back and down for boss_fall_time.
	/// </summary>
	void control_boss () {
		Transform P = GameState.POOL.ene_plane.transform;
		Vector3 H = GameState.Player.HeroBikeT.position;
		if (boss_crash <= 0) {
			boss_dist = Mathf.Lerp(boss_dist, 6, Time.deltaTime);
			GameState.POOL.ene_plane_S.shot_enable = boss_dist < 10;
			P.position = new Vector3(H.x + boss_dist, 0, Mathf.Lerp(P.position.z, H.z, Time.deltaTime * 0.5f));
		} else {
			boss_crash += Time.deltaTime;
			GameState.POOL.ene_plane_S.shot_enable = false;
			P.position = new Vector3(H.x + boss_dist - boss_crash * 2, -boss_crash * boss_crash, P.position.z);
			P.eulerAngles = new Vector3(boss_crash * 30, 0, boss_crash * 10);
			if (boss_crash > boss_fall_time) {
				GameState.POOL.ene_plane.SetActive(false);
				quavevan.add_cur_score("kill_plane");
				boss_down = true;
			}
		}
	}

	/// <summary>
	/// The same bookkeeping the dead screen does for a death at progress 3, except the part step,
	/// which add_missions does when next_mission finds the queue empty.
	/// </summary>
	void end_flight () {
		if (bonus && girl_dropped == 0) {
			quavevan.add_cur_score("flight_bonus_save_all");
			GameState.Audio.play(GameState.Audio.PLANE.take_all_girls);
		}
		GameState.Levels.flight_bonus_mission = false;
		GameState.Player.rate.later = false;
		GameState.SaveLoad.save_rate();
		GameState.Levels.start_from_flight = false;
		GameState.SaveLoad.save_start_from();
		GameState.Levels.next_mission(false);
	}
}
