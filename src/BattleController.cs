/*
 * Runs one battle. init builds the map, both bases and the enemy nation. Update then grows the
 * performance resource, spawns enemy tanks on a timer and ends the round on time-out. Tanks made
 * by createTank are only tracked once activateTank adds them to playerTanks or enemyTanks. List
 * order drives updateTargets: the first tank of each side attacks and each later tank follows the
 * one before it, and removeTank, called from BaseTank.onDeath, undoes this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BattleController : MonoBehaviour {
	/// <summary>
	/// Static, so it keeps its value across battles; when true, init holds the round behind a start
	/// dialog.
	/// </summary>
	public static bool isStartDialog = true;
	public Text deathTanks;
	public Transform map;
	public GameObject playerBase;
	public GameObject enemyBase;
	public MapLevel mapLevel;
	public List<GameObject> enemyTanks = new List<GameObject>();
	public List<GameObject> playerTanks = new List<GameObject>();
	public AudioSource audioSource;
	/// <summary>
	/// One flag per side at index team - 1, set when that side creates a tank; the enemy flag
	/// limits spawning in createEnemyTank.
	/// </summary>
	public bool[] isBlockCreateTanks = new bool[2];
	public GUIBattleScroll battleScroll;
	public GUIBattleTanksPanel tanksPanel;
	public BaseSPG baseSPG;
	public bool isActive = true;
	public float perfomance;
	public float perForSec;
	public float enemyCreationTime;
	public float time;
	public int cash;
	public int destroyedTanks;
	private int enemyNation;

	void Start() {
		audioSource = gameObject.AddComponent<AudioSource>();
		audioSource.loop = false;
		isBlockCreateTanks = new bool[2];
		init();
	}

	public void init() {
		// enemyNation starts at 0, so this draws at least once and repeats until it gets 1, 2 or 3
		// different from the player's campaign type.
		while(enemyNation == 0 || enemyNation == (int)Game.CurrentTankTypeCampaign.campaignType)
			enemyNation = Random.Range(1, 4);
		mapLevel = new MapLevel(Game.currentLevel);
		enemyCreationTime = 0;
		// E.g. level 2 gives an atmosphere thickness of 0.8.
		RenderSettings.skybox.SetFloat("_AtmosphereThickness", 0.2f + 0.3f * Game.currentLevel);
		map = Instantiate(Resources.Load<GameObject>("Battle/Maps/Town")).transform;
		map.name = "map";
		battleScroll.init();
		tanksPanel.init();
		playerBase = Instantiate(Resources.Load<GameObject>("Battle/Objects/base"), map.FindChild("base1"), false);
		playerBase.GetComponent<Base>().init(1, Game.getBaseHp(Game.CurrentTankTypeCampaign.factory));
		// Read after Base.init, which is what creates the player base's artillery.
		baseSPG = playerBase.GetComponent<Base>().baseSPG;
		enemyBase = Instantiate(Resources.Load<GameObject>("Battle/Objects/base"), map.FindChild("base2"), false);
		enemyBase.GetComponent<Base>().init(2, mapLevel.enemyBaseHp);
		enemyBase.GetComponent<Base>().guiHPBar.setColor("c00202");
		perForSec = Game.getPerfomance(0);
		perfomance = 0;
		if(isStartDialog) {
			// This only stops the round clock; Update still grows performance and spawns enemies.
			isActive = false;
			GameObject dialog = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogStart"));
			dialog.transform.parent = GameObject.Find("Canvas").transform;
			dialog.transform.localScale = new Vector3(1, 1, 1);
			dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
			dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
		}
	}

	public void createTank(Tank tank, int team) {
		Debug.Log("createTank");
		GameObject model = null;
		string url = ("Tanks/" + Game.getCampName(tank.infoTank.campaign) + "/");
		switch(tank.infoTank.type) {
			case 1: url += "TANK/"; break;
			case 2: url += "AT-SPG/"; break;
			case 3: url += "SPG/"; break;
		}
		url += tank.infoTank.name + "/" + tank.infoTank.name;
		GameObject go = Resources.Load<GameObject>(url);
		if(go != null) {
			transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			model = Instantiate(go);
			model.name = go.name;
			model.tag = "Tank";
			// The tank starts at its side's base but joins no list until activateTank is called.
			model.transform.position = (team == 1 ? playerBase : enemyBase).transform.position;
			model.transform.localRotation = Quaternion.Euler(0, 0, 0);
			BaseTank baseTank = model.AddComponent<BaseTank>();
			baseTank.battleTank = new BattleTank(tank);
			baseTank.battleTank.team = team;
			isBlockCreateTanks[team - 1] = true;
			// Player tanks cost perCost from performance; enemy tanks are free and are turned to
			// face the player with yRot 180.
			if(team != 1)
				baseTank.yRot = 180;
			else
				perfomance -= tank.infoTank.perCost;
		}
	}

	public void removeTank(GameObject go) {
		BaseTank baseTank = go.GetComponent<BaseTank>();
		if(baseTank.battleTank.team == 1)
			playerTanks.Remove(go);
		else
			enemyTanks.Remove(go);
		updateTargets();
	}

	public void activateTank(BaseTank baseTank) {
		if(baseTank.battleTank.team == 1)
			playerTanks.Add(baseTank.gameObject);
		else
			enemyTanks.Add(baseTank.gameObject);
		baseTank.activate();
		updateTargets();
	}

	public void updateTargets() {
		Transform target = null;
		// Player tanks target the first enemy tank, or the enemy base when there are none. The
		// base artillery only ever gets a tank as its target, and null otherwise.
		if(enemyTanks.Count > 0) {
			target = enemyTanks[0].transform;
			baseSPG.target = target;
		} else {
			target = enemyBase.transform;
			baseSPG.target = null;
		}
		int i = 0;
		// With players [A, B, C], A gets no nextTank and fights, B follows A, and C follows B.
		foreach(var ptank in playerTanks) {
			ptank.GetComponent<BaseTank>().target = target;
			if(i > 0)
				ptank.GetComponent<BaseTank>().nextTank = playerTanks[i - 1].transform;
			else if(i == 0)
				ptank.GetComponent<BaseTank>().nextTank = null;
			i++;
		}
		if(playerTanks.Count > 0)
			target = playerTanks[0].transform;
		else
			target = playerBase.transform;
		i = 0;
		foreach(var etank in enemyTanks) {
			etank.GetComponent<BaseTank>().target = target;
			if(i > 0)
				etank.GetComponent<BaseTank>().nextTank = enemyTanks[i - 1].transform;
			else if(i == 0)
				etank.GetComponent<BaseTank>().nextTank = null;
			i++;
		}
	}

	private void createEnemyTank() {
		// Spawns only when the enemy flag is clear or no enemy tank is active.
		if(!isBlockCreateTanks[1] || enemyTanks.Count == 0) {
			Tank tank = new Tank();
			EnemyTank enemyTank = mapLevel.tankIds[Random.Range(0, mapLevel.tankIds.Length)];
			int grade = enemyTank.grade;
			if(enemyTank.isGradeRandom)
				grade = Random.Range(0, grade + 1);
			// Random.Range(1, 3) yields type 1 or 2, so enemy spawns are never type 3.
			tank.infoTank = Game.getInfoTank(enemyTank.level, enemyNation, Random.Range(1, 3));
			tank.id = tank.infoTank.id;
			tank.grade = grade;
			createTank(tank, 2);
		}
	}

	public void deactivateEngines() {
		foreach(GameObject go in playerTanks) {
			go.GetComponent<BaseTank>().isDeactivated = true;
			Destroy(go.GetComponent<BaseTank>().moveAudioSource);
		}
		foreach(GameObject go in enemyTanks) {
			go.GetComponent<BaseTank>().isDeactivated = true;
			Destroy(go.GetComponent<BaseTank>().moveAudioSource);
		}
	}

	public void onPause() {
		ClickSound.play();
		Game.instance.GetComponent<AudioListener>().enabled = false;
		// Time scale 0 also makes Time.deltaTime zero, which freezes Update's performance, spawn
		// and round timers.
		Time.timeScale = 0;
		GameObject dialog = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogPause"));
		dialog.transform.parent = GameObject.Find("Canvas").transform;
		dialog.transform.localScale = new Vector3(1, 1, 1);
		dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
	}

	public void onPlane() {
		Transform target = enemyTanks.Count > 0 ? enemyTanks[0].transform : enemyBase.transform;
		Vector3 pos = target.position;
		// The plane spawns 10 units before the target along Z.
		pos.z -= 10f;
		GameObject plane = Instantiate(Resources.Load<GameObject>("Battle/Plane/Plane"), pos, new Quaternion());
		plane.transform.GetChild(0).GetComponent<PlaneController>().target = target;
	}

	private void Update() {
		// Performance grows by perForSec each second, e.g. 2 per second over 3 s adds 6.
		perfomance += perForSec * Time.deltaTime;
		enemyCreationTime += Time.deltaTime;
		if(enemyCreationTime >= mapLevel.enemyRateCreation) {
			// Resetting to 0 drops any overshoot past enemyRateCreation.
			enemyCreationTime = 0;
			createEnemyTank();
		}
		if(isActive) {
			deathTanks.text = destroyedTanks.ToString();
			time += Time.deltaTime;
			if(time > Game.roundTime) {
				onTimeOut();
			}
		}
	}

	private void onTimeOut() {
		// Clearing isActive stops the clock, so the time-out runs only once.
		isActive = false;
		GameObject dialog = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogTimeOut"));
		dialog.transform.parent = GameObject.Find("Canvas").transform;
		dialog.transform.localScale = new Vector3(1, 1, 1);
		dialog.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
		dialog.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
		dialog.GetComponent<DialogBaseCrashed>().init(cash);
	}
}
