// What the player is doing now (not saved).
public class StateData
{
	public bool IsPVP;
	public QuestData CurrentActiveQuest;
	public WrestlerItem[] PlayerWrestlers;
	public WrestlerItem[] OpponentWrestlers;
}
