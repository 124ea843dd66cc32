/*
 * Sets up one base with a fixed pool of hit points and an HP bar on the HUD that tracks the "top"
 * child. For team 1 it also places an artillery model beside the base and gives it a BaseSPG.
 * BattleController calls init once per side right after creating the base. onDeath removes the bar
 * and colliders, stops the battle clock and opens an end-of-battle dialog chosen by team.
 */
using UnityEngine;
using UnityEngine.UI;

public class Base : MonoBehaviour {

	public Destroyable destroyable;
	public GameObject hpBar;
	public GUIHPBar guiHPBar;
	public Transform top;
	public int team;
	/// <summary>
	/// Explosion prefab shared by every base; the first init loads it and later bases reuse it.
	/// </summary>
	public static Object DEATH;
	public BaseSPG baseSPG;

	public void init(int team, int hp = 30) {
		if(DEATH == null)
			DEATH = Resources.Load<GameObject>("Prefabs/Battle/DeathExplosionBase");
		this.team = team;
		destroyable = new Destroyable(hp);
		top = transform.FindChild("top");
		hpBar = Instantiate(Resources.Load<GameObject>("UI/Prefabs/HPBar"));
		hpBar.transform.SetParent(GameObject.Find("HUD").transform);
		hpBar.transform.localScale = new Vector3(1, 1, 1);
		guiHPBar = hpBar.GetComponent<GUIHPBar>();
		guiHPBar.init(destroyable, top);
		guiHPBar.setSize(new Vector2(450, 38));

		// Only team 1, the player's base in BattleController, gets artillery. The path is built
		// from campaign, type folder and name, e.g. type 3 named N gives Tanks/<camp>/SPG/N/N. If
		// no prefab is found there, baseSPG stays null.
		if(team == 1) {
			InfoTank infoTank = Game.CurrentTankTypeCampaign.artillery;
			GameObject model = null;
			string url = ("Tanks/" + Game.getCampName(infoTank.campaign) + "/");
			switch(infoTank.type) {
				case 1: url += "TANK/"; break;
				case 2: url += "AT-SPG/"; break;
				case 3: url += "SPG/"; break;
			}
			url += infoTank.name + "/" + infoTank.name;
			GameObject prefab = Resources.Load<GameObject>(url);
			if(prefab != null) {
				transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
				// The gun is created as a sibling of the base, at local offset (10, 0, 5) under
				// the same parent.
				model = Instantiate(prefab, transform.parent);
				model.name = prefab.name;
				model.transform.localPosition = new Vector3(10, 0, 5);
				model.transform.localRotation = Quaternion.Euler(0, 0, 0);
				baseSPG = model.AddComponent<BaseSPG>();
				baseSPG.init(infoTank);
			}
		}
	}

	public void onDeath() {
		Destroy(hpBar);
		foreach(Collider col in transform.GetComponents<Collider>()) {
			col.enabled = false;
		}
		Object death = Instantiate(DEATH);
		(death as GameObject).transform.position = transform.GetComponent<BoxCollider>().bounds.center;
		if(Game.isSound)
			GetComponent<AudioSource>().Play();

		BattleController battleController = GameObject.Find("Canvas").GetComponent<BattleController>();
		// Clearing isActive stops BattleController's round clock, so a time-out dialog cannot open
		// after this one.
		battleController.isActive = false;
		// Losing the team 1 base is a defeat, while the fall of any other base completes the
		// level; both dialogs receive the cash earned.
		if(team == 1) {
			GameObject dialog = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogBaseCrashed"));
			dialog.transform.parent = GameObject.Find("Canvas").transform;
			dialog.transform.localScale = new Vector3(1, 1, 1);
			dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
			dialog.GetComponent<DialogBaseCrashed>().init(battleController.cash);
		} else {
			GameObject dialog = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogLevelCompleate"));
			dialog.name = "DialogLevelCompleate";
			dialog.transform.parent = GameObject.Find("Canvas").transform;
			dialog.transform.localScale = new Vector3(1, 1, 1);
			dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
			dialog.GetComponent<DialogLevelCompleate>().init(battleController.cash);
		}
	}
}
