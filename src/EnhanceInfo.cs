/// <summary>
/// Holds the InfoType enum, whose only value is NewTrainerSkill.
/// </summary>
public class EnhanceInfo
{
	public enum InfoType
	{
		NewTrainerSkill
	}
}
