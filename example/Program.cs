// Plays the engine's part for the game's scripts: loads the scenes built in Scenes.cs, steps
// frames, taps buttons and prints what the screen shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

Scenes.Register();
UnityEngine.Random.InitState(7);

Console.WriteLine("== Garage");
PlayerPrefs.SetInt("UserCoins", 2480);
Host.LoadScene("Garage");
Host.Frame();
var garage = Scenes.Garage;
ShowGarage("open");
garage.NextCar(); Host.Run(1.3f); ShowGarage("Next");
garage.NextCar(); Host.Run(1.3f); ShowGarage("Next");
garage.PreviousCar(); Host.Run(1.3f); ShowGarage("Previous");
garage.UnlockButtonSelection(); ShowGarage("Unlock");
garage.NoThanksOutofCash();
garage.FreeCash(); Host.Frame(); ShowGarage("FreeCash");
garage.UnlockButtonSelection(); ShowGarage("Unlock");
garage.UnlockButtonDialogue(); Host.Frame(); ShowGarage("confirm");
garage.PaintCar("Blue"); Host.Run(1); ShowGarage("PaintCar(Blue), 1 s later");
garage.Select();
Console.WriteLine($"Select: race-type panel {(garage.RaceTypeUI.activeSelf ? "open" : "closed")}");
garage.SelectCar("KnockOut");
Console.WriteLine($"SelectCar(KnockOut): SelectedCar {PlayerPrefs.GetInt("SelectedCar")}, RaceType {PlayerPrefs.GetInt("RaceType")}, "
	+ $"CurrentLevel {PlayerPrefs.GetInt("CurrentLevel")}, Level {PlayerPrefs.GetString("Level")}");
Host.Frame(); Console.WriteLine($"scene: {Scene()}");
Host.Frame(); Console.WriteLine($"scene: {Scene()}");

Console.WriteLine("== Race, knockout round 1");
var race = Scenes.Race;
Host.Frame();
var player = race.PlayerCars[PlayerPrefs.GetInt("SelectedCar")];
Console.WriteLine($"car {player.name} in {Paint(player.transform.GetChild(0).GetChild(0).GetComponent<Renderer>())}, "
	+ $"music {race.BgMusic.clip} playing {race.BgMusic.isPlaying}, opponents held {race.Opponents.All(o => !o.GetComponent<RCCCarControllerV2>().canControl)}");
Host.Run(0.5f);
for (int i = 0; i < 5; i++) {
	Host.Run(1);
	Console.WriteLine($"countdown \"{race.CountDownText.text}\", camera {Camera.main?.name ?? "StartCamera"}");
}
race.StartOrOffEngine(); race.LightsButton(); Host.Frame();
Console.WriteLine($"engine and lights tapped: icons {race.MainImage.sprite}, {race.MainImageLight.sprite}");
Drive(4, 50, 100, 110, 120, 130, 140);
ShowRace("player behind");
Drive(6, 600, 500, 510, 520, 530, 540);
ShowRace("player ahead");
Crash(60);
Host.Run(0.6f);
ShowRace("crash");
race.SaveMeYes(); Host.Frame();
ShowRace("SaveMeYes");
race.Paused(); Host.Run(0.6f);
Console.WriteLine($"Paused: timeScale {Time.timeScale}"); race.Continue();
Console.WriteLine($"Continue: timeScale {Time.timeScale}");
Drive(5, 1050, 1200, 1000, 800, 1150, 980);
Console.WriteLine($"finished, Next {(race.NextButton.activeSelf ? "shown" : "hidden")}:");
foreach (var row in race.Ranks.Where(r => r.activeSelf)) {
	Console.WriteLine($"  {row.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text}. {row.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text}"
		+ (row.transform.GetChild(3).gameObject.activeSelf ? "  knocked out" : ""));
}
race.Next();
Host.Run(0.1f);

Console.WriteLine($"== Race, knockout round {PlayerPrefs.GetInt("CurrentLevel")}");
race = Scenes.Race;
player = race.PlayerCars[PlayerPrefs.GetInt("SelectedCar")];
Console.WriteLine($"scene {Scene()}: opponents {string.Join(", ", race.Opponents.Where(o => o.activeSelf).Select(o => o.name))}, position {race.PositionText.text}");
Host.Run(5);
Crash(25); ShowCar("crash at 25 m/s");
Crash(20); ShowCar("crash at 20 m/s");
Through(Scenes.HealthItem); ShowCar($"Health pickup, item shown {Scenes.HealthItem.activeSelf}");
Host.Run(4); Console.WriteLine($"4 s later: item shown {Scenes.HealthItem.activeSelf}");
Through(Scenes.JumpPad); Console.WriteLine($"Jump: timeScale {Time.timeScale}");
Host.Run(3.6f); Console.WriteLine($"3.6 s later: timeScale {Time.timeScale}");
Through(Scenes.Jump2Pad); Crash(30); ShowCar("Jump2, then a crash at 30 m/s");
Host.Run(3); Crash(60); Host.Run(0.6f); ShowCar("3 s later, a crash at 60 m/s");
race.SaveMeNo();
Host.Frame(); Host.Frame(); Host.Frame();
Console.WriteLine($"SaveMeNo: scene {Scene()}, timeScale {Time.timeScale}");
Scenes.Over.Home();
Host.Frame(); Host.Frame();
Console.WriteLine($"Home: scene {Scene()}");

