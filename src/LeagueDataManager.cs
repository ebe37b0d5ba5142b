/*
 * Groups all leagues by BookID on first access and keeps that map for later calls.
 */
using System.Collections.Generic;

public class LeagueDataManager : DataManager<LeagueDataManager, LeagueData>
{
	static Dictionary<string, List<LeagueData>> bookDict;

	// The leagues of each book, by book ID, in data order.
	public static Dictionary<string, List<LeagueData>> BookDict {
		get {
			if (bookDict == null) {
				bookDict = new Dictionary<string, List<LeagueData>>();
				foreach (LeagueData league in Instance.AllData) {
					// A null or empty BookID keeps the league out of every book.
					if (string.IsNullOrEmpty(league.BookID))
						continue;
					if (!bookDict.ContainsKey(league.BookID))
						bookDict[league.BookID] = new List<LeagueData>();
					bookDict[league.BookID].Add(league);
				}
			}
			return bookDict;
		}
	}
}
