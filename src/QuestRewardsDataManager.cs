/// <summary>
/// Adds no members to DataManager; quest rewards are looked up by quest ID.
/// </summary>
public class QuestRewardsDataManager : DataManager<QuestRewardsDataManager, QuestRewards>
{
}
