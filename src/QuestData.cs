/*
 * A quest's settings: the opponents' loadouts, its league, requirements, difficulty and
 * recommended talent.
 */
using System.Collections.Generic;

public class QuestData
{
	public string ID;
	public bool EasyPin;
	public string[] QuestRequirements;
	public int Difficulty;
	public int RecommendedTalent;
	public List<QuestLoadoutData> SetLoadouts = new List<QuestLoadoutData>();
	public LeagueData League;

	// Rounded, the talent goes to the nearest hundred.
	public int GetRecommendedTalentScore(bool rounded)
	{
		// Example: 1249 gives 1200 and 1351 gives 1400; an exact 1250 rounds to even, giving 1200.
		return rounded ? UnityEngine.Mathf.RoundToInt(RecommendedTalent / 100f) * 100 : RecommendedTalent;
	}
}
