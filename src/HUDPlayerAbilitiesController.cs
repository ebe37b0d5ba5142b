using UnityEngine;
using UnityEngine.UI;

// The user's ability tray with its consumables button: the button opens the consumable card, whose
// tiles open the consumable screen.
public class HUDPlayerAbilitiesController : HUDCommonAbilitiesController
{
	public Button consumableButton;
	public GameObject consumableFlyoutPrefab;
	public Transform consumableFlyoutParent;

	private HUDConsumableFlyoutScript consumableFlyout;

	private void Awake()
	{
		consumableButton.onClick.AddListener(OnClickConsumableButton);
	}

	// A second tap closes the open card.
	public void OnClickConsumableButton()
	{
		if (consumableFlyout != null)
		{
			CloseConsumableFlyout();
			return;
		}
		Singleton<BattleHudController>.Instance.HideHoloHUDFlyouts();
		consumableFlyout = consumableFlyoutParent.InstantiateAsChild(consumableFlyoutPrefab).GetComponent<HUDConsumableFlyoutScript>();
		consumableFlyout.controller = this;
		consumableFlyout.Populate();
		consumableFlyout.Show();
	}

	// The card goes without calling back, so a card opened meanwhile stays tracked.
	public void CloseConsumableFlyout()
	{
		if (consumableFlyout != null)
		{
			consumableFlyout.controller = null;
			consumableFlyout.Hide();
			consumableFlyout = null;
		}
	}

	public void OnCloseConsumableFlyout()
	{
		consumableFlyout = null;
	}

	public void OpenConsumableScreen()
	{
		CloseConsumableFlyout();
		Singleton<BattleHudController>.Instance.FadeOutWrestlerFight();
		Singleton<UIManager>.Instance.QueuePush(ConsumablesUseController.prefabName, new UIScreen.ScreenInfo());
	}
}
