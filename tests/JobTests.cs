using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of ../shared/JOBS.md, through the scripts as a scene joins them.
/// </summary>
public class JobTests {

	public JobTests(){
		PlayerPrefs.DeleteAll();
	}

	static Tuple<string, Action> Scene(string name, Action build){
		return Tuple.Create(name, build);
	}

	static T Make<T>(string name, string tag = "Untagged") where T : Component, new() {
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.AddComponent<AudioSource>();
		return o.AddComponent<T>();
	}

	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	static string[] Printed(Action act){
		TextWriter was = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			act();
		} finally {
			Console.SetOut(was);
		}
		return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
	}

	static void MainMenu(){
		new GameObject("MainMenu");
		ButtonController menu = Make<ButtonController>("Canvas");
		menu.btnMusic = Make<Toggle>("Music");
		menu.btnSound = Make<Toggle>("Sound");
	}

	static void LevelSelection(){
		for(int i = 0; i < 4; i++){
			GameObject button = new GameObject(i.ToString());
			button.AddComponent<Button>();
			button.AddComponent<ButtonController>();
		}
	}

	[Fact]
	public void AwakeSetsDefaultsOnAFreshInstallOnly(){
		Host.Begin(Scene("MainMenu", MainMenu));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleted"));

		PlayerPrefs.SetInt("LevelNumber", 3);
		PlayerPrefs.SetInt("LevelCompleted", 5);
		Application.LoadLevel(0);
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCompleted"));
	}

	[Fact]
	public void LevelSelectionUnlocksButtonsBelowLevelCompletedAndLoadsTheChosenLevel(){
		PlayerPrefs.SetInt("LevelCompleted", 3);
		Host.Begin(Scene("LevelSelection", LevelSelection), Scene("MainMenu", MainMenu), Scene("LoadingScene 1", () => {}));
		Assert.Equal(new[] { true, true, true, false }, new[] { "0", "1", "2", "3" }.Select(n => Find<Button>(n).interactable));

		ButtonController level = Find<ButtonController>("2");
		Host.keys.Add(KeyCode.Escape);
		Host.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		level.LevelSetting(2);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal("LoadingScene 1", Application.loadedLevelName);
	}

	[Fact]
	public void ClickSoundPlaysOnlyWhenSoundIsOn(){
		Host.Begin(Scene("MainMenu", MainMenu));
		ButtonController menu = Find<ButtonController>("Canvas");
		ButtonClick button = Make<ButtonClick>("Play");
		menu.btnClick = button.btnClick = new AudioClip();

		foreach(int sound in new[] { 0, 1 }){
			PlayerPrefs.SetInt("Sound", sound);
			menu.Click();
			button.gameObject.SendMessage("Click");
			AudioClip expected = sound == 1 ? menu.btnClick : null;
			Assert.Equal(expected, menu.GetComponent<AudioSource>().lastPlayed);
			Assert.Equal(expected, button.GetComponent<AudioSource>().lastPlayed);
		}
	}

	[Fact]
	public void CameraHidesABuildingWhileTouchingItAndLeavesOtherTagsAlone(){
		Host.Begin(Scene("Level", () => {}));
		GameObject camera = Make<CameraControl>("Main Camera").gameObject;
		Renderer building = Make<Renderer>("House", "Building"), tree = Make<Renderer>("Tree", "Tree");

		camera.SendMessage("OnCollisionEnter", new Collision { gameObject = building.gameObject });
		camera.SendMessage("OnCollisionEnter", new Collision { gameObject = tree.gameObject });
		Assert.False(building.enabled);
		Assert.True(tree.enabled);

		camera.SendMessage("OnCollisionExit", new Collision { gameObject = building.gameObject });
		Assert.True(building.enabled);
	}

	[Fact]
	public void AdsLoadShowAndSayWhenNoneIsReady(){
		Host.Begin(Scene("Ads", () => Make<GoogleMobileAdsDemoScript>("Ads")));
		GoogleMobileAdsDemoScript ads = Find<GoogleMobileAdsDemoScript>("Ads");
		RewardBasedVideoAd.Instance.reward = new Reward { Type = "coins", Amount = 5 };

		string[] printed = Printed(() => {
			ads.ShowRewardBasedVideo();
			ads.RequestBanner();
			ads.RequestInterstitial();
			ads.RequestRewardBasedVideo();
			ads.ShowInterstitial();
			ads.ShowInterstitial();
			ads.ShowRewardBasedVideo();
		});
		Assert.Equal(new[] {
			"Reward based video ad is not ready yet.",
			"HandleAdLoaded event received.",
			"HandleInterstitialLoaded event received.",
			"HandleRewardBasedVideoLoaded event received.",
			"HandleInterstitialOpened event received",
			"HandleInterstitialClosed event received",
			"Interstitial is not ready yet.",
			"HandleRewardBasedVideoOpened event received",
			"HandleRewardBasedVideoStarted event received",
			"HandleRewardBasedVideoRewarded event received for 5 coins",
			"HandleRewardBasedVideoClosed event received",
		}, printed);
	}
}
