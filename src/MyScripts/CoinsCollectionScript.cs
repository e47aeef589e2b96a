using UnityEngine;

public class CoinsCollectionScript : MonoBehaviour {
	public static int i; // coins collected in this level

	void Start () {
		i = 0;
	}

	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player")) {
			i++;
			Destroy (gameObject);
		}
	}
}
