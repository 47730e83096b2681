using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class WaterSurface : MonoBehaviour {		// attach to pool.  Used by BoatController
	
	// these vars store what the wave heights should be.
	// the changes due to the waves are actually calculated in BoatController
	public float waveFreq1 = 0f;
	public float waveXMotion1 = 0.08f;
	public float waveYMotion1 = 0.015f;
	
	public float waveFreq2 = 1.3f;
	public float waveXMotion2 = 0.025f;
	public float waveYMotion2 = 0.1f;
	
	public float waveFreq3 = 0.3f;
	public float waveXMotion3 = 0.125f;
	public float waveYMotion3 = 0.03f;
	
	// drag multiplier when submerged
	public int waterDragFactor = 8;


	/// <summary>
	/// Forced to a trigger so hulls enter the volume and get OnTriggerStay. The top of its bounds
	/// is their water line.
	/// </summary>
	void Start() {
		GetComponent<Collider>().isTrigger = true;
	}
	
}
