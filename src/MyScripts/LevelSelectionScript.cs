/*
 * Builds the level select screen for the mode saved under SelectedMode. It shows a lock on each of
 * ten levels, then hides the locks for the levels unlocked so far, counted by totalLevels. A level
 * button saves the choice as that mode's CurrentLevel and loads the bus selection scene.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelSelectionScript : MonoBehaviour {

	GameObject[] locks;
	int selectedLevel;

	void Start () {
		int selectedMode = PlayerPrefs.GetInt ("SelectedMode");

		Time.timeScale = 1;
		locks = new GameObject[10];
		int totalLevels = PlayerPrefs.GetInt ("totalLevels" + selectedMode, 1);
		// Preselects the newest unlocked level; for example, totalLevels 3 stores CurrentLevel 3.
		selectedLevel=totalLevels-1;
		PlayerPrefs.SetInt("CurrentLevel"+selectedMode,selectedLevel+1);
		GameObject locksParent = GameObject.Find("Locks");
		for(int i=0; i<locks.Length; i++){
			locks[i] = locksParent.transform.GetChild(i).gameObject;
		}
		for(int i=0; i<locks.Length; i++){
			locks[i].SetActive(true);
		}
		// Also bounded by the array, so a count above ten unlocks all ten without running past it.
		for(int i=0; i<totalLevels && i<locks.Length; i++){
			locks[i].SetActive(false);
		}
	}
	
	public void LevelButtonClicked(int level){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		int selectedMode = PlayerPrefs.GetInt ("SelectedMode");
		
		// Buttons pass a zero-based index, so index 0 is saved as level 1.
		PlayerPrefs.SetInt ("CurrentLevel"+selectedMode, level+1);
		GameObject.Find ("Loading").GetComponent<Image>().enabled=true;
		Application.LoadLevel ("BusSelection");
	}

	public void SelectButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
	}
	// Update is called once per frame
	void Update () {
	
	}
	public void BackButtonClicked(){
		GameObject.Find ("buttonclick").GetComponent<AudioSource> ().Play ();
		Application.LoadLevel ("ModeSelection");
	}
}
