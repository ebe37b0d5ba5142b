using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

// The entries of one data type, read from Resources/Data/<TData>.json: an array of objects with an "ID".
public class DataManager<TManager, TData> where TManager : DataManager<TManager, TData>, new() where TData : class
{
	static TManager instance;

	readonly Dictionary<string, TData> entries = new Dictionary<string, TData>();

	public static TManager Instance {
		get {
			if (instance == null) {
				instance = new TManager();
				instance.Load();
			}
			return instance;
		}
	}

	void Load() {
		TextAsset file = Resources.Load<TextAsset>("Data/" + typeof(TData).Name);
		if (file == null)
			return;
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		using (JsonDocument doc = JsonDocument.Parse(file.text)) {
			foreach (JsonElement entry in doc.RootElement.EnumerateArray())
				entries[entry.GetProperty("ID").GetString()] = entry.Deserialize<TData>(options);
		}
	}

	protected IEnumerable<TData> AllData {
		get { return entries.Values; }
	}

	// An unknown ID gives null, with a warning in the log unless silent.
	public TData GetData(string id, bool silent = false) {
		TData data;
		if (id != null && entries.TryGetValue(id, out data))
			return data;
		if (!silent)
			Debug.LogWarning(typeof(TData).Name + ": no entry " + id);
		return null;
	}
}
