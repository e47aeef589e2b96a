using System.Linq;
using EVP;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// jobs 11-21: a level, its dialogs, parking, coins and checkpoints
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
		Assert.NotNull(GameObject.Find("toy game(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.DoesNotContain(game.GameButtons, b => b.activeSelf);
	}

	[Theory]
	[InlineData(null, "LeftButton RightButton", false)]
	[InlineData(1, "SteeringWheel", false)]
	[InlineData(3, "", true)]
	public void ObjectiveOkStartsTheGameWithTheChosenControls(int? controls, string shown, bool tilt) {
		if (controls != null) PlayerPrefs.SetInt("Controls", controls.Value);
		GameplayScript game = Play();
		Assert.Equal(shown, string.Join(" ", game.GameButtons.Where(b => b.activeSelf).Select(b => b.name)));
		Assert.Equal(tilt, Object.FindObjectOfType<VehicleStandardInput>().tiltSteering);
		Assert.True(GameplayScript.isGameStarted && Time.timeScale == 1 && GameObject.Find("ObjectiveDialog") == null);
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 1)]
	public void OnlyModeOneRemovesTheStuntCheckpoints(int mode, int left) {
		PlayerPrefs.SetInt("SelectedMode", mode);
		Play();
		Assert.Equal(left, Object.FindObjectsOfType<StuntFailScript>().Length);
	}

	[Fact]
	public void TimerCountsDownAndFailsTheLevelAtZero() {
		GameplayScript game = Play(71);
		Engine.Tick(0.5f);
		Assert.Equal("1 : 10", game.TimeText.text);
		Engine.Tick(1, 71);
		Assert.Equal("0 : 00", game.TimeText.text);
		Assert.False(game.failimage.activeSelf);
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
		Assert.Equal("1", game.RewardText.text);
		Assert.Equal(11, PlayerPrefs.GetInt("coins"));
		Assert.Equal(levelsOpenAfter, PlayerPrefs.GetInt("totalLevels2"));
		Assert.True(game.compimage.activeSelf && !Playing("GPSound") && Playing("LevelCompleteSound"));
		Engine.Tick(1, 5);
		Assert.True(game.GameCompleteDialog.activeSelf && Time.timeScale == 0);
	}

	[Fact]
	public void PauseStopsTimeAndAsksForAnInterstitialOnEvenCalls() {
		GameplayScript game = Play();
		int[] asked = Enumerable.Range(0, 3).Select(n => { game.pausebuttonclicked(); return Interstitials(); }).ToArray();
		Assert.Equal(new[] { 1, 1, 2 }, asked);
		Assert.Equal(3, PlayerPrefs.GetInt("AdCallNo"));
		Assert.True(game.pausedialouge.activeSelf && Time.timeScale == 0);
	}

	[Fact]
	public void NitroPushesTheBusForwardWhileHeld() {
		GameplayScript game = Play();
		Rigidbody bus = Bus(0).GetComponent<Rigidbody>();
		game.NitroButtonClickedDown();
		Engine.Tick(0.1f, 2);
		Assert.True(bus.velocity.z > 0 && game.nitrobuttonsound.isPlaying);
		game.NitroButtonClickedUp();
		Vector3 velocity = bus.velocity;
		Engine.Tick(0.1f, 2);
		Assert.Equal(velocity, bus.velocity);
		Assert.False(game.nitrobuttonsound.isPlaying);
	}

	[Theory]
	[InlineData(3, "Stunt-Level4")]
	[InlineData(10, "MainMenu")]
	public void NextLoadsTheFollowingLevelUpToTheTenth(int level, string next) {
		PlayerPrefs.SetInt("CurrentLevel2", level);
		Play().GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void FailRestartsTheLevelAndBothDialogsGoHome() {
		Application.loadedLevel = 5;
		Play().GameFailDialog.GetComponent<GameFailScript>().RestartButtonClicked();
		Assert.Equal("5", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Play().GameFailDialog.GetComponent<GameFailScript>().HomeButtonClicked();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Application.LoadLevel("5");
		Play().GameCompleteDialog.GetComponent<GameCompleteScript>().HomeButtonClicked();
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ParkingParksTheBusesAndTheBoardingPassengerCompletesTheLevelOnce() {
		GameplayScript game = Play();
		FinalPositionScript final = Object.FindObjectOfType<FinalPositionScript>();
		final.gameObject.SendMessage("OnTriggerEnter", Bus(0));
		Engine.Tick(0.1f, 5);
		final.gameObject.SendMessage("OnTriggerExit", Bus(1));
		Assert.Equal(0.5f, final.parkingImage.fillAmount, 3);
		final.gameObject.SendMessage("OnTriggerExit", Bus(0));
		final.gameObject.SendMessage("OnTriggerEnter", Bus(1));
		Assert.True(final.parkingImage.fillAmount == 0 && !final.parkingImage.gameObject.activeSelf);
		final.gameObject.SendMessage("OnTriggerEnter", Bus(0));
		Engine.Tick(0.1f, 15);
		for (int i = 0; i < 4; i++) {
			Assert.Equal(new Vector3(50, 1, 80), Bus(i).transform.position);
			Assert.Equal(final.transform.rotation, Bus(i).transform.rotation);
			Assert.True(Bus(i).GetComponent<Rigidbody>().isKinematic);
		}
		Assert.True(final.ParkingCamera.activeSelf && !final.MainCamera.activeSelf && GameObject.Find("arrow") == null);
		GameObject passenger = final.Characters.transform.GetChild(0).gameObject;
		Assert.False(final.Characters.activeSelf);
		Engine.Tick(0.1f, 15);
		Assert.True(passenger.activeInHierarchy && passenger.GetComponent<SWS.splineMove>().enabled && passenger.GetComponent<Animator>().GetBool("walk"));
		passenger.SendMessage("OnTriggerEnter", Bus(0));
		Assert.False(passenger.activeSelf);
		Engine.Tick(0.1f, 100);
		Assert.True(game.GameCompleteDialog.activeSelf && Interstitials() == 1);
	}

	[Fact]
	public void ACoinCountsOnceForThePlayerAndDisappears() {
		CoinsCollectionScript.i = 5;
		Play();
		Assert.Equal(0, CoinsCollectionScript.i);
		GameObject coin = GameObject.Find("Coin");
		coin.SendMessage("OnTriggerEnter", Bus(1));
		Assert.Equal(0, CoinsCollectionScript.i);
		coin.SendMessage("OnTriggerEnter", Bus(0));
		Assert.Equal(1, CoinsCollectionScript.i);
		Assert.Null(GameObject.Find("Coin"));
	}

	[Fact]
	public void ThePlayerTouchingACheckpointFailsTheLevel() {
		GameplayScript game = Play();
		GameObject.Find("Checkpoint").SendMessage("OnTriggerEnter", Bus(1));
		Assert.False(game.failimage.activeSelf);
		GameObject.Find("Checkpoint").SendMessage("OnTriggerEnter", Bus(0));
		Assert.True(game.failimage.activeSelf && GameplayScript.isGameComplete);
	}
}
