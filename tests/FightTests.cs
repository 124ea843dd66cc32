/*
 * Checks combat rules end to end on battles built with the BattleTests helpers. It covers the
 * front tank's range and firing, shell damage and the cash it pays, the base artillery, the plane
 * strike, the endings of a round, ricochets, and the hp and grade arithmetic of Destroyable and
 * BattleTank. Tanks are often moved by hand into or out of range, then frames run until a shell
 * appears or is gone.
 */
using UnityEngine;
using Xunit;

public class FightTests {
	[Fact]
	public void frontTankDrivesIntoRangeThenFiresAndHoldsWhileFollowersKeepBack() {
		World.start();
		BattleController bc = World.battle();
		BaseTank p1 = BattleTests.make(bc, 111, 1);
		World.run(1);
		// After one second the tank has moved 5 to 7 units on from z -45 and has not fired, being
		// out of range.
		Assert.InRange(p1.transform.position.z, -40f, -38f);
		Assert.Null(World.find<Shell>());
		// Moved to z 16, the tank has the enemy base in range, and a shell must appear within
		// three frames.
		p1.transform.position = new Vector3(0, 0, 16);
		Shell s = null;
		for (int i = 0; i < 3 && s == null; i++) {
			BattleHost.frame();
			s = World.find<Shell>();
		}
		Vector3 aim = bc.enemyBase.GetComponent<BoxCollider>().bounds.center - s.transform.position;
		// The shell flies within 5 degrees of the base collider's centre, and after firing the
		// tank's z velocity is negative.
		Assert.InRange(Vector3.Angle(s.GetComponent<Rigidbody>().velocity, aim), 0f, 5f);
		Assert.True(p1.GetComponent<Rigidbody>().velocity.z < 0);
		float z = p1.transform.position.z;
		BaseTank p2 = BattleTests.make(bc, 111, 1);
		p2.transform.position = new Vector3(0, 0, -10);
		World.run(3);
		// The front tank holds its z for 3 s, and the follower placed at -10 stops 15 to 16 units
		// behind it.
		Assert.Equal(z, p1.transform.position.z);
		Assert.InRange(z - p2.transform.position.z, 15f, 16f);
		Transform gun = p1.GetComponent<TankController>().gun;
		// The test takes -gun.up as the barrel direction, which must point within 0.6 degrees of a
		// point 0.2 above the base collider's centre.
		aim = bc.enemyBase.GetComponent<BoxCollider>().bounds.center + new Vector3(0, 0.2f, 0) - gun.position;
		Assert.InRange(Vector3.Angle(-gun.up, aim), 0f, 0.6f);
		BaseTank e = BattleTests.make(bc, 221, 2);
		e.transform.position = new Vector3(0, 0, z + 10);
		// An enemy placed 10 units ahead becomes the target, and the barrel levels out to within
		// 0.01 in y.
		World.run(2);
		Assert.Same(e.transform, p1.target);
		Assert.InRange((-gun.up).y, -0.01f, 0.01f);
	}

	[Fact]
	public void shellsDamageWithinTenPercentPayForPlayerHitsAndKill() {
		World.start();
		BattleController bc = World.battle();
		BaseTank p = BattleTests.make(bc, 111, 1), e = BattleTests.make(bc, 221, 2);
		BattleTests.fire(p);
		// Tank 221 starts at 139 hp, so the hit is 139 - hp. Its range of 36 to 44 is 40 within
		// ten percent.
		int hit = 139 - e.battleTank.hp;
		Assert.InRange(hit, 36, 44);
		Assert.Equal(e.battleTank.hp / 139f, e.guiHPBar.fillImage.fillAmount);
		Assert.Equal("-" + hit, e.guiHPBar.damageT.text);
		// Player hits on tanks pay 1.6 cash per hp, truncated; a 40 hit pays 64. The enemy's hit
		// on the player pays nothing.
		Assert.Equal((int)(hit * 1.6f), bc.cash);
		BattleTests.fire(e);
		Assert.InRange(p.battleTank.hp, 100, 120);
		Assert.Equal((int)(hit * 1.6f), bc.cash);
		// The loop ends because every hit removes at least 36 hp.
		while (!e.battleTank.isDead) {
			BattleTests.fire(p);
		}
		Assert.Equal(1, bc.destroyedTanks);
		Assert.Equal(1, Game.killedTanks);
		Assert.Empty(bc.enemyTanks);
		Assert.Same(bc.enemyBase.transform, p.target);
		World.run(1);
		// The dead tank fades its death material within a second and is gone by 4 s. The == check
		// reads a destroyed object as null.
		Assert.True(e.GetComponent<TankController>().deathMaterial.color.a < 1);
		World.run(3);
		Assert.True(e == null);
		int cash = bc.cash;
		BattleTests.fire(p);
		int baseHit = 600 - bc.enemyBase.GetComponent<Base>().destroyable.hp;
		Assert.InRange(baseHit, 36, 44);
		// The enemy base starts at 600 here, and base hits pay 0.6 per hp, truncated; a 40 hit
		// adds 24.
		Assert.Equal(cash + (int)(baseHit * 0.6f), bc.cash);
	}

