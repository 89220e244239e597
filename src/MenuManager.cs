using UnityEngine;

/// <summary>
/// Shows and hides the menu panels by index, as ButtonController and GameManager ask:
/// 3 is PauseMenu, 4 GameOver and 5 LevelCompleted.
/// </summary>
public class MenuManager : MonoBehaviour {

	public GameObject[] Menus;

	void LoadMenu(int index){
		Menus[index].SetActive(true);
	}

	void UnLoadMenu(int index){
		Menus[index].SetActive(false);
	}
}
