using UnityEngine;

/// <summary>
/// A won round: the level's stars by the round's time, the next level opened after the last one.
/// </summary>
public class DialogLevelCompleate : DialogBaseCrashed {
	private const int maxLevels = 15;

	public override void init(int cash) {
		float time = GameObject.Find("Canvas").GetComponent<BattleController>().time;
		TankTypeCampaign tankTypeCampaign = Game.CurrentTankTypeCampaign;
		foreach (Level level in tankTypeCampaign.levels) {
			if (level.id == Game.currentLevel) {
				int levelTime = Game.levelTimes[level.id - 1];
				level.grade1 = 1;
				if (time <= levelTime * 2) {
					level.grade2 = 1;
				}
				if (time <= levelTime) {
					level.grade3 = 1;
				}
			}
		}
		int count = tankTypeCampaign.levels.Count;
		if (tankTypeCampaign.levels[count - 1].id == Game.currentLevel && count < maxLevels) {
			Level next = new Level();
			next.id = count + 1;
			next.tankTypeCampaign = tankTypeCampaign;
			next.tankType = tankTypeCampaign.type;
			tankTypeCampaign.levels.Add(next);
		}
		Game.instance.updateStars();
		base.init(cash);
	}
}
