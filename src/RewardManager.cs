using System.Collections.Generic;

// The rewards of the match just played: the quest's rewards when it was won (nothing when it was lost), and
// the loot boxes that the loot gems of the health countdown open.
public static class RewardManager
{
	public static QuestRewards mQuestRewards = new QuestRewards();

	static int destroyedLootGems;

	// A won quest's XP goes into the player's save.
	public static void AwardQuestRewards(QuestData quest, bool won)
	{
		mQuestRewards = won ? DataManager<QuestRewardsDataManager, QuestRewards>.Instance.GetData(quest.ID) : new QuestRewards();
		destroyedLootGems = won ? Singleton<BattleHudController>.Instance.teamHealthBar.LootGemCount : 0;
		Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXP += mQuestRewards.XP;
	}

	public static int GetDestroyedLootGemCount()
	{
		return destroyedLootGems;
	}

	public static List<int> GetListOfRequiredGemCount()
	{
		return mQuestRewards.LootBoxGemCounts;
	}

	// The boxes whose gem count the destroyed loot gems reach.
	public static int GetLootCount()
	{
		return GetListOfRequiredGemCount().FindAll(count => count <= destroyedLootGems).Count;
	}
}
