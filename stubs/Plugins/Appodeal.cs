// Stand-in for the Appodeal SDK's API (AppodealAds.Unity.Api): plays no ad; an interstitial is
// reported shown and closed at once through the listener the code set.
using System;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
	public static class Appodeal
	{
		public const int INTERSTITIAL = 3;
		static IInterstitialAdListener interstitialListener;

		public static void setInterstitialCallbacks(IInterstitialAdListener listener)
		{
			interstitialListener = listener;
		}

		public static bool show(int adTypes)
		{
			Console.WriteLine("ad: interstitial shown");
			if (interstitialListener != null)
			{
				interstitialListener.onInterstitialShown();
				interstitialListener.onInterstitialClosed();
			}
			return true;
		}
	}
}
