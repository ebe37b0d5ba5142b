using System.Collections.Generic;

// The player's picks of consumables for battle: MAX_SELECTIONS slots, an empty ID for an empty slot.
public static class ConsumableSelectionManager
{
	public const int MAX_SELECTIONS = 3;

	// Grows the list to MAX_SELECTIONS slots and puts owned consumables not yet picked into empty ones.
	public static void FillSelectionsToMax()
	{
		PlayerInfoScript info = Singleton<PlayerInfoScript>.Instance;
		List<string> selected = info.SaveData.PlayerData.SelectedConsumableIDs;
		while (selected.Count < MAX_SELECTIONS)
		{
			selected.Add(string.Empty);
		}
		foreach (KeyValuePair<string, int> owned in info.SaveData.ResourcesData.Consumables)
		{
			int empty = selected.FindIndex(string.IsNullOrEmpty);
			if (empty < 0)
			{
				break;
			}
			if (owned.Value > 0 && !selected.Contains(owned.Key))
			{
				selected[empty] = owned.Key;
			}
		}
	}
}
