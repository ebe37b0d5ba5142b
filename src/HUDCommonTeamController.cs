/*
 * Lays out portrait tiles for a team's other members, one per non-null slot parent, and hides
 * slots left without a member. The first player in the array gets no tile here. Show and Hide play
 * the intro and outro tweens only when the state changes, and Hide can jump straight to the
 * outro's end. Created portraits are kept in heroPortraits for subclasses to read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDCommonTeamController : MonoBehaviour {
    public UITweenController IntroTween;
    public UITweenController OutroTween;

    public GameObject emptyTeamHideObj;

    public GameObject characterTilePrefab;
    public Transform[] characterTileParents;

    [NonSerialized]
    public List<HeroPortraitScript> heroPortraits = new List<HeroPortraitScript>();

    /// <summary>
    /// Null until Show or Hide first runs, so either one goes through the first time.
    /// </summary>
    private bool? shown = null;

    public void Populate(PlayerState[] players) {
        if (emptyTeamHideObj != null) {
            // The object is visible only when the team has at least one member besides the first.
            emptyTeamHideObj.gameObject.SetActive(players.Length > 1);
        }
        
        // Starts at 1, past the first player. A null parent is skipped without counting, so every
        // teammate still gets a tile in the parents that are there.
        int count = 1;
        foreach (Transform tileParent in characterTileParents) {
            if (tileParent == null) { continue; }

            // With 3 players and 3 parents, the first two parents get tiles for players 1 and 2,
            // and the third is hidden.
            if (count < players.Length) {
                // Active the tile parent, and add them into the grid.
                tileParent.gameObject.SetActive(true);
                GameObject go = Instantiate(characterTilePrefab, tileParent);
                go.transform.localPosition = Vector3.zero;
                go.SetActive(true);

                HeroPortraitScript portrait = go.GetComponent<HeroPortraitScript>();
                heroPortraits.Add(portrait);
            } else {
                tileParent.gameObject.SetActive(false);
            }
            ++count;
        }
    }

    public void Show() {
        if (shown == true && shown.HasValue) { return; }
        shown = true;

        if (IntroTween != null) {
            IntroTween.Play();
        }
    }

    public void Hide(bool animate = true) {
        if (shown == false && shown.HasValue) { return; }
        shown = false;

        if (OutroTween != null) {
            OutroTween.Play();
            if (!animate) {
                // End after Play snaps the outro to its final state when no animation is wanted.
                OutroTween.End();
            }
        }
    }
}
