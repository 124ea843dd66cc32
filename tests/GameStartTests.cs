/*
 * Checks what a start or restart sets up: a fresh profile with one German campaign of two tank
 * types, a single Game kept across a scene reload, and texts and sound taken from the UI culture
 * and saved prefs.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameStartTests {
	[Fact]
	public void newProfileStartsGermanyWithTwoTankTypes() {
		World.start();
		Assert.Single(Game.instance.campaigns);
		Assert.Equal(63, Game.instance.infoTanks.Count);
		Campaign campaign = Game.instance.campaigns[0];
		Assert.Equal(CAMPAIGN.GERMANY, campaign.campaignType);
		Assert.Equal(2, campaign.tankTypeCampaigns.Count);
		foreach (TankTypeCampaign t in campaign.tankTypeCampaigns) {
			Assert.Equal(50, t.cash);
			Assert.Single(t.levels);
			Assert.Equal(131, t.artillery.id);
			// On a new profile, only level-1 tanks start open.
			Assert.All(t.tanks, tank => Assert.Equal(tank.infoTank.level == 1 ? 1 : 0, tank.isOpen));
		}
		Assert.True(Game.isMusic);
		Assert.Equal("50", GameObject.Find("BeforeBattle").GetComponent<BeforeBattle>().cashT.text);
	}

	[Fact]
	public void secondGameCopyDestroysItself() {
		World.start();
		Game first = Game.instance;
		SceneManager.LoadScene(0);
		BattleHost.frame();
		Assert.Same(first, Game.instance);
		Assert.Single(Object.FindObjectsOfType<Game>());
	}

	[Fact]
	public void russianTextsAndSilencedSoundFromPrefs() {
		World.start();
		PlayerPrefs.SetInt("music", 0);
		PlayerPrefs.SetInt("sound", 0);
		PlayerPrefs.Save();
		CultureInfo culture = CultureInfo.CurrentUICulture;
		try {
			foreach (string name in new string[] { "ru", "be", "uk" }) {
				CultureInfo.CurrentUICulture = new CultureInfo(name);
				// World.start(false) keeps the prefs just saved, so the silenced music and sound
				// must survive each restart under every culture.
				World.start(false);
				Assert.Equal("Танк", Game.getTankType(1));
				Assert.False(Game.isMusic);
				Assert.False(Game.isSound);
			}
		} finally {
			CultureInfo.CurrentUICulture = culture;
		}
	}
}
