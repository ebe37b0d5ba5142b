// One tier of a fight card's rewards: the talent range it is for and one reward per match.
public class FightCardRewardsData
{
	public class RewardItem
	{
		public RewardEntry reward;
	}

	public int Tier;
	public int MinTalent;
	public int MaxTalent;
	public RewardItem[] Items;
}
