/*
 * Holds the data behind one circuit tile: its league, unlock and completion flags, star progress
 * and per-league progress entries. CircuitTileCell builds a CircuitTileInfo the first time info is
 * read with League set, then reuses it. CircuitTileInfo works out, for each difficulty, the lowest
 * and highest recommended talent among the league's quests, or across every league of its book
 * when the book is found. CircuitProgressInfo is a plain record of progress values.
 */
using UnityEngine;
using System.Collections.Generic;

public class CircuitTileCell : ScrollerDataBase
{
    public StarProgress Progress = new StarProgress();
    /// <summary>
    /// False whenever League is unassigned, so it is safe to read before setup.
    /// </summary>
    public bool Book { get { return League != null && League.IsBook; } }
    
    public bool Unlocked;

    public bool Complete;

    public LeagueData League;
    
    public FightCard FightCard;
    
    public int TotalNewQuestStackCount;

    public string LeagueNameForUnlock;
    
    public Dictionary<string, CircuitProgressInfo> ProgressInfo;

    CircuitTileInfo mInfo;
    public CircuitTileInfo info
    {
        get
        {
            // Stays null until League is set; once built it is cached, so assigning a different
            // League later does not rebuild it.
            if (mInfo == null && League != null)
            {
                mInfo = new CircuitTileInfo(League);
            }
            return mInfo;
        }
    }
}

public class CircuitTileInfo
{
    public int[] talentMin;
    public int[] talentMax;
    public RewardEntry[] rewards;
    
    public CircuitTileInfo(LeagueData League)
    {
        List<LeagueData> bookLeagues = null;
        // The book path is used only when BookID is non-empty and present in BookDict; otherwise
        // only this league's quests count.
        if (!string.IsNullOrEmpty(League.BookID) && LeagueDataManager.BookDict.ContainsKey(League.BookID))
        {
            bookLeagues = LeagueDataManager.BookDict[League.BookID];
        }

        // Array sizes follow this league's difficulty count, so difficulties that only other book
        // leagues have are ignored.
        var difficultyCount = League.QuestsWithDifficulty == null ? 0 : League.QuestsWithDifficulty.Length;
        talentMax = new int[difficultyCount];
        talentMin = new int[difficultyCount];

        for (var x = 0; x < difficultyCount; x++)
        {
            talentMin[x] = int.MaxValue;
            talentMax[x] = int.MinValue;
            if (bookLeagues != null)
            {
                // book league
                bool hasRecommendedTalent = false;
                foreach (var bookLeague in bookLeagues)
                {
                    int min, max;
                    if (GetRecommendedTalent(bookLeague, x, out min, out max))
                    {
                        // Widens the range across leagues, e.g. leagues spanning 10–20 and 15–30
                        // give 10–30.
                        talentMin[x] = Mathf.Min(talentMin[x], min, max);
                        talentMax[x] = Mathf.Max(talentMax[x], min, max);
                        hasRecommendedTalent = true;
                    }
                }
                // With no quests at this difficulty in any book league, report 0–0 instead of the
                // int.MaxValue/int.MinValue starting values.
                if (!hasRecommendedTalent)
                    talentMin[x] = talentMax[x] = 0;
            }
            else
            {
                // Writes 0 and 0 when the league has no quests at this difficulty.
                GetRecommendedTalent(League, x, out talentMin[x], out talentMax[x]);
            }
        }

        rewards = League.BookFeatureItems;
   }
    
    public bool GetRecommendedTalent(LeagueData league, int difficulty, out int minTalent, out int maxTalent)
    {
        // A book's other leagues may have fewer difficulties than this one, or none.
        if (league.QuestsWithDifficulty == null || difficulty >= league.QuestsWithDifficulty.Length || league.QuestsWithDifficulty[difficulty] == null || league.QuestsWithDifficulty[difficulty].Count == 0)
        {
            minTalent = maxTalent = 0;
            return false;
        }

        // The Count check above guarantees at least one quest, so both bounds are always replaced.
        minTalent = int.MaxValue;
        maxTalent = int.MinValue;
        foreach (QuestData quest in league.QuestsWithDifficulty[difficulty])
        {
            int talent = quest.GetRecommendedTalentScore(false);
            maxTalent = Mathf.Max(maxTalent, talent);
            minTalent = Mathf.Min(minTalent, talent);
        }
        return true;
    }
}

public class CircuitProgressInfo
{
    public bool Unlocked;
    public Dictionary<string, StarProgress> Progress;
    public int BookTotalStars;
    public int BookCurrentStars;
    public int NewQuestStackCount;
    public LeagueData League;
}
