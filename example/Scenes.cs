// The game's scenes, built in code as their scene files would build them, and registered with
// the engine stand-in by name. The example and the tests load them through the game's own code.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {
	public static CarSelectionManager Garage;
	public static GeneralEndOfRaceCS Race;
	public static Slider Health;
	public static GameObject Wall, HealthItem, HealthItem2, JumpPad, Jump2Pad;
	public static GameOver Over;
	public static GenRoads Road;
	public static RoatateCamera MouseLook;
	public static BoatController Boat;
	public static Floater Crate;

	public static void Register() {
		Host.scenes["Garage"] = BuildGarage;
		Host.scenes["Highway"] = BuildHighway;
		Host.scenes["GameOver"] = () => Over = Make("GameOver", Music()).AddComponent<GameOver>();
		Host.scenes["Loading"] = () => Make("Loading").AddComponent<Loading>();
		Host.scenes["MainMenu"] = BuildMainMenu;
		Host.scenes["Harbour"] = BuildHarbour;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged") {
		var made = new GameObject(name) { tag = tag };
		made.transform.parent = parent?.transform;
		made.SetActive(active);
		return made;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component {
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>The Music object that every screen finds by tag; child 0 plays the button sound.</summary>
	static GameObject Music() {
		var music = Make("Music", tag: "Music");
		Add<AudioSource>("ButtonSound", music);
		return music;
	}

	static Slider Bar(string name, float max, float value) {
		var bar = Add<Slider>(name);
		bar.maxValue = max;
		bar.value = value;
		return bar;
	}

	static GameObject Panel(string name) {
		var panel = Make(name, active: false);
		panel.AddComponent<Animator>();
		return panel;
	}

	static void BuildGarage() {
		Music();
		Add<Camera>("Main Camera").tag = "MainCamera";
		var cars = new GameObject[10];
		for (int i = 0; i < cars.Length; i++) {
			cars[i] = Make("Car" + (i + 1), active: false);
			Add<Renderer>("Body", cars[i]);
			cars[i].AddComponent<CarRotate>();
		}
		Garage = Make("CarSelectionManager").AddComponent<CarSelectionManager>();
		Garage.objects = cars;
		Garage.SpeedSlider = Bar("SpeedSlider", 1, 0);
		Garage.AccelerationSlider = Bar("AccelerationSlider", 1, 0);
		Garage.HandlingSlider = Bar("HandlingSlider", 1, 0);
		Garage.PriceBar = Make("PriceBar");
		Garage.PriceTagText = Add<Text>("PriceTag", Garage.PriceBar);
		Garage.AvailableBar = Make("AvailableBar");
		Garage.AvailableText = Make("AvailableText", Garage.AvailableBar);
		Garage.AvailableCashTagText = Add<Text>("Coins", Garage.AvailableBar);
		Garage.UnlockUi = Make("UnlockDialog", active: false);
		Garage.OutOfCashUI = Make("OutOfCashDialog", active: false);
		Garage.AdSkippedUi = Make("AdSkippedDialog", active: false);
		Garage.AdfailedUI = Make("AdFailedDialog", active: false);
		Garage.WatchAdDialog = Make("WatchAdDialog", active: false);
		Garage.SelectBtn = Make("SelectButton");
		Garage.UnlockButton = Make("UnlockButton");
		Garage.BackButtonSelection = Make("BackButton");
		Garage.FadeAnim = Add<Animator>("Fade");
		Garage.ColorPicker = Panel("ColorPanel");
		Garage.RaceTypeUI = Panel("RaceTypePanel");
	}

	static void BuildHighway() {
		Music();
		Health = Bar("HealthBar", 500, 500);
		var hud = Make("HUD");
		var lapDetails = Add<GUIText>("LapDetails", hud);
		var laps = Make("LapCounter").AddComponent<LapCounter>();
		Race = Make("RaceManager").AddComponent<GeneralEndOfRaceCS>();
		laps.RaceManager = Race.gameObject;
		laps.LapDetails = Race.LapDetails = lapDetails;
		Race.LapText = Add<Text>("LapText", hud);
		Race.PositionText = Add<Text>("PositionText", hud);
		Race.CountDownText = Add<Text>("CountDownText", hud);
		Race.MainImage = Add<Image>("EngineButton", hud);
		Race.MainImageLight = Add<Image>("LightsButton", hud);
		Race.MainTiltImage = Add<Image>("TiltButton", hud);
		Race.EngineOn = new Sprite("EngineOn");
		Race.EngineOff = new Sprite("EngineOff");
		Race.LightOn = new Sprite("LightOn");
		Race.LightOff = new Sprite("LightOff");
		Race.TiltImage = new Sprite("Tilt");
		Race.ButtonsControls = new Sprite("Buttons");
		Race.StartCam = Add<Camera>("StartCamera");
		Race.CarCam = Add<Camera>("CarCamera");
		Race.CarCam.tag = "MainCamera";
		Race.SaveUI = Make("ReviveDialog", active: false);
		Race.PausedDialog = Make("PausedDialog", active: false);
		Race.RaceFinishedDetailsObj = Make("FinishedDialog", active: false);
		Race.NextButton = Make("NextButton", Race.RaceFinishedDetailsObj);
		Race.Ranks = new GameObject[6];
		for (int i = 0; i < Race.Ranks.Length; i++) {
			var row = Race.Ranks[i] = Make("Rank" + (i + 1), Race.RaceFinishedDetailsObj, false);
			Add<Text>("Place", row).text = (i + 1).ToString();
			Add<Text>("Name", row);
			Make("Time", row);
			Make("KnockedOut", row, false);
		}
		Race.BgMusic = Add<AudioSource>("BgMusic");
		Race.BGMusic1 = new AudioClip("Track1");
		Race.BGMusic2 = new AudioClip("Track2");
		Race.BGMusic3 = new AudioClip("Track3");
		// Lanes along z: the player at x 0, the opponents to its right, the pickups to its left
		// and the crash barrier beyond them.
		Race.PlayerCars = new GameObject[10];
		for (int i = 0; i < Race.PlayerCars.Length; i++) {
			var car = Race.PlayerCars[i] = Car("Car" + (i + 1), new Vector3(0, 0, -10), "Player");
			var body = Make("Body", car);
			Add<Renderer>("Mesh", body);
			foreach (string part in new[] { "Wheels", "Lights", "Exhaust", "Smoke", "Fire" }) Make(part, car, false);
			car.GetComponent<RCCCarControllerV2>().HealthBar = Health;
			car.AddComponent<CarDetectionScript>();
		}
		Race.Opponents = laps.Opponents = new GameObject[5];
		for (int i = 0; i < Race.Opponents.Length; i++) {
			Race.Opponents[i] = Car("Opponent" + (i + 1), new Vector3(3 * (i + 1), 0, -2 * i), "Untagged");
		}
		HealthItem = Pickup("HealthItem", "Health", 100);
		HealthItem2 = Pickup("HealthItem2", "Health", 150);
		JumpPad = Pickup("JumpPad", "Jump", 200);
		Jump2Pad = Pickup("Jump2Pad", "Jump2", 300);
		Wall = Make("Barrier");
		Wall.transform.position = new Vector3(-10, 0, 500);
		Wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 2000);
	}

	static GameObject Car(string name, Vector3 position, string tag) {
		var car = Make(name, active: false, tag: tag);
		car.transform.position = position;
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<BoxCollider>().size = new Vector3(2, 1.5f, 4);
		car.AddComponent<RCCCarControllerV2>();
		return car;
	}

	static GameObject Pickup(string name, string tag, float z) {
		var item = Make(name, tag: tag);
		item.transform.position = new Vector3(-5, 0, z);
		var box = item.AddComponent<BoxCollider>();
		box.size = new Vector3(2, 2, 2);
		box.isTrigger = true;
		return item;
	}

	static void BuildMainMenu() {
		Music();
		Road = Make("Road").AddComponent<GenRoads>();
		Road.RoadPieces = new[] { Make("RoadPiece1"), Make("RoadPiece2") };
		Road.RoadPieces[1].transform.position = new Vector3(0, 0, 100);
		MouseLook = Add<Camera>("Main Camera").gameObject.AddComponent<RoatateCamera>();
		MouseLook.tag = "MainCamera";
	}

	/// <summary>A pool whose top is the water line at y 0, a boat dropped above it and a crate held under it.</summary>
	static void BuildHarbour() {
		var pool = Make("Pool");
		pool.transform.position = new Vector3(0, -5, 0);
		pool.AddComponent<WaterSurface>().GetComponent<BoxCollider>().size = new Vector3(2000, 10, 2000);
		var boat = Make("Boat");
		boat.transform.position = new Vector3(0, 4, 0);
		boat.AddComponent<BoxCollider>().size = new Vector3(3, 3, 6);
		Boat = boat.AddComponent<BoatController>();
		Boat.engineSound = new AudioClip("Engine");
		Boat.engineSpume = Add<ParticleEmitter>("Spume", boat).transform;
		Boat.engineSpume.localPosition = new Vector3(0, -1.5f, -3);
		Crate = Make("Crate").AddComponent<Floater>();
		Crate.transform.position = new Vector3(20, -1.5f, 0);
		Crate.gameObject.AddComponent<Rigidbody>().mass = 0.5f;
		Crate.floatHeight = 2;
		Crate.bounceDamp = 0.1f;
	}
}
