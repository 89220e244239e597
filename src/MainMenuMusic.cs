using UnityEngine;

/// <summary>
/// Plays or stops the menu music on this object's AudioSource when ButtonController.ToggleMusic
/// asks.
/// </summary>
public class MainMenuMusic : MonoBehaviour {

	void MusicOn(){
		GetComponent<AudioSource>().Play();
	}

	void MusicOff(){
		GetComponent<AudioSource>().Stop();
	}
}
