// The start: plays Unity's part for one run of the scripts in src/ on the stand-ins in stubs/.
// It gives the host the scenes in build order, runs frames and presses the buttons, keys and
// triggers that a player and the engine would, printing each step (marked *) and what came of it.
using System;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

// Host.Begin builds the first entry, MainMenu, at once. The order given here is the build order,
// so Application.LoadLevel(int) counts from 0 at MainMenu and Level 1 is index 3.
Host.Begin(
	Tuple.Create("MainMenu", Scenes.MainMenu),
	Tuple.Create("LevelSelection", Scenes.LevelSelection),
	Tuple.Create("LoadingScene 1", () => {}),
	Tuple.Create("Level 1", () => {
		// Level must come first because Scenes.Soldier looks up the Player with GameObject.Find,
		// which gives null before the player exists.
		Scenes.Level();
		Scenes.Soldier("Marine_Troop_Rifle");
		// The second soldier stands at z 4 with its waypoint at (1, 0, 4), so both soldiers walk
		// along x only.
		Scenes.Soldier("Marine_Troop_Gun", 4);
	}),
	Tuple.Create("GoogleMobileAdsDemo", (Action)(() => Scenes.Make<GoogleMobileAdsDemoScript>("Ads"))));

Say("Scene MainMenu: LevelNumber " + PlayerPrefs.GetInt("LevelNumber") + ", LevelCompleted " + PlayerPrefs.GetInt("LevelCompleted"));
ButtonController menu = Find<ButtonController>("Canvas");
Say("Toggles show Music " + menu.btnMusic.isOn + ", Sound " + menu.btnSound.isOn + "; both are switched on");
menu.btnMusic.isOn = menu.btnSound.isOn = true;
menu.ToggleMusic();
menu.ToggleSound();
Say("Music " + PlayerPrefs.GetInt("Music") + ", Sound " + PlayerPrefs.GetInt("Sound") + ", menu music playing " + Find<AudioSource>("MainMenuMusic").isPlaying);
Say("Play pressed");
GameObject.Find("Play").SendMessage("Click");
menu.ButtonControls("Play");
Say("Click sound played by the button: " + Find<AudioSource>("Play").lastPlayed.name + ", by the menu: " + menu.GetComponent<AudioSource>().lastPlayed.name);
// Any level load asked for during the presses takes effect only here: Host.Frame clears the
// objects and builds the pending scene.
Host.Frame();

// "0123" is walked one character at a time, and each character is the name of a level button made
// by Scenes.LevelSelection.
Say("Scene " + Application.loadedLevelName + ": levels unlocked " + string.Join(", ", "0123".Where(n => Find<Button>(n.ToString()).interactable)) + "; level 1 picked");
Find<ButtonController>("1").LevelSetting(1);
Host.Frame();
Say("Scene " + Application.loadedLevelName + ": LevelNumber " + PlayerPrefs.GetInt("LevelNumber") + "; its loader is no script here, so the host loads the game level");
// Index 3 is "Level 1" in the build order given to Host.Begin.
Application.LoadLevel(3);
Host.Frame();

Say("Scene " + Application.loadedLevelName + ": both soldiers walk back to their waypoints");
// At the host's default step of 1/60 s, these 30 frames are half a second of game time.
Host.Frames(30);
Soldiers("after 30 frames");
Host.Frames(40);
Soldiers("after 70 frames");
EnterTriggers();
Host.Frame();
Soldiers("a frame later");
Host.Frames(240);
Soldiers("4 seconds later");

GameObject camera = GameObject.Find("Main Camera");
Renderer building = Find<Renderer>("Building");
Say("The camera passes through the building");
// The host runs no physics, so the collision is sent as a message carrying the other object, as
// Unity would report it.
camera.SendMessage("OnCollisionEnter", new Collision { gameObject = building.gameObject });
Say("Building shown: " + building.enabled);
camera.SendMessage("OnCollisionExit", new Collision { gameObject = building.gameObject });
Say("Building shown: " + building.enabled);

