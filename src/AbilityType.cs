/// <summary>
/// An ability kind enumeration whose only value is None.
/// </summary>
public enum AbilityType
{
	None
}
