// Stand-in for the Flurry and GA analytics SDKs (not the SDKs): the session and each event are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool flag1, bool flag2) { Debug.Log("[analytics] Flurry session " + apiKey); }
	public static void logEvent(string name, Dictionary<string, string> parameters, bool flag)
	{
		Debug.Log("[analytics] Flurry " + name + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
	}
}

public static class GA
{
	public static readonly Api API = new Api();
	public class Api { public readonly QualityEvents Quality = new QualityEvents(); }
	public class QualityEvents
	{
		public void NewEvent(string name, string data) { Debug.Log("[analytics] GA quality " + name + ", " + data); }
	}
}
