/*
 * Persists progress for the systems reached through GameState (Levels, Player, Localization,
 * GasSystem) in PlayerPrefs, with one save_/load_ pair per area. Keys are fixed strings or the
 * names of skin and crown GameObjects. On Start, load_all restores every area only when the
 * first_start_ignor_load key exists; otherwise it treats the run as a first start and writes
 * everything with save_all, which creates that key. GameState.set_all must have filled the statics
 * before any method here runs. Missing keys read back as 0, because GetInt defaults to 0.
 */
using UnityEngine;

/// <summary>
/// Stores all persistent progress in PlayerPrefs; booleans are stored as ints through
/// quavevan.bool2int.
/// </summary>
public class _save_load : MonoBehaviour
{
	/// <summary>
	/// Removes every PlayerPrefs key of the application, including the first_start_ignor_load
	/// marker, so the next load_all treats the device as a first start.
	/// </summary>
	public void clear_all_saves()
	{
		PlayerPrefs.DeleteAll();
	}
	public void save_opponent()
	{
		PlayerPrefs.SetInt("start_from_race_npc", GameState.Levels.start_from_race_npc);
	}
	public void load_opponent()
	{
		GameState.Levels.start_from_race_npc = PlayerPrefs.GetInt("start_from_race_npc");
	}
	public void save_sets()
	{
		// A fixed number is stored here, independent of Localization.selected_lang, and load_sets
		// assigns whatever is stored to selected_lang.
		PlayerPrefs.SetInt("cur_language", 5);

		save_bool("enable_sound", GameState.Player.enable_sound);
		save_bool("enable_music", GameState.Player.enable_music);
		save_bool("full_resolution", GameState.Player.full_resolution);
	}
	public void load_sets()
	{
		GameState.Localization.selected_lang = PlayerPrefs.GetInt("cur_language");
		GameState.Player.enable_sound = load_bool("enable_sound");
		GameState.Player.enable_music = load_bool("enable_music");
		// full_resolution keeps its inspector value when the key is absent, whereas sound and
		// music take whatever load_bool gives for a missing key.
		if (PlayerPrefs.HasKey("full_resolution")) GameState.Player.full_resolution = load_bool("full_resolution");
	}
	public void save_gas_system()
	{
		save_bool("gas_enable", GameState.GasSystem.gas_enable);
	}
	public void load_gas_system()
	{
		GameState.GasSystem.gas_enable = load_bool("gas_enable");
	}
	public void save_shop()
	{
		// Each skin's status is keyed by its GameObject name, in the same key space as every other
		// key here, so a skin named like another key would share its entry.
		foreach (player._skin s in GameState.Player.skins_SHOP)
		{
			save_bool(s.GO.name, s.status);
			// current_skin is written only when the equipped skin's name matches a shop skin;
			// otherwise the previously stored name stays.
			if (GameState.Player.current_skin.name == s.GO.name) PlayerPrefs.SetString("current_skin", s.GO.name);
		}
	}
	public void load_shop()
	{
		// Skins with no stored key keep their current status, and current_skin is restored only
		// through a skin whose key exists.
		foreach (player._skin s in GameState.Player.skins_SHOP)
			if (PlayerPrefs.HasKey(s.GO.name))
			{
				s.status = load_bool(s.GO.name);
				if (s.GO.name == PlayerPrefs.GetString("current_skin")) GameState.Player.current_skin = s.GO;
			}
	}
	public void save_start_from()
	{
		save_bool("start_from_race", GameState.Levels.start_from_race);
		save_bool("start_from_new_npc", GameState.Levels.start_from_new_npc);
		save_bool("start_from_wheel_of_fortune", GameState.Levels.start_from_wheel_of_fortune);
		save_bool("start_from_flight", GameState.Levels.start_from_flight);
		save_bool("start_from_middle", GameState.Levels.start_from_middle);
		save_bool("start_with_life", GameState.Levels.start_with_life);
	}
	public void load_start_from()
	{
		GameState.Levels.start_from_race = load_bool("start_from_race");
		GameState.Levels.start_from_new_npc = load_bool("start_from_new_npc");
		GameState.Levels.start_from_wheel_of_fortune = load_bool("start_from_wheel_of_fortune");
		GameState.Levels.start_from_flight = load_bool("start_from_flight");
		GameState.Levels.start_from_middle = load_bool("start_from_middle");
		GameState.Levels.start_with_life = load_bool("start_with_life");
	}
	public void save_checkpoint()
	{
		// Stored raw; zone_progressor decodes both values with quavevan.decod to place the
		// progress track.
		PlayerPrefs.SetInt("checkpoint_zone", GameState.Player.checkpoint_zone);
		PlayerPrefs.SetInt("checkpoint_zone_part", GameState.Player.checkpoint_zone_part);
	}
	public void load_checkpoint()
	{
		GameState.Player.checkpoint_zone = PlayerPrefs.GetInt("checkpoint_zone");
		GameState.Player.checkpoint_zone_part = PlayerPrefs.GetInt("checkpoint_zone_part");
	}
	public void save_score_lvl()
	{
		PlayerPrefs.SetInt("bonus_miss_queue", GameState.Levels.bonus_miss_queue);
		PlayerPrefs.SetInt("score_lvl", GameState.Player.score_lvl);
		PlayerPrefs.SetInt("total_score", GameState.Player.total_score);
	}
	public void load_score_lvl()
	{
		GameState.Levels.bonus_miss_queue = PlayerPrefs.GetInt("bonus_miss_queue");
		GameState.Player.score_lvl = PlayerPrefs.GetInt("score_lvl");
		GameState.Player.total_score = PlayerPrefs.GetInt("total_score");
	}

