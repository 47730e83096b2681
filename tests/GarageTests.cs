/*
 * Drives the garage scene through its public handlers and checks what each one shows and saves,
 * reading PlayerPrefs, widget states and the active scene. Each test seeds PlayerPrefs before
 * Open, so the scene's first frame reads them. A test that changes a pref after opening plays
 * another frame before asserting on it. A scene switch is requested by a handler and takes one
 * frame to reach Loading and another to reach the target.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class GarageTests : EngineTest {
	static CarSelectionManager Garage { get { return Scenes.Garage; } }
	/// <summary>
	/// Single throws unless exactly one car is active, so reading this also checks that browsing
	/// never shows two cars or none.
	/// </summary>
	static string Shown { get { return Garage.objects.Single(c => c.activeSelf).name; } }

	/// <summary>
	/// Colour of the material on the car's first child, which is where painting is expected to
	/// land.
	/// </summary>
	static Color Paint(GameObject car) { return car.transform.GetChild(0).GetComponent<Renderer>().material.color; }

	[Fact]
	public void OpenShowsTheSavedCarInItsColourWithStatsPriceAndCoins() {
		// Index 2 is the third car, so the expected name is Car3 and its stats are the 0.1, 0.3
		// and 0.18 checked below.
		PlayerPrefs.SetInt("SelectedCar", 2);
		PlayerPrefs.SetString("CarColor", "Red");
		PlayerPrefs.SetInt("UserCoins", 1234);
		Open("Garage");

		Assert.Equal("Car3", Shown);
		Assert.Equal(Color.red, Paint(Garage.objects[2]));
		Assert.True(Advertisement.IsReady("rewardedVideo"));
		// A locked car shows its price of 3200 with the price bar, and the unlock button in place
		// of select.
		Assert.Equal(("3200", true, true), (Garage.PriceTagText.text, Garage.PriceTagText.enabled, Garage.PriceBar.activeSelf));
		Assert.Equal("1234", Garage.AvailableCashTagText.text);
		Assert.Equal((true, false), (Garage.UnlockButton.activeSelf, Garage.SelectBtn.activeSelf));
		Assert.Equal(0.1f, Garage.AccelerationSlider.value, 5);
		Assert.Equal(0.3f, Garage.HandlingSlider.value, 5);
		Assert.Equal(0.18f, Garage.SpeedSlider.value, 5);

		// The unlock flag is keyed by car name. The extra frame lets the garage reread it, after
		// which select replaces unlock and the price bar hides.
		PlayerPrefs.SetInt("Car3Unlock", 1);
		Host.Frame();
		Assert.Equal((false, true, false), (Garage.UnlockButton.activeSelf, Garage.SelectBtn.activeSelf, Garage.PriceBar.activeSelf));
	}

	[Fact]
	public void BrowsingClosesThePaintPanelFadesAndWrapsAtBothEnds() {
		Open("Garage");
		Garage.Customize();
		// From the first car, previous wraps to the last one. The shown car stays Car1 through the
		// fade at 1.1 s and is Car10 by 1.3 s, with the fade cleared.
		Garage.PreviousCar();
		Assert.True(Garage.ColorPicker.GetComponent<Animator>().GetBool("IsPaintReverse"));
		Assert.True(Garage.FadeAnim.GetBool("Fade"));
		Host.Run(1.1f);
		Assert.Equal("Car1", Shown);
		Host.Run(0.2f);
		Assert.Equal("Car10", Shown);
		Assert.False(Garage.FadeAnim.GetBool("Fade"));

		// Next from Car10 wraps back to Car1 after the same 1.3 s wait.
		Garage.NextCar();
		Host.Run(1.3f);
		Assert.Equal("Car1", Shown);
		Garage.NextCar();
		Host.Run(1.3f);
		Assert.Equal("Car2", Shown);
	}

	[Fact]
	public void BuyingChargesThePriceAndUnlocksOrOpensOutOfCash() {
		PlayerPrefs.SetInt("SelectedCar", 1);
		PlayerPrefs.SetInt("UserCoins", 2000);
		Open("Garage");
		// Car index 1 costs 2500, so 2000 coins are too few and the out-of-cash dialog opens
		// instead of the unlock one.
		Garage.UnlockButtonSelection();
		Assert.Equal((false, true), (Garage.UnlockUi.activeSelf, Garage.OutOfCashUI.activeSelf));
		Garage.NoThanksOutofCash();
		Assert.False(Garage.OutOfCashUI.activeSelf);

		// With 2600 coins the purchase leaves 2600 - 2500 = 100, which is checked after the
		// confirm.
		PlayerPrefs.SetInt("UserCoins", 2600);
		Host.Frame();
		Garage.UnlockButtonSelection();
		Assert.True(Garage.UnlockUi.activeSelf);
		Garage.NoThanksButtonUnlock();
		Assert.False(Garage.UnlockUi.activeSelf);
		// The dialog is reopened after No Thanks so that the confirm runs from its open state.
		Garage.UnlockButtonSelection();
		Garage.UnlockButtonDialogue();
		Host.Frame();
		Assert.Equal((100, 1), (PlayerPrefs.GetInt("UserCoins"), PlayerPrefs.GetInt("Car2Unlock")));
		Assert.Equal((false, true, false), (Garage.UnlockUi.activeSelf, Garage.SelectBtn.activeSelf, Garage.UnlockButton.activeSelf));
	}

	[Fact]
	public void PaintingRepaintsTheCarAndSavesTheColour() {
		Open("Garage");
		Garage.Customize();
		Assert.True(Garage.ColorPicker.activeSelf);
		Assert.False(Garage.ColorPicker.GetComponent<Animator>().GetBool("IsPaintReverse"));
		Garage.PaintCar("Purple");
		Assert.Equal(Color.magenta, Paint(Garage.objects[0]));
		Assert.Equal("Purple", PlayerPrefs.GetString("CarColor"));
		Garage.BackCustomize();
		Assert.True(Garage.ColorPicker.GetComponent<Animator>().GetBool("IsPaintReverse"));
	}

	[Fact]
	public void AFinishedVideoPaysFiftyCoinsAndASkippedOrFailedOneOpensItsDialog() {
		PlayerPrefs.SetInt("UserCoins", 10);
		Open("Garage");
		// A finished video is the result unless one is set, so 10 + 50 = 60 coins.
		Garage.FreeCash();
		Assert.Equal(60, PlayerPrefs.GetInt("UserCoins"));

		// nextResult makes the next video skip or fail. Neither pays, so the total stays at 60.
		Advertisement.nextResult = ShowResult.Skipped;
		Garage.FreeCash();
		Assert.True(Garage.AdSkippedUi.activeSelf);
		Garage.BAckAdskipped();
		Advertisement.nextResult = ShowResult.Failed;
		Garage.FreeCash();
		Assert.Equal((false, true), (Garage.AdSkippedUi.activeSelf, Garage.AdfailedUI.activeSelf));
		Garage.BAckAdFailed();
		Assert.False(Garage.AdfailedUI.activeSelf);
		Assert.Equal(60, PlayerPrefs.GetInt("UserCoins"));

		Garage.WatchAdDialogOpen();
		Assert.True(Garage.WatchAdDialog.activeSelf);
		Garage.WatchAdCancle();
		Assert.False(Garage.WatchAdDialog.activeSelf);
	}

	[Theory]
	[InlineData("KnockOut", 0)]
	[InlineData("Sprint", 1)]
	public void ChoosingARaceSavesTheChoiceAndOpensTheRaceThroughLoading(string raceType, int saved) {
		PlayerPrefs.SetInt("SelectedCar", 3);
		PlayerPrefs.SetInt("CurrentLevel", 4);
		Open("Garage");
		Garage.Select();
		Assert.True(Garage.RaceTypeUI.activeSelf);
		Assert.False(Garage.RaceTypeUI.GetComponent<Animator>().GetBool("IsRType"));
		Garage.BackRaceType();
		Assert.True(Garage.RaceTypeUI.GetComponent<Animator>().GetBool("IsRType"));

		// KnockOut saves RaceType 0 and Sprint saves 1. The car stays at 3 and CurrentLevel
		// restarts at 1 from 4.
		Garage.SelectCar(raceType);
		Assert.Equal((3, saved, 1, "Highway"), (PlayerPrefs.GetInt("SelectedCar"), PlayerPrefs.GetInt("RaceType"),
			PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetString("Level")));
		// The first frame opens Loading and the second opens the level it saved.
		Host.Frame();
		Assert.Equal("Loading", ActiveScene);
		Host.Frame();
		Assert.Equal("Highway", ActiveScene);
	}

	[Fact]
	public void BackGoesToTheMainMenuThroughLoading() {
		Open("Garage");
		Garage.BackButton();
		Host.Frame();
		Assert.Equal(("MainMenu", "Loading"), (PlayerPrefs.GetString("Level"), ActiveScene));
	}
}
