// A PVP opponent as the matchmaking list shows it.
public class WPOpponentData
{
	public string playerName;
	public int elo;
	public int talent;
	public WPOpponentWrestlerData[] wrestlerData;

	public int numWrestlers
	{
		get { return wrestlerData == null ? 0 : wrestlerData.Length; }
	}
}
