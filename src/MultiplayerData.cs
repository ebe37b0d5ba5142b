// The player's PVP setup.
public class MultiplayerData
{
	/// <summary>
	/// Counts consecutive PVP wins; a loss resets it to 0.
	/// </summary>
	public int WinStreak;
	public int RankPoints;
	public System.Collections.Generic.List<WrestlerItem> OffensiveSS = new System.Collections.Generic.List<WrestlerItem>();
}
