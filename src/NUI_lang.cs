/*
 * Builds a scrollable language list once and keeps it centred on the selected language. The
 * selection changes when the user scrolls more than half a row away. Each change plays a click and
 * saves settings through reload_lang. select_hold, set by NUI_lang_select_this, pauses
 * scroll-driven selection so that a tapped row can scroll into place.
 */
using UnityEngine;
using System.Collections.Generic;

public class NUI_lang : MonoBehaviour {

		internal float Y_offset;
		public Transform lang_points;
		public UnityEngine.UI.ScrollRect _SR;

		public NUI_elements accept_btn;
		float timer;
		public float select_hold;

		bool loaded;
		float skin_txt_size=60;


		void OnEnable () {
		if (GameState.Levels){
				timer=0;
				Y_offset=0;
				load_lang();
				set_lang();
		}}


		void load_lang () { if (!loaded){loaded=true;
				// half is the y of the first row, so the rows sit centred around zero. With 4
				// languages and 60-unit rows it is −90, which puts the rows at 90, 30, −30 and
				// −90.
				float half = GameState.Localization.all.Length*skin_txt_size*-0.5f + skin_txt_size*0.5f;
				float addit=0;
				
				lang_points.GetComponent<RectTransform>().sizeDelta = new Vector2(270,(GameState.Localization.all.Length-1)*skin_txt_size+50+600);

				// Each language is selected in turn so its own lang_full name can be read, and the
				// earlier selection is restored afterwards.
				GameState.Localization.set_lang(); int old_lang = GameState.Localization.selected_lang;
				int i=0; foreach(TextAsset TA in GameState.Localization.all){
				GameObject SM = (GameObject)Instantiate(GameState.InstanceContent.UI.lang_point, new Vector3(), Quaternion.identity);
				SM.transform.parent = lang_points;
				SM.transform.localEulerAngles = new Vector3();
				SM.transform.localPosition = new Vector3(0,-half-addit,0);
				SM.transform.localScale = new Vector3(1,1,1);

				GameState.Localization.selected_lang = i;
				GameState.Localization.set_lang();
                SM.GetComponent<UnityEngine.UI.Text>().text = GameState.Localization.find_string("lang_full");
				addit += skin_txt_size;
				i++;}
				GameState.Localization.selected_lang = old_lang;
				GameState.Localization.set_lang();
		}}

		void set_lang () {
				List<string> eds = new List<string>();
				eds.Add("kiwi_set_lang");
				GameState.MenuUi.call_plane_girl(eds, NUI_menu._plane_girl_mode.online_hold, NUI_kiwi._Atype.simple);

				// This is the list offset that brings the selected row to the centre. With 4 rows,
				// index 2 gives 120−120+30=30, which moves its row from −30 to 0.
				float half = GameState.Localization.selected_lang*skin_txt_size - lang_points.transform.childCount*skin_txt_size*0.5f + skin_txt_size*0.5f;
				lang_points.transform.localPosition = new Vector3(0,half,0);

				reload_lang();
		}
		void reload_lang () {
				GameState.Audio.play(GameState.Audio.WOF.click);
				GameState.SaveLoad.save_sets();
		}

		void Update () {

				float half = GameState.Localization.selected_lang*skin_txt_size - lang_points.transform.childCount*skin_txt_size*0.5f + skin_txt_size*0.5f;
				float current = lang_points.localPosition.y;

				int last_select = GameState.Localization.selected_lang;

				if (select_hold>0){
					select_hold -= Time.unscaledDeltaTime;
					// The hold ends on timeout, or once the list is within half a row of its
					// target.
					if (select_hold<=0 || Mathf.Abs(half-current)<skin_txt_size*0.5f){
						select_hold=0;
						reload_lang();
					}
				}
				if (select_hold==0){
						// Moving more than half a row off centre steps the selection by one per
						// frame, as far as the first or the last language.
						if (current<half - skin_txt_size*0.5f && GameState.Localization.selected_lang>0){GameState.Localization.selected_lang--;}
						if (current>half + skin_txt_size*0.5f && GameState.Localization.selected_lang<GameState.Localization.all.Length-1){GameState.Localization.selected_lang++;}
				}

				if (last_select==GameState.Localization.selected_lang){
					float delta = current-half;
					// With no change, the scroll velocity pulls the list back toward the centred
					// offset in proportion to its distance from it.
					_SR.velocity = new Vector2(0,-delta*25);
				}else{
					Y_offset=last_select-GameState.Localization.selected_lang;
					_SR.velocity = new Vector2(0,0);
					reload_lang();
				}
		}
}
