/// <summary>
/// Finds the first gem entry whose colour matches, or null when none does.
/// </summary>
public class GemDataManager : DataManager<GemDataManager, GemData>
{
	public GemData GetDataByGemType(GemType type)
	{
		foreach (GemData data in AllData)
			if (data.BlockColor == type)
				return data;
		return null;
	}
}
