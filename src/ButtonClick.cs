/*
 * Plays btnClick through this object's AudioSource, fetched on first use, only when the Sound
 * preference equals 1.
 */
using UnityEngine;

public class ButtonClick : MonoBehaviour {
	AudioSource audio;
	public AudioClip btnClick;

	void Update(){
		
	}

	void Click () {
		if(PlayerPrefs.GetInt("Sound") == 1){		
			if(audio == null){
				audio = GetComponent<AudioSource>();
			}
			audio.PlayOneShot(btnClick);
		}
		else if (PlayerPrefs.GetInt("Sound") == 0){
			return;
		}
	}
}
