// The mission prefabs that levels queues (tavern, basics, bosses, turns) with their ground-piece
// templates (ground_new data objects that levels reads while it builds the road), the player's
// skins and crown cards, and levels itself.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	/// <summary>
	/// Missions assigns this before its first Ground call, and every template Ground makes is
	/// created under it.
	/// </summary>
	static Transform groundTemplates;

	/// <summary>A ground-piece template: what levels builds for one 15-unit piece.</summary>
	static GameObject Ground(string name, ground_new.GR_type type = ground_new.GR_type.standart, bool walls = true,
		ground_new.air_type fly = ground_new.air_type.takeoff, ground_new.turn_to turn = ground_new.turn_to.left, bool airbox = true)
	{
		var g = B.Add<ground_new>(name, groundTemplates);
		g.ground_type = type;
		// Only the air type switches the ground off. Every other type, trick and turn included,
		// keeps it on, and the borders are on for every template whatever the other arguments are.
		g.ground_enable = type != ground_new.GR_type.air;
		g.enable_borders = true;
		g.walls_enable = walls;
		g._fly_type = fly;
		g.turn_type = turn;
		g.enable_airbox = airbox;
		g.meteor_speed = 0;
		return g.gameObject;
	}

	static T Mission<T>(string name) where T : Component => Prefab<T>(name);

	static void Missions()
	{
		// Called from Levels after lv._missions is set. The templates' parent is created first
		// because every Ground call below passes groundTemplates.
		groundTemplates = B.Go("grounds", prefabs).transform;
		// plain and walled are each built once and then shared. Race, duel, king and lava all get
		// the same plain object for their start, finish or no-walls pieces, so editing one
		// template changes all of them.
		GameObject plain = Ground("gr_plain", walls: false, airbox: false);
		GameObject walled = Ground("gr_walls");
		// land is one array instance shared by route, fugitives, race, bonus and lava, and its
		// first element is the same object as walled.
		GameObject[] land = { walled, Ground("gr_walls2") };
		// The two turn templates differ only in turn_to. They are reused below by the train boss
		// and by the two mt_turn missions.
		GameObject turnL = Ground("gr_turn_left", ground_new.GR_type.turn, turn: ground_new.turn_to.left);
		GameObject turnR = Ground("gr_turn_right", ground_new.GR_type.turn, turn: ground_new.turn_to.right);

		var tavern = Mission<mt00_tavern>("mt00_tavern");
		tavern.GR_start = Ground("gr_start", walls: false, airbox: false);
		tavern.GR_race_start = Ground("gr_race_start", walls: false, airbox: false);
		tavern.GR_tavern = Ground("gr_tavern", walls: false, airbox: false);
		// The positional false is walls. With GR_type.air, Ground also sets ground_enable to
		// false, so this piece and the take-off piece have no ground.
		tavern.GR_start_angar = Ground("gr_start_angar", ground_new.GR_type.air, false, ground_new.air_type.angar_start, airbox: false);
		tavern.GR_take_off = Ground("gr_take_off", ground_new.GR_type.air, false, ground_new.air_type.takeoff, airbox: false);
		tavern.Taverns = new[] { B.Go("tavern", tavern.transform) };
		tavern.opponent = B.Go("opponent", tavern.transform).Inactive();

		var route = Mission<mt01_route>("mt01_route");
		route.GR_land = land;
		route.education_land = Ground("gr_education", walls: false, airbox: false);
		route.ground_count = 3;
		route.start_cam_angle = mt01_route._start_angle.random;

		var fugitives = Mission<mt02_save_the_fugitives>("mt02_save_the_fugitives");
		fugitives.GR_land = land;
		fugitives.start_cam_angle = mt02_save_the_fugitives._start_angle.random;
		var trick = Mission<mt03_trick>("mt03_trick");
		trick.GR_land = Ground("gr_trick", ground_new.GR_type.trick, false);
		trick.start_cam_angle = mt03_trick._start_angle.random;
		var race = Mission<mt04_race>("mt04_race");
		race.GR_land_start = plain;
		race.GR_land = land;
		race.GR_land_fin = plain;
		race.start_cam_angle = mt04_race._start_angle.random;
		race.flag = B.Go("flag", race.transform);
		var bonus = Mission<mt06_bonus>("mt06_bonus");
		bonus.GR_land = land;
		bonus.start_cam_angle = mt06_bonus._start_angle.random;

		var duel = Mission<mt08_duel>("mt08_duel");
		duel.GR_land_start = plain;
		duel.GR_land_walls = walled;
		duel.GR_land_no_walls = plain;
		duel.start_cam_angle = mt08_duel._start_angle.random;
		// SkinGo caches by index, so the duel opponent and shop skin 1 from Player are one object,
		// whichever of the two is asked for first.
		duel.opponent_skin = SkinGo(1);
		var train = Mission<mt05_train>("mt05_train");
		train.GR_land_NOwalls = plain;
		train.GR_land_walls = walled;
		train.GR_land_turn_L = turnL;
		train.GR_land_turn_R = turnR;
		train.generate_by_lvl = true;
		train.start_cam_angle = mt05_train._start_angle.random;
		var king = Mission<mt09_general_skeleton>("mt09_general_skeleton");
		king.GR_land_start = plain;
		king.GR_land_walls = walled;
		king.GR_land_nowalls = plain;
		// flight gets no fields here; it appears only in the bosses list.
		var flight = Mission<mt10_flight>("mt10_flight");
		var lava = Mission<mt07_lava>("mt07_lava");
		lava.GR_land_start = plain;
		lava.GR_land = land;
		lava.lava_progress = B.Curve();
		lava.start_cam_angle = mt07_lava._start_angle.random;

		// all_missions holds tavern, the four basics and race, and no boss. Race is here but not
		// in basic_missions. Route, fugitives, trick and bonus sit in both lists, which is why
		// Levels drops duplicates before its final pass.
		lv.all_missions = new List<GameObject> { tavern.gameObject, route.gameObject, fugitives.gameObject, trick.gameObject, race.gameObject, bonus.gameObject };
		lv.basic_missions = new List<GameObject> { route.gameObject, fugitives.gameObject, trick.gameObject, bonus.gameObject };
		lv.bosses_missions = new List<GameObject> { duel.gameObject, train.gameObject, king.gameObject, flight.gameObject, lava.gameObject };
		// Two turn missions: i == 0 gives mt_turn_left with turnL, and i == 1 gives mt_turn_right
		// with turnR, so index 0 is left and index 1 is right.
		lv.turn_missions = B.Many(2, i =>
		{
			var t = Mission<mt_turn>("mt_turn_" + (i == 0 ? "left" : "right"));
			t.GR_land = i == 0 ? turnL : turnR;
			return t.gameObject;
		}).ToList();
	}

	/// <summary>
	/// Cache of built skins keyed by SkinNames index, shared by Missions (the duel opponent) and
	/// Player (the shop).
	/// </summary>
	static readonly Dictionary<int, GameObject> skins = new Dictionary<int, GameObject>();

	static GameObject SkinGo(int i)
	{
		// The first request for an index builds the skin from SkinNames[i], and later requests get
		// the stored object. An index past the end of SkinNames throws on the array read.
		if (!skins.ContainsKey(i)) skins[i] = Skin(SkinNames[i]);
		return skins[i];
	}

	static void Player()
	{
		pl.temp_hotkeys = pl.temp_infinity_lifes = pl.temp_infinity_gun = pl.temp_infinity_shield = pl.temp_x10_score = pl.temp_pause_debug = false;
		pl.enable_sound = pl.enable_music = pl.auto_rotation = pl.full_resolution = true;
		pl.bikers_scale = 0.9f;
		pl.hero_max_life = 3;
		// Current and checkpoint zone and part counters all start at 1, not 0.
		pl.current_zone = pl.current_zone_part = pl.checkpoint_zone = pl.checkpoint_zone_part = 1;
		pl.score_lvl = 1;
		pl.rate = new player._rate { rate_wait_max = 2 };
		// Ten heroism steps, each adding 100 score. The needed score grows by 500 per step: step 0
		// needs 500, step 4 needs 2500 and step 9 needs 5000.
		pl.heroism = B.Many(10, i => new player._heroism { score_need = 500 * (i + 1), score4add = 100 }).ToList();
		pl.crown_UPG = CrownCards.Select(n => new player._crown_UPG { GO = CrownCard(n) }).ToArray();
		// One shop entry per skin name, in SkinNames order. Skin i costs i crowns, and only skin 0
		// starts with status true; for example, skin 3 needs 3 crowns and starts false.
		pl.skins_SHOP = Enumerable.Range(0, SkinNames.Length).Select(i => new player._skin
		{
			GO = SkinGo(i),
			shop_skin_GO = Prefab(SkinNames[i] + "_preview").Mesh<MeshRenderer>().gameObject,
			crowns = i,
			status = i == 0,
			promo = new player._skin_promo { name = SkinNames[i] },
			android_enable = true,
			ios_enable = true,
		}).ToList();
		// The starting skin is entry 0, so SkinNames must hold at least one name or this index
		// throws.
		pl.current_skin = pl.skins_SHOP[0].GO;
		pl.hero_lifes = new List<GameObject>();
	}

	static void Levels()
	{
		// Each string serves both as the member name handed to B.Set and as the material name
		// handed to B.Mat, so a renamed member needs a renamed entry here.
		foreach (string m in new[] { "reflect_material", "water_prts_material", "water_decal_material", "ground_material", "ground_decal_material",
			"border_material", "walls_material", "turn_road_material", "water_back_material" })
			B.Set(lv, m, B.Mat(m));
		lv.water_prts = B.Prts("water_prts", pool.transform);
		// The renderer is read off the water particle system created on the line above, so these
		// two lines must stay in this order.
		lv.water_prts_R = lv.water_prts.GetComponent<ParticleSystemRenderer>();
		lv.wave_walk_Curve = B.Curve();
		lv.wave_Curve = B.Curve();
		lv.water_susha_Curve = B.Curve();
		lv.fog_line = B.AddUi<Image>("fog_line", nuiGo.transform);
		lv.fog_center = B.AddUi<Image>("fog_center", nuiGo.transform);
		string[] themes = { "forest", "ice", "desert", "river", "hell", "air" };
		// Six themes, matched by index. enable_ground is false only for river (3) and air (5), and
		// lava is true for hell (4) and air (5). Each material name is the theme name plus a
		// suffix, for example ice_road or hell_border.
		lv.zone_theme = themes.Select((n, i) => new levels._zone_theme
		{
			name = n,
			enable_ground = i != 3 && i != 5,
			enable_water = true,
			TurnRoad = B.Mat(n + "_turn"),
			road = B.Mat(n + "_road"),
			ground = B.Mat(n + "_ground"),
			border = B.Mat(n + "_border"),
			water = B.Mat(n + "_water"),
			skeleton = B.Mat(n + "_skeleton"),
			forgitive = B.Mat(n + "_forgitive"),
			border_decor_mesh = new Mesh(),
			water_color = new Color(0.2f, 0.4f, 0.6f, 1),
			water_border_color = Color.white,
			reflect_color = Color.white,
			back_water_top = Color.white,
			back_water_bottom = Color.black,
			dirt_color = new Color(0.5f, 0.4f, 0.3f, 1),
			shadow_color = Color.black,
			wall_obstacle_color = Color.white,
			fog_color = Color.white,
			centr_color = Color.white,
			water_prts_size = 1,
			water_x_speed = 1,
			lava = i >= 4,
			reflections = true,
		}).ToArray();
		var zones = new[] { levels.zones_types.forest, levels.zones_types.ice, levels.zones_types.desert, levels.zones_types.river, levels.zones_types.hell };
		// Fifteen entries cycling through the five zones by i % 5, so air never appears. For
		// example, i = 7 gives 7 % 5 = 2, desert, and the last entry (i = 14) gives hell.
		lv.zone_queue = Enumerable.Range(0, 15).Select(i => zones[i % 5]).ToArray();
		lv.cur_zone_type = levels.zones_types.forest;
		lv._missions = missions;
		Missions();
		// The four basics sit in two lists, and Distinct keeps each mission object once, so every
		// mission's transform is handed to B.ArtAll a single time.
		foreach (GameObject m in lv.all_missions.Concat(lv.basic_missions).Concat(lv.bosses_missions).Concat(lv.turn_missions).Distinct())
			B.ArtAll(m.transform);
	}
}
