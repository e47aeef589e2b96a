/*
 * A Player-tagged contact asks the level's GameplayScript to show game over.
 */
using UnityEngine;

public class StuntFailScript : MonoBehaviour {

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player")) {
			FindObjectOfType<GameplayScript> ().ShowGameOver ();
		}
	}
}
