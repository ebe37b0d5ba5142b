/*
 * Darkens the shared panel behind menu screens by tinting it darkColor (black at 0.6 alpha by
 * default) and then showing it.
 */
using UnityEngine;
using UnityEngine.UI;

// The panel behind the menu screens.
public class GlobalBGScreenFadeController : Singleton<GlobalBGScreenFadeController>
{
	public Image fadePanel;
	public Color darkColor = new Color(0f, 0f, 0f, 0.6f);

	public void DarkenPanel() {
		fadePanel.color = darkColor;
		fadePanel.gameObject.SetActive(true);
	}
}
