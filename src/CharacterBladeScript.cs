/*
 * Populate fills the blade from one wrestler item: the shared portrait sprite for its form, the
 * form's name, its level and the selection frame.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A wrestler's portrait blade with name and level; opponents' blades face the other way.
public class CharacterBladeScript : MonoBehaviour
{
	public Image Portrait;
	public LORNETIATextMeshProUGUI NameText;
	public LORNETIATextMeshProUGUI LevelText;
	public GameObject SelectedFrame;

	public void Populate(WrestlerItem wrestler, bool isOpponent = false, int index = 0, bool selected = false, Action<CharacterBladeScript> onClick = null, bool hideLevel = false) {
		Portrait.sprite = Singleton<SharedSpritesHolder>.Instance.GetWrestlerPortrait(wrestler.Form);
		// An x scale of -1 mirrors the portrait horizontally.
		Portrait.transform.localScale = new Vector3(isOpponent ? -1f : 1f, 1f, 1f);
		NameText.text = wrestler.Form.Name;
		LevelText.text = wrestler.Level.ToString();
		// hideLevel only hides the level text; its value is still written.
		LevelText.gameObject.SetActive(!hideLevel);
		SelectedFrame.SetActive(selected);
	}
}
