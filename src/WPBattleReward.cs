// What a PVP battle gave: the win streak after it, and the fame and rank points (notoriety) it changed.
public class WPBattleReward
{
	public int winstreak;
	public int famepointdelta;
	public int rankpointdelta;
}
