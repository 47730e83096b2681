/*
 * Checks the physics and per-frame behaviours of the harbour, highway, garage and main menu
 * scenes. It runs simulated time through Host and reads positions, velocities and component state.
 * The tests set an input axis back to 0 when a later step must not see it. Angles and positions
 * are compared with tolerances, and Near compares pairs of floats within 0.05.
 */
using UnityEngine;
using Xunit;

public class WorldTests : EngineTest {
	static BoatController Boat { get { return Scenes.Boat; } }
	/// <summary>
	/// Live particle count of the engine spume emitter.
	/// </summary>
	static float Spume { get { return Boat.engineSpume.GetComponent<ParticleEmitter>().particleCount; } }

	[Fact]
	public void TheBoatSettlesAThirdUnderAndDrivesAndTurnsOnlyInTheWater() {
		Open("Harbour");
		// After 30 s at rest the boat floats at y 0.5 with no spume.
		Host.Run(30);
		Assert.Equal(0.5f, Boat.transform.position.y, 1);
		Assert.Equal(0f, Spume);

		// Full throttle for 5 s pushes the speed along z past 5 and makes spume appear. The engine
		// sound is at volume 1.3 with a pitch above 0.6.
		Input.SetAxis("Vertical", 1);
		Host.Run(5);
		var body = Boat.GetComponent<Rigidbody>();
		Assert.True(body.velocity.z > 5, "thrust drives it forward");
		Assert.True(Spume > 0);
		var sound = Boat.GetComponent<AudioSource>();
		Assert.Equal(1.3f, sound.volume, 4);
		Assert.True(sound.pitch > 0.6f);

		// Full right for 1 s yaws the boat between 5 and 90 degrees.
		Input.SetAxis("Horizontal", 1);
		Host.Run(1);
		Assert.InRange(Boat.transform.eulerAngles.y, 5f, 90f);

		// Nose down, stern out of the water: no thrust, so no spume.
		Input.SetAxis("Horizontal", 0);
		Boat.transform.eulerAngles = new Vector3(40, 0, 0);
		float spume = Spume;
		Host.Frame();
		Assert.Equal(spume, Spume);

		Boat.transform.eulerAngles = new Vector3();
		// Lifted to y 30 out of the water with the throttle still held, the boat gets neither
		// thrust nor turning over 0.5 s. Under the default gravity it falls at about 9.81 × 0.5 ≈
		// 4.9, past the -4 checked.
		Boat.transform.position = new Vector3(0, 30, 0);
		body.velocity = new Vector3();
		body.angularVelocity = new Vector3();
		Host.Run(0.5f);
		Assert.Equal((0f, 0f, 0f), (body.velocity.x, body.velocity.z, body.angularVelocity.y));
		Assert.True(body.velocity.y < -4, "only gravity acts");
	}

	[Fact]
	public void AFloaterIsLiftedBelowItsFloatHeightNotAboveAndComesToRestWhereLiftMeetsWeight() {
		Open("Harbour");
		var crate = Scenes.Crate.GetComponent<Rigidbody>();
		// The crate starts low enough that the first frame already lifts it.
		Host.Frame();
		Assert.True(crate.velocity.y > 0);

		// At y 5, above its float height, one frame adds only gravity times the fixed step to the
		// velocity.
		Scenes.Crate.transform.position = new Vector3(20, 5, 0);
		crate.velocity = new Vector3();
		Host.Frame();
		Assert.Equal(Physics.gravity.y * Host.FixedStep, crate.velocity.y, 4);

		Host.Run(20);
		// Lift g * (1 - y / floatHeight) balances weight 0.5 g at y = 1.
		Assert.Equal(1f, Scenes.Crate.transform.position.y, 1);
	}

