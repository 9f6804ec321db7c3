// Stand-in for Easy Mobile, an ad, rating and share service that can't be had here. Rewarded ads
// are ready once loaded, while NetworksHaveAds is on; the rest is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
	public enum InterstitialAdNetwork { AdMob, UnityAds }
	public enum RewardedAdNetwork { AdMob, UnityAds, Chartboost }
	public enum AdLocation { Default }
	public enum BannerAdPosition { Bottom }
	public enum BannerAdSize { Banner }

	public static class AdManager
	{
		// Whether the ad networks have ads to give; while it is off no rewarded ad is ready.
		public static bool NetworksHaveAds = true;
		internal static HashSet<RewardedAdNetwork> _Loaded = new HashSet<RewardedAdNetwork>();
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;

		public static void LoadInterstitialAd(InterstitialAdNetwork network, AdLocation location) { }
		public static void LoadRewardedAd(RewardedAdNetwork network, AdLocation location) => _Loaded.Add(network);
		public static bool IsRewardedAdReady(RewardedAdNetwork network, AdLocation location) => NetworksHaveAds && _Loaded.Contains(network);

		// The ad plays to its end at once.
		public static void ShowRewardedAd(RewardedAdNetwork network, AdLocation location)
		{
			if (IsRewardedAdReady(network, location))
			{
				_Loaded.Remove(network);
				Debug.Log("Rewarded ad shown: " + network);
				RewardedAdCompleted?.Invoke(network, location);
			}
		}

		public static void ShowInterstitialAd() => Debug.Log("Interstitial ad shown");
		public static void ShowBannerAd(BannerAdPosition position, BannerAdSize size) => Debug.Log("Banner ad shown");
		public static void HideBannerAd() => Debug.Log("Banner ad hidden");
	}

	public static class MobileNativeRatingRequest
	{
		public static void RequestRating() => Debug.Log("Rating requested");
	}

	public static class MobileNativeShare
	{
		public static void ShareScreenshot(string filename, string message, string subject) => Debug.Log("Screenshot shared: " + filename + ", " + message + ", " + subject);
	}
}