	public void save_crowns_upgrades()
	{
		PlayerPrefs.SetInt("crown_count", GameState.Player.crown_count);
		// Upgrade status uses GameObject names as keys, like the shop skins.
		foreach (player._crown_UPG b in GameState.Player.crown_UPG)
			save_bool(b.GO.name, b.status);
	}
	public void load_crowns_upgrades()
	{
		GameState.Player.crown_count = PlayerPrefs.GetInt("crown_count");
		foreach (player._crown_UPG b in GameState.Player.crown_UPG)
			b.status = load_bool(b.GO.name);
	}
	public void save_rate()
	{
		// Only the existence of this per-version key matters, because load_rate checks HasKey and
		// never reads the stored number; a new Application.version therefore starts unrated.
		if (GameState.Player.rate.rated) PlayerPrefs.SetInt("rate_" + Application.version, 5);
		save_bool("rate_later", GameState.Player.rate.later);
		PlayerPrefs.SetInt("rate_wait", GameState.Player.rate.rate_wait);
	}
	public void load_rate()
	{
		if (PlayerPrefs.HasKey("rate_" + Application.version))
		{
			Debug.Log("V " + Application.version + " rated");
			GameState.Player.rate.rated = true;
		}
		if (PlayerPrefs.HasKey("rate_later"))
			GameState.Player.rate.later = load_bool("rate_later");
		if (PlayerPrefs.HasKey("rate_wait"))
			GameState.Player.rate.rate_wait = PlayerPrefs.GetInt("rate_wait");
		// Caps rate_wait at rate_wait_max - 2. With a maximum of 10, a stored 9 gives 9 + 2 = 11 >
		// 10 and becomes 8, while a stored 5 stays 5.
		if (GameState.Player.rate.rate_wait + 2 > GameState.Player.rate.rate_wait_max) GameState.Player.rate.rate_wait = GameState.Player.rate.rate_wait_max - 2;
	}
	public void save_help()
	{
		save_bool("language", GameState.Player.help.language);
		save_bool("first_education_finished", GameState.Player.help.first_education_finished);
		save_bool("main_start", GameState.Player.help.main_start);
		save_bool("main_game", GameState.Player.help.main_game);
		save_bool("mt08_first_bdp", GameState.Player.help.mt08_first_bdp);
		save_bool("mt08_warning", GameState.Player.help.mt08_warning);
		save_bool("mt09_first_start", GameState.Player.help.mt09_first_start);
		save_bool("mt10_first", GameState.Player.help.mt10_first);
		save_bool("mt01_first", GameState.Player.help.mt01_first);
		save_bool("mt01_drift", GameState.Player.help.mt01_drift);
		save_bool("crown_screen", GameState.Player.help.crown_screen);
		save_bool("mt09_sword", GameState.Player.help.mt09_sword);
		save_bool("airbox", GameState.Player.help.airbox);
		save_bool("king", GameState.Player.help.king);
		save_bool("king_foot", GameState.Player.help.king_foot);
		save_bool("speed_up", GameState.Player.help.speed_up);
		save_bool("mt05_take_she", GameState.Player.help.mt05_take_she);
		save_bool("wof", GameState.Player.help.wof);
		save_bool("crown_screen_all_crowns", GameState.Player.help.crown_screen_all_crowns);
		save_bool("first_start_ignor_load", GameState.Player.help.first_start_ignor_load);
		save_bool("train_gaz_help", GameState.Player.help.train_gaz_help);
		save_bool("kiwi_first_fuel_empty", GameState.Player.help.kiwi_first_fuel_empty);
		save_bool("first_shot_place", GameState.Player.help.first_shot_place);
		save_bool("first_shot_attack", GameState.Player.help.first_shot_attack);
		save_bool("first_ice_drift", GameState.Player.help.first_ice_drift);
	}
	public void load_help()
	{
		GameState.Player.help.language = load_bool("language");
		GameState.Player.help.first_education_finished = load_bool("first_education_finished");
		GameState.Player.help.main_start = load_bool("main_start");
		GameState.Player.help.main_game = load_bool("main_game");
		GameState.Player.help.mt08_first_bdp = load_bool("mt08_first_bdp");
		GameState.Player.help.mt08_warning = load_bool("mt08_warning");
		GameState.Player.help.mt09_first_start = load_bool("mt09_first_start");
		GameState.Player.help.mt10_first = load_bool("mt10_first");
		GameState.Player.help.mt01_first = load_bool("mt01_first");
		GameState.Player.help.mt01_drift = load_bool("mt01_drift");
		GameState.Player.help.crown_screen = load_bool("crown_screen");
		GameState.Player.help.mt09_sword = load_bool("mt09_sword");
		GameState.Player.help.airbox = load_bool("airbox");
		GameState.Player.help.king = load_bool("king");
		GameState.Player.help.king_foot = load_bool("king_foot");
		GameState.Player.help.speed_up = load_bool("speed_up");
		GameState.Player.help.mt05_take_she = load_bool("mt05_take_she");
		GameState.Player.help.wof = load_bool("wof");
		GameState.Player.help.crown_screen_all_crowns = load_bool("crown_screen_all_crowns");
		GameState.Player.help.first_start_ignor_load = load_bool("first_start_ignor_load");
		GameState.Player.help.train_gaz_help = load_bool("train_gaz_help");
		GameState.Player.help.kiwi_first_fuel_empty = load_bool("kiwi_first_fuel_empty");
		GameState.Player.help.first_shot_place = load_bool("first_shot_place");
		GameState.Player.help.first_shot_attack = load_bool("first_shot_attack");
		GameState.Player.help.first_ice_drift = load_bool("first_ice_drift");
	}
	public void save_max_score()
	{
		PlayerPrefs.SetInt("max_score", GameState.Player.max_score);
	}
	public void load_max_score()
	{
		GameState.Player.max_score = PlayerPrefs.GetInt("max_score");
	}

