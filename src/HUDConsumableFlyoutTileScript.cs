using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One consumable on the HUD's consumable card: icon, name and the count left for this battle; a tap
// opens the consumable screen.
public class HUDConsumableFlyoutTileScript : MonoBehaviour
{
	public Image consumableIcon;
	public LORNETIATextMeshProUGUI nameText;
	public LORNETIATextMeshProUGUI countText;

	private void Awake()
	{
		Button button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(OnClickTile);
		}
	}

	public void Populate(ConsumableData data, int slot)
	{
		gameObject.name = "consumable_flyout_" + data.ID;
		consumableIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(data.ConsumableAbility.MoveCardIconTexture, typeof(Sprite)) as Sprite;
		nameText.text = data.ConsumableCurrency.CurrencyName;
		countText.text = "x" + Singleton<WPGame>.Instance.Teams[WPGameDefines.PLAYER_1_NDX].GetConsumableInfo(slot).count;
	}

	private void OnClickTile()
	{
		GetComponentInParent<HUDConsumableFlyoutScript>().controller.OpenConsumableScreen();
	}
}
