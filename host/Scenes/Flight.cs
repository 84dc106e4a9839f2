// The flight (mt10_flight): its ground pieces, the plane's landing gear, guns and flying height,
// the hero's bullets under plane_shot_root, the air bombs, and the boss plane (plane_enemy) with
// its smoke, turret, cannon bullets and six engines.
using System.Linq;
using UnityEngine;

static partial class MainGameScene
{
	static void Flight()
	{
		mt10_flight flight = lv.bosses_missions.Select(m => m.GetComponent<mt10_flight>()).First(f => f != null);
		flight.GR_take_off = lv.all_missions[0].GetComponent<mt00_tavern>().GR_take_off;
		flight.GR_in_air = Ground("gr_in_air", ground_new.GR_type.air, false, ground_new.air_type.in_air, airbox: false);
		flight.GR_landing = Ground("gr_landing", ground_new.GR_type.air, false, ground_new.air_type.landing, airbox: false);

		// The plane: two landing-gear legs (bike.control_specials turns wheels 0 and 1), guns on the wings.
		bike plane = ic.transport.plane.GetComponent<bike>();
		Transform body = plane.transform.Find("bike_body");
		plane.wheels = B.Many(2, i =>
		{
			GameObject leg = B.Go("gear" + i, body);
			leg.transform.localPosition = new Vector3(0, -0.1f, i == 0 ? 0.3f : -0.3f);
			leg.Mesh<MeshRenderer>();
			return new bike._wheels { GO = leg, enable_trail = false, type = bike.wheel_type.moto };
		});
		for (int i = 0; i < plane.plane_guns.Length; i++)
			plane.plane_guns[i].transform.localPosition = new Vector3(0.3f, 0, i == 0 ? 0.5f : -0.5f);
		plane.plane_shot_speed = 8;
		// Flying height over plane_land: 0.5 in the air, on the ground at the hangar.
		pl.plane_landing = B.Curve(0.5f, 0);

		// The hero's bullets: children of plane_shot_root, which plane_enemy and airbomb_controller scan.
		pool.plane_shot_trail = B.Many(8, i =>
		{
			GameObject shot = B.Go("plane_shot" + i, pool.plane_shot_root).Inactive();
			shot.Mesh<MeshRenderer>();
			bullet b = shot.AddComponent<bullet>();
			b.plane = true;
			b.life_speed = 1;
			return shot;
		});

		// Air bombs: dropped in place, they hit on x and z, so they live long enough for the hero to come.
		airbomb_controller bombs = pool.air_bombs.gameObject.AddComponent<airbomb_controller>();
		bombs.Particles = pool.air_bombs;
		pool.air_bombs.startLifetime = 5;

		pool.ene_plane = Off("ene_plane");
		Transform ep = pool.ene_plane.transform;
		B.Prts("smoke", ep);
		plane_enemy boss = pool.ene_plane_S = pool.ene_plane.AddComponent<plane_enemy>();
		boss.ASplaneLoop = pool.ene_plane.AddComponent<AudioSource>();
		B.Go("body", ep).Mesh<MeshRenderer>();
		boss.turrel = B.Go("turrel", ep).transform;
		boss.canon = B.Go("canon", boss.turrel).Mesh<MeshRenderer>().transform;
		// The turret's aim (its yaw toward the hero) is its local -x: the bullets fly that way.
		boss.canonPS = B.Prts("canon_shots", boss.turrel);
		boss.canonPS.transform.localEulerAngles = new Vector3(0, -90, 0);
		boss.canonPS.startSpeed = 8;
		boss.canonPS.startLifetime = 1;
		boss.canonPS.gameObject.AddComponent<planeshot_controller>().PS = boss.canonPS;
		boss.engines = B.Many(6, i =>
		{
			GameObject en = B.Go("engine" + i, ep, typeof(npc_life));
			en.transform.localPosition = new Vector3(0, 0, i - 2.5f);
			return new plane_enemy._engine
			{
				en_GO = en,
				MR = en.Mesh<MeshRenderer>(),
				vint = B.Go("vint", en.transform).Tagged("ene_target").transform,
				PS = B.Prts("engine_smoke", en.transform),
			};
		});
	}
}
