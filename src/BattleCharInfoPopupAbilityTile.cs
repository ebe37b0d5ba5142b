/*
 * Builds one ability row for a character info popup: an optional tile plus a formatted name and
 * description. Init first destroys a tile made by an earlier call. For a non-passive ability it
 * then creates a live fill tile when an AbilityState is given, or a display-only move tile from
 * the AbilityItem otherwise. Passive abilities get no tile, only the description.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BattleCharInfoPopupAbilityTile : MonoBehaviour
{
	[SerializeField]
	private GameObject abilityBattlePrefab;
	[SerializeField]
	private GameObject abilityPrematchPrefab;
	[SerializeField]
	private Transform abilityAttachParent_Battle;
	[SerializeField]
	private Transform abilityAttachParent_Prematch;
	[SerializeField]
	private TMPro.LORNETIATextMeshProUGUI abilityDescription;
    [SerializeField]
    private Image passiveIcon;

    private AbilityFillTileScript fillTileScript;
    private MoveTileScript moveTileScript;

	public void Init(AbilityState ability, AbilityItem abilityItem, int slot, WrestlerItem wrestler = null, int playerIndex = 0)
	{
        bool abilityAvailable = false;

        // A live state takes precedence, and its Item replaces the abilityItem argument.
        if (ability != null)
        {
            abilityAvailable = true;
            abilityItem = ability.Item;
            
        }

        bool passive = abilityItem.isPassive;
        // The earlier tile is removed by destroying every child of its parent, so repeated Init
        // calls don't stack tiles.
        if (fillTileScript != null)
        {
            fillTileScript = null;
            abilityAttachParent_Battle.DestroyAllChildren();
        }

        if (moveTileScript != null)
        {
            moveTileScript = null;
            abilityAttachParent_Prematch.DestroyAllChildren();
        }

		if (!passive && fillTileScript == null && this.abilityBattlePrefab != null)
		{
            if (abilityAvailable && !passive)
            {
                GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.abilityBattlePrefab, this.abilityAttachParent_Battle);
                fillTileScript = go.GetComponent<AbilityFillTileScript>();
                fillTileScript.Init(ability, slot, playerIndex, false, AbilityFillTileScript.UseType.abilityTray);
            }
            else
            {
                GameObject go = UnityEngine.Object.Instantiate<GameObject>(this.abilityPrematchPrefab, this.abilityAttachParent_Prematch);
                moveTileScript = go.GetComponent<MoveTileScript>();
                // Display-only and populated with slot -1, since no battle slot is involved here.
                moveTileScript.CardType = MoveCardType.DisplayOnly;
                moveTileScript.Wrestler = wrestler;

                moveTileScript.Populate(abilityItem, -1);
            }
		}
        if (abilityDescription != null)
        {
            string passiveString = string.Empty;
            if (passive)
            {
                // Passive descriptions are dimmed: the text after the name gets half-transparent
                // white (alpha 80 of ff).
                passiveString = "<color=#ffffff80>";
            }

            // The bold name line uses the gem's text colour and holds the localized name, level
            // label and level. The parsed description follows it.
            abilityDescription.text = string.Format("<color=#{0}><b>{1}</b></color>" + passiveString + "{2}", abilityItem.Form.GetGemColorForText().ToHexString(),
              LORNETIALocalization.Get(abilityItem.Form.Name) + " " + LORNETIALocalization.Get("!!LV") + abilityItem.AbilityLevel.ToString() + "\\n",
              abilityItem.GetParsedDescription());
        }
	}
}
