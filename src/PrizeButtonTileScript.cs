using TMPro;
using UnityEngine;

// A prize on a leaderboard or event: the item tile with its count, the prize's name, and whether it
// has been claimed or is still locked.
public class PrizeButtonTileScript : MonoBehaviour
{
	public const string prefabName = "frontEnd_prize_button_tile";

	public GameObject itemTileRoot;
	public LORNETIATextMeshProUGUI prizeName;
	public GameObject claimedIcon;
	public GameObject lockIcon;

	public void Populate(RewardEntry reward, bool claimed, bool locked)
	{
		itemTileRoot.transform.DestroyAllChildren();
		ItemTileScript.CreateItemTile(itemTileRoot.transform).Populate(reward);
		prizeName.text = reward.DisplayName;
		claimedIcon.SetActive(claimed);
		lockIcon.SetActive(locked);
	}
}
