// main_game_scene: the managers, the camera rig, the UI and the prefab templates, created in the
// order in which their scripts must wake and start (GameState first, levels before NUI_menu).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class MainGameScene
{
	static GameState gs;
	static _save_load saveLoad;
	static localization loc;
	static _audio audio;
	static gas_system gas;
	static player pl;
	static pool pool;
	static instance_content ic;
	static hardness_sets hardness;
	static my_camera cam;
	static GameObject camGo;
	static photocam photoCam;
	static ads_conrtoller ads;
	static Leaderboards leaderboards;
	static analytic anal;
	static levels lv;
	static GameObject missions;
	static GameObject nuiGo;
	static NUI_menu menu;
	static Transform prefabs;
	static zone_lable zoneLabel;
	static zone_progressor zoneProgress;

	public static void Build()
	{
		skins.Clear();
		gs = B.Add<GameState>("_GameState");
		saveLoad = B.Add<_save_load>("_save_load");
		loc = B.Add<localization>("_localization");
		audio = B.Add<_audio>("_audio");
		gas = B.Add<gas_system>("_gas_system", null, typeof(Purchaser));
		pl = B.Add<player>("_player");
		pool = B.Add<pool>("_pool");
		ic = B.Add<instance_content>("_instance_content");
		hardness = B.Add<hardness_sets>("_hardness_sets");
		cam = B.Add<my_camera>("cam_root", null, typeof(start_cam));
		photoCam = B.Add<photocam>("_photocam");
		ads = B.Add<ads_conrtoller>("_ads", null, typeof(rewarded_events));
		leaderboards = B.Add<Leaderboards>("_leaderboards");
		anal = B.Add<analytic>("_analytic");
		lv = B.Add<levels>("_levels");
		missions = B.Go("_missions");
		nuiGo = B.Ui("NUI_Go");
		menu = nuiGo.AddComponent<NUI_menu>();
		prefabs = B.Go("__prefabs").Inactive().transform;

		hardness.walls_count = new[] { B.Curve() };
		Localization();
		Audio();
		Gas();
		CameraRig();
		PhotoCam();
		Ads();
		Menu();
		Pool();
		Run();
		Content();
		Player();
		Levels();
		Flight();
		DebugPanel();
		Services();
		WireGameState();
	}

	static void WireGameState()
	{
		gs.LevelsSource = lv;
		gs.PlayerSource = pl;
		gs.MenuUiSource = menu;
		gs._SHOP = menu.shop.GetComponent<NUI_shop>();
		gs.InstanceContentSource = ic;
		gs.HardnessSetsSource = hardness;
		gs._POOL = pool;
		gs.ZoneLabelsSource = zoneLabel;
		gs.LocalizationSource = loc;
		gs.GasSystemSource = gas;
		gs.SaveLoadSource = saveLoad;
		gs.ZoneProgressSource = zoneProgress;
		gs.AdsSource = ads;
		gs.AudioSource = audio;
		gs._cam_root = cam.gameObject;
		gs.CamGoSource = camGo;
		gs._cam_root_s = cam;
		gs.LeaderboardSource = leaderboards;
		gs.PhotoCamSource = photoCam;
		gs._ANAL = anal;
	}

	static void Localization()
	{
		string dir = Path.Combine(AppContext.BaseDirectory, "lang");
		loc.all = Directory.GetFiles(dir, "*.txt").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal)
			.Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
	}

	static void Audio()
	{
		B.FillClips(audio);
		audio.MUSIC.musicSource = audio.gameObject.AddComponent<AudioSource>();
		audio.MUSIC.all_music = B.Many(6, i => B.Sound("music" + i)); // [5] is the race's
		audio.BIKE.drift_loop = audio.gameObject.AddComponent<AudioSource>();
		audio.princess_song = new[] { 0, 2, 4, 5, 7 }; // the catch jingle's pitch steps (tenths), one per caught hostage
	}

	static void Gas()
	{
		gas.PR = gas.GetComponent<Purchaser>();
		gas.gas_enable = true;
		gas.infinity_fuel_name = "infinity_fuel";
		gas.popup_show_queue_list = new System.Collections.Generic.List<gas_system._popup> { new gas_system._popup { popup_show_queue = 5, popup_timer = 60 } };
		gas.hold_screen = B.Go("hold_screen", gas.transform, typeof(temp_block_screen)).Inactive();
	}

	static void CameraRig()
	{
		var sc = cam.GetComponent<start_cam>();
		sc.look_at = my_camera._look_at.Hero;
		sc.start_pos = new Vector3(4, 0, 0);
		sc.lerp_speed = 5;
		Vector3[] pos = { new Vector3(-10.3f, 12.3f, 0), new Vector3(-5, 4, 0), new Vector3(-6, 6, 0), new Vector3(-4, 2, 3) };
		Vector3[] ang = { new Vector3(50, 90, 0), new Vector3(35, 90, 0), new Vector3(40, 90, 0), new Vector3(20, 120, 0) };
		cam.posts = B.Many(4, i =>
		{
			Transform t = B.Go("post" + i, cam.transform).transform;
			t.localPosition = pos[i];
			t.localEulerAngles = ang[i];
			return t;
		});
		camGo = B.Go("main_camera", cam.transform, typeof(Camera)).Tagged("MainCamera");
		camGo.transform.localPosition = pos[0];
		camGo.transform.localEulerAngles = ang[0];
		cam.extralife_root = B.Go("extralife_root", camGo.transform).transform;
		cam.extralife_root.localPosition = new Vector3(-3, 2, 8);
	}

	static void PhotoCam()
	{
		Transform r = photoCam.transform;
		Transform rig = B.Go("photo_cam_root", r).transform;
		photoCam.cam_root = rig;
		photoCam.cam = B.Add<Camera>("photo_cam", rig);
		photoCam.RT = new RenderTexture(256, 256, 24);
		photoCam.NShare = photoCam.gameObject.AddComponent<NativeShare>();
		photoCam.background = B.Go("background", r).transform;
		photoCam.fog = B.Go("fog", r).transform;
		photoCam.fog_mr = photoCam.fog.gameObject.Mesh<MeshRenderer>();
		photoCam.speed_prts = B.Go("speed_prts", r).transform;
		foreach (string n in new[] { "reflect", "border", "real_road", "real_road_back", "ice_road" })
			B.Set(photoCam, n, B.Go(n, r, typeof(MeshRenderer)));
	}

	static void Ads()
	{
		var re = ads.GetComponent<rewarded_events>();
		ads.RewardedStartEvent = new UnityEngine.Events.UnityEvent();
		ads.RewardedEndEvent = new UnityEngine.Events.UnityEvent();
		ads.RewardedStartEvent.AddListener(re.RewardedStartEvent);
		ads.RewardedEndEvent.AddListener(re.RewardedEndEvent);
		ads.InterstitialClosedEvent = new UnityEngine.Events.UnityEvent();
		ads.InterstitialClosedEvent.AddListener(() => menu.interstitial_close_event());
	}
}
