// What the boss missions spawn or read besides their own prefab: the general (mt09) that
// mt09_general_skeleton wakes in the pool, with its legs, feet, sword, eyes, shadow and crown.
using UnityEngine;

static partial class MainGameScene
{
	static GameObject Part(string name, Transform parent) => B.Go(name, parent).Mesh<MeshRenderer>().gameObject;

	/// <summary>The general: a pelvis with two IK legs (leg, knee, foot), the sword with its hit waves, eyes, shadow and the big crown.</summary>
	static mt09_general General(mt09_general g)
	{
		Transform t = g.transform;
		g.crown_fall_curve_y = B.Curve(50, 0);
		g.crown_fall_curve_scale = B.Curve(1, 0);
		g.pelvis = Part("pelvis", t);
		g.sword = Part("sword", t);
		g.danger = Part("danger", t);
		g.general_sword_hit = SwordHit("general_sword_hit", t, false);
		g.general_sword_hit_water = SwordHit("general_sword_hit_water", t, true);
		g.step = B.Many(2, i =>
		{
			var s = new mt09_general._step { GO = Part("step" + i, t) };
			s.Piatka = Part("piatka", s.GO.transform);
			s.root = Part("root", s.GO.transform);
			s.GO.AddComponent<BoxCollider>().isTrigger = true;
			s.GO.AddComponent<mt09_stopa_collider>();
			s.underwater = new[] { Part("underwater0", s.GO.transform), Part("underwater1", s.GO.transform), B.Prts("underwater2", s.GO.transform).gameObject };
			s.foot_hit = FootHit("foot_hit", s.GO.transform);
			s.foot_hit_water = FootHit("foot_hit_water", s.GO.transform);
			return s;
		});
		g.leg_L = Leg("leg_L", g.pelvis.transform, g.step[0]);
		g.leg_R = Leg("leg_R", g.pelvis.transform, g.step[1]);
		for (int i = 0; i < 2; i++)
		{
			mt09_eyes e = B.Add<mt09_eyes>("eye" + i, g.pelvis.transform);
			e.side = i == 0 ? 1 : -1;
			B.Prts("burst", e.transform);
		}
		var sh = new mt09_general._shadow { GO = B.Go("shadow", t) };
		sh.step_l = Part("step_l", sh.GO.transform);
		sh.step_r = Part("step_r", sh.GO.transform);
		sh.pelvis = Part("pelvis", sh.GO.transform);
		sh.spine = Part("spine", sh.pelvis.transform);
		sh.hends = Part("hends", sh.pelvis.transform);
		sh.head = Part("head", sh.spine.transform);
		sh.crown = Part("crown", sh.head.transform);
		sh.mesh = B.Go("mesh", sh.GO.transform);
		sh.mesh.AddComponent<SkinnedMeshRenderer>().material = B.Mat("general_shadow");
		g.shadow = sh;
		var crown = new mt09_general._big_crown { GO = Part("big_crown", t) };
		crown.reflect = Part("reflect", t);
		crown.shadow = Part("crown_shadow", t).GetComponent<MeshRenderer>();
		crown.prts = B.Prts("crown_prts", t).gameObject;
		crown.spec = Part("spec", t);
		g.big_crown = crown;
		return g;
	}

	static GameObject Leg(string name, Transform parent, mt09_general._step step)
	{
		var ik = B.Add<mt09_leg_ik>(name, parent);
		ik.leg = Part("leg", ik.transform);
		Part("shin", ik.leg.transform);
		ik.knee = Part("knee", ik.leg.transform);
		ik.stopa_root = step.root;
		return ik.gameObject;
	}

	static GameObject FootHit(string name, Transform parent)
	{
		var f = B.Add<mt09_foot_hit>(name, parent);
		f.splash = Part("splash", f.transform);
		f.DirtParticlesPrimary = B.Prts("dirt1", f.transform);
		f.DirtParticlesSecondary = B.Prts("dirt2", f.transform);
		f.gameObject.SetActive(false);
		return f.gameObject;
	}

	/// <summary>
	/// The sword's hit, children in GetChild order: 0-1 the side waves; on land 2-4 dirt particles,
	/// on water (dirt_color off) 2 the wave, 3 the tint, 4 the crack; 5 the main wave.
	/// </summary>
	static GameObject SwordHit(string name, Transform parent, bool water)
	{
		var h = B.Add<mt09_sword_hit>(name, parent);
		h.dirt_color = !water;
		Part("side0", h.transform);
		Part("side1", h.transform);
		for (int i = 2; i < 5; i++)
		{
			if (water) Part("water" + i, h.transform);
			else B.Prts("dirt" + i, h.transform);
		}
		h.main_wave = Part("main_wave", h.transform).transform;
		h.gameObject.SetActive(false);
		return h.gameObject;
	}

