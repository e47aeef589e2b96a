/*
 * Plays a scripted run through the game's scripts and prints one "== step: result" line after each
 * step, so the output reads top to bottom. Engine.Reset first empties the scene, timers and
 * PlayerPrefs. Each Scenes builder then adds its objects. Any Application.LoadLevel empties the
 * scene again, so the next builder must come after that call. Begin and Complete bracket a level:
 * Begin runs the first frame and confirms the objective, and Complete lets the level run on before
 * reporting the saved rewards.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// The start: does Unity's part for the scripts on the engine stand-in (lays out each scene, runs frames, clicks
// buttons, delivers trigger contacts) and plays a parking level from the main menu, or with "stunt" the exit-car scene.
Engine.Reset();
if (args.Length > 0 && args[0] == "stunt") {
	PlayerPrefs.SetInt("SelectedMode", 1); // the player's earlier choices
	PlayerPrefs.SetInt("SelectedBus", 2);
	ExitCarScript exit = Scenes.ExitCar();
	// Scenes.ExitCar builds the level inside itself, so the level's GameplayScript is found here
	// rather than returned.
	GameplayScript game = Begin(Object.FindObjectOfType<GameplayScript>());
	exit.ExitCarClicked();
	Say("exit car", "driver at " + exit.player.transform.position + ", camera on " + Object.FindObjectOfType<EVP.VehicleCameraController>().target.name);
	// This plays the part of the physics contact: the driver's collider carries the Player tag
	// that ChallanPositionScript checks.
	GameObject.Find("ChallanPosition").SendMessage("OnTriggerEnter", exit.player.GetComponent<Collider>());
	Say("ticket position", "ticket dialog " + GameObject.Find("ChallanDialog").activeSelf);
	exit.OkButtonclicked();
	// Eleven 0.1 s frames give 1.1 s of scaled time to any pending Invokes and waits.
	Engine.Tick(0.1f, 11);
	Say("ticket OK", "game sound " + exit.GPsound.enabled + ", dance dialog " + exit.DanceDialog.activeSelf);
	exit.DanceDialogYesButtonClicked();
	Engine.Tick(0.1f, 11);
	Say("dance", "dance sound " + exit.Dancesound.enabled + ", fake policeman " + exit.FakePoliceMan.activeSelf);
	Complete(game);
} else {
	MainMenuScriptNew menu = Scenes.MainMenu();
	Engine.Tick(0.1f);
	Say("main menu", "buttons " + menu.MainMenuButtons.activeSelf + ", rate dialog " + menu.RateUsDialog.activeSelf);
	menu.PlayButtonClicked();
	Say("play", "loads " + Application.loadedLevelName);
	PlayerPrefs.SetInt("SelectedMode", 2);
	LevelSelectionScript selection = Scenes.LevelSelection();
	Engine.Tick(0.1f);
	Transform locks = GameObject.Find("Locks").transform;
	Say("level selection", Enumerable.Range(0, 10).Count(i => locks.GetChild(i).gameObject.activeSelf) + " of 10 locked");
	selection.LevelButtonClicked(0);
	Say("level 1", "current level " + PlayerPrefs.GetInt("CurrentLevel2") + ", loads " + Application.loadedLevelName);
	GameplayScript game = Begin(Scenes.Level());
	// Child 0 of Cars is the Player-tagged bus, so the tag checks in the trigger scripts accept
	// it.
	Collider bus = GameObject.Find("Cars").transform.GetChild(0).GetComponent<Collider>();
	GameObject.Find("Coin").SendMessage("OnTriggerEnter", bus);
	Say("coin", CoinsCollectionScript.collectedCoins + " collected");
	FinalPositionScript final = Object.FindObjectOfType<FinalPositionScript>();
	final.gameObject.SendMessage("OnTriggerEnter", bus);
	Engine.Tick(0.1f, 5);
	Say("parking zone", "parking image " + final.parkingImage.fillAmount.ToString("0.0"));
	Engine.Tick(0.1f, 7);
	Say("parked", "bus at " + bus.transform.position + ", parking camera " + final.ParkingCamera.activeSelf);
	Engine.Tick(0.1f, 16);
	GameObject passenger = final.Characters.transform.GetChild(0).gameObject;
	Say("door open", "passenger walks " + passenger.GetComponent<Animator>().GetBool("walk"));
	// PassengerScript counts the passenger as boarded and hides it.
	passenger.SendMessage("OnTriggerEnter", bus);
	Complete(game);
	game.GameCompleteDialog.GetComponent<GameCompleteScript>().NextButtonClicked();
	Say("next", "loads " + Application.loadedLevelName);
}

void Say(string step, string result) { Console.WriteLine("== " + step + ": " + result); }

GameplayScript Begin(GameplayScript game) {
	Engine.Tick(0.1f);
	Say("level start", "time scale " + Time.timeScale);
	Object.FindObjectOfType<ObjectiveDialogScript>().OkButtonClicked();
	Engine.Tick(1);
	Say("objective OK", game.GameButtons.Count(b => b.activeSelf) + " game buttons, timer " + game.TimeText.text);
	return game;
}

// 250 frames of 0.1 s make 25 s of scaled time, but while Time.timeScale is 0 these frames add no
// time at all.
void Complete(GameplayScript game) {
	Engine.Tick(0.1f, 250);
	Say("level complete", "dialog " + game.GameCompleteDialog.activeSelf + ", reward " + game.RewardText.text + ", coins " + PlayerPrefs.GetInt("coins")
		+ ", levels open " + PlayerPrefs.GetInt("totalLevels" + PlayerPrefs.GetInt("SelectedMode")));
}
