using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen before a battle in scene 0: the cash of the current tank type and the battle button.
/// </summary>
public class BeforeBattle : MonoBehaviour {
	public Text cashT;

	void Start() {
		init();
	}

	public void init() {
		cashT.text = Game.priceToFormat(Game.CurrentTankTypeCampaign.cash);
	}

	/// <summary>
	/// The battle button: starts the chosen level in scene 1.
	/// </summary>
	public void onBattle(int level) {
		Game.currentLevel = level;
		Game.instance.loadingScreen();
		UnityEngine.SceneManagement.SceneManager.LoadScene(1);
	}
}
