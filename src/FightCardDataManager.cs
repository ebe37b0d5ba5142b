public class FightCardDataManager : DataManager<FightCardDataManager, FightCardData>
{
}
