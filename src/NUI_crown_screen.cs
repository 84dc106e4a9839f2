/*
 * Runs the crown upgrade screen. On first enable it places one model per `crown_UPG` entry in a
 * scrolling column. Each enable turns every row face-up or face-down by its unlocked status and
 * centres the column on the row after the last unlocked one. If the decoded crown count allows
 * another unlock, `open_new` starts a 1.75-second flip for that row, which plays a sound, marks
 * the crown unlocked and saves, and then chains to the next unlock or ends. Update also runs a
 * one-time tutorial through the plane-girl messages and the `crown_screen` elements.
 */
using System;
using System.Collections.Generic;
public class NUI_crown_screen : UnityEngine.MonoBehaviour
{
	public NUI_crown_screen() : base() 
	{
	}
	public UnityEngine.AnimationCurve activation_turn = default(UnityEngine.AnimationCurve);
	public UnityEngine.Transform parent = default(UnityEngine.Transform);
	private bool loaded = default(bool);
	private int Y_parent = default(int);
	private float open_new = default(float);
	private bool help = default(bool);
	private void OnEnable ()
	{
		if (GameState.Player)
		{
			// Until the crown-screen tutorial has been completed, this CanvasGroup blocks no
			// raycasts. The tutorial's last click turns them on.
			if (!GameState.Player.help.crown_screen)
			{
				((UnityEngine.CanvasGroup)(base.GetComponent<UnityEngine.CanvasGroup>())).blocksRaycasts = false;
			}
			else 
			{
				((UnityEngine.CanvasGroup)(base.GetComponent<UnityEngine.CanvasGroup>())).blocksRaycasts = true;
			}
			if (!this.loaded)
			{
				// Row models are created only once, so later enables reuse them.
				this.load_upds();
			}
			this.set_upds();
		}
	}
	private void set_upds ()
	{
		// Reset first, so that if no crown is unlocked, `Y_parent` stays 0 and points at the first
		// row.
		this.Y_parent = ((int)0);
		{
			var Next = ((int)0);
			var Count = GameState.Player.crown_UPG.Length;
			while (Next < Count)
			{
				var E = Next++;
				{
					// Label IDs for this row's `get_string` component.
					var G = new global::System.Collections.Generic.List<string>();
					if (!GameState.Player.crown_UPG[E].status)
					{
						((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(0)).gameObject.transform.localEulerAngles = new UnityEngine.Vector3((float)0, (float)0, (float)0);
						((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(0)).gameObject.transform.GetChild(0))).gameObject.active = true;
						((UnityEngine.TextMesh)(((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(0)).gameObject.transform.GetChild(0))).gameObject.GetComponent<UnityEngine.TextMesh>())).text = E.ToString();
						// Locked row: the card is turned face-front, its index number is shown,
						// and the label is a `?` at size 40.
						G.Add("$<size=40>");
						G.Add("$?");
						G.Add("$</size>");
					}
					else 
					{
						((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(0)).gameObject.transform.localEulerAngles = new UnityEngine.Vector3((float)0, (float)180, (float)0);
						((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(0)).gameObject.transform.GetChild(0))).gameObject.active = false;
						G.Add((GameState.Player.crown_UPG[E].GO.name));
						// `Y_parent` ends one past the last unlocked row. The parent is then
						// shifted so that this row sits at the parent's origin. For example, with
						// 4 crowns and `Y_parent` 1, rows start at y 172.5, row 1 is at 57.5, and
						// the parent moves to −57.5.
						this.Y_parent = ((int)((E + 1)));
					}
					((get_string)(((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(E).GetChild(2))).gameObject.GetComponent<get_string>()))).set_ID(G);
				}
			}
		}
		((UnityEngine.Component)this.parent).transform.localPosition = new UnityEngine.Vector3((float)0, (float)(-((GameState.Player.crown_UPG.Length * 0.5f * 115 - 57.5f)) + this.Y_parent * 115), (float)0);
		// Another flip starts while `Y_parent` − 1 is below the decoded crown count and a row
		// remains. With `Y_parent` 2 and a count of 2, 1 < 2, so row 2 opens.
		if (this.Y_parent - 1 < quavevan.decod(GameState.Player.crown_count) && this.Y_parent < GameState.Player.crown_UPG.Length)
		{
			this.open_new = 1.75f;
		}
		else 
		{
			this.open_new = (float)0;
		}
	}
	private void Update ()
	{
		{
			// Tutorial: it starts once the first plane-girl element is almost fully shown (phase >
			// 0.9) and the help flag is still unset.
			if (!GameState.Player.help.crown_screen && GameState.MenuUi.elements.plane_girl[0].phase > 0.9f)
			{
				if (!GameState.MenuUi.elements.crown_screen[1].gameObject.active)
				{
					GameState.MenuUi.elements.crown_screen[3].status = true;
					GameState.MenuUi.elements.crown_screen[3].gameObject.active = true;
				}
				if (GameState.MenuUi.elements.crown_screen[3].phase > 0.9f && UnityEngine.Input.GetMouseButtonDown((int)0) && GameState.MenuUi.elements.crown_screen[3].status)
				{
					GameState.Audio.play(GameState.Audio.GUI.GUI_btn);
					// The first click shows the second message, restarts element 1 by switching it
					// off and on, and resets element 3's phase so it has to show again before the
					// next click counts. The second click completes the tutorial and saves the
					// help flag.
					if (!this.help)
					{
						GameState.MenuUi.call_plane_girl_str("kiwi_crown_screen2", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);
						this.help = true;
						GameState.MenuUi.elements.crown_screen[1].gameObject.active = false;
						GameState.MenuUi.elements.crown_screen[1].gameObject.active = true;
						GameState.MenuUi.elements.crown_screen[3].phase = (float)0;
					}
					else 
					{
						((UnityEngine.CanvasGroup)(this.GetComponent<UnityEngine.CanvasGroup>())).blocksRaycasts = true;
						GameState.MenuUi.clear_plane_girl();
						GameState.MenuUi.elements.crown_screen[3].status = false;
						GameState.MenuUi.elements.crown_screen[1].status = true;
						GameState.MenuUi.elements.crown_screen[1].gameObject.active = true;
						GameState.Player.help.crown_screen = true;
						GameState.SaveLoad.save_help();
					}
				}
			}
			if (this.open_new > (int)0)
			{
				// Element 1's status stays false for as long as a flip animation runs.
				GameState.MenuUi.elements.crown_screen[1].status = false;
				var Pr = this.open_new;
				// Unscaled time keeps the flip running even when the game's time scale is slowed
				// or stopped.
				this.open_new -= UnityEngine.Time.unscaledDeltaTime;
				// Comparing the value before and after the step fires each threshold on the single
				// frame that crosses it, whatever the frame length.
				if (Pr >= 0.9f && this.open_new <= 0.9f)
				{
					GameState.Audio.play(GameState.Audio.GUI.open_new_crown);
				}
				if (Pr >= 0.02f && this.open_new <= 0.02f)
				{
					var G = new global::System.Collections.Generic.List<string>();
					// The unlock is recorded and saved at 0.02 seconds before the end, and the
					// row's label changes from `?` to the model name.
					GameState.Player.crown_UPG[this.Y_parent].status = true;
					GameState.SaveLoad.save_crowns_upgrades();
					G.Add((GameState.Player.crown_UPG[this.Y_parent].GO.name));
					((get_string)(((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(this.Y_parent).GetChild(2))).gameObject.GetComponent<get_string>()))).set_ID(G);
				}
				// Ph stays 0 while `open_new` is between 1.75 and 1, which gives a 0.75-second
				// wait, and then rises to 1 as `open_new` reaches 0.
				var Ph = UnityEngine.Mathf.Clamp01(1f - this.open_new);
				var A = ((float)(this.activation_turn.Evaluate(Ph) * 180));
				// Past 90 degrees the card shows its back, so the index number on its front is
				// hidden.
				if (A > 90f)
				{
					((UnityEngine.Component)(((UnityEngine.Component)((UnityEngine.Component)this.parent).transform.GetChild(this.Y_parent).GetChild(0)).gameObject.transform.GetChild(0))).gameObject.active = false;
				}
				((UnityEngine.Component)this.parent).transform.GetChild(this.Y_parent).GetChild(0).localEulerAngles = new UnityEngine.Vector3((float)0, A, (float)0);
				// When the flip ends, `Y_parent` is recomputed as one past the last unlocked row.
				// Then either the next flip is chained, the first tutorial message is shown, or
				// the screen is finished.
				if (this.open_new <= (int)0)
				{
					{
						var Next = 0;
						var Count = GameState.Player.crown_UPG.Length;
						while (Next < Count)
						{
							var E = Next++;
							if (GameState.Player.crown_UPG[E].status)
							{
								this.Y_parent = ((int)((E + 1)));
							}
						}
					}
					if (this.Y_parent - 1 < quavevan.decod(GameState.Player.crown_count) && this.Y_parent < GameState.Player.crown_UPG.Length)
					{
						this.open_new = 1.75f;
					}
					else if (!GameState.Player.help.crown_screen)
					{
						GameState.MenuUi.call_plane_girl_str("kiwi_crown_screen1", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
					}
					else 
					{
						// The all-crowns message is shown once, when the decoded crown count
						// equals the number of crowns minus one.
						if (!GameState.Player.help.crown_screen_all_crowns && quavevan.decod(GameState.Player.crown_count) == GameState.Player.crown_UPG.Length - 1)
						{
							GameState.MenuUi.call_plane_girl_str("kiwi_mt09_allcrowns", NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.smile);
							GameState.Player.help.crown_screen_all_crowns = true;
							GameState.SaveLoad.save_help();
						}
						GameState.MenuUi.elements.crown_screen[1].status = true;
						GameState.MenuUi.elements.crown_screen[1].gameObject.active = true;
					}
				}
			}
		}
	}
	private void load_upds ()
	{
		this.loaded = true;
		// X alternates −35, 35, −35… because T grows by 70 and drops back to −35 after passing 35.
		var T = -35f;
		// The top row's Y. Each row is 115 lower, so the column of `Length` × 115 is centred on
		// the parent.
		var Y = GameState.Player.crown_UPG.Length * 0.5f * 115 - 57.5f;
		((UnityEngine.RectTransform)(((UnityEngine.Component)this.parent).gameObject.GetComponent<UnityEngine.RectTransform>())).sizeDelta = new UnityEngine.Vector2((float)1920, (float)(GameState.Player.crown_UPG.Length * 115));
		{
			var Next = 0;
			var Count = GameState.Player.crown_UPG.Length;
			while (Next < Count)
			{
				int E = Next++;
				{
					var R = UnityEngine.Object.Instantiate(GameState.Player.crown_UPG[E].GO, new UnityEngine.Vector3(), UnityEngine.Quaternion.identity);
					R.transform.parent = (this.parent);
					R.transform.localScale = new UnityEngine.Vector3((float)50, (float)50, (float)50);
					R.transform.localEulerAngles = new UnityEngine.Vector3();
					R.transform.localPosition = new UnityEngine.Vector3((float)T, (float)Y, (float)50);
					T += 70;
					Y -= 115;
					if (T > (int)35)
					{
						T = ((float)(-35));
					}
				}
			}
		}
	}
}
