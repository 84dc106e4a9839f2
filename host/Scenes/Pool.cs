// The pool: every reusable object of the rides as a child of `_pool` (inactive until used, so no
// Start runs before a hero exists), the ground strip with its "road" collider and the water rig.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	/// <summary>
	/// A plain child of the pool, returned as its Transform. Unlike Off, it is not passed through
	/// Inactive.
	/// </summary>
	static Transform P(string name) => B.Go(name, pool.transform).transform;

	static GameObject Off(string name, params Type[] types) => B.Go(name, pool.transform, types).Inactive();

	/// <summary>
	/// typeof(T) is put first, ahead of any extra types, and the T found on the new object is
	/// returned.
	/// </summary>
	static T Off<T>(string name, params Type[] more) where T : Component => Off(name, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();

	/// <summary>
	/// Builds count pooled objects named name plus index, so Offs&lt;bomb&gt;("bomb", 4) gives
	/// bomb0 to bomb3. When fill is given, it runs on each object right after that object is made.
	/// </summary>
	static T[] Offs<T>(string name, int count, Action<T> fill = null) where T : Component
	{
		return B.Many(count, i =>
		{
			T c = Off<T>(name + i);
			fill?.Invoke(c);
			return c;
		});
	}

	/// <summary>
	/// Same numbering as Offs, but with no component type: each object gets only the index suffix
	/// and the optional fill.
	/// </summary>
	static GameObject[] OffGos(string name, int count, Action<GameObject> fill = null)
	{
		return B.Many(count, i =>
		{
			GameObject g = Off(name + i);
			fill?.Invoke(g);
			return g;
		});
	}

	static ParticleSystem Ps(string name) => B.Prts(name, pool.transform);

	static void Pool()
	{
		// Eight AudioSources added to the pool object itself rather than to children.
		pool.audio_src = B.Many(8, i => pool.gameObject.AddComponent<AudioSource>());
		// Each name is both the pool member that is filled and the name of the particle system
		// made under the pool.
		foreach (string n in new[] { "mini_decals", "ice_drift_trail", "speed_wind_trails", "skeleton_bones", "burning", "bike_dirt",
			"meteors", "meteors_target", "kiwi_rockets", "falling_woman", "hearts", "air_bombs", "hit_coin", "minus_heart" })
			B.Set(pool, n, Ps(n));
		Transform bd = P("bang_decor");
		// The four bang particle systems are made under one bang_decor child, which is kept as
		// b_go.
		pool.bang_decor = new pool._bang_decor { b_go = bd, light = B.Prts("light", bd), minibang = B.Prts("minibang", bd), parts = B.Prts("parts", bd), spheres = B.Prts("spheres", bd) };

		// One component type per obstacle zone. The sixth entry is null, so the sixth set of
		// obstacles is built with no obstacle component.
		Type[] obstacleTypes = { typeof(obst_tree), typeof(obst_ice), typeof(obst_basket), typeof(obst_fish), typeof(obst_hell), null };
		// Six zones of four obstacles each. Zone z names its objects obstacle<z>_0 to
		// obstacle<z>_3 and adds obstacleTypes[z]; for example, z = 1 adds obst_ice to obstacle1_0
		// through obstacle1_3.
		pool.obstacles = B.Many(6, z => new pool._obstacles
		{
			GO = OffGos("obstacle" + z + "_", 4, g =>
			{
				if (obstacleTypes[z] != null) g.AddComponent(obstacleTypes[z]);
			})
		});
		// The boost's Mat is the renderer on the boost object itself, while both particle holders
		// are its children.
		pool.short_boost = Offs<speed_up>("short_boost", 3, s =>
		{
			s.Mat = s.gameObject.Mesh<MeshRenderer>();
			s.speed_up_prts = B.Go("speed_up_prts", s.transform);
			s.speed_down_prts = B.Go("speed_down_prts", s.transform);
		});
		pool.splashes = B.Many(3, i => Splash("splash" + i));
		pool.border_decals = B.Many(8, i =>
		{
			Transform t = P("border_decal" + i);
			B.Go("decal", t).Mesh<MeshRenderer>();
			return t;
		});
		pool.border_decor_mf = B.Many(4, i => B.Go("border_decor" + i, pool.transform, typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>());
		pool.Rocks = B.Many(4, i => Off("rock" + i).transform);
		// Both ramp sizes, two of each, get a child named ramp with a BoxCollider.
		pool.tramplins_x100 = OffGos("tramplin_x100_", 2, g => B.Go("ramp", g.transform, typeof(BoxCollider)));
		pool.tramplins_x150 = OffGos("tramplin_x150_", 2, g => B.Go("ramp", g.transform, typeof(BoxCollider)));
		// Eight skeletons, each with its npc_life, a child tagged ene_target, and a skelet mesh
		// child.
		pool.skeleton = Offs<npc_skeleton>("skeleton", 8, k =>
		{
			k.lifeC = k.Comp<npc_life>();
			k.ene_target = B.Go("ene_target", k.transform).Tagged("ene_target");
			k.skelet = B.Go("skelet", k.transform).Mesh<MeshRenderer>().gameObject;
		});
		pool.npc_scared = Offs<npc_scared>("npc_scared", 4);
		pool.bangs = Offs<bang>("bang", 4);
		pool.bombs = Offs<bomb>("bomb", 4);
		pool.B_drop_place = Offs<bomb_drop_place>("bomb_drop_place", 2, b => b.ico = B.Go("ico", b.transform).transform);
		pool.hit_obstacles = OffGos("hit_obstacle", 4);
		// Four holes with five particle parts each, twenty particle systems in all.
		pool.train_bullet_holes = Offs<train_bullet_hole>("train_bullet_hole", 4, h => h.parts = B.Many(5, i => B.Prts("part" + i, h.transform)));
		pool.parasuits = Offs<parasuit>("parasuit", 3, Parachute);
		pool.fire_spheres = OffGos("fire_sphere", 3);
		// The three bonus crates are all fixed to fireball content here.
		pool._airbox_bonus = Offs<air_box_2>("airbox_bonus", 3, b => b.content = air_box_2._content.fireball);
		pool.shops = OffGos("shop_stand", 2);
		pool.airbox = new pool._airbox();
		// Nine crates named airbox_<name>. Run walks the air_box_2._content values and reads each
		// crate back by that value's name, so these names and the enum's names have to match.
		foreach (string n in new[] { "life", "xxl", "miss_point", "shop", "weapon", "shield", "fireball", "shield_SUP", "megabomb" })
			B.Set(pool.airbox, n, Off<air_box_2>("airbox_" + n));

		// The road is made directly under the pool rather than through Off, so it is not made
		// inactive here.
		pool.ground = B.Go("road", pool.transform).Mesh<MeshRenderer>().transform;
		pool.ground.localEulerAngles = new Vector3(90, 0, 0);
		BoxCollider road = pool.ground.gameObject.AddComponent<BoxCollider>();
		// A thin slab with a 1 by 1 face, 0.02 deep. It is centred at 0.01, so its depth runs from
		// local z = 0 to 0.02 and one face lies on the mesh's own plane.
		road.size = new Vector3(1, 1, 0.02f);
		road.center = new Vector3(0, 0, 0.01f);
		// Sixteen walls, all named wall, each tagged crash and carrying walls_crash, a
		// MeshCollider, crash particles and a reflection mesh. Run later gives each wall its mesh,
		// so Pool has to run before Run.
		pool.walls = B.Many(16, i =>
		{
			GameObject w = Off("wall", typeof(walls_crash), typeof(MeshCollider)).Tagged("crash");
			B.Prts("crash_prts", w.transform);
			B.Go("reflection", w.transform).Mesh<MeshRenderer>();
			return w.transform;
		});
		// Sixteen coins, each with npc_life beside coin. Each coin's target is a child tagged
		// ene_target, like the skeletons' targets.
		pool._Coin = B.Many(16, i =>
		{
			coin c = Off<coin>("coin" + i, typeof(npc_life));
			c.MeshR = B.Go("mesh", c.transform).Mesh<MeshRenderer>();
			c.parts = B.Go("parts", c.transform);
			c.target = B.Go("target", c.transform).Tagged("ene_target");
			return c;
		});
		// Three turn grounds, each with its own wall collider, arrow, autoline, turn mesh and two
		// curves.
		pool.gr_turn = Offs<gr_pointers_turn_ground>("gr_turn", 3, g =>
		{
			g.wall = B.Go("wall", g.transform, typeof(BoxCollider));
			g.arrow = B.Go("arrow", g.transform).transform;
			g.autoline = B.Go("autoline", g.transform).transform;
			g.MR_turn_ground = B.Go("turn_ground", g.transform).Mesh<MeshRenderer>();
			g.berp = B.Curve();
			g.berp2 = B.Curve();
		});

		// These are built through Element with no click and no label, so they are bare
		// NUI_elements under the canvas.
		pool.helix = Element(nuiGo.transform, E("helix"));
		pool.turning = Element(nuiGo.transform, E("turning"));
		pool.finger_el = Element(nuiGo.transform, E("finger"));
		// The finger's script sits on the element's own object and keeps that element in _this.
		pool.finger_sc = pool.finger_el.gameObject.AddComponent<NUI_journal_special>();
		pool.finger_sc.finger = B.Ui("finger_icon", pool.finger_el.transform).transform;
		pool.finger_sc.tap = B.Ui("finger_tap", pool.finger_el.transform);
		pool.finger_sc.finger_ride = B.Curve();
		pool.finger_sc.finger_drift = B.Curve();
		pool.finger_sc._this = pool.finger_el;
		pool.help_arrow = B.AddUi<NUI_help_arrow>("help_arrow", nuiGo.transform);
		pool.help_arrow.root = B.Ui("root", pool.help_arrow.transform).transform;
		pool.help_arrow.arrow = B.Ui("arrow", pool.help_arrow.root).transform;
		pool.help_arrow.glow = B.Ui("glow", pool.help_arrow.root).transform;
		// It is hidden only after its children are made, so the arrow parts wait under an inactive
		// root.
		pool.help_arrow.gameObject.SetActive(false);
		pool.temp_block_screen = B.Ui("temp_block_screen", nuiGo.transform, typeof(temp_block_screen)).Inactive();

		// The help object comes from Off, so it starts inactive, and the pool keeps only its
		// GameObject.
		help_main_control hmc = Off<help_main_control>("help_maincontrol");
		pool.help_maincontrol = hmc.gameObject;
		hmc.ANIM = B.Anim(B.Go("anim", hmc.transform), "Take 001");
		hmc.hold_line = B.Go("hold_line", hmc.transform);
		// Two texts, each with get_string. Index 0 shows help_tap and index 1 shows help_hold,
		// matching the IDs added on the next two lines.
		hmc.TXT = B.Many(2, i => B.Add<TextMesh>("txt" + i, hmc.transform, typeof(get_string)).transform);
		hmc.TXT[0].GetComponent<get_string>().ID.Add("help_tap");
		hmc.TXT[1].GetComponent<get_string>().ID.Add("help_hold");
		// Two tap pairs, each made of a source and an original transform with the same index.
		hmc.tap = B.Many(2, i => new help_main_control._tap { source = B.Go("tap_source" + i, hmc.transform).transform, original = B.Go("tap_original" + i, hmc.transform).transform });

		// Each name becomes both a pool member and an inactive object of that name.
		foreach (string n in new[] { "race_start_line", "GunTrail", "skyL", "skyR", "tribune", "race_mission_flag", "lava_mission_lavaGO", "shield_restart", "help_HR_grave_dead" })
			B.Set(pool, n, Off(n));
		pool.plane_shadow = Off("plane_shadow", typeof(plane_shadow));
		// pool.tribune was filled by the loop above, and its mt04_tribuna is added onto that same
		// object, so the loop must come first.
		pool.mt_tribune = pool.tribune.AddComponent<mt04_tribuna>();
		pool.fire_speedUP = Off<fire_speed_up>("fire_speedUP");
		pool.fire_speedUP.PS = B.Prts("prts", pool.fire_speedUP.transform);
		pool.S_place = Off<shot_place>("shot_place");
		pool.S_place.shot_line = B.Curve();
		pool.long_boost = Off<speed_up_long>("long_boost");
		pool.long_boost.speed_up_prts = B.Go("speed_up_prts", pool.long_boost.transform);
		pool.long_boost.speed_down_prts = B.Go("speed_down_prts", pool.long_boost.transform);
		pool.miss_point = Off<miss_point_flag>("miss_point");
		pool.miss_point.point_transform = B.Go("point", pool.miss_point.transform).transform;
		B.Go("flag", pool.miss_point.transform).Mesh<MeshRenderer>();
		pool.miss_point.YH = B.Curve();
		pool.ground_txt = Off("ground_txt", typeof(TextMesh)).transform;
		pool.bridge = Off("bridge").transform;
		B.Go("bridge_up", pool.bridge);
		B.Go("bridge_down", pool.bridge);
		pool.general = General(Off<mt09_general>("general"));
		angar an = pool.flight_mission_angar = Off<angar>("angar");
		an.Arrow = B.Go("arrow", an.transform).transform;
		an.reflect = B.Go("reflect", an.transform).Mesh<MeshRenderer>().transform;
		an.flags = B.Many(2, i => B.Go("flag" + i, an.transform));
		an.Socks = B.Many(3, i => new angar._Socks { go = B.Go("sock" + i, an.transform) });
		pool.help_HR_grave = Off("help_HR_grave");
		pool.help_HR_grave_anim = B.Anim(B.Go("grave_anim", pool.help_HR_grave.transform), "Take 001");
		pool.help_HR_grave_screen = B.Go("grave_screen", pool.help_HR_grave.transform).Mesh<MeshRenderer>();

		pool.addscore = B.Ui("addscore", nuiGo.transform).GetComponent<RectTransform>();
		pool.addscore_pool = B.Ui("addscore_pool", nuiGo.transform).GetComponent<RectTransform>();
		// Six score popups under addscore_pool. Each NUI_add_score keeps the RectTransform of its
		// own text.
		pool.addscoreT = B.Many(6, i =>
		{
			Text t = B.AddUi<Text>("addscore" + i, pool.addscore_pool, typeof(NUI_add_score));
			t.GetComponent<NUI_add_score>().RT = t.GetComponent<RectTransform>();
			return t;
		});
		pool.addscore_scale = B.Curve();

		// The hearts' holder's holder turns with a turn segment and comes back under the pool.
		Transform hearts = B.Go("hearts", P("hearts_root")).transform;
		pool.heart_lifes = B.Many(5, i =>
		{
			heart_life h = B.Add<heart_life>("heart_life" + i, hearts);
			h.root = B.Go("root", h.transform).transform;
			B.Go("heart", h.root);
			h.life = B.Go("life", h.transform);
			h.life_glow = B.Go("life_glow", h.transform);
			h.life_bang = B.Go("life_bang", h.transform);
			return h;
		});
		pool.LAVA = B.Many(2, i => B.Go("lava" + i, pool.transform).Mesh<MeshRenderer>().transform);
		pool.ground_root = B.Go("ground_root", pool.transform, typeof(autoscrooll)).Mesh<MeshRenderer>().transform;
		pool.waves = P("waves");
		pool.waveL = B.Go("waveL", pool.waves).Mesh<MeshRenderer>().transform;
		pool.waveR = B.Go("waveR", pool.waves).Mesh<MeshRenderer>().transform;
		pool.wave_border_L = B.Go("wave_border_L", B.Go("wave_border_L_root", pool.transform).transform).Mesh<MeshRenderer>().transform;
		pool.wave_border_R = B.Go("wave_border_R", B.Go("wave_border_R_root", pool.transform).transform).Mesh<MeshRenderer>().transform;
		pool.water_back = B.Go("water_back", pool.transform).Mesh<MeshRenderer>().transform;
		pool.gbx_mission_ruller = P("gbx_mission_ruller");
		pool.parasuits_root = P("parasuits_root");
		pool.plane_shot_root = P("plane_shot_root"); // its bullets (plane_shot_trail) and ene_plane: Flight.cs
		pool.trails_root = P("trails_root");
		pool.circle_progress_mat = B.Go("circle_progress", pool.transform).Mesh<MeshRenderer>();

		// These three belong to pl but are parented under the pool. The shield and the shot target
		// start inactive; boom_arrow does not.
		pl.Hero_shield = B.Go("hero_shield", pool.transform).Inactive();
		pl.boom_arrow = B.Go("boom_arrow", pool.transform);
		B.Go("arrow_line", pl.boom_arrow.transform).Mesh<SkinnedMeshRenderer>();
		B.Go("arrow_head", pl.boom_arrow.transform).Mesh<MeshRenderer>();
		pl.shot_target = B.Go("shot_target", pool.transform).Inactive();
		// This comes last, once everything, pl's pieces included, sits under the pool, so ArtAll
		// is handed the whole pool subtree.
		B.ArtAll(pool.transform);
	}

	/// <summary>
	/// Fill for the three pooled parachutes: a skinned canopy and three part objects.
	/// </summary>
	static void Parachute(parasuit p)
	{
		p.cupol = B.Go("cupol", p.transform).Mesh<SkinnedMeshRenderer>();
		p.root = B.Many(3, i => B.Go("part" + i, p.transform));
	}

	static GameObject Splash(string name)
	{
		// Used for the three pool splashes. PRTS and SPL are one-element arrays, and B.Anim is
		// given the splash object itself.
		splash s = Off<splash>(name);
		s.PRTS = new[] { B.Prts("prts", s.transform) };
		s.SPL_root = B.Go("spl_root", s.transform);
		s.SPL = new[] { B.Go("spl", s.SPL_root.transform).Mesh<SkinnedMeshRenderer>().gameObject };
		s.ANIM = B.Anim(s.gameObject, "Take 001");
		return s.gameObject;
	}
}
