/*
 * Drives the car selection screen. It shows one car model from objects at a time and steps through
 * them with a fade. Every frame it rebuilds the stat sliders, coin total, price tag and
 * select/unlock buttons from PlayerPrefs. Coins, per-car unlock flags, the chosen car index, its
 * paint colour and race settings all live in PlayerPrefs; Update reads them and the button
 * handlers write them. A purchase checks the coins cached by Update against the price Update last
 * set, so Update must have run for the shown car before an unlock. Rewarded video ads add coins,
 * and choosing a race saves the selection and loads the Loading scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class CarSelectionManager : MonoBehaviour {

	/// <summary>
	/// Cars are told apart by GameObject name, and SelectCar saves name CarN as index N - 1, which
	/// Start uses to index this array again. The array order must therefore be Car1, Car2 and so on
	/// for the saved car to reappear.
	/// </summary>
	public GameObject[] objects;
	private GameObject activeObject;
	/// <summary>
	/// Index of the car on show. NextC and PreviousC wrap it within objects, and it also indexes
	/// the ten-entry slider tables.
	/// </summary>
	private int activeObjectIdx;
	private Camera mainCamera;
	public Text PriceTagText;
	public Text AvailableCashTagText;

	public GameObject UnlockUi;
	public GameObject OutOfCashUI;

	public GameObject AdSkippedUi;
	public GameObject AdfailedUI;
	public GameObject SelectBtn;
	public GameObject UnlockButton;

	public GameObject PriceBar;
	public GameObject AvailableText;
	public GameObject AvailableBar;

	/// <summary>
	/// Fixed in Start; Update copies one of them into currentPrice according to the shown car's
	/// name.
	/// </summary>
	private int car2Price;
	private int car3Price;
	private int car4Price;
	private int car5Price;
	private int car6Price;
	private int car7Price;
	private int car8Price;
	private int car9Price;
	private int car10Price;
	/// <summary>
	/// Price as last set by Update, 0 for Car1. UnlockButtonSelection and UnlockButtonDialogue
	/// compare it with UserCash, and the dialogue step subtracts it.
	/// </summary>
	private int currentPrice;

	/// <summary>
	/// Coin balance re-read from UserCoins every frame; the unlock checks use this cached copy.
	/// </summary>
	private int UserCash;

	private bool selectScreen = true;

	public Animator FadeAnim;

	public GameObject ColorPicker;
	public GameObject BackButtonSelection;

	public Slider SpeedSlider;
	public Slider AccelerationSlider;
	public Slider HandlingSlider;

	/// <summary>
	/// Stat bar values per car, indexed by activeObjectIdx, so objects may hold at most ten cars.
	/// </summary>
	float[] SliderValuesSpeed = new float[10];
	float[] SliderValuesAccel = new float[10];
	float[] SliderValuesHand = new float[10];

	public GameObject RaceTypeUI;

	AudioSource BtnSound;


	public GameObject WatchAdDialog;
	// Use this for initialization
	void Start () {
		// Resets time scale and audio pause so this screen animates and plays sound whatever state
		// the previous scene left them in.
		Time.timeScale = 1;
		AudioListener.pause = false;
		// Needs an object tagged Music whose first child has an AudioSource. Every button handler
		// plays it, so without that object Start throws here.
		BtnSound = GameObject.FindGameObjectWithTag ("Music").transform.GetChild(0).GetComponent<AudioSource>();

		Advertisement.Initialize ("YOUR_GAME_ID", false);

		// GetInt returns 0 when the key was never saved, so a first run shows objects[0]. The
		// stored index must be below objects.Length.
		int LastSelectedCar = PlayerPrefs.GetInt ("SelectedCar");
		activeObjectIdx = LastSelectedCar;
		objects [activeObjectIdx].SetActive (true);

		// Fills indices 0 to 4, since Length - 5 is 5. For example, index 2 gets acceleration
		// 0.10, handling 0.30 and speed 0.18.
		for (int i = 0; i < SliderValuesAccel.Length - 5; i++) {
			SliderValuesAccel [i] = (i*5f) / 100;
			SliderValuesHand [i] = (i * 15f) / 100;
			SliderValuesSpeed [i] = (i * 9f) / 100;
		}
		// Starts at 4, so index 4 ends with these values: acceleration 0.40, handling 0.16, speed
		// 0.80. Index 9 gets 0.90, 0.36 and 1.80.
		for (int i = 4; i < SliderValuesAccel.Length; i++) {
			SliderValuesAccel [i] = (i * 10f) / 100;
			SliderValuesHand [i] = (i * 4f) / 100;
			SliderValuesSpeed [i] = (i * 20f) / 100;
		}
		car2Price = 2000;
		car3Price = 2500;
		car4Price = 3200;
		car5Price = 4000;
		car6Price = 7000;
		car7Price = 10000;
		car8Price = 15000;
		car9Price = 30000;
		car10Price = 35000;

		PriceTagText = PriceTagText.GetComponent<Text> ();
		AvailableCashTagText = AvailableCashTagText.GetComponent<Text> ();
		Time.timeScale = 1;

		// Reapplies the saved paint to the selected car's first child renderer; an empty or
		// unknown name leaves its material as it is. The colour is one global key, not stored per
		// car.
		string CarColor = PlayerPrefs.GetString ("CarColor");
		if(CarColor.Equals("Red")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.red;
		}
		if(CarColor.Equals("Green")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.green;
		}
		if(CarColor.Equals("Blue")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.blue;
		}
		if(CarColor.Equals("Black")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.black;
		}
		if(CarColor.Equals("Cyan")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.cyan;
		}
		if(CarColor.Equals("White")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.white;
		}
		if(CarColor.Equals("Purple")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.magenta;
		}
		if(CarColor.Equals("Yellow")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = Color.yellow;
		}
			
		mainCamera = Camera.main;
	}

	// Update is called once per frame
	void Update () {
		// Everything below is rebuilt every frame from PlayerPrefs, so coins or unlock flags
		// changed by an ad reward or a purchase show up on the next frame with no explicit
		// refresh.
		AccelerationSlider.value = SliderValuesAccel [activeObjectIdx];
		HandlingSlider.value = SliderValuesHand [activeObjectIdx];
		SpeedSlider.value = SliderValuesSpeed [activeObjectIdx];
		UserCash = PlayerPrefs.GetInt ("UserCoins");
		AvailableCashTagText.text = UserCash.ToString ();
		// Missing keys read as 0, meaning locked. Each car branch only acts on 0 or 1, so any
		// other stored value leaves the buttons as they were.
		int Car2Unlock = PlayerPrefs.GetInt ("Car2Unlock");
		int Car3Unlock = PlayerPrefs.GetInt ("Car3Unlock");
		int Car4Unlock = PlayerPrefs.GetInt ("Car4Unlock");
		int Car5Unlock = PlayerPrefs.GetInt ("Car5Unlock");
		int Car6Unlock = PlayerPrefs.GetInt ("Car6Unlock");
		int Car7Unlock = PlayerPrefs.GetInt ("Car7Unlock");
		int Car8Unlock = PlayerPrefs.GetInt ("Car8Unlock");
		int Car9Unlock = PlayerPrefs.GetInt ("Car9Unlock");
		int Car10Unlock = PlayerPrefs.GetInt ("Car10Unlock");

		// A name outside Car1 to Car10 matches no branch and keeps the previous currentPrice and
		// button state. Car1 is always selectable and shows no price.
		if (objects [activeObjectIdx].name == "Car1") {
			currentPrice = 0;
			UnlockButton.SetActive (false);
			SelectBtn.SetActive (true);
			PriceBar.SetActive (false);
			PriceTagText.enabled = false;

		}
		if (objects [activeObjectIdx].name == "Car2") {
			currentPrice = car3Price;
			if (Car2Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;

			}
			// Locked: shows the unlock button, price tag and balance instead of Select.
			if (Car2Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car3Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car3") {
			currentPrice = car4Price;
			if (Car3Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car3Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car4Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car4") {
			currentPrice = car2Price;
			if (Car4Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car4Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car2Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car5") {
			currentPrice = car5Price;
			if (Car5Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car5Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car5Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car6") {
			currentPrice = car6Price;
			if (Car6Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car6Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car6Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car7") {
			currentPrice = car7Price;
			if (Car7Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car7Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car7Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car8") {
			currentPrice = car8Price;
			if (Car8Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car8Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car8Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car9") {
			currentPrice = car9Price;
			if (Car9Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car9Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car9Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

		if (objects [activeObjectIdx].name == "Car10") {
			currentPrice = car10Price;
			if (Car10Unlock == 1) {
				UnlockButton.SetActive (false);
				SelectBtn.SetActive (true);
				PriceBar.SetActive (false);
				PriceTagText.enabled = false;
			}
			if (Car10Unlock == 0) {
				UnlockButton.SetActive (true);
				SelectBtn.SetActive (false);
				PriceTagText.text = car10Price.ToString ();
				PriceBar.SetActive (true);
				PriceTagText.enabled = true;
				AvailableBar.SetActive (true);
				AvailableText.SetActive (true);
			}
		}

	}
	/// <summary>
	/// Runs from Invoke after NextCar starts the fade. It clears the fade flag, hides the current
	/// car and shows the next one, wrapping past the end; with ten cars, index 9 goes to 0.
	/// </summary>
	void NextC(){
		FadeAnim.SetBool ("Fade", false);

		objects [activeObjectIdx].SetActive (false);
		activeObjectIdx++;

		if (activeObjectIdx >= objects.Length) {
			activeObjectIdx = 0;
		}

		objects [activeObjectIdx].SetActive (true);
	}

	/// <summary>
	/// Closes the colour picker first, starts the fade, then switches the car 1.2 s later. Each
	/// press schedules its own NextC, so two presses within that time advance two cars.
	/// </summary>
	public void NextCar(){
		BtnSound.Play ();
		BackCustomize();
		FadeAnim.SetBool ("Fade", true);
		Invoke ("NextC", 1.2f);


	}
	/// <summary>
	/// Mirror of NextC going backwards; index 0 wraps to objects.Length - 1.
	/// </summary>
	void PreviousC(){
		FadeAnim.SetBool ("Fade", false);
		objects [activeObjectIdx].SetActive (false);
		activeObjectIdx--;

		if (activeObjectIdx < 0) {
			activeObjectIdx = objects.Length - 1;
		}

		objects [activeObjectIdx].SetActive (true);
	}

	/// <summary>
	/// Same sequence as NextCar, scheduling PreviousC instead.
	/// </summary>
	public void PreviousCar(){
		BtnSound.Play ();
		BackCustomize();
		FadeAnim.SetBool ("Fade", true);
		Invoke ("PreviousC", 1.2f);
	}

	/// <summary>
	/// Saves the shown car as an index derived from its name, with CarN becoming N - 1. It then
	/// stores the race settings and loads the Loading scene with Level set to Highway.
	/// </summary>
	public void SelectCar(string RaceType){
		BtnSound.Play ();
		AdmobAd.Instance ().LoadInterstitialAd (false);
		if (objects [activeObjectIdx].name == "Car1") {
			PlayerPrefs.SetInt ("SelectedCar", 0);
		} 
		if (objects [activeObjectIdx].name == "Car2") {
			PlayerPrefs.SetInt ("SelectedCar", 1);
		} 
		if (objects [activeObjectIdx].name == "Car3") {
			PlayerPrefs.SetInt ("SelectedCar", 2);
		} 
		if (objects [activeObjectIdx].name == "Car4") {
			PlayerPrefs.SetInt ("SelectedCar", 3);
		} 
		if (objects [activeObjectIdx].name == "Car5") {
			PlayerPrefs.SetInt ("SelectedCar", 4);
		} 
		if (objects [activeObjectIdx].name == "Car6") {
			PlayerPrefs.SetInt ("SelectedCar", 5);
		} 
		if (objects [activeObjectIdx].name == "Car7") {
			PlayerPrefs.SetInt ("SelectedCar", 6);
		} 
		if (objects [activeObjectIdx].name == "Car8") {
			PlayerPrefs.SetInt ("SelectedCar", 7);
		} 
		if (objects [activeObjectIdx].name == "Car9") {
			PlayerPrefs.SetInt ("SelectedCar", 8);
		} 
		if (objects [activeObjectIdx].name == "Car10") {
			PlayerPrefs.SetInt ("SelectedCar", 9);
		} 

		// KnockOut stores RaceType 0 and Sprint stores 1, both restarting at level 1. Any other
		// string leaves the previous RaceType and CurrentLevel in place.
		if (RaceType.Equals ("KnockOut")) {
			PlayerPrefs.SetInt ("CurrentLevel", 1);
			PlayerPrefs.SetInt ("RaceType",0);
		}
		if (RaceType.Equals ("Sprint")) {
			PlayerPrefs.SetInt ("CurrentLevel", 1);
			PlayerPrefs.SetInt ("RaceType", 1);
		}

		PlayerPrefs.SetString ("Level", "Highway");
		SceneManager.LoadScene ("Loading");



	}

	/// <summary>
	/// Same Loading scene as SelectCar, with the Level key set to MainMenu instead.
	/// </summary>
	public void BackButton(){
		BtnSound.Play ();
		PlayerPrefs.SetString ("Level", "MainMenu");
		SceneManager.LoadScene ("Loading");

	}

	/// <summary>
	/// First step of buying: opens the confirm dialog if the cached balance covers currentPrice,
	/// otherwise the out-of-cash dialog. Nothing is charged here.
	/// </summary>
	public void UnlockButtonSelection(){
		BtnSound.Play ();
		if (UserCash >= currentPrice) {
			UnlockUi.SetActive (true);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}
	/// <summary>
	/// Confirm step: for the shown car, it charges currentPrice and sets that car's unlock flag.
	/// Car1 has no branch, so nothing happens for it.
	/// </summary>
	public void UnlockButtonDialogue(){
		BtnSound.Play ();
		
	// The check uses cached UserCash, but the subtraction re-reads UserCoins; 5000 coins and a
	// price of 4000 leave 1000. On later frames Update sees the flag at 1 and keeps Select shown.
	if (objects [activeObjectIdx].name == "Car2") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car2Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}
	if (objects [activeObjectIdx].name == "Car3") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car3Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car4") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car4Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car5") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car5Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car6") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car6Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car7") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car7Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car8") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car8Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car9") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car9Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	if (objects [activeObjectIdx].name == "Car10") {
		if (UserCash >= currentPrice) {
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			int totalCash = currentCash - currentPrice;
			PlayerPrefs.SetInt ("UserCoins", totalCash);
			SelectBtn.SetActive (true);
			UnlockButton.SetActive (false);
			PlayerPrefs.SetInt ("Car10Unlock", 1);
			UnlockUi.SetActive (false);
				AdmobAd.Instance ().LoadInterstitialAd (false);
		} else {
			OutOfCashUI.SetActive (true);
		}
	}

	
	}
	/// <summary>
	/// The parameter named Color hides the UnityEngine.Color type, hence the qualified names below.
	/// Purple maps to magenta. The string is saved even when it matches no case, and Start
	/// reapplies it to whichever car is selected next time.
	/// </summary>
	public void PaintCar(string Color){
		BtnSound.Play ();
		if(Color.Equals("Red")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.red;
		}
		if(Color.Equals("Green")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.green;
		}
		if(Color.Equals("Blue")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.blue;
		}
		if(Color.Equals("Black")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.black;
		}
		if(Color.Equals("Cyan")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.cyan;
		}
		if(Color.Equals("White")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.white;
		}
		if(Color.Equals("Purple")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.magenta;
		}
		if(Color.Equals("Yellow")){
			objects[activeObjectIdx].transform.GetChild(0).gameObject.GetComponent<Renderer> ().material.color = UnityEngine.Color.yellow;
		}
		PlayerPrefs.SetString ("CarColor", Color);
	}

	public void NoThanksButtonUnlock(){
		BtnSound.Play ();
		UnlockUi.SetActive (false);
	}

	public void NoThanksOutofCash(){
		BtnSound.Play ();
		OutOfCashUI.SetActive (false);
	}
	/// <summary>
	/// Shows the rewarded video only when it is ready; otherwise the press just plays the click.
	/// The outcome arrives in HandleShowResult.
	/// </summary>
	public void FreeCash(){
		BtnSound.Play ();
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show ("rewardedVideo", options);
		}
	}
	/// <summary>
	/// Finished adds 50 coins to the stored balance, so 120 becomes 170, which Update displays next
	/// frame. Skipped and Failed only open their dialogs, which BAckAdskipped and BAckAdFailed
	/// close.
	/// </summary>
	private void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			int currentCash = PlayerPrefs.GetInt ("UserCoins");
			PlayerPrefs.SetInt ("UserCoins", 50 + currentCash);
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			AdSkippedUi.SetActive (true);
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			AdfailedUI.SetActive (true);
			break;
		}
	}

	public void BAckAdskipped(){
		BtnSound.Play ();
		AdSkippedUi.SetActive (false);
	}
	public void BAckAdFailed(){
		BtnSound.Play ();
		AdfailedUI.SetActive (false);
	}
	/// <summary>
	/// Opens the colour picker. IsPaintReverse false plays it in, and BackCustomize sets it true to
	/// play it out while leaving the object active.
	/// </summary>
	public void Customize(){
		BtnSound.Play ();
		ColorPicker.SetActive (true);
		ColorPicker.GetComponent<Animator> ().SetBool ("IsPaintReverse", false);
	}
	public void BackCustomize(){
		BtnSound.Play ();
		// Both buttons are switched on here, but on the next frame Update corrects them from the
		// shown car's unlock flag.
		SelectBtn.SetActive (true);
		UnlockButton.SetActive (true);
		BackButtonSelection.SetActive (true);
		ColorPicker.GetComponent<Animator> ().SetBool ("IsPaintReverse", true);

	}

	/// <summary>
	/// Opens the race type panel. BackRaceType sets IsRType to true to close it by animation while
	/// leaving the object active.
	/// </summary>
	public void Select(){
		BtnSound.Play ();


		RaceTypeUI.SetActive (true);
		RaceTypeUI.GetComponent<Animator> ().SetBool ("IsRType", false);
	}
	public void BackRaceType(){
		BtnSound.Play ();
		RaceTypeUI.GetComponent<Animator> ().SetBool ("IsRType", true);
	}
	/// <summary>
	/// Plain show and hide of the watch-ad dialog; unlike the other handlers, these two play no
	/// click sound.
	/// </summary>
	public void WatchAdCancle(){
		WatchAdDialog.SetActive (false);
	}
	public void WatchAdDialogOpen(){
		WatchAdDialog.SetActive (true);
	}

}
