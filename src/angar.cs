/*
 * Runs a roadside hangar where the hero changes vehicle. `reset_angar` spawns the next vehicle of
 * the requested type at the hangar: the hero biker's special transport if one is set, otherwise
 * the default bike, boat or plane. Each frame it animates the flags and the windsock chain. Unless
 * it is decor, it pulls the hero's bike into the hangar's Z lane as it nears and swaps the hero
 * onto the spawned vehicle once the hero passes the hangar's X. It switches itself off when the
 * hero is 20 units past it.
 */
using System;
public class angar : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject[] flags = default(UnityEngine.GameObject[]);
	public UnityEngine.GameObject newBike = default(UnityEngine.GameObject);
	public float wind_angle = 225f;
	public UnityEngine.Transform Arrow = default(UnityEngine.Transform);
	public UnityEngine.Transform reflect = default(UnityEngine.Transform);
	public bool rnd_place = default(bool);
	internal bool decor = default(bool);
	private bool switched = default(bool);
	public angar._Socks[] Socks = default(angar._Socks[]);
	private bool send_air_shop = default(bool);
	public angar() : base() 
	{
	}
	private void OnEnable ()
	{
		// The arrow is shown only for a hangar turned more than 90 degrees. It starts at x 4 and
		// slides toward 8 in Update.
		if (base.transform.eulerAngles.y > 90f)
		{
			this.Arrow.gameObject.active = true;
			this.Arrow.localPosition = new UnityEngine.Vector3((float)4, (float)0.21, (float)0);
		}
		else 
		{
			this.Arrow.gameObject.active = false;
		}
	}
	public void reset_angar (bike._Ttype bike_type)
	{
		this.decor = false;
		if (this.newBike)
		{
			// Removes any vehicle left waiting from an earlier reset before a new one is spawned.
			UnityEngine.Object.Destroy(this.newBike);
		}
		this.switched = false;
		UnityEngine.GameObject Bike = null;
		if (bike_type.Equals(bike._Ttype.ground))
		{
			if (GameState.Player.Hero_biker && GameState.Player.Hero_biker.special_transport.ground)
			{
				Bike = GameState.Player.Hero_biker.special_transport.ground;
			}
			else 
			{
				Bike = GameState.InstanceContent.transport.bike;
			}
		}
		if (bike_type.Equals(bike._Ttype.water))
		{
			if (GameState.Player.Hero_biker && GameState.Player.Hero_biker.special_transport.water)
			{
				Bike = GameState.Player.Hero_biker.special_transport.water;
			}
			else 
			{
				Bike = GameState.InstanceContent.transport.boat;
			}
		}
		if (bike_type.Equals(bike._Ttype.air))
		{
			if (GameState.Player.Hero_biker && GameState.Player.Hero_biker.special_transport.air)
			{
				Bike = GameState.Player.Hero_biker.special_transport.air;
			}
			else 
			{
				Bike = GameState.InstanceContent.transport.plane;
			}
		}
		var Pos = base.transform.position;
		this.newBike = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(Bike, Pos, UnityEngine.Quaternion.identity)));
		if (GameState.Player.Hero_biker)
		{
			// Uses the same scale as the hero's riders: `bikers_scale` times the biker's own
			// `b_scale`.
			this.newBike.transform.localScale = new UnityEngine.Vector3(GameState.Player.bikers_scale, GameState.Player.bikers_scale, GameState.Player.bikers_scale) * GameState.Player.Hero_biker.b_scale;
		}
	}
	private void Update ()
	{
		var Hpos = GameState.Player.HeroBikeT.position;
		if (Hpos.x > base.transform.position.x + (int)20)
		{
			base.gameObject.active = false;
		}
		else if (this.Arrow.gameObject.active)
		{
			this.Arrow.localPosition = UnityEngine.Vector3.Lerp(this.Arrow.localPosition, new UnityEngine.Vector3((float)8, (float)0.21, (float)0), UnityEngine.Time.deltaTime * 3f);
		}
		this.control_flags();
		if (!this.decor)
		{
			if ((GameState.Player.Hero && GameState.Player.Hero_biker.bike))
			{
				var Hr = GameState.Player.Hero_biker.bike;
				// Nearness along X: R is 1 within 1 unit and 0 beyond 11 units. For example, a gap
				// of 4 gives 1 − (0.4 − 0.1) = 0.7.
				var R = 1f - UnityEngine.Mathf.Clamp01(UnityEngine.Mathf.Abs(base.transform.position.x - Hr.transform.position.x) * 0.1f - 0.1f);
				var Bpos = base.transform.position;
				// Steering applies only when the bike is already within 1.5 units of the hangar's
				// Z.
				if (UnityEngine.Mathf.Abs(Bpos.z - Hr.transform.position.z) < (float)1.5)
				{
					// Auto-drift and god mode turn on within about 3 units, or within 5 units
					// while the hangar is still ahead.
					if (R > (float)0.7 || R > (float)0.5 && base.transform.position.x > Hr.transform.position.x)
					{
						GameState.Player.Hero_bike.auto_drift = true;
						GameState.Player.Hero_bike.god = true;
					}
					// The bike's Z moves toward the hangar's Z at a rate taken from
					// `quavevan.Hermite` over 0 to 5 at R.
					Hr.transform.position = UnityEngine.Vector3.Lerp(Hr.transform.position, new UnityEngine.Vector3(Hr.transform.position.x, Hr.transform.position.y, base.transform.position.z), UnityEngine.Time.deltaTime * quavevan.Hermite((float)0, (float)5, R));
					// Within 2 units the movement angle is eased toward 0, which straightens the
					// bike for the swap.
					if (R > (float)0.8)
					{
						GameState.Player.Hero_bike.cur_movement_angle = UnityEngine.Mathf.Lerp(GameState.Player.Hero_bike.cur_movement_angle, (float)0, UnityEngine.Time.deltaTime * 15f);
					}
				}
			}
			if (GameState.Player.HeroBikeT)
			{
				var T = GameState.Player.HeroBikeT.position;
				// From 7.5 units before the hangar to 2 units after it, the trail is held.
				if (T.x + 7.5f > base.transform.position.x && GameState.Player.HeroBikeT.position.x - 2f < base.transform.position.x)
				{
					GameState.Player.Hero_bike.hold_trail = 3;
				}
			}
			// The swap happens once per reset, on the first frame the hero's X is beyond the
			// hangar.
			if (!this.switched && GameState.Player.HeroBikeT)
			{
				var Hp = GameState.Player.HeroBikeT.position;
				if (Hp.x > base.transform.position.x)
				{
					this.switch_transport();
				}
			}
		}
	}
	private void switch_transport ()
	{
		if (!GameState.Player.help.first_ice_drift && GameState.Levels.cur_zone_type == levels.zones_types.ice)
		{
			GameState.MenuUi.call_plane_girl_str("kiwi_ice_drift_danger", NUI_menu._plane_girl_mode.online_message, NUI_kiwi._Atype.ooy);
			GameState.MenuUi.slomo_timer = (float)2;
			GameState.Player.help.first_ice_drift = true;
			GameState.SaveLoad.save_help();
		}
		if (!GameState.Player.help.main_game)
		{
			GameState.MenuUi.call_plane_girl_str("kiwi_mt10_help_start", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
			GameState.MenuUi.slomo_timer = (float)1;
		}
		this.switched = true;
		// `Ds` is true, so the new vehicle always starts auto-drifting with a zero movement angle.
		var Ds = true;
		var OldBike = GameState.Player.Hero_biker.bike;
		// The spawned vehicle becomes the biker's bike before `biker2bike` and the script refresh,
		// so `Hero_bike` below refers to the new vehicle.
		GameState.Player.Hero_biker.bike = this.newBike;
		GameState.Player.Hero_biker.biker2bike();
		GameState.Player.update_hero_scripts();
		if (GameState.Player.Hero_bike.Ttype.Equals(bike._Ttype.air))
		{
			GameState.Audio.play(GameState.Audio.BIKE.plane_takeoff);
			GameState.Player.Hero_biker.shadow.gameObject.active = false;
		}
		else 
		{
			GameState.Audio.play(GameState.Audio.BIKE.start);
			GameState.Player.Hero_biker.shadow.gameObject.active = true;
		}
		GameState.Player.Hero_biker.MeshR.material.SetColor(@"_TintColor", UnityEngine.Color.white);
		// The old bike's component is read before the old bike is destroyed, so its
		// `movement_enable` and speed carry over to the new vehicle.
		var O = OldBike.GetComponent<bike>();
		GameState.Player.Hero_bike.auto_drift = Ds;
		if (Ds)
		{
			GameState.Player.Hero_bike.cur_movement_angle = (float)0;
		}
		GameState.Player.Hero_bike.movement_enable = true;
		// The old bike's value overrides the line before it.
		GameState.Player.Hero_bike.movement_enable = O.movement_enable;
		GameState.Player.Hero_bike.god = true;
		GameState.Player.Hero_bike.cur_movement_speed = O.cur_movement_speed;
		UnityEngine.Object.Destroy(OldBike);
		// Clearing the reference keeps a later `reset_angar` from destroying the vehicle the hero
		// now rides.
		this.newBike = null;
		GameState.Player.set_AI(GameState.Player.Hero, false);
		GameState.Audio.switch_drift_loop();
	}
	private void control_flags ()
	{
		unchecked
		{
			{
				var Index = 0;
				var Flags = this.flags;
				while (Index < Flags.Length)
				{
					UnityEngine.GameObject F = Flags[Index];
					++Index;
					// Each flag points along `wind_angle` + 90 and flutters ±10 degrees. Its world
					// X shifts the sine's phase so neighbouring flags move out of step.
					F.transform.localEulerAngles = new UnityEngine.Vector3((float)90, 0f, this.wind_angle + (float)90 + UnityEngine.Mathf.Sin(UnityEngine.Time.time * 12.5f + F.transform.position.x) * 10);
				}
			}
			// The first windsock segment swings on a sum of sines at different rates, which gives
			// an irregular motion. `Socks` needs at least one entry.
			this.Socks[0].ang = new UnityEngine.Vector3((UnityEngine.Mathf.Sin(UnityEngine.Time.time * 7.5f) + (UnityEngine.Mathf.Sin(UnityEngine.Time.time * 5.75f) - 0.25f)) * 1.5f + UnityEngine.Mathf.Sin(UnityEngine.Time.time * 7.5f) + UnityEngine.Mathf.Sin(UnityEngine.Time.time * 5.5f * 1.5f), UnityEngine.Mathf.Sin(UnityEngine.Time.time * 7.5f + 1.15f) * 5 + UnityEngine.Mathf.Sin(UnityEngine.Time.time * 5.5f + 1.25f) * 2, (float)0);
			this.Socks[0].go.transform.eulerAngles = (this.Socks[0].ang + new UnityEngine.Vector3((float)90, (float)0, (float)0));
			{
				var Next = 1;
				var Count = this.Socks.Length;
				while (Next < Count)
				{
					int I = Next++;
					// Each later segment eases toward three times the angle of the segment before
					// it, so the swing grows and lags along the chain.
					this.Socks[I].ang = UnityEngine.Vector3.Lerp(this.Socks[I].ang, (this.Socks[I - 1].ang * 3f), UnityEngine.Time.deltaTime * 5f);
					this.Socks[I].go.transform.eulerAngles = (this.Socks[I].ang + new UnityEngine.Vector3((float)90, (float)0, (float)0));
				}
			}
		}
	}
	/// <summary>
	/// One windsock segment: its object and the angle it currently has, to which 90 degrees on X is
	/// added when it is applied.
	/// </summary>
	[Serializable]public class _Socks : object
	{
		public _Socks() : base() 
		{
		}
		public UnityEngine.GameObject go = default(UnityEngine.GameObject);
		internal UnityEngine.Vector3 ang = default(UnityEngine.Vector3);
	}
}
