// The feud the player's faction is in; teamID names the side the player's faction is on.
public class AllianceMatchup
{
	public string teamID;
}
