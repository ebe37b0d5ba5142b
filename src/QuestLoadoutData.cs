// One opponent of a quest.
public class QuestLoadoutData
{
	public string WrestlerID;
}
