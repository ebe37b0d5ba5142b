/*
 * The player's saved name, rank XP, selected consumables, blocked users and a chat counter; rank
 * XP's level data is built afresh from the XP on each read.
 */
using System;
using System.Collections.Generic;

public class PlayerData
{
	public string MultiplayerPlayerName = "";
	public int RankXP;
	public List<string> SelectedConsumableIDs = new List<string>();
	public List<string> BlockedUsers = new List<string>();
	public int FactionFeudChatStackCounter;

	public event Action<string> onUnblockUser;

	public bool IsUserBlocked(string udid) {
		return BlockedUsers.Contains(udid);
	}

	public void UnblockUser(string udid) {
		// Remove returns false for an ID not in the list, so no event fires for it.
		if (BlockedUsers.Remove(udid) && onUnblockUser != null)
			onUnblockUser(udid);
	}

	public XPLevelData RankXpLevelData {
		get { return RankXpLevelDataAt(RankXP); }
	}

	public XPLevelData RankXpLevelDataAt(int xp) {
		return new XPLevelData(xp);
	}

	public void ResetFactionFeudChatStackCounter() {
		FactionFeudChatStackCounter = 0;
	}
}
