using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The offer to revive player 1's knocked-out last wrestler, pushed by WPGame's end-of-game check.
public class BattleResurrectionPopupController : UIScreen
{
	public const string prefabName = "battle_resurrection_popup";

	public LORNETIATextMeshProUGUI messageLabel;
	public Button reviveButton;
	public Button giveUpButton;

	bool chosen;

	public override void Setup() {
		messageLabel.text = LORNETIALocalization.Get("!!RESURRECT_OFFER");
		reviveButton.onClick.AddListener(() => Choose(true));
		giveUpButton.onClick.AddListener(() => Choose(false));
	}

	// When nobody plays P1 any more, the offer is declined.
	void Update() {
		if (!Singleton<WPGame>.Instance.IsHuman(WPGameDefines.PLAYER_1_NDX))
			Choose(false);
	}

	void Choose(bool revive) {
		if (chosen)
			return;
		chosen = true;
		CloseScreen();
		Singleton<WPGame>.Instance.Resurrect(revive);
	}
}
