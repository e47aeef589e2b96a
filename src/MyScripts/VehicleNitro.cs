/*
 * While nitro is held, each physics step pushes the Rigidbody forward by NitroForce.
 */
using UnityEngine;

public class VehicleNitro : MonoBehaviour {
	public float NitroForce = 20;
	bool isNitroOn;

	public void NitroButtonClickedDown1(){
		isNitroOn = true;
	}

	public void NitroButtonClickedUp1(){
		isNitroOn = false;
	}

	void FixedUpdate () {
		if (isNitroOn) {
			GetComponent<Rigidbody> ().AddForce (transform.forward * NitroForce);
		}
	}
}
