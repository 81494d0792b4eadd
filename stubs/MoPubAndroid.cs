// Stand-in for the MoPub Android plugin, the ad service, which does not run here: no ad
// network is reached. Each call answers at once, the way the native side answers: it sends
// the callback's name, with one string, to the GameObject named "MoPubAndroidManager".
// A request fails while Application.internetReachability is NotReachable.
using UnityEngine;

public enum MoPubAdPosition
{
	TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight
}

public enum MoPubBannerType
{
	Size320x50, Size300x250, Size728x90, Size160x600
}

public class MoPubAndroid
{
	// The banner on screen ("type position adUnitId"), or null.
	public static string banner;
	// What the ad server answers; the caller sets these.
	public static string showOrder;
	public static string videoRewardAmount;
	public static string videoAdNetwork;
	// Whether an ad is loaded and not yet shown.
	public static bool interstitialLoaded;
	public static bool videoLoaded;

	static bool online()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	static void send(string methodName, string value)
	{
		GameObject manager = GameObject.Find("MoPubAndroidManager");
		if (manager != null) manager.SendMessage(methodName, value);
	}

	public static void createBanner(MoPubBannerType type, MoPubAdPosition position, string adUnitId)
	{
		if (!online())
		{
			send("onAdFailed", adUnitId);
			return;
		}
		banner = type + " " + position + " " + adUnitId;
		send("onAdLoaded", adUnitId);
	}

	public static void destroyBanner()
	{
		banner = null;
	}

	public static void requestInterstitialAd(string adUnitId, string keywords, bool isTesting)
	{
		interstitialLoaded = online();
		send(interstitialLoaded ? "onInterstitialLoaded" : "onInterstitialFailed", adUnitId);
	}

	public static bool isInterstitialAdReady()
	{
		return interstitialLoaded;
	}

	public static void showInterstitialAd(string adUnitId)
	{
		if (!interstitialLoaded)
		{
			send("onInterstitialShowFailed", adUnitId);
			return;
		}
		interstitialLoaded = false;
		send("onInterstitialDismissed", adUnitId);
	}

	public static void requestVideoInterstitialAd(string adUnitId, string keywords, bool isTesting)
	{
		videoLoaded = online();
		send(videoLoaded ? "onVideoInterstitialLoaded" : "onVideoInterstitialFailed", adUnitId);
	}

	public static bool isVideoInterstitialAdReady()
	{
		return videoLoaded;
	}

	public static bool isVideoNIReady()
	{
		return videoLoaded;
	}

	public static void showVideoNI()
	{
		showVideoInterstitialAd(null);
	}

	public static void showVideoInterstitialAd(string adUnitId)
	{
		if (!videoLoaded) return;
		videoLoaded = false;
		send("onVideoAdFinished", "completed");
		send("onVideoInterstitialDismissed", adUnitId);
	}

	public static void requestIngameShowOrder(string unitId)
	{
		send("onShowOrderReceived", showOrder);
	}

	public static string getVideoAdsRewardAmount()
	{
		return videoRewardAmount;
	}

	public static string getVideoAdNetowrk()
	{
		return videoAdNetwork;
	}

	public static void setTestMode()
	{
	}
}