Press("btnPause");
Press("Resume");
Say("The level's end opens panel 5 through the MenuManager");
// LoadLevel activates Menus[5], which Scenes.Level built as the LevelCompleted panel.
GameObject.Find("MenuManager").SendMessage("LoadMenu", 5);
Panels();
Press("Next");
Host.Frame();
Say("Scene " + Application.loadedLevelName + " loaded anew: LevelNumber " + PlayerPrefs.GetInt("LevelNumber") + ", LevelCompleted " + PlayerPrefs.GetInt("LevelCompleted"));

EnterTriggers();
int frames = 0;
// GameObject.Find skips inactive objects, so the loop stops on the first frame that leaves the
// GameOver panel active; GameManager asks for it once health is 0 or below.
while(!GameObject.Find("GameOver")){
	Host.Frame();
	frames++;
}
Say("The health ran out after " + frames + " more frames");
Panels();
Press("Restart");
Host.Frame();
Say("Scene " + Application.loadedLevelName + " loaded anew, player health " + Find<GameManager>("Game Manager").health);
Press("btnPause");
Press("Menu");
Host.Frame();
Say("Scene " + Application.loadedLevelName);

Say("The host opens the ads demo scene and sets the reward that a watched video gives");
// This load goes by name: Application.LoadLevel looks the name up in the build order and only logs
// when it is missing.
Application.LoadLevel("GoogleMobileAdsDemo");
Host.Frame();
// RewardBasedVideoAd.Instance is one shared object, so every later shown video hands this reward
// to its OnAdRewarded handlers.
RewardBasedVideoAd.Instance.reward = new Reward { Type = "coins", Amount = 10 };
GoogleMobileAdsDemoScript ads = Find<GoogleMobileAdsDemoScript>("Ads");
Say("Rewarded video shown before loading");
ads.ShowRewardBasedVideo();
Say("Banner, interstitial and rewarded video requested");
ads.RequestBanner();
ads.RequestInterstitial();
ads.RequestRewardBasedVideo();
Say("Interstitial and rewarded video shown");
ads.ShowInterstitial();
ads.ShowRewardBasedVideo();

void Say(string text){
	Console.WriteLine("* " + text);
}

// Throws NullReferenceException when no active object has that name, since GameObject.Find then
// returns null.
T Find<T>(string name) where T : Component {
	return GameObject.Find(name).GetComponent<T>();
}

void Soldiers(string when){
	foreach(string troop in new[] { "Marine_Troop_Rifle", "Marine_Troop_Gun" }){
		EnemyAI soldier = Find<EnemyAI>(troop);
		NavMeshAgent agent = soldier.GetComponent<NavMeshAgent>();
		Say(troop + " " + when + ": " + soldier.animation.playing + ", agent " + (agent.enabled ? "on at speed " + agent.speed : "off")
			+ ", spark " + (soldier.Spark.activeSelf ? "on" : "off") + ", " + Vector3.Distance(soldier.transform.position, soldier.Player.transform.position).ToString("0.0") + " from the player");
	}
	Say("Player health " + Find<GameManager>("Game Manager").health.ToString("0.00"));
}

void EnterTriggers(){
	GameObject player = GameObject.Find("Player");
	// (-4, 0, 2) lies midway in z between the soldiers at z 0 and z 4, so both stand equally far
	// from the player.
	player.transform.position = new Vector3(-4, 0, 2);
	Say("The player walks into both soldiers' triggers");
	foreach(string troop in new[] { "Marine_Troop_Rifle", "Marine_Troop_Gun" }){
		// The player's Collider is the argument, as Unity passes the other collider to
		// OnTriggerEnter.
		GameObject.Find(troop).SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Say(troop + " plays " + Find<AudioSource>(troop).lastPlayed.name);
	}
}

void Press(string button){
	Say(button + " pressed");
	Find<ButtonController>("Canvas").ButtonControls(button);
	Panels();
}

void Panels(){
	// Hidden panels are inactive and Find ignores them, so the first name that Find returns is the
	// panel shown, or null when none is.
	string showing = new[] { "PauseMenu", "GameOver", "LevelCompleted" }.FirstOrDefault(p => GameObject.Find(p));
	Say("Panel showing: " + (showing ?? "none") + ", time scale " + Time.timeScale);
}
