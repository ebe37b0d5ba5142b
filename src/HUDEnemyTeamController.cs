/*
 * Adds an enemy team flyout to the team controller. A click on the team button first hides the
 * other holo HUD flyouts. It then opens a character flyout and fills it with the player behind
 * each portrait, looked up by the portrait's allPlayersIndex. CloseFlyout hides the open flyout
 * and forgets it.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class HUDEnemyTeamController : HUDCommonTeamController {
    public static string PREFAB_NAME = "battle_hud_enemy_team";

    public GameObject enemyCharacterFlyoutPrefab;
    public Transform characterFlyoutParent;
    public UITweenController FadePortraitsTween;
    public UITweenController FadePortraitsBackInTween;

    HUDEnemyCharFlyoutScript characterFlyoutScript;

    // Called directly by prefab
    public void OnClickTeamButton() {
        Singleton<BattleHudController>.Instance.HideHoloHUDFlyouts();
        GameObject enemyFlyoutGO = Instantiate(enemyCharacterFlyoutPrefab, characterFlyoutParent);

        HUDEnemyCharFlyoutScript enemyFlyout = enemyFlyoutGO.GetComponent<HUDEnemyCharFlyoutScript>();
        var allPlayerList = new List<PlayerState>();
        // The order follows heroPortraits, which follows the filled tile slots.
        foreach (var portrait in heroPortraits) {
            // Get actual player
            allPlayerList.Add(Singleton<WPGame>.Instance.GetPlayer(portrait.allPlayersIndex));
        }
        enemyFlyout.Populate(allPlayerList.ToArray());

        // Kept so CloseFlyout can hide this flyout later.
        characterFlyoutScript = enemyFlyout;
    }

    public void CloseFlyout() {
        if (characterFlyoutScript != null) {
            characterFlyoutScript.Hide();
            // Cleared so a repeated CloseFlyout does nothing.
            characterFlyoutScript = null;
        }
    }
}
