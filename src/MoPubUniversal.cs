using UnityEngine;
using System;

/// <summary>
/// AdPosToPlatformSpecific converts these by casting the integer value, so TopLeft is 0 and
/// BottomRight is 6; reordering or inserting members changes which platform position each one maps
/// to.
/// </summary>
public enum MoPubAdPos
{
	TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight
}

/// <summary>
/// AdTypeToPlatformSpecific maps these by name, so their order does not matter;
/// CreateStandardBanner only ever picks Phone320x50 or Tablet728x90.
/// </summary>
public enum MoPubAdType
{
	Phone320x50, Tablet300x250, Tablet728x90, Tablet160x600
}

public class MoPubUniversal : MonoBehaviour 
{
		static bool canShowInterstitial;
		/// <summary>
		/// Only the interstitial-loaded callback sets this; a request, a dismissal or a show
		/// failure clears it. IsInterstitialReady also asks the native side, so both must agree
		/// before an interstitial counts as ready.
		/// </summary>
		static bool isInterstitialLoaded;
		/// <summary>
		/// Works like the static flag for the video interstitial: RequestVideoInterstitial and the
		/// dismiss callback clear it, and the loaded callback sets it.
		/// </summary>
		public static bool isVideoInterstitialLoaded;
		static bool initialized;
		/// <summary>
		/// Starts false, and only showing a static interstitial sets it. Until then VideoFirst and
		/// InterstitialFirst never pick the video ad, so the first ad shown in a session is a
		/// static one.
		/// </summary>
		static bool isInGame;
		static string videoInterstitialOrderNo;
		static string interstitialOrderNo;
		/// <summary>
		/// Init replaces this with the stored string. showOrderReceived stores it with
		/// bool.ToString, giving "True" or "False", which Convert.ToBoolean reads back
		/// case-insensitively; any other stored text would make Convert.ToBoolean throw a
		/// FormatException.
		/// </summary>
		static bool videoInterstitialEnabled = true;
		/// <summary>
		/// This value is not saved, so it is false after every launch until a show order arrives
		/// whose fourth field is "true".
		/// </summary>
		static bool aggresiveAdsEnabled;
		// Init and each enabled component count as one listener; the handlers are added once.
		static int listeners;
		
		/// <summary>
		/// The handlers below re-raise these from the native manager's callbacks. Each handler
		/// tests for null first, because an event with no subscribers is null.
		/// </summary>
		public static event Action InterstitialReceivedEvent;
		public static event Action InterstitialReceiveFailedEvent;
		public static event Action InterstitialShowFailedEvent;
		public static event Action InterstitialClosedEvent;
		
		public static event Action BannerReceivedEvent;
		public static event Action BannerReceiveFailedEvent;
		
		public static event Action<string> VideoAdFinishedEvent;
		public static event Action ForceAdColonyRequestEvent;
		
		public static event Action VideoInterstitialReceivedEvent;
		public static event Action VideoInterstitialReceiveFailedEvent;
		public static event Action VideoInterstitialClosedEvent;
		public static event Action<string> ShowOrderReceivedEvent;
		
		public static event Action<string> ConnectionAvailableStateEvent;
		
		/// <summary>
		/// The initialized flag makes repeat calls do nothing. Init must run before
		/// IsVideoInterstitialReady can return true, and its ListenForEvents call holds one
		/// listener count.
		/// </summary>
		public static void Init ()
		{
				if(!initialized)
				{
						initialized = true;
						
						// An existing manager is reused, so calling Init with a manager already in
						// the scene does not create a second one.
						MoPubAndroidManager manager = FindObjectOfType<MoPubAndroidManager>();
						
						if(manager == null)
						{
								GameObject man = new GameObject ("MoPubAndroidManager");
								man.AddComponent<MoPubAndroidManager>();
						}
						
						ListenForEvents ();
						interstitialOrderNo = PlayerPrefs.GetString("interstitialOrderNo", "1");
						videoInterstitialOrderNo = PlayerPrefs.GetString("videoInterstitialOrderNo", "2");
						videoInterstitialEnabled = Convert.ToBoolean(PlayerPrefs.GetString("videoInterstitialEnabled", "true"));
					}
		}
		
