// One reward: Quantity of an item; DisplayName is how the reward reads in a list ("500 Cash").
public class RewardEntry
{
	public string DisplayName;
	public CurrencyData ItemRewarded;
	public int Quantity;
	public bool FromLootBox;
}
