/*
 * Three Unity behaviours for wall effects. walls_crash plays a sound when enabled, then scales the
 * wall's height by quavevan.Sinerp of a crash value that falls from 1, keeps one child at a fixed
 * world position, and deactivates itself once crash passes -2. autoscrooll scrolls a material
 * texture over time, and wall_decor_offset slides decoration by the camera's yaw.
 */
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class walls_crash : MonoBehaviour {
	MeshRenderer	MR;
	ParticleSystem	PS;
	MeshCollider	MC;
	Vector3			refl_pos;
	
	internal float	crash=1;
	
	void 		Start(){ if(!PS){PS=transform.GetChild(0).GetComponent<ParticleSystem>();MC=GetComponent<MeshCollider>();}}
	
	void		OnEnable(){
		
		// The cooldown is set to 1 after a sound plays, so later enables stay silent until it is
		// zeroed elsewhere.
		if (GameState.Audio && GameState.Audio.wall_crash_cull_down==0)
			{
			if (GameState.Player.Hero_bike.speed_UP>0 && GameState.Player.Hero_bike.culldown_color.r>3 && GameState.Levels && GameState.Levels.current_mission && GameState.Levels.current_mission.GetComponent<mt06_bonus>())
				{
				// The second argument rises by 0.1 per cur_wall: cur_wall 3 gives 1.3.
				GameState.Audio.play_speed(GameState.Audio.FX.wall_flame, 1+ GameState.Levels.current_mission.GetComponent<mt06_bonus>().cur_wall*0.1f);
				}
			else
				{
				GameState.Audio.play_rnd(GameState.Audio.FX.wall_crash);
				}
			
			GameState.Audio.wall_crash_cull_down=1;
			}
		}	
	
	public void crash_this (float CR){
		
		if(!PS){PS=transform.GetChild(0).GetComponent<ParticleSystem>();MC=GetComponent<MeshCollider>();}
		
		crash=CR;
		
		transform.GetChild(0).gameObject.active=true;
		
		if (GameState.Levels.fire_walls_float<0.25f)
			{
			PS.startColor=GameState.Levels.walls_material.GetColor("_TintColor");
			}
		else
			{
			PS.startColor=new Color(1,.3f,0);
			}
		
		MC.enabled=false;
		refl_pos=transform.GetChild(1).position;
		}
		
	void 		Update(){
	
	// Crash starts at 1 and is reset to 1, so an object enabled without crash_this still sets up
	// on its first frame.
	if (crash==1)
		{
		transform.GetChild(0).gameObject.active=true;
		PS.startColor=GameState.Levels.walls_material.GetColor("_TintColor");
		MC.enabled=false;
		refl_pos=transform.GetChild(1).position;
		}
	
	transform.localScale= new Vector3(5, quavevan.Sinerp(.01f,1,crash)*5.25f ,5);
	// Child 1 is pinned to the position captured at setup, so the parent's scaling does not move
	// it.
	transform.GetChild(1).position=refl_pos;
	// At 3 per second, crash reaches 0 after about a third of a second and -2 after one second in
	// all.
	crash-=(Time.deltaTime*3f);
	if (crash<0){
		transform.localScale=new Vector3(.01f,.01f,.01f);
		if (crash<-2)
			{
			crash=1;
			this.gameObject.active=false;
			}
		}
	}
}
public class autoscrooll:MonoBehaviour {

	public      bool    unscaled;
	public      float   speed=1;
	
	private float y;
	private SkinnedMeshRenderer SMR;
	private MeshRenderer MR;


	void Start(){
		if(transform.GetComponent<SkinnedMeshRenderer>()){
				SMR=transform.GetComponent<SkinnedMeshRenderer>();
				y=SMR.material.GetTextureOffset("_MainTex").y;
				}
		// When both renderers exist, y is taken from the MeshRenderer.
		if(transform.GetComponent<MeshRenderer>()){
				MR=transform.GetComponent<MeshRenderer>();
				y=MR.material.GetTextureOffset("_MainTex").y;
				}
		
		}
	void Update(){
		// Mathf.Repeat keeps x in [0,1): time 2.5 at speed 1 gives 0.5.
		float offset=(unscaled)?Time.unscaledTime:Time.time;
		if(SMR){SMR.material.SetTextureOffset("_MainTex",new Vector2(Mathf.Repeat(offset*speed, 1),y));}
		if(MR) {MR.material.SetTextureOffset("_MainTex",new Vector2(Mathf.Repeat(offset*speed, 1),y));}
		}
}

public class wall_decor_offset : MonoBehaviour{

	public      WallSide side;	
	public float offset=2.5f;
	
	public enum 		WallSide 				{left,right}
				
	void Update(){
		
		if (side==WallSide.left)
			{
			// Yaw 90 gives 2.5; yaw 270 gives -2.5, clamped to 0 here but kept on the right side.
			transform.localPosition=new Vector3(0,0,Mathf.Clamp((Mathf.Sin(GameState.cam_root.transform.eulerAngles.y*Mathf.Deg2Rad)*offset),0,offset));
			}
		else
			{
			transform.localPosition=new Vector3(0,0,Mathf.Clamp((Mathf.Sin(GameState.cam_root.transform.eulerAngles.y*Mathf.Deg2Rad)*offset),-offset,0));
			}
		}
}
