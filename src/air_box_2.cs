/*
 * Runs a supply crate that waits until the hero is within 15 units on x, then drops from height 5
 * under a pooled parachute, spinning and swaying until it reaches its floor height (lower in river
 * zones). There it detaches the parachute and may start bobbing on water. When the hero comes
 * within 1.25 units on the ground plane while not crashed, realize_content grants the reward once,
 * and the root then shrinks while flying toward the hero before the object deactivates, opening
 * the shop for shop crates. Crates left 15 units behind the camera are deactivated.
 */
using UnityEngine;

public class air_box_2 : MonoBehaviour {
	internal GameObject parasuit=null;
	public	enum _content {life,xxl,miss_point,shop,weapon,shield, fireball, megabomb, shield_SUP};
	public _content content;
	/// <summary>
	/// Stays false until the hero first comes near; setting it starts the drop, so the spawn block
	/// below runs only once.
	/// </summary>
	internal bool active=false;
	public Transform root;
	public GameObject root_cont;
	public GameObject water;
	/// <summary>
	/// Set once the reward has been granted; it blocks a second grant and starts the fly-to-hero
	/// animation.
	/// </summary>
	internal bool content_null;
	public Vector3 content_offset;
	/// <summary>
	/// Landing height: -0.5 in river zones, otherwise 0, chosen when the drop starts.
	/// </summary>
	float minY=0;
	/// <summary>
	/// Yaw spin speed in degrees per second while under the parachute.
	/// </summary>
	internal float RandomAngle=0;
	/// <summary>
	/// Pickup animation progress, counting down from 0.6 at three per second, so the animation
	/// lasts 0.2 seconds.
	/// </summary>
	internal float take=0.6f;
	void Start () {
		if (water) {
			water.active=false;
		}
		
		RandomAngle=Random.Range(-100f,100f);
	}
	
	void Update () {
		Vector3 _spawn_center=transform.position;
		if (_spawn_center.x+15<GameState.cam_root.transform.position.x) {
			this.gameObject.active=false;
		}

		if (active) {
		if (parasuit) {
			transform.position-=new Vector3(0,3.5f,0)*Time.deltaTime;
			root.localEulerAngles=new Vector3(270+Mathf.Sin(Time.time*5)*5,0,0);
			transform.eulerAngles+=new Vector3(0,RandomAngle,0)*Time.deltaTime;
			// On landing the parachute is unparented and its reference cleared, which ends this
			// falling branch for later frames.
			if (transform.position.y<minY) {
				transform.position=new Vector3(transform.position.x,minY,transform.position.z);
				parasuit.transform.parent=null;parasuit=null;
				root.localEulerAngles=new Vector3(270,0,0);
				// Water bobbing starts only after a river landing, since minY is -0.5 there and 0
				// elsewhere.
				if (water && minY<-0.4f) {
					water.active=true;
				}
			}
		}
			if (water && water.active) {
				// Eases toward -0.75 plus a sine of amplitude 0.15, so the crate floats between
				// heights -0.9 and -0.6.
				transform.position=Vector3.Lerp(transform.position,new Vector3(transform.position.x,-0.75f+Mathf.Sin(Time.time*3)*0.15f,transform.position.z),Time.deltaTime*5);
				root.localEulerAngles=new Vector3(270+Mathf.Sin(Time.time*5)*5,Mathf.Cos(Time.time*2.5f)*5,0);
			}

		}else{
			if (GameState.Player.Hero) {
				Vector3 HP=GameState.Player.Hero.transform.position;
			if (HP.x+15>transform.position.x) {
					if (!active) {
						GameState.POOL.add_plane_shadow(new Vector3(transform.position.x,0,transform.position.z),Random.Range(0,360));
					}

				active=true;
				transform.position=new Vector3(transform.position.x,5,transform.position.z);
				// Random.Range with integers excludes 4, so the yaw is 45, 135, 225 or 315
				// degrees.
				transform.eulerAngles=new Vector3(0,Random.Range(0,4)*90+45,0);
					if (GameState.Levels.cur_zone_type==levels.zones_types.river) {
						minY=-0.5f;
					}else{minY=0;}
				parasuit=GameState.POOL.get_parasuit();
				parasuit.transform.position=transform.position;
					parasuit.transform.parent=transform;
			}
			}
		}

		if (GameState.Player.Hero) {
			// The help arrow appears once per help.airbox flag, for the first crate the hero nears
			// within 8 units.
			if (!GameState.Player.help.airbox) {
				Vector3 HP=GameState.Player.Hero.transform.position;
				if (HP.x+8>transform.position.x && !GameState.Player.Hero_bike.crashed()) {
					GameState.POOL.get_help_arrow(transform.position,new Vector3(0,0.5f,0),null);
					GameState.Player.help.airbox=true;
				}
			}
		}

		if (!content_null && GameState.Player.Hero) {
			
			// Distance uses only x and z, so the crate's height while falling does not matter.
			if ((new Vector2(GameState.Player.Hero.transform.position.x,GameState.Player.Hero.transform.position.z)-new Vector2(transform.position.x,transform.position.z)).magnitude<1.25f && !GameState.Player.Hero_bike.crashed()) {
				realize_content();
				content_null=true;
			}

		}
		if ((content_null && take>0 && GameState.Player.Hero ))  {
			take=Mathf.Clamp01(take-Time.deltaTime*3);
			// The lerp factor grows as take falls, from 20*(0.7-0.6)=2 at the start to 20*0.7=14
			// at the end, so the root closes in on the hero faster near the finish.
			root.position=Vector3.Lerp(root.position,GameState.Player.Hero.transform.position+new Vector3(0,0.5f,0),Time.deltaTime*20*(0.7f-take));
			float VS=quavevan.Berp01(take);
			root.localScale=new Vector3(VS,VS,VS);
			if (take<=0) {
				if (content==_content.shop) {
					GameState.MenuUi.open_shop();
				}
				this.gameObject.active=false;
			}
		}
	}
	
