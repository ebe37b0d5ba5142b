// Stand-in for the analytics service the game reports to (no network: the events are kept in memory).
using System.Collections.Generic;

public class AnalyticsService
{
	public readonly List<string> Events = new List<string>();

	public void TrackEvent(string name, Dictionary<string, object> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, object> p in parameters)
		{
			pairs.Add(p.Key + "=" + p.Value);
		}
		Events.Add(name + " " + string.Join(" ", pairs));
	}
}
