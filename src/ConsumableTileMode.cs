/// <summary>
/// Modes of a consumable tile; Battle greys tiles that cannot be used now.
/// </summary>
public enum ConsumableTileMode
{
	Battle
}
