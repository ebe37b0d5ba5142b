using System.Text.Json;
using UnityEngine;

// The player's faction feud, read from Resources/FactionFeud.json when the object wakes.
public class FactionFeudManager : Singleton<FactionFeudManager>
{
	public FactionFeudData curFactionFeud;
	public AllianceMatchup curAllianceMatchup;

	void Awake()
	{
		curFactionFeud = JsonSerializer.Deserialize<FactionFeudData>(Resources.Load<TextAsset>("FactionFeud").text, new JsonSerializerOptions { IncludeFields = true });
	}
}
