// Stand-in for the Google Mobile Ads plug-in and its ad service, which can't be had here: the
// types and members that GoogleMobileAdsDemoScript calls. No ad is fetched or drawn: a load
// always succeeds at once, and a show opens and closes the ad.
using System;

namespace GoogleMobileAds.Api {

	public enum Gender { Male }
	public enum AdPosition { Top }

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class Reward : EventArgs {
		public string Type;
		public double Amount;
	}

	/// <summary>
	/// The stand-in service serves every request alike, so the builder keeps no targeting.
	/// </summary>
	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";

		public class Builder {
			public Builder AddTestDevice(string deviceId){ return this; }
			public Builder AddKeyword(string keyword){ return this; }
			public Builder SetGender(Gender gender){ return this; }
			public Builder SetBirthday(DateTime birthday){ return this; }
			public Builder TagForChildDirectedTreatment(bool tag){ return this; }
			public Builder AddExtra(string key, string value){ return this; }
			public AdRequest Build(){ return new AdRequest(); }
		}
	}

	/// <summary>
	/// What the three kinds of ad share: their events and whether one is loaded.
	/// </summary>
	public class Ad {
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		bool loaded;

		public void LoadAd(AdRequest request){
			loaded = true;
			if(OnAdLoaded != null) OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded(){
			return loaded;
		}

		public void Show(){
			if(OnAdOpening != null) OnAdOpening(this, EventArgs.Empty);
			Play();
			loaded = false;
			if(OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy(){
			loaded = false;
		}

		protected virtual void Play(){
		}
	}

	public class BannerView : Ad {
		public BannerView(string adUnitId, AdSize adSize, AdPosition position){
		}
	}

	public class InterstitialAd : Ad {
		public InterstitialAd(string adUnitId){
		}
	}

	public class RewardBasedVideoAd : Ad {
		public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;
		/// <summary>The reward that a watched video gives; the example or a test sets it.</summary>
		public Reward reward = new Reward();

		public void LoadAd(AdRequest request, string adUnitId){
			LoadAd(request);
		}

		protected override void Play(){
			if(OnAdStarted != null) OnAdStarted(this, EventArgs.Empty);
			if(OnAdRewarded != null) OnAdRewarded(this, reward);
		}
	}
}
