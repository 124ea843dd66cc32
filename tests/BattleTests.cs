/*
 * Drives whole battles through World and BattleHost. Each test starts a fresh game with
 * World.start and opens a battle with World.battle. It then advances simulated time with
 * World.run, or single frames with BattleHost.frame, and reads the controller, bases, widgets and
 * dialogs from their public fields. The helpers tank, make and fire are shared with FightTests:
 * make goes through BattleController.createTank, and fire drops a shell prefab that carries the
 * shooter's battleTank. Game state is static and read directly, so the order of start, battle, run
 * and frame calls decides what each assert sees.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BattleTests {
	/// <summary>
	/// The id must exist in the game's tank table, since infoTank comes from Game.getInfoTank,
	/// which gives null for an unknown id such as 999 (see tablesEdges).
	/// </summary>
	internal static Tank tank(int id, int grade = 0) {
		Tank t = new Tank();
		t.id = id;
		t.infoTank = Game.getInfoTank(id);
		t.grade = grade;
		return t;
	}

	/// <summary>A tank made at its team's base as the widget or the wave timer makes it, then a frame: it enters the activator.</summary>
	internal static BaseTank make(BattleController bc, int id, int team, int grade = 0) {
		bc.createTank(tank(id, grade), team);
		BattleHost.frame();
		// The new tank is taken as the last object FindObjectsOfType returns, so the helper relies
		// on that call listing objects in creation order.
		BaseTank[] all = Object.FindObjectsOfType<BaseTank>();
		return all[all.Length - 1];
	}

	/// <summary>A shell fired by the tank, delivered by the host on the next frame to what the tank aims at.</summary>
	internal static void fire(BaseTank from) {
		GameObject shell = Object.Instantiate(Resources.Load<GameObject>("Tanks/shell/Shell"));
		// The shell takes its shooter from battleTank, so this must be set before the frame that
		// resolves the hit.
		shell.GetComponent<Shell>().battleTank = from.battleTank;
		BattleHost.frame();
	}

	[Fact]
	public void battleStartBuildsBasesAndWaitsForTheStartButton() {
		World.start();
		BattleController bc = World.battle(3, false);
		Base player = bc.playerBase.GetComponent<Base>(), enemy = bc.enemyBase.GetComponent<Base>();
		// Level 3 gives the enemy base 1400 hp from mapLevel, while the player base holds 500. The
		// bases sit at z -45 and 45, and the camera starts at -30, on the player's side.
		Assert.Equal(1400, bc.mapLevel.enemyBaseHp);
		Assert.Equal(1400, enemy.destroyable.hp);
		Assert.Equal(45f, enemy.transform.position.z);
		Assert.Equal(Game.HexToColor("c00202"), enemy.guiHPBar.fillImage.color);
		Assert.Equal(500, player.destroyable.hp);
		Assert.Equal(-45f, player.transform.position.z);
		Assert.Same(player.baseSPG, bc.baseSPG);
		Assert.Same(Game.CurrentTankTypeCampaign.artillery, bc.baseSPG.infoTank);
		Assert.Equal(5f, bc.perForSec);
		Assert.Equal(-30f, Camera.main.transform.position.z);
		Assert.All(Object.FindObjectsOfType<GUIBattleTankWidget>(), w => Assert.NotNull(w.tank));
		// While the start dialog is open, the round clock stays at zero even after a second of run
		// time.
		World.run(1);
		Assert.Equal(0f, bc.time);
		World.find<DialogStart>().onStart();
		World.run(1);
		Assert.Null(World.find<DialogStart>());
		// Once onStart has closed the dialog, one second of running moves time by about one
		// second; the 0.1 tolerance allows for frame steps.
		Assert.InRange(bc.time, 0.9f, 1.1f);
	}

	[Fact]
	public void tankWidgetShowsTheTankAndDeploysItWhenAffordable() {
		World.start();
		BattleController bc = World.battle();
		GUIBattleTankWidget[] ws = Object.FindObjectsOfType<GUIBattleTankWidget>();
		GUIBattleTankWidget w = ws[0], locked = ws[1];
		Assert.Equal(new string[] { "I", "Pz.Kpfw. 35(t)", "20" }, new string[] { w.levelT.text, w.nameT.text, w.costT.text });
		Assert.NotNull(w.tankImage.sprite);
		Assert.Same(w.greenS, w.GetComponent<Image>().sprite);
		Assert.False(w.lockObj.activeInHierarchy);
		Assert.Same(locked.grayS, locked.GetComponent<Image>().sprite);
		Assert.True(locked.lockObj.activeInHierarchy);
		Button button = w.GetComponent<Button>();
		// The asserts bracket the moment the button turns on between 3.9 and 4.1 seconds, which
		// fits a cost of 20 at the 5 a second seen in the first test (5 × 4 = 20).
		World.run(3.9f);
		Assert.False(button.interactable);
		World.run(0.2f);
		Assert.True(button.interactable);
		Assert.False(locked.GetComponent<Button>().interactable);
		float perfomance = bc.perfomance;
		w.onClick();
		BaseTank t = World.find<BaseTank>();
		Assert.Equal(-45f, t.transform.position.z);
		// Deploying takes exactly the cost from perfomance; the comparison uses 3 decimals because
		// perfomance is a float built up frame by frame.
		Assert.Equal(perfomance - 20, bc.perfomance, 3);
		Assert.True(bc.isBlockCreateTanks[0]);
		// held in the activator: the next tap makes nothing
		t.isDeactivated = true;
		World.run(1.5f);
		w.onClick();
		Assert.Single(Object.FindObjectsOfType<BaseTank>());
		t.isDeactivated = false;
		// After release, another 1.5 s clears the block and a tap makes a second tank. This is the
		// same activator wait seen in tanksJoin.
		World.run(1.5f);
		Assert.False(bc.isBlockCreateTanks[0]);
		w.onClick();
		Assert.Equal(2, Object.FindObjectsOfType<BaseTank>().Length);
	}

	[Fact]
	public void enemyWavesComeOnTheTimerFromTheEnemyNation() {
		World.start();
		// the first nation drawn is the player's own
		Random.InitState(3);
		BattleController bc = World.battle();
		// rate is the level's enemyRateCreation. The first wave must not exist 0.2 s before it and
		// must exist 0.1 s after it.
		float rate = bc.mapLevel.enemyRateCreation;
		World.run(rate - 0.2f);
		Assert.Null(World.find<BaseTank>());
		World.run(0.3f);
		BaseTank e = World.find<BaseTank>();
		InfoTank info = e.battleTank.infoTank;
		// The wave is team 2, from a campaign other than 1, of type 1 or 2, at one of the level's
		// first two tank levels. It is placed between z 42 and 45 and turned 180 degrees, so its
		// forward points along -z.
		Assert.Equal(2, e.battleTank.team);
		Assert.NotEqual(1, info.campaign);
		Assert.InRange(info.type, 1, 2);
		Assert.Contains(info.level, new int[] { bc.mapLevel.tankIds[0].level, bc.mapLevel.tankIds[1].level });
		Assert.InRange(e.transform.position.z, 42f, 45f);
		Assert.Equal(180f, e.yRot);
		Assert.True(e.transform.forward.z < -0.99f);
		// held in the activator, it blocks the next wave, whose timer starts again
		e.isDeactivated = true;
		World.run(rate);
		e.isDeactivated = false;
		// After a full rate spent blocked, the next wave still needs a whole new rate: there is
		// none at rate - 0.5 s and one at rate.
		World.run(rate - 0.5f);
		Assert.Single(Object.FindObjectsOfType<BaseTank>());
		World.run(0.5f);
		Assert.Equal(2, Object.FindObjectsOfType<BaseTank>().Length);
	}

	[Fact]
	public void tanksJoinTheirTeamInTheActivatorAndTargetTheFrontEnemy() {
		World.start();
		BattleController bc = World.battle();
		BaseTank p1 = make(bc, 111, 1);
		Assert.Same(p1.gameObject, bc.playerTanks[0]);
		Assert.True(p1.hpBar.activeInHierarchy);
		Assert.Same(bc.enemyBase.transform, p1.target);
		BaseTank e = make(bc, 211, 2);
		Assert.Same(e.gameObject, bc.enemyTanks[0]);
		Assert.Same(e.transform, p1.target);
		Assert.Same(e.transform, bc.baseSPG.target);
		Assert.Same(p1.transform, e.target);
		BaseTank p2 = make(bc, 111, 1);
		Assert.Same(e.transform, p2.target);
		Assert.Same(p1.transform, p2.nextTank);
		Assert.Null(p1.nextTank);
		Assert.True(bc.isBlockCreateTanks[0] && bc.isBlockCreateTanks[1]);
		// Each side's creation block lifts after 1.5 s in the activator.
		World.run(1.5f);
		Assert.False(bc.isBlockCreateTanks[0] || bc.isBlockCreateTanks[1]);
	}

	[Fact]
	public void destroyingTheEnemyBaseWinsTheLevel() {
		World.start();
		BattleController bc = World.battle();
		BaseTank p = make(bc, 117, 1);
		fire(p);
		fire(p);
		Assert.NotNull(World.find<DialogLevelCompleate>());
		Assert.True(p.isDeactivated);
		Assert.InRange(bc.cash, 359, 360);
		Assert.Equal(50 + bc.cash, Game.CurrentTankTypeCampaign.cash);
		Assert.Equal(bc.cash, Game.scores);
		Assert.Equal(3, Game.stars);
		// The win opens a second level, and the 3 stars are reported as steps of the stars
		// achievement.
		Assert.Equal(2, Game.CurrentTankTypeCampaign.levels.Count);
		Assert.Equal(3, PlayGamesPlatform.Instance.GetAchievement("ACHIEVEMENT_STARS_ID").CurrentSteps);
		int cash = bc.cash;
		// World.start(false) restarts over the saved prefs, so cash, levels and stars must already
		// have been saved at the win.
		World.start(false);
		Assert.Equal(50 + cash, Game.CurrentTankTypeCampaign.cash);
		Assert.Equal(2, Game.CurrentTankTypeCampaign.levels.Count);
		Assert.Equal(3, Game.stars);
	}

	[Fact]
	public void starsFollowTheRoundTimeNeverGoDownAndOnlyTheLastLevelOpensOne() {
		World.start();
		BattleController bc = World.battle();
		float[] times = { 70.5f, 70, 35, 100 };
		int[] stars = { 1, 2, 3, 3 };
		for (int i = 0; i < 4; i++) {
			bc.time = times[i];
			bc.enemyBase.GetComponent<Base>().onDeath();
			Assert.Equal(stars[i], Game.stars);
		}
		Assert.Equal(2, Game.CurrentTankTypeCampaign.levels.Count);
	}

	[Fact]
	public void winningTheFifteenthLevelOpensNoMore() {
		World.start();
		for (int id = 2; id <= 15; id++) {
			Level level = new Level();
			level.id = id;
			Game.CurrentTankTypeCampaign.levels.Add(level);
		}
		// Levels 1 to 15 are already open, and winning level 15 adds none.
		World.battle(15).enemyBase.GetComponent<Base>().onDeath();
		Assert.Equal(15, Game.CurrentTankTypeCampaign.levels.Count);
	}

	[Fact]
	public void pauseStopsTimeAndSoundUntilResumed() {
		World.start();
		BattleController bc = World.battle();
		AudioListener listener = Game.instance.GetComponent<AudioListener>();
		try {
			bc.onPause();
			Assert.Equal(0f, Time.timeScale);
			Assert.False(listener.enabled);
			float time = bc.time;
			World.run(0.5f);
			// While paused, World.run does not advance bc.time.
			Assert.Equal(time, bc.time);
			World.find<DialogPause>().onResume();
			World.run(0.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(listener.enabled);
			Assert.Null(World.find<DialogPause>());
			Assert.True(bc.time > time);
		} finally {
			// Time.timeScale is static, so it is restored even if an assert fails while paused;
			// otherwise it would freeze later tests.
			Time.timeScale = 1;
		}
	}

	[Fact]
	public void scrollMovesTheCameraBetweenTheBasesAndTheCameraFitsTheAspect() {
		World.start();
		World.battle();
		GUIBattleScroll scroll = World.find<GUIBattleScroll>();
		Transform cam = Camera.main.transform;
		// A scroll value of 1 puts the camera at z 30 and 0.5 puts it at z 0, midway between that
		// and the starting -30.
		scroll.onValueChange(1);
		Assert.Equal(30f, cam.position.z, 3);
		scroll.onValueChange(0.5f);
		Assert.Equal(0f, cam.position.z, 3);
		Camera.main.aspect = 2;
		// The camera is fitted to the aspect on a frame: at aspect 2, the next frame sets its x to
		// 28.46.
		BattleHost.frame();
		Assert.Equal(28.46f, cam.position.x, 3);
	}
}
