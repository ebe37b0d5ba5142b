using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;

// An item's tile: its icon and its count; a tap calls back.
public class ItemTileScript : MonoBehaviour, IPointerClickHandler
{
	public const string prefabName = "item_tile";

	public Image icon;
	public LORNETIATextMeshProUGUI countLabel;

	string countPrefix = string.Empty;
	string countSuffix = string.Empty;
	Action<GameObject> onClick;

	public static ItemTileScript CreateItemTile(Transform parent)
	{
		return parent.InstantiateAsChild(Resources.Load<GameObject>(prefabName)).GetComponent<ItemTileScript>();
	}

	// A count of -1 shows the reward's own quantity, an icon of null the item's (a reward that names no item
	// goes by its display name).
	public void Populate(RewardEntry reward, ItemNumberOrientation orientation = ItemNumberOrientation.Overlapping, int count = -1, Action<GameObject> onClick = null, Sprite iconSprite = null, bool hideCount = false)
	{
		string id = reward.ItemRewarded != null ? reward.ItemRewarded.ID : reward.DisplayName;
		Populate(id, iconSprite != null ? iconSprite : Resources.Load<Sprite>("Icons/" + id), count >= 0 ? count : reward.Quantity, orientation, onClick);
		countLabel.gameObject.SetActive(!hideCount);
	}

	public void Populate(string id, Sprite sprite, int count, ItemNumberOrientation orientation, Action<GameObject> onClick)
	{
		name = id;
		icon.sprite = sprite;
		countLabel.text = countPrefix + count + countSuffix;
		this.onClick = onClick;
	}

	public void OverrideImageColorAndMaterial(Color color, Material material)
	{
		icon.color = color;
		icon.material = material;
	}

	public void OverrideTextColor(Color color)
	{
		countLabel.color = color;
	}

	public void OverrideCountPrefixAndSuffix(string prefix, string suffix)
	{
		countPrefix = prefix;
		countSuffix = suffix;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}
}