	[Fact]
	public void PickupsHealTheCarSlowTimeAndStopDamageForAWhileAndDamageShowsSmokeAndFire() {
		Open("Highway");
		var car = Scenes.Race.PlayerCars[0];
		var controller = car.GetComponent<RCCCarControllerV2>();

		// Health 250 shows the car's fifth child, and health 50 also shows the sixth.
		Scenes.Health.value = 250;
		Host.Frame();
		Assert.Equal((true, false), (car.transform.GetChild(4).gameObject.activeSelf, car.transform.GetChild(5).gameObject.activeSelf));
		Scenes.Health.value = 50;
		Host.Frame();
		Assert.Equal((true, true), (car.transform.GetChild(4).gameObject.activeSelf, car.transform.GetChild(5).gameObject.activeSelf));

		// Each health pickup adds 100, so 50 becomes 150 and, with the second pickup, 250. A
		// pickup hides when taken and shows again about 4 s later: the first, taken at 0, is
		// hidden at 3.9 s and back by 4.1 s.
		car.transform.position = Scenes.HealthItem.transform.position;
		Host.Frame();
		Assert.Equal((150f, false), (Scenes.Health.value, Scenes.HealthItem.activeSelf));
		car.transform.position = new Vector3();
		Host.Run(2);
		car.transform.position = Scenes.HealthItem2.transform.position;
		Host.Frame();
		car.transform.position = new Vector3();
		Host.Run(1.9f);
		Assert.False(Scenes.HealthItem.activeSelf);
		Host.Run(0.2f);
		Assert.Equal((250f, true, false), (Scenes.Health.value, Scenes.HealthItem.activeSelf, Scenes.HealthItem2.activeSelf));
		Host.Run(2);
		Assert.True(Scenes.HealthItem2.activeSelf);

		// The first pad halves timeScale for between 3.5 and 3.7 s of run time, then restores it
		// to 1.
		car.transform.position = Scenes.JumpPad.transform.position;
		Host.Frame();
		Assert.Equal(0.5f, Time.timeScale);
		Host.Run(3.5f);
		Assert.Equal(0.5f, Time.timeScale);
		Host.Run(0.2f);
		Assert.Equal(1f, Time.timeScale);

		// The second pad turns damage off for between 2.9 and 3.1 s.
		car.transform.position = Scenes.Jump2Pad.transform.position;
		Host.Frame();
		Assert.False(controller.useDamage);
		Host.Run(2.9f);
		Assert.False(controller.useDamage);
		Host.Run(0.2f);
		Assert.True(controller.useDamage);
	}

	[Fact]
	public void TheTurntableTurnsFiftyDegreesASecond() {
		Open("Garage");
		// Rotation is read as a difference of euler y, so the start angle cancels out.
		float start = Scenes.Garage.objects[0].transform.eulerAngles.y;
		Host.Run(1);
		Assert.Equal(50f, Scenes.Garage.objects[0].transform.eulerAngles.y - start, 2);
	}

	[Fact]
	public void RoadPiecesScrollAndLeapfrog() {
		Open("MainMenu");
		// After 10.08 s the two pieces are expected 100 apart, at z 149.5 and 49.5.
		Host.Run(10.08f);
		Assert.Equal((149.5f, 49.5f), (Scenes.Road.RoadPieces[0].transform.position.z, Scenes.Road.RoadPieces[1].transform.position.z), new Near());
	}

	[Fact]
	public void MouseXYawsAndMouseYPitches() {
		Open("MainMenu");
		// One frame of Mouse X at 1 yaws 5 degrees. One frame of Mouse Y at 1 pitches up by 5,
		// which euler x shows as 355.
		Input.SetAxis("Mouse X", 1);
		Host.Frame();
		Input.SetAxis("Mouse X", 0);
		Input.SetAxis("Mouse Y", 1);
		Host.Frame();
		Assert.Equal((355f, 5f), (Scenes.MouseLook.transform.eulerAngles.x, Scenes.MouseLook.transform.eulerAngles.y), new Near());
	}

	class Near : System.Collections.Generic.IEqualityComparer<(float, float)> {
		public bool Equals((float, float) a, (float, float) b) { return System.Math.Abs(a.Item1 - b.Item1) < 0.05f && System.Math.Abs(a.Item2 - b.Item2) < 0.05f; }
		/// <summary>
		/// A constant hash keeps pairs that Equals counts as near from hashing apart.
		/// </summary>
		public int GetHashCode((float, float) value) { return 0; }
	}
}
