// Stand-in for the Chartboost SDK (not the SDK): an ad is there once cached; showing uses it up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public enum CBLocation { Default }

	public static class Chartboost
	{
		static readonly HashSet<string> cached = new HashSet<string>();
		public static event Action<CBLocation, int> didCompleteRewardedVideo;

		public static void cacheInterstitial(CBLocation at) { cached.Add("interstitial " + at); }
		public static bool hasInterstitial(CBLocation at) { return cached.Contains("interstitial " + at); }
		public static void showInterstitial(CBLocation at) { Show("interstitial " + at); }
		public static void cacheRewardedVideo(CBLocation at) { cached.Add("video " + at); }
		public static bool hasRewardedVideo(CBLocation at) { return cached.Contains("video " + at); }
		public static void showRewardedVideo(CBLocation at) { if (Show("video " + at)) didCompleteRewardedVideo?.Invoke(at, 1); }
		/// <summary>
		/// This stub only logs; the real SDK shows a more-apps page.
		/// </summary>
		public static void showMoreApps(CBLocation at) { Debug.Log("[ads] Chartboost more-apps page at " + at); }

		static bool Show(string ad)
		{
			bool had = cached.Remove(ad);
			Debug.Log("[ads] Chartboost " + (had ? "" : "no ") + ad);
			return had;
		}
	}
}
