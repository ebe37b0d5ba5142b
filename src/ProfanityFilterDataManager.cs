using System.Text.RegularExpressions;

public class ProfanityFilterDataManager : DataManager<ProfanityFilterDataManager, ProfanityFilterData>
{
	// Each listed word, in any case, becomes as many asterisks as it has letters.
	public string ReplaceProfanity(string text)
	{
		return Regex.Replace(text, @"\w+", m => GetData(m.Value.ToLowerInvariant(), true) != null ? new string('*', m.Length) : m.Value);
	}
}
