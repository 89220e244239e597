using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes' objects as their scene files would hold them, built in code since no Unity scene
/// can be had here: named and tagged objects with the scripts, panels, toggles, buttons, audio
/// sources, clips and animations that the scripts look up. The tests build their scenes here too.
/// </summary>
public static class Scenes {

	public static T Make<T>(string name, string tag = "Untagged") where T : Component, new() {
		GameObject o = new GameObject(name);
		o.tag = tag;
		o.AddComponent<AudioSource>();
		return o.AddComponent<T>();
	}

	public static void MainMenu(){
		new GameObject("MainMenu");
		ButtonController menu = Make<ButtonController>("Canvas");
		menu.btnMusic = Make<Toggle>("Music");
		menu.btnSound = Make<Toggle>("Sound");
		menu.btnClick = Make<ButtonClick>("Play").btnClick = new AudioClip { name = "click" };
		Make<MainMenuMusic>("MainMenuMusic");
	}

	/// <summary>
	/// Level buttons 0 to 3, each named by its number.
	/// </summary>
	public static void LevelSelection(){
		for(int i = 0; i < 4; i++){
			GameObject button = new GameObject(i.ToString());
			button.AddComponent<Button>();
			button.AddComponent<ButtonController>();
		}
	}

	/// <summary>
	/// A game level without its soldiers: the managers, the panels 3 PauseMenu, 4 GameOver and
	/// 5 LevelCompleted, the canvas, the player far off on layer 8, the camera and a building.
	/// </summary>
	public static void Level(){
		new GameObject("Game Manager").AddComponent<GameManager>();
		MenuManager menus = new GameObject("MenuManager").AddComponent<MenuManager>();
		menus.Menus = new GameObject[6];
		string[] panels = { "PauseMenu", "GameOver", "LevelCompleted" };
		for(int i = 3; i < 6; i++){
			menus.Menus[i] = new GameObject(panels[i - 3]);
			menus.Menus[i].SetActive(false);
		}
		Make<ButtonController>("Canvas").btnClick = new AudioClip { name = "click" };
		GameObject player = new GameObject("Player");
		player.tag = "Player";
		player.layer = 8;
		player.AddComponent<Collider>();
		player.transform.position = new Vector3(100, 0, 0);
		Make<CameraControl>("Main Camera").gameObject.AddComponent<Collider>();
		Make<Renderer>("Building", "Building");
	}

	/// <summary>
	/// An enemy soldier at (0, 0, z) with its WayPoint one unit along x.
	/// </summary>
	public static EnemyAI Soldier(string troop, float z = 0){
		EnemyAI enemy = Make<EnemyAI>(troop);
		enemy.transform.position = new Vector3(0, 0, z);
		enemy.gameObject.AddComponent<NavMeshAgent>().stoppingDistance = 0.5f;
		Animation animation = enemy.gameObject.AddComponent<Animation>();
		foreach(string clip in "IDLE LookingAround_Squat Fire_standing Fire_Runing Walking MG_Looking_around_staying MG_OneHand_shooting_staying MG_Fire_run MG_Casual_walk".Split(' ')){
			animation.AddClip(new AnimationClip(), clip);
		}
		enemy.Spark = new GameObject("Spark");
		enemy.WayPoint = new GameObject("WayPoint").transform;
		enemy.WayPoint.position = new Vector3(1, 0, z);
		enemy.Myself = enemy.transform;
		enemy.Player = GameObject.Find("Player");
		enemy.alertSound = new AudioClip { name = "alert" };
		return enemy;
	}
}
