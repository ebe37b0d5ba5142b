/*
 * Finds a class's colour in the era and stable data and answers which colour it beats and which
 * beats it, using a fixed table of two three-way cycles. Wrestlers are compared by the name of
 * their class gem type.
 */
using System.Collections.Generic;

// The class triangle: each class colour is strong against one colour and weak against another.
public static class RPS
{
	static readonly Dictionary<string, string> strongAgainst = new Dictionary<string, string> {
		{ "Red", "Green" }, { "Green", "Blue" }, { "Blue", "Red" },
		{ "Yellow", "Purple" }, { "Purple", "Black" }, { "Black", "Yellow" }
	};

	public static string GetStrongAgainstColor(string classID) {
		string color = ClassColor(classID), strong;
		// An unknown class, or a colour outside the table, gives null.
		return color != null && strongAgainst.TryGetValue(color, out strong) ? strong : null;
	}

	public static string GetWeakAgainstColor(string classID) {
		string color = ClassColor(classID);
		foreach (KeyValuePair<string, string> pair in strongAgainst)
			if (pair.Value == color)
				return pair.Key;
		return null;
	}

	public static bool IsStrongAgainst(WrestlerItem wrestler, WrestlerItem opponent) {
		if (wrestler == null || opponent == null)
			return false;
		string strong;
		// Gem type names are matched against the colour table, so a gem type with no entry is
		// strong against nothing.
		return strongAgainst.TryGetValue(wrestler.GetClassGemType().ToString(), out strong) && strong == opponent.GetClassGemType().ToString();
	}

	public static bool IsStrongAgainst(WrestlerItem wrestler, WPOpponentWrestlerData opponent) {
		return IsStrongAgainst(wrestler, new WrestlerItem(opponent, 0, false));
	}

	static string ClassColor(string classID) {
		EraAndStableData data = DataManager<EraAndStableDataManager, EraAndStableData>.Instance.GetData(classID, true);
		return data != null ? data.ClassColor : null;
	}
}
