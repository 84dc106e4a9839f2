/*
 * Builds a text from a token list of localization keys, "$"-prefixed literals and the n> and s>
 * markers for newline and space. It writes the result to any TextMesh or UI Text on the same
 * object. Start registers it with the localization so it is rebuilt on a language change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class get_string : MonoBehaviour {

	[Tooltip("n> - абзац; s> - пробел; если ID начинается с $ - вставить как стринг")]

	public List<string> ID = new List<string>();
	
	void Start () {
		GameState.Localization.texts.Add(this);
		GET();
	}
	
	public void set_ID ( List<string> newID  ) {
		ID = newID;
		GET();
	}

	public void GET () {

		string S = "";

		if (ID.Count > 0)
		{
			
				foreach (string s in ID)
				{
					if (s != "n>" & s != "s>")
					{

						// A token such as "$12" adds the literal 12 without a lookup.
						if (s.Length > 0 && s.Substring(0, 1) == "$")
						{
							S += s.Substring(1,(s.Length-1));
						}
						else
						if (s.Length > 0)
						{
							S += GameState.Localization.find_string(s);
						}
					}
					
					if (s == "s>")
					{
						S += " ";
					}

					if (s == "n>")
					{
						S += "\n";
					}
				}
			
		}

		TextMesh Tm = GetComponent<TextMesh>();
		if (Tm)
		{
			Tm.text = S;
		}

		Text UIT = GetComponent<Text>();
		if (UIT)
		{
			UIT.text = S;
		}
	}

	public void update () {
		set_ID(ID);
	}

}
