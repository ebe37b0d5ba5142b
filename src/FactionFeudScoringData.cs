// A row of a feud's scoring table: FW_Damage scores the damage dealt times InValue; FW_DefeatOpponent_StarRating
// gives Points for each defeated opponent whose rarity is InValue.
public class FactionFeudScoringData
{
	public string ScoringID;
	public string Parameter;
	public int InValue;
	public int Points;
}