		static void SetTestMode()
		{
				MoPubAndroid.setTestMode ();
		}
		
		public static bool IsAggresiveAdsEnabled()
		{
				return aggresiveAdsEnabled;
		}

		public static bool IsTablet()
		{
				// Tablet means a diagonal over 6 inches and a width of at least 728 pixels. For example,
				// 1280x800 at 213 dpi gives about 6.0 by 3.76 inches, a diagonal of about 7.1, so
				// it counts as a tablet.
				return GetScreenInchSize() > 6 && CanFitTabletBanner();
		}
		
		///the method creates a standard banner for Android
		public static void CreateStandardBanner (string adUnitId, MoPubAdPos position)
		{
				// Uses the same rule as IsTablet. For example, 720x1280 at 160 dpi is 4.5 by 8
				// inches, a diagonal of about 9.2, but its width of 720 is below 728, so it gets
				// the 320x50 banner.
				MoPubAdType adType = (GetScreenInchSize() > 6 && CanFitTabletBanner()) ? MoPubAdType.Tablet728x90 : MoPubAdType.Phone320x50;
				MoPubAndroid.createBanner (AdTypeToPlatformSpecific(adType),AdPosToPlatformSpecific(position),adUnitId);
		}
		
		/// Dismisses and destroys the ad. You should call this when youre going to hide the
		/// banner or transition to a new Activity to avoid leaking the ad window.
		public static void DestroyBanner()
		{
				MoPubAndroid.destroyBanner ();
		}
		
		public static void RequestIngameShowOrder(string unitId)
		{
				MoPubAndroid.requestIngameShowOrder(unitId);
		}
		
		/// <summary>
		/// Returns early while an ad is loaded and ready, so repeated calls keep that ad. Otherwise
		/// the flag is cleared, and the ready check stays false until the loaded callback fires.
		/// </summary>
		public static void RequestInterstitial (string adUnitId)
		{
				if(IsInterstitialReady(adUnitId))
				{
						return;
				}
				
				isInterstitialLoaded = false;
				MoPubAndroid.requestInterstitialAd (adUnitId, null, false);
		}
		
		public static bool IsInterstitialReady(string adUnitId)
		{
				return isInterstitialLoaded && MoPubAndroid.isInterstitialAdReady();
		}
		
		/// Shows an interstitial advertisement.
		public static void ShowInterstitial (string adUnitId)
		{
				// Only the exact string "1" puts video first. Any other value, including the
				// default "2", goes to InterstitialFirst.
				if(videoInterstitialOrderNo == "1")
				{
						VideoFirst(adUnitId);
				}

				else{
						InterstitialFirst(adUnitId);
				}
		}
		
		/// <summary>
		/// The video ad is chosen only when it is ready, enabled and isInGame is set. Otherwise the
		/// static interstitial is shown without a ready check and isInGame is set, so a later call
		/// can pick video.
		/// </summary>
		static void VideoFirst(string adUnitId)
		{
				Debug.Log("[MoPubUniversal] Show Ad with variant: VideoFirst");
				if(IsVideoNIReady() && isInGame && videoInterstitialEnabled) { ShowVideoNI(); }
				else {	isInGame = true;
						MoPubAndroid.showInterstitialAd (adUnitId);}
		}
		
		
		/// <summary>
		/// A ready static ad always wins, and video is the fallback under the same three
		/// conditions. If neither is possible, nothing is shown and no event is raised.
		/// </summary>
		static void InterstitialFirst(string adUnitId)
		{	
				Debug.Log("[MoPubUniversal] Show Ad with variant: InterstitialFirst");
		if (IsInterstitialReady(adUnitId)) {  isInGame = true;
						MoPubAndroid.showInterstitialAd (adUnitId);}
				else if(IsVideoNIReady() && isInGame && videoInterstitialEnabled) ShowVideoNI();
		}
		
		public static string GetVideoAdsRewardAmount()
		{
			return MoPubAndroid.getVideoAdsRewardAmount();
		}
		
		public static string GetVideoAdNetowrk()
		{
			return MoPubAndroid.getVideoAdNetowrk();
		} 
		
