using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does: the example's scenes and prefabs, scene 0, frames.
/// </summary>
public static class World {
	private static bool registered;

	/// <summary>
	/// A new start of the program: scene 0 with the saved profile, or a new one when fresh.
	/// </summary>
	public static void start(bool fresh = true) {
		if (!registered) {
			Scenes.register();
			registered = true;
		}
		Engine.Reset();
		BattleHost.reset();
		Game.instance = null;
		Localization.instance.language = "English";
		Random.InitState(7);
		if (fresh) {
			PlayerPrefs.DeleteAll();
		}
		SceneManager.LoadScene(0);
		BattleHost.frame();
	}

	/// <summary>
	/// The before-battle button for a level, then the start dialog's button: the round runs.
	/// </summary>
	public static BattleController battle(int level = 1, bool pressStart = true) {
		GameObject.Find("BeforeBattle").GetComponent<BeforeBattle>().onBattle(level);
		BattleHost.frame();
		if (pressStart) {
			Object.FindObjectsOfType<DialogStart>()[0].onStart();
		}
		return GameObject.Find("Canvas").GetComponent<BattleController>();
	}

	public static void run(float seconds) {
		for (float t = 0; t < seconds; t += Time.fixedDeltaTime) {
			BattleHost.frame();
		}
	}

	public static T find<T>() where T : Component {
		T[] found = Object.FindObjectsOfType<T>();
		return found.Length > 0 ? found[0] : null;
	}
}
