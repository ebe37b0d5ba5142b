/*
 * Filters the loaded scoring rows by ScoringID; the query is lazy and runs again on each
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;

public class FactionFeudScoringDataManager : DataManager<FactionFeudScoringDataManager, FactionFeudScoringData>
{
	public IEnumerable<FactionFeudScoringData> getDataForScoringId(string scoringID)
	{
		return AllData.Where(row => row.ScoringID == scoringID);
	}
}
