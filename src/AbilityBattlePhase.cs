/// <summary>
/// Two ability phases: none, or the start of the battle.
/// </summary>
public enum AbilityBattlePhase
{
	None,
	BattleStart
}