	[Fact]
	public void artilleryTurnsToTheFrontEnemyAndShellsItInRange() {
		World.start();
		BattleController bc = World.battle();
		BaseTank e = BattleTests.make(bc, 221, 2);
		// Creating an enemy makes the artillery launch a ShellSPG at it at once. Frames then run
		// until the shell is gone, and it deals 24 to 36.
		ShellSPG s = World.find<ShellSPG>();
		Assert.Same(e.transform, s.target);
		while (World.find<ShellSPG>() != null) {
			BattleHost.frame();
		}
		Assert.InRange(139 - e.battleTank.hp, 24, 36);
		e.transform.position = new Vector3(0, 0, 200);
		// At z 200 no shell is fired for 8 s, but the artillery still turns to within 1 degree of
		// the enemy in the horizontal plane. Back at z 40, it fires on the next frame.
		World.run(8);
		Assert.Null(World.find<ShellSPG>());
		Vector3 to = e.transform.position - bc.baseSPG.transform.position;
		to.y = 0;
		Assert.InRange(Vector3.Angle(bc.baseSPG.transform.forward, to), 0f, 1f);
		e.transform.position = new Vector3(0, 0, 40);
		BattleHost.frame();
		Assert.NotNull(World.find<ShellSPG>());
	}

	[Fact]
	public void planeBombsTheEnemyBaseOrTheFrontEnemyAndLeaves() {
		World.start();
		BattleController bc = World.battle();
		bc.onPlane();
		PlaneController plane = World.find<PlaneController>();
		Assert.Same(bc.enemyBase.transform, plane.target);
		GameObject root = plane.transform.parent.gameObject;
		// The plane's root starts at z 35. The strike is a ShellSPG flagged isPlane that deals 54
		// to 66, which is 60 within ten percent, matching getPlaneDamage() = 60. The root is
		// destroyed 1.1 s after the drop.
		Assert.Equal(35f, root.transform.position.z);
		ShellSPG bomb = null;
		while (bomb == null) {
			BattleHost.frame();
			bomb = World.find<ShellSPG>();
		}
		Assert.True(bomb.isPlane);
		World.run(0.5f);
		Assert.InRange(600 - bc.enemyBase.GetComponent<Base>().destroyable.hp, 54, 66);
		World.run(0.6f);
		Assert.True(root == null);
		BaseTank e = BattleTests.make(bc, 221, 2);
		// This waits out the artillery shell the new enemy draws, so that only the plane's damage
		// is measured.
		while (World.find<ShellSPG>() != null) {
			BattleHost.frame();
		}
		int hp = e.battleTank.hp;
		bc.onPlane();
		Assert.Same(e.transform, World.find<PlaneController>().target);
		World.run(1.5f);
		Assert.InRange(hp - e.battleTank.hp, 54, 66);
	}

	[Fact]
	public void losingTheBaseOrTheTimeEndsTheRoundOnceWithoutANewLevel() {
		World.start();
		BattleController bc = World.battle();
		// Enemy tank 117 breaks the player base in two shells. The crash dialog opens, no level is
		// opened and stars stay 0.
		BaseTank e = BattleTests.make(bc, 117, 2);
		BattleTests.fire(e);
		BattleTests.fire(e);
		Assert.Equal(typeof(DialogBaseCrashed), World.find<DialogBaseCrashed>().GetType());
		Assert.True(e.isDeactivated);
		Assert.Single(Game.CurrentTankTypeCampaign.levels);
		Assert.Equal(0, Game.stars);
		World.start();
		bc = World.battle();
		// Starting 0.1 s before Game.roundTime, the round times out into a DialogBaseCrashed made
		// from the DialogTimeOut prefab. A further second must not open a second one.
		bc.time = Game.roundTime - 0.1f;
		World.run(0.2f);
		Assert.Equal("DialogTimeOut(Clone)", World.find<DialogBaseCrashed>().name);
		World.run(1);
		Assert.Single(Object.FindObjectsOfType<DialogBaseCrashed>());
	}

	[Fact]
	public void armourFarBeyondPenetrationAlwaysRicochets() {
		World.start();
		BattleController bc = World.battle();
		// Tank 111 fires five shells at tank 117 at grade 3. None does damage, and none pays cash.
		BaseTank p = BattleTests.make(bc, 111, 1), e = BattleTests.make(bc, 117, 2, 3);
		for (int i = 0; i < 5; i++) {
			BattleTests.fire(p);
		}
		Assert.Equal(e.battleTank.maxHp, e.battleTank.hp);
		Assert.Equal(0, bc.cash);
	}

	[Fact]
	public void damageIsClampedAtTheRemainingHp() {
		World.start();
		Destroyable d = new Destroyable(100);
		// applyDamage returns the hp actually removed: 30 of 100, then only the remaining 70 when
		// 90 is asked, leaving 0 hp and a dead object.
		Assert.Equal(30, d.applyDamage(30));
		Assert.Equal(70, d.applyDamage(90));
		Assert.Equal(0, d.hp);
		Assert.True(d.isDead);
	}

	[Fact]
	public void gradeTwoRaisesTheTankStats() {
		World.start();
		BattleTank b = new BattleTank(BattleTests.tank(117, 2));
		Assert.Equal(new int[] { 2660, 2660, 560, 140, 240, 32 }, new int[] { b.hp, b.maxHp, b.damage, b.armor, b.penetration, b.rof });
	}
}
