/*
 * A single persistent MonoBehaviour sets up AdColony, Unity Ads and Flurry with the Google Play
 * keys, loads the saved network orders and interval, and then refreshes them from text files on a
 * server. Interstitials and rewarded videos are shown by walking an ordered list of network names,
 * a waterfall. A show call starts at the shared static index. Each network that has no ad ready
 * calls TryNext, which moves the index forward and re-enters the waterfall. A shown ad resets the
 * index to 0. Rewarded completions from Chartboost, AdColony and Unity Ads all reach listeners
 * through the OnV4VCWatched event.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using ChartboostSDK;


public class AdHandler : MonoBehaviour {
	//AMAZON KEYS
	public string adColonyAppID_amz;
	public string adColonyZoneID_amz;
	public string adColonyZoneID_v4vc_amz;
    //AMAZON KEYS
    
	//GOOGLE KEYS
	public string adColonyAppID_gp;
	public string adColonyZoneID_gp;
	public string adColonyZoneID_v4vc_gp;

	public string unityAdsKey_gp;
	public string unityAdsIntCampaign_gp;
	public string unityAdsV4VCCampaign_gp;
    //GOOGLE KEYS
    
    //APPLE KEYS
	public string adColonyAppID_ios;
	public string adColonyZoneID_ios;
	public string adColonyZoneID_v4vc_ios;

	public string unityAdsKey_ios;
	public string unityAdsIntCampaign_ios;
	public string unityAdsV4VCCampaign_ios;
	/// <summary>
	/// Copied from the matching _gp fields in Start; the static waterfalls read these copies.
	/// </summary>
	public static string unityAdsIntCampaign;
	public static string unityAdsV4VCCampaign;

	public string moPubAppleID;
	public string moPubPhoneID_ios;
	public string moPubTabletID_ios;
	public static string moPubAdID;
	//APPLE KEYS

	public string flurryApiKeyAndroid;
	public string flurryApiKeyIOS;

	//ADCOLONY VARS
	public static string adColonyZoneID = string.Empty;
	public static string adColonyV4VCID = string.Empty;
	//ADCOLONY VARS

	//UNITY VARS
	public static string unityAdsKey = string.Empty;
	//UNITY VARS

	//MOPUB VARS
	private static bool moPubAdReady = false;
    //MOPUB VARS

	public static int interval = 12;
	public delegate void V4VCWatchedAction();
	public static event V4VCWatchedAction OnV4VCWatched;

	public static List<string> interstitialOrder = new List<string>();
	public static List<string> videoOrder = new List<string>();
	/// <summary>
	/// Position in each order list where the next attempt starts; it returns to 0 after an ad is
	/// shown or after the last entry fails.
	/// </summary>
	private static int interstitialIndex = 0;
	private static int videoIndex = 0;
	/// <summary>
	/// Inspector value copied into the static serverURL in Start so the static CheckServer
	/// coroutine can build request URLs.
	/// </summary>
	public string setServerURL = string.Empty;
	
	private static string serverURL;
	private static Dictionary<string, int> lastPlayed;
	private static Dictionary<string, int> vAttempts;
	
	private static bool bCreated = false;
	
	private static System.Action<ShowResult> adResult;
	
	void Awake() 
	{
		// Static flag shared by every instance: any later copy, for example from reloading a scene
		// that contains one, destroys itself. Only the first instance survives scene loads and
		// handles SDK callbacks.
		if (bCreated) 
		{
			DestroyImmediate(gameObject);
			return;
		}
		bCreated = true;
		
		DontDestroyOnLoad(transform.gameObject);
	}
	public void Start () 
	{
		print ("initialize ads...");

		AdColony.Configure("version:1.0,store:google", adColonyAppID_gp, new string[] {adColonyZoneID_gp, adColonyZoneID_v4vc_gp});
		Advertisement.Initialize(unityAdsKey_gp, false);
		Advertisement.allowPrecache = true;
		FlurryAndroid.onStartSession(flurryApiKeyAndroid, false, false);

        adColonyZoneID = adColonyZoneID_gp;
        adColonyV4VCID = adColonyZoneID_v4vc_gp;
		unityAdsKey = unityAdsKey_gp;
		unityAdsIntCampaign = unityAdsIntCampaign_gp;
		unityAdsV4VCCampaign = unityAdsV4VCCampaign_gp;

		// A null result means no order has been saved yet, so the default list is used.
		string[] previousOrder = CryptoPlayerPrefsX.GetStringArray("interstitialOrder");
		if (previousOrder != null) 
		{
			interstitialOrder = new List<string> (previousOrder);
		} 
		else 
		{
			interstitialOrder = new List<string>{"unity", "chartboost", "mopub", "adcolony"};
		}
		
        string[] previousVideoOrder = CryptoPlayerPrefsX.GetStringArray("videoOrder");
        if (previousVideoOrder != null)
        {
            // Adds the saved entries to the current static list instead of replacing it as the
            // interstitial branch does.
            foreach (string prevItem in previousVideoOrder)
            {
                videoOrder.Add(prevItem);
            }
        }
        else
        {
            videoOrder = new List<string> { "chartboost", "unity", "adcolony", "mopub" };
        }
        
		interval = CryptoPlayerPrefs.GetInt("interval", interval);
		serverURL = setServerURL;
		// Runs after the saved values load, so a successful server response overrides them.
		AdCheck ();
	}
	
	private void OnEnable(){
		// Subscribed here and removed in OnDisable, so a disabled or destroyed handler stops
		// raising rewards.
		Chartboost.didCompleteRewardedVideo += HandledidCompleteRewardedVideo;
		AdColony.OnV4VCResult += HandleAdColonlyV4VC;
	}
	
	
	private void OnDisable() {
		Chartboost.didCompleteRewardedVideo -= HandledidCompleteRewardedVideo;
		AdColony.OnV4VCResult -= HandleAdColonlyV4VC;
	}
	
	private void HandledidCompleteRewardedVideo(CBLocation location, int reward) {
		// Raises the reward for any Chartboost completion, whatever the reward amount.
		OnV4VCWatched ();
	}
	
	private void HandleAdColonlyV4VC (bool success, string name, int amount) {
		// AdColony reports failed views too, so the reward is raised only on success.
		if (success) {
			OnV4VCWatched ();
		}
	}
	
	private void MoPubAdIsReady () {
		moPubAdReady = true;
	}
	
	private void MoPubAdIsNotReady () {
		moPubAdReady = false;
	}
	
	#region waterfalls
	/// <summary>
	/// Recursion with InterstitialWaterfall, bounded by the list length. With 4 entries and none
	/// ready, indexes 0 to 3 are each tried once. At 3 the index resets to 0 and the call ends with
	/// no ad shown.
	/// </summary>
	public static void TryNextIntAdNetwork () {
		if (interstitialIndex < interstitialOrder.Count - 1) {
			interstitialIndex += 1;
			InterstitialWaterfall ();
		} else {
			interstitialIndex = 0;
			print ("reset interstitial index : order count: " + interstitialOrder.Count);
		}
	}
	
	public static void TryNextVidAdNetwork () {
		if (videoIndex < videoOrder.Count - 1) {
			videoIndex += 1;
			V4VCWaterfall ();
		} else {
			videoIndex = 0;
		}
	}
	
	public static void showInterstitial (bool immediate = true)
	{
		if (CryptoPlayerPrefsX.GetBool("AdRemoval", false) || PlayerPrefs.GetInt("AdRemoval") == 1)
		{
			return;
		}

		// With interval 12 and immediate false, calls at adCount 0 to 11 only increment the count;
		// the call at 12 runs the waterfall. adCount resets only when a network shows an ad, so if
		// none is ready the next call tries again.
		if (immediate || CryptoPlayerPrefs.GetInt("adCount") >= interval)
		{
			InterstitialWaterfall (immediate);
		} 
		
		else 
		{
			CryptoPlayerPrefs.SetInt("adCount", CryptoPlayerPrefs.GetInt("adCount") + 1);
		}
	}
	
	private static void InterstitialWaterfall (bool immediate = false) {
		// Reads the entry at the shared index, which must lie inside the current list. Names are
		// lowercased, so the server may send any case, but spaces are not trimmed.
		print ("trying " + interstitialOrder[interstitialIndex].ToLower());
		switch (interstitialOrder[interstitialIndex].ToLower())
		{
		case "chartboost":
			if (Chartboost.hasInterstitial(CBLocation.Default))
			{
				print("show chartboost");
				Chartboost.showInterstitial(CBLocation.Default);
				CryptoPlayerPrefs.SetInt("adCount", 0);
				interstitialIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "chartboost");
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} 
			
			else 
			{
				TryNextIntAdNetwork();
			}
			break;
		
		case "unity":
			if (Advertisement.isReady(unityAdsIntCampaign))
			{
				print("show unityads");
				Advertisement.Show(unityAdsIntCampaign, null);
				CryptoPlayerPrefs.SetInt("adCount", 0);
				interstitialIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "unity");
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} 
			
			else 
			{
				TryNextIntAdNetwork();
			}
			break;
			
		case "adcolony":
			if (AdColony.IsVideoAvailable(adColonyZoneID))
			{
				print("show adcolony");
				AdColony.ShowVideoAd(adColonyZoneID);
				CryptoPlayerPrefs.SetInt("adCount", 0);
				interstitialIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "adcolony");
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} 
			
			else 
			{
				TryNextIntAdNetwork();
			}
			break;
			
		// A "-" entry is an empty slot: it moves on without asking any network.
		case "-":
			TryNextIntAdNetwork();
			break;
			
		// Unmatched names, such as "mopub" in the default order or " chartboost" with a leading
		// space, fall back to the AdColony interstitial zone. The unmatched name is logged as
		// not_found.
		default:
			if (AdColony.IsVideoAvailable(adColonyZoneID))
			{
				print("show adcolony");
				AdColony.ShowVideoAd(adColonyZoneID);
				CryptoPlayerPrefs.SetInt("adCount", 0);
				string notFound = interstitialOrder[interstitialIndex].ToLower();
				interstitialIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "adcolony");
				passParams.Add("not_found", notFound);
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} 
			
			else 
			{
				TryNextIntAdNetwork();
			}
			break;
		}
	}
	
	/// <summary>
	/// Unlike showInterstitial, this neither checks the AdRemoval flag nor counts requests.
	/// </summary>
	public static void showV4VC () {
		V4VCWaterfall();
	}
	
	private static void V4VCWaterfall () {
		switch (videoOrder[videoIndex].ToLower()) {
		case "chartboost":
			if (Chartboost.hasRewardedVideo(CBLocation.Default)) {
				Chartboost.showRewardedVideo(CBLocation.Default);
				// The index resets when the ad is shown, not when it finishes; the reward arrives
				// later through HandledidCompleteRewardedVideo.
				videoIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "chartboost-v4vc");
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} else {
				TryNextVidAdNetwork ();
			}
			break;
		case "adcolony":
			if (AdColony.IsV4VCAvailable(adColonyV4VCID)) {
				AdColony.ShowV4VC (false, adColonyV4VCID);
				videoIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string> ();
				passParams.Add ("network", "adcolony-v4vc");
				FlurryAndroid.logEvent ("Ad_Shown", passParams, false);
			} else {
				TryNextVidAdNetwork ();
			}
			break;
		case "unity":
			if (Advertisement.isReady(unityAdsV4VCCampaign)) {
				// Unity Ads rewards come only through this callback, and the event is raised only
				// for ShowResult.Finished, not for skipped or failed views.
				Advertisement.Show (unityAdsV4VCCampaign, new ShowOptions {
					pause = true,
					resultCallback = result => 
					{
						if (result == ShowResult.Finished) {
							print ("unity v4vc complete");
							OnV4VCWatched ();
						} 
					}
				});
				videoIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string> ();
				passParams.Add ("network", "unity-v4vc");
				FlurryAndroid.logEvent ("Ad_Shown", passParams, false);
			} else {
				TryNextVidAdNetwork ();
			}
			break;
		case "-":
			TryNextVidAdNetwork ();
			break;

		default:
			// Unknown names fall back to the AdColony rewarded zone, mirroring the interstitial
			// default branch.
			if (AdColony.IsV4VCAvailable(adColonyV4VCID))
			{
				AdColony.ShowV4VC(false, adColonyV4VCID);
				string notFound = videoOrder[videoIndex].ToLower();
				videoIndex = 0;
				Dictionary<string, string> passParams = new Dictionary<string, string>();
				passParams.Add("network", "adcolony-v4vc");
				passParams.Add ("not_found", notFound);
				FlurryAndroid.logEvent("Ad_Shown", passParams, false);
			} 
			
			else 
			{
				TryNextVidAdNetwork ();
			}
			break;
		}
	}
	#endregion
	
	#region serverCheck
	void AdCheck () {
		// CheckServer is static but needs this instance to run as a coroutine.
		StartCoroutine(CheckServer ());
	}
	
	public static IEnumerator CheckServer()
	{
		// Waits one frame end before the first request. The three files are then fetched one after
		// another, each yield pausing until its download completes.
		yield return new WaitForEndOfFrame();
		print ("Checking for ad options");
		string interstitial = serverURL+"/IntOrder_android.txt";
		WWW intWWW = new WWW(interstitial);
		yield return intWWW;
		// A reply such as "unity,chartboost,-,adcolony" becomes four entries stored in this order
		// and saved for the next launch.
		string[] theOrder = intWWW.text.Split(',');
		
		// On a request error the current order stays in use and nothing is saved.
		if (!string.IsNullOrEmpty (intWWW.error) || theOrder == null || theOrder.Length <= 0) {
			print ("INT ERROR!");
		} else {
			interstitialOrder = new List<string>(theOrder);
			CryptoPlayerPrefsX.SetStringArray("interstitialOrder", theOrder);
		}
		
		string video = serverURL + "/VideoOrder_android.txt";
		WWW vidWWW = new WWW (video);
		yield return vidWWW;
		
		string[] vidOrder = vidWWW.text.Split (',');
		
		if (!string.IsNullOrEmpty (vidWWW.error) || vidOrder == null || vidOrder.Length <= 0) {
			print ("INT ERROR!");
		} else {
			videoOrder = new List<string>(vidOrder);
			CryptoPlayerPrefsX.SetStringArray ("videoOrder", vidOrder);
		}
		
		string count = serverURL+"/Count_android.txt";
		WWW countWWW = new WWW(count);
		yield return countWWW;
		
		int newInterval;
		// Accepts only 1 to 25: "30" or non-numeric text leaves the current interval unchanged.
		if (int.TryParse (countWWW.text, out newInterval) && newInterval > 0 && newInterval < 26) 
		{
			interval = newInterval;
		}
		
		Advertisement.debugLevel = Advertisement.DebugLevel.OFF;
		// Caches both Chartboost ad types only after the orders are fetched, so early show calls
		// may find Chartboost not ready and fall through.
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		Chartboost.cacheInterstitial(CBLocation.Default);
		
		if (Advertisement.isSupported) 
		{
			print ("setting up unity ads");
			// Uses the unityAdsKey that Start copied, reinitializing Unity Ads after the server
			// check.
			Advertisement.Initialize(unityAdsKey, false);
			Advertisement.allowPrecache = true;        
		} 
		
		else 
		{
			print ("unity ads not supported???");
		}
	}
	#endregion
	
	#region error handling
	private void Failed (string obj, string obj2) {
		print ("failed");
	}
	#endregion
	
	//checks if tablet
	private static bool isTablet () {
		// Converts pixels to inches. For example, 1920 by 1080 at 440 dpi gives 4.36 by 2.45
		// inches, a diagonal near 5.0, so the result is false; anything over 6 inches counts as a
		// tablet.
		float screenHeight = UnityEngine.Screen.height / UnityEngine.Screen.dpi;
		float screenWidth = UnityEngine.Screen.width / UnityEngine.Screen.dpi;
		float screenDiag = Mathf.Sqrt ((screenHeight * screenHeight) + (screenWidth * screenWidth));
		if (screenDiag > 6) {
			return true;
		}
		return false;
	}
	
	public static void AdRemovalPurchased()
	{
		// Sets the flag that showInterstitial checks first; rewarded videos are not affected.
		CryptoPlayerPrefsX.SetBool("AdRemoval", true);
	}
}
