/*
 * Builds the object trees the game scripts expect to find, in place of scenes saved in the editor.
 * Every new GameObject joins Engine.scene at once, and GameObject.Find and FindObjectOfType return
 * the first active match. So each builder expects an empty scene, and any name the scripts look up
 * must be unique in it. Components are added before their fields are wired, so Awake sees unwired
 * fields. Start only runs at the caller's first Engine.Tick, after the builder has returned.
 * ExitCar reuses Level and then looks up the level's objects by name.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;

// The scenes as the Unity editor lays them out for the scripts: the named objects they find and their wired fields.
public static class Scenes {
	/// <summary>
	/// Objects made inactive here, and children of an inactive parent, are skipped by Find,
	/// FindObjectOfType and the frame loop until something activates them.
	/// </summary>
	public static GameObject Add(string name, GameObject parent = null, bool active = true) {
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.parent = parent.transform;
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// AddComponent runs the component's Awake before the caller can set any of its fields.
	/// </summary>
	public static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
		return Add(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Every scene gets the click sound and the ad object; the tests read interstitialsAsked from
	/// the ad object.
	/// </summary>
	static void Common() {
		Add<AudioSource>("buttonclick");
		Add<GoogleMobileAdsDemoScript>("GoogleAds");
	}

	public static MainMenuScriptNew MainMenu() {
		Common();
		MainMenuScriptNew menu = Add<MainMenuScriptNew>("MainMenu");
		menu.MainMenuButtons = Add("MainMenuButtons");
		menu.RateUsDialog = Add("RateUsDialog");
		menu.ExitDialog = Add("ExitDialog");
		menu.SettingDialouge = Add("SettingDialouge", null, false);
		// The slideshow sits on the menu's own object, so GetComponent on the menu finds it.
		MainMenuAnimationScript slides = menu.gameObject.AddComponent<MainMenuAnimationScript>();
		slides.img1 = Add("img1");
		slides.img2 = Add("img2");
		slides.img3 = Add("img3");
		slides.img4 = Add("img4");
		return menu;
	}

	public static LevelSelectionScript LevelSelection() {
		Common();
		Add<Image>("Loading").enabled = false;
		GameObject locks = Add("Locks");
		// Children keep their add order, so GetChild(i) is Lock(i+1); with three levels open, the
		// menu test expects children 3 to 9 to be active.
		for (int i = 1; i <= 10; i++) Add("Lock" + i, locks);
		Add<LevelSelectionScriptScroll>("LevelSelectionScroll");
		return Add<LevelSelectionScript>("LevelSelection");
	}

	// Cars: the player's bus first (tag Player), then three more; FinalPosition: the parking spot with its arrow and passenger
	public static GameplayScript Level(float levelTime = 120) {
		Common();
		Add<AudioSource>("GPSound").Play();
		Add<AudioSource>("LevelCompleteSound");
		Add<AudioSource>("LevelFailsound");
		GameObject cars = Add("Cars");
		for (int i = 1; i <= 4; i++) {
			Rigidbody bus = Add<Rigidbody>("Bus" + i, cars);
			bus.gameObject.AddComponent<Collider>();
			// The buses stand at x = 4, 8, 12 and 16. The parking test expects all four to end at
			// (50, 1, 80): the spot's x and z, at the buses' own height.
			bus.transform.position = new Vector3(i * 4, 1, 0);
		}
		GameObject player = cars.transform.GetChild(0).gameObject;
		player.tag = "Player";
		player.AddComponent<VehicleNitro>();
		player.AddComponent<VehicleStandardInput>();
		GameObject camera = Add("MainCamera");
		camera.AddComponent<VehicleCameraController>().target = player.transform;

		GameplayScript game = Add<GameplayScript>("GameplayManager");
		// The time is in seconds: a 71-second level shows "1 : 10" in the gameplay test after half
		// a second.
		game.LevelTime = levelTime;
		game.GameButtons = new GameObject[] { Add("LeftButton"), Add("RightButton"), Add("SteeringWheel") };
		game.TimeText = Add<Text>("TimeText");
		game.RewardText = Add<Text>("RewardText");
		game.GameCompleteDialog = Add<GameCompleteScript>("GameCompleteDialog", null, false).gameObject;
		game.GameFailDialog = Add<GameFailScript>("GameFailDialog", null, false).gameObject;
		game.pausedialouge = Add("PauseDialog", null, false);
		game.nitrobuttonsound = Add<AudioSource>("NitroSound");
		game.compimage = Add("CompleteImage", null, false);
		game.failimage = Add("FailImage", null, false);
		game.pleasewaitimage = Add("PleaseWait", null, false);
		game.gameObject.AddComponent<ObjectiveDialogScript>().ObjectiveDialog = Add("ObjectiveDialog");

		FinalPositionScript final = Add<FinalPositionScript>("FinalPosition");
		final.transform.position = new Vector3(50, 0, 80);
		// This is a quarter turn about y. Transform.forward gets x = 2·0.7071·0.7071 ≈ 1 and z = 1
		// − 2·0.7071² ≈ 0, so the spot faces +x.
		final.transform.rotation = new Quaternion(0, 0.7071068f, 0, 0.7071068f);
		final.Buses = new GameObject[4];
		final.MainCamera = camera;
		final.ParkingCamera = Add("ParkingCamera", null, false);
		final.parkingImage = Add<Image>("ParkingImage", null, false);
		final.parkingImage.fillAmount = 0;
		Add("arrow", final.gameObject);
		// Characters starts inactive, so the passenger stays hidden until parking activates it, as
		// the parking test checks.
		final.Characters = Add("Characters", final.gameObject, false);
		GameObject passenger = Add<PassengerScript>("Passenger", final.Characters).gameObject;
		passenger.AddComponent<SWS.splineMove>().enabled = false;
		passenger.AddComponent<Animator>();

		Add<CoinsCollectionScript>("Coin");
		Add<StuntFailScript>("Checkpoint");
		Effects();
		return game;
	}

	// a level with the driver who can leave the bus, the traffic police's ticket spot and the dance
	public static ExitCarScript ExitCar() {
		// ExitCar builds the whole level first; the Finds below then pick up that level's Cars and
		// GPSound.
		Level();
		ExitCarScript exit = Add<ExitCarScript>("ExitCar");
		exit.playerPos1 = DriverPosition(1);
		exit.playerPos2 = DriverPosition(2);
		exit.playerPos3 = DriverPosition(3);
		exit.playerPos4 = DriverPosition(4);
		// The driver is tagged Player, so the trigger scripts' tag checks accept its collider.
		exit.player = Add<Collider>("Driver", null, false).gameObject;
		exit.player.tag = "Player";
		exit.playerCom = exit.player;
		exit.joystick = exit.MyJoystick = Add("Joystick", null, false);
		Transform cars = GameObject.Find("Cars").transform;
		// carKinematic1 to carKinematic4 are the rigidbodies of Bus1 to Bus4, in order.
		exit.carKinematic1 = cars.GetChild(0).GetComponent<Rigidbody>();
		exit.carKinematic2 = cars.GetChild(1).GetComponent<Rigidbody>();
		exit.carKinematic3 = cars.GetChild(2).GetComponent<Rigidbody>();
		exit.carKinematic4 = cars.GetChild(3).GetComponent<Rigidbody>();
		exit.exitCarButton = Add("ExitCarButton");
		exit.speedmeter = Add("Speedmeter");
		exit.PlayerAnimator = Add("PlayerAnimator");
		exit.PlayerAnimator.transform.position = new Vector3(30, 0, 40);
		Add("Harry", exit.PlayerAnimator);
		exit.FakePoliceMan = Add("FakePoliceMan", null, false);
		exit.GPsound = GameObject.Find("GPSound").GetComponent<AudioSource>();
		exit.Dancesound = Add<AudioSource>("DanceSound");
		exit.Dancesound.enabled = false;
		exit.DanceDialog = Add("DanceDialog", null, false);
		Add<ChallanPositionScript>("ChallanPosition").DialougeBox = Add("ChallanDialog", null, false);
		return exit;
	}

	// beside bus i
	static Transform DriverPosition(int i) {
		Transform position = Add("PlayerPos" + i).transform;
		// Each position is two units to the right of bus i: i = 1 gives (6, 0, 0), beside Bus1 at
		// x = 4.
		position.position = new Vector3(i * 4 + 2, 0, 0);
		return position;
	}

	// the nitro flame and the police car's lights
	public static void Effects() {
		FlameAnimation flame = Add<FlameAnimation>("NitroFlame");
		flame.Flame = Add<Image>("Flame");
		flame.Flame.enabled = false;
		flame.flame1 = new Sprite { name = "flame1" };
		flame.flame2 = new Sprite { name = "flame2" };
		flame.flame3 = new Sprite { name = "flame3" };
		flame.flame4 = new Sprite { name = "flame4" };
		LensFlayerHandlerScript lights = Add<LensFlayerHandlerScript>("PoliceCar");
		lights.car1BL = Add<LensFlare>("BlueLight");
		lights.car1RL = Add<LensFlare>("RedLight");
		lights.car1BL.enabled = lights.car1RL.enabled = false;
	}
}
