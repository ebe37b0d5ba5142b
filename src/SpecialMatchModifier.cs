/// <summary>
/// None is 0, and so the default of an unset field.
/// </summary>
public enum SpecialMatchModifier
{
	None,
	CPUAbilitiesOnly
}
