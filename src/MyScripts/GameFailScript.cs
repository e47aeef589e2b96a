/*
 * Handles the level-fail dialog buttons: restart reloads the current scene, and home first shows a
 * Unity ad if one is ready; both reset timeScale to 1.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class GameFailScript : MonoBehaviour {
	public Transform cars;
	// Use this for initialization
	void Start () {
	
	}
	
	public void RestartButtonClicked(){
		Time.timeScale=1;
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Application.LoadLevel (Application.loadedLevel);
	}
	
	public void HomeButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Time.timeScale = 1;
		if (Advertisement.IsReady ()) {
						Advertisement.Show ();
				}
		Application.LoadLevel ("MainMenu");
	}
}
