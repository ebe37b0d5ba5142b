using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Where a total of rank XP stands on the level table (Resources/Data/RankXPLevels.json: the XP each level
// starts at): the level, the XP into it and the XP it spans (0 on the top level).
public class XPLevelData
{
	static int[] levelStarts;

	public int mCurrentLevel;
	public int mXPInLevel;
	public int mXPForLevel;
	public int mTotalXP;

	public XPLevelData(int xp)
	{
		if (levelStarts == null)
		{
			levelStarts = JsonSerializer.Deserialize<int[]>(Resources.Load<TextAsset>("Data/RankXPLevels").text);
		}
		int i = 0;
		while (i + 1 < levelStarts.Length && xp >= levelStarts[i + 1])
		{
			i++;
		}
		mCurrentLevel = i + 1;
		mXPInLevel = xp - levelStarts[i];
		mXPForLevel = i + 1 < levelStarts.Length ? levelStarts[i + 1] - levelStarts[i] : 0;
		mTotalXP = xp;
	}

	// The count reads "into / span", or the total with showTotal or on the top level.
	public void PopulateUI(bool showTotal, LORNETIATextMeshProUGUI level, LORNETIATextMeshProUGUI xpCount, GameObject maxLevelBadge, Image bar)
	{
		bool max = mXPForLevel == 0;
		level.text = mCurrentLevel.ToString();
		xpCount.text = showTotal || max ? mTotalXP.ToString() : mXPInLevel + " / " + mXPForLevel;
		bar.fillAmount = max ? 1f : (float)mXPInLevel / mXPForLevel;
		if (maxLevelBadge != null)
		{
			maxLevelBadge.SetActive(max);
		}
	}
}
