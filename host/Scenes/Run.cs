// The pieces of a run that the pool hands out and that the rides meet: the crates' contents, the walls' blank mesh (its
// one-unit footprint, scaled 5 by the pool), the meteors, the fireball's flame,
// the hearts' holder, the shielded restart's trail.
using System;
using UnityEngine;

static partial class MainGameScene
{
	static void Run()
	{
		// Each crate of pool.airbox holds what its name says.
		foreach (air_box_2._content c in Enum.GetValues(typeof(air_box_2._content)))
			((air_box_2)B.Get(pool.airbox, c.ToString())).content = c;

		foreach (Transform w in pool.walls)
			w.gameObject.Comp<MeshFilter>().mesh = new Mesh { size = new Vector3(0.2f, 0.25f, 0.2f) };

		// Meteors fall straight down from 30 units up and land with 0.75 s of their 2 s left.
		meteor m = pool.meteors.gameObject.AddComponent<meteor>();
		m.PS = pool.meteors;
		pool.meteors.transform.eulerAngles = new Vector3(90, 0, 0);
		pool.meteors.startLifetime = 2;
		pool.meteors.startSpeed = 24;

		// The fireball's flame: the particles are child 0, the trail child 1, and the flame meshes.
		fire_speed_up fire = pool.fire_speedUP;
		B.Go("trail", fire.transform).Mesh<MeshRenderer>();
		fire.SMR = new[] { B.Go("flame", fire.transform).Mesh<SkinnedMeshRenderer>() };

		// The hearts sit in a holder under the pool: a turn hangs that holder (heart_lifes[0]'s
		// parent) on the turning ground while the world turns, and gives it back to the pool after.
		Transform hearts = B.Go("heart_lifes", pool.transform).transform;
		foreach (heart_life h in pool.heart_lifes)
			h.transform.SetParent(hearts, false);

		GameObject sr = pool.shield_restart;
		B.Go("trail_mesh", sr.transform).Mesh<MeshRenderer>();
		shield_restart_trail trail = sr.AddComponent<shield_restart_trail>();
		trail.lerp = B.Curve();
		trail.TrailT = B.Go("trail", sr.transform).transform;
	}
}