	void Start()
	{
		load_all();
	}

	public void load_all()
	{
		//load opponents
		load_opponent();
		// The opponent index above is read even on a first start, where the absent key yields 0.
		// This key is written by save_help, so its presence means save_all has run at least once.
		if (PlayerPrefs.HasKey("first_start_ignor_load"))
		{
			load_max_score();
			load_help();
			load_shop();
			load_sets();
			load_start_from();
			load_checkpoint();
			load_score_lvl();
			load_crowns_upgrades();
			load_gas_system();
			load_rate();
		}
		else
		{
			// Setting the flag before save_all also stores it as true, and save_all writes every
			// area's current in-memory values as the initial save.
			GameState.Player.help.first_start_ignor_load = true;
			save_all();
		}
	}

	/// <summary>
	/// Writes the same areas that load_all reads, including the opponent index.
	/// </summary>
	public void save_all()
	{

		save_max_score();
		save_help();
		save_shop();
		save_sets();
		save_start_from();
		save_checkpoint();
		save_score_lvl();
		save_crowns_upgrades();
		save_gas_system();
		save_rate();
		save_opponent();

	}
	public void save_bool(string Pname, bool prop)
	{
		PlayerPrefs.SetInt(Pname, quavevan.bool2int(prop));
	}
	/// <summary>
	/// An absent key gives GetInt's default of 0, so an unsaved flag loads as quavevan.int2bool(0).
	/// </summary>
	public bool load_bool(string Pname)
	{
		return quavevan.int2bool(PlayerPrefs.GetInt(Pname));
	}
	void Update()
	{

	}
}
