// The feud the player's faction is in: its scoring table, the two factions and their war scores, and the
// health a won match gives back.
public class FactionFeudData
{
	public string scoringID;
	public string AllyName;
	public string OppName;
	public int AllyWarScore;
	public int OppWarScore;
	public int VictoryHealthBonus;
}