	/// <summary>
	/// Applies the reward for content after playing the pickup sound; a shop crate does nothing
	/// more here, as its shop opens when the pickup animation ends.
	/// </summary>
	void realize_content () {

		GameState.Audio.play_speed(GameState.Audio.SPECIAL.take_airbox,1.5f);
		if (content==_content.megabomb) {
			GameState.Player.upgrades.cur_megabomb=true;
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_megabomb"),45);
		
		}
		if (content==_content.shield_SUP) {
			GameState.POOL.add_short_boost(new Vector3(transform.position.x,0,transform.position.z),false);
		
		}
		if (content==_content.weapon) {
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_gun"),45);
			GameState.Player.Hero_biker.enable_gun=true;
			GameState.Player.Hero_biker.weapon.transform.localScale=new Vector3(2.5f,2.5f,2.5f);
		}
		if (content==_content.shield) {
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_shield"),45);
			GameState.Player.Hero_shield_active=10;
		}
		if (content==_content.xxl) {
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_xxl"),45);
			GameState.Levels.xxl_head_timer=15;
		}
		if (content==_content.fireball) {
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_fireball"),45);
			// The fire effect is bound to the bike only on the first fireball pickup; later
			// pickups just reactivate it and reset the speed-up values.
			if (!GameState.Player.Hero_bike.cur_speed_up_fire) {
				GameState.Player.Hero_bike.cur_speed_up_fire=GameState.POOL.fire_speedUP.gameObject;
				GameState.POOL.fire_speedUP.HB=GameState.Player.Hero_bike;
			}
			GameState.POOL.fire_speedUP.gameObject.active=true;
			GameState.Player.Hero_bike.cur_speed_UP=0;
			GameState.Player.Hero_bike.speed_UP=3;
			GameState.Player.Hero_bike.culldown_color=Color.white*3.01f;
		}
		if (content==_content.miss_point) {
			GameState.POOL.add_miss_point(transform.position);
		}
		if (content==_content.life) {
			GameState.POOL.add_addscore(GameState.Localization.find_string("score_life"),45);
			GameState.POOL.add_life(transform.position);
			
		}
	}
	
}
