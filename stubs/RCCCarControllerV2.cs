// Stand-in for the car controller asset (RCCCarControllerV2), written from its callers in src/.
// It doesn't drive: the host moves the cars, as physics and AI would. It keeps the switches that
// the HUD reads back from PlayerPrefs, the reset, and damage to the health bar on impacts.
using UnityEngine;
using UnityEngine.UI;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool canControl = true;
	public bool useDamage = true;
	public bool useAccelerometerForSteer;
	public Slider HealthBar;
	public bool engineRunning;
	public bool lightsOn;

	void Start() {
		engineRunning = PlayerPrefs.GetInt("Engine") == 1;
		lightsOn = PlayerPrefs.GetInt("Lights") == 1;
	}

	public void KillOrStartEngine() {
		engineRunning = !engineRunning;
		PlayerPrefs.SetInt("Engine", engineRunning ? 1 : 0);
	}

	public void LightsOnOff() {
		lightsOn = !lightsOn;
		PlayerPrefs.SetInt("Lights", lightsOn ? 1 : 0);
	}

	/// <summary>Back on its wheels: pitch and roll 0, position and heading kept, at rest.</summary>
	public void ResetNew() {
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		Rigidbody body = GetComponent<Rigidbody>();
		if (body) {
			body.velocity = new Vector3();
			body.angularVelocity = new Vector3();
		}
	}

	/// <summary>Ten points of health for every m/s of impact speed, while damage is on.</summary>
	void OnCollisionEnter(Collision collision) {
		if (useDamage && HealthBar) {
			HealthBar.value -= 10 * collision.relativeVelocity.magnitude;
		}
	}
}
