// The player's saved profile.
public class SaveData
{
	/// <summary>
	/// Each section starts as a new empty object, so a fresh SaveData has no null parts.
	/// </summary>
	public PlayerData PlayerData = new PlayerData();
	public ResourcesData ResourcesData = new ResourcesData();
	public MultiplayerData MultiplayerData = new MultiplayerData();
}
