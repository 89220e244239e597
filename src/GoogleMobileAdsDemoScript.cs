using System;
using GoogleMobileAds.Api;
using UnityEngine;

// Example script showing how to invoke the Google Mobile Ads Unity plugin.
public class GoogleMobileAdsDemoScript : MonoBehaviour {
  private BannerView bannerView;
  private InterstitialAd interstitial;
  private RewardBasedVideoAd rewardBasedVideo;
  private float deltaTime = 0.0f;
  private static string outputMessage = string.Empty;

  public static string OutputMessage {
    set { outputMessage = value; }
  }

  void Start() {
    this.rewardBasedVideo = RewardBasedVideoAd.Instance;

    // Called when an ad request has successfully loaded.
    this.rewardBasedVideo.OnAdLoaded += this.HandleRewardBasedVideoLoaded;
    // Called when an ad request failed to load.
    this.rewardBasedVideo.OnAdFailedToLoad += this.HandleRewardBasedVideoFailedToLoad;
    // Called when an ad is shown.
    this.rewardBasedVideo.OnAdOpening += this.HandleRewardBasedVideoOpened;
    // Called when the ad starts to play.
    this.rewardBasedVideo.OnAdStarted += this.HandleRewardBasedVideoStarted;
    // Called when the user should be rewarded for watching a video.
    this.rewardBasedVideo.OnAdRewarded += this.HandleRewardBasedVideoRewarded;
    // Called when the ad is closed.
    this.rewardBasedVideo.OnAdClosed += this.HandleRewardBasedVideoClosed;
    // Called when the ad click caused the user to leave the application.
    this.rewardBasedVideo.OnAdLeavingApplication += this.HandleRewardBasedVideoLeftApplication;
  }

  void Update() {
    this.deltaTime += (Time.deltaTime - this.deltaTime) * 0.1f;
  }

  public void RequestBanner()
  {
    #if UNITY_EDITOR
    string adUnitId = "unused";
    #elif UNITY_ANDROID
    string adUnitId = "YOUR_ANDROID_BANNER_AD_UNIT_ID";
    #elif UNITY_IPHONE
    string adUnitId = "ca-app-pub-3940256099942544/2934735716";
    #else
    string adUnitId = "unexpected_platform";
    #endif

    if (this.bannerView != null) {
      this.bannerView.Destroy();
    }
    // Create a smart banner at the top of the screen.
    this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
    // Register for ad events.

    this.bannerView.OnAdLoaded += this.HandleAdLoaded;
    this.bannerView.OnAdFailedToLoad += this.HandleAdFailedToLoad;
    this.bannerView.OnAdOpening += this.HandleAdOpened;
    this.bannerView.OnAdClosed += this.HandleAdClosed;
    this.bannerView.OnAdLeavingApplication += this.HandleAdLeftApplication;
    // Load a banner ad.
    this.bannerView.LoadAd(this.createAdRequest());
  }

  public void RequestInterstitial()
  {

    #if UNITY_EDITOR
    string adUnitId = "unused";
    #elif UNITY_ANDROID
    string adUnitId = "YOUR_ANDROID_INTERSTITIAL_AD_UNIT_ID";
    #elif UNITY_IPHONE
    string adUnitId = "ca-app-pub-3940256099942544/4411468910";
    #else
    string adUnitId = "unexpected_platform";
    #endif

    if (this.interstitial != null) {
      this.interstitial.Destroy();
    }
    // Create an interstitial.
    this.interstitial = new InterstitialAd(adUnitId);
    // Register for ad events.

    this.interstitial.OnAdLoaded += this.HandleInterstitialLoaded;
    this.interstitial.OnAdFailedToLoad += this.HandleInterstitialFailedToLoad;
    this.interstitial.OnAdOpening += this.HandleInterstitialOpened;
    this.interstitial.OnAdClosed += this.HandleInterstitialClosed;
    this.interstitial.OnAdLeavingApplication += this.HandleInterstitialLeftApplication;
    // Load an interstitial ad.
    this.interstitial.LoadAd(this.createAdRequest());
  }

  // Returns an ad request with custom ad targeting.
  public AdRequest createAdRequest()
  {
    return new AdRequest.Builder()
        .AddTestDevice(AdRequest.TestDeviceSimulator)
        .AddTestDevice("0123456789ABCDEF0123456789ABCDEF")
        .AddKeyword("game")
        .SetGender(Gender.Male)
        .SetBirthday(new DateTime(1985, 1, 1))
        .TagForChildDirectedTreatment(false)
        .AddExtra("color_bg", "9B30FF")
        .Build();
  }

  public void RequestRewardBasedVideo()
  {

    #if UNITY_EDITOR
    string adUnitId = "unused";
    #elif UNITY_ANDROID
    string adUnitId = "YOUR_ANDROID_REWARDED_VIDEO_AD_UNIT_ID";
    #elif UNITY_IPHONE
    string adUnitId = "ca-app-pub-3940256099942544/1712485313";
    #else
    string adUnitId = "unexpected_platform";
    #endif

    this.rewardBasedVideo.LoadAd(this.createAdRequest(), adUnitId);
  }

  public void ShowInterstitial()
  {
    if (this.interstitial != null && this.interstitial.IsLoaded()) {
      this.interstitial.Show();
    } else {
      MonoBehaviour.print("Interstitial is not ready yet.");
    }
  }

  public void ShowRewardBasedVideo()
  {
    if (this.rewardBasedVideo.IsLoaded())
    {
      this.rewardBasedVideo.Show();
    }
    else
    {
      MonoBehaviour.print("Reward based video ad is not ready yet.");
    }
  }

  #region Banner callback handlers

  public void HandleAdLoaded(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleAdLoaded event received.");
  }

  public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    MonoBehaviour.print("HandleFailedToReceiveAd event received with message: " + args.Message);
  }

  public void HandleAdOpened(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleAdOpened event received");
  }

  void HandleAdClosing(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleAdClosing event received");
  }

  public void HandleAdClosed(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleAdClosed event received");
  }

  public void HandleAdLeftApplication(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleAdLeftApplication event received");
  }


  #endregion

  #region Interstitial callback handlers

  public void HandleInterstitialLoaded(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleInterstitialLoaded event received.");
  }

  public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    MonoBehaviour.print(
        "HandleInterstitialFailedToLoad event received with message: " + args.Message);
  }

  public void HandleInterstitialOpened(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleInterstitialOpened event received");
  }

  void HandleInterstitialClosing(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleInterstitialClosing event received");
  }

  public void HandleInterstitialClosed(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleInterstitialClosed event received");
  }

  public void HandleInterstitialLeftApplication(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleInterstitialLeftApplication event received");
  }

  #endregion

  #region RewardBasedVideo callback handlers

  public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoLoaded event received.");
  }

  public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
  {
    MonoBehaviour.print(
        "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);
  }

  public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoOpened event received");
  }

  public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoStarted event received");
  }

  public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoClosed event received");
  }

  public void HandleRewardBasedVideoRewarded(object sender, Reward args)
  {
    string type = args.Type;
    double amount = args.Amount;
    MonoBehaviour.print(
        "HandleRewardBasedVideoRewarded event received for "
                    + amount.ToString() + " " + type);
  }

  public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
  {
    MonoBehaviour.print("HandleRewardBasedVideoLeftApplication event received");
  }

  #endregion
}
