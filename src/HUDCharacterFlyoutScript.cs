/*
 * Builds one character card: a portrait tile with its button turned off, one static ability tile
 * per move slot, and the name, title, HP and status tab texts. Show plays the show tween and marks
 * the card busy until it ends. Hide plays the hide tween, or goes on at once when there is none,
 * then tells the player team controller that the flyout closed and destroys the card. During the
 * user's turn or tag-switch choice, a click on the card asks the game to switch to this character
 * and hides the card if the switch happens. Populate must run before OnClickFlyout, which reads
 * the portrait that Populate stores.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDCharacterFlyoutScript : MonoBehaviour {
    public GameObject characterTilePrefab;
    public GameObject moveTilePrefab;

    public Transform characterTileParent;
    public Transform[] moveTileParents;
    public LORNETIATextMeshProUGUI charNameText;
    public LORNETIATextMeshProUGUI charTaglineText;
    public LORNETIATextMeshProUGUI charHealthText;
    public LORNETIATextMeshProUGUI tabText;

    public UITweenController showFlyoutTween;
    public UITweenController hideFlyoutTween;

    private bool isBusy;
    private HeroPortraitScript portrait;
    
    public void Populate(PlayerState player) {
        GameObject go = Instantiate(characterTilePrefab);
        go.transform.localPosition = Vector3.zero;
        // Passing false keeps the local position set above, so the tile sits at the parent's
        // origin.
        go.transform.SetParent(characterTileParent, false);
        go.SetActive(true);

        portrait = go.GetComponent<HeroPortraitScript>();
        portrait.Init(player.allPlayersIndex, true, HeroPortraitScript.UseType.characterFlyout);
        Button button = portrait.GetComponentInChildren<Button>();
        if (button != null) {
            // With the Button component disabled, the portrait inside the card does not react to
            // its own clicks.
            button.enabled = false;
        }
        
        int eachMove = 0;
        foreach (Transform moveTileParent in moveTileParents) {
            // Slots are filled in order and filling stops at the first slot past the ability count
            // or with a null ability; with 4 parents and 3 abilities, the fourth parent stays
            // empty.
            var ability =  eachMove < player.AbilitySet.Count ? player.AbilitySet[eachMove] : null;
            if (ability == null) { break; }

            go = Instantiate(moveTilePrefab, moveTileParent);
            AbilityFillTileScript tileScript = go.GetComponent<AbilityFillTileScript>();
            // eachMove is passed as the tile's ability index, so it matches the ability's position
            // in AbilitySet.
            tileScript.Init(ability, eachMove, (int)player.Type, false, AbilityFillTileScript.UseType.staticDisplay);

            ++eachMove;
        }

        if (charNameText != null) {
            charNameText.text = player.Wrestler.Form.Name;
        }

        if (charTaglineText != null) {
            charTaglineText.text = player.Wrestler.Form.Title;
        }

        if (charHealthText != null) {
            // Shows current over maximum, such as "45/100".
            charHealthText.text = string.Format("{0}/{1}", player.HP, player.MaxHP);
        }
        
        if (tabText != null) {
            // A player who is neither eliminated nor the user gets an empty tab.
            string txt = string.Empty;
            if (player.Eliminated) {
                txt = LORNETIALocalization.Get("!!BATTLE_ELIMINATED");
            } else if (player.Type == PlayerType.User) {
                int turnsToDeploy = Singleton<WPGame>.Instance.playerSwitchCounter;
                // A counter of zero or less means the character can deploy now; a counter of 2
                // puts "2" in place of "<turns>".
                if (turnsToDeploy <= 0) {
                    txt = LORNETIALocalization.Get("!!BATTLE_CHARACTER_TAP_TO_DEPLOY");
                } else {
                    txt = LORNETIALocalization.Get("!!BATTLE_CHARACTER_WAIT_TO_DEPLOY");
                    txt = txt.Replace("<turns>", turnsToDeploy.ToString());
                }
            }
            tabText.text = txt;
        }
    }

    public void Show() {
        if (showFlyoutTween != null) {
            // isBusy is set only when there is a show tween, so without one a click is never
            // blocked.
            isBusy = true;
            showFlyoutTween.PlayWithCallback(ShowDone);
        }
    }

    void ShowDone() {
        isBusy = false;
    }

    public void OnClickFlyout() {
        GameState state = Singleton<WPGame>.Instance.GetCurrentGameState();
        switch (state) {
            case GameState.P1Turn:
            case GameState.P1TagSwitchChoice:
                // Clicks are ignored while the show or hide tween runs.
                if (isBusy) {
                    return;
                }

                // Get corresponding relative index
                int index = System.Array.FindIndex(Singleton<WPGame>.Instance.UserPlayers, p => p.allPlayersIndex == portrait.allPlayersIndex);

                // Attempt switch
                bool tagChoice = state == GameState.P1TagSwitchChoice;
                // FindIndex gives -1 when no user player matches the portrait, and that value is
                // passed on unchanged.
                bool didSwitch = Singleton<WPGame>.Instance.PlayerTagClicked(index, tagChoice);
                if (didSwitch) {
                    // The card closes only when the game accepted the switch.
                    Hide();
                }
                break;
        }
    }

    public void OnClickClose() {
        if (isBusy) {
            return;
        }
        Hide();
    }

    public void Hide() {
        // isBusy is not cleared again, because HideDone destroys the card.
        isBusy = true;
        if (hideFlyoutTween != null) {
            hideFlyoutTween.PlayWithCallback(HideDone);
        } else {
            HideDone();
        }
    }

    void HideDone() {
        // The team controller is told before the card is destroyed.
        Singleton<BattleHudController>.Instance.PlayerTeamController.OnCloseCharacterFlyout();
        Destroy(gameObject);
    }
}
