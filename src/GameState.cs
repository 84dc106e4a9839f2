/*
 * Publishes scene-assigned component references as static fields, so any script can reach the
 * shared game systems through GameState without looking them up. Each static has an inspector
 * field of the same type, and set_all copies every inspector field into its static. Awake runs it
 * once, and Update and OnApplicationFocus run it again while Levels is still unset.
 */
using UnityEngine;


public class GameState : MonoBehaviour
{
	public static levels Levels;
	public static player Player;
	public static NUI_menu MenuUi;
	public static NUI_shop SHOP;
	public static instance_content InstanceContent;
	public static hardness_sets HardnessSets;
	public static pool POOL;
	public static zone_lable ZoneLabels;
	public static localization Localization;
	public static gas_system GasSystem;
	public static _save_load SaveLoad;
	public static zone_progressor ZoneProgress;
	public static ads_conrtoller Ads;
	[Header("global")]
	public levels LevelsSource;
	public player PlayerSource;
	public NUI_menu MenuUiSource;
	public NUI_shop _SHOP;
	public instance_content InstanceContentSource;
	public hardness_sets HardnessSetsSource;
	public pool _POOL;
	public zone_lable ZoneLabelsSource;
	public localization LocalizationSource;
	public gas_system GasSystemSource;
	public _save_load SaveLoadSource;
	public zone_progressor ZoneProgressSource;
	public ads_conrtoller AdsSource;
	public static GameObject cam_root;
	public static GameObject cam_go;
	public static my_camera cam_root_s;
	[Header("camera")]
	public GameObject _cam_root;
	public GameObject CamGoSource;
	public my_camera _cam_root_s;
	public _audio AudioSource;
	public static _audio Audio;
	[Header("social")]
	public Leaderboards LeaderboardSource;
	public photocam PhotoCamSource;
	public analytic _ANAL;

	public static Leaderboards Leaderboard;
	public static photocam PhotoCam;
	public static analytic ANAL;

	/// <summary>
	/// In a loaded scene, Awake on every object runs before any Start, so Start methods such as
	/// _save_load's load_all can already read the statics.
	/// </summary>
	void Awake()
	{
		set_all();
	}
	void Update()
	{
		// Unity's bool conversion is false for a null or destroyed object, so the copy is retried
		// every frame while Levels is missing; a null in any other static does not trigger it.
		if (!Levels)
		{
			set_all();
		}
	}
	void OnApplicationFocus()
	{
		if (!Levels)
		{
			set_all();
		}
	}
	public void set_all()
	{
		Levels = LevelsSource;
		Player = PlayerSource;
		MenuUi = MenuUiSource;
		SHOP = _SHOP;
		InstanceContent = InstanceContentSource;
		HardnessSets = HardnessSetsSource;
		POOL = _POOL;
		cam_root = _cam_root;
		cam_go = CamGoSource;
		cam_root_s = _cam_root_s;
		ZoneLabels = ZoneLabelsSource;
		Audio = AudioSource;
		Localization = LocalizationSource;
		GasSystem = GasSystemSource;
		PhotoCam = PhotoCamSource;
		Leaderboard = LeaderboardSource;
		SaveLoad = SaveLoadSource;
		ZoneProgress = ZoneProgressSource;
		ANAL = _ANAL;
		Ads = AdsSource;
	}
}
