using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	// Opens the scene that the screen before saved under "Level".
	void Start () {
		SceneManager.LoadScene(PlayerPrefs.GetString("Level"));
	}
}
