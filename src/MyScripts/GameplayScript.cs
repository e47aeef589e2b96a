/*
 * Runs a level's countdown and its end sequence. Start freezes time and hides the control buttons
 * until another script sets isGameStarted; Update then counts currentTime down and calls
 * ShowGameOver at zero. ShowGameOver and ShowGameComplete both set isGameComplete and start the
 * same timed chain: a result image for 1.8 seconds, a please-wait image for 1.5 seconds, an
 * interstitial ad, then after 0.5 seconds the dialog appears and time freezes again. The static
 * flags are shared with other scripts, such as the objective dialog that starts play.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using EVP;

public class GameplayScript : MonoBehaviour {

	public GameObject[] GameButtons;
	public static bool isGameStarted;
	public static bool isGameComplete;
	public Text TimeText;

	public float LevelTime;
	private float currentTime;

	// Use this for initialization
	public GameObject GameCompleteDialog;
	public GameObject GameFailDialog;
	
	public Text RewardText;
	public GameObject pausedialouge;
	public GameObject nitrobutton;
	public GameObject resetbutton;
	public AudioSource nitrobuttonsound;
	public GameObject checkpointparent;
	public Text objectivetext;

	public GameObject finalbanner;
	public GameObject compimage;
	public GameObject failimage;
	public GameObject pleasewaitimage;

	void Awake () {
		Instantiate (Resources.Load ("toy game"));
	}

	void Start () {
		// Time stays frozen until ObjectiveDialogScript.OkButtonClicked sets timeScale back to 1.
		Time.timeScale = 0;
		isGameStarted = false;
		isGameComplete = false;
		HideGameButtons ();
		currentTime = LevelTime;
	}

	public void HideGameButtons(){
		foreach(GameObject btn in GameButtons){
			btn.SetActive(false);
		}
	}

	public void ShowGameButtons(){
		foreach(GameObject btn in GameButtons){
			btn.SetActive(true);
		}
		// Controls defaults to 2. Mode 2 shows buttons 0 and 1, mode 1 shows only button 2, and
		// mode 3 hides all three and turns on tilt steering; any other value leaves every button
		// shown by the loop above. GameButtons needs at least three entries.
		int control = PlayerPrefs.GetInt ("Controls", 2);
		if(control == 2){
			GameButtons[0].SetActive(true);
			GameButtons[1].SetActive(true);
			GameButtons[2].SetActive(false);
		}
		if(control == 1){
			GameButtons[2].SetActive(true);
			GameButtons[0].SetActive(false);
			GameButtons[1].SetActive(false);
		}
		if(control == 3){
			GameButtons[0].SetActive(false);
			GameButtons[1].SetActive(false);
			GameButtons[2].SetActive(false);
			FindObjectOfType<VehicleStandardInput>().SetTilt();
		}
	}

	// Update is called once per frame
	void Update () {
		PlayerPrefs.SetFloat ("Time", Time.fixedTime);
		// The pause flag stops the countdown and also holds back the game-over check while paused.
		if(isGameStarted && currentTime > 0 && !PauseMenuScript.isGamePaused){
			currentTime-=Time.deltaTime;
			TimeText.text = ToMinuteSeconds(currentTime);
		}else if(isGameStarted && !isGameComplete && currentTime <= 0 && !PauseMenuScript.isGamePaused){
		     ShowGameOver();

		}
	}
	public void ShowGameOver(){
		failimage.SetActive (true);
		isGameComplete = true;
		HideGameButtons ();
		GameObject.Find ("GPSound").GetComponent<AudioSource> ().Stop ();
		GameObject.Find ("LevelFailsound").GetComponent<AudioSource> ().Play ();
		Invoke ("ShowPleaseWaitGamefail", 1.8f);
	}
	public void ShowGameComplete(){
		compimage.SetActive (true);
		int selectedMode = PlayerPrefs.GetInt ("SelectedMode");
		// Both keys default to 1. When the level just played is the highest unlocked one,
		// totalLevels rises by one to unlock the next; for example, currentLevel 3 with
		// totalLevels 3 stores 4. Replaying an older level unlocks nothing.
		int totalLevels = PlayerPrefs.GetInt ("totalLevels"+selectedMode, 1);
		int currentLevel = PlayerPrefs.GetInt ("CurrentLevel"+selectedMode, 1);
		int coins=PlayerPrefs.GetInt("coins");
		// Adds this level's collected coins to the saved total.
		coins+=CoinsCollectionScript.collectedCoins;
		RewardText.text=CoinsCollectionScript.collectedCoins.ToString();
		PlayerPrefs.SetInt("coins",coins);
		if (currentLevel == totalLevels) {
			totalLevels++;
			PlayerPrefs.SetInt("totalLevels"+selectedMode, totalLevels);
		}
		isGameComplete = true;
		HideGameButtons ();
		GameObject.Find ("GPSound").GetComponent<AudioSource> ().Stop ();
		GameObject.Find ("LevelCompleteSound").GetComponent<AudioSource> ().Play ();
		Invoke ("ShowPleaseWaitGameComplete", 1.8f);
		print (PlayerPrefs.GetFloat("Time"));

	}
	void gamecompad(){
		pleasewaitimage.SetActive (false);

		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Invoke ("showcomp", 0.5f);
	}

	void gamefailad(){
		pleasewaitimage.SetActive (false);

		FindObjectOfType<GoogleMobileAdsDemoScript> ().ShowInterstitial ();
		Invoke ("showfail", 0.5f);
	}

	void showcomp(){
		GameCompleteDialog.SetActive (true);
		Time.timeScale = 0;
	}

	void showfail(){
		GameFailDialog.SetActive (true);
		Time.timeScale = 0;
	}
	public void ShowPleaseWaitGameComplete() {
		compimage.SetActive (false);
		pleasewaitimage.SetActive (true);
		Invoke ("gamecompad", 1.5f);
	}

	public void ShowPleaseWaitGamefail() {
		failimage.SetActive (false);
		pleasewaitimage.SetActive (true);
		Invoke ("gamefailad", 1.5f);
	}

	private string ToMinuteSeconds(float time){
		// Casts the float before dividing, so fractions are dropped; for example, 75.8 gives 1 and
		// 15, shown as 1 : 15, and 65 is shown as 1 : 05.
		int minutes = (int)time / 60;
		int seconds = (int)time % 60;

		if(seconds < 10){
			return (minutes+" : 0"+seconds);
		}
		return (minutes+" : "+seconds);
	}

	public void pausebuttonclicked(){
		Time.timeScale = 0;
		int adCallNo = PlayerPrefs.GetInt ("AdCallNo", 0);
		
		// AdCallNo alternates the ad source on each pause. Even counts show a Unity ad if one is
		// ready, else an interstitial. Odd counts schedule a named call after one second, which
		// waits until time resumes because timeScale was just set to 0.
		if(adCallNo%2==0){
			print("Call to unity ad");
			if (Advertisement.IsReady ()) {
				Advertisement.Show ();
			}else{
				FindObjectOfType<GoogleMobileAdsDemoScript>().ShowInterstitial();
			}
		}else{
			print ("Call to chartboost ad");
			Invoke ("ShowChartboostAd", 1);
		}
		adCallNo++;
		PlayerPrefs.SetInt ("AdCallNo", adCallNo);
		pausedialouge.SetActive (true);
	}
	public void NitroButtonClickedDown(){
		// Forwards press and release to the first VehicleNitro in the scene, keeping the nitro
		// sound playing only while the button is held.
		FindObjectOfType<VehicleNitro> ().NitroButtonClickedDown1 ();
		nitrobuttonsound.Play ();
	}

	public void NitroButtonClickedUp(){
		FindObjectOfType<VehicleNitro> ().NitroButtonClickedUp1 ();
		nitrobuttonsound.Stop ();
	}

}
