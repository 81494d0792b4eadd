// Stand-in for the MoPub Android plugin's receiver, which does not run here: the native
// side sends each callback, with one string, to the GameObject named "MoPubAndroidManager",
// and the method of that name raises the matching event.
using System;
using UnityEngine;

public class MoPubAndroidManager : MonoBehaviour
{
	public static event Action onAdLoadedEvent;
	public static event Action onAdFailedEvent;
	public static event Action onInterstitialLoadedEvent;
	public static event Action onInterstitialFailedEvent;
	public static event Action onInterstitialDismissedEvent;
	public static event Action onInterstitialShowFailedEvent;
	public static event Action onVideoInterstitialLoadedEvent;
	public static event Action onVideoInterstitialFailedEvent;
	public static event Action onVideoInterstitialDismissedEvent;
	public static event Action<string> onVideoAdFinishedEvent;
	public static event Action<string> onShowOrderReceivedEvent;
	public static event Action<string> onNetworkStateChangedEvent;
	public static event Action onForceAdColonyRequestEvent;

	public void onAdLoaded(string value)
	{
		if (onAdLoadedEvent != null) onAdLoadedEvent();
	}

	public void onAdFailed(string value)
	{
		if (onAdFailedEvent != null) onAdFailedEvent();
	}

	public void onInterstitialLoaded(string value)
	{
		if (onInterstitialLoadedEvent != null) onInterstitialLoadedEvent();
	}

	public void onInterstitialFailed(string value)
	{
		if (onInterstitialFailedEvent != null) onInterstitialFailedEvent();
	}

	public void onInterstitialDismissed(string value)
	{
		if (onInterstitialDismissedEvent != null) onInterstitialDismissedEvent();
	}

	public void onInterstitialShowFailed(string value)
	{
		if (onInterstitialShowFailedEvent != null) onInterstitialShowFailedEvent();
	}

	public void onVideoInterstitialLoaded(string value)
	{
		if (onVideoInterstitialLoadedEvent != null) onVideoInterstitialLoadedEvent();
	}

	public void onVideoInterstitialFailed(string value)
	{
		if (onVideoInterstitialFailedEvent != null) onVideoInterstitialFailedEvent();
	}

	public void onVideoInterstitialDismissed(string value)
	{
		if (onVideoInterstitialDismissedEvent != null) onVideoInterstitialDismissedEvent();
	}

	public void onVideoAdFinished(string value)
	{
		if (onVideoAdFinishedEvent != null) onVideoAdFinishedEvent(value);
	}

	public void onShowOrderReceived(string value)
	{
		if (onShowOrderReceivedEvent != null) onShowOrderReceivedEvent(value);
	}

	public void onNetworkStateChanged(string value)
	{
		if (onNetworkStateChangedEvent != null) onNetworkStateChangedEvent(value);
	}

	public void onForceAdColonyRequest(string value)
	{
		if (onForceAdColonyRequestEvent != null) onForceAdColonyRequestEvent();
	}
}
