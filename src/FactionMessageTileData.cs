using System;

// A faction chat entry as a tile shows it: author, role in the player's faction and age.
public class FactionMessageTileData : ChatEntryData
{
	public FactionMessageTileControllerBase tile;

	public FactionMessageTileData(ChatEntryInfo chatInfo)
	{
		this.chatInfo = chatInfo;
	}

	public string username { get { return chatInfo.UserName; } }

	// Null when the author has no role in the player's faction.
	public string RoleInBrackets {
		get {
			string role;
			return Singleton<AllianceManager>.Instance.PlayerAlliance.MemberRoles.TryGetValue(chatInfo.UDID, out role) ? "[" + role + "]" : null;
		}
	}

	public string timeAgo {
		get {
			TimeSpan age = TFUtils.ServerTimeUtc - chatInfo.TimeOfSubmission;
			if (age.TotalMinutes < 1)
				return "now";
			if (age.TotalHours < 1)
				return (int)age.TotalMinutes + "m";
			if (age.TotalDays < 1)
				return (int)age.TotalHours + "h";
			return (int)age.TotalDays + "d";
		}
	}

	// The tile showing this entry lets go of it.
	public void OnDestroy()
	{
		if (tile != null && tile.data == this)
			tile.data = null;
		tile = null;
	}
}
