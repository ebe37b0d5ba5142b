// The PVP client. With no server, a battle's result is settled here by the server's rules from the PVP
// config: a win adds to the streak and gives fame (with the streak's bonus) and rank points, a loss ends
// the streak and takes rank points.
public static class ICMultiplayer
{
	public static WPBattleReward lastPVPBattleReward;

	public static void PostPVPBattleResult(bool won)
	{
		PVPConfigDataManager config = DataManager<PVPConfigDataManager, DummyData>.Instance;
		MultiplayerData data = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData;
		data.WinStreak = won ? data.WinStreak + 1 : 0;
		lastPVPBattleReward = new WPBattleReward
		{
			winstreak = data.WinStreak,
			famepointdelta = won ? config.winFame + config.WinStreakBonus(data.WinStreak) : 0,
			rankpointdelta = won ? config.winRankPoints : -config.lossRankPoints
		};
		data.RankPoints += lastPVPBattleReward.rankpointdelta;
	}
}
