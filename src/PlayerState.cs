/*
 * A wrestler's state for one match: HP, elimination, pin and submission status, turn and damage
 * tallies, and one state per active and passive ability, with most numbers held in anti-cheat
 * obscured types. The constructor builds the ability states from the wrestler's items and then
 * calls Reset, which refills HP and clears the counters. Usability checks combine each ability's
 * own CanBeUsed with this wrestler's eligibility.
 */
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerState : UnityEngine.Object
{
	public PlayerType Type;
	public WrestlerItem Wrestler;
	public ObscuredInt allPlayersIndex;
	public List<AbilityState> AbilitySet = new List<AbilityState>();
	public List<AbilityState> PassiveAbilitySet = new List<AbilityState>();

	public ObscuredInt HP;
	public ObscuredInt MaxHP;
	public ObscuredBool Eliminated;

	public ObscuredBool pinned;
	public ObscuredBool cantBePinned;
	public ObscuredBool cantBreakPin;
	public ObscuredInt pinnedCounter;
	public ObscuredInt origPinnedCounter;
	public ObscuredInt pinnedGemCount;
	public GemType pinnedGemType;

	public ObscuredBool inSubmission;
	public int submissionDamage;
	public int submissionTurnCount;

	public int turnsTaken;
	public int damageDealt;

	public PlayerState(WrestlerItem wrestler, PlayerType type, int allPlayersIndex)
	{
		Wrestler = wrestler;
		Type = type;
		this.allPlayersIndex = allPlayersIndex;
		name = wrestler.Form.Name;
		foreach (AbilityItem item in wrestler.AbilitySet)
		{
			AbilitySet.Add(new AbilityState(item));
		}
		foreach (AbilityItem item in wrestler.PassiveAbilitySet)
		{
			PassiveAbilitySet.Add(new AbilityState(item));
		}
		// Reset comes after the lists are filled so that it can clear every active ability's
		// filled cost.
		Reset();
	}

	public void Reset()
	{
		MaxHP = Wrestler.GetCurrentHP();
		HP = MaxHP;
		Eliminated = false;
		pinned = false;
		pinnedCounter = 0;
		origPinnedCounter = 0;
		pinnedGemCount = 0;
		inSubmission = false;
		submissionTurnCount = 0;
		turnsTaken = 0;
		damageDealt = 0;
		foreach (AbilityState ability in AbilitySet)
		{
			ability.CostFilled = 0;
		}
	}

	public void BeginPin(int counter, GemType gemType, int gemCount)
	{
		pinned = true;
		pinnedCounter = counter;
		origPinnedCounter = counter;
		pinnedGemType = gemType;
		pinnedGemCount = gemCount;
	}

	public void BeginSubmission(int damage, int gemCount, GemType submissionGemType, GemType replacedGemType, GemSelectionType selectionType, GemModifier replaceModifier, object replaceModifierParam1, object replaceModifierParam2)
	{
		inSubmission = true;
		submissionDamage = damage;
		submissionTurnCount = 0;
		// A submission reuses the pin's gem type and gem count fields for its own gems.
		pinnedGemType = submissionGemType;
		pinnedGemCount = gemCount;
	}

	// Each level above the first adds a tenth of the stat.
	public static float CalculateStatBonus(WrestlerItem wrestler, WrestlerStat stat)
	{
		// Example: level 3 with stat 50 gives (3 - 1) × 0.1 × 50 = 10, and level 1 gives no bonus.
		return (wrestler.Level - 1) * 0.1f * wrestler.GetStat(stat);
	}

	public int GetPlayerIndex()
	{
		return Type.IntValue;
	}

	public int GetAILevel()
	{
		return Wrestler.Form.AILevel;
	}

	public int GetAILookaheadLevel()
	{
		return GetAILevel() >= 3 ? 1 : 0;
	}

	// The chance of playing the best match rather than a random one rises with the AI level.
	public float GetAIHighestDamageChancePercent()
	{
		// Example: level 1 gives 0.6, level 2 gives 0.8, and level 3 or more is clamped to 1.
		return UnityEngine.Mathf.Clamp01(0.4f + 0.2f * GetAILevel());
	}

	public float GetAITagHPThresholdPercent_Self()
	{
		return 0.25f;
	}

	public float GetAITagHPThresholdPercent_Partner()
	{
		return 0.5f;
	}

	public int CalcAverageDamagePerTurn()
	{
		// Integer division truncates: 25 damage over 4 turns gives 6, and with no turns taken it
		// returns 0 rather than dividing by zero.
		return turnsTaken > 0 ? damageDealt / turnsTaken : 0;
	}

	// No ability can be used while pinned or held in a submission.
	public bool IsAbilityEligible(AbilityState ability)
	{
		// Eligibility is decided by this wrestler's state alone, so every ability gets the same
		// answer.
		return !Eliminated && !pinned && !inSubmission;
	}

	public bool CanUseAbility(AbilityState ability)
	{
		return ability.CanBeUsed() && IsAbilityEligible(ability);
	}

	public int GetFinisherAbilityIndex()
	{
		return AbilitySet.FindIndex(a => a.Item.Form.Finisher);
	}

	public int GetReadyFinisherAbilityIndex()
	{
		return AbilitySet.FindIndex(a => a.Item.Form.Finisher && CanUseAbility(a));
	}

	public bool IsFinisherReady()
	{
		return GetReadyFinisherAbilityIndex() >= 0;
	}

	public int GetUseableAbilitySlot(bool includeFinisher)
	{
		// With includeFinisher false, finishers are passed over; the result is the first usable
		// slot, or -1 if there is none.
		return AbilitySet.FindIndex(a => (includeFinisher || !a.Item.Form.Finisher) && CanUseAbility(a));
	}

	public List<int> GetUseableAbilitySlots()
	{
		List<int> slots = new List<int>();
		for (int i = 0; i < AbilitySet.Count; i++)
		{
			if (CanUseAbility(AbilitySet[i]))
			{
				slots.Add(i);
			}
		}
		return slots;
	}
}
