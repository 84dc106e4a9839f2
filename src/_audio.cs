/*
 * Plays the game's sounds: serializable groups hold the clips, one-shot effects go through pooled
 * AudioSources from GameState.POOL, and background music runs from a shuffled playlist. Every play
 * variant checks the same gate first: global_volume above 0, volume_hold_timer past 1, and the
 * player's enable_sound. The variants differ only in the pitch and volume they set. Start builds
 * the playlist. Update advances or fades the music, smooths the drift loop's target volume,
 * expires the skeleton combo and decays the cooldowns. LateUpdate applies the drift loop volume
 * and turns bang_count into at most one bang sound per frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class _audio : MonoBehaviour {
	
	[Range( 0f, 1f)]
	public float global_volume = 1f;
	[Range( 0f, 1f)]
	public float music_volume = 0.5f;

	/// <summary>
	/// Pitch of the next skeleton kill sound. kill_skeleton raises it by 0.12, and it drops back to
	/// 1 when the combo fires or its timer runs out.
	/// </summary>
	private float skeleton_combo_speed = 1f;
	public int[] princess_song;
	/// <summary>
	/// Consumed in LateUpdate: 1 or 2 plays FX.bang, 3 or more plays FX.mega_bang, then it is reset
	/// to 0, so several bangs in one frame give a single sound.
	/// </summary>
	internal int bang_count;
	/// <summary>
	/// Update decays these cooldowns and clamps them to 0..1: bike_start_cull_down at 1 per second,
	/// splash and wall crash at 15 per second.
	/// </summary>
	internal float bike_start_cull_down;
	internal float splash_cull_down;
	internal float wall_crash_cull_down;
	float plane_drop_bomb_timer;
	internal float drift_loop_volume;
	internal int cur_princess;
	/// <summary>
	/// Starts at 0, and Update adds 0.6 per frame while it is below 1 (0, 0.6, 1.2). Because the
	/// gate needs more than 1, one-shot sounds stay muted until two Update calls have run.
	/// </summary>
	float volume_hold_timer;
  float skeleton_combo_timer;
	[System.Serializable]
	public class _KIWI {

		public AudioClip talk; 
		public AudioClip show; 
	};
	public _KIWI KIWI;
	
	
	
	[System.Serializable]
	public class _WOF {

		public AudioClip start; 
		public AudioClip click; 
		public AudioClip hit_success;
		public AudioClip hit_null;
	};
	public _WOF WOF;
	
	
	[System.Serializable]
	public class _GAS {

		public AudioClip use; 
		public AudioClip add; 
		public AudioClip purchast_ads; 
	};
	public _GAS GAS;
	
	[System.Serializable]
	public class _LAVA {

		public AudioClip start; 
		public AudioClip end; 
		public AudioClip fall_in_lava;
	};
	public _LAVA LAVA;
	
	[System.Serializable]
	public class _FX {

		public AudioClip bang; 
		public AudioClip mega_bang; 
		public AudioClip shot;
		public AudioClip lava_hole;
		public AudioClip throwing;
		public AudioClip hero_crash;
		public AudioClip plane_shot;
		public AudioClip water_splash;
		public AudioClip shot_missing;
		public AudioClip wall_crash;
		public AudioClip wall_flame;
		public AudioClip ricochet;
	};
	public _FX FX;
	
	[System.Serializable]
	public class _SPECIAL {

		public AudioClip kill_skelet;
		public AudioClip kill_skelet_combo;
		public AudioClip forgitive_gladness;
		public AudioClip take_princess;
		public AudioClip ice_up;
		public AudioClip take_airbox;
		public AudioClip sand_backet;
		public AudioClip sand_castle;
		public AudioClip meteor_falling;
		public AudioClip CPflag;
		public AudioClip fish;
		public AudioClip gun_load;
		public AudioClip bomb_load;
		public AudioClip hit_wood;
		public AudioClip hit_ice;
		public AudioClip shield_restart;
		
	};
	public _SPECIAL SPECIAL;
	
	[System.Serializable]
	public class _KING {

		public AudioClip king_step;
		public AudioClip falling_crown_sword;
		public AudioClip angry;
		public AudioClip laught;
		public AudioClip sword;
		public AudioClip sword_up;
	};
	public _KING KING;

	[System.Serializable]
	public class _GIRL_PLANE {

		public AudioClip plane;
	};
	public _GIRL_PLANE GIRL_PLANE;

	[System.Serializable]
	public class _RACE {

		public AudioClip prepare_signal;
		public AudioClip prepare_signal_last;
		public AudioClip crowd_glad;
		public AudioClip crowd_sad;
		public AudioClip crowd_start;
	}
	public _RACE RACE;

	[System.Serializable]
	public class _BIKE {

		public AudioClip start;
		public AudioClip speed_up;
		public AudioClip speed_down;
		public AudioClip turn_moto;
		public AudioClip jump;
		public AudioClip landing;
		public AudioClip plane_takeoff;
		public AudioClip plane_landing;
		public AudioSource drift_loop;
		public AudioClip drift_ground;
		public AudioClip drift_water;
		public AudioClip drift_air;
		public AudioClip oil;
	};
	public _BIKE BIKE;
	
	[System.Serializable]
	public class _GUI {

		public AudioClip GUI_btn;
		public AudioClip GUI_btn_select;
		public AudioClip open_new_crown;
		public AudioClip take_crown;
		public AudioClip crown_plus;
		
		public AudioClip progressor;
	};
	public _GUI GUI;
	
	[System.Serializable]
	public class _TRAIN {

		public AudioClip unscrew;
		public AudioClip start_drill;
		public AudioClip stop_drill;
		
		public AudioClip stop_fire;
		
	};
	public _TRAIN TRAIN;
	
	[System.Serializable]
	public class _PLANE {

		public AudioClip ene_shot;
		public AudioClip ene_hit;
		public AudioClip bomb_hit;
		public AudioClip ene_bomb_drop;
		public AudioClip take_all_girls;
	};
	public _PLANE PLANE;

	[System.Serializable]
	public class _MUSIC {

		public AudioSource musicSource; 
		public AudioClip[] all_music;		
		public int current_music_loop = 0;
		public bool play;
		public bool culldown;
		public List<AudioClip> music_loop = new List<AudioClip>();
	
	}
	public _MUSIC MUSIC;
	/// <summary>
	/// Not gated by volume or enable_sound. Setting MUSIC.play lets Update advance the playlist
	/// once this clip finishes; the loop flag is set after Play.
	/// </summary>
	public void play_music(AudioClip AU, bool loop) {
		
		
			MUSIC.musicSource.clip = AU;
			MUSIC.musicSource.Play();
			MUSIC.play = true;
			MUSIC.musicSource.loop = loop;
	
	
	}
	
	/// <summary>
	/// Takes a pooled source and plays the clip at pitch 1 and full volume.
	/// </summary>
	public void play(AudioClip AU) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
	
		
		source.clip=AU;
		source.pitch=1f;
		
		source.volume=1;
		source.Play();
		}

	}
	
	public void play_speed(AudioClip AU,float speed) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
		
		
		source.clip=AU;
		source.pitch=speed;
		
		source.volume=1;
		source.Play();
		}
	}
	
	public void play_volume(AudioClip AU,float volume) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
		
		
		source.clip=AU;
		source.pitch=1f;
		
		source.volume=volume;
		source.Play();
		}

	}

	public void play_volume_rnd(AudioClip AU, float volume) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
		
		
		source.clip=AU;
		// The random pitch of 0.9 to 1.1 keeps repeated clips from sounding identical.
		source.pitch=Random.Range(0.9f,1.1f);
		
		source.volume=volume;
		source.Play();
		}
	}
	
	public void play_volume_speed(AudioClip AU, float volume, float speed) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
		
		
		source.clip=AU;
		source.pitch=speed;
		
		source.volume=volume;
		source.Play();
		}
	}
	
	public void play_rnd(AudioClip AU) {
		if (global_volume > 0 && volume_hold_timer>1f && GameState.Player.enable_sound) {
		AudioSource source=GameState.POOL.GetAudioSource();
		
		
	
		
		source.clip=AU;
		source.pitch=UnityEngine.Random.Range(0.9f, 1.1f);
		
		source.volume=1;
		source.Play();
			}
		}



	public void click_GUI_btn() {
		GameState.Audio.play(GUI.GUI_btn);
	}
	
	public void click_GUI_btn_select() {
		GameState.Audio.play(GUI.GUI_btn_select);
	}
	
	//SPECIAL
	public void kill_skeleton() {
    // Kills within the 1 second window raise the pitch to 1.12, 1.24, 1.36 and 1.48. The fifth
    // reaches 1.60, which is above 1.55, so it scores skull_combo, plays the combo clip and
    // resets.
    skeleton_combo_speed += 0.12f;
    skeleton_combo_timer = 1f;
    if (skeleton_combo_speed > 1.55f) {
      quavevan.add_cur_score("skull_combo");
      play_rnd(SPECIAL.kill_skelet_combo);
      skeleton_combo_speed = 1f;
      skeleton_combo_timer = 0f;
		} else play_speed(SPECIAL.kill_skelet, skeleton_combo_speed);
		
	}


	/// <summary>
	/// If Ttype matches none of the three cases the previous clip is kept; the loop restarts either
	/// way, and its audible level comes from LateUpdate.
	/// </summary>
	public void switch_drift_loop() {          //switch audio clip when bike transition
		if (GameState.Player && GameState.Player.Hero_bike) {
		if (GameState.Player.Hero_bike.Ttype == bike._Ttype.ground) BIKE.drift_loop.clip = GameState.Audio.BIKE.drift_ground;
		if (GameState.Player.Hero_bike.Ttype == bike._Ttype.water) BIKE.drift_loop.clip=GameState.Audio.BIKE.drift_water;
		if (GameState.Player.Hero_bike.Ttype == bike._Ttype.air) BIKE.drift_loop.clip=GameState.Audio.BIKE.drift_air;
			BIKE.drift_loop.Play();
		}
	}
	
	/// <summary>
	/// The target is 1 only while sound is on, the bike isn't crashed, drift_hold is positive and
	/// auto_drift is off. Ground also needs hit_B or hit_F to have a transform; water needs
	/// neither, plus y below -0.15; air needs nothing more. The Lerp factor deltaTime*10 moves
	/// about a sixth of the way each frame at 60 fps.
	/// </summary>
	private void control_drift_loop() {
		float vol = 0f;
		if (GameState.Player && GameState.Player.Hero_bike ) {
			if (GameState.Player.enable_sound && !GameState.Player.Hero_bike.crashed () && GameState.Player.Hero_bike.drift_hold > 0 && !GameState.Player.Hero_bike.auto_drift) {
				if (GameState.Player.Hero_bike.Ttype == bike._Ttype.ground) if (GameState.Player.Hero_bike.hit_B.transform || GameState.Player.Hero_bike.hit_F.transform) vol = 1f;
				if (GameState.Player.Hero_bike.Ttype == bike._Ttype.water) if (!GameState.Player.Hero_bike.hit_B.transform && !GameState.Player.Hero_bike.hit_F.transform && GameState.Player.HeroBikeT.position.y < -0.15f) vol = 1f;
				if (GameState.Player.Hero_bike.Ttype == bike._Ttype.air) vol = 1f;
			}
		}
		drift_loop_volume = Mathf.Lerp(drift_loop_volume, vol, Time.deltaTime * 10f);
	}

  /// <summary>
  /// Once the timer is spent, the pitch falls back to 1, so slow kills never build a combo.
  /// </summary>
  void control_skeleton_combo() {
    if (skeleton_combo_timer > 0) skeleton_combo_timer -= Time.deltaTime;
    else skeleton_combo_speed = 1f;

	}

	/// <summary>
	/// Meant to be called repeatedly. The timer starts at 0, so the first call plays at once; later
	/// calls play every 0.1 to 0.2 seconds.
	/// </summary>
	public void plane_drop_bomb() {
    plane_drop_bomb_timer -= Time.deltaTime;
    if (plane_drop_bomb_timer < 0f) {
      play_rnd(PLANE.ene_bomb_drop);
      plane_drop_bomb_timer = Random.Range( 0.1f, 0.2f);
		}
	}


	/// <summary>
	/// The playlist puts all_music[0] first, then entries 1 to 3 shuffled, then entry 4 last, so
	/// all_music needs at least five clips.
	/// </summary>
	void Start() {

		for (int i=1; i<4; i++) MUSIC.music_loop.Add(MUSIC.all_music[i]);

		MUSIC.music_loop = quavevan.ShuffleAcList(MUSIC.music_loop);
		MUSIC.music_loop.Add( MUSIC.all_music[4]);
    MUSIC.music_loop.Insert(0, MUSIC.all_music[0]);
	}

  /// <summary>
  /// Wraps back to index 0 after the last track, so the playlist repeats.
  /// </summary>
  public void next_cur_music() {


    MUSIC.current_music_loop++;
    if (MUSIC.current_music_loop >= MUSIC.music_loop.Count) MUSIC.current_music_loop = 0;


  }

	void Update () {  //MUSIC control system********

    // When the source has stopped, a non-looping track advances to the next entry. A looping one
    // replays the current entry with loop off, so the playlist moves on after that replay.
    if (!MUSIC.culldown & MUSIC.play) {
      MUSIC.musicSource.volume = music_volume;

      if (!MUSIC.musicSource.isPlaying) {
        if (!MUSIC.musicSource.loop) {
          next_cur_music();
          play_music(MUSIC.music_loop[MUSIC.current_music_loop], false);
        } else play_music(MUSIC.music_loop[MUSIC.current_music_loop], false);
      }

    } else {
      // The fade uses unscaled time, so it takes at most one second even when timeScale is 0. This
      // branch also runs while play is false, which keeps the music silent and stopped.
      MUSIC.musicSource.volume = Mathf.Clamp01(MUSIC.musicSource.volume - Time.unscaledDeltaTime);
      if (MUSIC.musicSource.volume == 0) {
        MUSIC.culldown = false;
        MUSIC.musicSource.Stop();
      }
    }

		control_drift_loop();
    control_skeleton_combo();
    bike_start_cull_down = Mathf.Clamp01( bike_start_cull_down - Time.deltaTime);
    splash_cull_down = Mathf.Clamp01(splash_cull_down - Time.deltaTime * 15f);
    wall_crash_cull_down = Mathf.Clamp01(wall_crash_cull_down - Time.deltaTime * 15f);
		// This counts frames, not seconds.
		if (volume_hold_timer < 1f) volume_hold_timer += 0.6f;
   }
	
	public void take_princess() {
		
		// Each princess_song entry adds 0.1 to the pitch; for example, an entry of 3 gives 1.3.
		// The index wraps so the tune repeats.
		GameState.Audio.play_speed(GameState.Audio.SPECIAL.take_princess, 1+( (float)princess_song[cur_princess]*0.1f) );
		cur_princess++;
		if (cur_princess>=princess_song.Length) cur_princess=0;
	}
	void LateUpdate() {
		// The 0.6 scale caps the drift loop level. Following timeScale makes the loop's pitch drop
		// in slow motion.
		BIKE.drift_loop.volume = drift_loop_volume * 0.6f;
		BIKE.drift_loop.pitch = Time.timeScale;
		
		//BANG!
		if (bang_count>0) {
		if (bang_count<3) GameState.Audio.play_rnd(GameState.Audio.FX.bang) ; else GameState.Audio.play_rnd(GameState.Audio.FX.mega_bang);
			bang_count=0;
		}
	}
}
