// An item the player holds a count of (cash, gold, a consumable).
public class CurrencyData
{
	public string ID;
	public string CurrencyName;

	public string GetItemName()
	{
		return CurrencyName;
	}
}
