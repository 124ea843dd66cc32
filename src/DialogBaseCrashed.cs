using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The end of a round (lost, or out of time): the round's cash goes to the current tank type and
/// to the scores, and the progress is saved and reported.
/// </summary>
public class DialogBaseCrashed : MonoBehaviour {
	public Text cashT;

	public virtual void init(int cash) {
		GameObject.Find("Canvas").GetComponent<BattleController>().deactivateEngines();
		cashT.text = Game.priceToFormat(cash);
		Game.CurrentTankTypeCampaign.cash += cash;
		Game.instance.addScores(cash);
		Game.instance.saveGame();
		GPGS.instance.afterBattle();
	}
}