		static void ListenForEvents()
		{	
				// The post-increment means only the call that moves the count from 0 to 1 attaches
				// handlers. Because the manager's events are static, attaching a second time would
				// run each callback twice.
				if(listeners++ > 0) return;
				Debug.Log("Listen for events");
        		MoPubAndroidManager.onAdLoadedEvent += adViewDidLoadAd;
				MoPubAndroidManager.onAdFailedEvent += adViewDidFailToLoadAd;
				MoPubAndroidManager.onInterstitialLoadedEvent += interstitialDidLoadAd;
				MoPubAndroidManager.onInterstitialFailedEvent += interstitialDidFailToLoadAd;
				MoPubAndroidManager.onInterstitialDismissedEvent += interstitialDidDismiss;
				MoPubAndroidManager.onInterstitialShowFailedEvent += interstitialShowFailed;
				MoPubAndroidManager.onVideoInterstitialLoadedEvent += videoInterstitialDidLoadAd;
				MoPubAndroidManager.onVideoInterstitialFailedEvent += videoInterstitialDidFailToLoadAd;
				MoPubAndroidManager.onVideoInterstitialDismissedEvent += videoInterstitialDidDismiss;
				MoPubAndroidManager.onVideoAdFinishedEvent += videoAdFinished;
				MoPubAndroidManager.onShowOrderReceivedEvent += showOrderReceived;
				MoPubAndroidManager.onNetworkStateChangedEvent += ConnectionAvailableState;
				MoPubAndroidManager.onForceAdColonyRequestEvent += forceAdColonyRequest;
		}
		
		/// <summary>
		/// Each enabled component adds to the same static count that OnDisable takes away from.
		/// </summary>
		void OnEnable ()
		{
				ListenForEvents();
		}
	
		
        // Removes event handlers once no listener is left; Init's listener is never released.
        void OnDisable()
        {
			// For example, after Init and one enabled component the count is 2. Disabling that
			// component leaves 1, so the handlers stay attached.
			if(--listeners > 0) return;
			// Remove all event handlers
			MoPubAndroidManager.onAdLoadedEvent -= adViewDidLoadAd;
			MoPubAndroidManager.onAdFailedEvent -= adViewDidFailToLoadAd;
			MoPubAndroidManager.onInterstitialLoadedEvent -= interstitialDidLoadAd;
			MoPubAndroidManager.onInterstitialFailedEvent -= interstitialDidFailToLoadAd;
			MoPubAndroidManager.onInterstitialDismissedEvent -= interstitialDidDismiss;
			MoPubAndroidManager.onInterstitialShowFailedEvent -= interstitialShowFailed;
			MoPubAndroidManager.onVideoInterstitialLoadedEvent -= videoInterstitialDidLoadAd;
			MoPubAndroidManager.onVideoInterstitialFailedEvent -= videoInterstitialDidFailToLoadAd;
			MoPubAndroidManager.onVideoInterstitialDismissedEvent -= videoInterstitialDidDismiss;
			MoPubAndroidManager.onVideoAdFinishedEvent -= videoAdFinished;
			MoPubAndroidManager.onShowOrderReceivedEvent -= showOrderReceived;
			MoPubAndroidManager.onNetworkStateChangedEvent -= ConnectionAvailableState;
			MoPubAndroidManager.onForceAdColonyRequestEvent -= forceAdColonyRequest;
        }
		
		/// <summary>
		/// The native string is passed on as it is and is not parsed here.
		/// </summary>
		static void ConnectionAvailableState(string isConnectionAvailable)
		{
				if(ConnectionAvailableStateEvent != null)
				{
						ConnectionAvailableStateEvent(isConnectionAvailable);
				}
		}

