/*
 * Fills a consumable flyout with one tile per selected consumable ID from the save data, hides
 * slots with no selection, and reuses tiles made on earlier calls. Show plays the show tween and
 * blocks close clicks until it ends. Hide acts once per shown state: it plays the hide tween or
 * finishes at once, then tells the owning controller, if one is set, and destroys the flyout. The
 * creator must assign controller for that close notice to be sent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HUDConsumableFlyoutScript : MonoBehaviour {
    public GameObject consumableTilePrefab;
    public Transform[] tileParents;

    public UITweenController showTween;
    public UITweenController hideTween;
	
    [System.NonSerialized]
	public HUDPlayerAbilitiesController controller;

    [System.NonSerialized]
    public HUDConsumableFlyoutTileScript[] mConsumableTiles = new HUDConsumableFlyoutTileScript[ConsumableSelectionManager.MAX_SELECTIONS];

    private bool isShown;
    private bool isBusy;

    public void Populate() {
        List<string> selectedConsumables = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs;
        for (int i = 0; i < ConsumableSelectionManager.MAX_SELECTIONS; ++i) {
            // A slot counts only when its index is inside the list and its ID is non-empty; with a
            // two-entry list whose second ID is empty, only slot 0 is shown.
            bool hasConsumable = i < selectedConsumables.Count && !string.IsNullOrEmpty(selectedConsumables[i]);
            tileParents[i].gameObject.SetActive(hasConsumable);
            if (!hasConsumable) { continue; }

            // Create consumable tiles
            var tile = mConsumableTiles[i];
            // A tile made on an earlier call stays in mConsumableTiles and is populated again.
            if (tile == null) {
                GameObject go = tileParents[i].InstantiateAsChild(consumableTilePrefab);
                go.SetActive(true);
                go.transform.localPosition = Vector3.zero;
                tile = go.GetComponent<HUDConsumableFlyoutTileScript>();
                mConsumableTiles[i] = tile;
            }
            ConsumableData data = (i < selectedConsumables.Count ? DataManager<ConsumableDataManager, ConsumableData>.Instance.GetData(selectedConsumables[i], true) : null);            
            tile.Populate(data, i);
        }
    }

    public void OnClickClose() {
        // Clicks are ignored while a tween is running or after hiding has begun.
        if (isBusy) { 
			return; 
		}
        Hide();
    }

    public void Show() {
        if (isShown) {
			return; 
		}
        isShown = true;

        if (showTween != null) {
            // Without a show tween the flyout is never marked busy by Show.
            isBusy = true;
            showTween.PlayWithCallback(ShowDone);
        }
    }

    void ShowDone() {
        isBusy = false;
    }

    public void Hide() {
        if (!isShown) { 
			return; 
		}
        isShown = false;
        // isBusy is never cleared after a hide: HideDone destroys the card, at the hide tween's
        // end or at once with no hide tween.
        isBusy = true;

        if (hideTween != null) {
            hideTween.PlayWithCallback(HideDone);
        } else {
            HideDone();
        }
    }

    void HideDone() {
		// Without a controller the flyout is still destroyed.
		if( controller != null ){
			controller.OnCloseConsumableFlyout();
		}
        Destroy(gameObject);
    }
}
