/*
 * Builds a flyout with one character card per given player, each filled by the card's own
 * Populate, and starts the show tween right away. The first close sets a busy flag so later close
 * clicks are ignored. The flyout is then destroyed after the hide tween, or at once when there is
 * none.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDEnemyCharFlyoutScript : MonoBehaviour {
    public GameObject characterFlyoutTile;
    public Transform flyoutTileGrid;
    
    public UITweenController showTween;
    public UITweenController hideTween;

    private bool isBusy;

    public void Populate(PlayerState[] players) {
        foreach (var player in players) {
            GameObject go = Instantiate(characterFlyoutTile, flyoutTileGrid);
            go.SetActive(true);
            // Each card fills its own portrait, ability tiles and texts from the player.
            HUDCharacterFlyoutScript tileScript = go.GetComponent<HUDCharacterFlyoutScript>();
            tileScript.Populate(player);
        }

        if (showTween != null) {
            showTween.Play();
        }
    }

    public void OnClickClose() {
        if (isBusy) {
            return;
        }
        Hide();
    }

    public void Hide() {
        // Set before hiding so a second close click does not start another hide.
        isBusy = true;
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