			/// <summary>
			/// Fields are separated by '|': video enabled, interstitial order, video order,
			/// aggressive. For example, "true|2|1|false" enables video, puts video first and turns
			/// aggressive ads off. Text without '|' changes no setting but is still saved and
			/// raised.
			/// </summary>
			static void showOrderReceived(string param)
			{
					Debug.Log("[MoPubUniversal] showOrderReceived with params: " + param);
					string[] orderArray = param.Split('|');
					
					// With two fields, such as "false|1", video is disabled and aggressive ads are
					// reset to false, while both order numbers stay as they were. The "true" test
					// is case-sensitive, so "True" counts as false.
					if(orderArray.Length > 1)
					{
							/// VideoInterstitial enabled check
							if(orderArray[0] != null && orderArray[0].Equals("true"))
							{
									videoInterstitialEnabled = true;
							}
							
							else
							{
									videoInterstitialEnabled = false;
							}
							
							/// Variant order check
							if(orderArray.Length > 2 && orderArray[1] != null && orderArray[2] != null)
							{
									interstitialOrderNo = orderArray[1];
									videoInterstitialOrderNo = orderArray[2];
							}
							
							// Get aggresive ads key
							if(orderArray.Length > 3 && orderArray[3] != null && orderArray[3].Equals("true"))
							{
									aggresiveAdsEnabled = true;
							}
							
							else
							{
									aggresiveAdsEnabled = false;
							}
					}
					
					// These are written even when nothing was parsed, and they are what Init reads
					// on the next launch.
					PlayerPrefs.SetString("interstitialOrderNo", interstitialOrderNo);
					PlayerPrefs.SetString("videoInterstitialOrderNo", videoInterstitialOrderNo);
					PlayerPrefs.SetString("videoInterstitialEnabled", videoInterstitialEnabled.ToString());
					
					if(ShowOrderReceivedEvent != null)
					{
							// Subscribers receive the raw string, not the parsed values.
							ShowOrderReceivedEvent(param);
					}
			}
		
		static void forceAdColonyRequest()
		{
				Debug.Log ("[MoPubUniversal] forceAdColonyRequestEvent"); 
				if(ForceAdColonyRequestEvent != null)
				{
						ForceAdColonyRequestEvent();
				}
		}
	// Banner Events
     static void adViewDidFailToLoadAd() 
	 {
				Debug.Log ("[MoPubUniversal] adViewDidFailToLoadAdEvent"); 
				if(BannerReceiveFailedEvent != null)
				{
						BannerReceiveFailedEvent();
				}
	 }

     static void adViewDidLoadAd()
	 {
				Debug.Log ("[MoPubUniversal] adViewDidLoadAdEvent"); 
				if(BannerReceivedEvent != null)
				{
						BannerReceivedEvent();
				}
	 }
	// Interstitial Events
    static void interstitialDidLoadAd() 
	{
			Debug.Log ("[MoPubUniversal] interstitialDidLoadAdEvent"); 
			// IsInterstitialReady needs this flag as well as the native check; RequestInterstitial
			// cleared it before requesting.
			isInterstitialLoaded = true;
			if(InterstitialReceivedEvent != null)
			{
					InterstitialReceivedEvent();
			}
	}

     static void interstitialDidFailToLoadAd() 
	 {
				Debug.Log ("[MoPubUniversal] interstitialDidFailToLoadAdEvent"); 
				if(InterstitialReceiveFailedEvent != null)
				{
						InterstitialReceiveFailedEvent();
				}
	 }

    static void interstitialDidDismiss() 
	{
			Debug.Log ("[MoPubUniversal] interstitialDidDismissEvent"); 
			// Clearing the flag makes the next RequestInterstitial send a real request instead of
			// returning early.
			isInterstitialLoaded =	false;
			if(InterstitialClosedEvent != null)
			{
					InterstitialClosedEvent();
			}
	}
	 
	static void interstitialShowFailed() 
	{
			Debug.Log ("[MoPubUniversal] onInterstitialShowFailed"); 
			// As with dismissal, this lets the next RequestInterstitial request a fresh ad.
			isInterstitialLoaded =	false;
			if(InterstitialShowFailedEvent != null)
			{
					InterstitialShowFailedEvent();
			}
	}
	// Video interstitial events
    static void videoInterstitialDidLoadAd() 
	{
			Debug.Log ("[MoPubUniversal] videoInterstitialDidLoadAdEvent"); 
			isVideoInterstitialLoaded = true;
			if(VideoInterstitialReceivedEvent != null)
			{
					VideoInterstitialReceivedEvent();
			}
	}

     static void videoInterstitialDidFailToLoadAd() 
	 {
				// The loaded flag is not changed here; it stays false from
				// RequestVideoInterstitial.
				Debug.Log ("[MoPubUniversal] videoInterstitialDidFailToLoadAd");
				if(VideoInterstitialReceiveFailedEvent != null)
				{
						VideoInterstitialReceiveFailedEvent();
				}
	 }

