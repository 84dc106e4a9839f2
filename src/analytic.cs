/*
 * Sends Unity Analytics custom events, one method per event kind. Each event name is
 * Application.version followed by a fixed suffix and carries one string parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class analytic : MonoBehaviour {

	public void ad_rewarded(string name) {
		// The version prefix gives each build its own event names, so a build with version V
		// reports "V_ad_rewarded".
		string a = Application.version + "_ad_rewarded";
		var d = new Dictionary<string, object>();
		d.Add("reason", name);
		Analytics.CustomEvent(a, d);
	}

	public void dont_miss(string name) {
		string a = Application.version + "_dont_miss";
		var d = new Dictionary<string, object>();
		d.Add("object", name);
		Analytics.CustomEvent(a, d);
	}

	public void fin_race(string result) {
		string a = Application.version + "_fin_race";
		var d = new Dictionary<string, object>();
		d.Add("result", result);
		Analytics.CustomEvent(a, d);
	}

	public void wheel_of_fortune(string result) {
		string a = Application.version + "_wheel_of_fortune";
		var d = new Dictionary<string, object>();
		d.Add("result", result);
		Analytics.CustomEvent(a, d);
	}

	public void press_skin_promo(string result) {
		string a = Application.version + "_press_skin_promo";
		var d = new Dictionary<string, object>();
		d.Add("result", result);
		Analytics.CustomEvent(a, d);
	}
}
