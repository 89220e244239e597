/*
 * Drives the game scripts through whole scenes on the engine in stubs, one test per behaviour.
 * Each test hands Host.Begin a build order of scenes made by Scenes. It then plays the player and
 * the engine by calling handlers, sending messages, holding keys and running frames, and checks
 * PlayerPrefs, panels, time scale, audio, animation and health. PlayerPrefs and Host are static
 * and shared between tests. So the constructor clears the prefs, Host.Begin resets the host's
 * state, and parallel test runs are turned off.
 */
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

	/// <summary>
	/// xUnit makes a new instance for each test, so every test starts with empty PlayerPrefs, as on
	/// a fresh install.
	/// </summary>
	public JobTests(){
		PlayerPrefs.DeleteAll();
	}

	static Tuple<string, Action> Scene(string name, Action build){
		return Tuple.Create(name, build);
	}

	static T Find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	/// <summary>
	/// The console is restored in finally, so a throwing action cannot leave later output going to
	/// the capture. Blank lines are dropped from the result.
	/// </summary>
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

	/// <summary>
	/// The level is only asked for here; it is built by the following Host.Frame, which also runs
	/// its Start methods.
	/// </summary>
	static void StartLevel(){
		Host.Begin(Scene("MainMenu", Scenes.MainMenu), Scene("Level", Scenes.Level));
		Application.LoadLevel("Level");
		Host.Frame();
	}

	/// <summary>
	/// Opens the panel through the MenuManager, presses one of its buttons and checks that a scene
	/// loaded anew with time running.
	/// </summary>
	static void Press(int panel, string button){
		GameObject.Find("MenuManager").SendMessage("LoadMenu", panel);
		GameObject canvas = GameObject.Find("Canvas");
		canvas.GetComponent<ButtonController>().ButtonControls(button);
		Host.Frame();
		// A scene load builds a new Canvas object, so a different reference proves a reload even
		// when the scene's name is unchanged.
		Assert.NotSame(canvas, GameObject.Find("Canvas"));
		// The level's scene must come back with time running, even when the panel was opened while
		// the time scale was 0.
		Assert.Equal(1, Time.timeScale);
	}

	static void RestartAndMenuLoadTheirScenes(int panel){
		Press(panel, "Restart");
		Assert.Equal("Level", Application.loadedLevelName);
		Press(panel, "Menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static bool[] Unlocked(){
		// Reads the interactable flag of each level button made by Scenes.LevelSelection, in the
		// order 0 to 3.
		return new[] { "0", "1", "2", "3" }.Select(n => Find<Button>(n).interactable).ToArray();
	}

	[Fact]
	public void AwakeSetsDefaultsOnAFreshInstallOnly(){
		Host.Begin(Scene("MainMenu", Scenes.MainMenu));
		Assert.Equal(0, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal(2, PlayerPrefs.GetInt("LevelCompleted"));

		PlayerPrefs.SetInt("LevelNumber", 3);
		PlayerPrefs.SetInt("LevelCompleted", 5);
		// Reloading MainMenu runs its Awake again, yet the values set above stay, so the defaults
		// are written only when the keys are absent.
		Application.LoadLevel(0);
		Host.Frame();
		Assert.Equal(3, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal(5, PlayerPrefs.GetInt("LevelCompleted"));
	}

	[Fact]
	public void LevelSelectionUnlocksButtonsBelowLevelCompletedAndLoadsTheChosenLevel(){
		PlayerPrefs.SetInt("LevelCompleted", 3);
		Host.Begin(Scene("LevelSelection", Scenes.LevelSelection), Scene("MainMenu", Scenes.MainMenu), Scene("LoadingScene 1", () => {}));
		// With LevelCompleted 3, only the buttons below it, 0 to 2, are unlocked.
		Assert.Equal(new[] { true, true, true, false }, Unlocked());

		ButtonController level = Find<ButtonController>("2");
		Host.keys.Add(KeyCode.Escape);
		// Escape is held for two frames. On the first frame GetKeyDown sees a new press and
		// LevelSelection asks for MainMenu. On the second frame MainMenu loads, but the key is
		// already in keysLastFrame, so GetKeyDown is false and no quit is asked.
		Host.Frames(2);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Host.quitAsked);

		level.LevelSetting(2);
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("LevelNumber"));
		Assert.Equal("LoadingScene 1", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuTogglesShowAndSaveTheSettingsAndPlayOrStopTheMusic(){
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("Sound", 1);
		Host.Begin(Scene("MainMenu", Scenes.MainMenu));
		ButtonController menu = Find<ButtonController>("Canvas");
		Assert.True(menu.btnMusic.isOn && menu.btnSound.isOn);

		foreach(bool on in new[] { false, true }){
			menu.btnMusic.isOn = menu.btnSound.isOn = on;
			menu.ToggleMusic();
			menu.ToggleSound();
			Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("Music"));
			Assert.Equal(on ? 1 : 0, PlayerPrefs.GetInt("Sound"));
			Assert.Equal(on, Find<AudioSource>("MainMenuMusic").isPlaying);
		}
	}

	[Fact]
	public void MainMenuButtonsOpenTheStorePagesQuitOnEscapeAndPlayReachesTheLevelSelection(){
		Host.Begin(Scene("MainMenu", Scenes.MainMenu), Scene("LevelSelection", Scenes.LevelSelection));
		ButtonController menu = Find<ButtonController>("Canvas");
		menu.ButtonControls("Rate");
		Assert.Contains("details?id=", Host.openedURL);
		menu.ButtonControls("More");
		Assert.Contains("search?q=", Host.openedURL);
		// Here Escape is new on this frame, so MainMenu's check sees the press and asks
		// Application.Quit.
		Host.keys.Add(KeyCode.Escape);
		Host.Frame();
		Assert.True(Host.quitAsked);

		// Releasing the key keeps the next frame from seeing Escape held in the level selection.
		Host.keys.Clear();
		menu.ButtonControls("Play");
		Host.Frame();
		// The fresh install's LevelCompleted of 2 unlocks buttons 0 and 1 only.
		Assert.Equal(new[] { true, true, false, false }, Unlocked());
	}

	[Fact]
	public void PauseStopsTimeUntilResumeAndASecondPressChangesNothing(){
		StartLevel();
		ButtonController canvas = Find<ButtonController>("Canvas");
		// Pressing pause twice must leave the panel shown and time stopped, not toggle them back.
		for(int press = 0; press < 2; press++){
			canvas.ButtonControls("btnPause");
			Assert.True(GameObject.Find("PauseMenu") && Time.timeScale == 0);
		}
		canvas.ButtonControls("Resume");
		Assert.Null(GameObject.Find("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		RestartAndMenuLoadTheirScenes(3);
	}

	[Fact]
	public void NextAdvancesLevelCompletedOnlyAfterTheNewestLevelAndReloads(){
		StartLevel();
		// LevelNumber and LevelCompleted before Next, then after it.
		foreach(int[] values in new[] { new[] { 1, 2, 2, 3 }, new[] { 0, 3, 1, 3 } }){
			PlayerPrefs.SetInt("LevelNumber", values[0]);
			PlayerPrefs.SetInt("LevelCompleted", values[1]);
			Press(5, "Next");
			Assert.Equal("Level", Application.loadedLevelName);
			Assert.Equal(values[2], PlayerPrefs.GetInt("LevelNumber"));
			Assert.Equal(values[3], PlayerPrefs.GetInt("LevelCompleted"));
		}
		RestartAndMenuLoadTheirScenes(5);
	}

	[Fact]
	public void EnemyFireRunsTheHealthOutAndOpensGameOver(){
		StartLevel();
		EnemyAI enemy = Scenes.Soldier("Marine_Troop_Rifle");
		// At 0.09 damage per frame, 0.5 health leaves 0.05 after five frames. The sixth frame
		// takes it below 0, and GameManager then opens panel 4.
		Find<GameManager>("Game Manager").health = 0.5f;
		enemy.gameObject.SendMessage("OnTriggerEnter", GameObject.Find("Player").GetComponent<Collider>());
		Host.Frames(5);
		Assert.Null(GameObject.Find("GameOver"));
		Host.Frame();
		Assert.NotNull(GameObject.Find("GameOver"));
		RestartAndMenuLoadTheirScenes(4);
	}

	[Theory]
	[InlineData("Marine_Troop_Rifle", "Walking", "IDLE", "Fire_Runing", "Fire_standing")]
	[InlineData("Marine_Troop_Gun", "MG_Casual_walk", "MG_Looking_around_staying", "MG_Fire_run", "MG_OneHand_shooting_staying")]
	public void EnemySoldierPatrolsHearsChasesAndFires(string troop, string walk, string idle, string run, string fire){
		PlayerPrefs.SetInt("Sound", 1);
		StartLevel();
		EnemyAI enemy = Scenes.Soldier(troop);
		NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
		GameObject player = GameObject.Find("Player");
		GameManager game = Find<GameManager>("Game Manager");

		// The soldier starts one unit from its waypoint and stops 0.5 short at speed 0.5. That
		// takes about 60 frames at 1/60 s, so after 30 it still walks and after 70 it idles.
		Host.Frames(30);
		Assert.Equal(walk, enemy.animation.playing);
		Assert.Equal(0.5f, agent.speed);
		Host.Frames(40);
		Assert.Equal(idle, enemy.animation.playing);
		Assert.False(agent.enabled);
		Assert.Equal(0.5f, Vector3.Distance(enemy.transform.position, enemy.WayPoint.position), 3);

		player.transform.position = new Vector3(-5, 0, 0);
		// The player at (-5, 0, 0) is far outside the 0.3 firing distance used below, so the next
		// frame must chase and not fire.
		enemy.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Assert.Same(enemy.alertSound, enemy.GetComponent<AudioSource>().lastPlayed);
		Host.Frame();
		Assert.True(agent.enabled && enemy.Spark.activeSelf);
		Assert.Equal(1.2f, agent.speed);
		Assert.Equal(player.transform.position, agent.destination);
		Assert.Equal(run, enemy.animation.playing);
		// Each frame of fire takes 0.09 health, so one, two and three frames leave 99.91, 99.82
		// and 99.73.
		Assert.Equal(100 - 0.09f, game.health, 4);

		player.transform.position = enemy.transform.position - new Vector3(0.3f, 0, 0);
		Vector3 facing = player.transform.position - enemy.transform.position;
		Host.Frame();
		Assert.Equal(fire, enemy.animation.playing);
		// Compared with the raw offset because the LookAt in stubs stores it unnormalized in
		// forward.
		Assert.Equal(facing, enemy.transform.forward);
		Assert.Equal(100 - 0.18f, game.health, 4);

		player.transform.position = new Vector3(20, 0, 0);
		enemy.gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
		Host.Frame();
		Assert.False(enemy.Spark.activeSelf);
		Assert.Equal(0.5f, agent.speed);
		Assert.Equal(enemy.WayPoint.position, agent.destination);
		Assert.Equal(walk, enemy.animation.playing);

		// No trigger is sent this time: the player six units off is still within reach, so the
		// chase and the fire resume on the next frame.
		player.transform.position = enemy.transform.position + new Vector3(6, 0, 0);
		Host.Frame();
		Assert.True(enemy.Spark.activeSelf);
		Assert.Equal(1.2f, agent.speed);
		Assert.Equal(player.transform.position, agent.destination);
		Assert.Equal(100 - 0.27f, game.health, 4);
	}

	[Fact]
	public void ClickSoundPlaysOnlyWhenSoundIsOn(){
		Host.Begin(Scene("MainMenu", Scenes.MainMenu));
		ButtonController menu = Find<ButtonController>("Canvas");
		ButtonClick button = Find<ButtonClick>("Play");

		// Sound 0 is tried first, since lastPlayed keeps its clip and a test run the other way
		// round would pass on a stale value.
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
		Host.Begin(Scene("Level", Scenes.Level));
		GameObject camera = GameObject.Find("Main Camera");
		// The tree has the tag "Tree", not "Building", so touching it must leave its renderer on.
		Renderer building = Find<Renderer>("Building"), tree = Scenes.Make<Renderer>("Tree", "Tree");

		camera.SendMessage("OnCollisionEnter", new Collision { gameObject = building.gameObject });
		camera.SendMessage("OnCollisionEnter", new Collision { gameObject = tree.gameObject });
		Assert.False(building.enabled);
		Assert.True(tree.enabled);

		camera.SendMessage("OnCollisionExit", new Collision { gameObject = building.gameObject });
		Assert.True(building.enabled);
	}

	[Fact]
	public void AdsLoadShowAndSayWhenNoneIsReady(){
		Host.Begin(Scene("Ads", () => Scenes.Make<GoogleMobileAdsDemoScript>("Ads")));
		GoogleMobileAdsDemoScript ads = Find<GoogleMobileAdsDemoScript>("Ads");
		// The shared reward is set before the show, so the rewarded line reports 5 coins.
		RewardBasedVideoAd.Instance.reward = new Reward { Type = "coins", Amount = 5 };

		string[] printed = Printed(() => {
			ads.ShowRewardBasedVideo();
			ads.RequestBanner();
			ads.RequestInterstitial();
			ads.RequestRewardBasedVideo();
			ads.ShowInterstitial();
			// The first show cleared the interstitial's loaded flag and nothing was requested
			// since, so the second show finds no ad ready.
			ads.ShowInterstitial();
			ads.ShowRewardBasedVideo();
		});
		// Each ad's show prints opened, then (for the video) started and rewarded, then closed,
		// because the Ad class in stubs raises its events in that order within Show.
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
