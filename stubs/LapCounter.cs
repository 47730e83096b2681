// Stand-in for the race's lap-counting asset, written from what the race scene reads. On a
// straight track along z, starting at z 0, it ranks the player car and the opponents by distance
// covered each frame (inactive opponents at the back), saves PlayerPos and Op1..Op5 as 0-based
// places, shows "Lap n/N", and sends RaceFinished with the player's 1-based place once the
// player has covered the last lap.
using System;
using System.Linq;
using UnityEngine;

public class LapCounter : MonoBehaviour {
	public GameObject RaceManager;
	public GameObject[] Opponents;
	public GUIText LapDetails;
	public float LapLength = 500;
	public int Laps = 2;
	bool finished;

	void Update() {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (finished || player == null) {
			return;
		}
		var order = Opponents.Append(player).OrderByDescending(car => car.activeInHierarchy ? car.transform.position.z : float.MinValue).ToList();
		int place = order.IndexOf(player);
		PlayerPrefs.SetInt("PlayerPos", place);
		for (int i = 0; i < Opponents.Length; i++) {
			PlayerPrefs.SetInt("Op" + (i + 1), order.IndexOf(Opponents[i]));
		}
		float lapsCovered = player.transform.position.z / LapLength;
		LapDetails.text = "Lap " + Math.Clamp((int)lapsCovered + 1, 1, Laps) + "/" + Laps;
		if (lapsCovered >= Laps) {
			finished = true;
			RaceManager.SendMessage("RaceFinished", place + 1);
		}
	}
}
