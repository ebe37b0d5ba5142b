/*
 * Fills one base-reward tile: an item tile goes under the attach point with its count below the
 * icon, and the reward's display name is written. PostMatchMultiReward plays ShowTween and
 * HideTween.
 */
using UnityEngine;
using TMPro;

public class PostMatchMultiRewardTileScript : MonoBehaviour
{
    public LORNETIATextMeshProUGUI val_RewardName;
    public GameObject itemAttachPoint;
    public UITweenController ShowTween;
    public UITweenController HideTween;

    void Start()
    {
    }

    void Update()
    {
    }

    public void Populate(RewardEntry reward)
    {
        var itemTile = ItemTileScript.CreateItemTile(itemAttachPoint.transform);

        itemTile.Populate(reward, ItemNumberOrientation.Below);

        val_RewardName.text = reward.DisplayName;
    }
}
