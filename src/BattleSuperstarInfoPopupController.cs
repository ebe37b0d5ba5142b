/*
 * Fills the texts from a wrestler item and plays the show tween; HideAndDestroy plays the hide
 * tween and destroys this object in that tween's callback.
 */
using TMPro;
using UnityEngine;

// A superstar's name, title, level and class over a prep screen slot.
public class BattleSuperstarInfoPopupController : MonoBehaviour
{
	public LORNETIATextMeshProUGUI NameText;
	public LORNETIATextMeshProUGUI TitleText;
	public LORNETIATextMeshProUGUI LevelText;
	public LORNETIATextMeshProUGUI ClassText;
	public GameObject OpponentHeader;
	public UITweenController ShowTween;
	public UITweenController HideTween;

	public void Show(WrestlerItem wrestler, bool isOpponent) {
		NameText.text = wrestler.Form.Name;
		TitleText.text = wrestler.Form.Title;
		LevelText.text = wrestler.Level.ToString();
		ClassText.text = wrestler.GetClassName();
		// The opponent header shows only when isOpponent is true.
		OpponentHeader.SetActive(isOpponent);
		ShowTween.Play();
	}

	public void HideAndDestroy() {
		HideTween.PlayWithCallback(() => Destroy(gameObject));
	}
}
