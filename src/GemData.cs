/*
 * A gem's stats; BlockColor parses the Gem name into a GemType.
 */
using System;

public class GemData
{
	public string ID;
	public string Gem;
	public float Damage;
	public int AbilityFill;

	public GemType BlockColor
	{
		get { return (GemType)Enum.Parse(typeof(GemType), Gem); }
	}
}
