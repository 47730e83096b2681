/*
 * Resets time scale and audio pause on start and calls AdmobAd's LoadInterstitialAd; Home plays
 * the button sound, stores MainMenu under Level and loads Loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

    private AudioSource BtnSound;

	// Use this for initialization
	void Start () {

        BtnSound = GameObject.FindGameObjectWithTag("Music").transform.GetChild(0).GetComponent<AudioSource>();
        Time.timeScale = 1f;
        AudioListener.pause = false;
        AdmobAd.Instance().LoadInterstitialAd(false);
    }
	
	public void Home () {
        BtnSound.Play();
        PlayerPrefs.SetString("Level", "MainMenu");
        SceneManager.LoadScene("Loading");

    }
}
