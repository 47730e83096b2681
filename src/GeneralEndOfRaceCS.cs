/*
 * Runs one race scene from setup to results. Start reads the saved car, colour, race type, level
 * and last knocked-out name from PlayerPrefs, sizes the field and enables opponents, then hands
 * timing to StartCountDown, which re-invokes itself each second to count down and release the
 * opponents. Update raises the save-me dialog when the player's health reaches zero and mirrors
 * lights, engine, lap and position onto the HUD. RaceFinished fills the results table and, in
 * knockout races, stores the name a later knockout Start removes. Buttons pause, resume, or store
 * a scene name under Level and load Loading.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class GeneralEndOfRaceCS : MonoBehaviour {

    public GameObject[] PlayerCars;
    public GameObject[] Ranks;
    public Text PositionText;
    public GameObject RaceFinishedDetailsObj;

    /// <summary>
    /// Decremented before each display, so 4 shows 3, 2 and 1, then GO! at zero and a blank at -1.
    /// </summary>
    private int CountDown = 4;
    /// <summary>
    /// Field size including the player: 6 outside knockouts and at level 1, then 5 down to 2 for
    /// knockout levels 2 to 5; otherwise 0.
    /// </summary>
    private int TotalPlayers;

    public GUIText LapDetails;
    public Text LapText;

    public Text CountDownText;
    public Camera StartCam;
    public Camera CarCam;

    public GameObject[] Opponents;

    public bool IsSprint;
    public bool IsKnockout;
    private int PlayerPos;
    private int KnockedOutCar;
    public int CurrentLevel;

    private RCCCarControllerV2 Player;
    private AudioSource BtnSound;
    public Image MainImage;
    public Sprite EngineOn;
    public Sprite EngineOff;
    public Image MainImageLight;
    public Sprite LightOn;
    public Sprite LightOff;
    public Image MainTiltImage;
    public Sprite TiltImage;
    public Sprite ButtonsControls;

    public GameObject NextButton;

    public GameObject SaveUI;
    /// <summary>
    /// True while the save-me dialog is up, so Update schedules StopGame only once per zero-health
    /// event.
    /// </summary>
    bool SaveMe;
    /// <summary>
    /// Set by RaceFinished; after that Update returns at once and no longer checks health or
    /// refreshes the HUD.
    /// </summary>
    bool IsRaceEnd;

    public GameObject PausedDialog;

    int SelectedCar;

    public AudioSource BgMusic;
    public AudioClip BGMusic1;
    public AudioClip BGMusic2;
    public AudioClip BGMusic3;

    void Start() {
        Time.timeScale = 1f;
        AudioListener.pause = false;
        // Takes the AudioSource on the first child of the object tagged Music; every public button
        // handler plays it.
        BtnSound = GameObject.FindGameObjectWithTag("Music").transform.GetChild(0).GetComponent<AudioSource>();

        // Range with int bounds excludes the maximum, so op is 0, 1 or 2, one per clip.
        int op = UnityEngine.Random.Range(0, 3);
        if (op == 0) {
            BgMusic.clip = BGMusic3;
        } else if (op == 1) {
            BgMusic.clip = BGMusic2;
        } else {
            BgMusic.clip = BGMusic1;
        }
        BgMusic.Play();

        SelectedCar = PlayerPrefs.GetInt("SelectedCar");
        PlayerCars[SelectedCar].SetActive(true);

        // Only 0 (knockout) and 1 (sprint) change the flags; any other value keeps the Inspector
        // settings.
        int raceType = PlayerPrefs.GetInt("RaceType");
        if (raceType == 0) {
            IsSprint = false;
            IsKnockout = true;
        }
        if (raceType == 1) {
            IsKnockout = false;
            IsSprint = true;
        }
        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>();
        string color = PlayerPrefs.GetString("CarColor");

        // Sets the first grandchild's material colour; Purple maps to magenta, and other names
        // leave it unchanged.
        if (color.Equals("Red")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.red;
        }
        if (color.Equals("Green")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.green;
        }
        if (color.Equals("Blue")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.blue;
        }
        if (color.Equals("Black")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.black;
        }
        if (color.Equals("Cyan")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.cyan;
        }
        if (color.Equals("White")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.white;
        }
        if (color.Equals("Purple")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.magenta;
        }
        if (color.Equals("Yellow")) {
            PlayerCars[SelectedCar].transform.GetChild(0).transform.GetChild(0).gameObject.GetComponent<Renderer>().material.color = Color.yellow;
        }



        // Name stored by the previous knockout race's RaceFinished; the opponent with this name is
        // disabled below.
        string knockedOutName = PlayerPrefs.GetString("PlayerElem");

        CurrentLevel = PlayerPrefs.GetInt("CurrentLevel");

        Player = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>();
        // Sprint races are treated as level 1, which gives a full field of 6.
        if (IsSprint) {
            CurrentLevel = 1;
        }

        KnockedOutCar = PlayerPrefs.GetInt("Knockout");

        Time.timeScale = 1f;

        for (int i = 0; i < Opponents.Length; i++) {
            Opponents[i].GetComponent<RCCCarControllerV2>().canControl = false;
        }

        // Example: knockout level 3 disables the last knocked-out opponent and sets 4 players, so
        // the loop below enables 3 other opponents.
        if (!IsKnockout || CurrentLevel == 1) {
            TotalPlayers = 6;
        } else {
            for (int i = 0; i < Opponents.Length; i++) {
                if (knockedOutName.Equals(Opponents[i].name)) {
                    Opponents[i].SetActive(false);
                }
            }

            if (CurrentLevel == 2) {
                TotalPlayers = 5;
            }
            if (CurrentLevel == 3) {
                TotalPlayers = 4;
            }
            if (CurrentLevel == 4) {
                TotalPlayers = 3;

            }
            if (CurrentLevel == 5) {
                TotalPlayers = 2;
            }
        }

        // Enables the first TotalPlayers - 1 opponents in array order, passing over the one
        // knocked out last round. The player fills the remaining place.
        for (int i = 0, n = 0; n < TotalPlayers - 1; i++) {
            if (!knockedOutName.Equals(Opponents[i].name) || !IsKnockout || CurrentLevel == 1) {
                Opponents[i].SetActive(true);
                n++;
            }
        }


        CarCam.enabled = false;
        StartCam.enabled = true;

        // The first tick, one second from now, shows 3; GO! follows three seconds after that.
        Invoke("StartCountDown", 1f);


    }

    void StartCountDown() {
        CountDown--;
        // At 0 the race starts and one more tick is scheduled; at -1 the text is cleared and the
        // chain ends.
        if (CountDown <= 0) {
            if (CountDown < 0) {
                CountDownText.text = string.Empty;
            } else {
                CountDownText.text = "GO!";
                StartCam.enabled = false;
                CarCam.enabled = true;
                for (int i = 0; i < Opponents.Length; i++) {
                    Opponents[i].GetComponent<RCCCarControllerV2>().canControl = true;
                }

                Invoke("StartCountDown", 1f);
            }
        } else {
            CountDownText.text = CountDown.ToString();
            Invoke("StartCountDown", 1f);
        }

    }

    public void StartOrOffEngine() {


        BtnSound.Play();
        // The engine sprite is refreshed in Update from the Engine pref, not here; the lights
        // button works the same way.
        Player.KillOrStartEngine();
    }

    public void LightsButton() {

        BtnSound.Play();
        Player.LightsOnOff();
    }

    public void FreeCash() {

        BtnSound.Play();
        // If no rewarded video is ready nothing more happens: no callback runs and the save dialog
        // stays open.
        if (Advertisement.IsReady("rewardedVideo")) {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }

    }
    private void HandleShowResult(ShowResult result) {
        switch (result) {
            // Revive: health back to 500, car reset, dialog hidden, and SaveMe cleared so a later
            // zero health can offer saving again.
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Player.HealthBar.value = 500;
                Player.ResetNew();
                SaveUI.SetActive(false);
                SaveMe = false;

                break;

            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                SaveMeNo();

                break;

            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                SaveMeNo();


                break;
        }
    }


    public void SaveMeYes() {
        BtnSound.Play();
        // Cancels the StopGame that Update queued half a second after health hit zero, and
        // restores time and audio before the ad.
        CancelInvoke("StopGame");
        Time.timeScale = 1f;
        AudioListener.pause = false;
        FreeCash();


    }

    public void SaveMeNo() {
        BtnSound.Play();
        Time.timeScale = 1f;
        AudioListener.pause = false;
        SaveMe = false;
        SaveUI.SetActive(false);
        // Like the other exits, writes the destination under Level before loading the Loading
        // scene.
        PlayerPrefs.SetString("Level", "GameOver");
        SceneManager.LoadScene("Loading");

    }

    void StopGame() {
        Time.timeScale = 0f;
    }

    public void Reset() {

        BtnSound.Play();
        Player.ResetNew();
    }
    void Update() {
        if (IsRaceEnd) {
            return;
        }
        if (Player.HealthBar.value <= 0 && !SaveMe) {
            Invoke("StopGame", 0.5f);
            AudioListener.pause = true;
            SaveUI.SetActive(true);
            SaveMe = true;
        }



        // Values other than 0 or 1 leave the lights sprite unchanged; for the engine any nonzero
        // value means on.
        int light = PlayerPrefs.GetInt("Lights");
        if (light == 0) {
            MainImageLight.sprite = LightOff;
        }
        if (light == 1) {
            MainImageLight.sprite = LightOn;
        }



        int engine = PlayerPrefs.GetInt("Engine");
        if (engine == 0) {
            MainImage.sprite = EngineOff;
        } else {
            MainImage.sprite = EngineOn;
        }


        LapText.text = LapDetails.text;



        // PlayerPos is zero-based: a stored 1 with 6 players shows 2/6.
        PlayerPos = PlayerPrefs.GetInt("PlayerPos");

        PositionText.text = (PlayerPos + 1) + "/" + TotalPlayers;
    }

    void RaceFinished(int positionFinished) {
        // Next is hidden in sprints and when the player finished last, e.g. PlayerPos 3 with 4
        // players.
        if (IsSprint || PlayerPos+1==TotalPlayers) {
            NextButton.SetActive(false);
        }
        positionFinished--;

        // Each OpN holds the results row for Opponents[N-1]; with no saved key it is 0.
        int Op1 = PlayerPrefs.GetInt("Op1");
        int Op2 = PlayerPrefs.GetInt("Op2");
        int Op3 = PlayerPrefs.GetInt("Op3");
        int Op4 = PlayerPrefs.GetInt("Op4");
        int Op5 = PlayerPrefs.GetInt("Op5");

        Debug.Log("PosOP1 : " + Op1);
        Debug.Log("PosOP2 : " + Op2);
        Debug.Log("PosOP3 : " + Op3);
        Debug.Log("PosOP4 : " + Op4);
        Debug.Log("PosOP5 : " + Op5);
        Debug.Log("PosPL : " + PlayerPos);

        // Names go into child 1 of each row; inactive opponents are written too, but only rows
        // below TotalPlayers are shown.
        Ranks[Op1].transform.GetChild(1).GetComponent<Text>().text = Opponents[0].name;
        Ranks[Op2].transform.GetChild(1).GetComponent<Text>().text = Opponents[1].name;
        Ranks[Op3].transform.GetChild(1).GetComponent<Text>().text = Opponents[2].name;
        Ranks[Op4].transform.GetChild(1).GetComponent<Text>().text = Opponents[3].name;
        Ranks[Op5].transform.GetChild(1).GetComponent<Text>().text = Opponents[4].name;

        for (int i = 0; i < TotalPlayers; i++) {
            Ranks[i].SetActive(true);
        }

        // Written after the opponents so the player's name wins if an opponent index shares this
        // row.
        Ranks[PlayerPos].transform.GetChild(1).GetComponent<Text>().text = "Player";
        if (IsKnockout) {
            // The last row gets the knockout marker. The name shown in it is what the next
            // knockout race compares with opponent names.
            Ranks[TotalPlayers - 1].transform.GetChild(3).gameObject.SetActive(true);
            // When the player finished last, the stored text is Player.
            if (PlayerPos < TotalPlayers) {
                PlayerPrefs.SetString("PlayerElem", Ranks[TotalPlayers - 1].transform.GetChild(1).GetComponent<Text>().text);
            }
        }
        RaceFinishedDetailsObj.SetActive(true);
        IsRaceEnd = true;
    }

    public void TiliControls() {
        BtnSound.Play();
        Player.useAccelerometerForSteer = !Player.useAccelerometerForSteer;

        if (Player.useAccelerometerForSteer) {
            MainTiltImage.sprite = TiltImage;
        }
        if (!Player.useAccelerometerForSteer) {
            MainTiltImage.sprite = ButtonsControls;
        }
    }

    public void Continue() {
        BtnSound.Play();
        // Cancels a StopGame still pending from Paused or the save dialog, so time is not frozen
        // after resuming.
        CancelInvoke("StopGame");
        Time.timeScale = 1f;
        AudioListener.pause = false;
        PausedDialog.SetActive(false);
    }

    public void Restart() {
        BtnSound.Play();
        AdmobAd.Instance().LoadInterstitialAd(false);
        Time.timeScale = 1f;
        AudioListener.pause = false;
        // Stores the current scene name so the same race loads again; CurrentLevel is left
        // unchanged.
        PlayerPrefs.SetString("Level", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Loading");
    }

    public void Home() {
        BtnSound.Play();
        AdmobAd.Instance().LoadInterstitialAd(false);
        Time.timeScale = 1f;
        AudioListener.pause = false;
        PlayerPrefs.SetString("Level", "MainMenu");
        SceneManager.LoadScene("Loading");
    }

    public void Next() {
        BtnSound.Play();
        AdmobAd.Instance().LoadInterstitialAd(false);
        Time.timeScale = 1f;
        AudioListener.pause = false;
        // Advances the level before reloading, e.g. 2 becomes 3 and the next Start sizes a
        // knockout field of 4.
        int level = PlayerPrefs.GetInt("CurrentLevel");
        PlayerPrefs.SetInt("CurrentLevel", level + 1);
        PlayerPrefs.SetString("Level", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene("Loading");
    }

    public void Paused() {
        BtnSound.Play();
        // Audio pauses now and time stops half a second later. Continue undoes both, even before then.
        Invoke("StopGame", 0.5f);
        AudioListener.pause = true;
        PausedDialog.SetActive(true);
    }


}
