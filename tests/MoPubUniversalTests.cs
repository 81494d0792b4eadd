/*
 * Pins MoPubUniversal's behaviour by driving it through MoPubAndroid, which answers each request
 * at once through the MoPubAndroidManager GameObject, so every event a test records has arrived by
 * the time the call returns. Tests set MoPubAndroid's answers and the device settings (screen,
 * reachability), call MoPubUniversal, then compare the ordered event names they collected, or
 * MoPubAndroid's state and PlayerPrefs. Show orders go in through ReceiveOrder, and duplicate
 * subscriptions are caught by counting how often one request raises InterstitialReceivedEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// MoPubUniversal keeps its state in statics, so all tests stay in this one class, which
// xunit runs one test at a time. Each begins with Init, a tablet screen, a network and no
// ad loaded at the ad service.
public class MoPubUniversalTests
{
	/// <summary>
	/// Fresh for each test, since xunit builds a new instance per test; handlers that earlier tests
	/// attached to MoPubUniversal's static events write to those tests' lists, not this one.
	/// </summary>
	readonly List<string> events = new List<string>();

	/// <summary>
	/// The loaded flags are cleared because the tests expect a request made while an ad is still
	/// loaded to raise no received event.
	/// </summary>
	public MoPubUniversalTests()
	{
		MoPubUniversal.Init();
		SetScreen(1280, 800, 213);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		MoPubAndroid.interstitialLoaded = false;
		MoPubAndroid.videoLoaded = false;
	}

	static void SetScreen(int width, int height, float dpi)
	{
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
	}

	/// <summary>
	/// Skips MoPubAndroid and feeds a native callback straight to the manager; it needs Init to
	/// have made the GameObject named MoPubAndroidManager, since Find gives null otherwise and the
	/// call throws.
	/// </summary>
	static void SendToManager(string methodName, string value)
	{
		GameObject.Find("MoPubAndroidManager").SendMessage(methodName, value);
	}

	/// <summary>
	/// MoPubAndroid replies to any show-order request with its showOrder string and ignores the
	/// unit id, so setting the string first decides what MoPubUniversal receives.
	/// </summary>
	static void ReceiveOrder(string order)
	{
		MoPubAndroid.showOrder = order;
		MoPubUniversal.RequestIngameShowOrder("order");
	}

	/// <summary>
	/// Clears the loaded flag so the request is not ignored as already loaded, and unsubscribes
	/// before returning so the counter does not outlive the call; a result of 2 would mean one
	/// request raised the received event twice.
	/// </summary>
	int CountInterstitialsReceived()
	{
		int received = 0;
		System.Action count = () => received++;
		MoPubUniversal.InterstitialReceivedEvent += count;
		MoPubAndroid.interstitialLoaded = false;
		MoPubUniversal.RequestInterstitial("unit");
		MoPubUniversal.InterstitialReceivedEvent -= count;
		return received;
	}

	[Fact]
	public void InitTwiceListensOnce()
	{
		// The constructor already called Init, so this is the second call; a count of 1 means it
		// did not subscribe again.
		MoPubUniversal.Init();

		Assert.Equal(1, CountInterstitialsReceived());
	}

	[Fact]
	public void BannerFitsTheScreenAndFailsOffline()
	{
		MoPubUniversal.BannerReceivedEvent += () => events.Add("received");
		MoPubUniversal.BannerReceiveFailedEvent += () => events.Add("failed");

		// On the 1280x800 tablet MoPubAndroid records Size728x90, and the MoPubAdPos value appears
		// by the same name as the position.
		MoPubUniversal.CreateStandardBanner("unit", MoPubAdPos.TopRight);
		Assert.Equal("Size728x90 TopRight unit", MoPubAndroid.banner);
		// An 800x480 phone at 240 dpi gets the small Size320x50.
		SetScreen(800, 480, 240);
		MoPubUniversal.CreateStandardBanner("unit", MoPubAdPos.BottomCenter);
		Assert.Equal("Size320x50 BottomCenter unit", MoPubAndroid.banner);
		// Exactly 728 pixels wide, the width of the large banner, so it still gets Size728x90 even
		// at 100 dpi.
		SetScreen(728, 1024, 100);
		MoPubUniversal.CreateStandardBanner("unit", MoPubAdPos.Centered);
		Assert.Equal("Size728x90 Centered unit", MoPubAndroid.banner);
		MoPubUniversal.DestroyBanner();
		Assert.Null(MoPubAndroid.banner);
		// Offline, MoPubAndroid sends onAdFailed and records nothing, so banner stays null from
		// DestroyBanner and only "failed" is added.
		Application.internetReachability = NetworkReachability.NotReachable;
		MoPubUniversal.CreateStandardBanner("unit", MoPubAdPos.TopLeft);

		Assert.Null(MoPubAndroid.banner);
		Assert.Equal(new[] { "received", "received", "received", "failed" }, events);
	}

	[Fact]
	public void InterstitialLoadsShowsAndFailsOffline()
	{
		MoPubUniversal.InterstitialReceivedEvent += () => events.Add("received");
		MoPubUniversal.InterstitialClosedEvent += () => events.Add("closed");
		MoPubUniversal.InterstitialReceiveFailedEvent += () => events.Add("failed");
		// Ranks the interstitial first, so ShowInterstitial shows it and MoPubAndroid's
		// onInterstitialDismissed gives "closed".
		ReceiveOrder("true|1|2|false");

		MoPubUniversal.RequestInterstitial("unit");
		Assert.True(MoPubUniversal.IsInterstitialReady("unit"));
		// Requested again while loaded; the expected events hold a single "received", so this
		// request must raise nothing.
		MoPubUniversal.RequestInterstitial("unit");
		MoPubUniversal.ShowInterstitial("unit");
		Assert.False(MoPubUniversal.IsInterstitialReady("unit"));
		Application.internetReachability = NetworkReachability.NotReachable;
		MoPubUniversal.RequestInterstitial("unit");

		Assert.Equal(new[] { "received", "closed", "failed" }, events);
	}

	[Fact]
	public void VideoInterstitialLoadsAndShows()
	{
		MoPubUniversal.VideoInterstitialReceivedEvent += () => events.Add("received");
		MoPubUniversal.VideoAdFinishedEvent += status => events.Add(status);
		MoPubUniversal.VideoInterstitialClosedEvent += () => events.Add("closed");
		MoPubAndroid.videoRewardAmount = "25";
		MoPubAndroid.videoAdNetwork = "network";

		MoPubUniversal.RequestVideoInterstitial("unit");
		Assert.True(MoPubUniversal.IsVideoInterstitialReady("unit"));
		// MoPubAndroid still reports the video loaded here, so the expected false means readiness
		// also depends on reachability.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.False(MoPubUniversal.IsVideoInterstitialReady("unit"));
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		// Any reachability but NotReachable counts as online; showing sends onVideoAdFinished with
		// "completed" before onVideoInterstitialDismissed, which fixes the event order.
		MoPubUniversal.ShowVideoInterstitial("unit");

		Assert.Equal(new[] { "received", "completed", "closed" }, events);
		Assert.Equal("25", MoPubUniversal.GetVideoAdsRewardAmount());
		Assert.Equal("network", MoPubUniversal.GetVideoAdNetowrk());
	}

	[Fact]
	public void ShowOrderSetsTheOrderAndIsStored()
	{
		MoPubUniversal.ShowOrderReceivedEvent += order => events.Add(order);

		// Fields go by position: the first to videoInterstitialEnabled, stored as "True" or
		// "False", the second to interstitialOrderNo, the third to videoInterstitialOrderNo, the
		// fourth to aggressive ads.
		ReceiveOrder("true|2|1|false");
		Assert.Equal("2", PlayerPrefs.GetString("interstitialOrderNo", null));
		Assert.Equal("1", PlayerPrefs.GetString("videoInterstitialOrderNo", null));
		Assert.Equal("True", PlayerPrefs.GetString("videoInterstitialEnabled", null));
		Assert.False(MoPubUniversal.IsAggresiveAdsEnabled());
		ReceiveOrder("false|1|2|true");
		Assert.Equal("False", PlayerPrefs.GetString("videoInterstitialEnabled", null));
		Assert.True(MoPubUniversal.IsAggresiveAdsEnabled());
		PlayerPrefs.SetString("interstitialOrderNo", "stale");
		// "none" has no fields, yet the stale value is expected back at "1", the video rank at
		// "2", and aggressive ads stay on from the order before.
		ReceiveOrder("none");

		Assert.Equal("1", PlayerPrefs.GetString("interstitialOrderNo", null));
		Assert.Equal("2", PlayerPrefs.GetString("videoInterstitialOrderNo", null));
		Assert.True(MoPubUniversal.IsAggresiveAdsEnabled());
		ReceiveOrder("true|2|1");
		// The asserts below expect "false|1" to turn video and aggressive ads off while the ranks
		// keep 2 and 1 from "true|2|1".
		ReceiveOrder("false|1");

		Assert.Equal("2", PlayerPrefs.GetString("interstitialOrderNo", null));
		Assert.Equal("1", PlayerPrefs.GetString("videoInterstitialOrderNo", null));
		Assert.Equal("False", PlayerPrefs.GetString("videoInterstitialEnabled", null));
		Assert.False(MoPubUniversal.IsAggresiveAdsEnabled());
		// ShowOrderReceivedEvent passes each raw string unchanged, malformed ones included.
		Assert.Equal(new[] { "true|2|1|false", "false|1|2|true", "none", "true|2|1", "false|1" }, events);
	}

	[Fact]
	public void ScreenSizeDecidesTablet()
	{
		// Unity reports a dpi of 0 when it cannot tell; the expected 12.96 inches pins what
		// GetScreenInchSize gives then.
		SetScreen(1920, 1080, 0);
		Assert.Equal(12.96, MoPubUniversal.GetScreenInchSize(), 0.01);
		SetScreen(1280, 800, 213);
		Assert.True(MoPubUniversal.IsTablet());
		SetScreen(800, 480, 240);
		Assert.False(MoPubUniversal.IsTablet());
		SetScreen(728, 1024, 100);
		Assert.True(MoPubUniversal.CanFitTabletBanner());
		Assert.True(MoPubUniversal.IsTablet());
		// 728 and 727 straddle the width of the Size728x90 banner, so one pixel less no longer
		// fits it.
		SetScreen(727, 1024, 100);
		Assert.False(MoPubUniversal.CanFitTabletBanner());
	}

	[Fact]
	public void NativeMessagesReachTheGame()
	{
		MoPubUniversal.ConnectionAvailableStateEvent += state => events.Add(state);
		MoPubUniversal.ForceAdColonyRequestEvent += () => events.Add("force");

		// The manager hands the native string on unchanged, while onForceAdColonyRequest drops its
		// empty string and raises a parameterless event.
		SendToManager("onNetworkStateChanged", "false");
		SendToManager("onForceAdColonyRequest", "");

		Assert.Equal(new[] { "false", "force" }, events);
	}

	[Fact]
	public void ComponentBesideInitListensOnce()
	{
		// AddComponent sends OnEnable and Destroy sends OnDisable at once, and both counts expect
		// neither hook to add to or remove the listening Init set up.
		MoPubUniversal component = new GameObject("game").AddComponent<MoPubUniversal>();
		Assert.Equal(1, CountInterstitialsReceived());

		Object.Destroy(component);
		Assert.Equal(1, CountInterstitialsReceived());
	}

	[Fact]
	public void ShowInterstitialFollowsTheOrder()
	{
		MoPubUniversal.InterstitialShowFailedEvent += () => events.Add("show failed");
		MoPubUniversal.InterstitialClosedEvent += () => events.Add("closed");
		MoPubUniversal.VideoAdFinishedEvent += status => events.Add(status);

		// Ranks the video first; with nothing loaded the test expects only "show failed".
		ReceiveOrder("true|2|1|false");
		MoPubUniversal.ShowInterstitial("unit");
		Assert.Equal(new[] { "show failed" }, events);
		MoPubUniversal.RequestInterstitial("unit");
		MoPubUniversal.RequestVideoInterstitial("unit");
		// With both loaded, "completed" and no "closed" means the video plays and the interstitial
		// stays unshown.
		MoPubUniversal.ShowInterstitial("unit");
		Assert.Equal(new[] { "show failed", "completed" }, events);
		ReceiveOrder("true|1|2|false");
		MoPubAndroid.interstitialLoaded = false;
		// The interstitial now ranks first but is marked not loaded and the video was used up, and
		// this call is expected to add no event at all, not even "show failed".
		MoPubUniversal.ShowInterstitial("unit");

		Assert.Equal(new[] { "show failed", "completed" }, events);
	}
}
