using System;

// What a faction tile shows, and what tapping it does (nothing when no action is given).
public class FactionTileData
{
	public AllianceData allianceData;

	readonly Action onClick;

	public FactionTileData(AllianceData allianceData, Action onClick = null)
	{
		this.allianceData = allianceData;
		this.onClick = onClick;
	}

	public bool HasOnClick()
	{
		return onClick != null;
	}

	public void OnClick()
	{
		if (onClick != null)
			onClick();
	}
}
