/*
 * SelectedTile and SelectedSlot are static, so one tile across all instances holds the selection.
 * A tap on any tile takes the selection and asks the parent ConsumablesUseController to update its
 * description and repaint every tile. Populate stores the data, mode and slot; RefreshIconState
 * then toggles the empty placeholder, greys battle tiles and marks the selected one.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One consumable slot: the item's icon and owned amount, greyed when it cannot be used now; a tap
// selects it on the consumable screen.
public class ConsumableTileScript : MonoBehaviour
{
	public static ConsumableTileScript SelectedTile;
	public static int SelectedSlot;

	public Image consumableIcon;
	public LORNETIATextMeshProUGUI amountText;
	public GameObject emptyObj;
	public GameObject selectedObj;
	public UITweenController useTween;
	public UITweenController QuickPulseTween;
	public Color unusableColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	public ConsumableData Consumable { get; private set; }
	public int EquipAmount { get; private set; }

	private ConsumableTileMode mode;
	private int slot;

	private void Awake()
	{
		Button button = GetComponent<Button>();
		// Tiles without a Button component cannot be tapped.
		if (button != null)
		{
			button.onClick.AddListener(OnClickTile);
		}
	}

	// showAmount puts the owned amount on the tile; the battle screen shows it in its own panel.
	public void Populate(ConsumableData data, ConsumableTileMode mode, int slot, bool showAmount)
	{
		Consumable = data;
		this.mode = mode;
		this.slot = slot;
		// The player's owned count, or 0 for an empty slot.
		EquipAmount = data != null ? data.OwnedCount : 0;
		// Empty slots are named by their slot: slot 2 gives consumable_empty_2.
		gameObject.name = "consumable_" + (data != null ? data.ID : "empty_" + slot);
		if (data != null)
		{
			consumableIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(data.ConsumableAbility.MoveCardIconTexture, typeof(Sprite)) as Sprite;
		}
		// The amount is hidden on empty slots even when showAmount is set.
		amountText.gameObject.SetActive(showAmount && data != null);
		amountText.text = EquipAmount.ToString();
	}

	public void RefreshIconState()
	{
		emptyObj.SetActive(Consumable == null);
		consumableIcon.gameObject.SetActive(Consumable != null);
		if (Consumable != null && mode == ConsumableTileMode.Battle)
		{
			// Battle usability uses the count left in the player's team for this slot, not the
			// owned count, and whether the item's effect would change anything.
			bool usable = Singleton<WPGame>.Instance.Teams[WPGameDefines.PLAYER_1_NDX].GetConsumableInfo(slot).count > 0 && Consumable.IsUseful();
			consumableIcon.color = usable ? Color.white : unusableColor;
		}
		selectedObj.SetActive(SelectedTile == this);
	}

	public void PlayUseAnimation()
	{
		useTween.Play();
	}

	private void OnClickTile()
	{
		SelectedTile = this;
		SelectedSlot = slot;
		ConsumablesUseController screen = GetComponentInParent<ConsumablesUseController>();
		if (screen != null)
		{
			screen.UpdateSelectedDescription();
			screen.RefreshAllIconStatus();
		}
	}
}
