/*
 * Holds one gem's colour, modifier and owner, and works out what matching it yields for a given
 * player. GetGemModifier uses the owner to decide whether a modifier acts on a player's match. The
 * damage, healing, ability-fill, multiplier and movement checks all go through GetGemModifier. An
 * int in the modifier's first parameter serves both as the multiplier value and as the starting
 * Counter. SaveBlock and RestoreBlock copy this state into and out of a board snapshot.
 */
using System.Collections;
using UnityEngine;

public class PZGameBlock : MonoBehaviour
{
	public enum DestroyType
	{
		None
	}

	/// <summary>
	/// Only MatchAny exists. GetBlockCount compares by shared bits for it and by exact type for any
	/// other value.
	/// </summary>
	public enum BlockColorMatchType
	{
		MatchAny
	}

	/// <summary>
	/// Each cascade level adds a quarter of the base value: level 1 scales by 1.25 and level 4 by
	/// 2.
	/// </summary>
	internal const float CascadeBonus = 0.25f;

	public GemType gemType;
	public GemModifier gemModifier;
	/// <summary>
	/// -1 means no owner. SetGemModifier puts it back to -1 whenever the modifier is cleared.
	/// </summary>
	public int ownerPlayerIndex = -1;
	/// <summary>
	/// Parameters kept with the modifier. An int in the first one sets the Multiplier value and
	/// seeds Counter.
	/// </summary>
	object modifierParam1;
	object modifierParam2;
	/// <summary>
	/// Countdown for timed modifiers, taken from the first parameter.
	/// ProcessCountdownSubmissionGems lowers it each turn.
	/// </summary>
	public int Counter;
	/// <summary>
	/// Set when a match claims the gem. Snapshot, CanMove and CanReceiveGemModifier then treat the
	/// gem as already gone.
	/// </summary>
	public bool isBeingDestroyed;
	public PZGameGridCell gridCell;
	public UITweenController submissionHighlightTween;

	// Modifiers that act against whoever matches a gem they do not own; the others serve their owner.
	static bool IsHostile(GemModifier modifier)
	{
		switch (modifier)
		{
			case GemModifier.Immobile:
			case GemModifier.Reinforced:
			case GemModifier.Silenced:
			case GemModifier.Injured:
			case GemModifier.Trap:
			case GemModifier.Submission:
				return true;
		}
		return false;
	}

	public static bool DoBlockColorsMatch(GemType a, GemType b)
	{
		// GemType is compared as bit flags: two types match when they share any bit.
		return (a & b) != 0;
	}

	public static bool CanDealDamage(GemModifier modifier)
	{
		// Injured, Heal and Trap gems add no damage. HealthSteal both deals damage and heals.
		return modifier != GemModifier.Injured && modifier != GemModifier.Heal && modifier != GemModifier.Trap;
	}

	public static bool CanBreakPin(GemModifier modifier)
	{
		return CanDealDamage(modifier);
	}

	public static bool CanBreakSubmission(GemModifier modifier)
	{
		return modifier == GemModifier.Submission;
	}

	public static float CalculateDamage(PlayerState player, GemType type, int multiplier, int cascade, GemModifier modifier)
	{
		if (!CanDealDamage(modifier))
			return 0f;
		return BaseDamage(type) * multiplier * (1f + CascadeBonus * cascade);
	}

	/// <summary>
	/// Gives the damage of one gem of a recorded match. With a previous match the cascade is one
	/// past that match's cascade; otherwise the match's own cascade is used.
	/// </summary>
	public static float CalculateDamage(PlayerState player, GemMatch match, int index, GemMatch previous)
	{
		int p = player != null ? player.Type.IntValue : match.playerIndex;
		int cascade = previous != null ? previous.cascade + 1 : match.cascade;
		return CalculateDamage(player, match.GetGemType(index), match.gems[index].Multiplier(p), cascade, match.GetGemModifier(index, p));
	}

	public float CalculateDamage(PlayerState player)
	{
		int p = player != null ? player.Type.IntValue : -1;
		// Uses cascade 0 and the modifier as it acts on that player, or the full modifier when
		// there is no player.
		return CalculateDamage(player, gemType, Multiplier(p), 0, GetGemModifier(p));
	}

	static float BaseDamage(GemType type)
	{
		GemData data = GemDataManager.Instance.GetDataByGemType(type);
		// Types without data deal, heal and fill nothing.
		return data != null ? data.Damage : 0f;
	}

	// Healing the matcher gets from this gem; a trap hurts the matcher instead.
	internal float CalculateHealing(int playerIndex, int cascade)
	{
		GemModifier modifier = GetGemModifier(playerIndex);
		float amount = BaseDamage(gemType) * Multiplier(playerIndex) * (1f + CascadeBonus * cascade);
		// For example, base 10 with no multiplier at cascade 1: Heal and HealthSteal return 12.5,
		// Trap returns -12.5, and any other modifier returns 0.
		if (modifier == GemModifier.Heal || modifier == GemModifier.HealthSteal)
			return amount;
		return modifier == GemModifier.Trap ? -amount : 0f;
	}

