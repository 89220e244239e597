// Stand-in for the Google Mobile Ads plug-in and its ad service, which can't be had here: the
// types and members that GoogleMobileAdsDemoScript calls. No ad is fetched or drawn: a load
// always succeeds at once, and a show opens and closes the ad.
using System;
using System.Collections.Generic;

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

	public class AdRequest {
		public const string TestDeviceSimulator = "SIMULATOR";
		public readonly List<string> TestDevices = new List<string>(), Keywords = new List<string>();
		public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
		public Gender? Gender;
		public DateTime? Birthday;
		public bool? ChildDirected;

		public class Builder {
			readonly AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId){ request.TestDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword){ request.Keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender){ request.Gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday){ request.Birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag){ request.ChildDirected = tag; return this; }
			public Builder AddExtra(string key, string value){ request.Extras[key] = value; return this; }
			public AdRequest Build(){ return request; }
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
