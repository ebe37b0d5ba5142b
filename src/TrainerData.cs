// A superstar's trainer skill: the boost it gives the superstar it trains.
public class TrainerData
{
	public enum TrainerType
	{
		User,
		Event
	}

	public string ID;
	public TrainerType Type;
	public string BuffIcon;
	public string BuffDesc;
	public string BuffDescAI;
	// The gem modifier whose counters the boost raises, by Amount.
	public GemModifier Modifier;
	public int Amount;
}
