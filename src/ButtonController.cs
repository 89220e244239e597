/*
 * Drives menu and in-game buttons through shared PlayerPrefs keys: LevelNumber holds the level to
 * play, LevelCompleted is the exclusive upper bound of unlocked level buttons, and Music and Sound
 * hold 1 or 0. ButtonControls finds which panel is open by object name, plays a click, asks
 * MenuManager to unload it, restores Time.timeScale and loads a scene.
 */
using UnityEngine;
using UnityEngine.UI;



public class ButtonController : MonoBehaviour {

	public Toggle btnMusic , btnSound;

	Button LevelButton;
	int nol;
	public AudioClip btnClick;
	Button btn;

	void Awake(){
		// GetInt returns 0 for a missing key, so LevelNumber is only written as 0 when absent or
		// already 0.
		if(PlayerPrefs.GetInt("LevelNumber") != 0){
		
		} else{
			PlayerPrefs.SetInt("LevelNumber", 0);
		}

		// A missing or zero LevelCompleted becomes 2, so on a fresh install only buttons named 0
		// and 1 pass Start's below-this-value test.
		if(PlayerPrefs.GetInt("LevelCompleted") != 0){

		} else{
			PlayerPrefs.SetInt("LevelCompleted", 2);

		}

		if (Application.loadedLevelName == "LevelSelection"){
			if(this.gameObject.GetComponent<Button>()){
				LevelButton = GetComponent<Button>();
				// The button's GameObject name must be an integer such as "3"; any other name
				// makes int.Parse throw a FormatException.
				nol = int.Parse(LevelButton.name);
				
			}
		}
	}

	void Start () {
		if(Application.loadedLevelName == "MainMenu"){
			// Music values other than 1 or 0 leave the toggle as set in the scene, while any Sound
			// value other than 1 turns its toggle off.
			if(PlayerPrefs.GetInt("Music") == 1){
				btnMusic.isOn=true;
			}
			else if(PlayerPrefs.GetInt("Music")==0){
				btnMusic.isOn=false;
			}

			if(PlayerPrefs.GetInt("Sound")==1){
				btnSound.isOn = true;
			}else{
				btnSound.isOn = false;
			}
		}

		if(Application.loadedLevelName == "LevelSelection" && LevelButton){
			if(nol < PlayerPrefs.GetInt ("LevelCompleted")){
				LevelButton.interactable = true;
			}else{
				LevelButton.interactable = false;
			}
		}

	}
	
	// Update is called once per frame
	void Update () {
		// GetKeyDown is true only on the frame the key goes down, so a held key acts once.
		if (Application.loadedLevelName == "LevelSelection"){
			if(true == Input.GetKeyDown(KeyCode.Escape)){
				Application.LoadLevel("MainMenu");
			}

		} else if (Application.loadedLevelName == "MainMenu"){
			if (true == Input.GetKeyDown(KeyCode.Escape)){
				Application.Quit();
			}
		}
	
	}

