using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// Keys resolve through the string table in Resources/Localization.json; a key not in it comes back as is.
public static class LORNETIALocalization
{
	static Dictionary<string, string> table;

	public static string Get(string key) {
		if (table == null)
			table = JsonSerializer.Deserialize<Dictionary<string, string>>(Resources.Load<TextAsset>("Localization").text);
		string text;
		return key != null && table.TryGetValue(key, out text) ? text : key;
	}
}
