/*
 * Its OK button starts play: it restores timeScale to 1, shows the control buttons, sets
 * GameplayScript.isGameStarted so the countdown runs, and hides the dialog.
 */
using UnityEngine;

public class ObjectiveDialogScript : MonoBehaviour {
	public GameObject ObjectiveDialog;

	// Use this for initialization
	void Start () {
	
	}

	public void ShowObjectiveDialog(){
		ObjectiveDialog.SetActive (true);
	}
	
	public void HideObjectiveDialog(){
		ObjectiveDialog.SetActive (false);
	}

	public void OkButtonClicked()
	{
		Time.timeScale = 1;
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		FindObjectOfType<GameplayScript> ().ShowGameButtons ();
		int selectedMode = PlayerPrefs.GetInt ("SelectedMode");
		// In mode 1, removes every StuntFailScript component in the scene; the objects that
		// carried them stay.
		if (selectedMode == 1) {
			print ("heelooooo");
			StuntFailScript[] checkpoints=FindObjectsOfType<StuntFailScript>();
			foreach(StuntFailScript checkpoint in checkpoints){
				Destroy(checkpoint);
			}
		}
		
		GameplayScript.isGameStarted = true;
		HideObjectiveDialog ();
		
		
	}
}
