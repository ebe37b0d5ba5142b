using System.Collections.Generic;

// What a won quest gives (Resources/Data/QuestRewards.json, by quest ID): XP, the first-time reward, the base
// and loot-box rewards, the currency looted on the board, and the loot gems each loot box needs.
public class QuestRewards
{
	public int XP;
	public RewardEntry FirstTimeReward;
	public List<RewardEntry> Rewards = new List<RewardEntry>();
	public List<RewardEntry> CurrencyLooted = new List<RewardEntry>();
	public List<int> LootBoxGemCounts = new List<int>();

	public IEnumerable<RewardEntry> GetBaseRewardsOnly()
	{
		return Rewards.FindAll(r => !r.FromLootBox);
	}

	public List<RewardEntry> GetLootBoxRewardsOnly()
	{
		return Rewards.FindAll(r => r.FromLootBox);
	}
}
