/*
 * Collects each side's trainer boosts when UpdateLegalBoosts runs and answers boost queries from
 * battle code. Buffs holds one list per side index, and a boost applies to a wrestler when its
 * GroupID is empty or equals the wrestler's group. Preview queries ignore the fight switch, while
 * in-battle ones return nothing until SetFightBoostsActive(true) runs while boosts are legal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// The boosts each side brings to the battle (by side index); they count only while the fight's boosts are on.
public class BoostController : Singleton<BoostController>
{
	[NonSerialized]
	public List<BuffData>[] Buffs = { new List<BuffData>(), new List<BuffData>() };

	private bool boostsLegal = true;
	private bool fightBoostsActive;

	// Each side brings the boosts of its wrestlers' trainers; a PVP battle has none.
	public void UpdateLegalBoosts()
	{
		StateData state = Singleton<PlayerInfoScript>.Instance.StateData;
		boostsLegal = !state.IsPVP;
		// Lists are rebuilt, not appended; boostsLegal is set first because TeamBuffs reads it.
		Buffs = new[] { TeamBuffs(state.PlayerWrestlers), TeamBuffs(state.OpponentWrestlers) };
	}

	List<BuffData> TeamBuffs(WrestlerItem[] wrestlers)
	{
		return wrestlers.Where(w => boostsLegal && w != null).SelectMany(w => DataManager<TrainerDataManager, TrainerData>.Instance.GetActiveBuff(w, true)).ToList();
	}

	public void SetFightBoostsActive(bool active)
	{
		// In PVP this stays false even when asked to turn on.
		fightBoostsActive = active && boostsLegal;
	}

	public int ApplyGemModifierEffectBoost(PlayerType type, int counter, bool preview, GemModifier modifier)
	{
		if (!fightBoostsActive && !preview)
		{
			return counter;
		}
		string groupId = Singleton<WPGame>.Instance.Players[type.IntValue].Wrestler.Form.GroupID;
		// Sums matching boosts onto the counter: counter 3 with matching amounts 2 and 1 returns
		// 6.
		return counter + GetPreviewBuffs(type.IntValue, groupId).Where(b => b.Modifier == modifier).Sum(b => b.Amount);
	}

	public List<BuffData> GetCurrentBuffsInBattle(int side, string groupId)
	{
		return fightBoostsActive ? GetPreviewBuffs(side, groupId) : new List<BuffData>();
	}

	public List<BuffData> GetPreviewBuffs(int side, string groupId)
	{
		return Buffs[side].Where(b => string.IsNullOrEmpty(b.GroupID) || b.GroupID == groupId).ToList();
	}

	public IEnumerable<BuffData> GetSpecialBattleStateBuffs(PlayerState player)
	{
		List<BuffData> buffs = new List<BuffData>();
		if (player.pinned)
		{
			buffs.Add(new BuffData { Source = BuffData.BuffSource.BattleState, Desc = LORNETIALocalization.Get("!!PINNED_STATE") });
		}
		if (player.inSubmission)
		{
			buffs.Add(new BuffData { Source = BuffData.BuffSource.BattleState, Desc = LORNETIALocalization.Get("!!SUBMISSION_STATE") });
		}
		return buffs;
	}
}
