// A superstar in another's trainer slot, as its own WrestlerItem at its level.
public class Trainer
{
	public WrestlerItem wrestler;

	public Trainer(string wrestlerId, int level, bool owned, bool locked)
	{
		wrestler = new WrestlerItem(wrestlerId, level);
	}
}
