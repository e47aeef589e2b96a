/*
 * Handles the level-complete dialog buttons; both set timeScale back to 1, which GameplayScript
 * had set to 0 when showing the dialog.
 */
using UnityEngine;

public class GameCompleteScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	public void NextButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		int selectedMode = PlayerPrefs.GetInt ("SelectedMode");
		int currentLevel = PlayerPrefs.GetInt ("CurrentLevel" + selectedMode);
		// Advances the per-mode level counter; for example, finishing level 10 stores 11, which is
		// over 10, so the main menu loads instead.
		currentLevel++;
		PlayerPrefs.SetInt ("CurrentLevel" + selectedMode, currentLevel);
		if(currentLevel <= 10){
			Application.LoadLevel("Stunt-Level"+currentLevel);
		}else{
			Application.LoadLevel("MainMenu");
		}

	}
	
	public void HomeButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		Application.LoadLevel ("MainMenu");
	}
}