	/// <summary>
	/// The pause check is a separate if, so it runs before the LevelCompleted, GameOver and
	/// MainMenu chain, and btnPause is reached only when none of those three exists. A recognised
	/// button resets timeScale to 1 before loading, since timeScale carries over into the next
	/// scene.
	/// </summary>
	public void ButtonControls(string ButtonName){
		
		if(GameObject.Find("PauseMenu")){
			Time.timeScale = 0;
			if(ButtonName == "Resume"){
				Click();
				// 3 is the same number btnPause passes to LoadMenu.
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu",3);
				Time.timeScale = 1;
			} else if (ButtonName == "Restart"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 3);
				Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevel);
			} else if (ButtonName == "Menu"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 3);
				Time.timeScale = 1;
				Application.LoadLevel(0);
			}
		}

		if(GameObject.Find("LevelCompleted")){
			Time.timeScale = 0;

			if(ButtonName == "Next"){
				Click();
				// The first test is implied by the second. Replaying the newest unlocked level
				// advances both keys (1 and 2 become 2 and 3); replaying an older one advances
				// only LevelNumber (0 and 3 become 1 and 3).
				if(PlayerPrefs.GetInt ("LevelNumber") < PlayerPrefs.GetInt ("LevelCompleted")
				   && PlayerPrefs.GetInt ("LevelCompleted") - PlayerPrefs.GetInt ("LevelNumber") == 1){
					
					
				PlayerPrefs.SetInt("LevelCompleted", PlayerPrefs.GetInt ("LevelCompleted") + 1);
				PlayerPrefs.SetInt("LevelNumber", PlayerPrefs.GetInt ("LevelNumber") + 1);
				} else {
					
				PlayerPrefs.SetInt("LevelNumber", PlayerPrefs.GetInt ("LevelNumber") + 1);
				}
				Time.timeScale = 1 ;
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 5);
				Application.LoadLevel(Application.loadedLevel) ;
			} else if(ButtonName == "Restart"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 5);
				Time.timeScale = 1 ;
				Application.LoadLevel(Application.loadedLevel) ;
			} else if(ButtonName == "Menu"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 5);
				Time.timeScale = 1 ;
				Application.LoadLevel(0);
			}

		} else if (GameObject.Find("GameOver")){
			Time.timeScale = 0;
			if (ButtonName == "Restart"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 4);
				Time.timeScale = 1;
				Application.LoadLevel(Application.loadedLevel) ;
			} else if (ButtonName == "Menu"){
				Click();
				GameObject.Find("MenuManager").SendMessage("UnLoadMenu", 4);
				Time.timeScale = 1;
				Application.LoadLevel(0) ;
			}
		
		}
		    else if (GameObject.Find("MainMenu")){
            if (ButtonName == "Play"){

                Click();
                Application.LoadLevel("LevelSelection");

            }
            else if (ButtonName == "Rate"){
                Click();
                Application.OpenURL("https://play.google.com/store/apps/details?id=com.brireto.frontline.warriors");
            }
            else if (ButtonName == "More")
            {
                Click();
                Application.OpenURL("https://play.google.com/store/search?q=velvavo");
            }

        }

		else if(ButtonName == "btnPause"){
			Click();
			// A pause press while any panel is open only plays the click.
			if(GameObject.Find("PauseMenu") || GameObject.Find ("GameOver") || GameObject.Find ("LevelCompleted")){

			} else {
				GameObject.Find("MenuManager").SendMessage("LoadMenu", 3);
				Time.timeScale = 0;
			}
		}
	}

	/// <summary>
	/// The chosen level is stored before "LoadingScene 1" loads, so it is already in PlayerPrefs
	/// when that scene starts.
	/// </summary>
	public void LevelSetting(int Level){
		PlayerPrefs.SetInt ("LevelNumber" , Level);
		Application.LoadLevel ("LoadingScene 1");
	}

	/// <summary>
	/// Saves the toggle state, then messages MainMenuMusic; if that object is not in the scene,
	/// Find returns null and the call throws.
	/// </summary>
	public void ToggleMusic(){
		if(btnMusic.isOn){
			PlayerPrefs.SetInt("Music" ,1);

			GameObject.Find("MainMenuMusic").SendMessage("MusicOn");
		} else{
			PlayerPrefs.SetInt("Music" , 0);

			GameObject.Find("MainMenuMusic").SendMessage("MusicOff");
		}
	}

	public void ToggleSound(){
		if(btnSound.isOn){
			
			PlayerPrefs.SetInt("Sound" , 1);

		} else{
			
			PlayerPrefs.SetInt("Sound" , 0);
		}
	}

	/// <summary>
	/// Needs an AudioSource on this object; Sound is read on every click, so ToggleSound takes
	/// effect at once.
	/// </summary>
	public void Click(){
		Debug.Log ("Click");
        if (PlayerPrefs.GetInt("Sound") == 1)
        {

            GetComponent<AudioSource>().PlayOneShot(btnClick);
        }else if (PlayerPrefs.GetInt("Sound") == 0){

        }
	}
}
