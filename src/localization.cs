/*
 * Holds one TextAsset per language, with lines of the form key;value, and keeps the selected file
 * split into lines in text. Lookups scan those lines for the first matching key and fall back to
 * the key with a "$" prefix. A change of selected_lang, whether from the inspector through Update
 * or from set_lang_N, reloads the lines and asks every registered get_string to rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

public class localization : MonoBehaviour {	
	
	public TextAsset[] all;
	public int selected_lang = 0;
	private int old_selected_lang;

	internal string[] text;

	public Font schlange_font;

	[Header("Lable font")]
	public Font Lable_font;
	[Header("Info font")]
	public Font Info_font;
	public GameObject[] Info_font_go;

	void Awake () {
		old_selected_lang = selected_lang;
		old_selected_lang = 5;
		selected_lang = 5;
		set_lang ();
	}
	
	void Update () {
		if (old_selected_lang != selected_lang) {
			// An out-of-range index is rejected by restoring the last applied one.
			if (selected_lang >= 0 && selected_lang < all.Length) {
				old_selected_lang = selected_lang;
				set_lang ();
				update_texts ();
            } else {
				selected_lang = old_selected_lang;
			}
		}
	}
	
	public List<get_string> texts = new List<get_string>();
	
	public void update_texts () {
		// Destroyed get_string objects compare equal to null in Unity, so they are dropped before
		// GET is called on the rest.
		texts.RemoveAll(item => item == null);
		
		foreach (get_string G in texts) {
			G.GET ();
		}
	}
	
	public string find_string (string ID) {
		// This is the fallback when no line matches or the matched value is empty; key title
		// yields "$title".
		string S = "$" + ID;

		foreach (string s in text) {
			string[] ss = s.Split(";".ToCharArray ());
			if (ss[0] == ID)
			{
				if (ss[0] == ID & ss[1] != string.Empty)
				{
					S = ss[1];
				}
				break;
			}
		}
		
		return S;
	}

	public string find_string_in_lang (string ID, int I) {

		string S = "$" + ID;

		if (I < all.Length)
		{
			
			// Reads another language file without changing the selected one.
			string[] text1 = all[I].text.Split("\n".ToCharArray());
			foreach (string s in text1)
			{
				string[] ss = s.Split(";".ToCharArray());
				if (ss[0] == ID)
				{
					if (ss[0] == ID & ss[1] != string.Empty)
					{
						S = ss[1];
					}
					break;
				}
			}
		}

		return S;
	}
	
	public void set_lang_N ( int N ) {
		selected_lang = N;
		Debug.Log ("set_lang_N=="+N);
		if (old_selected_lang != selected_lang) {
			old_selected_lang = selected_lang;
			set_lang ();
			update_texts ();
			GameState.SaveLoad.save_sets();
		}
	}

	public void set_lang () {
		if (all.Length > 0) {
            text = all[selected_lang].text.Split("\n".ToCharArray());
		} else {
			print ("all.Length < selected_lang "+all.Length +" "+selected_lang);
		}
	}
	
	public void next_lang () {
		selected_lang++;

		if (selected_lang >= all.Length) {
			selected_lang = 0;
		}
		
		set_lang_N (selected_lang);
	}

	public void set_systemLanguage () {
		// Each language file's systemLanguage entry is compared with the device's SystemLanguage
		// name. The first match is applied and saved through set_lang_N.
		string device_L = Application.systemLanguage.ToString ().Trim ();

        for (int i = 0; i < all.Length; i++) {

            string loc_L = find_string_in_lang("systemLanguage", i).Trim();
            if (device_L == loc_L) {
                set_lang_N(i);
                break;
            }
        }
	}

}
