/*
 * Builds a wrestler from its WrestlerData form and a level, splitting the form's abilities at
 * construction into move cards (AbilitySet) and passives. HP grows linearly with level. The first
 * move card's gem type is the wrestler's class, which drives class data and the localisation keys,
 * while the form group's style gives the subclass and the opposing style. HasRPSAdvantage stays
 * false until UpdateRPSAdvantage is called with the other team.
 */
using System.Collections.Generic;

public class WrestlerItem
{
	public WrestlerData Form;
	public int Level;
	public string UniqueId;
	public List<AbilityItem> AbilitySet = new List<AbilityItem>();
	public AbilityItem[] PassiveAbilitySet;

	public WrestlerItem(WrestlerData form, int level)
	{
		Form = form;
		Level = level;
		// Two items of the same form share this ID; only the opponent constructor replaces it.
		UniqueId = form.ID;
		List<AbilityItem> passives = new List<AbilityItem>();
		// Abilities keep the order of form.Abilities, so a duplicate ID yields two items.
		foreach (string id in form.Abilities)
		{
			AbilityItem item = new AbilityItem(DataManager<AbilityDataManager, AbilityData>.Instance.GetData(id, true));
			(item.isPassive ? passives : AbilitySet).Add(item);
		}
		PassiveAbilitySet = passives.ToArray();
	}

	public int HP
	{
		// Level 1 gives the base HP; for example HP 100, HPPerLevel 10 and level 5 give 100 + 4 *
		// 10 = 140.
		get { return Form.HP + (Level - 1) * Form.HPPerLevel; }
	}

	/// <summary>
	/// Returns the full HP for the level; no damage is tracked here.
	/// </summary>
	public int GetCurrentHP()
	{
		return HP;
	}

	// The stats are the damage one gem of the stat's colour deals: PWR red, ATK black, RES yellow,
	// AGI blue, TEC green, CHT purple.
	public int PWR { get { return GetStat(WrestlerStat.PWR); } }
	public int ATK { get { return GetStat(WrestlerStat.ATK); } }
	public int RES { get { return GetStat(WrestlerStat.RES); } }
	public int AGI { get { return GetStat(WrestlerStat.AGI); } }
	public int TEC { get { return GetStat(WrestlerStat.TEC); } }
	public int CHT { get { return GetStat(WrestlerStat.CHT); } }

	public int GetStat(WrestlerStat stat)
	{
		// Indexed by the WrestlerStat value, so this order must match the enum's; a value outside
		// 0 to 5 throws IndexOutOfRangeException.
		GemType[] gems = { GemType.Red, GemType.Black, GemType.Yellow, GemType.Blue, GemType.Green, GemType.Purple };
		// Damage for a single gem with no modifier, truncated toward zero by the int cast.
		return (int)PZGameBlock.CalculateDamage(null, gems[(int)stat], 1, 0, GemModifier.None);
	}

	const int TrainerSlotCount = 3;

	public Trainer[] Trainers = new Trainer[TrainerSlotCount];

	public void ResetTrainerSlot()
	{
		// Replaces the array rather than clearing it, so earlier references keep the old slots.
		Trainers = new Trainer[TrainerSlotCount];
	}

	public WrestlerItem(string id, int level) : this(DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(id), level)
	{
	}

	// A PVP opponent's wrestler at its level plus levelBonus; one the player does not own gets an ID of its own.
	public WrestlerItem(WPOpponentWrestlerData data, int levelBonus, bool playerOwned) : this(DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(data.ID), data.Level + levelBonus)
	{
		// The "opp:" prefix keeps an opponent's ID apart from an owned item's plain form ID.
		if (!playerOwned)
			UniqueId = "opp:" + data.ID;
	}

	public bool HasRPSAdvantage { get; private set; }

	public string PortraitTextureBig
	{
		get { return Form.SSGroup.PortraitTextureBig; }
	}

	// The wrestler's own move cards; the first one's gem is its class.
	public List<AbilityItem> InnateCards
	{
		get { return AbilitySet; }
	}

	public GemType GetClassGemType()
	{
		// Throws ArgumentOutOfRangeException if the wrestler has no move cards.
		return InnateCards[0].Form.CType;
	}

	// The gem type indexes of its move cards, class first, each once.
	public int[] GetGemFocusList()
	{
		List<int> focus = new List<int>();
		foreach (AbilityItem card in InnateCards)
		{
			int index = Singleton<SharedSpritesHolder>.Instance.GetGemTypeIndex(card.Form.CType);
			// Keeps first-seen order: cards Red, Blue, Red give the Red index, then the Blue one.
			if (!focus.Contains(index))
				focus.Add(index);
		}
		return focus.ToArray();
	}

	public void UpdateRPSAdvantage(WrestlerItem[] opponents)
	{
		// True if strong against any one opponent; an empty array leaves it false.
		HasRPSAdvantage = false;
		foreach (WrestlerItem opponent in opponents)
			HasRPSAdvantage |= RPS.IsStrongAgainst(this, opponent);
	}

	public EraAndStableData GetClassData()
	{
		return DataManager<EraAndStableDataManager, EraAndStableData>.Instance.GetData("Class_" + GetClassGemType(), true);
	}

	public string GetClassName()
	{
		return GetClassName(GetClassGemType());
	}

	public static string GetClassName(GemType gemType)
	{
		// For example GemType.Red looks up "!!CLASS_RED"; GetClassInfo returns its key without
		// localising it.
		return LORNETIALocalization.Get("!!CLASS_" + gemType.ToString().ToUpper());
	}

	public string GetSubclassName()
	{
		return GetSubclassName(Form.SSGroup.SuperstarStyle);
	}

	public static string GetSubclassName(string style)
	{
		return LORNETIALocalization.Get("!!STYLE_" + style.ToUpper());
	}

	public string GetClassInfo()
	{
		return "!!CLASS_INFO_" + GetClassGemType().ToString().ToUpper();
	}

	public string GetClassAndStyleInfo()
	{
		return "!!STYLE_INFO_" + GetClassGemType().ToString().ToUpper() + "_" + Form.SSGroup.SuperstarStyle.ToUpper();
	}

	// The style this wrestler's style plays against.
	public SSGroupData.Style GetAgainstStyle()
	{
		// Enum.Parse throws on a style that is no Style name; Face plays against Heel, every other
		// style against Face.
		SSGroupData.Style own = (SSGroupData.Style)System.Enum.Parse(typeof(SSGroupData.Style), Form.SSGroup.SuperstarStyle);
		return own == SSGroupData.Style.Face ? SSGroupData.Style.Heel : SSGroupData.Style.Face;
	}
}
