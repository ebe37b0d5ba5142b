using TMPro;
using UnityEngine;
using UnityEngine.UI;

// One boost on a superstar's info: its icon, what it gives and, for a trainer's boost, the trainer's rarity in stars.
public class BattleSuperstarInfoBoostTileController : MonoBehaviour
{
	public Image boostIcon;
	public LORNETIATextMeshProUGUI benefitText;
	public GameObject[] rarityStars;

	public void Populate(string iconName, string benefit, int rarity)
	{
		boostIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(iconName, typeof(Sprite)) as Sprite;
		benefitText.text = benefit;
		for (int i = 0; i < rarityStars.Length; i++)
		{
			rarityStars[i].SetActive(i < rarity);
		}
	}
}
