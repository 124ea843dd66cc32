/*
 * Covers saving and loading the profile, premium, reset, rewards, scene loading, the hangar model,
 * game-service achievements and leaderboard, the value tables in Game, and the two string
 * encoders. Progress is stored in PlayerPrefs, encrypted by DESEncryption with
 * SystemInfo.deviceUniqueIdentifier as the password. World.start(false) must restore it, while
 * data encrypted under another password is dropped. Achievement steps are read back from
 * PlayGamesPlatform.Instance, so each result depends on which GPGS calls ran and whether the user
 * was signed in.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ProfileTests {
	// "true" encrypted with the password "other-device".
	private const string otherDeviceTrue = "L5D69x4MkrW/qiQmNRFCAQ==";

	/// <summary>
	/// Campaign indexes 1 and 2 exist only after premium is active.
	/// </summary>
	private static TankTypeCampaign type(int campaign, int tankType) {
		return Game.instance.campaigns[campaign].tankTypeCampaigns[tankType];
	}

	private static int steps(string id) {
		return PlayGamesPlatform.Instance.GetAchievement(id).CurrentSteps;
	}

	[Fact]
	public void savedProgressComesBackEncrypted() {
		World.start();
		// Premium comes first, so that campaign index 2 (USSR) exists to be edited.
		Game.instance.activatePremium();
		TankTypeCampaign t = type(2, 1);
		t.cash = 1234;
		t.factory = 4;
		t.tanks[1].grade = 2;
		t.tanks[1].isOpen = 1;
		t.levels[0].grade2 = 1;
		t.artillery = Game.getInfoTank(333);
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(70);
		Game.instance.saveGame();
		string json;
		// The stored profile is ciphertext, not JSON; decrypting it with the device id gives JSON
		// with a campaigns key.
		Assert.DoesNotContain("campaigns", PlayerPrefs.GetString("profile"));
		Assert.True(new DESEncryption().TryDecrypt(PlayerPrefs.GetString("profile"), SystemInfo.deviceUniqueIdentifier, out json));
		Assert.Contains("\"campaigns\"", json);
		World.start(false);
		t = type(2, 1);
		Assert.Equal(CAMPAIGN.USSR, Game.instance.campaigns[2].campaignType);
		Assert.Equal(TANK_TYPE.AT_SPG, t.type);
		// After the restart, every edited field comes back, including the artillery id 333.
		// tanks[2], which was never touched, stays closed.
		Assert.Equal(new int[] { 1234, 4, 2, 1, 0, 1, 333 }, new int[] { t.cash, t.factory, t.tanks[1].grade, t.tanks[1].isOpen, t.tanks[2].isOpen, t.levels[0].grade2, t.artillery.id });
		Assert.True(Game.isPremium);
		Assert.Equal(1, Game.stars);
		Assert.Equal(1, Game.killedTanks);
		Assert.Equal(70, Game.scores);
	}

	[Fact]
	public void dataFromAnotherDeviceStartsANewProfile() {
		World.start();
		// Every stored key gets a value encrypted under another password. None decrypts on
		// restart, so premium is off, there is one campaign and kills start at 0.
		foreach (string key in new string[] { "premium", "profile", "killedTanks", "scores" }) {
			PlayerPrefs.SetString(key, otherDeviceTrue);
		}
		PlayerPrefs.Save();
		World.start(false);
		Assert.False(Game.isPremium);
		Assert.Single(Game.instance.campaigns);
		Assert.Equal(0, Game.killedTanks);
	}

	[Fact]
	public void resetStartsFirstCampaignAnewAndKeepsPremiumKillsScores() {
		World.start();
		Game.CurrentTankTypeCampaign.cash = 999;
		// Without premium, resetAll leaves one campaign.
		Game.instance.resetAll();
		Assert.Single(Game.instance.campaigns);
		Game.instance.activatePremium();
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(40);
		Game.CurrentTankTypeCampaign.levels.Add(new Level());
		StateController.state = (STATE)1;
		BeforeBattle before = World.find<BeforeBattle>();
		// With premium, resetAll rebuilds three campaigns at cash 50 with one level each, and
		// keeps premium, kills and scores. The state set to (STATE)1 reads START afterwards, and
		// the BeforeBattle screen is replaced, which needs one frame.
		Game.instance.resetAll();
		BattleHost.frame();
		Assert.Equal(3, Game.instance.campaigns.Count);
		Assert.Equal(50, Game.CurrentTankTypeCampaign.cash);
		Assert.Single(Game.CurrentTankTypeCampaign.levels);
		Assert.True(Game.isPremium);
		Assert.Equal(1, Game.killedTanks);
		Assert.Equal(40, Game.scores);
		Assert.Equal(STATE.START, StateController.state);
		Assert.NotSame(before, World.find<BeforeBattle>());
		Assert.Equal("50", World.find<BeforeBattle>().cashT.text);
	}

	[Fact]
	public void premiumAddsCampaignsAndIsKept() {
		World.start();
		int raised = 0;
		Game.OnPremiumDelegate onPremium = delegate { raised++; };
		Game.OnPremium += onPremium;
		try {
			Game.instance.activatePremium();
		} finally {
			// OnPremium is static, so the handler is removed even on failure; otherwise it would
			// outlive this test.
			Game.OnPremium -= onPremium;
		}
		// The event fires once. Campaigns 1 and 2 become USA and USSR, the premium achievement
		// unlocks, and DialogPremiumOk is placed under Canvas.
		Assert.Equal(1, raised);
		Assert.Equal(CAMPAIGN.USA, Game.instance.campaigns[1].campaignType);
		Assert.Equal(CAMPAIGN.USSR, Game.instance.campaigns[2].campaignType);
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_PREMIUM_ID").IsUnlocked);
		Assert.Equal("Canvas", GameObject.Find("DialogPremiumOk").transform.parent.name);
		// showPremiumDialog still opens DialogPremium while premium is active.
		Game.instance.showPremiumDialog();
		Assert.NotNull(GameObject.Find("DialogPremium"));
		World.start(false);
		Assert.True(Game.isPremium);
		Assert.Equal(3, Game.instance.campaigns.Count);
	}

	[Fact]
	public void rewardGoesToCurrentTankTypeAndIsSaved() {
		World.start();
		Game.instance.currentTankType = TANK_TYPE.AT_SPG;
		// The reward of 900 (getReward) goes only to the current tank type: AT_SPG goes from 50 to
		// 950 while type 0 stays at 50. The restart shows the reward was saved.
		Game.instance.rewardUser();
		Assert.Equal("950", World.find<BeforeBattle>().cashT.text);
		Assert.Equal("900", World.find<DialogReward>().priceT.text);
		World.start(false);
		Assert.Equal(50, type(0, 0).cash);
		Assert.Equal(950, type(0, 1).cash);
	}

	[Fact]
	public void battleButtonLoadsBattleScene() {
		World.start();
		Transform canvas = GameObject.Find("Canvas").transform;
		// onBattle(3) sets the level, puts a LoadingScreen under Canvas and loads the battle
		// scene. That scene sets the shadow distance to 150, and scene 0 sets it back to 20.
		World.find<BeforeBattle>().onBattle(3);
		Assert.Equal(3, Game.currentLevel);
		Assert.NotNull(canvas.FindChild("LoadingScreen(Clone)"));
		Assert.NotNull(World.find<BattleController>());
		Assert.Equal(150f, QualitySettings.shadowDistance);
		SceneManager.LoadScene(0);
		Assert.Equal(20f, QualitySettings.shadowDistance);
	}

	[Fact]
	public void hangarShowsOneTankModel() {
		World.start();
		TankContainer hangar = new GameObject("Hangar").AddComponent<TankContainer>();
		hangar.setTank(type(0, 0).tanks[0]);
		Assert.Equal("Pz.Kpfw. 35(t)(Clone)", hangar.transform.GetChild(0).name);
		// A second setTank swaps the model, and the old child is gone only after a frame, leaving
		// one child.
		hangar.setTank(type(0, 1).tanks[0]);
		BattleHost.frame();
		Assert.Single(hangar.transform);
		Assert.Equal("Panzerjager I(Clone)", hangar.transform.GetChild(0).name);
	}

	[Fact]
	public void signInCatchesUpSavedProgress() {
		World.start();
		Game.instance.activatePremium();
		type(0, 0).levels[0].grade1 = 1;
		type(0, 1).levels[0].grade1 = 1;
		type(0, 1).tanks[0].grade = 3;
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(300);
		Game.instance.saveGame();
		// After saving and restarting, sign-in reports the saved progress: premium, 2 stars, one
		// kill on each kill achievement, 2 steps for the German campaign, 1 upgrade for the
		// grade-3 tank, and 300 on the leaderboard.
		World.start(false);
		Assert.True(PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_PREMIUM_ID").IsUnlocked);
		Assert.Equal(new int[] { 2, 1, 1, 1, 2, 1 }, new int[] { steps("ACHIEVEMENT_STARS_ID"), steps("ACHIEVEMENT_KILLS_1_ID"), steps("ACHIEVEMENT_KILLS_2_ID"), steps("ACHIEVEMENT_KILLS_3_ID"), steps("ACHIEVEMENT_CAMPAIGN_GERMANY_ID"), steps("ACHIEVEMENT_UPGRADES_ID") });
		Assert.Equal(300, PlayGamesPlatform.Instance.GetScore("LEADERBOARD_SCORES_ID"));
	}

	[Fact]
	public void afterBattleSendsOnlyGapsWhileSignedIn() {
		World.start();
		type(0, 0).levels[0].grade3 = 1;
		Game.instance.updateStars();
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(10);
		// afterBattle sends only the gap between local totals and what the service holds, so two
		// kills over two calls give 2 steps, not more.
		GPGS.instance.afterBattle();
		Game.instance.incrementKilledTanks();
		GPGS.instance.afterBattle();
		Assert.Equal(1, steps("ACHIEVEMENT_STARS_ID"));
		Assert.Equal(2, steps("ACHIEVEMENT_KILLS_3_ID"));
		Assert.Equal(0, steps("ACHIEVEMENT_CAMPAIGN_GERMANY_ID"));
		Social.ReportProgress("ACHIEVEMENT_KILLS_1_ID", 100.0, null);
		// While signed out, afterBattle sends nothing, so KILLS_2 stays at 2 and the score at 10.
		PlayGamesPlatform.Instance.SignOut();
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(5);
		GPGS.instance.afterBattle();
		Assert.Equal(2, steps("ACHIEVEMENT_KILLS_2_ID"));
		Assert.Equal(10, PlayGamesPlatform.Instance.GetScore("LEADERBOARD_SCORES_ID"));
		// showAchievements signs in again and sends the gaps, raising kills to 3 and the score to
		// 15. KILLS_1, reported at 100 by hand, stays at 2.
		GPGS.showAchievements();
		Assert.Equal(new int[] { 2, 3, 3 }, new int[] { steps("ACHIEVEMENT_KILLS_1_ID"), steps("ACHIEVEMENT_KILLS_2_ID"), steps("ACHIEVEMENT_KILLS_3_ID") });
		Assert.Equal(15, PlayGamesPlatform.Instance.GetScore("LEADERBOARD_SCORES_ID"));
		PlayGamesPlatform.Instance.SignOut();
		// showLeaderboard also signs the user back in.
		GPGS.showLeaderboard();
		Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
	}

	[Fact]
	public void upgradesCountMaxedItemsForPremiumOnly() {
		World.start();
		type(0, 0).tanks[0].grade = 3;
		type(0, 0).factory = 7;
		type(0, 1).aviation = 7;
		type(0, 1).perfomance = 7;
		type(0, 1).artillery = Game.getInfoTank(137);
		// Five items are set to the tested values: tank grade 3, factory 7, aviation 7, perfomance
		// 7 and artillery 137. Without premium nothing is reported; with premium the count is 5,
		// and a second call does not double it.
		GPGS.instance.onUpgrade();
		Assert.Equal(0, steps("ACHIEVEMENT_UPGRADES_ID"));
		Game.instance.activatePremium();
		GPGS.instance.onUpgrade();
		GPGS.instance.onUpgrade();
		Assert.Equal(5, steps("ACHIEVEMENT_UPGRADES_ID"));
	}

	[Fact]
	public void tablesGiveGameValues() {
		World.start();
		Game.setQuality("Low");
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Game.setQuality("Medium");
		// The unknown name Ultra leaves the level at Medium (1).
		Game.setQuality("Ultra");
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Game.setQuality("High");
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(new int[] { 6000, 1250000, 0, 200000, 900, 500, 16000, 60, 324 }, new int[] { Game.getUpgradePrice(2, 3), Game.getUpgradePrice(7, 3), Game.getSkillPrice(1), Game.getSkillPrice(7), Game.getReward(), Game.getBaseHp(), Game.getBaseHp(7), Game.getPlaneDamage(), Game.getPlaneDamage(4) });
		Assert.Equal(new float[] { 5, 84 }, new float[] { Game.getPerfomance(), Game.getPerfomance(7) });
		// priceToFormat groups thousands with spaces. The roman levels, type names and campaign
		// names are looked up by number.
		Assert.Equal("1 234 567 IV X AT-SPG SPG USSR", string.Join(" ", Game.priceToFormat(1234567), Game.getRomeLevel(4), Game.getRomeLevel(10), Game.getTankType(2), Game.getTankType(3), Game.getCampName(3)));
		// HexToColor reads eight digits as RGBA, and six digits as RGB with alpha 255.
		Assert.Equal((Color)new Color32(255, 128, 0, 64), Game.HexToColor("FF800040"));
		Assert.Equal((Color)new Color32(1, 2, 3, 255), Game.HexToColor("010203"));
		Assert.Equal("M4 Sherman", Game.getInfoTank(214).name);
		Assert.Equal(322, Game.getInfoTank(2, 3, 2).id);
		// getChildInfoTank and getChildTank go opposite ways between 111 and 112.
		Assert.Equal(112, Game.getChildInfoTank(111).id);
		Assert.Equal(111, Game.getChildTank(112).id);
		type(0, 0).levels[0].grade1 = 1;
		type(0, 1).levels[0].grade2 = 1;
		Game.instance.updateStars();
		Game.instance.incrementKilledTanks();
		Game.instance.addScores(25);
		Assert.Equal(new int[] { 2, 1, 25 }, new int[] { Game.stars, Game.killedTanks, Game.scores });
		Assert.False(Game.isPremium);
	}

	[Fact]
	public void tablesEdges() {
		World.start();
		// Out-of-range arguments give 0, an empty string or null rather than throwing. Perfomance
		// level 8 gives 90, and with 15 levels open the reward rises to 960000.
		Assert.All(new int[] { Game.getUpgradePrice(0, 1), Game.getUpgradePrice(8, 1), Game.getUpgradePrice(1, 0), Game.getUpgradePrice(1, 4), Game.getBaseHp(8), Game.getPlaneDamage(8) }, p => Assert.Equal(0, p));
		Assert.Equal("", Game.getRomeLevel(0) + Game.getRomeLevel(11));
		Assert.Null(Game.getTankType(4));
		Assert.Null(Game.getCampName(0));
		Assert.Null(Game.getInfoTank(999));
		Assert.Null(Game.getInfoTank(8, 1));
		Assert.Null(Game.getChildInfoTank(117));
		Assert.Null(Game.getChildTank(111));
		Assert.Equal(90f, Game.getPerfomance(8));
		Assert.Equal("25 000", Game.priceToFormat(25000));
		Assert.Equal("999", Game.priceToFormat(999));
		Assert.Equal("1 000", Game.priceToFormat(1000));
		while (Game.CurrentTankTypeCampaign.levels.Count < 15) {
			Game.CurrentTankTypeCampaign.levels.Add(new Level());
		}
		Assert.Equal(960000, Game.getReward());
	}

	[Fact]
	public void encryptionNeedsSamePasswordAndWholeText() {
		World.start();
		DESEncryption des = new DESEncryption();
		string text;
		// A round trip keeps Cyrillic text and quotes.
		Assert.True(des.TryDecrypt(des.Encrypt("{\"cash\":\"Танк 50\"}", "device"), "device", out text));
		Assert.Equal("{\"cash\":\"Танк 50\"}", text);
		Assert.True(des.TryDecrypt(otherDeviceTrue, "other-device", out text));
		Assert.Equal("true", text);
		// A wrong password, truncated ciphertext or text that is not base64 makes TryDecrypt
		// return false and set text to an empty string.
		Assert.False(des.TryDecrypt(otherDeviceTrue, "device-125", out text));
		Assert.Equal("", text);
		Assert.False(des.TryDecrypt(otherDeviceTrue.Substring(0, 20), "other-device", out text));
		Assert.Equal("", text);
		Assert.False(des.TryDecrypt("not base64!", "other-device", out text));
		Assert.Equal("", text);
	}

	[Fact]
	public void b64xRoundTrips() {
		World.start();
		foreach (string s in new string[] { "", "0", "250000", "true" }) {
			// Encode and Decode round-trip every sample, including the empty string; the check
			// after the loop shows Encode does not give that fixed string for "250000".
			Assert.Equal(s, B64X.Decode(B64X.Encode(s)));
		}
		Assert.NotEqual("MjUwMDAw", B64X.Encode("250000"));
	}
}
