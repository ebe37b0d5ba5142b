/// <summary>
/// A DataManager for WrestlerData that adds nothing of its own.
/// </summary>
public class WrestlerDataManager : DataManager<WrestlerDataManager, WrestlerData>
{
}
