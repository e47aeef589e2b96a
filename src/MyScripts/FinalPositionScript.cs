/*
 * Turns the bus's arrival at a parking spot into the end of the level. The trigger callbacks keep
 * isInParkingPosition true while an object tagged Player stays inside. Update then fills
 * parkingImage over time, and once it is full, ActivateParking snaps every bus onto this spot,
 * freezes them, switches to the parking camera and starts the characters walking 1.5 seconds
 * later. Separately, Update watches the static PassengerCount and reports game completion to
 * GameplayScript the first time it reads 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalPositionScript : MonoBehaviour {

	private bool isInParkingPosition;
	private bool isReadyTostartParking;
	public Image parkingImage;
	public GameObject MainCamera;
	public GameObject ParkingCamera;
	public GameObject[] Buses;
	public static int PassengerCount; // only once 
	bool isPassengerIsInTheBus;
	public GameObject Characters;
		// Use this for initialization
	void Start () {
		GameObject parentObj=GameObject.Find("Cars");
		// Takes the first four children of the object named Cars, so Buses must be sized to at
		// least four in the Inspector.
		for (int i=0;i<4;i++){
			Buses[i]=parentObj.transform.GetChild(i).gameObject;
		}
		PassengerCount = 0;
		isPassengerIsInTheBus = false;
		isInParkingPosition = false;
		isReadyTostartParking = false;
	}

	// Update is called once per frame
	void Update () {
		// fillAmount rises by deltaTime each frame, so a full fill from 0 to 1 takes about one
		// second of staying inside; leaving the trigger resets it to 0.
		if(isInParkingPosition && parkingImage.fillAmount < 1 && !isReadyTostartParking){
			parkingImage.fillAmount+=Time.deltaTime;
		}else if(isInParkingPosition && !isReadyTostartParking){
			ActivateParking();
		}

		// isPassengerIsInTheBus latches on the first call, so ShowGameComplete runs once even
		// though PassengerCount stays 1 on later frames.
		if (PassengerCount ==1 && !isPassengerIsInTheBus) {
			DriveBusAgain ();
		}
	}
	void DriveBusAgain() {
		isPassengerIsInTheBus = true;
		FindObjectOfType<GameplayScript> ().ShowGameComplete ();
	}
	void ActivateParking(){
		parkingImage.fillAmount = 0f;
		isReadyTostartParking = true;
		foreach(GameObject bus in Buses){
			// Keeps each bus's own height and copies only this spot's x, z and rotation.
			bus.transform.position=new Vector3(transform.position.x,bus.transform.position.y,transform.position.z);
			bus.transform.rotation=transform.rotation;
			bus.GetComponent<Rigidbody>().isKinematic=true;
		}
	MainCamera.SetActive (false);
		ParkingCamera.SetActive (true);
		transform.FindChild ("arrow").gameObject.SetActive (false);
		transform.GetChild (0).gameObject.SetActive (false);
		Invoke ("DoorOpenButtonClicked",1.5f);
	}

	public void DoorOpenButtonClicked(){
		Characters.SetActive (true);
		GameObject characters = transform.FindChild ("Characters").gameObject;
		characters.transform.GetChild (0).GetComponent<SWS.splineMove> ().enabled = true;
		characters.transform.GetChild (0).GetComponent<Animator> ().SetBool ("walk", true);
	}
	void OnTriggerEnter(Collider other){
		if (other.tag.Equals ("Player")) {
			isInParkingPosition = true;
			parkingImage.gameObject.SetActive(true);
		}
	}
	void OnTriggerExit(Collider other){
		if(other.tag.Equals("Player")){
			isInParkingPosition=false;
			parkingImage.fillAmount=0;
			parkingImage.gameObject.SetActive(false);
		}
	}
}
