using UnityEngine;

/// <summary>
/// The enemy side of battle levels 1–15: the base grows stronger, enemies come faster and from
/// higher tank levels (two levels a tier, tier 7 from level 13 on).
/// </summary>
public class MapLevel {
	public int enemyBaseHp;
	/// <summary>
	/// Seconds between enemy spawns.
	/// </summary>
	public float enemyRateCreation;
	public EnemyTank[] tankIds;

	public MapLevel(int level) {
		int tier = Mathf.Min(7, (level + 1) / 2);
		enemyBaseHp = 600 + 400 * (level - 1);
		enemyRateCreation = 10 - level / 3f;
		tankIds = new EnemyTank[] {
			new EnemyTank(Mathf.Max(1, tier - 1), 3, true),
			new EnemyTank(tier, (level + 1) % 2 * 2)
		};
	}
}
