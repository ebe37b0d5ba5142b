/*
 * Runs the in-battle consumable screen. On push it builds or reuses one tile per selection slot,
 * fills each tile from the player's selected consumable IDs, picks a default selection, and then
 * refreshes the description panel and the use or can't-use buttons. The selection is shared
 * through the static SelectedTile and SelectedSlot on ConsumableTileScript. The slot index also
 * looks up the live consumable on Teams[0] of WPGame. PlayUseAnimation closes the screen, then
 * flies a shrinking copy of the selected tile along a curve into the ability VFX spawn point.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class ConsumablesUseController : UIScreen
{
    public const string prefabName = "battle_consumable_use";

    public GameObject[] consumTileParents;
    public GameObject consumTilePrefab;
    public Button useButton;
    public Button cantUseButton;
    public LORNETIATextMeshProUGUI Description;
    public LORNETIATextMeshProUGUI Name;
    public LORNETIATextMeshProUGUI Quantity;
    public Image GemIcon;
    public GameObject WarningIcon;
    public float totalRotation = 180f;
    public float totalTime = 5f;
    public AnimationCurve useTileCurve;

    /// <summary>
    /// Tiles are cached per slot, so repeated Populate calls reuse them instead of instantiating
    /// new ones; consumTileParents must have at least MAX_SELECTIONS entries for the creation step.
    /// </summary>
    private ConsumableTileScript[] mConsumableTiles = new ConsumableTileScript[ConsumableSelectionManager.MAX_SELECTIONS];

    public override void Setup()
    {

    }

    /// <summary>
    /// Populate runs before the base push routine, so the tiles and texts are already filled when
    /// the screen is shown.
    /// </summary>
    public override IEnumerator PushRoutine(UIScreen.ScreenInfo info)
    {
        Populate();
        return base.PushRoutine(info);
    }

    public override IEnumerator PopRoutine()
    {
        return base.PopRoutine();
    }

    public void Start()
    {

    }

    public void Populate()
    {
        // CloseScreen removes this same callback when the screen closes.
        Singleton<BackButtonManager>.Instance.AddBackCall(CloseScreen);

        // The loop below reads selectedConsumables[i] for every slot up to MAX_SELECTIONS, so the
        // list must hold that many entries by this point.
        ConsumableSelectionManager.FillSelectionsToMax();

        // tiles
        ConsumableTileScript firstTileWithData = null;
        int firstTileDataIndex = 0;

        List<string> selectedConsumables = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs;
        for (int i = 0; i < ConsumableSelectionManager.MAX_SELECTIONS; ++i)
        {
            if (mConsumableTiles[i] == null)
            {
                GameObject tileObj = UnityExtensions.InstantiateAsChild(consumTileParents[i], consumTilePrefab);
                mConsumableTiles[i] = tileObj.GetComponent<ConsumableTileScript>();
            }

            // Data can be null for an empty slot; the tile is still populated with it, and the
            // null is what the first-tile check below skips.
            ConsumableData data = DataManager<ConsumableDataManager, ConsumableData>.Instance.GetData(selectedConsumables[i], true);

            mConsumableTiles[i].Populate(data, ConsumableTileMode.Battle, i, false);

            // We need to keep track of the 1st tile with data to have it be 'selected' UNLESS there's already one
            // selected
            if (firstTileWithData == null && data != null)
            {
                firstTileWithData = mConsumableTiles[i];
                firstTileDataIndex = i;
            }
        }

        // An existing selection survives reopening; only when nothing is selected does the first
        // filled slot become selected, e.g. slots empty, filled, filled selects slot 1.
        if (ConsumableTileScript.SelectedTile == null && firstTileWithData != null)
        {
            ConsumableTileScript.SelectedTile = firstTileWithData;
            ConsumableTileScript.SelectedSlot = firstTileDataIndex;
        }

        // Description
        UpdateSelectedDescription();

        // Refresh the emptyness of the tiles
        RefreshAllIconStatus();
    }

    public void UpdateSelectedDescription()
    {
        // With no selected tile, or a selected tile holding no consumable, the panel falls back to
        // the empty-slot texts.
        var data = ConsumableTileScript.SelectedTile != null ? ConsumableTileScript.SelectedTile.Consumable : null;
        if (data == null)
        {
            ResetDescription();
            return;
        }

        // Description
        Description.text = new AbilityItem(data.ConsumableAbility, false, true).GetParsedDescription();
        Name.text = data.ConsumableCurrency.CurrencyName;
        Quantity.text = LORNETIALocalization.Get("!!QTY") + ": " + ConsumableTileScript.SelectedTile.EquipAmount.ToString();

        if (GemIcon != null)
        {
            LoadGemSprites();
        }

        ConsumableData.UsefulReason reason;
        // The warning icon shows when the consumable is not useful in the current state data; the
        // returned reason is not used here.
        WarningIcon.SetActive(!data.IsUsefulUniversal(Singleton<PlayerInfoScript>.Instance.StateData, out reason));
    }

    private void LoadGemSprites()
    {
        // The icon comes from the live battle team's consumable at SelectedSlot rather than from
        // the tile's data, so SelectedSlot must be a valid index into Teams[0].Consumables.
        AbilityData ability = Singleton<WPGame>.Instance.Teams[0].Consumables[ConsumableTileScript.SelectedSlot].abilityState.Item.Form;

        if (!String.IsNullOrEmpty(ability.MoveCardIconTexture))
        {
            GemIcon.gameObject.SetActive(true);
            GemIcon.sprite = LORNETIASingleton<LORNETIAResourceManager>.Instance.LoadResource(ability.MoveCardIconTexture, typeof(Sprite)) as Sprite;
        }
        else
        {
            GemIcon.gameObject.SetActive(false);
            GemIcon.sprite = null;
        }
    }

    public void ResetDescription()
    {
        Description.text = LORNETIALocalization.Get("!!CONSUMABLE_USE_EMPTY_SLOT_DESC");
        Name.text = LORNETIALocalization.Get("!!CONSUMABLE_USE_EMPTY_SLOT_TITLE");
        Quantity.text = string.Empty;

        if (GemIcon != null)
        {
            GemIcon.gameObject.SetActive(false);
        }
        WarningIcon.SetActive(false);
    }

    public void RefreshAllIconStatus()
    {
        // Every tile found among the children is refreshed, not just the cached slot tiles.
        ConsumableTileScript[] allTiles = GetComponentsInChildren<ConsumableTileScript>();
        for (int i = 0; i < allTiles.Length; ++i)
        {
            allTiles[i].RefreshIconState();
        }

        // Animate properly based on the selected one
        bool selectedValidSlot = ConsumableTileScript.SelectedTile != null && ConsumableTileScript.SelectedTile.Consumable != null;
        // The && short-circuit keeps GetConsumableInfo from being called without a filled
        // selection; a count above zero means uses remain.
        bool selectedValidConsumable = selectedValidSlot && Singleton<WPGame>.Instance.Teams[0].GetConsumableInfo(ConsumableTileScript.SelectedSlot).count > 0;

        // Without a can't-use button, only slot validity enables the use button. With one, an
        // empty selection shows a disabled use button, and a consumable with count above zero that
        // IsUseful shows the enabled use button. Any other case swaps in the can't-use button.
        if (cantUseButton == null)
        {
            // Old path, without the can't-use button
            useButton.gameObject.SetActive(true);
            useButton.interactable = selectedValidSlot;
        }
        else if (!selectedValidSlot)
        {
            useButton.gameObject.SetActive(true);
            useButton.interactable = false;
            cantUseButton.gameObject.SetActive(false);
        }
        else if (selectedValidConsumable && ConsumableTileScript.SelectedTile.Consumable.IsUseful())
        {
            useButton.gameObject.SetActive(true);
            useButton.interactable = true;
            cantUseButton.gameObject.SetActive(false);
        }
        else
        {
            useButton.gameObject.SetActive(false);
            cantUseButton.gameObject.SetActive(true);
            cantUseButton.interactable = true;
        }
    }

    public override void CloseScreen()
    {
        // The HasInstance guard skips removing the back call when no BackButtonManager exists.
        if (Singleton<BackButtonManager>.HasInstance)
        {
            Singleton<BackButtonManager>.Instance.RemoveBackCall(CloseScreen);
        }
        Singleton<BattleHudController>.Instance.FadeInWrestlerFight();

        base.CloseScreen();
    }

    public void OnClickUse()
    {
        // Can't use empty consumable slot!
        if (ConsumableTileScript.SelectedSlot >= Singleton<WPGame>.Instance.Teams[0].Consumables.Count)
        {
            return;
        }

        Singleton<BattleHudController>.Instance.UseConsumablePopup(ConsumableTileScript.SelectedSlot);
    }

    public void OnClickCantUse()
    {
        // The can't-use button goes through the same check and popup as the use button.
        OnClickUse();
    }

    public IEnumerator PlayUseAnimation()
    {
        WPGame.TeamInfo.ConsumableInfo con = Singleton<WPGame>.Instance.Teams[0].GetConsumableInfo(ConsumableTileScript.SelectedSlot);
        Singleton<BattleHudController>.Instance.PlayAbilityBanner(con.abilityState.Item);
        ConsumableTileScript.SelectedTile.PlayUseAnimation();
        // The banner and the tile's own use animation get half a second before the copy is
        // spawned.
        yield return new WaitForSeconds(0.5f);

        var spawnPoint = Singleton<ParticleCanvasController>.Instance.VFXSpawnPointAbility;

        // The copy is parented under the spawn point and stored on the effects controller; nothing
        // in this method destroys it, and the original tile is hidden instead.
        GameObject dupTileObj = spawnPoint.InstantiateAsChild(ConsumableTileScript.SelectedTile.gameObject);
        Singleton<BattleHudAbilityEffectsController>.Instance.ConsumableDupTile = dupTileObj;
        ConsumableTileScript.SelectedTile.gameObject.SetActive(false);

        // The copy is placed at the original tile's world position so that the flight starts where
        // the tile was.
        Vector3 startPos = ConsumableTileScript.SelectedTile.transform.position;
        dupTileObj.transform.position = startPos;

        Vector3 endPos = spawnPoint.position;

        Vector3 startScale = dupTileObj.transform.localScale;
        // The copy ends the flight at two thirds of its starting scale.
        Vector3 endScale = startScale * .667f;

        CloseScreen();

        float elapsedTime = 0;
        // v is the offset from the target to the start. Rotating it about the forward axis by
        // totalRotation times the curve value, then adding endPos, orbits the tile around the
        // target. The following lerp toward endPos with the same value shrinks that orbit. For
        // example, a curve value of 0.5 with a rotation of 180 turns the offset 90 degrees and
        // moves halfway from there to endPos.
        Vector3 v = (startPos - endPos);
        // The last frame can push elapsedTime past totalTime, so the curve is evaluated slightly
        // beyond 1; when totalTime is zero the loop is skipped and the copy stays at its start
        // pose.
        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;

            // Rotate it depending on percent through the total time
            Vector3 rotated = Quaternion.AngleAxis(totalRotation * useTileCurve.Evaluate(elapsedTime / totalTime), Vector3.forward) * v;
            Vector3 posOnCircle = endPos + rotated;

            // And move it closer dependent on elapsed time
            Vector3 alteredPos = Vector3.Lerp(posOnCircle, endPos, useTileCurve.Evaluate(elapsedTime / totalTime));

            // Also lerp its size down
            Vector3 alteredScale = Vector3.Lerp(startScale, endScale, useTileCurve.Evaluate(elapsedTime / totalTime));

            dupTileObj.transform.position = alteredPos;
            dupTileObj.transform.localScale = alteredScale;
            yield return null;
        }

        // After the flight ends, the copy plays its quick pulse tween.
        dupTileObj.GetComponent<ConsumableTileScript>().QuickPulseTween.Play();

        yield return null;
    }

    public void DestroyDupTile()
    {
        
    }
}
