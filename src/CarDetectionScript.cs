/*
 * Reacts to trigger zones and to a health slider for a car. Jump zones slow time or suspend car
 * damage, and delayed Invoke calls undo each effect. Health pickups raise the slider, are hidden,
 * and are re-enabled four seconds later through a first-in, first-out queue. Each frame, children
 * 4 and 5 are switched on or off by health thresholds. Start must run before Update, because
 * Update reads the slider that Start assigns.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CarDetectionScript : MonoBehaviour {

	private Camera EffectCam;
	public Slider  HealthBar;
	private RCCCarControllerV2 CarController;
	private bool IsInJumpState;
	private Queue<GameObject> Items = new Queue<GameObject> ();
		

	// Use this for initialization
	void Start () {

		// Replaces any Inspector-assigned slider with the first Slider found in the scene.
		HealthBar = (Slider) FindObjectOfType (typeof(Slider));

		CarController = GetComponent<RCCCarControllerV2> ();
	}
	
	// Update is called once per frame
	void Update () {

		if (IsInJumpState) {
			// This is reapplied every frame while the flag is set, until EnableDamage clears it.
			CarController.useDamage = false;

		}

		// Below 100, both children are active: for example, 80 enables children 4 and 5, while 200
		// enables only child 4.
		if(HealthBar.value < 300f){
			transform.GetChild(4).gameObject.SetActive(true);
		}
		else {
			transform.GetChild(4).gameObject.SetActive(false);
		}

		if (HealthBar.value <100f) {
			transform.GetChild(5).gameObject.SetActive(true);
		}
		else {
			transform.GetChild(5).gameObject.SetActive(false);
		}
	}
		
	void OnTriggerEnter(Collider other )
	{
		if(other.gameObject.tag =="Jump"){
			Time.timeScale = 0.5f;
			// Invoke runs on scaled time, so at half speed the 1.8 seconds takes about 3.6 real
			// seconds.
			Invoke ("EndSlowMotion", 1.8f);
		}

		if(other.gameObject.tag == "Dodge"){
			Debug.Log ("Cash 2X");
		}

		if(other.gameObject.tag =="Jump2"){
			IsInJumpState = true;
			Invoke ("EnableDamage", 3f);

		}

		if(other.gameObject.tag == "Health"){
			// Slider clamps the value to its maxValue.
			HealthBar.value += 100;
			Items.Enqueue (other.gameObject);
			other.gameObject.SetActive (false);
			Invoke ("RecreateItem", 4f);
		
		}

	}
	void RecreateItem(){
		// Each call brings back the pickup taken earliest, the one it was invoked for.
		Items.Dequeue ().SetActive (true);
	}
		
	void EndSlowMotion()
	{
		Time.timeScale = 1;
	}

	void EnableDamage()
	{
		IsInJumpState = false;
		CarController.useDamage = true;
	}

}
