/*
 * Reads the profile once, on Awake: the SaveData and StateData sections of the JSON are each
 * deserialized with fields included, and IsInitialized becomes true only after both succeed; a
 * missing section throws before it is set.
 */
using System.Text.Json;
using UnityEngine;

// The player's profile, read from Resources/PlayerProfile.json when the object wakes.
public class PlayerInfoScript : Singleton<PlayerInfoScript>
{
	public bool IsInitialized { get; private set; }
	public SaveData SaveData { get; private set; }
	public StateData StateData { get; private set; }

	void Awake() {
		JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		using (JsonDocument profile = JsonDocument.Parse(Resources.Load<TextAsset>("PlayerProfile").text)) {
			SaveData = profile.RootElement.GetProperty("SaveData").Deserialize<SaveData>(options);
			StateData = profile.RootElement.GetProperty("StateData").Deserialize<StateData>(options);
		}
		IsInitialized = true;
	}
}
