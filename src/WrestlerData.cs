using System.Collections.Generic;
using System.Linq;

public class WrestlerData
{
	public string ID;
	public string Name;
	public string Title;
	public string GroupID;
	public int HP;
	public int HPPerLevel;
	public int AILevel = 1;
	public string[] Abilities = new string[0];
	public int Rarity;

	// Its move cards (the abilities that are not passive), in the order of Abilities.
	public List<AbilityData> InnateCards
	{
		get { return Abilities.Select(id => DataManager<AbilityDataManager, AbilityData>.Instance.GetData(id, true)).Where(a => !a.Passive).ToList(); }
	}

	public SSGroupData SSGroup
	{
		get { return DataManager<SSGroupDataManager, SSGroupData>.Instance.GetData(GroupID, true); }
	}
}
