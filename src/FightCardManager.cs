/*
 * On Awake each saved record becomes a FightCard. Its data is looked up by CardID, its league
 * through that data's LeagueID, and each quest's winner IDs become level-1 wrestler items. A
 * lookup by league ID returns the first card, in file order, whose league matches, or null.
 */
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The player's fight cards, read from Resources/FightCards.json: the card, whether it is joined, its tier and the wins per quest.
public class FightCardManager : Singleton<FightCardManager>
{
	class SavedFightCard
	{
		public string CardID;
		public bool Joined;
		/// <summary>
		/// Records without a Tier get tier 1.
		/// </summary>
		public int Tier = 1;
		public Dictionary<string, string[]> Victories = new Dictionary<string, string[]>();
	}

	readonly List<FightCard> fightCards = new List<FightCard>();

	void Awake() {
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		foreach (SavedFightCard saved in JsonSerializer.Deserialize<SavedFightCard[]>(Resources.Load<TextAsset>("FightCards").text, options)) {
			FightCard card = new FightCard();
			card.Data = DataManager<FightCardDataManager, FightCardData>.Instance.GetData(saved.CardID);
			card.League = DataManager<LeagueDataManager, LeagueData>.Instance.GetData(card.Data.LeagueID);
			card.Joined = saved.Joined;
			card.Tier = saved.Tier;
			// Victories maps a quest ID to the IDs of the wrestlers beaten in it;
			// GetNextUnlockedQuestIndex reads only these keys.
			foreach (KeyValuePair<string, string[]> won in saved.Victories)
				card.VictoriousSuperStars[won.Key] = new List<WrestlerItem>(System.Array.ConvertAll(won.Value, id => new WrestlerItem(id, 1)));
			fightCards.Add(card);
		}
	}

	public FightCard GetFightCardOfLeagueID(string leagueID) {
		return fightCards.Find(card => card.League.ID == leagueID);
	}
}
