using UnityEngine;

// The screen that lines up the player's and the opponents' wrestlers before a PVE match.
public class PVEPrepScreenController : UIScreen
{
	public GameObject RPSAdvantagePrefab;
	public GameObject RPSAdvantagePrefab_lowres;

	// Set while a slot opens another screen; cleared when this screen has the focus again.
	public bool InTransition { get; set; }

	// The player's slots come first; the slots after them are the opponents'.
	public int GetPlayerWrestlerCount() {
		WrestlerItem[] wrestlers = Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers;
		return wrestlers == null ? 0 : wrestlers.Length;
	}

	public override void OnFocus() {
		InTransition = false;
		base.OnFocus();
	}
}
