using System.Text.Json;
using UnityEngine;

// The player's faction, read from Resources/PlayerAlliance.json when the object wakes.
public class AllianceManager : Singleton<AllianceManager>
{
	public AllianceData PlayerAlliance;

	void Awake()
	{
		PlayerAlliance = JsonSerializer.Deserialize<AllianceData>(Resources.Load<TextAsset>("PlayerAlliance").text, new JsonSerializerOptions { IncludeFields = true });
	}
}
