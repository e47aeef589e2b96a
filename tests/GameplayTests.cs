/*
 * Plays single levels built by Scenes.Level and checks the gameplay scripts through what they
 * leave behind: active flags, texts, PlayerPrefs, loaded level names and interstitial counts.
 * xUnit makes a new instance for each test, so the constructor resets the engine and sets mode 2
 * before every one. A test that needs other prefs sets them before Play, which builds the scene,
 * runs its first frame and confirms the objective.
 */
using System.Linq;
using EVP;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// a level, its dialogs, parking, coins and checkpoints
public class GameplayTests {
	public GameplayTests() {
		Engine.Reset();
		PlayerPrefs.SetInt("SelectedMode", 2);
	}

	static GameplayScript Play(float levelTime = 120) {
		GameplayScript game = Scenes.Level(levelTime);
		Engine.Tick(0.1f);
		Object.FindObjectOfType<ObjectiveDialogScript>().OkButtonClicked();
		return game;
	}

	static Collider Bus(int i) { return GameObject.Find("Cars").transform.GetChild(i).GetComponent<Collider>(); }
	static bool Playing(string sound) { return GameObject.Find(sound).GetComponent<AudioSource>().isPlaying; }
	static int Interstitials() { return Object.FindObjectOfType<GoogleMobileAdsDemoScript>().interstitialsAsked; }

