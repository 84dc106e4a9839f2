/*
 * Bridges game code to ads. Interstitials go through Appodeal, with this object as listener.
 * Rewarded requests go through CcClass.post_show_video, whose callback grants the reward chosen by
 * name. Appodeal's rewarded callbacks invoke the UnityEvents of cur_rewarded, and the readiness
 * queries return fixed values.
 */
using UnityEngine;
using UnityEngine.Events;

using System;
using System.Collections.Generic;

using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class ads_conrtoller : MonoBehaviour, IInterstitialAdListener, IRewardedVideoAdListener
{
	public bool test_mode = false;

	[Serializable]
	public class _other_events
	{
		public UnityEvent if_not_ready;
		public UnityEvent if_skipped;
		public UnityEvent if_failed;
		public UnityEvent if_ready;
		public UnityEvent if_pc;
	}

	[Serializable]
	public class _rewardeds
	{
		public string name = string.Empty;
		public UnityEvent if_finished;
		[Tooltip("copy pc event from if_finished")]
		public _other_events other_events;

	}

	public List<string> sdk_ignor_list = new List<string>();

	public _rewardeds[] rewardeds;

	public _rewardeds cur_rewarded;

	public UnityEvent RewardedStartEvent;
	public UnityEvent RewardedEndEvent;
	public UnityEvent InterstitialStartEvent;
	public UnityEvent InterstitialClosedEvent;



	[Header("appodeal_keys")]

	public string appKey_android = "YOUR_APPODEAL_ANDROID_APP_KEY";
	public string appKey_ios = "YOUR_APPODEAL_IOS_APP_KEY";
	bool fin_reward;

	// Use this for initialization
	void Start()
	{

		// Assigns the same UnityEvent object, so listeners on if_pc and if_finished are shared.
		foreach (_rewardeds r in rewardeds)
			r.other_events.if_pc = r.if_finished;
	}

	void OnApplicationFocus(bool hasFocus)
	{
	}

	// Update is called once per frame
	void Update()
	{

	}

	public void ShowInterstitial()
	{
		// The listener is registered on every call, right before showing.
		Appodeal.setInterstitialCallbacks(this);
		Appodeal.show(Appodeal.INTERSTITIAL);
	}
	public void ShowRewarded(string name)
	{
		Debug.Log("ShowRewarded==" + name);
		fin_reward = true;


		// The callback branches on name. "get_progress" calls progress_reward on PB of the
		// rewarded_events component on this object, and "restart_race4ad" restarts the race. Any
		// other name, including an empty one, adds an extra life.
		CcClass.post_show_video(() =>
		{
			if (name=="get_progress")
            {
				GetComponent<rewarded_events>().PB.progress_reward();
            }else if (name == "restart_race4ad")
            {
				GameState.Player.restart_race4ad();
            }
            else
            {
				GameState.Player.add_extra_life();
            }
		}
		, 0);
	}
	public bool InterstitialIsReady()
	{
		return true;
	}

	public bool RewardedIsReady()
	{
		return true;

	}

	/// <summary>
	/// zone_progressor.Update gates its animation on this, so returning false never pauses it.
	/// </summary>
	public bool RewardedIsPlaying()
	{
		return false;
	}

	public void onInterstitialShown()
	{
		print("Interstitial opened");
	}
	public void onInterstitialClosed()
	{
		print("Interstitial closed");
		InterstitialClosedEvent.Invoke();
	}
	public void onInterstitialLoaded(bool isPrecache)
	{
		print("Interstitial loaded");
	}
	public void onInterstitialFailedToLoad()
	{
		print("Interstitial failed");
	}
	public void onInterstitialClicked()
	{
		print("Interstitial clicked");
	}
	public void onRewardedVideoLoaded()
	{
		print("Video loaded");
	}
	public void onRewardedVideoFailedToLoad()
	{
		print("Video failed");
	}
	public void onRewardedVideoShown()
	{
		print("Video shown");
	}
	public void onRewardedVideoClosed(bool finished)
	{
		print("Video closed");
		// cur_rewarded must be assigned beforehand. The branch follows fin_reward, which is set by
		// ShowRewarded and onRewardedVideoFinished, rather than the finished argument.
		if (fin_reward) cur_rewarded.if_finished.Invoke();
		else cur_rewarded.other_events.if_skipped.Invoke();
		RewardedEndEvent.Invoke();
	}

	public void onRewardedVideoFinished(int amount, string name)
	{
		print("Reward: " + amount + " " + name);
		fin_reward = true;
	}
}
