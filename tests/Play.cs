using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the levels that the start builds, as a player would: keys, the mouse and frames.
/// </summary>
static class Play {
	// Starts the program afresh and chooses a method in the menu (key 1, 2 or 3).
	public static void Start(int method) {
		StaticStore.FirstStart = true;
		Engine.Boot(Stage.Menu, Stage.Level);
		Key(KeyCode.Alpha1 + method);
	}

	public static void Key(KeyCode key) {
		Input.Press(key);
		Engine.Frame();
		Input.Release(key);
	}

	// Mouse control: the mouse where it gives hz, the button held.
	public static void Sing(float hz) {
		Input.mousePosition = new Vector3(200 + hz / 5, 0, 0);
		Input.Press(KeyCode.Mouse0);
	}

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
	public static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
	public static GameObject[] Named(string name) => Engine.Objects.Where(g => g.name == name).ToArray();
	public static FreqOriginScript Origin => Find<FreqOriginScript>("FreqOrigin");
	public static string Score => Find<UnityEngine.UI.Text>("ScoreText").text;
}
