/*
 * Pairs an AbilityData with a level and a growth value, and fills the trigger values into the
 * description at that growth.
 */
using System.Collections.Generic;

public class AbilityItem
{
	public AbilityData Form;
	public int AbilityLevel = 1;
	public float LevelGrowth;
	public bool isPassive;

	public AbilityItem(AbilityData form, bool passive = false, bool consumable = false)
	{
		Form = form;
		// The item is passive if the constructor asks for it or the data marks it so.
		isPassive = passive || form.Passive;
	}

	public int AbilityPriority
	{
		get { return Form.Priority; }
	}

	// The description with its trigger values at this level in place of <val1>, <val2> and <val3>.
	public string GetParsedDescription()
	{
		AbilityData.TriggerScriptData data = Form.triggerScriptData;
		// Each interpolated value is cut to an int, so 4.8 shows as 4.
		return LORNETIALocalization.Get(Form.Desc)
			.Replace("<val1>", ((int)data.TriggerVal1.GetInterpolatedParamsValue(LevelGrowth)).ToString())
			.Replace("<val2>", ((int)data.TriggerVal2.GetInterpolatedParamsValue(LevelGrowth)).ToString())
			.Replace("<val3>", ((int)data.TriggerVal3.GetInterpolatedParamsValue(LevelGrowth)).ToString());
	}

	public string GetParsedPreviewDescriptionR15(IEnumerable<BuffData> buffs)
	{
		string text = GetParsedDescription();
		// Each buff's description is appended on its own line.
		foreach (BuffData buff in buffs)
		{
			text += "\n" + buff.Desc;
		}
		return text;
	}
}
