/*
 * Keeps a tray of ability tiles in step with one player's ability set. Tiles from earlier Populate
 * calls are reused, more are made when the set grows, and extras are destroyed when it shrinks.
 * Expand passes an expand or collapse to every tile and skips calls that repeat the current state.
 * Show and Hide play the intro and outro tweens only when the shown state changes. Subclasses can
 * override Populate, Expand and IsExpandTweenPlaying.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDCommonAbilitiesController : MonoBehaviour {
    public UITweenController IntroTween;
    public UITweenController OutroTween;
    public Transform abilityTileGrid;
    public GameObject abilityTilePrefab;
    public GameObject abilityFlyoutPrefab;

    [NonSerialized]
    public List<AbilityFillTileScript> TileScripts = new List<AbilityFillTileScript>();

    private PlayerType player;
    private bool shown = false;
    /// <summary>
    /// Null until the first Expand, so that first call always goes through.
    /// </summary>
    protected bool? expanded = null;

    public virtual void Populate(PlayerType player) {
        this.player = player;
        List<AbilityState> playerAbilities = Singleton<WPGame>.Instance.Players[(int)player].AbilitySet;
        for (int i = 0; i < playerAbilities.Count; i++) {
            AbilityFillTileScript tileScript;
            // Slot i reuses its existing tile; a new one is made only past the end of the list.
            if (i >= TileScripts.Count) {
                GameObject tileGo = abilityTileGrid.transform.InstantiateAsChild(abilityTilePrefab);
                tileScript = tileGo.GetComponent<AbilityFillTileScript>();
                TileScripts.Add(tileScript);
            } else {
                tileScript = TileScripts[i];
            }       

            // Tiles are interactive only for the user player.
            tileScript.Init(playerAbilities[i], i, (int)player, player == PlayerType.User, AbilityFillTileScript.UseType.abilityTray);                     
        }

        // Destroy extra tile scripts, remove from tile list
        for (int i = TileScripts.Count - 1; i >= playerAbilities.Count; i--) {
            AbilityFillTileScript tile = TileScripts[i];
            // An entry whose tile is already gone is just dropped from the list.
            if (tile != null) {
                Destroy(tile.gameObject);
            }

            TileScripts.RemoveAt(i);
        }
    }

    public virtual void Expand(bool doExpand, bool animate = true) {
        // A null state never equals doExpand, so only a repeat of a state already applied returns
        // early.
        if (expanded == doExpand && expanded.HasValue) { return; }

        expanded = doExpand;
        foreach (AbilityFillTileScript tileScript in TileScripts) {
            tileScript.ExpandTile(doExpand, animate);
        }
    }

    public virtual bool IsExpandTweenPlaying() {
        // False when the tray has no tiles.
        return TileScripts.Exists(t => t.IsExpandTweenPlaying());
    }

    public void Show() {
        // shown starts false, so the first Show plays the intro and repeated calls do nothing.
        if (shown) { return; }
        shown = true;

        if (IntroTween != null) {
            IntroTween.Play();
        }        
    }

    public bool IsShowTweenPlaying() {
        return IntroTween != null && IntroTween.AnyTweenPlaying();
    }

    public void Hide() {
        // Hide before any Show does nothing.
        if (!shown) { return; }
        shown = false;

        if (OutroTween != null) {
            OutroTween.Play();
        }
    }
}
