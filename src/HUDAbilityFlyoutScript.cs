using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One ability on the enemy's ability card: name and level in the gem's colour, its charge and what it does.
public class HUDAbilityFlyoutScript : MonoBehaviour
{
	public Image abilityIcon;
	public LORNETIATextMeshProUGUI nameText;
	public LORNETIATextMeshProUGUI chargeText;
	public LORNETIATextMeshProUGUI descriptionText;

	public void Populate(AbilityState ability, int index)
	{
		AbilityItem item = ability.Item;
		gameObject.name = "ability_flyout_" + index;
		abilityIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(item.Form.MoveCardIconTexture, typeof(Sprite)) as Sprite;
		nameText.text = LORNETIALocalization.Get(item.Form.Name) + " " + LORNETIALocalization.Get("!!LV") + item.AbilityLevel;
		nameText.color = item.Form.GetGemColorForText();
		chargeText.text = LORNETIALocalization.Get("!!GEM_MOD_CHARGE") + ": " + (int)ability.CostFilled + "/" + ability.GetLinkBasedCost();
		descriptionText.text = item.GetParsedDescription();
	}
}
