using UnityEngine;

/// <summary>
/// Floating, motor and rudder physics. Every force is applied only in physics steps where a water
/// trigger was touched.
/// </summary>
public class BoatController : MonoBehaviour {   // Controls for the boat
	public bool canControl = true;		// Set to false to stop responding to controller input
	public float mass = 3000;			// Hull mass (before water proofing)
	public float motorForce = 10000;	// Force of boat motor
	public int rudderSensivity = 45;	// Rudder turn rate (in degrees/sec)
	public float angularDrag = 0.8f;
	public float cogY = -0.5f;			// Centre of gravity (vertical offset from normal)
	public int volume = 9000; // Water proofing volume
	public Vector3 size = new Vector3(3, 3, 6);     // width, height, length (body size)
	Vector3 drag = new Vector3(6, 4, 0.2f);   // Drag force for x (roll), y (brake), z (traction)
	
	public AudioClip engineSound;
	public Transform engineSpume;   // optional particles which emit from rear under throttle

	void Start() {	// Add rigidbody and audio source if neccessary
        if (!GetComponent<Rigidbody>()) {
            gameObject.AddComponent<Rigidbody>();
        }
		GetComponent<Rigidbody>().mass = mass;
		GetComponent<Rigidbody>().drag = 0.1f;	// subsonic drag is a little weird
		GetComponent<Rigidbody>().angularDrag = angularDrag;
		GetComponent<Rigidbody>().centerOfMass = new Vector3(0,cogY,0);
        GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
        if (!GetComponent<AudioSource>()){
			gameObject.AddComponent<AudioSource>();
		}
        GetComponent<AudioSource>().clip = engineSound;
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().Play();
	}
	
	// variables for rpm filtering
	float rpmPitch;
	
	WaterSurface waterSurface;

	void FixedUpdate() {
		// OnTriggerStay runs after FixedUpdate, so this is the surface seen in the previous step.
		// It is cleared below, so leaving the water stops all forces and input.
		if (waterSurface == null) {
			return;
		}
		
		float accel = 0;
		float steering = 0;
		// don't get input when you're out of control
		if (canControl){
			accel = Input.GetAxis("Vertical");
			steering = Input.GetAxis("Horizontal");
		}
		
		float water = waterSurface.GetComponent<Collider>().bounds.max.y;
		float dy = transform.position.y - water;
		
		// Fraction of hull height below the water line, 0..1. With size.y 3, the centre at the
		// surface gives 0.5 and 1.5 below gives 1.
		float submergedRatio = Mathf.Clamp01((-dy + .5f*size.y)/size.y);
						
		// make point read where the water should be, given its current position and the waves
		Vector3 floatPoint = transform.TransformPoint(-new Vector3(transform.right.y*size.x*.5f, 0, transform.forward.y*size.z*.5f));
		// waveFreq1 defaults to 0 and Sin(0) is 0, so the first wave term adds nothing until that
		// frequency changes.
		floatPoint.x += waterSurface.waveXMotion1*Mathf.Sin(waterSurface.waveFreq1*Time.time) + waterSurface.waveXMotion2*Mathf.Sin(waterSurface.waveFreq2*Time.time) + waterSurface.waveXMotion3*Mathf.Sin(waterSurface.waveFreq3*Time.time);
		floatPoint.z += waterSurface.waveYMotion1*Mathf.Sin(waterSurface.waveFreq1*Time.time) + waterSurface.waveYMotion2*Mathf.Sin(waterSurface.waveFreq2*Time.time) + waterSurface.waveYMotion3*Mathf.Sin(waterSurface.waveFreq3*Time.time);
		
		// Lift is volume times submerged fraction times g. With mass 3000 and volume 9000 the hull
		// settles about one third submerged.
		GetComponent<Rigidbody>().AddForceAtPosition(-volume * submergedRatio*Physics.gravity, floatPoint);
		
		// Motor thrust 
		Vector3 engine = new Vector3(0, -size.y*.5f, -size.z*.5f);
		Vector3 engineWorld = transform.TransformPoint(engine);
		// Thrust only while the stern bottom point is below the water line.
		if (engineWorld.y < water) {
			// Full steering at 45 gives 0.45 degrees of thrust deflection.
			float theta = (steering * rudderSensivity/100) * Mathf.Deg2Rad;
			Vector3 fwdRotated = transform.forward * Mathf.Cos(theta) - transform.right * Mathf.Sin(theta);
				
			GetComponent<Rigidbody>().AddForceAtPosition(fwdRotated * motorForce * accel, engineWorld);  // also accept sideways thrust from rudder
			
			// propellor spume at back
			if (engineSpume != null) {
				engineSpume.GetComponent<ParticleEmitter>().minEmission = Mathf.Abs(accel);
				engineSpume.GetComponent<ParticleEmitter>().maxEmission = Mathf.Abs(accel);
				engineSpume.GetComponent<ParticleEmitter>().Emit();
			}
		}
		
		// Underwater drag
		// note this isn't quite right - should be using the center of *underwater* volume;
		// but it is a useful approximation when the boat is (properly) sinking on its nose
		Vector3 localVel = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		// Sideways slip is damped 30 times more than forward motion (6 against 0.2).
		Vector3 localDrag = - Vector3.Scale(localVel, drag);
		// Depth of the lowest hull point below the centre, from tilt. A level boat gives 0 + 1.5 =
		// 1.5.
		float dragDepth = Mathf.Abs(transform.forward.y)*size.z*.5f + Mathf.Abs(transform.up.y)*size.y*.5f;   // depth of the drag point below the water line
		Vector3 dragPoint = new Vector3(transform.position.x, water-dragDepth, transform.position.z);    // x and z are same as cog
		// Multiplying by speed makes this drag quadratic. Submersion scales it from 1 up to
		// waterDragFactor, e.g. 4.5 at half submerged with factor 8.
		GetComponent<Rigidbody>().AddForceAtPosition(transform.TransformDirection(localDrag) * 
		                                                           GetComponent<Rigidbody>().velocity.magnitude * 
		                                                           (1 + submergedRatio * (waterSurface.waterDragFactor-1)), dragPoint);        
		GetComponent<Rigidbody>().AddForce(transform.TransformDirection(localDrag) * 500);
		
		// Rudder
		float yVel = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward);
		// Torque grows with forward speed squared, so the boat cannot turn at rest and turns the
		// same way in reverse.
		GetComponent<Rigidbody>().AddTorque(transform.up * yVel * yVel * rudderSensivity * steering);
		
		// we didn't necessarily change the waterSurface this tick
		waterSurface = null;

		// sound effect
		GetComponent<AudioSource>().volume = .3f + Mathf.Abs(accel);
		// Time.deltaTime is the fixed step here, so pitch follows the throttle slowly: 0.008 of
		// the gap per 0.02 s step.
		rpmPitch = Mathf.Lerp (rpmPitch, Mathf.Abs(accel), Time.deltaTime*.4f);
		GetComponent<AudioSource>().pitch = .3f + .7f*rpmPitch;
	}
	
	void OnTriggerStay(Collider col) {
		// is the trigger the water surface?
		if (col.GetComponent<WaterSurface>() != null) {
			waterSurface = col.GetComponent<WaterSurface>();
		}
	}
}
