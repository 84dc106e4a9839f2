/*
 * When a language row is chosen, this finds the row's index among its siblings and makes it the
 * selected language. It then sets a half-second hold so the list can scroll to the row before
 * scroll-driven selection resumes.
 */
using UnityEngine;

public class NUI_lang_select_this : MonoBehaviour {
		

		public void select_this () {
				int set=0;
				for (int i=0; i<transform.parent.childCount; i++){
						if (transform.parent.GetChild(i).gameObject == gameObject){
							set=i; break;
						}
				}

				NUI_lang LD = GameState.MenuUi.lang.GetComponent<NUI_lang>();
				if (GameState.Localization.selected_lang!=set){
				int last_set=GameState.Localization.selected_lang;
				GameState.Localization.selected_lang=set;
				LD.Y_offset = Mathf.Clamp(GameState.Localization.selected_lang-last_set,1,-1);
				LD.select_hold=0.5f;
				}
		}


}
