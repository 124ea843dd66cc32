/*
 * Keeps one persistent object that holds the tank catalogue and the player's campaign progress for
 * the session. Start parses tank data from JSON, then restores premium status, kill and score
 * counters and the campaign tree from PlayerPrefs entries encrypted with the device identifier,
 * and builds a fresh profile when none decrypts. The tree runs from Campaign to TankTypeCampaign
 * to tanks and levels, and saveGame writes it back in the same shape together with the counters.
 * Counters, stars and prices are kept as B64X-encoded strings and decoded on each read. Static
 * helpers turn upgrade levels into prices, production, base health and plane damage.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using SimpleJSON;

public class Game : MonoBehaviour {
	public UnityEngine.Object infoTanksjson;
	public delegate void OnPremiumDelegate();
	public static event OnPremiumDelegate OnPremium;

	/// <summary>
	/// Set by the first Start; later copies destroy themselves. The lookups, counters and
	/// current-campaign properties read through it, so they need Start to have run.
	/// </summary>
	public static Game instance;
	public List<InfoTank> infoTanks = new List<InfoTank>();
	public List<Campaign> campaigns = new List<Campaign>();

	private const string key = "profile";
	private DESEncryption encriptor;
	/// <summary>
	/// These stay encoded; the static properties isPremium, stars, killedTanks and scores decode
	/// them on each read.
	/// </summary>
	private string _isPremium = string.Empty;
	private string _stars = string.Empty;
	private string _killedTanks = string.Empty;
	private string _scores = string.Empty;


	public static float adRestTime = 120;
	public static float premiumRestTime = 300;
	public static float roundTime = 240;


	public CAMPAIGN currentCampaign;
	public TANK_TYPE currentTankType;
	public static int currentLevel;
	public static float lastAd;
	public static float lastPremiumShow;
	public static bool isMusic;
	public static bool isSound;



	/// <summary>
	/// Rows are tank levels 1 to 7 and columns are grades 1 to 3. getUpgradePrice reads one cell
	/// and multiplies it by five, so tank level 2, grade 3 returns five times the entry made from
	/// "1200".
	/// </summary>
	private static string[,] greadePrices = new string[,] {
		{ B64X.Encode("100"), B64X.Encode("250"), B64X.Encode("500") },
		{ B64X.Encode("500"), B64X.Encode("750"), B64X.Encode("1200") },
		{ B64X.Encode("1200"), B64X.Encode("1800"), B64X.Encode("3000") },
		{ B64X.Encode("3000"), B64X.Encode("4500"), B64X.Encode("7000") },
		{ B64X.Encode("7000"), B64X.Encode("14000"), B64X.Encode("25000") },
		{ B64X.Encode("25000"), B64X.Encode("55000"), B64X.Encode("90000") },
		{ B64X.Encode("90000"), B64X.Encode("150000"), B64X.Encode("250000") },
	};
	/// <summary>
	/// There is one entry for each number of levels in the current tank type campaign. getReward
	/// takes entry Count - 1 and triples it, so a single level yields three times the entry made
	/// from "300".
	/// </summary>
	private static string[] rewardPrices = new string[] { 
		B64X.Encode("300"), 
		B64X.Encode("600"),
		B64X.Encode("1000"),
		B64X.Encode("1500"), 
		B64X.Encode("2500"),
		B64X.Encode("3600"),
		B64X.Encode("6000"),
		B64X.Encode("9000"), 
		B64X.Encode("21000"),
		B64X.Encode("33000"),
		B64X.Encode("72000"),
		B64X.Encode("100000"),
		B64X.Encode("180000"),
		B64X.Encode("240000"),
		B64X.Encode("320000"),
	};
	/// <summary>
	/// Indexed by skill level minus one, so getSkillPrice(1) reads the entry made from "0".
	/// </summary>
	private static string[] skillPrices = new string[] { 
		B64X.Encode("0"), 
		B64X.Encode("1200"), 
		B64X.Encode("3000"), 
		B64X.Encode("7000"), 
		B64X.Encode("16000"), 
		B64X.Encode("60000"), 
		B64X.Encode("200000"), 
	};
	public static int[] levelTimes = new int[] { 35, 35, 40, 40, 40, 45, 45, 50, 50, 50, 50, 55, 95, 120, 140 };
	public static float aviationCooldown = 8f;
	public static int needDestroyTanks = 10;

	void Start() {
		// A second Game arriving with a later scene destroys itself, leaving the first one that
		// DontDestroyOnLoad keeps.
		if (instance != null) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		Debug.Log("Init Game");
		DontDestroyOnLoad(this.gameObject);
		currentLevel = 5;
		currentCampaign = CAMPAIGN.GERMANY;
		currentTankType = TANK_TYPE.TANK;
		UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnLevelFinishedLoading;
		// Russian, Belarusian and Ukrainian system languages all switch localisation to Russian.
		if (Application.systemLanguage == SystemLanguage.Russian || Application.systemLanguage == SystemLanguage.Belarusian || Application.systemLanguage == SystemLanguage.Ukrainian) {
			Localization.instance.language = "Russian";
		}

		// Tank info must be loaded before the profile, because restored tanks and artillery are
		// linked to it through getInfoTank.
		JSONNode info = JSON.Parse(infoTanksjson.ToString());
		foreach (JSONNode infoT in info["RECORDS"].AsArray) {
			infoTanks.Add(new InfoTank(infoT));
		}

		isMusic = PlayerPrefs.GetInt("music", 1) == 1 ? true : false;
		isSound = PlayerPrefs.GetInt("sound", 1) == 1 ? true : false;


		encriptor = new DESEncryption();
		if (PlayerPrefs.HasKey("premium")) {
			string code;
			// The decrypted text is kept as it is; isPremium later accepts only "true".
			encriptor.TryDecrypt(PlayerPrefs.GetString("premium"), SystemInfo.deviceUniqueIdentifier.ToString(), out code);
			_isPremium = B64X.Encode(code);
		} else {
			_isPremium = B64X.Encode(string.Empty);
		}
		// Kills and scores are checked through the killedTanks key alone, which must decrypt on this
		// device. saveGame always writes the two keys together.
		string savedData;
		if (PlayerPrefs.HasKey("killedTanks") && encriptor.TryDecrypt(PlayerPrefs.GetString("killedTanks"), SystemInfo.deviceUniqueIdentifier.ToString(), out savedData)) {
			_killedTanks = B64X.Encode(savedData);
			encriptor.TryDecrypt(PlayerPrefs.GetString("scores"), SystemInfo.deviceUniqueIdentifier.ToString(), out savedData);
			_scores = B64X.Encode(savedData);
		} else {
			_killedTanks = B64X.Encode("0");
			_scores = B64X.Encode("0");
		}



		// A profile that does not decrypt on this device is replaced by a new one.
		if (PlayerPrefs.HasKey(key) && encriptor.TryDecrypt(PlayerPrefs.GetString(key), SystemInfo.deviceUniqueIdentifier.ToString(), out savedData)) {
			JSONNode parent = JSON.Parse(savedData);

			//campaigns

			foreach (JSONNode campaignNode in parent["data"]["campaigns"].AsArray) {
				Campaign campaign = new Campaign();
				// Campaigns are restored in stored order, and CurrentCampaign finds one by its
				// enum value minus one, so that order has to follow the enum.
				campaign.campaignType = (CAMPAIGN)campaignNode["type"].AsInt;

				//tankTypes
				foreach (JSONNode tankTypeCampaignNode in campaignNode["tankTypeCampaigns"].AsArray) {
					TankTypeCampaign tankTypeCampaign = new TankTypeCampaign();
					tankTypeCampaign.campaignType = campaign.campaignType;
					tankTypeCampaign.type = (TANK_TYPE)tankTypeCampaignNode["type"].AsInt;
					tankTypeCampaign.cash = tankTypeCampaignNode["cash"].AsInt;
					tankTypeCampaign.perfomance = tankTypeCampaignNode["perfomance"].AsInt;
					tankTypeCampaign.factory = tankTypeCampaignNode["factory"].AsInt;
					tankTypeCampaign.aviation = tankTypeCampaignNode["aviation"].AsInt;
					// Artillery and tanks are saved as info ids and are relinked here to the
					// loaded catalogue.
					tankTypeCampaign.artillery = getInfoTank(tankTypeCampaignNode["artillery"].AsInt);
					//tanks
					foreach (JSONNode tankNode in tankTypeCampaignNode["tanks"].AsArray) {
						Tank tank = new Tank();
						tank.id = tankNode["id"].AsInt;
						tank.infoTank = getInfoTank(tank.id);
						tank.grade = tankNode["grade"].AsInt;
						tank.isOpen = tankNode["isOpen"].AsInt;
						tankTypeCampaign.tanks.Add(tank);
					}

					//levels
					foreach (JSONNode levelNode in tankTypeCampaignNode["levels"].AsArray) {
						Level level = new Level();
						level.id = levelNode["id"].AsInt;
						level.grade1 = levelNode["grade1"].AsInt;
						level.grade2 = levelNode["grade2"].AsInt;
						level.grade3 = levelNode["grade3"].AsInt;
						tankTypeCampaign.levels.Add(level);
					}
					campaign.tankTypeCampaigns.Add(tankTypeCampaign);
				}
				campaigns.Add(campaign);
			}





		} else {
			firstInitialise();
		}
		// Runs once the campaigns are loaded or created, because the stars are summed over them.
		updateStars();
	}

	/// <summary>
	/// Deletes only the profile key. The premium key and the in-memory kill and score counters
	/// remain, so a premium player gets campaigns 2 and 3 back through activatePremium before the
	/// start scene reloads.
	/// </summary>
	public void resetAll() {
		campaigns.Clear();
		PlayerPrefs.DeleteKey(key);
		firstInitialise();
		if (isPremium) {
			activatePremium();
		}
		StateController.state = STATE.START;
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	public void activatePremium() {
		PlayerPrefs.SetString("premium", encriptor.Encrypt("true", SystemInfo.deviceUniqueIdentifier.ToString()));
		PlayerPrefs.Save();
		_isPremium = B64X.Encode("true");
		// Adds campaigns until there are three: with one campaign loaded it creates 2 and 3, and
		// with three it creates none.
		for (int i = campaigns.Count + 1; i <= 3; i++) {
			createCampaign(i);
		}
		saveGame();
		GPGS.instance.onPremium();
		if (OnPremium != null) {
			OnPremium();
		}
		// Parenting without keeping world position, plus zero anchoredPosition and sizeDelta, lets
		// the prefab's anchors alone set its rect.
		GameObject dPremOk = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogPremiumOk"));
		dPremOk.name = "DialogPremiumOk";
		dPremOk.transform.SetParent(GameObject.Find("Canvas").transform, false);
		dPremOk.transform.localScale = new Vector3(1f, 1f, 1f);
		dPremOk.GetComponent<RectTransform>().anchoredPosition = new Vector2();
		dPremOk.GetComponent<RectTransform>().sizeDelta = new Vector2();
	}

	private void firstInitialise() {
		// Creates only campaign 1 and saves it, so a new profile starts with one campaign and the
		// rest come from activatePremium.
		for (int i = 1; i <= 1; i++) {
			createCampaign(i);
		}
		saveGame();
	}

	/// <summary>
	/// Appends campaign i with tank types 1 and 2. Each type gets every catalogue tank of that
	/// campaign and type, one first level, and starting stats of 1.
	/// </summary>
	public void createCampaign(int i) {
		Campaign campaign = new Campaign();
		campaign.campaignType = (CAMPAIGN)i;


		for (int j = 1; j <= 2; j++) {
			TankTypeCampaign tankTypeCampaign = new TankTypeCampaign();
			tankTypeCampaign.campaignType = campaign.campaignType;
			tankTypeCampaign.perfomance = 1;
			tankTypeCampaign.factory = 1;
			tankTypeCampaign.aviation = 1;
			tankTypeCampaign.type = (TANK_TYPE)j;
			// Starting cash works out to 1 × 3 × 11 + 17 = 50.
			tankTypeCampaign.cash = (int)Mathf.Pow(7, 0) * 3 * 11 + 17;

			foreach (InfoTank info in infoTanks) {
				if (info.type == j && info.campaign == i) {
					Tank tank = new Tank();
					tank.infoTank = info;
					tank.id = info.id;
					tank.grade = 0;
					// Only tanks of level 1 or lower start unlocked.
					if (info.level <= 1) {
						tank.isOpen = 1;
					} else {
						tank.isOpen = 0;
					}
					tankTypeCampaign.tanks.Add(tank);
				}
				// Artillery is this campaign's level 1 type 3 entry; if several match, the last
				// one in the catalogue wins.
				if (info.type == 3 && info.campaign == i && info.level == 1) {
					tankTypeCampaign.artillery = info;
				}

			}

				for (int k = 1; k <= 1; k++) {
					Level level = new Level();
					level.tankTypeCampaign = tankTypeCampaign;
					level.tankType = tankTypeCampaign.type;
					level.id = k;
					level.grade1 = 0;
					level.grade2 = 0;
					level.grade3 = 0;
					tankTypeCampaign.levels.Add(level);
				}

			campaign.tankTypeCampaigns.Add(tankTypeCampaign);
		}
		campaigns.Add(campaign);
	}

	/// <summary>
	/// Builds the JSON through SimpleJSON indexers, which create missing nodes and array slots as
	/// they are written, then encrypts the text with the device identifier. Numbers are written as
	/// strings and read back with AsInt in Start. Every tank type campaign needs an artillery
	/// entry, because its id is written here.
	/// </summary>
	public void saveGame() {
		JSONClass parent = new JSONClass();

		int camI = 0;
		foreach (Campaign cam in campaigns) {
			parent["data"]["campaigns"][camI]["type"].AsInt = (byte)cam.campaignType;
			int tankTypeI = 0;
			JSONNode campaignNode = parent["data"]["campaigns"][camI];

			foreach (TankTypeCampaign tankTypeCam in cam.tankTypeCampaigns) {
				campaignNode["tankTypeCampaigns"][tankTypeI]["type"] = ((byte)tankTypeCam.type).ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["cash"] = tankTypeCam.cash.ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["perfomance"] = tankTypeCam.perfomance.ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["factory"] = tankTypeCam.factory.ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["aviation"] = tankTypeCam.aviation.ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["artillery"] = tankTypeCam.artillery.id.ToString();
				campaignNode["tankTypeCampaigns"][tankTypeI]["cash"] = tankTypeCam.cash.ToString();
				JSONNode tankTypeCampaignNode = campaignNode["tankTypeCampaigns"][tankTypeI];
				int tankI = 0;
				foreach (Tank tank in tankTypeCam.tanks) {
					tankTypeCampaignNode["tanks"][tankI]["id"] = tank.id.ToString();
					tankTypeCampaignNode["tanks"][tankI]["grade"] = tank.grade.ToString();
					tankTypeCampaignNode["tanks"][tankI]["isOpen"] = tank.isOpen.ToString();
					tankI++;
				}
				tankI = 0;
				foreach (Level level in tankTypeCam.levels) {
					tankTypeCampaignNode["levels"][tankI]["id"] = level.id.ToString();
					tankTypeCampaignNode["levels"][tankI]["grade1"] = level.grade1.ToString();
					tankTypeCampaignNode["levels"][tankI]["grade2"] = level.grade2.ToString();
					tankTypeCampaignNode["levels"][tankI]["grade3"] = level.grade3.ToString();
					tankI++;
				}
				tankTypeI++;
			}
			camI++;
		}
		PlayerPrefs.SetString(key, encriptor.Encrypt(parent.ToString(), SystemInfo.deviceUniqueIdentifier.ToString()));
		PlayerPrefs.SetString("killedTanks", encriptor.Encrypt(B64X.Decode(_killedTanks), SystemInfo.deviceUniqueIdentifier.ToString()));
		PlayerPrefs.SetString("scores", encriptor.Encrypt(B64X.Decode(_scores), SystemInfo.deviceUniqueIdentifier.ToString()));
		PlayerPrefs.Save();
	}

	private void OnLevelFinishedLoading(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode) {
		// Scene 0 gets a shadow distance of 20 and scene 1 gets 150; any other scene keeps the
		// current value.
		if (scene.buildIndex == 0) {
			QualitySettings.shadowDistance = 20f;
		} else if (scene.buildIndex == 1) {
			QualitySettings.shadowDistance = 150f;
		}
	}

	public void loadingScreen() {
		GameObject ls = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/LoadingScreen"));
		ls.transform.parent = GameObject.Find("Canvas").transform;
		ls.transform.localScale = new Vector3(1, 1, 1);
		ls.GetComponent<RectTransform>().anchoredPosition = new Vector2();
		ls.GetComponent<RectTransform>().sizeDelta = new Vector2();
	}

	/// <summary>
	/// Adds the level reward to the current tank type's cash, saves, refreshes BeforeBattle, and
	/// then shows the same amount, recomputed by getReward, in a dialog.
	/// </summary>
	public void rewardUser() {
		CurrentTankTypeCampaign.cash += getReward();
		saveGame();
		GameObject.Find("BeforeBattle").GetComponent<BeforeBattle>().init();

		GameObject dReward = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogReward"));
		dReward.transform.parent = GameObject.Find("Canvas").transform;
		dReward.transform.localScale = new Vector3(1, 1, 1);
		dReward.GetComponent<RectTransform>().anchoredPosition = new Vector2();
		dReward.GetComponent<RectTransform>().sizeDelta = new Vector2();
		dReward.GetComponent<DialogReward>().priceT.text = priceToFormat(getReward());
	}

	public void showPremiumDialog() {
		GameObject dPrem = Instantiate(Resources.Load<GameObject>("UI/Prefabs/Dialogs/DialogPremium"));
		dPrem.name = "DialogPremium";
		dPrem.transform.parent = GameObject.Find("Canvas").transform;
		dPrem.transform.localScale = new Vector3(1, 1, 1);
		dPrem.GetComponent<RectTransform>().anchoredPosition = new Vector2();
		dPrem.GetComponent<RectTransform>().sizeDelta = new Vector2();
	}




	/// <summary>
	/// levels.Count must be from 1 to 15 to stay inside rewardPrices.
	/// </summary>
	public static int getReward() {
		return int.Parse(B64X.Decode(rewardPrices[CurrentTankTypeCampaign.levels.Count - 1])) * 3;
	}

	public static int getSkillPrice(int level) {
		return int.Parse(B64X.Decode(skillPrices[level - 1]));
	}

	/// <summary>
	/// Linear search over the catalogue that returns the first match, or null when no entry has the
	/// id.
	/// </summary>
	public static InfoTank getInfoTank(int id) {
		foreach (InfoTank info in instance.infoTanks) {
			if (info.id == id) return info;
		}
		return null;
	}

	public static InfoTank getInfoTank(int level, int camp, int type = 1) {
		foreach (InfoTank info in instance.infoTanks) {
			if (info.level == level && info.campaign == camp && info.type == type) return info;
		}
		return null;
	}

	/// <summary>
	/// Returns the first catalogue entry whose parent is the given id, or null.
	/// </summary>
	public static InfoTank getChildInfoTank(int id) {
		foreach (InfoTank info in instance.infoTanks) {
			if (info.parent == id) return info;
		}
		return null;
	}

	/// <summary>
	/// Returns the tank listed just before the one with this id in the current tank type campaign:
	/// for tanks A, B, C and C's id it returns B. An id that is first or absent gives null.
	/// </summary>
	public static Tank getChildTank(int id) {
		int i = 0;
		foreach (Tank tank in CurrentTankTypeCampaign.tanks) {
			if (tank.id == id && i > 0) return CurrentTankTypeCampaign.tanks[i - 1];
			i++;
		}
		return null;
	}

	public static Campaign CurrentCampaign {
		get {
			// Null when there is no instance or no campaign is chosen; otherwise the list index is
			// the enum value minus one.
			if (instance != null && instance.currentCampaign != 0) {
				return instance.campaigns[(byte)Game.instance.currentCampaign - 1];
			}
			return null;
		}
	}

	public static TankTypeCampaign CurrentTankTypeCampaign {
		get {
			// Indexes both the campaign and the tank type by their enum values minus one, so both
			// must have been created in enum order.
			if (instance != null) return instance.campaigns[(byte)Game.instance.currentCampaign - 1].tankTypeCampaigns[(byte)instance.currentTankType - 1];
			return null;
		}
	}

	public static void setQuality(string quality) {
		switch (quality) {
			case "Low":
				QualitySettings.SetQualityLevel(0);
				break;
			case "Medium":
				QualitySettings.SetQualityLevel(1);
				break;
			case "High":
				QualitySettings.SetQualityLevel(2);
				break;
		}
	}

	/// <summary>
	/// Totals the three grades of every level in all campaigns. stars returns this cached total, so
	/// it changes only when this method runs again.
	/// </summary>
	public void updateStars() {
		int s = 0;
		foreach (Campaign cam in Game.instance.campaigns) {
			foreach (TankTypeCampaign tankT in cam.tankTypeCampaigns) {
				foreach (Level level in tankT.levels) {
					s += level.grade1 + level.grade2 + level.grade3;
				}
			}
		}
		_stars = B64X.Encode(s.ToString());
	}


	public static int stars {

		get {
			return int.Parse(B64X.Decode(instance._stars));
		}
	}

	/// <summary>
	/// Получить название класса танка
	/// </summary>
	/// <param name="type"></param>
	/// <returns></returns>
	public static string getTankType(int type) {
		switch (type) {
			case 1:
				return Localization.instance.Get("tank");
			case 2:
				return Localization.instance.Get("at-spg");
			case 3:
				return Localization.instance.Get("spg");
			default:
				return null;
		}
	}

	public static string getCampName(int camp) {
		switch (camp) {
			case 1:
				return "Germany";
			case 2:
				return "USA";
			case 3:
				return "USSR";
			default:
				return null;
		}
	}

	/// <summary>
	/// Шестнадцатиричный цвет в обычный
	/// </summary>
	/// <param name="hex"></param>
	/// <returns></returns>
	public static Color HexToColor(string hex) {
		// Expects RRGGBB or RRGGBBAA with no leading #: "FF8000" gives (255, 128, 0, 255), and
		// alpha is 255 when there are fewer than eight digits.
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		byte a = 255;
		if (hex.Length >= 8) {
			a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r, g, b, a);
	}

	public static string priceToFormat(int price) {
		// The format groups thousands with the culture's separator and commas become spaces, so
		// 25000 prints as "25 000" where that separator is a comma.
		if (price > 999) {
			return string.Format("{0:0,0}", price).Replace(',', ' ');
		} else {
			return price.ToString();
		}
	}

	/// <summary>
	/// Levels 1 to 10 become Roman numerals; any other value gives an empty string.
	/// </summary>
	public static string getRomeLevel(int level) {
		switch (level) {
			case 1:
				return "I";
			case 2:
				return "II";
			case 3:
				return "III";
			case 4:
				return "IV";
			case 5:
				return "V";
			case 6:
				return "VI";
			case 7:
				return "VII";
			case 8:
				return "VIII";
			case 9:
				return "IX";
			case 10:
				return "X";
			default:
				return string.Empty;
		}
	}

	public static int getUpgradePrice(int tankLevel, int gradeLevel) {
		// Tank levels outside 1 to 7 or grades outside 1 to 3 cost 0.
		if (tankLevel < 1 || tankLevel > 7 || gradeLevel < 1 || gradeLevel > 3) return 0;
		return int.Parse(B64X.Decode(greadePrices[tankLevel - 1, gradeLevel - 1])) * 5;
	}

	public static bool isPremium {
		get {
			if (B64X.Decode(instance._isPremium) == "true") return true;
			else return false;
		}
	}


	public static bool IsConnected() {
		try {
			// Opens a stream to a fixed web address and returns true if it opens; any exception
			// gives false. The call blocks until the request completes or fails.
			using (System.Net.WebClient client = new System.Net.WebClient())
			using (client.OpenRead("http://www.google.com")) {
				return true;
			}
		} catch {
			return false;
		}
	}


	public static int killedTanks {
		get {
			return int.Parse(B64X.Decode(instance._killedTanks));
		}
	}

	public static int scores {
		get {
			return int.Parse(B64X.Decode(instance._scores));
		}
	}

	/// <summary>
	/// Counters change only in memory and reach PlayerPrefs on the next saveGame.
	/// </summary>
	public void addScores(int s) {
		_scores = B64X.Encode((scores + s).ToString());
	}

	public void incrementKilledTanks() {
		_killedTanks = B64X.Encode((killedTanks + 1).ToString());
	}

	public static float getPerfomance(int level = 0) {
		int pLevel = 0;
		// Level 0 means the current tank type campaign's perfomance level. Levels 1 to 7 use the
		// table; any other value gives (level + 1) × 10, so 8 gives 90.
		if (level == 0) {
			pLevel = Game.CurrentTankTypeCampaign.perfomance;
		} else {
			pLevel = level;
		}
		switch (pLevel) {
			case 1:
				return 5;
			case 2:
				return 8;
			case 3:
				return 13;
			case 4:
				return 20;
			case 5:
				return 33;
			case 6:
				return 52;
			case 7:
				return 84;
			default:
				return (pLevel + 1) * 10;
		}
	}

	public static int getBaseHp(int level = 0) {
		int fLevel = 0;
		// Level 0 reads the current factory level; levels outside 1 to 7 give 0 health.
		if (level == 0) {
			fLevel = Game.CurrentTankTypeCampaign.factory;
		} else {
			fLevel = level;
		}
		switch (fLevel) {
			case 1:
				return 500;
			case 2:
				return 1000;
			case 3:
				return 2500;
			case 4:
				return 5000;
			case 5:
				return 8000;
			case 6:
				return 11000;
			case 7:
				return 16000;
			default:
				return 0;
		}
	}

	public static int getPlaneDamage(int level = 0) {
		float koef = 0.6f;
		int aLevel = 0;
		if (level == 0) {
			aLevel = Game.CurrentTankTypeCampaign.aviation;
		} else {
			aLevel = level;
		}
		float dmg = 0;
		// Each base damage is scaled by 0.6 and truncated, so level 3 gives 270 × 0.6 = 162;
		// levels outside 1 to 7 give 0.
		switch (aLevel) {
			case 1:
				dmg = 100 * koef;
				break;
			case 2:
				dmg = 180 * koef;
				break;
			case 3:
				dmg = 270 * koef;
				break;
			case 4:
				dmg = 540 * koef;
				break;
			case 5:
				dmg= 1000 * koef;
				break;
			case 6:
				dmg = 2100 * koef;
				break;
			case 7:
				dmg = 3800 * koef;
				break;
		}
		return (int)dmg;
	}


	
}
