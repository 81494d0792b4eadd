// Plays the game's part: a tablet game that shows a banner, then an interstitial and a
// video interstitial in the order the ad server gives. The stand-ins of stubs/ answer.
using System;
using UnityEngine;

// The same 1280x800, 213 dpi tablet screen the tests use, for which they expect a Size728x90
// banner.
Screen.width = 1280;
Screen.height = 800;
Screen.dpi = 213;
// By the tests, the fields are video enabled, interstitial rank, video rank and aggressive ads, so
// here the video ranks first.
MoPubAndroid.showOrder = "true|2|1|false";
MoPubAndroid.videoRewardAmount = "25";
MoPubAndroid.videoAdNetwork = "video network";

// MoPubAndroid answers inside each call, so handlers must be attached before the calls below or
// they miss their events.
MoPubUniversal.BannerReceivedEvent += () => Console.WriteLine("game: banner received");
MoPubUniversal.ShowOrderReceivedEvent += order => Console.WriteLine("game: show order " + order);
MoPubUniversal.InterstitialReceivedEvent += () => Console.WriteLine("game: interstitial received");
MoPubUniversal.InterstitialClosedEvent += () => Console.WriteLine("game: interstitial closed");
MoPubUniversal.VideoInterstitialReceivedEvent += () => Console.WriteLine("game: video interstitial received");
MoPubUniversal.VideoAdFinishedEvent += status => Console.WriteLine("game: video finished, " + status);
MoPubUniversal.VideoInterstitialClosedEvent += () => Console.WriteLine("game: video interstitial closed");

MoPubUniversal.Init();
MoPubUniversal.CreateStandardBanner("banner-unit", MoPubAdPos.BottomCenter);
Console.WriteLine("game: banner on screen is " + MoPubAndroid.banner);
MoPubUniversal.RequestIngameShowOrder("order-unit");
MoPubUniversal.RequestInterstitial("interstitial-unit");
MoPubUniversal.RequestVideoInterstitial("video-unit");
Console.WriteLine("game: video ready " + MoPubUniversal.IsVideoInterstitialReady("video-unit"));
Console.WriteLine("game: reward " + MoPubUniversal.GetVideoAdsRewardAmount() + " from " + MoPubUniversal.GetVideoAdNetowrk());
// Video ranks first and both ads are loaded, so the tests expect this first call to play the
// video, not the interstitial.
MoPubUniversal.ShowInterstitial("interstitial-unit");
MoPubUniversal.ShowInterstitial("interstitial-unit");
MoPubUniversal.DestroyBanner();
Console.WriteLine("game: banner destroyed");
