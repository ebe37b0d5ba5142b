/// <summary>
/// Looks up a loose texture path by ID and returns null when GetData finds no entry.
/// </summary>
public class ODLMiscDataManager : DataManager<ODLMiscDataManager, ODLMiscData>
{
	public string GetODLPath(string id) {
		ODLMiscData data = GetData(id);
		return data != null ? data.Path : null;
	}
}
