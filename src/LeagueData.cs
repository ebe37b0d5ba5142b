using System.Collections.Generic;

// A league of quests; leagues with the same book ID make a book.
public class LeagueData
{
	public string ID;
	public bool IsBook;
	public string BookID;
	public RewardEntry[] BookFeatureItems;

	List<QuestData> quests = new List<QuestData>();
	List<QuestData>[] questsWithDifficulty;

	public List<QuestData> Quests {
		get { return quests; }
		set {
			quests = value;
			questsWithDifficulty = null;
			foreach (QuestData quest in quests)
				quest.League = this;
		}
	}

	// The quests by difficulty, from 0 to the highest difficulty any quest has.
	public List<QuestData>[] QuestsWithDifficulty {
		get {
			if (questsWithDifficulty == null) {
				int count = 0;
				foreach (QuestData quest in quests)
					count = System.Math.Max(count, quest.Difficulty + 1);
				questsWithDifficulty = new List<QuestData>[count];
				for (int i = 0; i < count; i++)
					questsWithDifficulty[i] = quests.FindAll(q => q.Difficulty == i);
			}
			return questsWithDifficulty;
		}
	}
}
