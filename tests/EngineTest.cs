using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time, each from a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest {
	protected EngineTest() {
		Host.Reset();
		Scenes.Register();
	}

	/// <summary>Loads a scene and plays its first frame.</summary>
	protected static void Open(string scene) {
		Host.LoadScene(scene);
		Host.Frame();
	}

	protected static string ActiveScene { get { return SceneManager.GetActiveScene().name; } }
}
