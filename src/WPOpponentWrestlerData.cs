// One wrestler of a PVP opponent's team.
public class WPOpponentWrestlerData
{
	public string ID;
	public int Level;
}
