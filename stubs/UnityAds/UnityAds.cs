// Stand-in for Unity Ads (not the SDK): ready once initialised with a key; a shown ad always finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public enum DebugLevel { OFF }
		public static DebugLevel debugLevel;
		public static bool allowPrecache;
		public static bool isSupported { get { return true; } }
		static bool initialised;

		public static void Initialize(string key, bool testMode) { initialised |= !string.IsNullOrEmpty(key); Debug.Log("[ads] Unity Ads key '" + key + "'"); }
		public static bool isReady(string campaign) { return initialised && !string.IsNullOrEmpty(campaign); }
		public static void Show(string campaign, ShowOptions options) { Debug.Log("[ads] Unity Ads shows " + campaign); options?.resultCallback?.Invoke(ShowResult.Finished); }
	}
}

// for AdHandler's using
namespace UnityEngine.UI { internal class Unused { } }