Console.WriteLine("== Main menu");
Host.Run(12);
Console.WriteLine($"road pieces after 12 s: z {string.Join(", ", Scenes.Road.RoadPieces.Select(p => p.transform.position.z.ToString("F1")))}");
Input.SetAxis("Mouse X", 1); Input.SetAxis("Mouse Y", 0.5f); Host.Frame();
Console.WriteLine($"mouse moved: camera angles {Scenes.MouseLook.transform.eulerAngles}");

Console.WriteLine("== Harbour");
Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0);
Host.LoadScene("Harbour");
var boat = Scenes.Boat;
for (int i = 0; i < 4; i++) {
	Host.Run(i == 0 ? 0.5f : 10);
	Console.WriteLine($"boat at y {boat.transform.position.y:F2}, crate at y {Scenes.Crate.transform.position.y:F2}");
}
Input.SetAxis("Vertical", 1); Host.Run(10);
var hull = boat.GetComponent<Rigidbody>();
var sound = boat.GetComponent<AudioSource>();
Console.WriteLine($"Vertical 1 for 10 s: speed {Vector3.Dot(hull.velocity, boat.transform.forward):F1} m/s, "
	+ $"spume {boat.engineSpume.GetComponent<ParticleEmitter>().particleCount:F0}, volume {sound.volume:F2}, pitch {sound.pitch:F2}");
Input.SetAxis("Horizontal", 1); Host.Run(2);
Console.WriteLine($"Horizontal 1 for 2 s: heading {boat.transform.eulerAngles.y:F0} degrees");
boat.transform.position += new Vector3(0, 30, 0);
var before = hull.velocity; Host.Run(0.5f);
Console.WriteLine($"lifted out: velocity {before} -> {hull.velocity}: no lift, thrust or turn, it falls");

string Scene() { return SceneManager.GetActiveScene().name; }

string Paint(Renderer body) {
	string[] names = { "Red", "Green", "Blue", "Black", "Cyan", "White", "Purple", "Yellow" };
	Color[] colors = { Color.red, Color.green, Color.blue, Color.black, Color.cyan, Color.white, Color.magenta, Color.yellow };
	return names[Array.FindIndex(colors, c => c.ToString() == body.material.color.ToString())];
}

void ShowGarage(string step) {
	var car = garage.objects.First(c => c.activeSelf);
	string offer = garage.PriceBar.activeSelf && garage.PriceTagText.enabled ? "price " + garage.PriceTagText.text : "Select";
	string dialogs = string.Join(" ", new[] { garage.UnlockUi, garage.OutOfCashUI, garage.AdSkippedUi, garage.AdfailedUI }.Where(d => d.activeSelf).Select(d => d.name));
	Console.WriteLine($"{step}: {car.name} in {Paint(car.transform.GetChild(0).GetComponent<Renderer>())} turned {car.transform.eulerAngles.y:F0}, "
		+ $"coins {garage.AvailableCashTagText.text}, {offer}, speed {garage.SpeedSlider.value:F2} {dialogs}");
}

void ShowRace(string step) {
	Console.WriteLine($"{step}: position {race.PositionText.text}, {race.LapText.text}, health {Scenes.Health.value}, "
		+ $"revive dialog {(race.SaveUI.activeSelf ? "open" : "closed")}, timeScale {Time.timeScale}");
}

void ShowCar(string step) {
	Console.WriteLine($"{step}: health {Scenes.Health.value}, smoke {player.transform.GetChild(4).gameObject.activeSelf}, "
		+ $"fire {player.transform.GetChild(5).gameObject.activeSelf}, damage {player.GetComponent<RCCCarControllerV2>().useDamage}");
}

// The host drives: each car runs at a steady speed to its z over the given seconds.
void Drive(float seconds, float playerZ, params float[] opponentZ) {
	var cars = race.Opponents.Prepend(player).ToArray();
	var goals = opponentZ.Prepend(playerZ).ToArray();
	for (int i = 0; i < cars.Length; i++) {
		cars[i].GetComponent<Rigidbody>().velocity = new Vector3(0, 0, (goals[i] - cars[i].transform.position.z) / seconds);
	}
	Host.Run(seconds);
	foreach (var car in cars) car.GetComponent<Rigidbody>().velocity = new Vector3();
}

// Swerves into the barrier from a hand's width off at the given speed, stops against it and is set back in its lane.
void Crash(float speed) {
	Vector3 lane = player.transform.position;
	player.transform.position = new Vector3(-8.45f, 0, lane.z);
	player.GetComponent<Rigidbody>().velocity = new Vector3(-speed, 0, 0);
	Host.Frame();
	player.GetComponent<Rigidbody>().velocity = new Vector3();
	player.transform.position = lane;
	Host.Frame();
}

// Drives along the pickup lane through the item and back into its own lane.
void Through(GameObject item) {
	Vector3 lane = player.transform.position;
	player.transform.position = item.transform.position - new Vector3(0, 0, 4);
	player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
	Host.Run(0.4f);
	player.GetComponent<Rigidbody>().velocity = new Vector3();
	player.transform.position = lane;
}
