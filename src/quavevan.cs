/*
 * Static helpers for a Unity game: placing spawned objects relative to a winding path, score
 * bookkeeping, easing curves, list shuffling and small component lookups. Most placement methods
 * turn a world X into an index into GameState.Levels.way_list by subtracting way_start_border,
 * adding 0.5 and clamping, then read that entry's z_cord to keep a point a set distance off the
 * path. Several of them return a zero vector to mean no placement. add_cur_score maps an event
 * string to points and stat changes, then shows floating text through GameState.POOL. Stored
 * scores and zone numbers go through decod and cod, which shift an int by 13 in opposite
 * directions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class quavevan
{
	public static int bool2int(bool B)
	{
		if (B)
		{
			return 1;
		}
		else
		{
			return 0;
		}
	}
	/// <summary>
	/// Only positive values map to true, so negative ints give false.
	/// </summary>
	public static bool int2bool(int I)
	{
		if (I > 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	public static int get_zone_N()
	{
		// Gives three parts per zone, e.g. decoded zone 2, part 1 gives (2-1)*3+1 = 4.
		return (decod(GameState.Player.current_zone) - 1) * 3 + decod(GameState.Player.current_zone_part);
	}

	public static int get_cur_lvl_max_score(int S_lvl)
	{
		// Has no guard for zero or negative levels, unlike level_pass_score.
		int r = (S_lvl) * 250;
		return r;
	}

	public static UnityEngine.Vector3 way_V3_airbox_by_X(float X)
	{

		float WB = GameState.Levels.water_border_new - 1;
		float WBM = -GameState.Levels.water_border_new + 1;
		// The bounds are symmetric, so the midpoint works out to 0 and decides which side of the
		// path the point is pushed to.
		float WBMed = (WB + WBM) * 0.5f;

		var R_v3 = new UnityEngine.Vector3(X, 0, UnityEngine.Random.Range(WBM, WB));

		int wnn = way_WL_i(R_v3.x);

		if (wnn > -1)
		{
			var TWZ = GameState.Levels.way_list[wnn].z_cord;
			// A point within 4 of the path is moved 4 past it, clamped to the band. E.g.
			// water_border_new 6 gives the band [-5,5]; with the path at 3 and a random z of 1.5,
			// the point lands at -1.
			if (Mathf.Abs(R_v3.z - TWZ) < 4f)
			{
				if (TWZ > WBMed)
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, Mathf.Clamp(TWZ - 4f, WBM, WB));
				}
				else
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, Mathf.Clamp(TWZ + 4f, WBM, WB));
				}
			}
		}

	
		return R_v3;
	}

	public static UnityEngine.Vector3 way_V3_by_X(float X)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			// Adding 0.5 and truncating after the clamp rounds to the nearest cell. E.g. with
			// way_start_border 10 and X 12.6, W = 3 and the returned X snaps to 13.
			int W = (int)UnityEngine.Mathf.Clamp(X + 0.5f - GameState.Levels.way_start_border, 0, GameState.Levels.way_list.Count - 1);
			return new UnityEngine.Vector3(GameState.Levels.way_start_border + W, 0, GameState.Levels.way_list[W].z_cord);
		}
		return new UnityEngine.Vector3();
	}

	public static int way_check_river_from_X(float X)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			int W = (int)UnityEngine.Mathf.Clamp(X + 0.5f - GameState.Levels.way_start_border, 0, GameState.Levels.way_list.Count - 1);
			float RC = 0;
			int Fd = 0;
			// Scans up to 20 cells for a z step larger than 0.75, then counts the following steps
			// that stay within 0.5 of it. A mismatch resets the count. If the deltas stay the same
			// from W, Fd reaches 6 at i = W+5, and the method returns list index W+3 rather than
			// an X.
			for (int i = W; i < W + 20; i++)
			{
				if (i + 1 >= GameState.Levels.way_list.Count)
				{break;}

				if (Fd == 0)
				{
					RC = GameState.Levels.way_list[i].z_cord - GameState.Levels.way_list[i + 1].z_cord;
					if (RC > 0.75f | RC < -0.75f)
					{
						Fd++;
					}
				}
				else
				{
					if (Mathf.Abs(GameState.Levels.way_list[i].z_cord - GameState.Levels.way_list[i + 1].z_cord - RC) < 0.5f)
					{
						Fd++;
						if (Fd > 5)
						{
							return i - 2;
						}
					}
					else
					{
						Fd = 0;
					}
				}
			}

			return -1;
		}

		return -1;
	}

	public static UnityEngine.Vector3 way_offroad_V3_by_X(float X)
	{
		// The float Random.Range includes both ends, so z falls in [-water_border_new+1,
		// water_border_new-1].
		var R_v3 = new UnityEngine.Vector3(X, 0, -GameState.Levels.water_border_new + 1 + UnityEngine.Random.Range(0, GameState.Levels.water_border_new * 2 - 2));

		int wnn = way_WL_i(R_v3.x);

		if (wnn > -1)
		{
			var TWZ = GameState.Levels.way_list[wnn].z_cord;
			// A point within 2 of the path is set exactly 2 away on the side it already lies on.
			// No clamp follows.
			if (Mathf.Abs(R_v3.z - TWZ) < 2f)
			{
				if (R_v3.z > TWZ)
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ + 2f);
				}
				else
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ - 2f);
				}
			}
		}

		return R_v3;
	}

	public static UnityEngine.Vector3 way_train_tower_bomb(float X)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			int W = (int)UnityEngine.Mathf.Clamp(X + 0.5f - GameState.Levels.way_start_border, 0, GameState.Levels.way_list.Count - 1);
			float Suk = -2;

			// The base z is 2 only when camera_ang is exactly 90, otherwise -2. It then moves 1.5
			// away from the path's side. E.g. a base of 2 with the path at 3 gives 0.5.
			if (GameState.cam_root_s.camera_ang == 90)
			{
				Suk = 2;
			}

			if (GameState.Levels.way_list[W].z_cord > Suk)
			{
				Suk -= 1.5f;
			}
			else
			{
				Suk += 1.5f;
			}
			
			return new UnityEngine.Vector3(GameState.Levels.way_start_border + W,0.5f, Suk);
		}
		return new UnityEngine.Vector3();
	}

	public static UnityEngine.Vector3 way_pos_drift_hold()
	{
		float X;
		// Looks 12 units ahead of the camera in the hero bike's lane.
		X = GameState.cam_root.transform.position.x + 12;
		float Z = GameState.Player.HeroBikeT.position.z;

		if (GameState.Levels.way_list.Count > 0)
		{
			int W = (int)UnityEngine.Mathf.Clamp(X + 0.5f - GameState.Levels.way_start_border, 0, GameState.Levels.way_list.Count - 1);
			if (Mathf.Abs(Z - GameState.Levels.way_list[W].z_cord) < 2f)
			{
				// If the hero is within 2 of the path there, callers get X = -50 instead.
				X = -50;
			}
		}

		return new UnityEngine.Vector3(X, 0, Z);
	}

	public static int way_WL_i(float X)
	{
		if (GameState.Levels.way_list.Count > 0)
		{

			// Callers must check for -1, which is returned when the list is empty, before indexing
			// way_list.
			return (int)UnityEngine.Mathf.Clamp(X + 0.5f - GameState.Levels.way_start_border, 0, GameState.Levels.way_list.Count - 1);
		}
		return -1;
	}


	public static UnityEngine.Vector3 way_V3_wall_V3(float height, UnityEngine.Vector3 offset)
	{

		var R_v3 = new UnityEngine.Vector3(GameState.Levels.ground_build_x, 0, 0) + offset;

		int wnn = way_WL_i(R_v3.x);

		if (wnn > -1)
		{
			var TWZ = GameState.Levels.way_list[wnn].z_cord;
			if (Mathf.Abs(R_v3.z - TWZ) < height + 2f)
			{
				// The side depends on the sign of the point's own z, not on the path. E.g. height
				// 1, offset z -1 and path at 0 give a gap of 1 < 3, so z becomes 3.
				if (R_v3.z < 0)
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ + (height + 2f));
				}
				else
				{
					R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ - (height + 2f));
				}
			}
		}
		return R_v3;
	}	

	public static UnityEngine.Vector3 way_V3_wall(float height)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			 // Integer Random.Range excludes its max, so X spans ground_build_x-14..+14 and z
			 // spans -5..5.
			 var R_v3 = new UnityEngine.Vector3(GameState.Levels.ground_build_x + UnityEngine.Random.Range(-14, 15), 0, UnityEngine.Random.Range(-5, 6));
			
			 // Points outside the water band give a zero vector, the same result as an empty path
			 // list.
			 if (R_v3.z < GameState.Levels.water_border_new & R_v3.z > -GameState.Levels.water_border_new)
			 {
				 int wnn = way_WL_i(R_v3.x);

				 if (wnn > -1)
				 {
					 var TWZ = GameState.Levels.way_list[wnn].z_cord;
					 if (Mathf.Abs(R_v3.z - TWZ) < 3f + height)
					 {
						 if (R_v3.z > TWZ)
						 {
							 R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ + (3f + height));
						 }
						 else
						 {
							 R_v3 = new UnityEngine.Vector3(R_v3.x, 0, TWZ - (3f + height));
						 }
					 }
				 }
			
				 return R_v3;
			 }
			 else
			 {
				 return new UnityEngine.Vector3();
			 }
		}

		return new UnityEngine.Vector3();
	}

	public static UnityEngine.Vector3 way_V3_water_border(float height)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			var R_v3 = new UnityEngine.Vector3();
			// Random.Range(0,2) gives 0 or 1, so z is either -6 or +6.
			R_v3 = new UnityEngine.Vector3(GameState.Levels.ground_build_x + UnityEngine.Random.Range(3, 13), 0, (UnityEngine.Random.Range(0, 2) * 2 - 1) * (6));

			int wnn = way_WL_i(R_v3.x);

			// wnn cannot be -1 here because the list is non-empty.
			var TWZ = GameState.Levels.way_list[wnn].z_cord;
			if (Mathf.Abs(R_v3.z - TWZ) > height + 3f)
			{
				return R_v3;
			}
			else
			{
				return new UnityEngine.Vector3();
			}
		}
		return new UnityEngine.Vector3();
	}

	public static UnityEngine.Vector3 way_V3_water_center(int height)
	{
		if (GameState.Levels.way_list.Count > 0)
		{
			var R_v3 = new UnityEngine.Vector3(GameState.Levels.ground_build_x + UnityEngine.Random.Range(-12, -2), 0, 0);
			
			int wnn = way_WL_i(R_v3.x);

			float PN = 1;
			// PN points away from the path toward z = 0.
			if (GameState.Levels.way_list[wnn].z_cord > 0){
				PN = -1;
			}

			// The fit test uses an offset of height+1.5, but the returned point uses height+2.
			// E.g. height 1 and path at 2: |2-2.5| = 0.5 < 5, so z = -1.
			if (Mathf.Abs(GameState.Levels.way_list[wnn].z_cord + (height + 1.5f) * PN) < 6 - height)
			{
				return new UnityEngine.Vector3(R_v3.x, 0, GameState.Levels.way_list[wnn].z_cord + (height + 2f) * PN);
			}
			else
			{
				return new UnityEngine.Vector3();
			}
		}		
		return	new UnityEngine.Vector3();
	}

	public static void add_cur_score(string score_event)
	{
		// Event names are distinct, so at most one branch fires. An unknown event leaves score at
		// 0 and shows no text.
		int score = 0;
		if (score_event == "skull_coin")
		{
			score = 1;
		}
		if (score_event == "skull_combo")
		{
			score = 5;
			// Star and good/bad stat changes happen even when main_game is off, because only the
			// score add is gated.
			GameState.Player.cur_stat.stars += 1;
		}
		if (score_event == "bang_plane_motor")
		{
			score = 20;
		}
		if (score_event == "flight_bonus_save_all")
		{
			score = 25;
		}
		if (score_event == "sand_tower")
		{
			score = 15;
		}
		if (score_event == "crushed_combat")
		{
			score = 15;
		}
		
		if (score_event == "skull_gold_coin")
		{
			score = 30;
			GameState.Player.cur_stat.stars += 1;
		}		
		if (score_event == "kill_plane")
		{
			score = 30;
			GameState.Player.cur_stat.stars += 1;
		}
		if (score_event == "kill_simple_skeleton")
		{
			score = 2;
		}
		if (score_event == "saved_scared_npc")
		{
			score = 5;
			GameState.Player.cur_stat.good += 1;
			GameState.Player.cur_stat.bad -= 1;
		}
		if (score_event == "bang_train_container")
		{
			score = 10;
			GameState.Player.cur_stat.stars += 1;
		}

		if (score_event == "bang_train_tower")
		{
			score = 2;
		}
		if (score_event == "saved_hostage")
		{
			GameState.Player.cur_stat.good++;
			GameState.Player.cur_stat.bad--;
			score = 5;
		}
		if (score_event == "bang_train_gaz")
		{
			score = 1;
		}
		if (score_event == "train_gaz_switch_off")
		{
			score = 25;
		}
		if (score_event == "bang_train_cabin")
		{
			score = 50;
			GameState.Player.cur_stat.stars += 1;
		}
		if (score_event == "hit_train_cabin")
		{
			score = 15;
		}
		if (score_event == "hit_flag")
		{
			score = 3;
		}
		if (score_event == "hero_win_race")
		{
			score = 50;
		}
		if (score_event == "pass_lava")
		{
			score = 50;
			GameState.Player.cur_stat.stars += 1;
		}

		if (score_event == "kill_combat")
		{
			score = 50;
			GameState.Player.cur_stat.stars += 1;
		}
		if (score_event == "hit_combat")
		{
			score = 10;
		}
		if (score_event == "bang_lava")
		{
			score = 5;
		}
		if (score_event == "hit_general")
		{
			score = 15;
		}

		if (score_event == "kill_general")
		{
			score = 100;
			GameState.Player.cur_stat.stars += 1;
		}
		if (score_event == "plane_ene1")
		{
			score = 1;
		}
		if (score_event == "destroy_air_bomb")
		{
			score = 25;
		}
		if (score_event == "break_wall")
		{
			score = 5;
		}
	
		if (score_event == "bonus_win")
		{
			
			GameState.Player.cur_stat.stars++;
			score = 25;
		}
	
		if (score_event == "strike")
		{
			score = 25;
			GameState.Player.cur_stat.good+=1;
			GameState.Player.cur_stat.bad-=1;
		}

		if (GameState.Player.temp_x10_score)
		{
			// The x10 multiplier applies before the gate, so it also scales the floating text.
			score = score * 10;
		}

		if (GameState.Player.help.main_game)
		{
			// current_score is stored encoded. Adding a raw delta stays consistent because
			// cod(a)+b equals cod(a+b).
			GameState.Player.current_score += score;
		}

		// A negative decoded score is reset to an encoded zero.
		if (decod(GameState.Player.current_score) < 0) {
			GameState.Player.current_score = cod(0);
		}
		
		if (score != 0)
		{
            GameState.Player.check_new_skins_enable();
            string S_txt;

			if (score_event == "strike")
			{
				// A strike earns its star only here, and it shows localized text instead of a
				// number.
				GameState.Player.cur_stat.stars++;
				S_txt = GameState.Localization.find_string("score_strike");
			}
			else
			{
				if (score > 0)
				{
					S_txt = "+" + score.ToString();
				}
				else
				{
					S_txt = score.ToString();
				}
			}

			GameState.POOL.add_addscore(S_txt, 45);
			
		}
	}

	public static float Sin(float value)
	{
		return Mathf.Sin(value * Mathf.Deg2Rad);
	}

	public static float Cos(float value)
	{
		return Mathf.Cos(value * Mathf.Deg2Rad);
	}

	/// <summary>
	/// Eases out: fast start, then slowing toward end.
	/// </summary>
	public static float Sinerp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, Mathf.Sin(value * Mathf.PI * 0.5f));
	}

	/// <summary>
	/// Eases in: slow start, then speeding up toward end.
	/// </summary>
	public static float Coserp(float start, float end, float value)
	{
		return Mathf.Lerp(start, end, 1.0f - Mathf.Cos(value * Mathf.PI * 0.5f));
	}

	public static float Hermite(float start, float end, float value)
	{
		// Smoothstep weight 3t²-2t³, flat at both ends.
		return Mathf.Lerp(start, end, value * value * (3.0f - 2.0f * value));
	}

	public static float Berp(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		// Overshoots past end and then settles. Inputs 0 and 1 give exactly start and end, because
		// the sine term is 0 at 0 and the (1-value) factors vanish at 1.
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return start + (end - start) * value;
	}

	public static float Berp01(float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value)) * Mathf.Pow(1f - value, 2.2f) + value) * (1f + (1.2f * (1f - value)));
		return value;
	}

	public static float Berp02(float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value)) * Mathf.Pow(1f - value, 1.8f) + value) * (1f + (1.2f * (1f - value)));
		return value;
	}

	public static float Berp03(float value)
	{
		// Runs on 1-value, so it falls from 1 at input 0 to 0 at input 1.
		value = Mathf.Clamp01(1 - value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value)) * Mathf.Pow(1f - value, 1.8f) + value) * (1f + (1.2f * (1f - value)));
		return value;
	}


	public static List<AudioClip> ShuffleAcList(List<AudioClip> source) {
		
		// Copies the source so it is left unchanged, then draws random remaining items one by one,
		// giving a uniform shuffle. Each RemoveAt shifts the list, making this O(n²).
		List<AudioClip> Ls_temp = new List<AudioClip>();
		List<AudioClip> Ls_output = new List<AudioClip>();
		
		int amo = source.Count;
		
		for (int i = 0; i < amo; i++) {
			Ls_temp.Add(source[i]);
		}
		
		int N = 0;
		for (int i = 0; i < amo; i++) {
			N = UnityEngine.Random.Range(0,Ls_temp.Count);
			Ls_output.Add(Ls_temp[N]);
			Ls_temp.RemoveAt(N);
		}
		return Ls_output;
	}

	public static List<GameObject> ShuffleGoList(List<GameObject> source) {
		
		List<GameObject> Ls_temp = new List<GameObject>();
		List<GameObject> Ls_output = new List<GameObject>();
		
		int amo = source.Count;
		
		for (int i = 0; i < amo; i++) {
			Ls_temp.Add(source[i]);
		}
		
		int N = 0;
		for (int i = 0; i < amo; i++) {
			N = UnityEngine.Random.Range(0,Ls_temp.Count);
			Ls_output.Add(Ls_temp[N]);
			Ls_temp.RemoveAt(N);
		}
		return Ls_output;
	}
	
	
	public static float L_cof(float A)
	{
		// Scales a per-frame blend factor tuned for 60 fps by frame time. E.g. 0.1 at 30 fps
		// (deltaTime about 0.033) becomes about 0.2. The result is clamped to [0.001, 1].
		A = A * UnityEngine.Time.deltaTime * 60;
		if (A > 1) {A = 1;}
		if (A < 0.001f) {A = 0.001f;}
		return A;
	}
	public static int level_pass_score(int LVL)
	{
		int R = 0;
		// Gives 25 per level, and 0 for level 0 or below.
		if (LVL > 0) {
			R = LVL * 25;
		}
		return R;
	}
	public static int decod(int F)
	{
		return F - 13;
	}

	public static int cod(int F)
	{
		return F + 13;
	}
	
	public static int I(float x)
	{
		// The cast truncates toward zero after subtracting 13.33.
		return (int)(x - 13.33f);
	}

	public static bool GO_in_list(List<GameObject> t_list, GameObject go) {
		foreach (var t_go in t_list) {
			// Uses Unity's == on GameObject, comparing references one by one.
			if (t_go == go) {
				return true;
			}
		}
		return false;
	}

	public static GameObject bbike(GameObject _biker)
	{
		return _biker.GetComponent<biker>().bike;
	}

	public static bike bbikeS(GameObject _biker)
	{
		return _biker.GetComponent<biker>().bike.GetComponent<bike>();
	}

	public static GameObject bbiker(GameObject _bike)
	{
		var t_bike = _bike.GetComponent<bike>();
		// The rider is taken to be the first child of hero_place. The method returns null when
		// hero_place has no children.
		if (t_bike.hero_place.transform.childCount > 0)
		{
			return t_bike.hero_place.transform.GetChild(0).gameObject;
		}
		else
		{
			return null;
		}
	}

	public static void AnimationCleanup(GameObject GO)
	{
		GO.GetComponent<Animation>().Stop();

		// States are gathered first, so removing clips does not alter the collection while it is
		// being enumerated.
		var DL = new List<AnimationState>();
		foreach (AnimationState state in GO.GetComponent<Animation>())
		{
			DL.Add(state);
		}
		foreach (AnimationState state in DL)
		{
			GO.GetComponent<Animation>().RemoveClip(state.name);
		}
	}
}
