using System.Text.Json;
using UnityEngine;

// The PVP settings (Resources/Data/PVPConfig.json): the longest win streak that counts, the fame per streak
// win, and the fame and rank points a battle gives.
public class PVPConfigDataManager : DataManager<PVPConfigDataManager, DummyData>
{
	public int maxWinStreak;
	public int winStreakBonus;
	public int winFame;
	public int winRankPoints;
	public int lossRankPoints;

	public PVPConfigDataManager()
	{
		JsonElement config = JsonDocument.Parse(Resources.Load<TextAsset>("Data/PVPConfig").text).RootElement;
		maxWinStreak = config.GetProperty("maxWinStreak").GetInt32();
		winStreakBonus = config.GetProperty("winStreakBonus").GetInt32();
		winFame = config.GetProperty("winFame").GetInt32();
		winRankPoints = config.GetProperty("winRankPoints").GetInt32();
		lossRankPoints = config.GetProperty("lossRankPoints").GetInt32();
	}

	public int WinStreakBonus(int winStreak)
	{
		return Mathf.Min(winStreak, maxWinStreak) * winStreakBonus;
	}
}
