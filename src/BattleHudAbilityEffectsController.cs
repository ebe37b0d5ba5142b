using UnityEngine;

// Ability and consumable effects over the HUD; it keeps the flying copy of a used consumable's tile
// until the next one replaces it.
public class BattleHudAbilityEffectsController : Singleton<BattleHudAbilityEffectsController>
{
	private GameObject consumableDupTile;

	public GameObject ConsumableDupTile
	{
		get { return consumableDupTile; }
		set
		{
			if (consumableDupTile != null)
			{
				Destroy(consumableDupTile);
			}
			consumableDupTile = value;
		}
	}
}
