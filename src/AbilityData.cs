/*
 * An ability's record as read from data. The gem and script names stay strings and are parsed into
 * enums on each read, and each read of triggerScriptData builds the three trigger values anew from
 * the Trigger arrays.
 */
using System;
using UnityEngine;

public class AbilityData
{
	public class TriggerScriptData
	{
		public MinMaxVal TriggerVal1;
		public MinMaxVal TriggerVal2;
		public MinMaxVal TriggerVal3;
	}

	public string ID;
	public string Name;
	public string Desc;
	public string Gem;
	public int Cost;
	public int Priority;
	public bool Finisher;
	public bool Passive;
	public string MoveCardIconTexture;
	public string Script;
	/// <summary>
	/// Starts empty, so an ability with no trigger data reads as three zeros instead of failing.
	/// </summary>
	public int[][] Trigger = new int[0][];

	// The script's three values, each [min, max] (or [value]) in the data; missing ones are 0.
	public TriggerScriptData triggerScriptData
	{
		get { return new TriggerScriptData { TriggerVal1 = TriggerVal(0), TriggerVal2 = TriggerVal(1), TriggerVal3 = TriggerVal(2) }; }
	}

	MinMaxVal TriggerVal(int index)
	{
		// Worked through: [3, 5] gives min 3 and max 5, [4] gives 4 and 4, and an index past the
		// end gives 0 and 0. An entry that is present must hold at least one number.
		int[] pair = index < Trigger.Length ? Trigger[index] : new int[] { 0 };
		return new MinMaxVal(pair[0], pair[pair.Length - 1]);
	}

	public GemType CType
	{
		// Enum.Parse throws for a name GemType lacks, and the string is parsed again on every
		// read.
		get { return (GemType)Enum.Parse(typeof(GemType), Gem); }
	}

	public PZGame.ScriptNames TriggerScript
	{
		get { return (PZGame.ScriptNames)Enum.Parse(typeof(PZGame.ScriptNames), Script); }
	}

	public Color GetGemColor()
	{
		return Singleton<SharedSpritesHolder>.Instance.GetGemColor(CType);
	}

	public Color GetGemColorForText()
	{
		// Black text is drawn grey; every other gem uses its gem colour.
		return CType == GemType.Black ? Color.grey : GetGemColor();
	}
}
