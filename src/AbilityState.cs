/*
 * Holds one ability's charge: CostFilled fills toward its form's Cost, and a non-passive ability
 * at or past it can fire.
 */
using CodeStage.AntiCheat.ObscuredTypes;

public class AbilityState
{
	public AbilityItem Item;
	public ObscuredInt CostFilled;

	public AbilityState(AbilityItem item)
	{
		Item = item;
	}

	public float GetLinkBasedCost()
	{
		return Item.Form.Cost;
	}

	public int GetMaxFillAmount()
	{
		return Item.Form.Cost;
	}

	public bool CanBeUsed()
	{
		return !Item.isPassive && CostFilled >= GetMaxFillAmount();
	}
}
