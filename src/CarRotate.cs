using UnityEngine;

public class CarRotate : MonoBehaviour {

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// 50 degrees per second regardless of frame rate, so one full turn every 7.2 seconds.
		transform.Rotate (0, 50f * Time.deltaTime, 0);
	}
}
