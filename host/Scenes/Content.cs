// Prefab templates (active children of the inactive `__prefabs`, so clones wake at once):
// the hero skins, the vehicles with their wheels, the gun, reflections, trails, UI rows and the
// crown cards, and instance_content that hands them out.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	static readonly string[] SkinNames = { "skin00_hellrider", "skin01_bandit", "skin02_cowboy", "skin03_viking", "skin04_samurai", "skin05_ghost" };
	static readonly string[] CrownCards = { "01upd_gun", "02upg_megabomb", "03upd_lifeX2", "04upd_roulette", "05upd_shield_speedup", "06upd_lifeX3" };
	static readonly string[] BikerClips = { "run", "wake_up", "off_bike", "boat_jump", "on_bike", "on_bike_stay", "jump_on_bike", "stand",
		"crash_falling", "crash_sonic", "crash_dead", "on_bike_shot_l", "on_bike_shot_r" };

	const int IgnoreRaycast = 2;

	static GameObject Prefab(string name, params Type[] types) => B.Go(name, prefabs, types);

	static T Prefab<T>(string name, params Type[] more) where T : Component => Prefab(name, new[] { typeof(T) }.Concat(more).ToArray()).GetComponent<T>();

	static void Content()
	{
		ic.transport = new instance_content._transport
		{
			bike = Vehicle("bike", bike._Ttype.ground, 2),
			sled = Vehicle("sled", bike._Ttype.ground, 0),
			tricycle = Vehicle("tricycle", bike._Ttype.ground, 3),
			ATV = Vehicle("ATV", bike._Ttype.ground, 4),
			boat = Vehicle("boat", bike._Ttype.water, 0),
			plane = Vehicle("plane", bike._Ttype.air, 0),
		};
		// The gun's fly-off script wakes only on a dropped copy (biker.drop_weapon enables it); left on,
		// the hero's own gun would fly off and be gone a second after it is drawn.
		droped_gun gun = Prefab<droped_gun>("gun");
		gun.enabled = false;
		gun.Yspeed = B.Curve();
		gun.scale = B.Curve(1, 1);
		gun.rotate = B.Curve();
		B.Go("gun_mesh", gun.transform).Mesh<MeshRenderer>();
		ic.weapon = new instance_content._weapon { gun = gun.gameObject };
		ic.specials = new instance_content._specials { bike_reflect = Reflection("bike_reflect"), biker_reflect = Reflection("biker_reflect") };
		ic.npc_phys_boll = Prefab("npc_phys_boll", typeof(Rigidbody), typeof(SphereCollider));
		ic.npc_phys_boll.layer = IgnoreRaycast;
		ic.effects = new instance_content._effects
		{
			wheel_trail = Prefab("wheel_trail", typeof(wheel_trail), typeof(TrailRenderer)).Tagged("wheel_trail"),
			wing_trail = Prefab("wing_trail", typeof(wingtrail), typeof(TrailRenderer)),
			parasuit = Prefab<parasuit>("parasuit").gameObject,
		};
		Parachute(ic.effects.parasuit.GetComponent<parasuit>());
		ic.test_box = Prefab("test_box", typeof(BoxCollider));
		ic.UI = new instance_content._UI
		{
			skin_name = SkinRow(),
			lang_point = B.Ui("lang_point", prefabs, typeof(Text), typeof(NUI_lang_select_this)),
			journal_point = B.Ui("journal_point", prefabs, typeof(Text)),
		};
		ic.UI.lang_point.Btn(ic.UI.lang_point.GetComponent<NUI_lang_select_this>().select_this);
		ic.train = Train();
		ic.grounds = new GameObject[0];
	}

	static GameObject Reflection(string name)
	{
		GameObject r = Prefab(name, typeof(npc_reflect));
		B.Go("mesh", r.transform).Mesh<MeshRenderer>();
		return r;
	}

	static GameObject Vehicle(string name, bike._Ttype type, int wheels)
	{
		bike bk = Prefab<bike>(name, typeof(Rigidbody), typeof(BoxCollider));
		GameObject go = bk.gameObject.Tagged("bike");
		go.GetComponent<Rigidbody>().isKinematic = true;
		go.GetComponent<BoxCollider>().isTrigger = true;
		bk.Ttype = type;
		Transform back = B.Go("back_side", go.transform).transform;
		back.localPosition = new Vector3(-0.6f, 0, 0);
		Transform front = B.Go("front_side", go.transform).transform;
		front.localPosition = new Vector3(0.6f, 0, 0);
		GameObject trigger = B.Go("collider", front, typeof(BoxCollider), typeof(bike_collider));
		trigger.GetComponent<BoxCollider>().isTrigger = true;
		trigger.layer = go.layer = IgnoreRaycast;
		B.Go("left_side", go.transform).transform.localPosition = new Vector3(0, 0, 0.3f);
		B.Go("right_side", go.transform).transform.localPosition = new Vector3(0, 0, -0.3f);
		GameObject body = B.Go("bike_body", go.transform);
		GameObject mesh = B.Go("mesh", body.transform);
		mesh.Mesh<MeshRenderer>();
		bk.Meshs = new[] { mesh };
		bk.wheels = B.Many(wheels, i =>
		{
			GameObject w = B.Go("wheel" + i, body.transform);
			w.Mesh<MeshRenderer>();
			return new bike._wheels { GO = w, trail = w.transform, type = wheels > 2 ? bike.wheel_type.avto : bike.wheel_type.moto, enable_trail = true };
		});
		bk.plane_guns = type == bike._Ttype.air ? B.Many(2, i => B.Go("plane_gun" + i, body.transform)) : new GameObject[0];
		bk.wing_trails = type == bike._Ttype.air ? B.Many(2, i => B.Go("wing_trail" + i, body.transform)) : new GameObject[0];
		bk.boat_wave = type == bike._Ttype.water ? B.Many(9, i => new bike._boat_wave { GO = B.Go("boat_wave" + i, go.transform) }) : new bike._boat_wave[0];
		if (type == bike._Ttype.water) bk.boat_rul = B.Go("boat_rul", body.transform);
		return go;
	}

	static GameObject Skin(string name)
	{
		GameObject go = Prefab(name, typeof(biker), typeof(Animation), typeof(SkinnedMeshRenderer)).Tagged("human_target");
		biker bk = go.GetComponent<biker>();
		B.Anim(go, BikerClips);
		Transform root = B.Path(go.transform, "root");
		B.Path(root, "spine/item_s");
		B.Path(root, "spine/spine_l/lh1/lh2/item_l");
		B.Path(root, "spine/spine_r/rh1/rh2/item_r");
		B.Path(root, "spine/head");
		bk.prt = new biker._prt { root = root };
		bk.shadow = B.Go("shadow", go.transform).Mesh<MeshRenderer>().transform;
		bk.MeshR = go.GetComponent<SkinnedMeshRenderer>();
		bk.MeshR.material = B.Mat();
		bk.special_transport = new biker._special_transport();
		bk.b_scale = 1;
		return go;
	}

	static GameObject CrownCard(string name)
	{
		GameObject card = Prefab(name);
		Transform flip = B.Go("flip", card.transform).transform;
		B.Add<TextMesh>("lock_label", flip);
		B.Go("card_back", card.transform).Mesh<MeshRenderer>();
		B.Go("card_name", card.transform, typeof(TextMesh), typeof(get_string));
		return card;
	}
}
