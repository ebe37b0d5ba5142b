// The player's owned wrestlers and items.
public class ResourcesData
{
	public event System.Action<WrestlerItem> onWrestlerUpdated;

	// Owned consumables: ID and count.
	public System.Collections.Generic.Dictionary<string, int> Consumables = new System.Collections.Generic.Dictionary<string, int>();

	// The wrestler a screen was opened for.
	public WrestlerItem CurrentWrestler { get; private set; }

	public void SetCurrentWrestler(WrestlerItem wrestler, int slot) {
		CurrentWrestler = wrestler;
	}
}
