/*
 * Debug panel handlers, mostly for UI buttons, that each change one piece of shared GameState:
 * checkpoint zone and part, where a level starts, score, crowns, upgrade and rider unlocks,
 * tutorial flags, cheats and screen resolution. The only state kept here is default_resolution,
 * which Start records so the two resolution handlers can switch back and forth. Each toggle
 * handler rewrites its Text label right after flipping its flag. Start writes all three labels
 * once so they match the flags on load. Several handlers end with goto_tavern.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class _debug : MonoBehaviour {
	/// <summary>
	/// Labels for the three toggles; each is rewritten only by its matching set_*_txt method.
	/// </summary>
	public Text god_mode;
	public Text gun_mode;
	public Text gas_system;
	
	public Text GO;
	
	/// <summary>
	/// Object shown and hidden by fps_visible.
	/// </summary>
	public GameObject fps_GO;
	
	public void set_1_x()
	{	
		// Checkpoint values are stored encoded via quavevan.cod and must not be assigned as plain
		// ints.
		GameState.Player.checkpoint_zone = quavevan.cod(1);
	}
	
	public void set_2_x()
	{
		GameState.Player.checkpoint_zone = quavevan.cod(2);
	}
	
	public void set_3_x()
	{
		GameState.Player.checkpoint_zone = quavevan.cod(3);
	}
	
	public void set_4_x()
	{
		GameState.Player.checkpoint_zone = quavevan.cod(4);
	}
	
	public void set_5_x()
	{
		GameState.Player.checkpoint_zone = quavevan.cod(5);
	}
	
	/// <summary>
	/// The set_x_N handlers set the part within the zone, independent of set_N_x; e.g. set_3_x
	/// followed by set_x_2 leaves zone 3, part 2.
	/// </summary>
	public void set_x_1()
	{
		GameState.Player.checkpoint_zone_part = quavevan.cod(1);
	}
	
	public void set_x_2()
	{
		GameState.Player.checkpoint_zone_part = quavevan.cod(2);
	}
	
	public void set_x_3()
	{
		GameState.Player.checkpoint_zone_part = quavevan.cod(3);
	}
	
	/// <summary>
	/// Each start_from_* handler sets all three level-start flags together, so at most one is true.
	/// start_from_race is cleared by each and set by none, and start_from_end raises
	/// start_from_flight.
	/// </summary>
	public void start_from_start()
	{
		GameState.Levels.start_from_flight = false;
		GameState.Levels.start_from_race = false;
		GameState.Levels.start_from_middle = false;
	}
	
	public void start_from_middle()
	{
		GameState.Levels.start_from_flight = false;
		GameState.Levels.start_from_race = false;
		GameState.Levels.start_from_middle = true;
	}
	
	public void start_from_end()
	{
		GameState.Levels.start_from_flight = true;
		GameState.Levels.start_from_race = false;
		GameState.Levels.start_from_middle = false;
	}
	
	public void start_from_go()
	{
		GameState.Levels.goto_tavern();
	}
	
	void Start () {
		set_god_mode_txt();
		set_gun_mode_txt();
		set_gas_system_txt();
		
		// Recorded once from the display's current resolution, so repeated low/hi switching always
		// works from the same base and the halving never compounds.
		default_resolution = new Vector2(Screen.currentResolution.width,Screen.currentResolution.height);
	}
	
	public void clear_saves()
	{
		GameState.SaveLoad.clear_all_saves();
	}
	
	public void add_current_score_1000()
	{
		GameState.Player.current_score += 1000;
	}
	
	public void lock_all_upgrades()
	{
		foreach(player._crown_UPG G in GameState.Player.crown_UPG) G.status = false;
		GameState.Levels.goto_tavern();
	}
	
	public void unlock_all_upgrades()
	{
		foreach(player._crown_UPG G in GameState.Player.crown_UPG) G.status = true;
		GameState.Levels.goto_tavern();
	}
	
	public void lock_all_riders()
	{
		// Starts at index 1, so the first rider entry keeps its status; with a count of 0 or 1 the
		// loop does nothing.
		for(int i=1;i<GameState.Player.skins_SHOP.Count;i++)
			GameState.Player.skins_SHOP[i].status = false;
	}
	
	public void cur_0_crowns()
	{
		GameState.Player.crown_count = quavevan.cod(0);
	}
	
	public void add_1_crown()
	{
		GameState.Player.crown_count++;
		// After the stored count is incremented it is decoded; if it is past the last index of
		// crown_UPG it is rewritten as cod(Length - 1), so with 5 upgrades the count tops out at
		// 4.
		if(quavevan.decod(GameState.Player.crown_count) > GameState.Player.crown_UPG.Length-1) GameState.Player.crown_count = quavevan.cod(GameState.Player.crown_UPG.Length-1);
	}
	
	public void unlock_all_riders()
	{
		for(int i=1;i<GameState.Player.skins_SHOP.Count;i++)
			GameState.Player.skins_SHOP[i].status = true;
	}
	
	/// <summary>
	/// Flips temp_infinity_lifes and refreshes its label; switch_gun_mode does the same for
	/// temp_infinity_gun.
	/// </summary>
	public void switch_god_mode(){
		if(GameState.Player.temp_infinity_lifes) GameState.Player.temp_infinity_lifes = false;
		else GameState.Player.temp_infinity_lifes = true;
		
		set_god_mode_txt();
	}
	
	public void set_god_mode_txt(){
		if(GameState.Player.temp_infinity_lifes) god_mode.text = "GOD MODE ON";
		else god_mode.text = "GOD MODE OFF";
	}
	
	public void switch_gun_mode(){
		if(GameState.Player.temp_infinity_gun) GameState.Player.temp_infinity_gun = false;
		else GameState.Player.temp_infinity_gun = true;
		
		set_gun_mode_txt();
	}
	
	public void set_gun_mode_txt(){
		if(GameState.Player.temp_infinity_gun) gun_mode.text = "GUN MODE ON";
		else gun_mode.text = "GUN MODE OFF";
	}
	
	/// <summary>
	/// Enabling also activates the GasSystem object; disabling only clears gas_enable and leaves
	/// the object active.
	/// </summary>
	public void switch_gas_system(){
		if(GameState.GasSystem.gas_enable){
			GameState.GasSystem.gas_enable = false;
		}
		else{
			GameState.GasSystem.gas_enable = true;
			GameState.GasSystem.gameObject.active = true;
		}
		
		set_gas_system_txt();
	}
	
	public void add_life(){
		// Spawns a life through the pool at the bike's position only while hero_lifes holds fewer
		// than 3 entries.
		if(GameState.Player.hero_lifes.Count < 3) GameState.POOL.add_life(GameState.Player.Hero_bike.transform.position);
	}
	
	public void shield_on(){
		GameState.Player.Hero_shield_active = 10;
	}
	
	public void fin_education()
	{
		GameState.Player.help.language 				= true;
	 	GameState.Player.help.first_education_finished = true;
	 	GameState.Player.help.main_start 				= true;
	 	GameState.Player.help.main_game 				= true;
	 	GameState.Player.help.mt08_first_bdp 			= true;
	 	GameState.Player.help.mt08_warning 			= true;
	 	GameState.Player.help.mt09_first_start 		= true;
	 	GameState.Player.help.mt10_first 				= true;
	 	GameState.Player.help.mt01_first 				= true;
	 	GameState.Player.help.mt01_drift 				= true;
		GameState.Player.help.crown_screen 			= true;
		GameState.Player.help.mt09_sword 				= true;
		GameState.Player.help.airbox 					= true;
		GameState.Player.help.king						= true;
		GameState.Player.help.king_foot                = true;
		GameState.Player.help.speed_up					= true;
	
		// Besides marking every tutorial flag done, the first crown upgrade is unlocked before
		// returning to the tavern.
		GameState.Player.crown_UPG[0].status = true;
		
		GameState.Levels.goto_tavern();
	}
	
	public void fps_visible()
	{
		if(fps_GO.active) fps_GO.active = false;
		else fps_GO.active = true;
	}
	
	public Vector2 default_resolution;
	
	public void low_Resolution()
	{
		// The cast happens before the division, so odd sizes round down: 1921x1081 gives 960x540.
		// The third argument requests fullscreen.
		Screen.SetResolution((int)default_resolution.x/2, (int)default_resolution.y/2, true);
	}
	
	public void hi_Resolution()
	{
		Screen.SetResolution((int)default_resolution.x, (int)default_resolution.y, true);
	}
	
	public void set_gas_system_txt(){
		if(GameState.GasSystem.gas_enable) gas_system.text = "GAS SYSTEM ON";
		else gas_system.text = "GAS SYSTEM OFF";
	}
}
