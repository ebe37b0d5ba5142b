using System.Collections.Generic;

public class TrainerDataManager : DataManager<TrainerDataManager, TrainerData>
{
	const string TrainerCountRequirement = "TrainerCount_";

	// The boosts the wrestler's trainers give it, slot by slot; with skipLockedSlots a locked slot gives none.
	public List<BuffData> GetActiveBuff(WrestlerItem wrestler, bool skipLockedSlots) {
		List<BuffData> buffs = new List<BuffData>();
		for (int slot = 0; slot < wrestler.Trainers.Length; slot++) {
			Trainer trainer = wrestler.Trainers[slot];
			TrainerData data = trainer == null ? null : GetData(trainer.wrestler.Form.ID, true);
			if (data == null || (skipLockedSlots && MiscParams.IsTrainerSlotLocked(slot)))
				continue;
			buffs.Add(new BuffData { Source = BuffData.BuffSource.Trainer, TrainerType = data.Type, GroupID = wrestler.Form.GroupID, Modifier = data.Modifier, Amount = data.Amount, IconName = data.BuffIcon, Desc = data.BuffDesc, DescAI = data.BuffDescAI, TrainerRarity = trainer.wrestler.Form.Rarity });
		}
		return buffs;
	}

	public List<BuffData> GetFilteredBuff(List<BuffData> buffs, TrainerData.TrainerType type) {
		return buffs.FindAll(buff => buff.TrainerType == type);
	}

	// A quest requirement "TrainerCount_<n>" asks for n trainers; any other requirement asks for none.
	public static int GetRequiredTrainerCountForMatch(string requirementID) {
		int count;
		if (requirementID != null && requirementID.StartsWith(TrainerCountRequirement) && int.TryParse(requirementID.Substring(TrainerCountRequirement.Length), out count))
			return count;
		return 0;
	}
}
