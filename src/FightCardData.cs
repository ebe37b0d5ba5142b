using System.Collections.Generic;
using UnityEngine;

// A fight card event: its league of matches, colours, art and reward tiers.
public class FightCardData
{
	public string LeagueID;
	public Color PrimaryColor_1;
	public Color PrimaryColor_2;
	public Color SecondaryColor_1;
	public Color SecondaryColor_2;
	public string BattleHubImageOTA;
	public string CardHubImageOTA;
	public List<FightCardRewardsData> Rewards;
}
