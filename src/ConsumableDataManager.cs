/// <summary>
/// Loads ConsumableData entries by ID from Resources/Data/ConsumableData.json.
/// </summary>
public class ConsumableDataManager : DataManager<ConsumableDataManager, ConsumableData>
{
}
