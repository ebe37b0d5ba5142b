/// <summary>
/// Names what sets off an outcome: a match or an ability.
/// </summary>
public enum OutcomeTrigger
{
	match,
	ability
}
