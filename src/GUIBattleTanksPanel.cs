/*
 * Gives each widget under Container the current tank type's tanks in child order, stopping once
 * the tanks run out.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIBattleTanksPanel : MonoBehaviour {

	public void init() {
		Transform container = transform.FindChild("Container");
		int i = 0;
		foreach (Transform child in container) {
			child.GetComponent<GUIBattleTankWidget>().init(Game.CurrentTankTypeCampaign.tanks[i]);
			i++;
			if (i == Game.CurrentTankTypeCampaign.tanks.Count) break;
		}
	}
}
