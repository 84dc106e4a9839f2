/*
 * Animates a progress track whose slider of mission dots and zone labels scrolls under a line
 * marker to show the player's checkpoint. Positions come from Player.checkpoint_zone and
 * checkpoint_zone_part, decoded with quavevan.decod, plus the Levels start flags. set_zp stores
 * the current position as the starting point, and OnEnable reads the new position and arms a
 * transition from that stored point. Update advances updaet_zp only once both NUI_elements phases
 * pass 0.99 and no rewarded ad is playing. Timing uses unscaled time, so the animation runs while
 * the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class zone_progressor : MonoBehaviour
{
	public NUI_elements this_NUIE;
	public NUI_elements pb_NUIE;
	
	public Transform line;
	public Transform point;
	public Transform slider;

	public MeshRenderer[] dot;
	public Text[] dot_text;
	public Text[] zone_text;
	public AnimationCurve smooth;
	public AnimationCurve point_loop;

	internal float phase;
	internal float phase2;
	private float phase_speed = 1;

	//device values
	private int old_part;
	private int new_part;
	private float old_line_Y;
	private float new_line_Y;
	private float point_phase;
	private bool point_active;

	public int get_cur_part()
	{
		// Three parts per zone, counted from 1: zone 2 part 3 gives (2 - 1) * 3 + 3 = 6.
		return (quavevan.decod(GameState.Player.checkpoint_zone) - 1) * 3 + quavevan.decod(GameState.Player.checkpoint_zone_part);
	}
	public int get_cur_state()
	{
		int he = 1;
		if (GameState.Levels.start_from_middle) he = 2;
		if (GameState.Levels.start_from_flight) he = 3;
		// Three states per part: 1 normally, 2 from the middle and 3 from a flight, with flight
		// winning when both flags are set. Zone 1 part 2 from a flight gives 0 + 3 + 3 = 6.
		return (quavevan.decod(GameState.Player.checkpoint_zone) - 1) * 9 + (quavevan.decod(GameState.Player.checkpoint_zone_part) - 1) * 3 + he;
	}

	public void set_zp()
	{
		old_part = get_cur_part();
		new_part = old_part;
		// Maps the state within its part to a marker offset. Repeat(state - 1, 3) is 0, 1 or 2,
		// giving 35, 0 or -35; state 6 gives -35.
		old_line_Y = (int)(1f - Mathf.Repeat(get_cur_state() - 1, 3)) * 35f;
		new_line_Y = old_line_Y;
		phase = 0;
		updaet_zp();
	}

	private float dotpos_y(int i)
	{
		Vector3 dot_p = dot[i].transform.localPosition;
		return -dot_p.y + slider.localPosition.z;
	}

	private float zonpos_y(int i)
	{
		Vector3 dot_p = zone_text[i].transform.localPosition;
		return -dot_p.y + slider.localPosition.z;
	}

	private void OnEnable()
	{
		point_active = true;
		phase_speed = 4;
		phase2 = 0;
		phase = 0;
		new_part = get_cur_part();
		new_line_Y = (int)(1f - Mathf.Repeat(get_cur_state() - 1, 3)) * 35f;
		// old_part is reset only by set_zp, so each enable animates from the last set_zp position.
		// A part change runs at speed 2 (about half a second) and a marker-only change at speed 4.
		if (new_part != old_part)
		{
			phase_speed = 2;

		}
		// When nothing has changed, the transition is skipped and the point rests at its origin.
		if (((new_part == old_part) & (new_line_Y == old_line_Y)))
		{
			phase = 1;
			phase2 = 1;
			point_active = false;
			point.localPosition = new Vector3(0f, 0f, 0f);
			point.localScale = new Vector3(1f, 1f, 1f);
		}

	}

	private void Update()
	{
		if ((this_NUIE.phase > 0.99f) & (pb_NUIE.phase > 0.99f) & !GameState.Ads.RewardedIsPlaying())
		{
			updaet_zp();
		}

	}

	private void updaet_zp()
	{
		if (phase < 1)
		{
			if (phase == 0) GameState.Audio.play(GameState.Audio.BIKE.speed_up);
			point_phase = 0.5f;
			phase = Mathf.Clamp01(phase + Time.unscaledDeltaTime * phase_speed);
			if (point_active) point.localPosition = new Vector3(point_loop.Evaluate(phase) * 3f + 10, 0f, 0f);
			else point.localPosition = new Vector3(0f, 0f, 0f);
			point.localScale = new Vector3(1f, 1f, 1f);
			float N = Mathf.Lerp(old_line_Y, new_line_Y, smooth.Evaluate(phase));
			float S = Mathf.Lerp(old_part, new_part, smooth.Evaluate(phase));
			// The slider wraps every 140 units per part: S = 2.5 gives 350 mod 140 = 70.
			float slid_Y = Mathf.Repeat(S * 140f, 140);
			line.localPosition = new Vector3(0f, 0f, N);
			slider.localPosition = new Vector3(0, 0.5f, slid_Y);
			for (int i = 0; i < 6; i++)
			{
				if (dotpos_y(i) < line.localPosition.z - 5f)
				{
					dot[i].material.SetColor("_TintColor", new Color(0.905f, 0.349f, 0.156f));
					dot_text[i].color = new Color(0.905f, 0.349f, 0.156f);
				}
				else
				{
					dot[i].material.SetColor("_TintColor", new Color(1, 1f, 1));
					dot_text[i].color = new Color(1, 1f, 1);
				}
				if (dotpos_y(i) > 90 || dotpos_y(i) < -90)
					dot[i].gameObject.active = false;
				else
				{
					// From 70 on, labels are computed from one part earlier.
					if (slid_Y < 70)
						dot_text[i].text = miss_N(S, i);
					else
						dot_text[i].text = miss_N(S - 1f, i);
					dot[i].gameObject.active = true;
				}

			}
			for (int i = 0; i < 3; i++)
			{
				if (zonpos_y(i) < line.localPosition.z - 5f)
				{
					zone_text[i].color = new Color(0.905f, 0.349f, 0.156f);
					zone_text[i].GetComponent<Shadow>().enabled = false;
				}
				else
				{
					zone_text[i].color = new Color(1, 1f, 1);
					zone_text[i].GetComponent<Shadow>().enabled = true;
				}
				if (zonpos_y(i) > 90 || zonpos_y(i) < -90)
					zone_text[i].gameObject.active = false;
				else
				{
					zone_text[i].gameObject.active = true;
					if (slid_Y < 70)
						zone_text[i].text = zone_N(S + i);
					else
						zone_text[i].text = zone_N(S + i - 1);
				}
			}
		}
		else
		{
			phase2 = Mathf.Clamp01(phase2 + Time.unscaledDeltaTime * 2);
			if (point_active)
			{
				point_phase += Time.unscaledDeltaTime;
				point_phase = Mathf.Repeat(point_phase, 1);
				// Samples the loop curve 0.05 ahead to stretch the point by up to 10 percent.
				float bounce = 1 - Mathf.Clamp01(point_loop.Evaluate(Mathf.Repeat(point_phase + 0.05f, 1)) * 3.5f);
				point.localPosition = new Vector3(point_loop.Evaluate(point_phase) * 10f, 0f, 0f);
				point.localScale = new Vector3(1f - bounce * 0.1f, 1f + bounce * 0.1f, 1f);
			}
			else point.localPosition = new Vector3(0f, 0f, 0f);
		}
	}

	private string miss_N(float N, int i)
	{
		// The cast applies to N - 0.5, and the nine-label pattern spans three parts. N = 2, i = 4
		// gives (int)1.5 * 3 + 4 = 7, which is the king or general label.
		int n = (int)(N - 0.5f) * 3 + i;
		int miss_i = (int)Mathf.Repeat(n, 9f);
		if ((miss_i == 0) | (miss_i == 3) | (miss_i == 6)) return GameState.Localization.find_string("duel_lable");
		if ((miss_i == 2) | (miss_i == 8)) return GameState.Localization.find_string("lbl_simple_flight");
		if ((miss_i == 4)) return GameState.Localization.find_string("lbl_lava");
		if ((miss_i == 1)) return GameState.Localization.find_string("train_lable");
		if ((miss_i == 5)) return GameState.Localization.find_string("plane_lable");
		if ((miss_i == 7))
		{
			if ((N / 3f) < GameState.Player.crown_UPG.Length) return GameState.Localization.find_string("king_lable");
			else return GameState.Localization.find_string("general_lable");
		}
		return "ping";
	}
	private string zone_N(float N)
	{
		// N = 4.2 gives n = 3, zone 3 / 3 + 1 = 2 and part (int)Repeat(3.7, 3) + 1 = 1, so "2-1",
		// matching get_cur_part 4.
		int n = (int)(N - 0.5f);
		int a = n / 3 + 1;
		int b = (int)Mathf.Repeat(N - 0.5f, 3) + 1;
		return a.ToString() + "-" + b.ToString();
	}
}
