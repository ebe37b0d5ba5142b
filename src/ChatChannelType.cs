/// <summary>
/// Chat channel kinds; each needs a name in ChatChannelManager's table.
/// </summary>
public enum ChatChannelType
{
	FACTION_FEUD
}
