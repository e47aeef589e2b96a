using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: does Unity's part for the scripts on the engine stand-in (lays out each scene, runs frames, clicks
// buttons, delivers trigger contacts) and plays through a parking level, or with "stunt" the exit-car scene.
Engine.Reset();
if (args.Length > 0 && args[0] == "stunt") Stunt(); else Parking();

void Say(string step, string result) { Console.WriteLine("== " + step + ": " + result); }

GameplayScript StartLevel(GameplayScript game) {
	Engine.Tick(0.1f);
	Say("level start", "time scale " + Time.timeScale + ", game buttons shown " + game.GameButtons.Count(b => b.activeSelf));
	Object.FindObjectOfType<ObjectiveDialogScript>().OkButtonClicked();
	Engine.Tick(1);
	Say("objective OK", "time scale " + Time.timeScale + ", game buttons shown " + game.GameButtons.Count(b => b.activeSelf) + ", timer " + game.TimeText.text);
	return game;
}

void Complete(GameplayScript game) {
	Engine.Tick(0.1f, 50);
	Say("level complete", "dialog " + game.GameCompleteDialog.activeSelf + ", reward " + game.RewardText.text + ", coins " + PlayerPrefs.GetInt("coins")
		+ ", levels open " + PlayerPrefs.GetInt("totalLevels" + PlayerPrefs.GetInt("SelectedMode")));
}

void Parking() {
	MainMenuScriptNew menu = Scenes.MainMenu();
	Engine.Tick(0.1f);
	Say("main menu", "buttons shown " + menu.MainMenuButtons.activeSelf + ", rate dialog " + menu.RateUsDialog.activeSelf);
	menu.PlayButtonClicked();
	Say("play", "loads " + Application.loadedLevelName);

	PlayerPrefs.SetInt("SelectedMode", 2); // chosen on ModeSelection
	LevelSelectionScript selection = Scenes.LevelSelection();
	Engine.Tick(0.1f);
	Transform locks = GameObject.Find("Locks").transform;
	Say("level selection", "locked " + Enumerable.Range(0, 10).Count(i => locks.GetChild(i).gameObject.activeSelf) + " of 10");
	selection.LevelButtonClicked(0);
	Say("choose level 1", "current level " + PlayerPrefs.GetInt("CurrentLevel2") + ", loads " + Application.loadedLevelName);

	GameplayScript game = StartLevel(Scenes.Level());
	Collider bus = GameObject.Find("Cars").transform.GetChild(0).GetComponent<Collider>();
	GameObject.Find("Coin").SendMessage("OnTriggerEnter", bus);
	Say("coin", "collected " + CoinsCollectionScript.i);
	FinalPositionScript final = Object.FindObjectOfType<FinalPositionScript>();
	final.gameObject.SendMessage("OnTriggerEnter", bus);
	Engine.Tick(0.1f, 5);
	Say("in the parking zone", "parking image " + final.parkingImage.fillAmount.ToString("0.0"));
	Engine.Tick(0.1f, 7);
	Say("parked", "bus at " + bus.transform.position + ", kinematic " + bus.GetComponent<Rigidbody>().isKinematic + ", parking camera " + final.ParkingCamera.activeSelf);
	Engine.Tick(0.1f, 16);
	GameObject passenger = final.Characters.transform.GetChild(0).gameObject;
	Say("door open", "passenger walks " + passenger.GetComponent<Animator>().GetBool("walk"));
	passenger.SendMessage("OnTriggerEnter", bus);
	Say("passenger boards", "passengers " + FinalPositionScript.PassengerCount);
	Complete(game);
	game.GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
	Say("next", "loads " + Application.loadedLevelName);
}

void Stunt() {
	PlayerPrefs.SetInt("SelectedMode", 1);
	PlayerPrefs.SetInt("SelectedBus", 2); // chosen on BusSelection
	ExitCarScript exit = Scenes.ExitCar();
	GameplayScript game = StartLevel(Object.FindObjectOfType<GameplayScript>());
	exit.ExitCarClicked();
	Say("exit car", "driver at " + exit.player.transform.position + ", camera follows " + Object.FindObjectOfType<EVP.VehicleCameraController>().target.name);
	GameObject.Find("ChallanPosition").SendMessage("OnTriggerEnter", exit.player.GetComponent<Collider>());
	Say("ticket position", "ticket dialog " + GameObject.Find("ChallanDialog").activeSelf);
	exit.OkButtonclicked();
	Engine.Tick(0.1f, 11);
	Say("ticket OK", "game sound " + exit.GPsound.enabled + ", dance dialog " + exit.DanceDialog.activeSelf);
	exit.DanceDialogYesButtonClicked();
	Engine.Tick(0.1f, 11);
	Say("dance", "dance sound " + exit.Dancesound.enabled + ", fake policeman " + exit.FakePoliceMan.activeSelf);
	Engine.Tick(1, 16);
	Say("still dancing", "complete " + GameplayScript.isGameComplete);
	Complete(game);
}
