// A superstar in a trainer slot of another: its own WrestlerItem at its level. Trainers read from
// another player's shared build are neither owned by this player nor locked to the slot.
public class Trainer
{
	public WrestlerItem wrestler;
	public bool owned;
	public bool locked;

	public Trainer(string wrestlerId, int level, bool owned, bool locked)
	{
		wrestler = new WrestlerItem(wrestlerId, level);
		this.owned = owned;
		this.locked = locked;
	}
}
