using System.Collections.Generic;
using UnityEngine;

// The PVP screen where the player books an offensive team against the selected opponent.
public class PVPOffensiveSSController : UIScreen
{
	public GameObject RPSAdvantagePrefab;
	public GameObject RPSAdvantagePrefab_lowres;
	public GameObject SuperstarInfoPopupPrefab;
	public Transform PopupParent;

	public WPOpponentData selectedOpponent;

	// The selected opponent's wrestlers that have wrestler data.
	public WrestlerItem[] GetPVPOpponentWrestlers() {
		List<WrestlerItem> wrestlers = new List<WrestlerItem>();
		if (selectedOpponent != null && selectedOpponent.wrestlerData != null)
			foreach (WPOpponentWrestlerData data in selectedOpponent.wrestlerData)
				if (DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(data.ID, true) != null)
					wrestlers.Add(new WrestlerItem(data, 0, false));
		return wrestlers.ToArray();
	}

	// An empty slot opens the roster to book a wrestler into it.
	public void OnBookButtonPressed(int slot) {
		PVPOffensiveSSSlot.SelectedSlot = slot;
		UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
		info.Add("panelFrom", PanelFromEnum.PVP_OffensiveSS);
		Singleton<UIManager>.Instance.QueuePush("frontEnd_roster_ss", info);
	}

	public void ShowSSInfo(int index, bool isOpponent) {
		WrestlerItem wrestler = isOpponent ? GetPVPOpponentWrestlers()[index] : Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS[index];
		GameObject popup = PopupParent.InstantiateAsChild(SuperstarInfoPopupPrefab);
		popup.GetComponent<BattleSuperstarInfoPopupController>().Show(wrestler, isOpponent);
	}
}
