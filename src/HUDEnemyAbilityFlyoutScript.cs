/*
 * Shows a flyout that lists every ability of one player, titled with that player's name through a
 * localized format string. Show plays the show tween. Hide, or a close click, plays the hide tween
 * and destroys the flyout at its end, or at once when there is no hide tween. Unlike the other
 * flyouts, close clicks are not blocked while the show tween runs.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDEnemyAbilityFlyoutScript : MonoBehaviour {
    public static string PREFAB_NAME = "battle_enemy_ability_flyout";

    public GameObject abilityFlyoutTilePrefab;
    public Transform flyoutTileGrid;

    public LORNETIATextMeshProUGUI flyoutTitleText;

    public UITweenController showTween;
    public UITweenController hideTween;

    public void Populate(PlayerState player) {
        if (flyoutTitleText != null) {
            // The localized string takes the player's name as {0}.
            flyoutTitleText.text = string.Format(LORNETIALocalization.Get("!!ENEMY_ABILITIES_TITLE"), player.Wrestler.Form.Name);
        }

        int count = 0;
        foreach (var ability in player.AbilitySet) {
            GameObject go = Instantiate(abilityFlyoutTilePrefab, flyoutTileGrid);
            go.SetActive(true);
            HUDAbilityFlyoutScript tileScript = go.GetComponent<HUDAbilityFlyoutScript>();
            // count gives each tile its zero-based position in the ability set.
            tileScript.Populate(ability, count);

            ++count;
        }
    }

    public void Show() {
        if (showTween != null) {
            showTween.Play();
        }
    }

    // OnClick
    public void OnClickClose() {
        Hide();
    }

    public void Hide() {
        if (hideTween != null) {
            hideTween.PlayWithCallback(HideDone);
        } else {
            HideDone();
        }
    }

    void HideDone() {
        Destroy(gameObject);
    }
}
