/// <summary>
/// Six stat keys, valued 0 to 5 in the order listed.
/// </summary>
public enum WrestlerStat
{
	PWR,
	ATK,
	RES,
	AGI,
	TEC,
	CHT
}
