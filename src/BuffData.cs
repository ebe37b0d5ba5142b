/// <summary>
/// A buff from gear, a trainer or battle state: a gem modifier and amount, description texts and an
/// icon name.
/// </summary>
public class BuffData
{
	public enum BuffSource
	{
		Gear,
		Trainer,
		BattleState
	}

	public BuffSource Source;
	public TrainerData.TrainerType TrainerType;
	public string GroupID;
	public GemModifier Modifier;
	public int Amount;
	public string Desc;
	public string DescAI;
	public string IconName;
	public int TrainerRarity;
}
