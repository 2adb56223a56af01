// Stand-in for the AdColony SDK (not the SDK): configured zones are available; showing is printed.
using System;
using UnityEngine;

public enum ADCVideoZoneType { } // no caller names a value

public static class AdColony
{
	static string[] zones = new string[0];
	public static event Action<bool, string, int> OnV4VCResult;

	public static void Configure(string options, string appId, string[] zoneIds)
	{
		zones = zoneIds;
		Debug.Log("[ads] AdColony " + appId + ", zones " + string.Join(", ", zoneIds));
	}
	public static bool IsVideoAvailable(string zone) { return !string.IsNullOrEmpty(zone) && Array.IndexOf(zones, zone) >= 0; }
	public static bool IsV4VCAvailable(string zone) { return IsVideoAvailable(zone); }
	public static void ShowVideoAd(string zone) { Debug.Log("[ads] AdColony video " + zone); }
	public static void ShowV4VC(bool option, string zone) { Debug.Log("[ads] AdColony rewarded video " + zone); OnV4VCResult?.Invoke(true, zone, 1); }
}
