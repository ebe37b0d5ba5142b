/// <summary>
/// Holds the AbilityData records through the generic DataManager.
/// </summary>
public class AbilityDataManager : DataManager<AbilityDataManager, AbilityData>
{
}
