/*
 * On each enable, shows a random promo entry with a random icon from it. open_link reports the
 * entry name to analytics and opens its link.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class menu_promo : MonoBehaviour {

	[Serializable]
	public class _promo_ico {
		public string ios_link;
		public string android_link;
		public string name = string.Empty;
		public List<Sprite> icos = new List<Sprite>();
	}

	public List<_promo_ico> promo_ico = new List<_promo_ico>();
	public Image IMG;
	public string link = string.Empty;
	public string name = string.Empty;

	void OnEnable () {
		set_promo(promo_ico[UnityEngine.Random.Range(0, promo_ico.Count)]);
	}

	public void set_promo ( _promo_ico PROMO ) {
		name = PROMO.name;
		IMG.sprite = PROMO.icos[UnityEngine.Random.Range(0, PROMO.icos.Count)];

		// The Android link wins, and the iOS link is used only when the Android one is empty.
		link = PROMO.android_link;
		if (link == string.Empty) {
			link = PROMO.ios_link;
		}
	}

	public void open_link () {
		GameState.ANAL.dont_miss (name);
		Application.OpenURL (link);
	}

	public void ping () {
		print ("ping");
	}

}