	internal int AbilityFill(int playerIndex)
	{
		if (!CanChargeAbility(playerIndex))
			return 0;
		GemData data = GemDataManager.Instance.GetDataByGemType(gemType);
		int fill = (data != null ? data.AbilityFill : 0) * Multiplier(playerIndex);
		// For example, a fill of 3 with a multiplier of 2 gives 6, and Charge doubles that to 12.
		// A silenced gem gives 0.
		return GetGemModifier(playerIndex) == GemModifier.Charge ? fill * 2 : fill;
	}

	internal int Multiplier(int playerIndex)
	{
		if (GetGemModifier(playerIndex) != GemModifier.Multiplier)
			return 1;
		// A first parameter above 1 is used as it is; anything else gives 2. A modifier that does
		// not act on the player gives 1.
		return modifierParam1 is int m && m > 1 ? m : 2;
	}

	public bool HasOwnership()
	{
		return ownerPlayerIndex >= 0;
	}

	public GemModifier GetGemModifierForOwner(int owner)
	{
		// Unlike GetGemModifier, hostility is ignored here: only the owner sees the modifier.
		return ownerPlayerIndex == owner ? gemModifier : GemModifier.None;
	}

	// The modifier as it acts on the given player's matches (all of it with no player).
	public GemModifier GetGemModifier(int playerIndex = -1)
	{
		// For example, an Immobile gem owned by player 0 reads None for player 0 and Immobile for
		// player 1. A Heal gem owned by player 0 acts only for player 0.
		if (playerIndex < 0 || !HasOwnership() || (ownerPlayerIndex == playerIndex) != IsHostile(gemModifier))
			return gemModifier;
		return GemModifier.None;
	}

	public bool CanReceiveGemModifier(GemModifier modifier)
	{
		// Only coloured gems that are not on their way out take a modifier, and a submission gem
		// cannot be overwritten.
		return WPGame.IsColoredGem(gemType) && !isBeingDestroyed && gemModifier != GemModifier.Submission;
	}

	public bool CanChargeAbility(int playerIndex)
	{
		// Rainbow gems charge abilities too. A silence that acts on the player stops the charge.
		return (WPGame.IsColoredGem(gemType) || gemType == GemType.Rainbow) && GetGemModifier(playerIndex) != GemModifier.Silenced;
	}

	internal bool CanMove(int playerIndex)
	{
		return !isBeingDestroyed && GetGemModifier(playerIndex) != GemModifier.Immobile;
	}

	public void ChangeGemType(GemType type)
	{
		gemType = type;
		UpdateName();
	}

	public void SetGemModifier(GemModifier modifier, object param1, object param2, AbilityState ability, int owner, bool bounce)
	{
		gemModifier = modifier;
		modifierParam1 = param1;
		modifierParam2 = param2;
		// The owner is dropped along with the modifier, so HasOwnership stays false on plain gems.
		ownerPlayerIndex = modifier == GemModifier.None ? -1 : owner;
		Counter = param1 is int c ? c : 0;
		UpdateName();
		if (bounce)
			Bounce();
	}

	public void Bounce()
	{
		// Unity cannot start a coroutine on an inactive object, so an inactive gem skips the
		// bounce.
		if (gameObject.activeInHierarchy)
			StartCoroutine(BounceRoutine());
	}

	IEnumerator BounceRoutine()
	{
		transform.localScale = new Vector3(1.2f, 1.2f, 1f);
		yield return new WaitForSeconds(0.2f);
		transform.localScale = Vector3.one;
	}

	public void DestroyBlock()
	{
		isBeingDestroyed = true;
		// The cell is cleared only if it still points here, since another block may already have
		// been placed in it.
		if (gridCell != null && gridCell.block == this)
			gridCell.block = null;
		gridCell = null;
		Destroy(gameObject);
	}

	public PZGameBoard.SavedBlockInfo SaveBlock()
	{
		// The cell is saved too, so RestoreBlocks can put the gem back where it stood.
		return new PZGameBoard.SavedBlockInfo { block = this, cell = gridCell, gemType = gemType, gemModifier = gemModifier, ownerPlayerIndex = ownerPlayerIndex, param1 = modifierParam1, param2 = modifierParam2, counter = Counter };
	}

	public void RestoreBlock(PZGameBoard.SavedBlockInfo info)
	{
		// Only the gem's own state comes back here; placing it in its cell is done by
		// PZGameBoard.RestoreBlocks.
		gemType = info.gemType;
		gemModifier = info.gemModifier;
		ownerPlayerIndex = info.ownerPlayerIndex;
		modifierParam1 = info.param1;
		modifierParam2 = info.param2;
		Counter = info.counter;
		UpdateName();
	}

	// The block's object is named after its gem, so the screen shows the board's colours.
	void UpdateName()
	{
		// For example, a Red gem with Trap owned by index 0 is named Red+Trap(P1).
		name = gemModifier == GemModifier.None ? gemType.ToString() : gemType + "+" + gemModifier + (HasOwnership() ? "(P" + (ownerPlayerIndex + 1) + ")" : "");
	}
}
