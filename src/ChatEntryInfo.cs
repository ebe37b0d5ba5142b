using System;
using System.Text.Json;

// One chat message as it travels over the chat network (JSON).
public class ChatEntryInfo
{
	public enum EType
	{
		Chat,
		FactionFeud_Starting,
		FactionFeud_Ending,
		TrainerBuilds,
		TrainerBuilds_v2
	}

	public EType Type { get; set; }
	public string UDID { get; set; }
	public string UserName { get; set; }
	public string Message { get; set; }
	public string TargetAlliance { get; set; }
	public string TeamID { get; set; }
	public DateTime TimeOfSubmission { get; set; }

	// Set on receipt: the entry was sent by this player.
	public bool isUser;

	public string Serialize()
	{
		return JsonSerializer.Serialize(this, GetType());
	}

	public static ChatEntryInfo Deserialize(string json)
	{
		using (JsonDocument doc = JsonDocument.Parse(json))
		{
			EType type = (EType)doc.RootElement.GetProperty("Type").GetInt32();
			if (type == EType.TrainerBuilds || type == EType.TrainerBuilds_v2)
				return doc.RootElement.Deserialize<TrainerBuildsChatEntry>();
			return doc.RootElement.Deserialize<ChatEntryInfo>();
		}
	}
}
