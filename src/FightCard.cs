using System.Collections.Generic;

// The player's entry in a fight card: joined or not, the tier played and the opponents beaten per quest.
public class FightCard
{
	public FightCardData Data;
	public LeagueData League;
	public bool Joined;
	public int Tier;
	public Dictionary<string, List<WrestlerItem>> VictoriousSuperStars = new Dictionary<string, List<WrestlerItem>>();

	public List<FightCardRewardsData> Rewards {
		get { return Data.Rewards; }
	}

	public int GetCurrentTier() {
		return Tier;
	}

	// The first quest of the league not yet won; the quest count once all are won.
	public int GetNextUnlockedQuestIndex() {
		int index = 0;
		while (index < League.Quests.Count && VictoriousSuperStars.ContainsKey(League.Quests[index].ID))
			index++;
		return index;
	}
}