	[Fact]
	public void LevelStartsWithTimeStoppedAndTheGameButtonsHidden() {
		GameplayScript game = Scenes.Level();
		Engine.Tick(0.1f);
		// The stub's Instantiate names every copy with "(Clone)", so this finds what the level's
		// first frame instantiated.
		Assert.NotNull(GameObject.Find("toy game(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain(game.GameButtons, b => b.activeSelf);
	}

	/// <summary>
	/// With Controls unset (0), the test expects the two side buttons; with 1, the steering wheel;
	/// with 3, nothing shown and tilt steering on.
	/// </summary>
	[Theory]
	[InlineData(null, "LeftButton RightButton", false)]
	[InlineData(1, "SteeringWheel", false)]
	[InlineData(3, "", true)]
	public void ObjectiveOkStartsTheGameWithTheChosenControls(int? controls, string shown, bool tilt) {
		if (controls != null) PlayerPrefs.SetInt("Controls", controls.Value);
		GameplayScript game = Play();
		Assert.Equal(shown, string.Join(" ", game.GameButtons.Where(b => b.activeSelf).Select(b => b.name)));
		Assert.Equal(tilt, Object.FindObjectOfType<VehicleStandardInput>().tiltSteering);
		// Find skips inactive objects, so null means the objective dialog was hidden.
		Assert.True(GameplayScript.isGameStarted && Time.timeScale == 1 && GameObject.Find("ObjectiveDialog") == null);
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelAtZero() {
		// With 71 s and half a second gone, 70.5 s remain, shown as "1 : 10". After 71 more
		// one-second frames the timer reads "0 : 00". The fail image, the please-wait image and
		// the fail dialog then follow at 1, 3 and 6 s past that.
		GameplayScript game = Play(71);
		Engine.Tick(0.5f);
		Assert.Equal("1 : 10", game.TimeText.text);
		Engine.Tick(1, 71);
		Assert.Equal("0 : 00", game.TimeText.text);
		Engine.Tick(1);
		Assert.True(game.failimage.activeSelf && !Playing("GPSound") && Playing("LevelFailsound"));
		Engine.Tick(1, 2);
		Assert.True(game.pleasewaitimage.activeSelf && !game.failimage.activeSelf);
		Engine.Tick(1, 3);
		Assert.True(game.GameFailDialog.activeSelf && Time.timeScale == 0 && Interstitials() == 1);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(3, 3)]
	public void LevelCompleteRewardsTheCoinsAndUnlocksALevelOnlyAfterTheNewest(int levelsOpen, int levelsOpenAfter) {
		PlayerPrefs.SetInt("totalLevels2", levelsOpen);
		PlayerPrefs.SetInt("coins", 10);
		GameplayScript game = Play();
		GameObject.Find("Coin").SendMessage("OnTriggerEnter", Bus(0));
		game.ShowGameComplete();
		Assert.True(game.RewardText.text == "1" && PlayerPrefs.GetInt("coins") == 11);
		Assert.Equal(levelsOpenAfter, PlayerPrefs.GetInt("totalLevels2"));
		Assert.True(game.compimage.activeSelf && !Playing("GPSound") && Playing("LevelCompleteSound"));
		Engine.Tick(1, 5);
		Assert.True(game.GameCompleteDialog.activeSelf && Time.timeScale == 0);
	}

	[Fact]
	public void PauseStopsTimeAndAsksForAnInterstitialOnEvenCalls() {
		GameplayScript game = Play();
		// Three pauses leave the interstitial count at 1, 1 and 2, and AdCallNo at 3.
		Assert.Equal(new[] { 1, 1, 2 }, Enumerable.Range(0, 3).Select(n => { game.pausebuttonclicked(); return Interstitials(); }));
		Assert.True(game.pausedialouge.activeSelf && Time.timeScale == 0 && PlayerPrefs.GetInt("AdCallNo") == 3);
	}

	[Fact]
	public void NitroPushesTheBusForwardWhileHeld() {
		GameplayScript game = Play();
		Rigidbody bus = Bus(0).GetComponent<Rigidbody>();
		game.NitroButtonClickedDown();
		// If nitro is on, VehicleNitro adds NitroForce 20 along forward (0, 0, 1) for 0.1 s, so z
		// = 2 after one frame.
		Engine.Tick(0.1f);
		Assert.True(bus.velocity.z > 0 && game.nitrobuttonsound.isPlaying);
		game.NitroButtonClickedUp();
		Vector3 velocity = bus.velocity;
		Engine.Tick(0.1f);
		Assert.True(bus.velocity == velocity && !game.nitrobuttonsound.isPlaying);
	}

	[Theory]
	[InlineData(9, "Stunt-Level10")]
	[InlineData(10, "MainMenu")]
	public void CompleteDialogNextLoadsTheFollowingLevelUpToTheTenth(int level, string next) {
		PlayerPrefs.SetInt("CurrentLevel2", level);
		Play().GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
		Assert.Equal(next, Application.loadedLevelName);
		// The first click's LoadLevel emptied the scene, so Play builds a fresh level for the
		// second dialog.
		Play().GameCompleteDialog.GetComponent<GameCompleteScript>().HomeButtonClicked();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void FailDialogRestartsTheLevelOrGoesHome() {
		// The stub names a level loaded by index after that index, so restarting level 5 loads
		// "5".
		Application.loadedLevel = 5;
		Play().GameFailDialog.GetComponent<GameFailScript>().RestartButtonClicked();
		Assert.True(Application.loadedLevelName == "5" && Time.timeScale == 1);
		Play().GameFailDialog.GetComponent<GameFailScript>().HomeButtonClicked();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ParkingParksTheBusesAndTheBoardingPassengerCompletesTheLevelOnce() {
		GameplayScript game = Play();
		GameObject final = GameObject.Find("FinalPosition");
		FinalPositionScript parking = final.GetComponent<FinalPositionScript>();
		final.SendMessage("OnTriggerEnter", Bus(0));
		Engine.Tick(0.1f, 5);
		final.SendMessage("OnTriggerExit", Bus(1));
		// Bus(1) is untagged, so its exit leaves the fill at 0.5, earned by half a second of the
		// player in the zone.
		Assert.Equal(0.5f, parking.parkingImage.fillAmount, 3);
		final.SendMessage("OnTriggerExit", Bus(0));
		final.SendMessage("OnTriggerEnter", Bus(1));
		// The player's exit resets the fill to 0 and hides the image; the untagged bus entering
		// does not restart it.
		Assert.True(parking.parkingImage.fillAmount == 0 && !parking.parkingImage.gameObject.activeSelf);
		final.SendMessage("OnTriggerEnter", Bus(0));
		Engine.Tick(0.1f, 15);
		Assert.All(Enumerable.Range(0, 4).Select(Bus), bus => Assert.True(bus.transform.position == new Vector3(50, 1, 80)
			&& bus.transform.rotation == final.transform.rotation && bus.GetComponent<Rigidbody>().isKinematic));
		// Find skips objects that are destroyed or inactive, so null shows the arrow is gone.
		Assert.True(parking.ParkingCamera.activeSelf && !parking.MainCamera.activeSelf && GameObject.Find("arrow") == null);
		GameObject passenger = parking.Characters.transform.GetChild(0).gameObject;
		Assert.False(passenger.activeInHierarchy);
		Engine.Tick(0.1f, 15);
		Assert.True(passenger.activeInHierarchy && passenger.GetComponent<SWS.splineMove>().enabled && passenger.GetComponent<Animator>().GetBool("walk"));
		passenger.SendMessage("OnTriggerEnter", Bus(0));
		Engine.Tick(0.1f, 100);
		// After boarding, ten seconds bring the complete dialog and one interstitial.
		Assert.True(!passenger.activeSelf && game.GameCompleteDialog.activeSelf && Interstitials() == 1);
	}

	[Fact]
	public void ACoinCountsOnceForThePlayerAndDisappears() {
		// Start zeroes the static count, so the preset 5 must read 0 after Play.
		CoinsCollectionScript.collectedCoins = 5;
		Play();
		GameObject coin = GameObject.Find("Coin");
		coin.SendMessage("OnTriggerEnter", Bus(1));
		Assert.Equal(0, CoinsCollectionScript.collectedCoins);
		coin.SendMessage("OnTriggerEnter", Bus(0));
		Assert.True(CoinsCollectionScript.collectedCoins == 1 && GameObject.Find("Coin") == null);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void ThePlayerTouchingACheckpointFailsTheLevelButModeOneRemovesThem(int mode, bool fails) {
		PlayerPrefs.SetInt("SelectedMode", mode);
		GameplayScript game = Play();
		GameObject.Find("Checkpoint").SendMessage("OnTriggerEnter", Bus(1));
		Assert.False(game.failimage.activeSelf);
		GameObject.Find("Checkpoint").SendMessage("OnTriggerEnter", Bus(0));
		// In mode 1 the touch is expected not to fail the level; in mode 2 it shows the fail image
		// and sets isGameComplete.
		Assert.Equal(fails, game.failimage.activeSelf && GameplayScript.isGameComplete);
	}
}
