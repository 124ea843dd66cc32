/*
 * Syncs game progress with Google Play Games achievements and a score leaderboard. Start stores
 * this component in the static instance, activates the Play Games platform and starts sign-in. A
 * successful sign-in runs checkAll, which pushes the premium, battle and upgrade achievements.
 * Progress achievements are reported as the difference between a count computed from Game state
 * and the steps the service already holds, so repeated calls add nothing once the two match. The
 * static show methods use instance, so they need Start to have run first.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GPGS : MonoBehaviour
{
	public static GPGS instance;

	private Dictionary<string, IAchievement> _achievementDict = new Dictionary<string, IAchievement>();

	private void Start()
	{
		// Set before sign-in starts because the static show methods pass
		// instance.onSuccessAuthenticate as their callback.
		instance = this;
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate(onSuccessAuthenticate);
	}

	/// <summary>
	/// Used as the callback by Start and by both show methods; success resyncs every achievement,
	/// while failure is only logged.
	/// </summary>
	private void onSuccessAuthenticate(bool success)
	{
		if (success)
		{
			checkAll();
		}
		else
		{
			Debug.Log("GPGS Authenticate failed");
		}
	}

	private IAchievement getAchievement(string id)
	{
		return _achievementDict[id];
	}

	public void onPremium()
	{
		// Runs only for premium players who are signed in.
		if (Game.isPremium && Social.localUser.authenticated)
		{
			Achievement achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_PREMIUM_ID");
			if (!achievement.IsUnlocked)
			{
				Social.ReportProgress("ACHIEVEMENT_PREMIUM_ID", 100.0, delegate
				{
				});
			}
		}
	}

	public void onUpgrade()
	{
		if (Game.isPremium && Social.localUser.authenticated)
		{
			// Counts, across every tank-type campaign of every campaign, each tank at grade 3 plus
			// each of four upgrade tracks at 7. For example, two grade-3 tanks and factory at 7
			// give 3.
			int maxedItems = 0;
			foreach (Campaign campaign in Game.instance.campaigns)
			{
				foreach (TankTypeCampaign tankTypeCampaign in campaign.tankTypeCampaigns)
				{
					foreach (Tank tank in tankTypeCampaign.tanks)
					{
						if (tank.grade == 3)
						{
							maxedItems++;
						}
					}
					if (tankTypeCampaign.artillery.level == 7)
					{
						maxedItems++;
					}
					if (tankTypeCampaign.factory == 7)
					{
						maxedItems++;
					}
					if (tankTypeCampaign.aviation == 7)
					{
						maxedItems++;
					}
					if (tankTypeCampaign.perfomance == 7)
					{
						maxedItems++;
					}
				}
			}
			Achievement achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_UPGRADES_ID");
			if (!achievement.IsUnlocked)
			{
				// For example, 5 maxed items with 3 recorded steps sends an increment of 2. A zero
				// or negative gap sends nothing, so steps never go down.
				int gap = maxedItems - achievement.CurrentSteps;
				if (gap > 0)
				{
					PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_UPGRADES_ID", gap, delegate
					{
					});
				}
			}
		}
	}

	public void afterBattle()
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		Achievement achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_STARS_ID");
		if (!achievement.IsUnlocked)
		{
			// Uses the same gap approach as the upgrades achievement, with the running Game.stars
			// total as the target count.
			int gap = Game.stars - achievement.CurrentSteps;
			if (gap > 0)
			{
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_STARS_ID", gap, delegate(bool success)
				{
					if (success)
					{
						Debug.Log("Success ACHIEVEMENT_STARS_ID");
					}
					else
					{
						Debug.Log("Error ACHIEVEMENT_STARS_ID");
					}
				});
			}
		}
		achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_KILLS_1_ID");
		if (!achievement.IsUnlocked)
		{
			// Each kill achievement gets the gap to its own steps while it is locked, whether or
			// not the others are unlocked.
			int gap = Game.killedTanks - achievement.CurrentSteps;
			if (gap > 0)
			{
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_KILLS_1_ID", gap, delegate(bool success)
				{
					if (success)
					{
						Debug.Log("Success ACHIEVEMENT_KILLS_1_ID");
					}
					else
					{
						Debug.Log("Error ACHIEVEMENT_KILLS_1_ID");
					}
				});
			}
		}
		achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_KILLS_2_ID");
		if (!achievement.IsUnlocked)
		{
			int gap = Game.killedTanks - achievement.CurrentSteps;
			if (gap > 0)
			{
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_KILLS_2_ID", gap, delegate(bool success)
				{
					if (success)
					{
						Debug.Log("Success ACHIEVEMENT_KILLS_2_ID");
					}
					else
					{
						Debug.Log("Error ACHIEVEMENT_KILLS_2_ID");
					}
				});
			}
		}
		achievement = ((PlayGamesPlatform)Social.Active).GetAchievement("ACHIEVEMENT_KILLS_3_ID");
		if (!achievement.IsUnlocked)
		{
			int gap = Game.killedTanks - achievement.CurrentSteps;
			if (gap > 0)
			{
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_KILLS_3_ID", gap, delegate(bool success)
				{
					if (success)
					{
						Debug.Log("Success ACHIEVEMENT_KILLS_3_ID");
					}
					else
					{
						Debug.Log("Error ACHIEVEMENT_KILLS_3_ID");
					}
				});
			}
		}
		// The id stays empty when there is no current campaign or its type is not in the switch,
		// and then the campaign achievement is skipped.
		string campaignAchievementId = string.Empty;
		int numCompletedLevels = 0;
		if (Game.CurrentCampaign != null)
		{
			switch (Game.CurrentCampaign.campaignType)
			{
			case CAMPAIGN.GERMANY:
				campaignAchievementId = "ACHIEVEMENT_CAMPAIGN_GERMANY_ID";
				break;
			case CAMPAIGN.USA:
				campaignAchievementId = "ACHIEVEMENT_CAMPAIGN_USA_ID";
				break;
			case CAMPAIGN.USSR:
				campaignAchievementId = "ACHIEVEMENT_CAMPAIGN_USSR_ID";
				break;
			}
			foreach (TankTypeCampaign tankTypeCampaign in Game.CurrentCampaign.tankTypeCampaigns)
			{
				foreach (Level level in tankTypeCampaign.levels)
				{
					// A level counts as completed when grade1 is above zero.
					if (level.grade1 > 0)
					{
						numCompletedLevels++;
					}
				}
			}
		}
		if (campaignAchievementId != string.Empty)
		{
			achievement = ((PlayGamesPlatform)Social.Active).GetAchievement(campaignAchievementId);
			if (!achievement.IsUnlocked)
			{
				int gap = numCompletedLevels - achievement.CurrentSteps;
				if (gap > 0)
				{
					PlayGamesPlatform.Instance.IncrementAchievement(campaignAchievementId, gap, delegate
					{
					});
				}
			}
		}
		// Submitted on every call once signed in, whatever state the achievements are in.
		Social.ReportScore(Game.scores, "LEADERBOARD_SCORES_ID", delegate(bool success)
		{
			if (success)
			{
				Debug.Log("Success " + Game.scores + " LEADERBOARD_SCORES_ID");
			}
			else
			{
				Debug.Log("Error LEADERBOARD_SCORES_ID");
			}
		});
	}

	public static void showAchievements()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
		else
		{
			// Signs in instead of showing the UI; on success only checkAll runs, and the UI is not
			// opened.
			Social.localUser.Authenticate(instance.onSuccessAuthenticate);
		}
	}

	public static void showLeaderboard()
	{
		if (Social.localUser.authenticated)
		{
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_SCORES_ID");
		}
		else
		{
			Social.localUser.Authenticate(instance.onSuccessAuthenticate);
		}
	}

	private void checkAll()
	{
		onPremium();
		// Because afterBattle also reports the score, each successful sign-in submits Game.scores
		// too.
		afterBattle();
		onUpgrade();
	}
}
