/*
 * Counts Player-tagged contacts in a static total that Start zeroes, and destroys the touched
 * coin.
 */
using UnityEngine;

public class CoinsCollectionScript : MonoBehaviour {
	public static int collectedCoins; // in this level

	void Start () {
		collectedCoins = 0;
	}

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player")) {
			collectedCoins++;
			Destroy (gameObject);
		}
	}
}
