/*
 * Loads the menu, game or youtube scene through World and watches what the ad, purchase, social
 * and video code prints or changes in AdHandler's statics and PlayerPrefs. Load puts interval back
 * to 12, so tests that need another interval set it after loading.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static World;

// Ads, shop, Facebook and the YouTube screen, through the scripts and the stand-ins under stubs/.
public class ServiceTests
{
	[Fact]
	public void AdHandlerSetsUpTheNetworks()
	{
		// The short wait lets the ad setup run before its printed lines are read.
		string output = Output(() => { Load("menu"); Wait(0.1f); });
		Assert.Contains("[ads] AdColony app, zones interstitial-zone, video-zone", output);
		Assert.Contains("[analytics] Flurry session flurry-key", output);
		Assert.Equal(new[] { "unity", "chartboost", "mopub", "adcolony" }, AdHandler.interstitialOrder);
		Assert.Equal("rewardedVideo", AdHandler.unityAdsV4VCCampaign);
	}

	[Fact]
	public void InterstitialFromTheGameFollowsTheOrder()
	{
		Level(1);
		// The first entry is expected to be passed over, so Chartboost serves the Menu button's
		// interstitial.
		AdHandler.interstitialOrder = new List<string> { "-", "chartboost", "x" };
		Assert.Contains("[ads] Chartboost interstitial", Output(() => Send("Menu", "TimedFunction")));
		// Chartboost's ad is used up, so it passes to "x", which falls back to AdColony.
		Assert.Contains("network=adcolony, not_found=x", Output(() => AdHandler.showInterstitial()));
	}

	[Fact]
	public void InterstitialWaitsForTheIntervalAndStopsAfterAdRemoval()
	{
		Load("menu");
		AdHandler.interval = 2;
		// With interval 2, the first two requests print no attempt and the third tries a network.
		Assert.DoesNotContain("trying", Output(() => { AdHandler.showInterstitial(false); AdHandler.showInterstitial(false); }));
		Assert.Contains("trying", Output(() => AdHandler.showInterstitial(false)));
		PlayerPrefs.SetInt("AdRemoval", 1);
		// Once AdRemoval is saved, a request prints nothing at all.
		Assert.Equal("", Output(() => AdHandler.showInterstitial()));
	}

	[Fact]
	public void RewardedVideoRaisesOnV4VCWatched()
	{
		Load("menu");
		Wait(0.1f);
		int watched = 0;
		AdHandler.V4VCWatchedAction count = () => watched++;
		AdHandler.OnV4VCWatched += count;
		AdHandler.showV4VC();
		AdHandler.showV4VC();
		AdHandler.OnV4VCWatched -= count;
		Assert.Equal(2, watched);
	}

	[Fact]
	public void AdServerCheckReadsTheOrdersAndKeepsThemWhenADownloadFails()
	{
		// World points AD_SERVER_URL at Dir, so these files serve as the interstitial order, video
		// order and interval for the check run on load.
		File.WriteAllText(Path.Combine(Dir, "IntOrder_android.txt"), "adcolony,unity");
		File.WriteAllText(Path.Combine(Dir, "VideoOrder_android.txt"), "unity");
		File.WriteAllText(Path.Combine(Dir, "Count_android.txt"), "7");
		try
		{
			Load("menu");
			Wait(0.1f);
			Assert.Equal(new[] { "adcolony", "unity" }, AdHandler.interstitialOrder);
			Assert.Equal(new[] { "unity" }, AdHandler.videoOrder);
			Assert.Equal(7, AdHandler.interval);
			File.Delete(Path.Combine(Dir, "IntOrder_android.txt"));
			AdHandler ads = Get<AdHandler>("AdHandler");
			// With the order file gone, the check prints an error and keeps the list read before.
			Assert.Contains("INT ERROR!", Output(() => { ads.StartCoroutine(AdHandler.CheckServer()); Wait(0.1f); }));
			Assert.Equal(new[] { "adcolony", "unity" }, AdHandler.interstitialOrder);
		}
		finally
		{
			// Dir is shared by every test, so its files are deleted even when an assertion fails.
			foreach (string file in Directory.GetFiles(Dir, "*.txt")) File.Delete(file);
		}
	}

	[Fact]
	public void PurchasesAnswerUnpaidUnlessATestCompletesThem()
	{
		Load("menu");
		Assert.Contains("Purchase failed", Output(() => Send("RemoveAds", "Clicked")));
		Assert.Equal(0, PlayerPrefs.GetInt("AdRemoval"));
		Assert.True(Find("RemoveAds").activeSelf);
		Assert.Contains("Transactions restored.", Output(() => Send("Restore", "Clicked")));

		// Load sets this back to false, so only purchases after this line complete.
		Unibiller.completeForTests = true;
		Send("LifeRegen", "Clicked");
		Assert.Equal(1, PlayerPrefs.GetInt("LifeRegen"));
		Assert.False(Find("LifeRegen").activeSelf);
		Assert.True(Find("LifeRegenPurchased").activeSelf);
		Send("RemoveAds", "Clicked");
		Assert.Equal("", Output(() => AdHandler.showInterstitial()));
	}

	[Fact]
	public void FacebookLogsInOnTheFirstPressForAGiftedLifeAndThreeInvitesGiveALife()
	{
		Load("menu");
		Engine.LoadScene("menu");
		Frame();
		// The first press logs in, invites and raises lives to 6. The third press is the third
		// invite and gives the seventh life.
		string output = Output(() => Send("Facebook", "ShowFacebook"));
		Assert.Contains("[social] log-in", output);
		Assert.Contains("[social] invite", output);
		Assert.Equal(6, PlayerPrefs.GetInt("UserLife"));
		Assert.DoesNotContain("log-in", Output(() => Send("Facebook", "ShowFacebook")));
		Send("Facebook", "ShowFacebook");
		Assert.Equal(7, PlayerPrefs.GetInt("UserLife"));
		Assert.Equal("7", Text("LifeCount"));
		Assert.Contains("FB request Send", Output(() => Send("Facebook", "GiftLife")));
		Assert.Contains("FB request AskFor", Output(() => Send("Facebook", "AskLife")));
	}

	[Fact]
	public void YoutubeDemoPlaysAndLoadsItsThumbnail()
	{
		Load("youtube");
		IYoutubeDemo demo = Get<IYoutubeDemo>("Youtube");
		// Each Click holds one position for a single frame, and playing before any link is typed
		// fails.
		Click(100, 150);
		Assert.Equal("Play Video failed.", demo.m_playYoutubeVideo);
		Click(100, 50, "https://www.youtube.com/watch?v=abc123");
		string output = Output(() => Click(100, 150));
		Assert.Contains("Playing youtube", output);
		Assert.Contains("Finish youtube", output);
		Click(100, 240);
		// The URL is built from YOUTUBE_THUMBNAIL_URL, which World sets to Dir, plus the id abc123
		// from the typed link.
		Assert.Equal("Youtube Thumbnail URL : file://" + Dir + "/abc123/medium.png", demo.m_youtubeThumbnailURL);

		// A file is written where that URL points, so the click at (100, 340) can load it into a
		// texture.
		Directory.CreateDirectory(Path.Combine(Dir, "abc123"));
		byte[] png = new byte[24];
		png[1] = (byte)'P';
		png[2] = (byte)'N';
		png[3] = (byte)'G';
		png[19] = 4;
		png[23] = 3;
		File.WriteAllBytes(Path.Combine(Dir, "abc123", "medium.png"), png);
		Click(100, 340);
		Assert.Equal(4, demo.m_youtubeThumbnailTexture.width);
		Assert.Equal(3, demo.m_youtubeThumbnailTexture.height);
	}
}
