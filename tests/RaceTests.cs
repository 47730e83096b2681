/*
 * Plays the race scene in KnockOut and Sprint modes and checks its countdown, HUD, wreck and
 * revive flow, pause, standings and scene exits. StartRace seeds the same prefs the garage saves
 * before opening Highway, so the scene's start sees the chosen mode, level and car. Positions
 * depend only on the z of the cars, which Place sets. Finish stages the player's crossing of the
 * last lap line. Tests that need a failed video set Advertisement.nextResult before the call.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class RaceTests : EngineTest {
	static GeneralEndOfRaceCS Race { get { return Scenes.Race; } }
	/// <summary>
	/// The player's index in PlayerCars is the saved SelectedCar, so this follows whatever
	/// StartRace chose.
	/// </summary>
	static GameObject Player { get { return Race.PlayerCars[PlayerPrefs.GetInt("SelectedCar")]; } }
	/// <summary>
	/// Names of the opponents left active after the scene sets up the field.
	/// </summary>
	static string[] Racing { get { return Race.Opponents.Where(o => o.activeSelf).Select(o => o.name).ToArray(); } }

	/// <summary>Opens the race as the garage leaves it: ads initialised, the choice saved.</summary>
	static void StartRace(int raceType = 0, int level = 1, int car = 0) {
		Advertisement.Initialize("YOUR_GAME_ID", false);
		PlayerPrefs.SetInt("RaceType", raceType);
		PlayerPrefs.SetInt("CurrentLevel", level);
		PlayerPrefs.SetInt("SelectedCar", car);
		Open("Highway");
	}

	static void Place(GameObject car, float z) {
		// Keeps x and sets y to 0, so only z, the value the standings compare, changes.
		car.transform.position = new Vector3(car.transform.position.x, 0, z);
	}

	[Fact]
	public void StartShowsTheCarInItsColourTheFieldAndTheMusicWithOpponentsHeld() {
		PlayerPrefs.SetString("CarColor", "Green");
		PlayerPrefs.SetString("PlayerElem", "Opponent2");
		// Level 2 KnockOut with car index 4. Only Car5 is shown, and the opponent named by
		// PlayerElem is left out, leaving four opponents and a field of five.
		StartRace(0, 2, 4);
		Assert.Equal(new[] { "Car5" }, Race.PlayerCars.Where(c => c.activeSelf).Select(c => c.name));
		Assert.Equal(Color.green, Player.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color);
		Assert.Equal(new[] { "Opponent1", "Opponent3", "Opponent4", "Opponent5" }, Racing);
		Assert.All(Race.Opponents, o => Assert.False(o.GetComponent<RCCCarControllerV2>().canControl));
		Assert.True(Race.BgMusic.isPlaying);
		Assert.Contains(Race.BgMusic.clip, new[] { Race.BGMusic1, Race.BGMusic2, Race.BGMusic3 });
		// The position text appears after the first update, and its total is the field size.
		Host.Frame();
		Assert.EndsWith("/5", Race.PositionText.text);
	}

	[Fact]
	public void ASprintRunsTheFullFieldOfSix() {
		PlayerPrefs.SetString("PlayerElem", "Opponent2");
		// In a Sprint on level 3 no opponent is dropped, even with PlayerElem set, so all five
		// race the player.
		StartRace(1, 3);
		Host.Frame();
		Assert.Equal(5, Racing.Length);
		Assert.Equal((true, false), (Race.IsSprint, Race.IsKnockout));
		Assert.EndsWith("/6", Race.PositionText.text);
	}

	[Fact]
	public void CountdownSwitchesToTheCarCameraAndReleasesTheOpponentsAtGo() {
		StartRace();
		// Times run from the scene's start. At 1.5 s it shows 3 on the start camera and at 3.5 s
		// it shows 1. At 4.5 s it shows GO! on the car camera with the opponents released, and at
		// 5.5 s the text is cleared.
		Host.Run(1.5f);
		Assert.Equal(("3", true, false), (Race.CountDownText.text, Race.StartCam.enabled, Race.CarCam.enabled));
		Host.Run(2);
		Assert.Equal("1", Race.CountDownText.text);
		Host.Run(1);
		Assert.Equal(("GO!", false, true), (Race.CountDownText.text, Race.StartCam.enabled, Race.CarCam.enabled));
		Assert.Same(Race.CarCam, Camera.main);
		Assert.All(Race.Opponents, o => Assert.True(o.GetComponent<RCCCarControllerV2>().canControl));
		Host.Run(1);
		Assert.Equal("", Race.CountDownText.text);
	}

	[Fact]
	public void HudButtonsSwitchTheCarAndTheirIconsAndThePositionAndLapFollowTheRace() {
		StartRace();
		// Each button toggles. The first press turns the engine and lights on, the second turns
		// them off, and the icons follow after a frame.
		Race.StartOrOffEngine();
		Race.LightsButton();
		Host.Frame();
		Assert.Equal(("EngineOn", "LightOn"), (Race.MainImage.sprite.name, Race.MainImageLight.sprite.name));
		Race.StartOrOffEngine();
		Race.LightsButton();
		Host.Frame();
		Assert.Equal(("EngineOff", "LightOff"), (Race.MainImage.sprite.name, Race.MainImageLight.sprite.name));

		// Tilt toggles the same way, switching the player car's steering to the accelerometer and
		// back.
		Race.TiliControls();
		Assert.Equal("Tilt", Race.MainTiltImage.sprite.name);
		Assert.True(Player.GetComponent<RCCCarControllerV2>().useAccelerometerForSteer);
		Race.TiliControls();
		Assert.Equal("Buttons", Race.MainTiltImage.sprite.name);

		Host.Frame();
		Assert.Equal(("6/6", "Lap 1/2"), (Race.PositionText.text, Race.LapText.text));
		// With the field at its starting places the player is 6/6 on lap 1. Moved to z 600, it
		// leads every opponent and counts as on lap 2 of 2.
		Place(Player, 600);
		Host.Frame();
		Assert.Equal(("1/6", "Lap 2/2"), (Race.PositionText.text, Race.LapText.text));
	}

	[Fact]
	public void AWreckPausesAndOffersARevive_AFinishedVideoRevivesAndAFailedOneEndsTheGame() {
		StartRace();
		// Tipped over with no health, the car opens the revive offer and pauses audio at once.
		// Time stops only after about half a second.
		Player.transform.eulerAngles = new Vector3(30, 90, 10);
		Scenes.Health.value = 0;
		Host.Frame();
		Assert.Equal((true, true), (Race.SaveUI.activeSelf, AudioListener.pause));
		Host.Run(0.6f);
		Assert.Equal(0, Time.timeScale);

		// A finished video restores health to 500, unpauses, and sets the car upright while
		// keeping its yaw, so (30, 90, 10) becomes (0, 90, 0).
		Race.SaveMeYes();
		Assert.Equal((500f, false, 1f, false), (Scenes.Health.value, Race.SaveUI.activeSelf, Time.timeScale, AudioListener.pause));
		Assert.Equal(new Vector3(0, 90, 0).ToString(), Player.transform.eulerAngles.ToString());

		Player.transform.eulerAngles = new Vector3(0, 0, 170);
		// Reset clears pitch and roll the same way. With yaw at 0 the result is all zero.
		Race.Reset();
		Assert.Equal(new Vector3(0, 0, 0).ToString(), Player.transform.eulerAngles.ToString());

		// Reviving before the delayed stop fires must cancel it, so time is still running 0.6 s
		// later.
		Scenes.Health.value = 0;
		Host.Frame();
		Race.SaveMeYes();
		Host.Run(0.6f);
		Assert.Equal((false, 1f), (Race.SaveUI.activeSelf, Time.timeScale));

		Scenes.Health.value = 0;
		Host.Frame();
		Assert.True(Race.SaveUI.activeSelf);
		// A failed video ends the run. Level becomes GameOver, and two frames later, after
		// Loading, the GameOver scene opens.
		Advertisement.nextResult = ShowResult.Failed;
		Race.SaveMeYes();
		Assert.Equal("GameOver", PlayerPrefs.GetString("Level"));
		Host.Frame();
		Host.Frame();
		Assert.Equal("GameOver", ActiveScene);
	}

	[Fact]
	public void PausedStopsTheGameAndContinueResumesIt() {
		StartRace();
		// Paused stops time after a delay, like the wreck does. Continue restores time and audio
		// at once.
		Race.Paused();
		Host.Run(0.6f);
		Assert.Equal((true, true, 0f), (Race.PausedDialog.activeSelf, AudioListener.pause, Time.timeScale));
		Race.Continue();
		Assert.Equal((false, false, 1f), (Race.PausedDialog.activeSelf, AudioListener.pause, Time.timeScale));

		// Continuing at 0.2 s, before the delayed stop, must keep it from firing.
		Race.Paused();
		Host.Run(0.2f);
		Race.Continue();
		Host.Run(0.6f);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// In a standings row, the second child holds the name and the fourth is shown only on a
	/// knocked-out row.
	/// </summary>
	static string Row(int i) { return Race.Ranks[i].transform.GetChild(1).GetComponent<Text>().text; }
	static bool KnockedOut(int i) { return Race.Ranks[i].transform.GetChild(3).gameObject.activeSelf; }

	/// <summary>The opponents at these z, the player crossing the line of the last lap.</summary>
	static void Finish(float playerZ, params float[] opponentZ) {
		for (int i = 0; i < opponentZ.Length; i++) Place(Race.Opponents[i], opponentZ[i]);
		// A frame at 990 and then one at playerZ take the player across the line of the last lap
		// between two updates.
		Place(Player, 990);
		Host.Frame();
		Place(Player, playerZ);
		Host.Frame();
	}

	[Fact]
	public void FinishFillsTheStandingsMarksTheKnockedOutRowAndNextOpensTheNextRound() {
		StartRace();
		// Ranked by z the order is 1200, 1100, the player at 1010, 900, 800 and 300. Opponent3 is
		// last, and its row, index 5, is marked knocked out.
		Finish(1010, 1200, 1100, 300, 900, 800);
		Assert.True(Race.RaceFinishedDetailsObj.activeSelf);
		Assert.Equal(new[] { "Opponent1", "Opponent2", "Player", "Opponent4", "Opponent5", "Opponent3" }, Enumerable.Range(0, 6).Select(Row));
		Assert.Equal(new[] { 5 }, Enumerable.Range(0, 6).Where(KnockedOut));
		Assert.True(Race.NextButton.activeSelf);

		// Next raises CurrentLevel to 2 and reloads Highway. The round that opens after Loading no
		// longer holds Opponent3.
		Race.Next();
		Assert.Equal((2, "Highway"), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetString("Level")));
		Host.Frame();
		Assert.Equal("Loading", ActiveScene);
		Host.Frame();
		Host.Frame();
		Assert.Equal(new[] { "Opponent1", "Opponent2", "Opponent4", "Opponent5" }, Racing);
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void NextIsHiddenAfterASprintOrALastPlace(int raceType) {
		// Only Opponent1 is placed ahead, so the player is second. That is second of six in a
		// Sprint, and last of two in a level 5 KnockOut. Next is hidden in both cases.
		StartRace(raceType, 5);
		Finish(1010, 1200);
		Assert.Equal(raceType == 1 ? "2/6" : "2/2", Race.PositionText.text);
		Assert.False(Race.NextButton.activeSelf);
	}

	[Fact]
	public void RestartAndHomeLeaveThroughLoading() {
		StartRace();
		// Restart saves Highway as the level to load. Home then overwrites it with MainMenu, and
		// Loading opens on the next frame.
		Race.Restart();
		Assert.Equal("Highway", PlayerPrefs.GetString("Level"));
		Race.Home();
		Host.Frame();
		Assert.Equal(("MainMenu", "Loading"), (PlayerPrefs.GetString("Level"), ActiveScene));
	}

	[Fact]
	public void GameOverUnpausesAndHomeGoesToTheMainMenuThroughLoading() {
		// The scene starts paused, as a wreck leaves the game, to show that opening GameOver
		// restores time and audio.
		Time.timeScale = 0;
		AudioListener.pause = true;
		Open("GameOver");
		Assert.Equal((1f, false), (Time.timeScale, AudioListener.pause));
		Scenes.Over.Home();
		Host.Frame();
		Assert.Equal(("MainMenu", "Loading"), (PlayerPrefs.GetString("Level"), ActiveScene));
		Host.Frame();
		Assert.Equal("MainMenu", ActiveScene);
	}

	[Fact]
	public void LoadingOpensTheSavedLevel() {
		// Open plays one frame, and within it Loading has already switched to the saved level.
		PlayerPrefs.SetString("Level", "GameOver");
		Open("Loading");
		Assert.Equal("GameOver", ActiveScene);
	}
}
