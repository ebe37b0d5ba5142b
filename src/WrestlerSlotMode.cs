/// <summary>
/// Three slot modes, where SinglePlayerCPU is 0 and so the default.
/// </summary>
public enum WrestlerSlotMode
{
	SinglePlayerCPU,
	DefensiveSS,
	OffensiveSS
}
