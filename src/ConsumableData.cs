using System.Collections.Generic;

// A consumable: an item the player owns a count of and uses in battle on the active wrestler; its
// ability gives the description and icon, HealAmount and ChargeAmount its effect.
public class ConsumableData
{
	public enum UsefulReason
	{
		Useful,
		FullHealth,
		FullyCharged
	}

	public string ID;
	public string Ability;
	public CurrencyData ConsumableCurrency;
	public int HealAmount;
	public int ChargeAmount;

	public AbilityData ConsumableAbility
	{
		get { return DataManager<AbilityDataManager, AbilityData>.Instance.GetData(Ability); }
	}

	public int OwnedCount
	{
		get
		{
			int count;
			return Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Consumables.TryGetValue(ID, out count) ? count : 0;
		}
	}

	public bool IsUseful()
	{
		UsefulReason reason;
		return IsUsefulUniversal(Singleton<PlayerInfoScript>.Instance.StateData, out reason);
	}

	// Useful when its effect would change the user's active wrestler: a heal needs lost HP, a charge an
	// ability that is not full.
	public bool IsUsefulUniversal(StateData state, out UsefulReason reason)
	{
		PlayerState player = Singleton<WPGame>.Instance.Players[WPGameDefines.PLAYER_1_NDX];
		if (HealAmount > 0 && player.HP >= player.MaxHP)
		{
			reason = UsefulReason.FullHealth;
		}
		else if (ChargeAmount > 0 && player.AbilitySet.TrueForAll(a => a.CostFilled >= a.GetMaxFillAmount()))
		{
			reason = UsefulReason.FullyCharged;
		}
		else
		{
			reason = UsefulReason.Useful;
		}
		return reason == UsefulReason.Useful;
	}

	public void Apply(PlayerState player)
	{
		int healed = System.Math.Min(HealAmount, player.MaxHP - player.HP);
		if (healed > 0)
		{
			player.HP = player.HP + healed;
			Singleton<BattleMessagesController>.Instance.ShowDamage(player, -healed);
		}
		foreach (AbilityState ability in player.AbilitySet)
		{
			ability.CostFilled = System.Math.Min(ability.GetMaxFillAmount(), ability.CostFilled + ChargeAmount);
		}
	}
}
