using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A move card: the ability's icon, name and level framed in its gem colour; the overlay covers a card with no move.
public class MoveTileScript : MonoBehaviour
{
	public Image moveIcon;
	public Image frameImage;
	public LORNETIATextMeshProUGUI nameText;
	public LORNETIATextMeshProUGUI levelText;
	public GameObject overlayObj;

	public MoveCardType CardType;
	public WrestlerItem Wrestler;

	private AbilityItem ability;

	public void Populate(AbilityItem item, int slot)
	{
		ability = item;
		moveIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(item.Form.MoveCardIconTexture, typeof(Sprite)) as Sprite;
		frameImage.color = item.Form.GetGemColor();
		nameText.text = LORNETIALocalization.Get(item.Form.Name);
		levelText.text = LORNETIALocalization.Get("!!LV") + item.AbilityLevel;
		RefreshOverlay();
	}

	public void RefreshOverlay()
	{
		overlayObj.SetActive(ability == null);
	}
}