    static void videoInterstitialDidDismiss() 
	{
			Debug.Log ("[MoPubUniversal] videoInterstitialDidDismiss");
			isVideoInterstitialLoaded =	false;
			if(VideoInterstitialClosedEvent != null)
			{
					VideoInterstitialClosedEvent();
			}
	}

    static void videoAdFinished(string status) 
	{
			Debug.Log ("[MoPubUniversal] videoAdFinished");
			if(VideoAdFinishedEvent != null)
			{
					VideoAdFinishedEvent(status);
			}
	}
	
	public static float GetScreenInchSize()
	{
			// Calculate phys. size
			float dpi = Screen.dpi;
		
			//Unity cannot differentiate screens with 0 dpi
			//as reported http://forum.unity3d.com/threads/getting-screen-dpi-not-always-accurate.276923/
			//so we just pick 170 dpi in this case which is the most common DPI of desireable devices
			if(Mathf.Approximately(dpi, 0)){ dpi = 170; } 
			
			// For example, 1080x1920 with a reported dpi of 0 uses 170, giving about 6.35 by 11.29
			// inches and a diagonal of about 13.
			float heightInches = Screen.height / dpi;
			float widthInches = Screen.width / dpi;
			float sizeInches = Mathf.Sqrt(Mathf.Pow(heightInches, 2) + Mathf.Pow(widthInches, 2));
			Debug.Log("Screen size is " + sizeInches);
			return sizeInches;
	}
	
	public static bool CanFitTabletBanner()
	{
			bool canFit = false;
			// A screen at least 728 pixels wide fits the 728x90 banner.
			if(Screen.width >= 728)
			{
					canFit = true;
			}		
			
			Debug.Log("Screen.width is " + Screen.width);
			return canFit;
	}
	
	/// <summary>
	/// This relies on both enums having matching integer values for each position.
	/// </summary>
	static MoPubAdPosition AdPosToPlatformSpecific(MoPubAdPos adPos)
	{
			return (MoPubAdPosition)adPos;
	}
	
	static MoPubBannerType AdTypeToPlatformSpecific(MoPubAdType adType)
	{
			switch(adType)
			{
					case MoPubAdType.Phone320x50:
							return MoPubBannerType.Size320x50;
					case MoPubAdType.Tablet300x250:
							return MoPubBannerType.Size300x250;
					case MoPubAdType.Tablet728x90:
							return MoPubBannerType.Size728x90;
					case MoPubAdType.Tablet160x600:
							return MoPubBannerType.Size160x600;
					// The four named members never reach this branch; it catches other integer
					// values cast to MoPubAdType and falls back to the phone size.
					default:
							return MoPubBannerType.Size320x50;
			}
	}
	
	public static void RequestVideoInterstitial(string adUnitId)
	{
			isVideoInterstitialLoaded = false;
			MoPubAndroid.requestVideoInterstitialAd(adUnitId,null,true); 
	}

	/// <summary>
	/// It returns false before any native call if Init has not run or there is no network.
	/// Otherwise the loaded flag and two native checks must all be true.
	/// </summary>
	public static bool IsVideoInterstitialReady(string adUnitId)
	{
				if(!initialized)
				{
						Debug.LogWarning("WARNING ! Mopub not initialized");
						return false;
				}
			
				if (Application.internetReachability == NetworkReachability.NotReachable)
				{
						Debug.Log("Internet not available for video ready check.");
						return false;
				}
		
				return isVideoInterstitialLoaded && MoPubAndroid.isVideoInterstitialAdReady() && IsVideoNIReady();
	}

	public static bool IsVideoNIReady()
	{
			return MoPubAndroid.isVideoNIReady();
	}
	
	public static void ShowVideoNI()
	{
			// Does nothing when the ad is not ready, and the caller gets no signal of that.
			if(IsVideoNIReady())
			{
					MoPubAndroid.showVideoNI();
			}
	}

	public static void ShowVideoInterstitial(string adUnitId)
	{
			// Goes straight to the native call with no ready check; IsVideoInterstitialReady is
			// the check available for that.
			MoPubAndroid.showVideoInterstitialAd (adUnitId);
	}
	
}
