using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Starts the game as the Unity player would: scene 0 with the saved (or a new) profile, then a
/// battle of the last open level, with the player's taps, until the round ends.
/// </summary>
public static class Program {
	public const int maxFrames = 30000;

	public static void Main() {
		Scenes.register();
		Engine.Reset();
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
		BattleHost.frame();
		int level = Game.CurrentTankTypeCampaign.levels.Count;
		Debug.Log("Profile: " + Game.getCampName((int)Game.instance.currentCampaign) + " " + Game.getTankType((int)Game.instance.currentTankType) + ", cash " + GameObject.Find("BeforeBattle").GetComponent<BeforeBattle>().cashT.text + ", levels open " + level + ", kills " + Game.killedTanks);
		GameObject.Find("BeforeBattle").GetComponent<BeforeBattle>().onBattle(level);
		BattleHost.frame();
		Object.FindObjectsOfType<DialogStart>()[0].onStart();
		BattleController bc = GameObject.Find("Canvas").GetComponent<BattleController>();
		float nextPlane = Time.time;
		for (int i = 0; i < maxFrames && Object.FindObjectsOfType<DialogBaseCrashed>().Length == 0; i++) {
			foreach (GUIBattleTankWidget widget in Object.FindObjectsOfType<GUIBattleTankWidget>()) {
				if (widget.GetComponent<Button>().interactable) {
					widget.onClick();
					break;
				}
			}
			if (Time.time >= nextPlane) {
				Debug.Log("Air strike");
				bc.onPlane();
				nextPlane = Time.time + Game.aviationCooldown;
			}
			BattleHost.frame();
		}
		DialogBaseCrashed end = Object.FindObjectsOfType<DialogBaseCrashed>()[0];
		Debug.Log("Round ended: " + end.gameObject.name.Replace("(Clone)", "") + " after " + bc.time.ToString("F1") + " s, cash won " + end.cashT.text + ", destroyed tanks " + bc.destroyedTanks);
		Debug.Log("Cash of the tank type: " + Game.priceToFormat(Game.CurrentTankTypeCampaign.cash));
		Debug.Log("Stars: " + Game.stars + ", levels open: " + Game.CurrentTankTypeCampaign.levels.Count + ", kills: " + Game.killedTanks + ", scores: " + Game.scores);
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}
}
