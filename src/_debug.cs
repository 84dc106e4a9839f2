using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

/// <summary>
/// Developer test panel; every public method is a button handler that changes live game state
/// directly.
/// </summary>
public class _debug : MonoBehaviour {
	public Text god_mode;
	public Text gun_mode;
	public Text gas_system;
	
	public Text GO;
	
	public GameObject fps_GO;
	
	public void set_1_x()
	{	
		// Checkpoint values are stored encoded via quavevan.cod and must not be assigned as plain
		// ints.
		_S.PL.checkpoint_zone = quavevan.cod(1);
	}
	
	public void set_2_x()
	{
		_S.PL.checkpoint_zone = quavevan.cod(2);
	}
	
	public void set_3_x()
	{
		_S.PL.checkpoint_zone = quavevan.cod(3);
	}
	
	public void set_4_x()
	{
		_S.PL.checkpoint_zone = quavevan.cod(4);
	}
	
	public void set_5_x()
	{
		_S.PL.checkpoint_zone = quavevan.cod(5);
	}
	
	public void set_x_1()
	{
		_S.PL.checkpoint_zone_part = quavevan.cod(1);
	}
	
	public void set_x_2()
	{
		_S.PL.checkpoint_zone_part = quavevan.cod(2);
	}
	
	public void set_x_3()
	{
		_S.PL.checkpoint_zone_part = quavevan.cod(3);
	}
	
	public void start_from_start()
	{
		_S.LVLS.start_from_flight = false;
		_S.LVLS.start_from_race = false;
		_S.LVLS.start_from_middle = false;
	}
	
	public void start_from_middle()
	{
		_S.LVLS.start_from_flight = false;
		_S.LVLS.start_from_race = false;
		_S.LVLS.start_from_middle = true;
	}
	
	public void start_from_end()
	{
		_S.LVLS.start_from_flight = true;
		_S.LVLS.start_from_race = false;
		_S.LVLS.start_from_middle = false;
	}
	
	public void start_from_go()
	{
		_S.LVLS.goto_tavern();
	}
	
	void Start () {
		set_god_mode_txt();
		set_gun_mode_txt();
		set_gas_system_txt();
		
		// Taken once at start so the low and high resolution buttons always work from the original
		// size instead of compounding.
		default_resolution = new Vector2(Screen.currentResolution.width,Screen.currentResolution.height);
	}
	
	public void clear_saves()
	{
		_S.SL.clear_all_saves();
	}
	
	public void add_current_score_1000()
	{
		_S.PL.current_score += 1000;
	}
	
	public void lock_all_upgrades()
	{
		foreach(player._crown_UPG G in _S.PL.crown_UPG) G.status = false;
		_S.LVLS.goto_tavern();
	}
	
	public void unlock_all_upgrades()
	{
		foreach(player._crown_UPG G in _S.PL.crown_UPG) G.status = true;
		_S.LVLS.goto_tavern();
	}
	
	public void lock_all_riders()
	{
		// Starts at index 1, so the first skin is never locked or unlocked.
		for(int i=1;i<_S.PL.skins_SHOP.Count;i++)
			_S.PL.skins_SHOP[i].status = false;
	}
	
	public void cur_0_crowns()
	{
		_S.PL.crown_count = quavevan.cod(0);
	}
	
	public void add_1_crown()
	{
		_S.PL.crown_count++;
		// Caps the crown count at the highest crown upgrade index, re-encoding it after the
		// decoded check.
		if(quavevan.decod(_S.PL.crown_count) > _S.PL.crown_UPG.Length-1) _S.PL.crown_count = quavevan.cod(_S.PL.crown_UPG.Length-1);
	}
	
	public void unlock_all_riders()
	{
		for(int i=1;i<_S.PL.skins_SHOP.Count;i++)
			_S.PL.skins_SHOP[i].status = true;
	}
	
	public void switch_god_mode(){
		if(_S.PL.temp_infinity_lifes) _S.PL.temp_infinity_lifes = false;
		else _S.PL.temp_infinity_lifes = true;
		
		set_god_mode_txt();
	}
	
	public void set_god_mode_txt(){
		if(_S.PL.temp_infinity_lifes) god_mode.text = "GOD MODE ON";
		else god_mode.text = "GOD MODE OFF";
	}
	
	public void switch_gun_mode(){
		if(_S.PL.temp_infinity_gun) _S.PL.temp_infinity_gun = false;
		else _S.PL.temp_infinity_gun = true;
		
		set_gun_mode_txt();
	}
	
	public void set_gun_mode_txt(){
		if(_S.PL.temp_infinity_gun) gun_mode.text = "GUN MODE ON";
		else gun_mode.text = "GUN MODE OFF";
	}
	
	public void switch_gas_system(){
		if(_S.GS.gas_enable){
			_S.GS.gas_enable = false;
		}
		else{
			_S.GS.gas_enable = true;
			// Enabling gas also reactivates the gas system object, which may have been disabled;
			// disabling only clears the flag.
			_S.GS.gameObject.active = true;
		}
		
		set_gas_system_txt();
	}
	
	public void add_life(){
		// Limited to 3 lives.
		if(_S.PL.hero_lifes.Count < 3) _S.POOL.add_life(_S.PL.Hero_bike.transform.position);
	}
	
	public void shield_on(){
		_S.PL.Hero_shield_active = 10;
	}
	
	public void fin_education()
	{
		_S.PL.help.language 				= true;
	 	_S.PL.help.first_education_finished = true;
	 	_S.PL.help.main_start 				= true;
	 	_S.PL.help.main_game 				= true;
	 	_S.PL.help.mt08_first_bdp 			= true;
	 	_S.PL.help.mt08_warning 			= true;
	 	_S.PL.help.mt09_first_start 		= true;
	 	_S.PL.help.mt10_first 				= true;
	 	_S.PL.help.mt01_first 				= true;
	 	_S.PL.help.mt01_drift 				= true;
		_S.PL.help.crown_screen 			= true;
		_S.PL.help.mt09_sword 				= true;
		_S.PL.help.airbox 					= true;
		_S.PL.help.king						= true;
		_S.PL.help.king_foot                = true;
		_S.PL.help.speed_up					= true;
	
		_S.PL.crown_UPG[0].status = true;
		
		_S.LVLS.goto_tavern();
	}
	
	public void fps_visible()
	{
		if(fps_GO.active) fps_GO.active = false;
		else fps_GO.active = true;
	}
	
	public Vector2 default_resolution;
	
	public void low_Resolution()
	{
		// Halves both sides of the startup resolution, for example 1920x1080 becomes 960x540, in
		// full screen.
		Screen.SetResolution((int)default_resolution.x/2, (int)default_resolution.y/2, true);
	}
	
	public void hi_Resolution()
	{
		Screen.SetResolution((int)default_resolution.x, (int)default_resolution.y, true);
	}
	
	public void set_gas_system_txt(){
		if(_S.GS.gas_enable) gas_system.text = "GAS SYSTEM ON";
		else gas_system.text = "GAS SYSTEM OFF";
	}
}