	/// <summary>
	/// The train's templates (mt05_train builds it from them): two bases, whose children 0-4 are the
	/// running gear (0 the rolling mesh, 1 the look-at point of the next base, 2 the coupling), the part
	/// becoming child 5; and the parts, named as mt05_train tells them apart.
	/// </summary>
	static instance_content._train Train()
	{
		return new instance_content._train
		{
			b_ground = TrainBase("train_base_ground"),
			b_water = TrainBase("train_base_water"),
			c_cabin = Cabin(),
			c_prizon = Prison(),
			c_tower = Tower(),
			c_gaz = Gaz(),
			c_container = Car("part_container"),
		};
	}

	static GameObject TrainBase(string name)
	{
		GameObject b = Prefab(name, typeof(mt05_base));
		Part("wheels", b.transform);
		B.Go("look_at", b.transform);
		Part("coupling", b.transform);
		B.Go("gear3", b.transform);
		B.Go("gear4", b.transform);
		return b;
	}

	/// <summary>A car: child 0 its body, child 1 what the hero hits or frees (solid, on the road's layer).</summary>
	static GameObject Car(string name)
	{
		GameObject c = Prefab(name);
		Part("body", c.transform);
		GameObject core = Part("core", c.transform);
		core.AddComponent<BoxCollider>();
		return c;
	}

	/// <summary>
	/// The cabin: child 1 the head with the eyes (its child 0 flies off), children 2-10 shields,
	/// engine, skulls, fire and smoke, child 11 the armour (covsh) that bombs ricochet off.
	/// </summary>
	static GameObject Cabin()
	{
		GameObject c = Car("part_cabin");
		Transform head = c.transform.GetChild(1);
		var cb = c.AddComponent<mt05_cabin>();
		cb.eye_l = B.Add<mt09_eyes>("eye_l", head).gameObject;
		B.Prts("burst", cb.eye_l.transform);
		cb.eye_r = Part("eye_r", head);
		cb.shields = Part("shields", c.transform);
		cb.engine = Part("engine", c.transform);
		cb.engineMR = cb.engine.GetComponent<MeshRenderer>();
		cb.skulls = Part("skulls", c.transform);
		cb.fire = B.Many(3, i => B.Prts("fire" + i, c.transform));
		cb.smoke = B.Many(3, i => B.Prts("smoke" + i, c.transform));
		cb.covsh = Part("covsh", c.transform);
		cb.covsh_dirt_mesh = Part("covsh_dirt", cb.covsh.transform).GetComponent<MeshRenderer>();
		cb.motor_loop = c.AddComponent<AudioSource>();
		return c;
	}

	/// <summary>The prison car: body, cage, and two hostages (children 2 and 3) who leave it when they jump.</summary>
	static GameObject Prison()
	{
		GameObject c = Car("part_prison");
		for (int i = 0; i < 2; i++)
		{
			var h = B.Add<mt05_hostage>("hostage" + i, c.transform);
			Part("sprite", h.transform);
			h.Art();
		}
		return c;
	}

	/// <summary>The tower car: child 1 the tower with its skeleton (whose child 0 is the sprite); it goes off when the tower falls.</summary>
	static GameObject Tower()
	{
		GameObject c = Car("part_tower");
		var t = c.AddComponent<mt05_tower>();
		t.tower = c.transform.GetChild(1).gameObject;
		t.skelet = B.Go("skelet", t.tower.transform);
		Part("sprite", t.skelet.transform);
		return c;
	}

	/// <summary>The gas car: child 1 the tank, its children 0 the hit mark, 1-4 the fire stages, 5 the valve (child 0 the cap).</summary>
	static GameObject Gaz()
	{
		GameObject c = Car("part_gaz");
		c.AddComponent<mt05_gaz>();
		Transform tank = c.transform.GetChild(1);
		Part("hit", tank);
		for (int i = 1; i < 5; i++) B.Prts("fire" + i, tank).gameObject.SetActive(false);
		Part("cap", Part("valve", tank).transform);
		return c;
	}
}
