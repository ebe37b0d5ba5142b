/// <summary>
/// Adds no members to DataManager; it looks up SSGroupData entries.
/// </summary>
public class SSGroupDataManager : DataManager<SSGroupDataManager, SSGroupData>
{
}
