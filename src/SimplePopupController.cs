/*
 * Shows a titled message popup by switching its title, message and OK button on together; it
 * starts hidden on Awake, and OK hides it again.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A message popup over everything; its OK button closes it.
public class SimplePopupController : Singleton<SimplePopupController>
{
	public LORNETIATextMeshProUGUI titleText;
	public LORNETIATextMeshProUGUI messageText;
	public Button okButton;

	void Awake() {
		okButton.onClick.AddListener(() => Show(false));
		Show(false);
	}

	public void ShowMessage(string title, string message) {
		titleText.text = title;
		messageText.text = message;
		Show(true);
	}

	void Show(bool show) {
		// The popup's own object stays active; only these three children are switched.
		titleText.gameObject.SetActive(show);
		messageText.gameObject.SetActive(show);
		okButton.gameObject.SetActive(show);
	}
}
