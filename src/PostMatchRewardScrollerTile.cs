/*
 * Fills one reward tile in a scroller. It sets a white, silver or gold crate background, open or
 * closed, or hides the background for None, then writes the reward type label. An item tile is
 * created under the plain spawn point for None, or under the crate spawn point otherwise. One
 * overload builds the item from a sprite and a count string, with optional XP styling. The other
 * builds it from a RewardEntry and leaves the crate closed and empty when no reward is given.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PostMatchRewardScrollerTile : MonoBehaviour
{
    public Image LootCrateBG;
    public LORNETIATextMeshProUGUI val_RewardType;
    public GameObject RewardSpawnPoint;
    public GameObject LootRewardSpawnPoint;

    public Sprite LootCrateWhiteClosed;
    public Sprite LootCrateWhiteOpen;

    public Sprite LootCrateSilverClosed;
    public Sprite LootCrateSilverOpen;

    public Sprite LootCrateGoldClosed;
    public Sprite LootCrateGoldOpen;

    public Color colorXP;
    public Material materialXP;
    public Color colorXPtext;

    /// <summary>
    /// Besides hiding the background, None places items at RewardSpawnPoint; the crate types use
    /// LootRewardSpawnPoint.
    /// </summary>
    public enum LootCrateType
    {
        None,   // no loot crate BG 
        White,
        Silver,
        Gold,
    }


    public void Populate(LootCrateType lootCrateType, string rewardType, Sprite sprite, string text, bool spaceyLayout = false, bool showShadow = false, System.Action<GameObject> onClick = null, bool isXP = false)
    {
        // This overload always shows the crate open.
        SetLootCrateBGByType(lootCrateType, true);
        val_RewardType.text = rewardType;

        var parent = lootCrateType == LootCrateType.None ? RewardSpawnPoint.transform : LootRewardSpawnPoint.transform;
        int count = 0;
        // Text that does not parse as an integer, such as "x5", leaves the count at 0.
        int.TryParse(text, out count);
        var itemTile = ItemTileScript.CreateItemTile(parent.transform);

        var numberOrientation = isXP ? ItemNumberOrientation.Below : ItemNumberOrientation.Overlapping;

        // XP tiles get their own image color, material and text color, a "+" prefix, and the count
        // below the icon instead of overlapping it.
        if (isXP)
        {
            itemTile.OverrideImageColorAndMaterial(colorXP, materialXP);
            itemTile.OverrideTextColor(colorXPtext);
            itemTile.OverrideCountPrefixAndSuffix("+", string.Empty);
        }

        itemTile.Populate("reward", sprite, count, numberOrientation, onClick);
    }

    public void Populate(LootCrateType lootCrateType, string rewardType, RewardEntry reward = null, bool spaceyLayout = false, bool showShadow = false)
    {
        // With no reward the crate stays closed and no item tile is made.
        SetLootCrateBGByType(lootCrateType, isOpen: reward != null);
        val_RewardType.text = rewardType;
        if (reward != null)
        {
            var parent = lootCrateType == LootCrateType.None ? RewardSpawnPoint.transform : LootRewardSpawnPoint.transform;
            var itemTile = ItemTileScript.CreateItemTile(parent.transform);
            itemTile.Populate(reward);
        }
    }

    void SetLootCrateBGByType(LootCrateType type, bool isOpen = false)
    {
        // The background is switched on first, so a tile that was set to None before shows a crate
        // again; the None case then hides it.
        LootCrateBG.gameObject.SetActive(true);
        switch (type)
        {
            case LootCrateType.None:
                LootCrateBG.sprite = null;
                LootCrateBG.gameObject.SetActive(false);
                break;

            case LootCrateType.White:
                LootCrateBG.sprite = isOpen ? LootCrateWhiteOpen : LootCrateWhiteClosed;
                break;

            case LootCrateType.Silver:
                LootCrateBG.sprite = isOpen ? LootCrateSilverOpen : LootCrateSilverClosed;
                break;

            case LootCrateType.Gold:
                LootCrateBG.sprite = isOpen ? LootCrateGoldOpen : LootCrateGoldClosed;
                break;
        }
    }
}
